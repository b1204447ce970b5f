using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace LORNEFEN.Tests
{
    /// <summary>
    /// Jobs 8 to 14: export and import of a configuration, the lookup table, the probe, general,
    /// mode and Wi-Fi settings, and the rules they rest on.
    /// </summary>
    public class ConfigJobsTests
    {
        private const string Network = "FLD-1234-5678";

        private static Board board;

        /// <summary>
        /// Shorthand for Ui.Get&lt;T&gt; with the form, used for every control and field lookup in
        /// these tests.
        /// </summary>
        private static T C<T>(LCDES form, string name)
        {
            return Ui.Get<T>(form, name);
        }

        /// <summary>
        /// The form's Elements list, one MIVORIAVariable per probe. Index 0 is probe 1 and index 4
        /// is the fifth probe, which the page-wide settings are checked on.
        /// </summary>
        private static List<LCDES.MIVORIAVariable> Model(LCDES form)
        {
            return Ui.Get<List<LCDES.MIVORIAVariable>>(form, "Elements");
        }

        /// <summary>
        /// A path in the temp folder made unique by a 32-hex-digit GUID ("N" format), so runs never
        /// share a file; every caller deletes it in a finally block.
        /// </summary>
        private static string Temp(string extension)
        {
            return Path.Combine(Path.GetTempPath(), "fld-" + Guid.NewGuid().ToString("N") + extension);
        }

        /// <summary>
        /// Probe 1 as the board stores it: serial 12345, alarms LL 85, L 90, H 130, HH 125, water 80,
        /// temperature 5 to 90, relays 3 and 8, display time 2000, page delays 3000, Modbus ID 1,
        /// region 1 with temperature compensation (0x12), Wi-Fi on with password "Password1", and
        /// the table points "level,volume".
        /// </summary>
        private static string Probe(string table)
        {
            // For example, the default table "0,0 100,1000 200,2500" splits into three
            // "level,volume" points.
            string[] points = table.Split(' ');
            return "0;0;0;0;3,8,8,8;0;0;85;90;130;125;80;5;90;2000;0;1;9600;3000;3000;3000;3000;0;0;0;2;" + Network
                + ";Password1;1;18;12345;1;0;" + points.Length + ";" + string.Join(";", points.Concat(Enumerable.Repeat("0,0", 200 - points.Length)))
                + ";0;Probe_1;1500;0;4800;0;0;0;0;0;";
        }

        /// <summary>
        /// Starts the console with the board holding probe 1, connects over Wi-Fi as a user does
        /// (port combo opened, FLD network chosen) and waits for the automatic read, or for the
        /// bootloader message when the firmware is a bootloader.
        /// </summary>
        private static void WithBoard(Action<LCDES> body, string firmware = Board.Firmware72, string table = "0,0 100,1000 200,2500")
        {
            Environment.SetEnvironmentVariable("STUB_WIFI_SSIDS", Network);
            using (board = new Board(firmware, "2.5", Probe(table)))
            {
                Ui.Run(() =>
                {
                    LCDES form = Ui.Start();
                    Ui.Choose(form, Network);
                    ToolStripStatusLabel status = C<ToolStripStatusLabel>(form, "toolStripStatusLabelInfo");
                    // Only Board.Firmware72 leads to a completed read. For any other CRC, such as
                    // the bootloader value in Job14_FirstSetupSsidTakesTheFormFldDigits, the wait
                    // ends as soon as Ui.Messages holds any entry.
                    Ui.WaitFor(() => firmware == Board.Firmware72 ? status.Text == "Read Completed." : Ui.Messages.Count > 0);
                    // Activates the form so the Focus calls in Type can move focus between its
                    // boxes while the body runs.
                    form.Activate();
                    body(form);
                });
            }
        }

        /// <summary>
        /// Chooses probe 1 in the probe combo (clicked first, as its list is built on click) and
        /// shows the named page.
        /// </summary>
        internal static void ShowProbe(LCDES form, string page)
        {
            // The list is empty until the click builds it, so setting SelectedIndex to 0 before
            // PerformClick would be out of range.
            ToolStripComboBox probes = C<ToolStripComboBox>(form, "CBoxProbeSelect");
            probes.PerformClick();
            // Index 0 is probe 1, the probe the board's stored payload describes.
            probes.SelectedIndex = 0;
            Show(form, page);
        }

        internal static void Show(LCDES form, string page)
        {
            // DoEvents processes the messages queued by the tab change, so handlers tied to the
            // new page have run before the test reads or edits its controls.
            C<TabControl>(form, "tabControlSettings").SelectedTab = C<TabPage>(form, page);
            Application.DoEvents();
        }

        /// <summary>
        /// Types into a box as a user does: the box takes the focus (the one left raises Leave),
        /// then its text changes.
        /// </summary>
        internal static TextBox Type(LCDES form, string box, string text)
        {
            TextBox control = C<TextBox>(form, box);
            // Focusing first makes the previously focused box raise Leave. This is how several
            // tests get a value committed without calling Leave themselves.
            control.Focus();
            // TextChanged fires only if the text actually differs, so typing the box's current
            // text triggers no check.
            control.Text = text;
            return control;
        }

        internal static void Enter(Control control)
        {
            // A Return key through the box's protected OnKeyDown. The alarm, offset and delay
            // tests use this to run the checks a user gets by pressing Enter.
            Ui.Call(control, "OnKeyDown", new KeyEventArgs(Keys.Return));
        }

        private static void Leave(Control control)
        {
            // Runs the box's Leave handling without moving focus. It is used for the last box
            // edited, which no later Focus call would leave.
            Ui.Call(control, "OnLeave", EventArgs.Empty);
        }

        /// <summary>
        /// Clicks the button or menu item, leaving the focus where it is, waits until the board
        /// has stored the five probes and gives its stored frames' fields.
        /// </summary>
        private static string[][] Send(LCDES form, string item)
        {
            // Counts the earlier completion messages rather than reading Last, so a completion
            // left over from the read or an earlier send cannot end the first wait.
            int before = Ui.Messages.Count(m => m == WifiJobsTests.Completed);
            Press(form, item);
            Ui.WaitFor(() => Ui.Messages.Count(m => m == WifiJobsTests.Completed) > before);
            // The reset button turning enabled again is the second sign the test takes that the
            // send sequence has ended, before the memory file is read.
            Ui.WaitFor(() => C<ToolStripItem>(form, "toolStripResetBtn").Enabled);
            return File.ReadAllLines(board.MemoryFile).Select(l => l.Split(';')).ToArray();
        }

        private static string Last
        {
            // The newest message, or null when none has been recorded; most assertions compare
            // expected texts with it.
            get { return Ui.Messages.LastOrDefault(); }
        }

        /// <summary>
        /// Puts a file in the next file dialog and clicks the button or menu item that opens it.
        /// </summary>
        private static void ClickWithFile(LCDES form, string item, string path)
        {
            Ui.Files.Enqueue(path);
            Press(form, item);
        }

        private static void Press(LCDES form, string item)
        {
            // Buttons use Button.PerformClick and every other item is cast to ToolStripItem; a
            // control of any other type throws InvalidCastException.
            object control = Ui.Get(form, item);
            if (control is Button button)
                button.PerformClick();
            else
                ((ToolStripItem)control).PerformClick();
        }

        private static uint Crc32(byte[] data, int length)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                // Shifts one bit at a time, XOR-ing in the polynomial whenever the bit shifted out
                // is 1.
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            // The final inversion is part of this CRC variant; without it the hex trailer would
            // not match.
            return ~crc;
        }

        /// <summary>
        /// Runs without a board: the export comes from a freshly started form's default probes.
        /// </summary>
        [Fact]
        public void Job8_ExportWritesCrcTrailerAndReadsBack()
        {
            string path = Temp(".bin");
            try
            {
                Ui.Run(() =>
                {
                    LCDES form = Ui.Start();
                    ClickWithFile(form, "exportDataToolStripMenuItem", path);
                    Assert.Equal("The configuration has been correctly exported.", Last);
                });

                // The file is the five probes (probe 1 starts with product type 2) and then the
                // CRC-32 of them as a length-prefixed string of eight uppercase hex digits.
                byte[] data = File.ReadAllBytes(path);
                // The trailer is 9 bytes: one length byte followed by eight hex characters.
                // Everything before it is the body that the CRC covers.
                int body = data.Length - 9;
                // BitConverter reads in the machine's byte order, so on a little-endian machine
                // these are bytes 0 and 1 taken low byte first.
                Assert.Equal(2, BitConverter.ToInt16(data, 0));
                // The length prefix of the trailer string must be 8.
                Assert.Equal(8, data[body]);
                // The CRC of the body, formatted as eight uppercase hex digits, must equal the
                // trailer text exactly.
                Assert.Equal(Crc32(data, body).ToString("X8"), Encoding.ASCII.GetString(data, body + 1, 8));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Job9_ImportReloadsAnExportedConfigurationIntoModelAndForm()
        {
            string path = Temp(".bin");
            try
            {
                WithBoard(form =>
                {
                    // Exported right after the read, so the file holds probe 1 as the board sent
                    // it: serial 12345, delays 3000, region byte 0x12 and three points.
                    ClickWithFile(form, "exportDataToolStripMenuItem", path);
                    Type(form, "textBox_LevelDelay", "4000");
                    C<ComboBox>(form, "comboBoxRegion").SelectedIndex = 3;
                    ShowProbe(form, "LOOKUPTABLE_P1");
                    // The confirmation that starts with "All the rows" is answered OK for this one
                    // click only, so the table is emptied down to the single point that delete-all
                    // leaves.
                    using (Ui.Answer("All the rows", DialogResult.OK))
                        C<Button>(form, "buttonDeleteAllTableProbe1").PerformClick();
                    Assert.Equal(4000, Model(form)[0].DelayPage0_Summary);
                    Assert.Equal(1, Model(form)[0].LAST_TablePoint);

                    ClickWithFile(form, "importLCDESDataToolStripMenuItem", path);

                    Assert.Equal("The configuration has been correctly imported.", Last);
                    LCDES.MIVORIAVariable probe = Model(form)[0];
                    // getLevel and getVolume are 0-based, so index 2 is the third exported point,
                    // 200,2500.
                    Assert.Equal(new object[] { 12345, 3000, 0x12, 3, 200, 2500 },
                        new object[] { probe.ProbeSN, (int)probe.DelayPage0_Summary, (int)probe.DisplayViewConfig, probe.LAST_TablePoint, probe.getLevel(2), probe.getVolume(2) });
                    Assert.Equal("3000", C<TextBox>(form, "textBox_LevelDelay").Text);
                    // Region byte 0x12 has region 1 in its high nibble, and region 1 is combo
                    // index 0. Job 12 shows the same mapping: index 1 gives region 2.
                    Assert.Equal(0, C<ComboBox>(form, "comboBoxRegion").SelectedIndex);
                });
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Job9_CorruptedOrEmptyFileIsRefused()
        {
            string path = Temp(".bin");
            string empty = Temp(".bin");
            try
            {
                // A zero-byte file for the size check.
                File.WriteAllBytes(empty, new byte[0]);
                Ui.Run(() =>
                {
                    LCDES form = Ui.Start();
                    ClickWithFile(form, "exportDataToolStripMenuItem", path);
                    // One byte changed: probe 1's product type would read 3 instead of 2.
                    byte[] data = File.ReadAllBytes(path);
                    // Flipping bit 0 turns product type 2 into 3, so the body no longer matches
                    // its CRC trailer.
                    data[0] ^= 1;
                    File.WriteAllBytes(path, data);

                    ClickWithFile(form, "importLCDESDataToolStripMenuItem", path);
                    Assert.Equal("The configuration file is corrupted. Import process aborted.", Last);
                    // The refused import leaves the model untouched: probe 1's PType stays 2.
                    Assert.Equal(2, Model(form)[0].PType);

                    ClickWithFile(form, "importLCDESDataToolStripMenuItem", empty);
                    // The empty file is refused with a size message rather than the corrupted-file
                    // message.
                    Assert.Equal("The import process generated an exception.\nWrong configuration file size.", Last);
                    Assert.DoesNotContain("The configuration has been correctly imported.", Ui.Messages);
                });
            }
            finally
            {
                File.Delete(path);
                File.Delete(empty);
            }
        }

        [Fact]
        public void Job10_LookupTableImportsAndExportsCsv()
        {
            string input = Temp(".csv");
            string output = Temp(".csv");
            try
            {
                // A header row is no point.
                File.WriteAllText(input, "Level;Volume\r\n0;0\r\n50;500\r\n120;1800\r\n");
                // Four points here, so the import must visibly shrink the table to three.
                WithBoard(form =>
                {
                    ShowProbe(form, "LOOKUPTABLE_P1");
                    DataGridView grid = C<DataGridView>(form, "dataGridView1");
                    // DataGridView's indexer is [column, row]. Row 3 is the fourth point, and
                    // column 1 holds its level, 400.
                    Assert.Equal("400", grid[1, 3].Value.ToString());

                    ClickWithFile(form, "buttonImportAllTableProbe1", input);

                    Assert.Equal("The selected table data has been correctly loaded.", Last);
                    LCDES.MIVORIAVariable probe = Model(form)[0];
                    // The old fourth point is gone from the probe, not only from the grid.
                    Assert.Equal(new[] { 3, 50, 500, 120, 1800, 0, 0 },
                        new[] { probe.LAST_TablePoint, probe.getLevel(1), probe.getVolume(1), probe.getLevel(2), probe.getVolume(2), probe.getLevel(3), probe.getVolume(3) });
                    Assert.Equal("Points : 3", C<Label>(form, "lblTotalPoints").Text);
                    Assert.Equal("Max Volume : 1800", C<Label>(form, "lblMaxVolume").Text);
                    Assert.Equal("120", grid[1, 2].Value.ToString());

                    ClickWithFile(form, "buttonExportAllTableProbe1", output);
                    Assert.Equal("Your file was generated and its ready for use.", Last);
                }, table: "0,0 100,1000 200,2500 400,5000");
                // The export writes level;volume lines joined by CRLF with no header, so it equals
                // the input minus its header row.
                Assert.Equal("0;0\r\n50;500\r\n120;1800\r\n", File.ReadAllText(output));
            }
            finally
            {
                File.Delete(input);
                File.Delete(output);
            }
        }

        [Fact]
        public void Job10_CsvWithFallingLevelOrVolumeOrTwoZeroVolumesIsRefused()
        {
            string path = Temp(".csv");
            try
            {
                WithBoard(form =>
                {
                    ShowProbe(form, "LOOKUPTABLE_P1");
                    LCDES.MIVORIAVariable probe = Model(form)[0];
                    // Rows are counted from 1 over the data lines. In the first case row 3's level
                    // falls from 100 to 90; in the second its volume falls from 1000 to 900; in
                    // the third two points have volume 0.
                    string[][] refused =
                    {
                        new[] { "0;0\n100;1000\n90;1200", "Invalid CSV: Data inversion detected at row 3." },
                        new[] { "0;0\n100;1000\n150;900", "Invalid CSV: Data inversion detected at row 3." },
                        new[] { "0;0\n10;0\n100;1000", "Invalid CSV: Multiple 0Litre points detected." }
                    };
                    foreach (string[] csv in refused)
                    {
                        File.WriteAllText(path, csv[0]);
                        ClickWithFile(form, "buttonImportAllTableProbe1", path);
                        // StartsWith is used because the refusal message may carry more text after
                        // this start.
                        Assert.StartsWith(csv[1], Last);
                        // After each refusal probe 1 still holds its three points from the read,
                        // with point 1 still at 100,1000.
                        Assert.Equal(new[] { 3, 100, 1000 }, new[] { probe.LAST_TablePoint, probe.getLevel(1), probe.getVolume(1) });
                    }

                    // Equal neighbours do not decrease, so they are taken.
                    File.WriteAllText(path, "0;0\n100;1000\n100;1000\n150;1000");
                    ClickWithFile(form, "buttonImportAllTableProbe1", path);
                    Assert.Equal("The selected table data has been correctly loaded.", Last);
                    // Four points are stored, and index 3 is the last point, 150,1000.
                    Assert.Equal(new[] { 4, 150, 1000 }, new[] { probe.LAST_TablePoint, probe.getLevel(3), probe.getVolume(3) });
                });
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Job10_GridRefusesBadLevelsAndDeleteAllAsksFirst()
        {
            WithBoard(form =>
            {
                ShowProbe(form, "LOOKUPTABLE_P1");
                DataGridView grid = C<DataGridView>(form, "dataGridView1");
                LCDES.MIVORIAVariable probe = Model(form)[0];
                // Negative and non-numeric values keep the editor open; a level below the point
                // before is not stored; a rising level is.
                foreach (string[] edit in new[] { new[] { "-5", "False", "200" }, new[] { "abc", "False", "200" }, new[] { "50", "True", "200" }, new[] { "150", "True", "150" } })
                {
                    // Column 1, row 2 is the level of the third point, 200 after the read.
                    grid.CurrentCell = grid[1, 2];
                    grid.BeginEdit(true);
                    grid.EditingControl.Text = edit[0];
                    Assert.Equal(edit[1], grid.EndEdit().ToString());
                    Assert.Equal(int.Parse(edit[2]), probe.getLevel(2));
                    // CancelEdit closes an editor still open after a refusal, so each case starts
                    // from a closed cell.
                    grid.CancelEdit();
                }

                // Clicked with no answer set up: only the prompt is recorded and the table keeps
                // its 3 points.
                C<Button>(form, "buttonDeleteAllTableProbe1").PerformClick();
                Assert.Equal("All the rows in the table will be deleted.\nAre you sure you want to proceed?.", Last);
                Assert.Equal(3, probe.LAST_TablePoint);

                using (Ui.Answer("All the rows", DialogResult.OK))
                    C<Button>(form, "buttonDeleteAllTableProbe1").PerformClick();
                // One point remains and it is all zero; with it the export button is disabled.
                Assert.Equal(new[] { 1, 0, 0 }, new[] { probe.LAST_TablePoint, probe.getLevel(1), probe.getVolume(2) });
                Assert.Equal("Points : 1", C<Label>(form, "lblTotalPoints").Text);
                Assert.False(C<Button>(form, "buttonExportAllTableProbe1").Enabled);
            });
        }

        [Fact]
        public void Job11_ProbeSettingsAndAlarmsGoIntoTheChosenProbe()
        {
            WithBoard(form =>
            {
                ShowProbe(form, "CFG_P1");
                Assert.Equal("CFG Probe 1", C<TabPage>(form, "CFG_P1").Text);
                Assert.Equal("12345", C<TextBox>(form, "textBoxSerialNumberProbe1").Text);
                Assert.True(C<CheckBox>(form, "checkBoxEnableProbe1").Checked);
                Type(form, "textBoxSerialNumberProbe1", "4321");
                Type(form, "textBox_Offset", "12.5");
                Type(form, "textBox_POffset", "250");
                // The comma is taken as the decimal separator here: "3,5" is stored as 3.5, and
                // "2,5" for the low temperature later is stored as 2.5.
                Type(form, "textBox_AXOffset", "3,5");
                C<ComboBox>(form, "comboBoxProductType").SelectedIndex = 1;

                Show(form, "ALARM_P1");
                Type(form, "textBoxLLAlarm", "60");
                Type(form, "textBoxLAlarm", "70");
                // H is set to 150 before HH, so HH 140 is below it and is accepted.
                Type(form, "textBoxHAlarm", "150");
                Type(form, "textBoxHHAlarm", "140");
                Type(form, "textBoxWaterAlarm", "300");
                Type(form, "textBoxTempLAlarm", "2,5");
                Type(form, "textBoxTempHAlarm", "45");
                // The relay combo indices are stored as given: 6 and 7 become RAAllarm and
                // RBAllarm.
                C<ComboBox>(form, "comboBoxReleN1").SelectedIndex = 6;
                C<ComboBox>(form, "comboBoxReleN2").SelectedIndex = 7;
                // The Type calls above committed every box except the last one by moving focus
                // away from it; this commits the last one.
                Leave(C<TextBox>(form, "textBoxTempHAlarm"));

                LCDES.MIVORIAVariable probe = Model(form)[0];
                Assert.Equal(new object[] { 4321, 12.5f, 250f, 3.5f, (short)1 }, new object[] { probe.ProbeSN, probe.Offset, probe.POffset, probe.AXPOffset, probe.PType });
                Assert.Equal(new[] { 60f, 70f, 150f, 140f, 300f, 2.5f, 45f }, new[] { probe.LLAllarm, probe.LAllarm, probe.HAllarm, probe.HHAllarm, probe.WLAllarm, probe.TLAllarm, probe.THAllarm });
                Assert.Equal(new[] { 6, 7 }, new[] { probe.RAAllarm, probe.RBAllarm });
                Assert.Equal(new[] { 125f, 0f }, new[] { Model(form)[1].HHAllarm, Model(form)[1].Offset });
                // A single entry in Ui.Messages after all these edits means none of them was
                // refused with a message.
                Assert.Single(Ui.Messages);
            });
        }

        [Fact]
        public void Job11_AlarmOrderRulesResetAWrongLevel()
        {
            WithBoard(form =>
            {
                ShowProbe(form, "ALARM_P1");
                // The values from the read are HH 125, H 130, L 90, LL 85, low temperature 5, high
                // temperature 90 and water 80. Each case below runs against the values left by the
                // cases before it.
                LCDES.MIVORIAVariable probe = Model(form)[0];
                // Each entry: box, typed text, message of Enter ("" = taken), stored value after.
                string[][] cases =
                {
                    new[] { "textBoxHHAlarm", "140", "The HHAlarm level entered must be lower than the HAlarm level.", "125" },
                    new[] { "textBoxHHAlarm", "130", "", "130" },
                    new[] { "textBoxHAlarm", "100", "The HAlarm level entered must be higher than the HHAlarm level.", "130" },
                    new[] { "textBoxLAlarm", "80", "The LAlarm level entered must be higher than the LLAlarm level.", "90" },
                    new[] { "textBoxLLAlarm", "95", "The LLAlarm level entered must be lower than the LAlarm level.", "85" },
                    new[] { "textBoxTempLAlarm", "95", "The temperature entered must be lower than high temperature.", "5" },
                    new[] { "textBoxWaterAlarm", "0", "The Water level entered must positive and lower than water offset.", "80" },
                    new[] { "textBoxLLAlarm", "8.5", "", "85" }
                };
                // Maps each box to the probe field it edits; any other box falls through to
                // WLAllarm, the water alarm.
                Func<string, float> stored = box => box == "textBoxHHAlarm" ? probe.HHAllarm : box == "textBoxHAlarm" ? probe.HAllarm
                    : box == "textBoxLAlarm" ? probe.LAllarm : box == "textBoxLLAlarm" ? probe.LLAllarm
                    : box == "textBoxTempLAlarm" ? probe.TLAllarm : probe.WLAllarm;
                foreach (string[] c in cases)
                {
                    // The count is taken before Enter, so only a message raised by the Enter check
                    // counts.
                    int before = Ui.Messages.Count;
                    Enter(Type(form, c[0], c[1]));
                    Assert.Equal(c[2], Ui.Messages.Count > before ? Last : "");
                    Assert.Equal(float.Parse(c[3]), stored(c[0]));
                    // A refused value is also put back in the box, not only in the model. The last
                    // case shows that "8.5" is taken as 85.
                    Assert.Equal(c[3], C<TextBox>(form, c[0]).Text);
                }
            });
        }

        [Fact]
        public void Job11_SerialAndOffsetRules()
        {
            WithBoard(form =>
            {
                ShowProbe(form, "CFG_P1");
                LCDES.MIVORIAVariable probe = Model(form)[0];

                // The rejected character does not stay: the box goes back to the serial from the
                // read.
                TextBox serial = Type(form, "textBoxSerialNumberProbe1", "12a");
                Assert.Equal("The entered char is not a number.", Last);
                Assert.Equal("12345", serial.Text);

                Enter(Type(form, "textBox_Offset", "-3"));
                Assert.Equal("The offset value entered must positive.", Last);
                // The offset was already 0, so the refusal leaves it at 0.
                Assert.Equal(0f, probe.Offset);

                // The product offset is clamped to +-30000 and cut to a whole number; text that
                // is not a number gives 0.
                TextBox offset = Type(form, "textBox_POffset", "45000");
                Leave(offset);
                Assert.Equal("30000", offset.Text);
                // Cut toward zero: -3.9 becomes -3, not -4.
                Type(form, "textBox_POffset", "-3,9");
                Assert.Equal(-3f, probe.POffset);
                Type(form, "textBox_POffset", "x");
                Assert.Equal(0f, probe.POffset);

                // Turning the probe off sets its serial to 0 and disables the serial box.
                C<CheckBox>(form, "checkBoxEnableProbe1").Checked = false;
                Assert.Equal(0, probe.ProbeSN);
                Assert.False(serial.Enabled);
            });
        }

        [Fact]
        public void Job12_GeneralSettingsGoIntoTheModel()
        {
            WithBoard(form =>
            {
                // After the read, the general settings page is the one selected and visible.
                Assert.Equal(C<TabPage>(form, "TAB_SETTINGS"), C<TabControl>(form, "tabControlSettings").SelectedTab);
                Assert.True(C<TabPage>(form, "TAB_SETTINGS").Visible);
                Type(form, "textBox_LevelDelay", "2500");
                Type(form, "textBox_VolumeDelay", "4000");
                Type(form, "textBox_TemperatureDelay", "5000");
                Type(form, "textBox_AllarmDelay", "6000");
                C<RadioButton>(form, "radioButtonViewUllage").Checked = true;
                Assert.Equal(1, Model(form)[0].ViewProdUllageMode);
                C<RadioButton>(form, "radioButtonViewProductMm").Checked = true;
                // Index 1 is region 2. With compensation off (low nibble 1) the region byte is
                // 0x21, which the board stores as 33 in field 29.
                C<ComboBox>(form, "comboBoxRegion").SelectedIndex = 1;
                C<CheckBox>(form, "checkBoxVolumeSetTemperature").Checked = false;
                // Index 3 gives BAUDRATE_MODBUS 3 and BAUDRATE_MODBUS_NUM 38400; the latter is
                // what field 17 carries.
                C<ComboBox>(form, "Mdbus_Set_CBox").SelectedIndex = 3;
                C<ComboBox>(form, "cBox_Probe_Bus").SelectedIndex = 1;

                Assert.Equal("Preview: 1,250.5 Gal", C<Label>(form, "lblDisplayPreview").Text);
                Assert.Equal("Product inches (offset included)", C<RadioButton>(form, "radioButtonViewProductMm").Text);
                Assert.Equal(2, Model(form)[0].ViewProdUllageMode);
                // Region 2 in the high nibble, no compensation (1) in the low nibble.
                Assert.Equal(0x21, Model(form)[0].DisplayViewConfig);
                // The delays, baud rates and region are written into all five probes, not only the
                // chosen one.
                foreach (LCDES.MIVORIAVariable probe in Model(form))
                {
                    Assert.Equal(new[] { 2500, 4000, 5000, 6000 }, new int[] { probe.DelayPage0_Summary, probe.DelayPage1_Complete, probe.DelayPage2_All_Tank, probe.DelayPage3_Alarm });
                    Assert.Equal(new long[] { 3, 38400, 9600, 2 }, new long[] { probe.BAUDRATE_MODBUS, probe.BAUDRATE_MODBUS_NUM, probe.Huart1_Baudrate, probe.DisplayViewConfig >> 4 });
                }

                // The page's Apply sends the configuration to the board.
                string[] stored = Send(form, "buttonApplayDisplaySetting")[0];
                Assert.Equal(new[] { "2500", "4000", "5000", "6000", "38400", "33" }, new[] { stored[18], stored[19], stored[20], stored[21], stored[17], stored[29] });
            });
        }

        [Fact]
        public void Job12_PageDelaysTakeZeroOr1000To10000()
        {
            WithBoard(form =>
            {
                const string Range = "The edit value must be in the range of 1000 msec and 10000 msec to display the page. If you don't wish to display the page, enter the value 0 msec.";
                const string Hidden = "A Display time of 0msec will not show the page.";
                // The page delays are read from the fifth probe's model.
                Func<short>[] stored =
                {
                    () => Model(form)[4].DelayPage0_Summary, () => Model(form)[4].DelayPage1_Complete,
                    () => Model(form)[4].DelayPage2_All_Tank, () => Model(form)[4].DelayPage3_Alarm
                };
                string[] boxes = { "textBox_LevelDelay", "textBox_VolumeDelay", "textBox_TemperatureDelay", "textBox_AllarmDelay" };
                // Each entry: page, typed text, Enter or Leave, message ("" = none), stored value.
                string[][] cases =
                {
                    new[] { "0", "500", "Enter", Range, "1000" },
                    new[] { "1", "12000", "Leave", Range, "1000" },
                    new[] { "2", "0", "Enter", Hidden, "0" },
                    new[] { "3", "40000", "Enter", Range, "1000" },
                    new[] { "3", "10000", "Leave", "", "10000" },
                    new[] { "0", "1000", "Enter", "", "1000" }
                };
                foreach (string[] c in cases)
                {
                    int page = int.Parse(c[0]);
                    TextBox box = Type(form, boxes[page], c[1]);
                    // Counted after Type, so a message caused by the focus change out of the
                    // previous box is not counted as this case's message.
                    int before = Ui.Messages.Count;
                    if (c[2] == "Enter")
                        Enter(box);
                    else
                        Leave(box);
                    Assert.Equal(c[3], Ui.Messages.Count > before ? Last : "");
                    Assert.Equal(short.Parse(c[4]), stored[page]());
                    Assert.Equal(c[4], box.Text);
                }
            });
        }

        [Fact]
        public void Job13_EachModeSetsFldModeAndShowsItsPage()
        {
            WithBoard(form =>
            {
                ToolStripComboBox modes = C<ToolStripComboBox>(form, "toolStripComboBoxFLDModeSelection");
                TabControl tabs = C<TabControl>(form, "tabControlSettings");
                // Each entry: mode, FLD_MODE, page shown, whether all five probes take the mode
                // (VISY, MODBUS and TORRIX set it in probe 1 only).
                object[][] cases =
                {
                    new object[] { "VISY - COMM DISPLAY", 1, "TAB_VISY", false },
                    new object[] { "MODBUS DISPLAY", 2, "TAB_MODBUS", false },
                    new object[] { "HECTRONIC DISPLAY", 3, "TAB_HECTRON", true },
                    new object[] { "TRANSPARENT MODE", 4, "TAB_SETTINGS", true },
                    new object[] { "TORRIX PROBEs", 0, "TAB_SETTINGS", false },
                    new object[] { "LSI PROBEs", 5, "TAB_SETTINGS", true }
                };
                foreach (object[] c in cases)
                {
                    modes.SelectedItem = c[0];
                    Assert.Equal(c[1], Model(form)[0].FLD_MODE);
                    // The order of cases matters. After TRANSPARENT has set all five probes to 4,
                    // TORRIX sets only probe 1 to 0, so All is false; if TORRIX came first, all
                    // five would still be 0 from the read and All would be true.
                    Assert.Equal((bool)c[3], Model(form).All(p => p.FLD_MODE == (int)c[1]));
                    // Each mode leaves exactly one settings page in the tab control.
                    Assert.Equal(new[] { (string)c[2] }, tabs.TabPages.Cast<TabPage>().Select(p => p.Name));
                }

                // LSI reads in real time (0) or as an average (1), per probe.
                ShowProbe(form, "CFG_P1");
                C<RadioButton>(form, "LSI_rButton_AVG_1").Checked = true;
                // In LSI mode the real-time or average choice is stored in HectronSpecID.
                Assert.Equal(1, Model(form)[0].HectronSpecID);
                C<RadioButton>(form, "LSI_rButton_RT_0").Checked = true;
                Assert.Equal(0, Model(form)[0].HectronSpecID);
            });
        }

        [Fact]
        public void Job13_HectronicIdsMustBeUniqueAndCommandDelayAtLeast1500()
        {
            string path = Temp(".bin");
            try
            {
                WithBoard(form =>
                {
                    C<ToolStripComboBox>(form, "toolStripComboBoxFLDModeSelection").SelectedItem = "HECTRONIC DISPLAY";
                    C<CheckBox>(form, "checkBoxHECTRON_Enable").Checked = true;
                    // Index 2 gives ID_PROGRAM 3: ID boxes 2 and 3 are enabled and box 4 is not.
                    C<ComboBox>(form, "comboBoxHECTRON_ID").SelectedIndex = 2;
                    Assert.Equal(new[] { true, true, false }, new[] { "textBox_CFG_ID_2", "textBox_CFG_ID_3", "textBox_CFG_ID_4" }.Select(n => C<TextBox>(form, n).Enabled));
                    Assert.Equal(3, Model(form)[4].ID_PROGRAM);
                    // Each capacity caption ends before its box, which fits in the group.
                    for (int i = 1; i <= 5; i++)
                    {
                        Label caption = C<Label>(form, "Hec_Lbl_V_Tot_" + i);
                        TextBox box = C<TextBox>(form, "Hec_TBox_V_Tot_" + i);
                        Assert.StartsWith("Volume Tot [", caption.Text);
                        Assert.True(caption.Right <= box.Left && box.Right <= box.Parent.ClientSize.Width, caption.Text);
                    }

                    Type(form, "textBox_CFG_ID_1", "7");
                    Leave(Type(form, "textBox_CFG_ID_2", "7"));
                    Assert.Equal("Warning: Probe IDs must be unique. Please correct before saving.", Last);
                    // The export is refused while the duplicate stands, and no file is written.
                    ClickWithFile(form, "exportDataToolStripMenuItem", path);
                    Assert.Equal("Duplicate Probe ID detected. Correct IDs before exporting.", Last);
                    Assert.False(File.Exists(path));

                    // ID 0 is no ID, so two zeros are not duplicates.
                    Type(form, "textBox_CFG_ID_2", "0");
                    Type(form, "textBox_CFG_ID_3", "0");
                    ClickWithFile(form, "exportDataToolStripMenuItem", path);
                    Assert.Equal("The configuration has been correctly exported.", Last);
                    // The Hectronic IDs are kept in HectronSpecID: 7 for probe 1 and 0 for probe
                    // 2.
                    Assert.Equal(new short[] { 7, 0 }, new[] { Model(form)[0].HectronSpecID, Model(form)[1].HectronSpecID });

                    // A value below the minimum is raised to 1500 on Leave, together with the
                    // message.
                    Leave(Type(form, "txBox_Hectro_Delay_cmd", "900"));
                    Assert.Equal("The value cannot be less than 1500 ms.", Last);
                    Assert.Equal(1500u, Model(form)[4].HectronDelayCmd);
                    // Text that is not a number restores the box to the last valid value, 1500.
                    Type(form, "txBox_Hectro_Delay_cmd", "abc");
                    Assert.Equal("Invalid number entered.", Last);
                    Assert.Equal("1500", C<TextBox>(form, "txBox_Hectro_Delay_cmd").Text);

                    TextBox capacity = Type(form, "Hec_TBox_V_Tot_2", "12500");
                    Ui.Call(capacity, "OnValidated", EventArgs.Empty);
                    // After Validated the capacity is shown with a dot as the thousands separator.
                    Assert.Equal("12.500", capacity.Text);
                    capacity.Text = "-4";
                    Ui.Call(capacity, "OnValidated", EventArgs.Empty);
                    Assert.Equal("Invalid Capacity. Please enter a positive value.", Last);
                    Assert.Equal("12.500", capacity.Text);
                    // The refused -4 changes neither the box nor probe 2's stored capacity.
                    Assert.Equal(12500u, Model(form)[1].HectronTankCapacity);
                });
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Job13_ModbusAndVisyPagesKeepTheirRules()
        {
            WithBoard(form =>
            {
                ToolStripComboBox modes = C<ToolStripComboBox>(form, "toolStripComboBoxFLDModeSelection");
                modes.SelectedItem = "MODBUS DISPLAY";
                C<ComboBox>(form, "comboBoxRow0").SelectedIndex = 2;
                C<ComboBox>(form, "comboBoxRow0Type").SelectedIndex = 1;
                // Row 1 picks the same address as row 0, so it is refused and reset to None.
                C<ComboBox>(form, "comboBoxRow1").SelectedIndex = 2;
                Assert.Equal("The selected address is already being used.", Last);
                Assert.Equal("None", C<ComboBox>(form, "comboBoxRow1").Text);
                C<ComboBox>(form, "comboBoxRow2").SelectedIndex = 5;
                C<NumericUpDown>(form, "numericUpDownIDMODBUS").Value = 7;
                // 0x502 is 1282, the value the board later stores in field 22. The type map 1
                // comes from row 0's type index 1.
                Assert.Equal(new[] { 0x502, 0x1 }, new[] { Model(form)[0].Modbus_DataMap_Grp1, Model(form)[0].Modbus_TypeMap_Grp1 });
                Assert.Equal(7, Model(form)[4].ID_MODBUS);

                Leave(Type(form, "textBoxMODBUSDisplayTime", "500"));
                Assert.Equal("Value must be between 1000 and 10000 msec (or 0 to hide).", Last);
                // The refused 500 brings back 2000, the display time from the read.
                Assert.Equal("2000", C<TextBox>(form, "textBoxMODBUSDisplayTime").Text);
                Leave(Type(form, "textBoxMODBUSDisplayTime", "0"));
                Assert.Equal("A Display time of 0 msec will not show the page.", Last);
                Assert.Equal(0, Model(form)[4].DelayPage4_VisyModbusHectronic);

                // Each probe the board stores carries the Modbus ID and register map.
                foreach (string[] stored in Send(form, "toolStripSendFld"))
                    Assert.Equal(new[] { "7", "1282", "1", "2" }, new[] { stored[16], stored[22], stored[23], stored[32] });

                // VISY on firmware 7.2 selects up to 16 probes as a bit mask.
                modes.SelectedItem = "VISY - COMM DISPLAY";
                // checkBox1 and checkBox3 set bits 0 and 2, so the mask is 1 + 4 = 5 in probe 1
                // and probe 5 alike.
                C<CheckBox>(form, "checkBox1").Checked = true;
                C<CheckBox>(form, "checkBox3").Checked = true;
                Assert.Equal(new uint[] { 5, 5 }, new[] { Model(form)[0].VisyProbeSelection, Model(form)[4].VisyProbeSelection });
                Assert.Equal("Selected Probes : 2", C<Label>(form, "lblTotalProbe").Text);
                C<Button>(form, "btnSelectAll").PerformClick();
                // All 16 probes selected gives 0xFFFF.
                Assert.Equal(0xFFFFu, Model(form)[4].VisyProbeSelection);
                C<Button>(form, "btnClearAll").PerformClick();
                Assert.Equal(0u, Model(form)[4].VisyProbeSelection);
                C<CheckBox>(form, "checkBoxVISY_Enable").Checked = true;
                Assert.Equal(1, Model(form)[4].FLD_MODE);
                // Unlike the Hectronic combo, index 4 is stored as ID 4 here.
                C<ComboBox>(form, "comboBoxVISI_ID").SelectedIndex = 4;
                Assert.Equal(4, Model(form)[4].ID_PROGRAM);

                Enter(Type(form, "textBoxVISYDisplayTime", "500"));
                Assert.StartsWith("The display time must be between 1000 msec and 10000 msec.", Last);
                // A display time below the range is raised to 1000.
                Assert.Equal(1000, Model(form)[4].DelayPage4_VisyModbusHectronic);

                // Each probe the board stores carries the VISY ID.
                foreach (string[] stored in Send(form, "toolStripSendFld"))
                    Assert.Equal(new[] { "4", "1" }, new[] { stored[31], stored[32] });
            });
        }

        [Fact]
        public void Job14_WifiApplyWritesStateSsidAndPasswordIntoEveryProbe()
        {
            WithBoard(form =>
            {
                // The Setting menu opens once a mode is chosen.
                C<ToolStripComboBox>(form, "toolStripComboBoxFLDModeSelection").SelectedItem = "MODBUS DISPLAY";
                C<ToolStripMenuItem>(form, "wiFiToolStripMenuItem").PerformClick();
                TabControl tabs = C<TabControl>(form, "tabControlSettings");
                Assert.Equal(new[] { "WIFI_PAGE" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Name));
                // The SSID box shows field 26 from the read.
                Assert.Equal(Network, C<TextBox>(form, "textBoxWifiSSID").Text);

                // A password under 8 characters is not taken and Apply is locked.
                Type(form, "textBoxWifiPassWord", "short");
                // "short" has 5 characters, so Apply is locked and the fifth probe keeps the
                // password from the read.
                Assert.False(C<Button>(form, "buttonWiFiApply").Enabled);
                Assert.Equal("Password1", Model(form)[4].SSID_PASSWORD);

                Type(form, "textBoxWifiPassWord", "NewSecret9");
                C<Button>(form, "buttonWiFiApply").PerformClick();

                Assert.StartsWith("WiFi configuration updated.\n\nStatus: ENABLED\nSSID: " + Network, Last);
                // After Apply no settings page is left open.
                Assert.Empty(tabs.TabPages);
                // Every probe gets the Wi-Fi state, the update flag, the SSID and the new
                // password.
                foreach (LCDES.MIVORIAVariable probe in Model(form))
                    Assert.Equal(new object[] { true, true, Network, "NewSecret9" }, new object[] { probe.WIFI_State, probe.WIFI_Update, probe.SSID, probe.SSID_PASSWORD });
            });
        }

        [Fact]
        public void Job14_OlderFirmwareTakesAnySsidUpTo32CharactersWithItsPassword()
        {
            Ui.Run(() =>
            {
                // No firmware read: the rules before 7.0. Choosing a probe loads the Wi-Fi page.
                LCDES form = Ui.Start();
                ToolStripComboBox probes = C<ToolStripComboBox>(form, "CBoxProbeSelect");
                probes.PerformClick();
                probes.SelectedIndex = 0;
                ToolStripComboBox modes = C<ToolStripComboBox>(form, "toolStripComboBoxFLDModeSelection");
                // Without a firmware read the mode combo has no items, so the test adds the mode
                // by hand before choosing it.
                modes.Items.Add("MODBUS DISPLAY");
                modes.SelectedItem = "MODBUS DISPLAY";
                C<ToolStripMenuItem>(form, "wiFiToolStripMenuItem").PerformClick();
                C<CheckBox>(form, "checkBoxWifiEnable").Checked = true;
                Button apply = C<Button>(form, "buttonWiFiApply");

                // An SSID of any form is taken here, unlike the "FLD-dddd-dddd" form used in first
                // setup.
                Type(form, "textBoxWifiSSID", "PlantNet");
                Assert.True(apply.Enabled);
                Type(form, "textBoxWifiPassWord", "short");
                Assert.False(apply.Enabled);
                // "LongEnough1" has 11 characters, enough to unlock Apply again.
                Type(form, "textBoxWifiPassWord", "LongEnough1");
                Assert.True(apply.Enabled);
            });
        }

        [Fact]
        public void Job14_FirstSetupSsidTakesTheFormFldDigits()
        {
            // A board in bootloader 7.0 asks for the first Wi-Fi setup: the SSID box opens at "FLD-".
            WithBoard(form =>
            {
                TextBox ssid = C<TextBox>(form, "textBoxWifiSSID");
                Button apply = C<Button>(form, "buttonWiFiApply");
                // In bootloader 7.0 the Wi-Fi page is the one selected.
                Assert.Equal(C<TabPage>(form, "WIFI_PAGE"), C<TabControl>(form, "tabControlSettings").SelectedTab);
                Assert.True(ssid.Enabled);
                Assert.Equal("FLD-", ssid.Text);

                Type(form, "textBoxWifiSSID", "FLD-12");
                Assert.Equal("FLD-12", ssid.Text);
                // The incomplete SSID is kept in the box, but Apply stays locked.
                Assert.False(apply.Enabled);
                Type(form, "textBoxWifiSSID", "ab123456789");
                // The letters are dropped and only the first eight digits are used: "123456789"
                // gives FLD-1234-5678, and the 9 is discarded.
                Assert.Equal("FLD-1234-5678", ssid.Text);
                Assert.Equal("FLD-1234-5678", Model(form)[4].SSID);
                Assert.True(apply.Enabled);

                Type(form, "textBoxWifiPassWord", "Secret123");
                apply.PerformClick();
                Assert.StartsWith("WiFi configuration confirmed.\nStatus: ENABLED (Initial Setup)\nSSID: FLD-1234-5678", Last);
                // After Apply all five probes hold the enabled state, the update flag and the new
                // password.
                Assert.True(Model(form).All(p => p.WIFI_State && p.WIFI_Update && p.SSID_PASSWORD == "Secret123"));
            }, firmware: LCDES.CRC_BOOTLOADER_7_0.ToString());
        }
    }
}
