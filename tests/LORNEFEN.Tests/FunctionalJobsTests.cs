/*
 * Drives the LCDES form through the functional test, FLD programming and log-on-close paths. It
 * checks three things: the results the form keeps in its actual field, the commands recorded by
 * Board, and the rows of programming_log.csv. The tests that talk to a board first set
 * STUB_WIFI_SSIDS and create Board, then connect with Ui.Connect. Every functional or programming
 * step runs after EnterFunctionalMode, which sets testModeKeyPath and then selects FUNCTIONAL
 * TEST. The two log tests delete programming_log.csv in finally, because the second one expects no
 * file before its first close.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Result = LORNEFEN.LCDES.FLD_PROG_STATE.TEST_RESULT;

namespace LORNEFEN.Tests
{
    /// <summary>
    /// Jobs 19-21: functional tests, FLD programming and the programming/test log. They sit behind
    /// the .elf key, so each test starts behind it: testModeKeyPath is set to a path in the temp folder
    /// (never a *.elf beside the executable) and "FUNCTIONAL TEST" is added to the mode combo as the COM
    /// path does (LCDES.ImportAndSerial.cs never offers it over Wi-Fi).
    /// </summary>
    public class FunctionalJobsTests
    {
        /// <summary>
        /// The same name goes into STUB_WIFI_SSIDS and into Ui.Connect, so both Job19 board tests
        /// connect to the only network listed.
        /// </summary>
        private const string Ssid = "FLD-1234-5678";

        // The functional tests never read the key's file, so its path need not exist.
        private static readonly string UnreadKey = Path.Combine(Path.GetTempPath(), "fld-test-key.elf");

        /// <summary>
        /// The log sits in the application base directory and is read back after the form closes.
        /// Deleting it after each Job21 test keeps rows from one run out of the line counts of the
        /// next.
        /// </summary>
        private static readonly string LogFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "programming_log.csv");

        /// <summary>
        /// Answering Yes to the Has Output boxes lets every step of Run All succeed, so all four
        /// results must end as PASS.
        /// </summary>
        [Fact]
        public void Job19_RunAllPassesImuRs485AndBothOutputsOverTheBoard()
        {
            Environment.SetEnvironmentVariable("STUB_WIFI_SSIDS", Ssid);
            using (Board board = new Board())
            {
                Ui.Run(() =>
                {
                    LCDES form = Ui.Connect(Ssid);
                    EnterFunctionalMode(form, UnreadKey);
                    // Entering the mode with a key set must add TAB_PROG to the settings tabs.
                    Assert.Contains(Ui.Get<TabPage>(form, "TAB_PROG"), Ui.Get<TabControl>(form, "tabControlSettings").TabPages.Cast<TabPage>());

                    using (Ui.Answer("Has Output", DialogResult.Yes))
                    {
                        Ui.Get<Button>(form, "buttonRunAllTest").PerformClick();
                        // The results are read only after the completion message appears, with the
                        // Has Output answer still in force for the whole run.
                        Ui.WaitFor(() => Ui.Messages.Contains("All tests completed successfully!"));
                    }

                    LCDES.FLD_PROG_STATE actual = Ui.Get<LCDES.FLD_PROG_STATE>(form, "actual");
                    // The order is IMU_ST, RS485, OUTA, OUTB, so a mismatch shows which test gave
                    // the wrong result.
                    Assert.Equal(new[] { Result.PASS, Result.PASS, Result.PASS, Result.PASS }, new[] { actual.IMU_ST, actual.RS485, actual.OUTA, actual.OUTB });
                    // Only the first word of each received command starting with getT is compared,
                    // so arguments and other commands do not count. The expected order shows each
                    // output switched on and then off before the next test starts.
                    Assert.Equal(new[] { "getTIMU", "getTRS485", "getTOUTAON", "getTOUTAOFF", "getTOUTBON", "getTOUTBOFF" },
                        board.Received.Select(r => r.Split(' ')[0]).Where(c => c.StartsWith("getT")));
                    // The Run All button must be usable again once a full run has ended.
                    Assert.True(Ui.Get<Button>(form, "buttonRunAllTest").Enabled);
                });
            }
        }

        [Fact]
        public void Job19_RunAllStopsAtTheFirstFailureAndSwitchesTheOutputOff()
        {
            Environment.SetEnvironmentVariable("STUB_WIFI_SSIDS", Ssid);
            using (Board board = new Board())
            {
                Ui.Run(() =>
                {
                    LCDES form = Ui.Connect(Ssid);
                    EnterFunctionalMode(form, UnreadKey);

                    // The operator does not confirm output A (the box is closed unanswered).
                    Ui.Get<Button>(form, "buttonRunAllTest").PerformClick();
                    Ui.WaitFor(() => Ui.Messages.Contains("Testing aborted: Output A Test Failed!"));

                    LCDES.FLD_PROG_STATE actual = Ui.Get<LCDES.FLD_PROG_STATE>(form, "actual");
                    Assert.Equal(Result.FAIL, actual.OUTA);
                    Assert.Equal(Result.TODO, actual.OUTB);
                    // getTOUTAOFF is still sent after the failure, so a failed output is not left
                    // switched on.
                    Assert.Contains(board.Received, r => r.StartsWith("getTOUTAOFF"));
                    // No getTOUTB command of any kind means the run never moved on to output B.
                    Assert.DoesNotContain(board.Received, r => r.StartsWith("getTOUTB"));
                    Button retry = Ui.Get<Button>(form, "buttonTestOUTA");
                    Assert.True(retry.Visible && retry.Enabled);
                });
            }
        }

        // Replies the board stand-in never gives, fed to the receive dispatcher (SetArray, which the
        // link's reader calls) while a single test waits; no link is open, so the sends go nowhere.
        [Theory]
        [InlineData("buttonTestIMU", "XY,0,0,0,\r\n", "IMU_ST", Result.FAIL, null)]
        [InlineData("buttonTestIMU", "XY,0,1,x,\r\n", "IMU_ST", Result.TODO, null)]
        [InlineData("buttonTestRS485", "RS485 TEST NOT SUCCESSFUL..\r\n", "RS485", Result.FAIL, "RS485 Test Failed!")]
        public void Job19_FailingOrUnreadableReplyFailsTheSingleTestAndKeepsItsButton(string button, string reply, string result, Result expected, string message)
        {
            Ui.Run(() =>
            {
                // Ui.Start is enough here because the reply is passed straight to SetArray rather
                // than read from a board.
                LCDES form = Ui.Start();
                EnterFunctionalMode(form, UnreadKey);
                Ui.Get<Button>(form, button).PerformClick();
                Ui.Call(form, "SetArray", reply);
                // Both flags are checked so one wait serves either button; the flag of the button
                // not clicked is expected to stay false.
                Ui.WaitFor(() => !Ui.Get<bool>(form, "isTestIMU") && !Ui.Get<bool>(form, "isTestRS485"));
                // Only the RS485 case expects a message; the IMU rows pass null and skip this
                // wait.
                if (message != null)
                    Ui.WaitFor(() => Ui.Messages.Contains(message));

                // The result field is looked up by name on the actual state, so the same body
                // checks IMU_ST or RS485.
                Assert.Equal(expected, (Result)Ui.Get(Ui.Get(form, "actual"), result));
                // The button staying visible and enabled is what lets the operator repeat the
                // single test.
                Assert.True(Ui.Get<Button>(form, button).Visible && Ui.Get<Button>(form, button).Enabled);
            });
        }

        [Fact]
        public void Job20_ProgrammingFlashesTheKeyImageAndLocksProgramming()
        {
            // A unique name in the temp folder keeps this key from meeting a file left by another
            // run.
            string key = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".elf");
            File.WriteAllText(key, "image");
            try
            {
                Ui.Run(() =>
                {
                    LCDES form = Ui.Start();
                    EnterFunctionalMode(form, key);
                    Button program = Ui.Get<Button>(form, "buttonFLDProgramming");
                    Ui.Get<TextBox>(form, "txtDisplayBoardSerial").Text = "A-0001";
                    // The programming button needs both serial boxes filled: it stays disabled
                    // with only the display board serial.
                    Assert.False(program.Enabled);
                    Ui.Get<TextBox>(form, "txtExternalInterfaceSerial").Text = "B-0001";
                    // It becomes enabled once the external interface serial is typed as well.
                    Assert.True(program.Enabled);

                    program.PerformClick();

                    // The assertions follow the click without any wait, so programming ends within
                    // the click.
                    Assert.Contains("Programming Successful!!!", Ui.Messages);
                    Assert.Equal(Result.PASS, Ui.Get<LCDES.FLD_PROG_STATE>(form, "actual").Programming_ST);
                    // After a PASS the button and the display serial box are locked.
                    Assert.False(program.Enabled);
                    Assert.False(Ui.Get<TextBox>(form, "txtDisplayBoardSerial").Enabled);
                    // Coming back to the mode keeps a programmed board from being flashed again.
                    ToolStripComboBox modes = Ui.Get<ToolStripComboBox>(form, "toolStripComboBoxFLDModeSelection");
                    // Clearing the selection first makes the next assignment a real change, so the
                    // mode's selection handling runs again.
                    modes.SelectedIndex = -1;
                    modes.SelectedItem = "FUNCTIONAL TEST";
                    // A disabled groupBoxProgramming shows that the PASS state is kept when the
                    // mode is entered again.
                    Assert.False(Ui.Get<GroupBox>(form, "groupBoxProgramming").Enabled);
                });
            }
            finally
            {
                File.Delete(key);
            }
        }

        [Theory]
        [InlineData(true, "Programming failed (exit code 1)")]
        [InlineData(false, "No .elf files were found in the execution directory.")]
        public void Job20_ProgrammingWithoutItsImageFails(bool keySet, string message)
        {
            // With keySet true the path is new and never created, so a key is set but its file is
            // missing. With keySet false testModeKeyPath is null and the form reports that no .elf
            // files were found.
            Ui.Run(() =>
            {
                LCDES form = Ui.Start();
                // A key path whose file is gone makes the programmer stand-in fail.
                EnterFunctionalMode(form, keySet ? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".elf") : null);
                Ui.Get<TextBox>(form, "txtDisplayBoardSerial").Text = "A-0001";
                Ui.Get<TextBox>(form, "txtExternalInterfaceSerial").Text = "B-0001";

                Ui.Get<Button>(form, "buttonFLDProgramming").PerformClick();

                // Assert.Single demands exactly one message, and StartsWith lets the exit code
                // message carry further text after the expected start.
                Assert.StartsWith(message, Assert.Single(Ui.Messages));
                Assert.Equal(Result.FAIL, Ui.Get<LCDES.FLD_PROG_STATE>(form, "actual").Programming_ST);
                // A failed attempt leaves the button enabled so programming can be tried again.
                Assert.True(Ui.Get<Button>(form, "buttonFLDProgramming").Enabled);
            });
        }

        [Fact]
        public void Job21_ClosingWithTheKeyWritesARowOfTheResults()
        {
            try
            {
                Ui.Run(() =>
                {
                    LCDES form = Ui.Start();
                    EnterFunctionalMode(form, UnreadKey);
                    // These three values land, in this order, in the first three columns of the
                    // row: FLD SN, then the two PCB serials.
                    Ui.Get<MaskedTextBox>(form, "maskedTextBox1").Text = "SN-42";
                    Ui.Get<TextBox>(form, "txtDisplayBoardSerial").Text = "A-0001";
                    Ui.Get<TextBox>(form, "txtExternalInterfaceSerial").Text = "B-0001";
                    Ui.Get<Button>(form, "buttonTestIMU").PerformClick();
                    Ui.Call(form, "SetArray", "XY,0,1,1,\r\n");
                    Ui.WaitFor(() => !Ui.Get<bool>(form, "isTestIMU"));

                    // Closing the form writes the row; the key path set by EnterFunctionalMode is
                    // what allows the write.
                    form.Close();

                    Assert.True(form.IsDisposed);
                });
                string[] lines = File.ReadAllLines(LogFile);
                // Two lines: the header, written because the file did not exist, and the single
                // row.
                Assert.Equal(2, lines.Length);
                Assert.Equal("FLD SN;PCB.000016 SN;PCB.000017 SN;Test Timestamp;Test IMU;Test RS485;Test RS485 OUTA;Test RS485 OUTB;Firmware Version;Firmware CRC", lines[0]);
                // The timestamp is matched by shape only, as yyyy-MM-dd HH:mm:ss. Firmware version
                // 0.0 and CRC 0 come from a form started without a connection.
                Assert.Matches(@"^SN-42;A-0001;B-0001;\d{4}-\d\d-\d\d \d\d:\d\d:\d\d;PASS;TODO;TODO;TODO;0\.0;0$", lines[1]);
            }
            finally
            {
                File.Delete(LogFile);
            }
        }

        // Without the key nothing is written; with it, the header goes only into a new file; a log
        // held open elsewhere is written once Retry is chosen after it is freed.
        [Fact]
        public void Job21_LogNeedsTheKeyHasOneHeaderAndRetriesWhenLocked()
        {
            try
            {
                Ui.Run(() =>
                {
                    // A form closed with no key writes nothing, so the file must not exist yet.
                    Ui.Start().Close();
                    Assert.False(File.Exists(LogFile));

                    LCDES first = Ui.Start();
                    Ui.Set(first, "testModeKeyPath", UnreadKey);
                    // With the key set and nothing filled in, this first close creates the file
                    // with its header and one row.
                    first.Close();

                    LCDES second = Ui.Start();
                    Ui.Set(second, "testModeKeyPath", UnreadKey);
                    // FileShare.None keeps the file locked, so the second close cannot write and
                    // has to ask.
                    FileStream holder = new FileStream(LogFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                    // The action passed with the Retry answer disposes holder, so the file is free
                    // before the write is tried again.
                    using (Ui.Answer("Cannot write to 'programming_log.csv'", DialogResult.Retry, () => holder.Dispose()))
                    {
                        second.Close();
                    }
                    // The form still closes once the retried write succeeds.
                    Assert.True(second.IsDisposed);
                    Assert.Contains(Ui.Messages, m => m.StartsWith("Cannot write to 'programming_log.csv'"));
                });
                string[] lines = File.ReadAllLines(LogFile);
                // Three lines in total: the header written by the first close, plus one row from
                // each of the two closes.
                Assert.Equal(3, lines.Length);
                Assert.StartsWith("FLD SN;", lines[0]);
                Assert.All(lines.Skip(1), l => Assert.StartsWith("N/D;;;N/A;TODO;", l));
            }
            finally
            {
                File.Delete(LogFile);
            }
        }

        /// <summary>
        /// Sets what the key check in the LCDES constructor would have set and chooses the mode the
        /// COM path then offers.
        /// </summary>
        private static void EnterFunctionalMode(LCDES form, string key)
        {
            // The key path is set before the mode is chosen, so the key is already there when the
            // selection is handled.
            Ui.Set(form, "testModeKeyPath", key);
            ToolStripComboBox modes = Ui.Get<ToolStripComboBox>(form, "toolStripComboBoxFLDModeSelection");
            // The item is added only when absent, so a form that already offers the mode does not
            // list it twice.
            if (!modes.Items.Contains("FUNCTIONAL TEST"))
                modes.Items.Add("FUNCTIONAL TEST");
            // Selecting the item last is what enters the mode.
            modes.SelectedItem = "FUNCTIONAL TEST";
        }
    }
}
