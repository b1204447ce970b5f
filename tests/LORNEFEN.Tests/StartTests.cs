/*
 * Checks, on a UI thread of its own, that the main window opens shown, with no settings tabs, a
 * label naming revision 7.2 and five probe elements.
 */
using System.Windows.Forms;
using Xunit;

namespace LORNEFEN.Tests
{
    public class StartTests
    {
        [Fact]
        public void Job1_MainWindowStartsWithTabsHiddenRevisionAndFiveProbes()
        {
            // Ui.Run rethrows any assertion failure from the body on the test's own thread.
            Ui.Run(() =>
            {
                LCDES form = Ui.Start();

                Assert.True(form.Visible);
                Assert.Empty(Ui.Get<TabControl>(form, "tabControlSettings").TabPages);
                Assert.Contains("Rev. 7.2", Ui.Get<ToolStripLabel>(form, "toolStripLabelRevision").Text);
                Assert.Equal(5, Ui.Get<System.Collections.IList>(form, "Elements").Count);
            });
        }
    }
}
