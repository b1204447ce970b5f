/*
 * Checks LCDES behaviour through the form and, for the connected tests, over a Wi-Fi link to a
 * board on the loopback address. RunConnected sets STUB_WIFI_SSIDS, starts the given board and
 * connects under a chosen culture, then restores the variable afterwards. NotOkBoard replaces
 * Board where writes must be refused: it answers from a background thread and keeps each write
 * frame it gets. The other tests use an unconnected form, change probe data in Elements and check
 * the controls or the exported file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace LORNEFEN.Tests
{
    /// <summary>
    /// Each test goes through a slip that was mended in the program and fails on the first
    /// commit's code.
    /// </summary>
    public class SlipTests
    {
        private const string Ssid = "FLD-1234-5678";

        /// <summary>
        /// Reads the Elements list by name on each call, so Job11 sees the probe order after the
        /// click.
        /// </summary>
        private static List<LCDES.MIVORIAVariable> Probes(LCDES form)
        {
            return Ui.Get<List<LCDES.MIVORIAVariable>>(form, "Elements");
        }

        /// <summary>
        /// Starts the board, connects to it over Wi-Fi as a user does in the culture given, waits
        /// for the automatic read to finish and runs the body.
        /// </summary>
        private static void RunConnected(Func<IDisposable> startBoard, Action<LCDES> body, string culture = "it-IT")
        {
            // Saved first so the finally block puts back whatever value was there before.
            string saved = Environment.GetEnvironmentVariable("STUB_WIFI_SSIDS");
            Environment.SetEnvironmentVariable("STUB_WIFI_SSIDS", Ssid);
            try
            {
                // The board is disposed only after Ui.Run returns, once the body is done with the
                // connection.
                using (startBoard())
                {
                    Ui.Run(() =>
                    {
                        // The culture is set on the thread that runs the body. The it-IT default
                        // writes decimals with a comma unless a test passes another culture.
                        Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
                        body(Ui.Connect(Ssid));
                    });
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("STUB_WIFI_SSIDS", saved);
            }
        }

        private static void ClickMenu(LCDES form, string item, string file)
        {
            // The file is queued before the click so the dialog the menu item opens gets this
            // path.
            Ui.Files.Enqueue(file);
            Ui.Get<ToolStripMenuItem>(form, item).PerformClick();
        }

        [Fact]
        public void Job12_ModbusSlaveIdGoesFromItsOwnBoxToAllProbes()
        {
            Ui.Run(() =>
            {
                LCDES form = Ui.Start();

                // Setting the value runs the box's change handling, which copies 42 to every
                // probe's ID_MODBUS.
                Ui.Get<NumericUpDown>(form, "Mdbus_Set_NumUpDown").Value = 42;

                Assert.All(Probes(form), p => Assert.Equal(42, p.ID_MODBUS));
            });
        }

        [Fact]
        public void Job9_ImportReadsSpareVersionBackAsFloat()
        {
            string file = Path.Combine(Path.GetTempPath(), "slip_version_" + Guid.NewGuid().ToString("N") + ".bin");
            try
            {
                Ui.Run(() =>
                {
                    LCDES form = Ui.Start();
                    // 7.2 is set on every probe, exported, cleared to 0 and imported again;
                    // getting 7.2f back shows the value comes back as a float.
                    Probes(form).ForEach(p => p.Spare_Version_1 = 7.2f);
                    ClickMenu(form, "exportDataToolStripMenuItem", file);
                    Probes(form).ForEach(p => p.Spare_Version_1 = 0);

                    ClickMenu(form, "importLCDESDataToolStripMenuItem", file);

                    Assert.Contains("The configuration has been correctly imported.", Ui.Messages);
                    Assert.All(Probes(form), p => Assert.Equal(7.2f, p.Spare_Version_1));
                });
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void Job9_ImportKeepsFileTrailerSoCorruptedFileStaysRefused()
        {
            string file = Path.Combine(Path.GetTempPath(), "slip_trailer_" + Guid.NewGuid().ToString("N") + ".bin");
            try
            {
                Ui.Run(() =>
                {
                    LCDES form = Ui.Start();
                    ClickMenu(form, "exportDataToolStripMenuItem", file);
                    byte[] exported = File.ReadAllBytes(file);

                    ClickMenu(form, "importLCDESDataToolStripMenuItem", file);
                    // An import must not rewrite the file: its bytes, trailer included, are the
                    // same afterwards.
                    Assert.Equal(exported, File.ReadAllBytes(file));

                    // One payload byte changed: every import refuses it and leaves it as it was.
                    exported[exported.Length - 10] ^= 0x5A;
                    File.WriteAllBytes(file, exported);
                    // Messages are cleared so only the results of the two imports are compared.
                    Ui.Messages.Clear();
                    ClickMenu(form, "importLCDESDataToolStripMenuItem", file);
                    ClickMenu(form, "importLCDESDataToolStripMenuItem", file);

                    // Both imports refuse the file, so the first refusal did not turn it into
                    // something the second accepts.
                    Assert.Equal(new[] { "The configuration file is corrupted. Import process aborted.", "The configuration file is corrupted. Import process aborted." }, Ui.Messages);
                    Assert.Equal(exported, File.ReadAllBytes(file));
                });
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void Job6_ReadTakesFldSerialNumberFromSsid()
        {
            // A stored probe 1 whose Wi-Fi name the board reports for every probe.
            string probe = "0;2065654154;0;0;8,8,8,8;0;0;85;90;130;125;80;5;90;2000;0;1;9600;0;0;0;0;0;0;0;2;" + Ssid + ";<WIFI_PASSWORD>;1;22;0;0;0;1;"
                + string.Concat(Enumerable.Repeat("0,0;", 200)) + "0;Probe_Default;1500;0;4800;0;0;0;0;0;";
            // The FLD serial shown is the SSID without its FLD prefix and dashes: FLD-1234-5678
            // gives 12345678.
            RunConnected(() => new Board(Board.Firmware72, "2.5", probe), form =>
                Assert.Equal("12345678", Ui.Get<MaskedTextBox>(form, "maskedTextBox1").Text));
        }

        [Fact]
        public void Job10_ProbeWithFullTableShowsAllTwoHundredPoints()
        {
            Ui.Run(() =>
            {
                LCDES form = Ui.Start();
                LCDES.MIVORIAVariable first = Probes(form)[0];
                // Levels 1 to 200 and volumes 10 to 2000 fill the table.
                for (int i = 0; i < 200; i++)
                {
                    first.setLevel(i, i + 1);
                    first.setVolume(i, (i + 1) * 10);
                }
                // LAST_TablePoint 200 marks every point of the table as used.
                first.LAST_TablePoint = 200;

                // Selecting probe 1 fills the grid from that probe.
                Ui.Get<ToolStripComboBox>(form, "CBoxProbeSelect").SelectedIndex = 0;

                DataGridView grid = Ui.Get<DataGridView>(form, "dataGridView1");
                Assert.Equal(200, grid.Rows.Count);
                // Row 199 is the 200th point: level 200 in column 1 and volume 2000 in column 2,
                // held as strings.
                Assert.Equal("200", grid.Rows[199].Cells[1].Value);
                Assert.Equal("2000", grid.Rows[199].Cells[2].Value);
            });
        }

        // The first probe refused, or the last one after four taken.
        [Theory]
        [InlineData(0)]
        [InlineData(4)]
        public void Job7_BoardAnsweringNotOkGetsFrameFourTimesThenAbort(int taken)
        {
            NotOkBoard board = null;
            // The board is assigned inside the lambda so the body can read its frames after it has
            // started.
            RunConnected(() => board = new NotOkBoard(taken), form =>
            {
                Ui.Messages.Clear();

                Ui.Get<ToolStripButton>(form, "toolStripSendFld").PerformClick();
                Ui.WaitFor(() => Ui.Messages.Count > 0);
                // After the message appears the loop is pumped 300 more, so any further resend
                // would still be counted.
                Ui.Pump(300);

                Assert.Equal(new[] { "The received message from FLD board in incorrect. The transmission is interrupted." }, Ui.Messages);
                List<string> frames = board.Frames;
                // The frames taken, plus four tries of the refused one: with taken 4 that is 8
                // frames.
                Assert.Equal(taken + 4, frames.Count);
                // The four tries after the taken frames are identical, so the same frame was sent
                // each time.
                Assert.Single(frames.Skip(taken).Distinct());
                Assert.StartsWith("$$>;", frames[taken]);
            });
        }

        [Fact]
        public void Job13_LsiModeHidesOffsetAndWaterAlarmAndTorrixShowsThemAgain()
        {
            Ui.Run(() =>
            {
                LCDES form = Ui.Start();
                ToolStripComboBox modes = Ui.Get<ToolStripComboBox>(form, "toolStripComboBoxFLDModeSelection");
                ToolStripComboBox probes = Ui.Get<ToolStripComboBox>(form, "CBoxProbeSelect");
                TabControl tabs = Ui.Get<TabControl>(form, "tabControlSettings");
                Control offset = Ui.Get<Control>(form, "textBox_Offset");
                Control waterAlarm = Ui.Get<Control>(form, "textBoxWaterAlarm");
                Control waterLabel = Ui.Get<Control>(form, "labelWaterAlarm");
                // As the firmware detection of a V7.2 board fills the list.
                modes.Items.AddRange(new object[] { "TORRIX PROBEs", "VISY - COMM DISPLAY", "MODBUS DISPLAY", "HECTRONIC DISPLAY", "TRANSPARENT MODE", "LSI PROBEs" });
                Probes(form)[0].ProbeSN = 1234;

                // Selecting index 1 and then 0 makes the probe selection change, so visibility is
                // applied again for probe 1. Each control is read with its tab selected, since a
                // control on a tab page that is not shown reports Visible as false.
                Func<bool[]> shown = () =>
                {
                    probes.SelectedIndex = 1;
                    probes.SelectedIndex = 0;
                    tabs.SelectedTab = Ui.Get<TabPage>(form, "CFG_P1");
                    bool offsetShown = offset.Visible;
                    tabs.SelectedTab = Ui.Get<TabPage>(form, "ALARM_P1");
                    return new[] { offsetShown, waterAlarm.Visible, waterLabel.Visible };
                };

                modes.SelectedItem = "LSI PROBEs";
                // LSI PROBEs hides the offset box and both water alarm controls.
                Assert.Equal(new[] { false, false, false }, shown());

                modes.SelectedItem = "TORRIX PROBEs";
                // Going back to TORRIX PROBEs shows all three again.
                Assert.Equal(new[] { true, true, true }, shown());
            });
        }

        [Fact]
        public void Job11_ProbeListClosesEveryGapAndCountsTheProbesThatMoved()
        {
            Ui.Run(() =>
            {
                LCDES form = Ui.Start();
                Probes(form)[1].ProbeSN = 777;
                // Probes 2 and 4 hold serials, while probes 1, 3 and 5 are empty.
                Probes(form)[3].ProbeSN = 888;
                ToolStripComboBox probes = Ui.Get<ToolStripComboBox>(form, "CBoxProbeSelect");

                probes.PerformClick();

                // After the click the two probes with serials move to the front in their order,
                // and the empty ones follow.
                Assert.Equal(new[] { 777, 888, 0, 0, 0 }, Probes(form).Select(p => p.ProbeSN));
                Assert.Equal(new[] { "PROBE 1", "PROBE 2", "PROBE 3" }, probes.Items.Cast<string>());
            });
        }

        // On a PC whose culture writes decimals with a dot, the board's and the user's decimals
        // keep their value, and so do the defaults that a refused value goes back to.
        [Fact]
        public void Job6_DotDecimalPcReadsDecimalsAsTheConsoleWritesThem()
        {
            // The probe text carries 5.5 with a dot, and the board's tilt reply is 3.75; on en-US
            // both must keep their value.
            string probe = "0;2065654154;0;0;8,8,8,8;0;0;85;90;130;125;80;5.5;90;2000;0;1;9600;0;0;0;0;0;0;0;2;" + Ssid + ";<WIFI_PASSWORD>;1;22;777;0;0;1;"
                + string.Concat(Enumerable.Repeat("0,0;", 200)) + "0;Probe_Default;1500;0;4800;0;0;0;0;0;";
            RunConnected(() => new Board(Board.Firmware72, "3.75", probe), form =>
            {
                LCDES.MIVORIAVariable first = Probes(form)[0];
                // The board's 5.5 arrives as TLAllarm 5.5.
                Assert.Equal(5.5f, first.TLAllarm);

                ConfigJobsTests.ShowProbe(form, "CFG_P1");
                // The values are typed with a comma, as the console writes them, and must still
                // read as 1.5 and 45.5 on a dot-decimal culture.
                ConfigJobsTests.Type(form, "textBox_Offset", "1,5");
                ConfigJobsTests.Show(form, "ALARM_P1");
                ConfigJobsTests.Type(form, "textBoxTempHAlarm", "45,5");
                ConfigJobsTests.Enter(ConfigJobsTests.Type(form, "textBoxLAlarm", "80"));
                // 80 is refused, so LAllarm ends as 90, the value the refused entry falls back to.
                Assert.Equal(new[] { 1.5f, 45.5f, 90f }, new[] { first.Offset, first.THAllarm, first.LAllarm });

                // Checking the slope box opens SetupTilt; Single expects exactly one such window.
                Ui.Get<CheckBox>(form, "checkBoxVolumeSetSlope").Checked = true;
                SetupTilt tilt = Application.OpenForms.OfType<SetupTilt>().Single();
                Ui.Get<Button>(tilt, "buttonRead").PerformClick();
                // Waits until a reading replaces the --- text before applying it.
                Ui.WaitFor(() => Ui.Get<Label>(tilt, "labelAngle").Text != "---");
                Ui.Get<Button>(tilt, "buttonApply").PerformClick();
                Assert.Equal(3.75f, first.TILTOffset);
            }, "en-US");
        }

        /// <summary>
        /// A board on 127.0.0.1:23 that connects and is read like the stand-in, with no probes
        /// stored, and answers OK to the first write frames it takes and NOTOK to the others. It
        /// keeps the frames it got.
        /// </summary>
        private sealed class NotOkBoard : IDisposable
        {
            /// <summary>
            /// Port 23 on loopback; ReuseAddress is set in the constructor so a port still held
            /// from an earlier test can be bound again.
            /// </summary>
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 23);
            /// <summary>
            /// Guarded by a lock because Serve adds to it on its own thread while the test reads
            /// Frames.
            /// </summary>
            private readonly List<string> frames = new List<string>();
            private readonly int taken;
            private TcpClient client;

            public NotOkBoard(int taken)
            {
                this.taken = taken;
                listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                listener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }

            public List<string> Frames
            {
                get
                {
                    lock (frames)
                    {
                        // Returns a copy so the test can enumerate it while Serve keeps adding.
                        return frames.ToList();
                    }
                }
            }

            private void Serve()
            {
                try
                {
                    // Serves a single connection only.
                    client = listener.AcceptTcpClient();
                    NetworkStream stream = client.GetStream();
                    byte[] buffer = new byte[8192];
                    string pending = "";
                    int n;
                    while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        // Text builds up in pending until whole commands match, since one command
                        // may arrive over several reads.
                        pending += Encoding.ASCII.GetString(buffer, 0, n);
                        Match command;
                        // The pattern matches the Wi-Fi start command, the firmware query, a probe
                        // read with its digit captured, or a write frame from $$> up to -?].
                        // Singleline lets . cross line ends, and the lazy .*? stops at the first
                        // end marker.
                        while ((command = Regex.Match(pending, @"WIFI_CONFIG_START|getFLDFW|getPR(\d)D|\$\$>.*?-\?\]", RegexOptions.Singleline)).Success)
                        {
                            // Everything up to the end of the match is dropped, including any
                            // unmatched text before it.
                            pending = pending.Substring(command.Index + command.Length);
                            byte[] reply = Encoding.ASCII.GetBytes(Answer(command));
                            stream.Write(reply, 0, reply.Length);
                        }
                    }
                }
                catch (Exception)
                {
                    // The test has ended and closed the connection.
                }
            }

            private string Answer(Match command)
            {
                if (command.Value == "WIFI_CONFIG_START")
                    return "WIFI_MODE_LOCKED\r\n";
                if (command.Value == "getFLDFW")
                    return "FW_V," + Board.Firmware72 + ",\r\n";
                // Group 1 is set only for getPR, and its digit is echoed back as the probe number.
                if (command.Groups[1].Success)
                {
                    // An unused probe in the read layout (serial number 0, empty table).
                    return "$$>;" + command.Groups[1].Value + ";0;0;0;,8,8,8,8,;0;0;85;90;130;125;80;5;90;2000;0;1;9600;0;0;0;0;0;0;0;2;" + Ssid
                        + ";<WIFI_PASSWORD>;1;22;0;0;0;1;" + string.Concat(Enumerable.Repeat(",0,0,;", 200))
                        + "0;Probe_Default;1500;0;4800;0;0;0;0;0;##END##\r\n";
                }
                // Only write frames are counted. With taken 4, frames 1 to 4 get OK and frames 5
                // to 10 NOTOK; with taken 0, the first frame is already refused.
                lock (frames)
                {
                    frames.Add(command.Value);
                    // Silent after six refused frames, so a console that resends without end
                    // cannot keep the test's message loop busy for ever.
                    return frames.Count <= taken ? "OK\r\n" : frames.Count <= taken + 6 ? "NOTOK\r\n" : "";
                }
            }

            public void Dispose()
            {
                // The listener is stopped first. Closing the client then ends Serve's read with an
                // exception, which Serve catches.
                listener.Stop();
                client?.Close();
            }
        }
    }
}
