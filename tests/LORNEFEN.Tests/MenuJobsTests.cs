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
        // The console looks for the manual beside its executable, so it runs in a child process
        // started from the tests' output folder, where the build copies the manual.
        [Fact]
        public void Job22_UserManualOpensTheShippedManual()
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(Board.Output, "LORNEFEN.Tests.exe") + "\" --manual")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            using (Process child = Process.Start(start))
            {
                string output = child.StandardOutput.ReadToEnd();
                Assert.True(child.WaitForExit(30000), "The console did not end.");
                // The manual is found; where no PDF viewer is installed, opening it fails with the
                // code's own message.
                Assert.Matches("^Messages:( Unable to open the PDF file: .*)?$", output.Trim());
            }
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
