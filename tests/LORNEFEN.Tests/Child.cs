using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace LORNEFEN.Tests
{
    /// <summary>
    /// The test project's entry point, for the jobs that end the process or read the command
    /// line (Environment.GetCommandLineArgs). It does what a user does: starts the console and
    /// chooses the board's network; then
    /// - "--manual" (job 22, where the manual is looked for beside the executable): before
    ///   choosing, Help → User manual; the messages it shows are printed;
    /// - "--config-wifi SSID PASSWORD" (job 18): the final "configuration transmitted" box is left
    ///   open, so the restart that would end the process never happens; its text is printed;
    /// - "--close" (job 23): with the state the .elf key sets, File → Close.
    /// </summary>
    internal static class Child
    {
        private const string Final = "WiFi configuration successfully transmitted";

        [STAThread]
        private static void Main(string[] args)
        {
            // Ends the process if the parent test never kills it.
            System.Threading.Timer guard = new System.Threading.Timer(s => Environment.Exit(2), null, 60000, 0);
            Ui.Run(() =>
            {
                Ui.Unanswered = Final;
                Timer watch = new Timer { Interval = 50 };
                watch.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>()
                        .FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && Ui.Get<string>(f, "msgbox_text").StartsWith(Final));
                    if (box == null)
                        return;
                    watch.Stop();
                    Console.WriteLine(Ui.Get<string>(box, "msgbox_text").Replace("\n\n", " ").Replace("\n", " "));
                    Console.Out.Flush();
                };
                watch.Start();

                LCDES form = Ui.Start();
                if (args[0] == "--manual")
                {
                    Ui.Get<ToolStripMenuItem>(form, "userManualToolStripMenuItem").PerformClick();
                    Console.WriteLine("Messages: " + string.Join(" | ", Ui.Messages));
                    Console.Out.Flush();
                    Environment.Exit(0);
                }
                Ui.Choose(form, Environment.GetEnvironmentVariable("STUB_WIFI_SSIDS").Split(';')[0]);
                if (args[0] == "--close")
                {
                    Ui.WaitFor(() => Ui.Get<ToolStripStatusLabel>(form, "toolStripStatusLabelInfo").Text == "Read Completed.");
                    Ui.Set(form, "testModeKeyPath", Path.Combine(Path.GetTempPath(), "fld-test-key.elf"));
                    Ui.Get<ToolStripMenuItem>(form, "chiudiToolStripMenuItem").PerformClick();
                }
                Ui.Pump(60000);
            });
            GC.KeepAlive(guard);
        }
    }
}
