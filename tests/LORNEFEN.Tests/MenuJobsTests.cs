using System;
using System.Diagnostics;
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

        // File → close ends the process (Environment.Exit), so the console runs in a child process.
        [Fact]
        public void Job23_CloseSavesTheLogSendsCloseAndEndsTheProcess()
        {
            string log = Path.Combine(Board.Output, "programming_log.csv");
            Environment.SetEnvironmentVariable("STUB_WIFI_SSIDS", "FLD-1234-5678");
            try
            {
                using (Board board = new Board())
                using (Process child = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Board.Output, "LORNEFEN.Tests.exe") + "\" --close") { UseShellExecute = false }))
                {
                    // The exit code is not checked: Mono's WinForms at times fails in its finalizers
                    // while the process exits.
                    Assert.True(child.WaitForExit(30000), "The console did not end.");
                    Assert.Contains(board.Received, r => r.StartsWith("Nafd5f96c"));
                    Assert.Equal(2, File.ReadAllLines(log).Length);
                }
            }
            finally
            {
                File.Delete(log);
            }
        }
    }
}
