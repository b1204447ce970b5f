using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LORNEFEN.Tests
{
    /// <summary>
    /// Jobs 22 and 23: Help → user manual and File → close.
    /// </summary>
    public class MenuJobsTests
    {
        [Fact]
        public void Job22_UserManualMissingShowsItsNotFoundMessage()
        {
            Ui.Run(() =>
            {
                Assert.False(File.Exists(Path.Combine(Application.StartupPath, "Documentation", "FLD_Console_User_Manual.pdf")));
                LCDES form = Ui.Start();

                Ui.Get<ToolStripMenuItem>(form, "userManualToolStripMenuItem").PerformClick();

                Assert.Equal(new[] { "The user manual was not found in the application directory." }, Ui.Messages);
            });
        }

        // File → close ends the process (Environment.Exit), so only the branch that keeps it alive
        // runs here: the log save is cancelled, and then nothing is sent and the window stays.
        [Fact]
        public void Job23_CloseCancelledAtTheLogSaveSendsNothingAndKeepsTheConsole()
        {
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "programming_log.csv");
            Environment.SetEnvironmentVariable("STUB_WIFI_SSIDS", "FLD-1234-5678");
            try
            {
                using (Board board = new Board())
                using (FileStream holder = new FileStream(log, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                {
                    Ui.Run(() =>
                    {
                        LCDES form = Ui.Start();
                        ToolStripComboBox ports = Ui.Get<ToolStripComboBox>(form, "cboPorts");
                        Ui.Call(form, "SearchSerialComunicationPeripheral", ports, EventArgs.Empty);
                        ports.SelectedItem = "FLD-1234-5678";
                        Ui.WaitFor(() => Ui.Get<ToolStripStatusLabel>(form, "toolStripStatusLabelInfo").Text == "Read Completed.");
                        // The state the .elf key check sets: a programming/test log is due on close.
                        Ui.Set(form, "testModeKeyPath", Path.Combine(Path.GetTempPath(), "fld-test-key.elf"));

                        Ui.Get<ToolStripMenuItem>(form, "chiudiToolStripMenuItem").PerformClick();
                        Ui.Pump(300);

                        Assert.StartsWith("Cannot write to 'programming_log.csv'", Ui.Messages.Last());
                        Assert.True(form.Visible);
                        Assert.DoesNotContain(board.Received, r => r.StartsWith("Nafd5f96c"));
                    });
                }
            }
            finally
            {
                File.Delete(log);
            }
        }
    }
}
