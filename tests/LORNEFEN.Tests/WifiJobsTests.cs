/*
 * Drives the main window against a Board that each test opens in a using block and disposes at its
 * end. The body runs on Ui.Run's UI thread. Each test chooses the board's network in the port list
 * or clicks a menu item, then checks the window's controls, the entries the board logged in
 * Received and the lines it stored in MemoryFile. Reads and writes finish later, so the tests wait
 * with Ui.WaitFor, which pumps messages until a status text or a message box text appears. The
 * slow paths have a 15-second limit, or 30 seconds for the child process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace LORNEFEN.Tests
{
    /// <summary>
    /// The jobs that run against the board over Wi-Fi: connect, firmware detection,
    /// read, send, slope calibration, reset, first-time Wi-Fi configuration, and the read's retry
    /// rule (the write's is in SlipTests).
    /// </summary>
    public class WifiJobsTests
    {
        /// <summary>
        /// The SSID chosen in the port list, also written into Probe1 and into STUB_WIFI_SSIDS.
        /// </summary>
        private const string Network = "FLD-1234-5678";
        /// <summary>
        /// The message box text that ends a successful send; Job7 waits for it in Ui.Messages.
        /// </summary>
        internal const string Completed = "Writing process completed successfully.";

        // Probe 1 as the console writes it (write layout, 0-based index): serial 12345, HH alarm
        // 140, a two-point table (0,0) (1000,1000) and the console's defaults elsewhere.
        private static readonly string Probe1 =
            "0;2065654154;0;0;8,8,8,8;0;0;85;90;130;140;80;5;90;2000;0;1;9600;0;0;0;0;0;0;0;2;"
            + Network + ";ZENMETIX_Password;1;17;12345;0;0;2;0,0;1000,1000;"
            + string.Concat(Enumerable.Repeat("0,0;", 198)) + "1;Probe1;1500;0;4800;0;0;0;0;0;";

        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts with only this network in
        /// STUB_WIFI_SSIDS; the cross-network test widens the list after this runs.
        /// </summary>
        public WifiJobsTests()
        {
            Environment.SetEnvironmentVariable("STUB_WIFI_SSIDS", Network);
        }

        [Fact]
        public void Job4_ChoosingTheBoardNetworkConnectsOverWifi()
        {
            using (Board board = new Board())
            {
                Ui.Run(() =>
                {
                    LCDES form = Ui.Start();
                    // The status label changes several times before it settles on "Read
                    // Completed.", so each text is kept as it appears, to check the intermediate
                    // one.
                    List<string> statuses = new List<string>();
                    ToolStripItem status = Ui.Get<ToolStripItem>(form, "toolStripStatusLabelInfo");
                    status.TextChanged += (s, e) => statuses.Add(status.Text);

                    Ui.Choose(form, Network);
                    Ui.WaitFor(() => Status(form) == "Read Completed.");

                    Assert.Contains("FLD Connected by WiFi", statuses);
                    ToolStripItem icon = Ui.Get<ToolStripItem>(form, "lblUsbStatus");
                    Assert.True(icon.Visible);
                    Assert.Same(Ui.Get(form, "iconWifi"), icon.Image);
                    Assert.False(Ui.Get<ToolStripComboBox>(form, "cboPorts").Enabled);
                    // Each Received entry holds a request and, after the arrow, the board's reply;
                    // these are the first three, in order, ending with the firmware query answered
                    // with the 7.2 CRC.
                    Assert.Equal(new[] { "afd5f96c", "WIFI_CONFIG_START   -> WIFI_MODE_LOCKED", "getFLDFW   -> FW_V," + Board.Firmware72 + "," },
                        board.Received.Take(3));
                });
            }
        }

        [Fact]
        public void Job4_NetworkThePcIsNotOnIsRefusedWithoutContactingTheBoard()
        {
            // Adds a second FLD network to the list, the one this test chooses.
            Environment.SetEnvironmentVariable("STUB_WIFI_SSIDS", Network + ";FLD-9999-0000");
            using (Board board = new Board())
            {
                Ui.Run(() =>
                {
                    LCDES form = Ui.Start();
                    Ui.Choose(form, "FLD-9999-0000");

                    // Assert.Single also proves no other message box was shown.
                    Assert.StartsWith("CROSS-NETWORK ERROR!", Assert.Single(Ui.Messages));
                    Assert.False(Ui.Get<ToolStripItem>(form, "lblUsbStatus").Visible);
                    // Leaves time for any late frame to reach the board before checking that it
                    // received nothing.
                    Ui.Pump(300);
                    Assert.Empty(board.Received);
                });
            }
        }

        /// <summary>
        /// Rows: the 7.2 CRC, a number the window does not know, and the reply that leads to the
        /// bootloader message; only the last one changes the mode list and disables the read and
        /// send items.
        /// </summary>
        [Theory]
        [InlineData(Board.Firmware72, "Firmware Version detected: V7.2", "TORRIX PROBEs|VISY - COMM DISPLAY|MODBUS DISPLAY|HECTRONIC DISPLAY|TRANSPARENT MODE|LSI PROBEs", true)]
        [InlineData("123456", "Firmware Version detected: Unknown CRC (Custom or Beta) (123456)", "TORRIX PROBEs|VISY - COMM DISPLAY|MODBUS DISPLAY|HECTRONIC DISPLAY|TRANSPARENT MODE|LSI PROBEs", true)]
        [InlineData("1503495510", "Device in Bootloader mode (2.0).\nFirmware update & WiFi configuration required.", "BOOTLOADER MODE", false)]
        public void Job5_FirmwareReplySetsVersionAndModeList(string crc, string message, string modes, bool dataMenus)
        {
            using (Board board = new Board(crc))
            {
                Ui.Run(() =>
                {
                    LCDES form = Ui.Start();
                    try
                    {
                        Ui.Choose(form, Network);
                        // All three rows end in a firmware message, so it is the point to wait for
                        // instead of the read status.
                        Ui.WaitFor(() => Ui.Messages.Contains(message));

                        ToolStripComboBox list = Ui.Get<ToolStripComboBox>(form, "toolStripComboBoxFLDModeSelection");
                        Assert.Equal(modes.Split('|'), list.Items.Cast<string>());
                        Assert.Equal(dataMenus, Ui.Get<ToolStripItem>(form, "toolStripReadFld").Enabled);
                        Assert.Equal(dataMenus, Ui.Get<ToolStripItem>(form, "toolStripSendFld").Enabled);
                    }
                    finally
                    {
                        // The auto-read may still be running; its static timeout timer must not
                        // fire into the next test.
                        Ui.Call(typeof(LCDES), "StopFLDCommunication");
                    }
                });
            }
        }

        [Fact]
        public void Job6_ReadFillsTheProbesAndTheFormFromTheBoard()
        {
            // The board holds Probe1 for the first probe only; the other four have no stored line.
            using (Board board = new Board(Board.Firmware72, "2.5", Probe1))
            {
                Ui.Run(() =>
                {
                    LCDES form = Ui.Connect(Network);

                    IList elements = Ui.Get<IList>(form, "Elements");
                    Assert.Equal(12345, Ui.Get<int>(elements[0], "ProbeSN"));
                    Assert.Equal(140f, Ui.Get<float>(elements[0], "HHAllarm"));
                    // Index 1 is the table's second point, (1000,1000), so its volume is 1000.
                    Assert.Equal(1000, Ui.Call(elements[0], "getVolume", 1));
                    // The fifth probe had no stored line, so its serial stays 0.
                    Assert.Equal(0, Ui.Get<int>(elements[4], "ProbeSN"));
                    Assert.Equal("12345", Ui.Get<TextBox>(form, "textBoxSerialNumberProbe1").Text);
                    Assert.Equal("140", Ui.Get<TextBox>(form, "textBoxHHAlarm").Text);
                    Assert.Equal(Network, Ui.Get<TextBox>(form, "textBoxWifiSSID").Text);
                    // One request per probe, in probe order; Substring(0, 7) keeps only the
                    // command name, such as "getPR3D".
                    Assert.Equal(new[] { "getPR1D", "getPR2D", "getPR3D", "getPR4D", "getPR5D" },
                        board.Received.Where(r => r.StartsWith("getPR")).Select(r => r.Substring(0, 7)));
                });
            }
        }

        [Fact]
        public void Job7_SendStoresWhatTheFormHoldsOnTheBoard()
        {
            using (Board board = new Board(Board.Firmware72, "2.5", Probe1))
            {
                Ui.Run(() =>
                {
                    LCDES form = Ui.Connect(Network);
                    // Probe1 has 0 in this field, so finding 4000 on the board shows that the send
                    // writes what the form holds, not what was read.
                    Ui.Get<TextBox>(form, "textBox_LevelDelay").Text = "4000";

                    Ui.Get<ToolStripItem>(form, "toolStripSendFld").PerformClick();
                    Ui.WaitFor(() => Ui.Messages.Contains(Completed));
                    Ui.WaitFor(() => Ui.Get<ToolStripItem>(form, "toolStripResetBtn").Enabled);

                    string[] stored = File.ReadAllLines(board.MemoryFile);
                    // One stored line per probe, five in all.
                    Assert.Equal(5, stored.Length);
                    // The stored line must match the element's own write layout with index 0, the
                    // form Probe1 is written in.
                    Assert.Equal(Ui.Call(Ui.Get<IList>(form, "Elements")[0], "ToString", (short)0), stored[0]);
                    // Field 18 of the write layout: in Probe1 it holds 0, here the 4000 typed
                    // above.
                    Assert.Equal("4000", stored[0].Split(';')[18]);
                    // Field 30 is the probe serial, 12345 in Probe1, which survives the round
                    // trip.
                    Assert.Equal("12345", stored[0].Split(';')[30]);
                    // Five write frames, starting with "$$>;" and answered OK, one per probe.
                    Assert.Equal(5, board.Received.Count(r => r.StartsWith("$$>;") && r.EndsWith("-> OK")));
                });
            }
        }

        [Fact]
        public void Job15_SlopeCalibrationShowsTheBoardAngleAndAppliesItToAllProbes()
        {
            using (Board board = new Board(Board.Firmware72, "3.75"))
            {
                Ui.Run(() =>
                {
                    LCDES form = Ui.Connect(Network);
                    // Checking the slope box opens SetupTilt and hides the main window until the
                    // dialog closes.
                    Ui.Get<CheckBox>(form, "checkBoxVolumeSetSlope").Checked = true;

                    SetupTilt tilt = Application.OpenForms.OfType<SetupTilt>().Single();
                    Assert.False(form.Visible);
                    Ui.Get<Button>(tilt, "buttonRead").PerformClick();
                    Label angle = Ui.Get<Label>(tilt, "labelAngle");
                    // The board replies 3.75 with a point, while the label shows "3,75°" with a
                    // comma, as the it-IT culture set by Ui.Run formats it.
                    Ui.WaitFor(() => angle.Text == "3,75°");
                    Assert.Contains("getXYANG   -> XY,3.75,1,1,", board.Received);

                    Ui.Get<Button>(tilt, "buttonApply").PerformClick();
                    // Apply copies the angle into TILTOffset of all five elements and closes the
                    // dialog.
                    Assert.All(Ui.Get<IList>(form, "Elements").Cast<object>(), e => Assert.Equal(3.75f, Ui.Get<float>(e, "TILTOffset")));
                    Assert.True(tilt.IsDisposed);
                    Assert.True(form.Visible);
                });
            }
        }

        [Fact]
        public void Job16_ResetSendsResetAndReturnsToChoosingAPort()
        {
            using (Board board = new Board())
            {
                Ui.Run(() =>
                {
                    LCDES form = Ui.Connect(Network);
                    // PerformClick shows the confirmation as a modal box; the Answer timer ticks
                    // inside its message loop and answers Yes, and disposing it after the click
                    // stops that timer.
                    using (Ui.Answer("Are you sure you want to restart the FLD?", DialogResult.Yes))
                    {
                        Ui.Get<ToolStripItem>(form, "toolStripResetBtn").PerformClick();
                    }
                    // The window's status and the board's RESET_FLD entry are waited on apart,
                    // since either may come first.
                    Ui.WaitFor(() => Status(form) == "FLD Reset completed. Select port to reconnect.");
                    Ui.WaitFor(() => board.Received.Contains("RESET_FLD"));

                    ToolStripComboBox ports = Ui.Get<ToolStripComboBox>(form, "cboPorts");
                    Assert.True(ports.Enabled);
                    // Nothing stays selected, yet the network is still listed, so the user can
                    // reconnect by choosing it again.
                    Assert.Equal(-1, ports.SelectedIndex);
                    Assert.Contains(Network, ports.Items.Cast<string>());
                    Assert.False(Ui.Get<ToolStripItem>(form, "toolStripResetBtn").Enabled);
                    // The settings tabs are cleared again, as at start.
                    Assert.Empty(Ui.Get<TabControl>(form, "tabControlSettings").TabPages);
                });
            }
        }

        [Fact]
        public void Job18_ConfigWifiStartSendsTheFactoryConfigurationWithThatSsid()
        {
            using (Board board = new Board())
            {
                // Run as the project's entry point (Child) with the flag on the command
                // line, which the console reads from Environment.GetCommandLineArgs.
                ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(Board.Output, "LORNEFEN.Tests.exe") + "\" --config-wifi FLD-1111-2222 PASSWORD")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                };
                // The child writes to the same board memory file that the asserts read afterwards.
                using (Process child = Process.Start(start))
                {
                    try
                    {
                        // The console also prints each frame on stdout; the child prints the final box.
                        Task<string> shown = Task.Run(() =>
                        {
                            string line;
                            // Skips the frame lines until the first one starting with "WiFi
                            // configuration"; if stdout closes first, the result is null.
                            while ((line = child.StandardOutput.ReadLine()) != null && !line.StartsWith("WiFi configuration"))
                            {
                            }
                            return line;
                        });
                        // Waits at most 30 seconds, so a child that hangs fails the test instead
                        // of blocking it.
                        Assert.True(shown.Wait(30000), "The final message did not come.");
                        Assert.StartsWith("WiFi configuration successfully transmitted! SSID: FLD-1111-2222", shown.Result);

                        string[] stored = File.ReadAllLines(board.MemoryFile);
                        Assert.Equal(5, stored.Length);
                        // Each of the five lines carries the SSID and password given on the
                        // command line.
                        Assert.All(stored, line => Assert.Contains(";FLD-1111-2222;PASSWORD;1;", line));
                        // The factory configuration puts 11111 in the serial field, not a value
                        // read from the board.
                        Assert.Equal("11111", stored[0].Split(';')[30]);
                        // No probe was read: the configuration is sent without asking the board
                        // for its data first.
                        Assert.DoesNotContain(board.Received, r => r.StartsWith("getPR"));
                    }
                    finally
                    {
                        // A child still running after a failed assert is killed, and WaitForExit
                        // lets it end before the board is disposed.
                        if (!child.HasExited)
                            child.Kill();
                        child.WaitForExit();
                    }
                }
            }
        }

        // The first probe, or the last one, whose reply closes the read.
        [Theory]
        [InlineData(1)]
        [InlineData(5)]
        public void ReplyThatDoesNotParseIsAskedAgainAndTheReadStopsAfterFiveTries(int probe)
        {
            // The probe's stored offset is not a number, so every reply to its request fails to
            // parse.
            using (Board board = new Board(Board.Firmware72, "2.5", (probe - 1) + ";2065654154;abc;"))
            {
                Ui.Run(() =>
                {
                    LCDES form = Ui.Start();
                    Ui.Choose(form, Network);
                    Ui.WaitFor(() => Ui.Messages.Contains("Timeout receiving data from FLD. The process has been aborted."));

                    // Exactly five requests for the failing probe; with probe 5, "getPR5D" appears
                    // five times.
                    Assert.Equal(5, board.Received.Count(r => r.StartsWith("getPR" + probe + "D")));
                    // With probe 1 this proves the read stops instead of moving to "getPR2D"; with
                    // probe 5 no "getPR6D" request exists in any case.
                    Assert.DoesNotContain(board.Received, r => r.StartsWith("getPR" + (probe + 1) + "D"));
                    // The timeout message must come without the read ever reporting completion.
                    Assert.NotEqual("Read Completed.", Status(form));
                });
            }
        }

        /// <summary>
        /// Text of the window's status label, the one the jobs write their progress into.
        /// </summary>
        private static string Status(LCDES form)
        {
            return Ui.Get<ToolStripItem>(form, "toolStripStatusLabelInfo").Text;
        }
    }
}
