/*
 * Part of the LCDES form that turns settings controls into values on the Elements entries and runs
 * the Wi-Fi TCP link to the board, plus the read, send, reset and restart actions.
 * openWifiComunication checks that the PC's current SSID matches the selection, connects, starts
 * WifiReadLoop on a background thread and sends the opening commands, then a 3-second timer checks
 * the firmware version. Received bytes go from WifiReadLoop through Invoke to HandleIncomingData,
 * which decodes them as ASCII and queues SetArray with BeginInvoke. wifiClient, wifiStream and
 * isWifiMode are shared by connect, the reader thread and CloseExistingConnection; clearing
 * isWifiMode or swapping wifiClient is what ends a reader.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using System.Threading;
using System.IO.Ports;
using System.Diagnostics;
using System.Reflection;
using System.Security.Cryptography;
using System.Net.Sockets;
using ManagedNativeWifi;
using System.Timers;

using Timer = System.Timers.Timer;

namespace LORNEFEN
{
    public partial class LCDES : Form
    {
        private void comboBoxRegion_SelectedIndexChanged(object sender, EventArgs e)
        {
            lblDisplayPreview.Text = string.Empty;
            lblDisplayPreview.Refresh();

            string preview_str = "";

            // Index 0 to 3 picks one of four number formats for the preview; a SelectedIndex of -1
            // matches no case and leaves the preview as just "Preview: ".
            switch (comboBoxRegion.SelectedIndex)
            {
                case 0: // Metric (Thousands +)
                    preview_str += "1.250,5 L";
                    break;
                case 1: // US (Imperial)
                    preview_str += "1,250.5 Gal";
                    break;
                case 2: // UK (European)
                    preview_str += "1,250.5 L";
                    break;
                case 3: // France
                    preview_str += "1.250,5 Gal";
                    break;
            }

            lblDisplayPreview.Text = "Preview: " + preview_str;
            // Indices 1 and 3 are the two gallon formats, so the product view label switches to
            // inches for them.
            if (comboBoxRegion.SelectedIndex == 1 || comboBoxRegion.SelectedIndex == 3)
            {
                radioButtonViewProductMm.Text = "Product inches (offset included)";
            }
            else 
            {
                radioButtonViewProductMm.Text = "Product mm (offset included)";
            }
            // The region code is stored 1-based (1 to 4) in bits 4 to 7 of DisplayViewConfig; a
            // SelectedIndex of -1 gives 0 and fails the range check, so nothing is written.
            int targetReg = comboBoxRegion.SelectedIndex + 1;
            if (targetReg >= 1 && targetReg <= 4)
            {
                for (int i = 0; i < 5; i++)
                {
                    if (Elements[i] != null)
                    {
                        // Cleaner way to update bits: (Old & ~(Mask << Shift)) | (Value << Shift)
                        short cfg = Elements[i].DisplayViewConfig;
                        // Clears bits 4 to 7 and sets them to targetReg, leaving the other bits as
                        // they were. Example: cfg 0x0125 with index 2 gives targetReg 3, 0x0125 &
                        // ~0x00F0 = 0x0105, then 0x0105 | 0x0030 = 0x0135.
                        cfg = (short)(cfg & ~(0x00F0));
                        cfg |= (short)(targetReg << 4);
                        Elements[i].DisplayViewConfig = cfg;
                    }
                }
            }
        }

        private void FinalizeWifiAutoConfigRestartConsole()
        {
            string msg = $"WiFi configuration successfully transmitted!\n\n" +
                         $"SSID: {Elements[0].SSID}\n\n" +
                         $"The device needs one final restart to activate the WiFi Access Point.\n" +
                         $"Click OK to reboot the device.";

            DialogResult dialogResult = MessageBox.Show(this, msg, "Configuration Completed",
                                                        MessageBoxButtons.OK, MessageBoxIcon.Information);

            // The restart and reboot below run only when the dialog returns OK.
            if (dialogResult == DialogResult.OK)
            {
                try
                {
                    // Cleared before the port is closed and the process is replaced.
                    _isAutoConfiguring = false;

                    if (ComPort != null && ComPort.IsOpen)
                    {
                        // Stale bytes are discarded so the reset command goes out on its own.
                        ComPort.DiscardInBuffer();
                        ComPort.DiscardOutBuffer();

                        ComPort.Write("WIFI_UPDATE_RESET_FLD");
                        // Gives the port 500 ms to send the command before it is closed.
                        System.Threading.Thread.Sleep(500);

                        // The DataReceived handler is detached before Close so it cannot fire on a
                        // port being torn down.
                        ComPort.DataReceived -= SerialReadByteArray;
                        ComPort.Close();
                        ComPort.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    // A failure here only goes to the console, so the restart below still happens.
                    System.Console.WriteLine("Note: Port handling during finalize: " + ex.Message);
                }

                // Restart Application
                string programFullName = Application.ExecutablePath;
                // The new instance is started from the same executable path, then this process
                // exits with code 0, so both briefly run at once.
                System.Threading.Thread.Sleep(1000);
                System.Diagnostics.Process.Start(programFullName);
                Environment.Exit(0);
            }
        }

        private void openWifiComunication()
        {
            // Check SSID from dropdown - user may have selected a wrong network
            string selectedText = cboPorts.Text;
            string actualSSID = GetCurrentConnectedSSID();

            // GetCurrentConnectedSSID returns an empty string both when no SSID is found and when
            // netsh fails, so both cases end here.
            if (string.IsNullOrEmpty(actualSSID))
            {
                MessageBox.Show("Your PC is not connected to any WiFi network.\n" +
                                "Please connect to the FLD network in Windows settings.",
                                "WiFi Disconnected");
                SetConnectionIcon("off");
                return;
            }

            // Block if user selected a WiFi network that doesn't match PC's connection
            if (!selectedText.Contains(actualSSID))
            {
                // The match is a substring test, so a selection text such as "FLD_01 (WiFi)"
                // passes when the PC is on "FLD_01".
                MessageBox.Show(
                    $"CROSS-NETWORK ERROR!\n\nYou selected: {selectedText}\nYour PC is currently on: {actualSSID}\n\n" +
                    $"Please align the selection or change network in Windows.",
                    "Connection Mismatch");
                SetConnectionIcon("off");
                return;
            }

            // Any earlier client and stream are closed first; this also sets isWifiMode false,
            // which stops an older reader thread.
            CloseExistingConnection();

            try
            {
                // Direct IP/port only. No cross-network discovery.
                wifiClient = new TcpClient();
                // The connect is waited on for at most 3 seconds; Connected is checked too because
                // the wait handle also signals when the attempt fails.
                var result = wifiClient.BeginConnect(FLD_WIFI_IP, FLD_WIFI_PORT, null, null);
                if (!result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(3)) || !wifiClient.Connected)
                {
                    MessageBox.Show(
                        $"WiFi network not reachable. \nPlease verify that your PC is connected to the FLD WiFi network",
                        "Connection Error");
                    SetConnectionIcon("off");
                    // The port list is emptied on failure, so the user has to rescan before trying
                    // again.
                    cboPorts.Items.Clear();
                    return;
                }

                wifiStream = wifiClient.GetStream();
                // isWifiMode must be true before the reader starts, since its loop condition
                // checks it first.
                isWifiMode = true;

                // Start background thread
                System.Threading.Thread wifiThread = new System.Threading.Thread(WifiReadLoop);
                wifiThread.IsBackground = true;
                // The reader is started before any command is sent so the board's first replies
                // are picked up.
                wifiThread.Start();

                toolStripStatusLabelInfo.ForeColor = Color.Blue;
                toolStripStatusLabelInfo.Text = "Connecting to FLD board...";

                // Send the synchronization byte array immediately, just like the COM Port logic
                SendObj_OnSerial(open_FLD_PC_Connection);
                // A 150 ms gap separates the opening command from WIFI_CONFIG_START.
                System.Threading.Thread.Sleep(150);
                SendObj_OnSerial(WIFI_CONFIG_START);

                cboPorts.Enabled = false;
                toolStripComboBoxFLDModeSelection.Enabled = false;

                // We use a timer to wait for the firmware version response asynchronously
                System.Windows.Forms.Timer handshakeTimer = new System.Windows.Forms.Timer { Interval = 3000 };
                // Runs once on the UI thread 3 seconds later; the timer stops and disposes itself
                // before checking the version, so the check never repeats.
                handshakeTimer.Tick += (s, args) =>
                {
                    handshakeTimer.Stop();
                    handshakeTimer.Dispose();

                    // Evaluate firmware version
                    if (_currentVerNum < 7.0f)
                    {
                        // FLD is on old firmware. Abort back to COM Port mode.

                        this.isWifiMode = false;
                        // Closing the connection clears isWifiMode again and releases the socket,
                        // which ends the reader thread.
                        this.CloseExistingConnection();
                        this.cboPorts.Enabled = true;
                        this.toolStripComboBoxFLDModeSelection.Enabled = true;
                        this.SetConnectionIcon("off");

                        MessageBox.Show(this,
                                    "THE CONNECTED FLD IS NOT COMPATIBLE WITH Wi-Fi CONNECTION MODE!\n\n" +
                                    "The connected hardware is running a firmware version that does not support Console configuration via Wi-Fi.\n\n" +
                                    "Please connect using a Serial Cable (COM Port) to manage and configure this device.",
                                    "Firmware Compatibility Error",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    }
                };
                handshakeTimer.Start();
            }
            catch (Exception ex)
            {
                // Any exception during connect or setup leaves the form in the disconnected state
                // with the port list enabled again.
                isWifiMode = false;
                SetConnectionIcon("off");
                cboPorts.Enabled = true;
                MessageBox.Show("WiFi Connection Error: " + ex.Message, "WiFi Error");
            }
        }

        private string GetCurrentConnectedSSID()
        {
            try
            {
                // Runs "netsh wlan show interfaces" hidden and reads its standard output instead
                // of calling a Wi-Fi API.
                var psi = new ProcessStartInfo("netsh", "wlan show interfaces")
                {
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                };

                using (var process = Process.Start(psi))
                {
                    string output = process.StandardOutput.ReadToEnd();
                    // Look for strictly the "SSID" line, ignoring "BSSID"
                    var ssidLine = output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)
                                         .FirstOrDefault(l => l.Contains(" SSID") && !l.Contains("BSSID"));

                    if (ssidLine != null)
                    {
                        // The part after the first colon, trimmed, is taken as the network name.
                        return ssidLine.Split(':')[1].Trim();
                    }
                }
            }
            catch { }
            // Reached when no SSID line exists or when starting or reading netsh throws.
            return string.Empty;
        }

        private void CloseExistingConnection()
        {
            // Cleared first so any running WifiReadLoop stops at its next condition check.
            this.isWifiMode = false;

            // Stream and client are both closed, disposed and nulled, so calling this again with
            // nothing open does nothing.
            if (wifiStream != null)
            {
                wifiStream.Close();
                wifiStream.Dispose();
                wifiStream = null;
            }
            if (wifiClient != null)
            {
                wifiClient.Close();
                wifiClient.Dispose();
                wifiClient = null;
            }

            // Give the OS a moment to release the socket resources
            System.Threading.Thread.Sleep(100);
        }

        private void WifiReadLoop()
        {
            // 1. Dedicated buffer for this thread
            byte[] buffer = new byte[4096];
            // The connection this thread was started for. A reconnect puts a new one in the
            // fields, with a reader of its own, so this thread then ends.
            TcpClient client = wifiClient;
            NetworkStream stream = wifiStream;

            try
            {
                // 2. Safe loop condition
                while (this.isWifiMode && client != null && client == wifiClient && client.Connected)
                {
                    // DataAvailable is polled so Read never blocks; without data the thread just
                    // sleeps 10 ms and checks again.
                    if (stream != null && stream.DataAvailable)
                    {
                        int bytesRead = stream.Read(buffer, 0, buffer.Length);
                        if (bytesRead > 0)
                        {
                            // Create a copy of just the received data
                            byte[] actualData = new byte[bytesRead];
                            // A fresh array of exactly bytesRead bytes is handed off, because the
                            // shared buffer is overwritten on the next Read.
                            Array.Copy(buffer, actualData, bytesRead);

                            // 3. Hand the data over to the UI thread
                            this.Invoke(new Action(() =>
                            {
                                HandleIncomingData(actualData);
                            }));
                        }
                    }
                    // Small sleep to prevent CPU 100% usage
                    System.Threading.Thread.Sleep(10);
                }
            }
            catch (Exception ex)
            {
                // Any exception, for example from Read after the stream is closed by
                // CloseExistingConnection, ends the loop and is only written to debug output.
                System.Diagnostics.Debug.WriteLine("WiFi Read Loop Error: " + ex.Message);
            }
        }
        private void HandleIncomingData(byte[] readArray)
        {
            // Null or empty input returns without queuing anything.
            if (readArray == null || readArray.Length == 0) return;

            // Convert bytes to string
            string str = System.Text.Encoding.ASCII.GetString(readArray);

            // Safety check: If the form is closing, don't execute logic, just exit.
            if (IsDisposed) return;

            // Using BeginInvoke is faster and safer for continuous streaming
            this.BeginInvoke(new SetArrayReceived(SetArray), new object[] { str });
        }


        /**********************************/
        /* UI: PLAY / SAVE / EXIT Buttons */
        /**********************************/

        private void toolStripResetBtn_Click(object sender, EventArgs e)
        {
            toolStripResetBtn.ForeColor = Color.Green;

            // Nothing is sent or changed unless the user answers Yes; the button colour is
            // restored either way.
            DialogResult dialogResult = MessageBox.Show("Are you sure you want to restart the FLD?", "Confirm Reset", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dialogResult == DialogResult.Yes)
            {
                // 1. Send the reset command
                SendObj_OnSerial(ResetFLD);
                Thread.Sleep(100);

                // 2. Stop the communication logic immediately
                StopFLDCommunication();

                // 3. Disable the Tab now that communication stopped
                GUI_Hide_Tab();

                // Locks the mode and probe controls until a reconnect.
                SetInterfaceBusy(true);
                toolStripStatusLabelInfo.Text = "FLD Reset sent. Connection closed.";
                lblUsbStatus.Visible = false;

                // Rescans the available connections so the port list is current for reconnecting.
                SearchSerialComunicationPeripheral(null, null);
                toolStripResetBtn.Enabled = false;
                

                // Queued to run after this handler returns, so the empty, unselected and enabled
                // port box is what the user sees after the rescan.
                this.BeginInvoke((MethodInvoker)delegate {
                    cboPorts.Text = "";
                    cboPorts.SelectedIndex = -1;
                    cboPorts.Enabled = true;
                    toolStripStatusLabelInfo.Text = "FLD Reset completed. Select port to reconnect.";
                });
            }
            toolStripResetBtn.ForeColor = SystemColors.ControlText;
        }

        /// <summary>
        /// Returns the UI to its disconnected state: tab hidden, connection icon off,
        /// board-dependent controls disabled and the mode list emptied; only the port box is
        /// re-enabled.
        /// </summary>
        private void HandleCommunicationLoss()
        {
            GUI_Hide_Tab();
            SetConnectionIcon("off");
            toolStripComboBoxFLDModeSelection.Enabled = false;
            CBoxProbeSelect.Enabled = false;
            toolStripMenuUpdater.Enabled = false;
            Lbl_ProbeSelect.Enabled = false;
            cboPorts.Enabled = true; // Re-enable port for reconnect
            toolStripComboBoxFLDModeSelection.Items.Clear();
            toolStripResetBtn.Enabled = false;
            toolStripReadFld.Enabled = false;
            toolStripSendFld.Enabled = false;
            toolStripStatusLabelInfo.Text = "Connection lost. Please reconnect.";
        }

        /// <summary>
        /// True disables four controls and false enables them again; the updater menu is left
        /// unchanged either way.
        /// </summary>
        private void SetInterfaceBusy(bool isBusy)
        {
            // If you want to lock them during the "Reset" phase:
            this.toolStripOP_Mode.Enabled = !isBusy;
            this.toolStripComboBoxFLDModeSelection.Enabled = !isBusy;
            this.Lbl_ProbeSelect.Enabled = !isBusy;
            this.CBoxProbeSelect.Enabled = !isBusy;


            // Note: We DON'T disable toolStripMenuUpdater here 
            // because the updater often happens right after a setting change!
        }

        /********************************/
        /*      MODBUS UI CHANGES       */
        /********************************/
        private void comboBoxRegionModbus_SelectedIndexChanged(object sender, EventArgs e)
        {
            lblDisplayPreviewModbus.Text = string.Empty;
            lblDisplayPreviewModbus.Refresh();

            string preview_str = "";
            // Same four formats and indices as comboBoxRegion_SelectedIndexChanged, but this one
            // does not change the product view label.
            switch (comboBoxRegionModbus.SelectedIndex)
            {
                case 0: preview_str += "1.250,5 L"; break;
                case 1: preview_str += "1,250.5 Gal"; break;
                case 2: preview_str += "1,250.5 L"; break;
                case 3: preview_str += "1.250,5 Gal"; break;
            }
            lblDisplayPreviewModbus.Text = "Preview: " + preview_str;

            // Writes the same bits 4 to 7 of DisplayViewConfig as the other region handler, so
            // whichever box changed last sets the value in every element.
            int targetReg = comboBoxRegionModbus.SelectedIndex + 1;
            if (targetReg >= 1 && targetReg <= 4)
            {
                for (int i = 0; i < 5; i++)
                {
                    if (Elements[i] != null)
                    {
                        // Cleaner way to update bits: (Old & ~(Mask << Shift)) | (Value << Shift)
                        short cfg = Elements[i].DisplayViewConfig;
                        cfg = (short)(cfg & ~(0x00F0));
                        cfg |= (short)(targetReg << 4);
                        Elements[i].DisplayViewConfig = cfg;
                    }
                }
            }
        }

        private void StopCommunicationAndAlert(string realSSID, string selectedSSID)
        {
            // The connection is closed on the calling thread; only the dialog and control changes
            // are marshalled to the UI thread.
            CloseExistingConnection();
            // Invoke blocks the caller until the user dismisses the dialog.
            this.Invoke((MethodInvoker)delegate {
                string alertMsg = $"WIFI IDENTITY ERROR!\n\nThe PC is currently connected to: {realSSID}\nBut you have selected: {selectedSSID}\n\nThe connection has been terminated for safety reasons. Please ensure your PC is connected to the correct WiFi network in Windows settings.";
                MessageBox.Show(alertMsg, "Cross-Connection Detected", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                SetConnectionIcon("off");
                cboPorts.Enabled = true;
            });
        }

        private void ValidateAndApplyModbusDelay()
        {
            // Text that does not parse as a short, including anything above 32767, restores the
            // text box from Elements[0] with no message.
            if (short.TryParse(textBoxMODBUSDisplayTime.Text, out short value))
            {
                // Accepted values are 0 or 1000 to 10000 ms. Example: "500" and "12000" both show
                // the warning and restore the old value; "2500" is written to every element.
                if ((value >= 1000 && value <= 10000) || value == 0)
                {
                    for (int i = 0; i < Elements.Count; i++)
                    {
                        // The same delay goes to every element in Elements.
                        Elements[i].DelayPage4_VisyModbusHectronic = value;
                    }
                    if (value == 0)
                    {
                        MessageBox.Show(this, "A Display time of 0 msec will not show the page.", "Display Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    MessageBox.Show(this, "Value must be between 1000 and 10000 msec (or 0 to hide).", "Display Setting Info", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    textBoxMODBUSDisplayTime.Text = Elements[0].DelayPage4_VisyModbusHectronic.ToString();
                }
            }
            else textBoxMODBUSDisplayTime.Text = Elements[0].DelayPage4_VisyModbusHectronic.ToString();
        }

        private void txtDisplayBoardSerial_TextChanged(object sender, EventArgs e)
        {
            // The value is stored and the programming button is enabled only while both board
            // names are non-empty.
            actual.BOARDA_NAME = txtDisplayBoardSerial.Text;
            buttonFLDProgramming.Enabled = !String.IsNullOrEmpty(actual.BOARDA_NAME) && !String.IsNullOrEmpty(actual.BOARDB_NAME);
        }

        private void Mdbus_Set_NumUpDown_ValueChanged(object sender, EventArgs e)
        {
            // The numeric value goes to text and back to Int16 and is written to entries 0 to 4
            // alike, so all five carry the same Modbus ID.
            Elements[0].ID_MODBUS = Int16.Parse(Convert.ToString(Mdbus_Set_NumUpDown.Value));
            Elements[1].ID_MODBUS = Int16.Parse(Convert.ToString(Mdbus_Set_NumUpDown.Value));
            Elements[2].ID_MODBUS = Int16.Parse(Convert.ToString(Mdbus_Set_NumUpDown.Value));
            Elements[3].ID_MODBUS = Int16.Parse(Convert.ToString(Mdbus_Set_NumUpDown.Value));
            Elements[4].ID_MODBUS = Int16.Parse(Convert.ToString(Mdbus_Set_NumUpDown.Value));
        }

        private void Mdbus_Set_CBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // 1. Get the raw string from the selected item
            string selectedString = Mdbus_Set_CBox.SelectedItem?.ToString();

            // 2. Attempt to parse it into an Int32
            if (string.IsNullOrEmpty(selectedString) || !int.TryParse(selectedString, out int selectedValue))
            {
                return;
            }

            // 3. Assign the enum/index (short)
            short selectedIndex = (short)Mdbus_Set_CBox.SelectedIndex;

            for (int i = 0; i < Elements.Count; i++)
            {
                // 4. Assign the values
                Elements[i].BAUDRATE_MODBUS = selectedIndex;

                // This now assigns the actual number (like 115200), 
                // because we parsed the string and converted it to an int.
                Elements[i].BAUDRATE_MODBUS_NUM = selectedValue;
            }
        }

        private void radioButtonViewUllage_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires when the button is unchecked; only the checked case
            // writes, and only to Elements[0].
            if (radioButtonViewUllage.Checked)
            {
                // Mode 1 is the ullage view; mode 2 is set by the product radio button.
                Elements[0].ViewProdUllageMode = 1;
            }
        }

        private void radioButtonViewProductMm_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonViewProductMm.Checked)
            {
                Elements[0].ViewProdUllageMode = 2;
            }
        }

        /********************************/
        /*           READ FLD           */
        /********************************/
        private void toolStripReadFld_Click(System.Object sender, System.EventArgs e)
        {
            toolStripReadFld.ForeColor = Color.Green;
            // Stop then Start restarts aTimer's interval from zero even if it was already running.
            READ_STATE = true;
            aTimer.Enabled = true;
            aTimer.Stop();
            aTimer.Start();
            SendObj_OnSerial(open_FLD_PC_Connection);
            // The 500 ms pause after the connection command blocks the UI thread before reading
            // begins.
            Thread.Sleep(500);
            StartReadingProcess();
            toolStripReadFld.ForeColor = SystemColors.ControlText;
        }

        private void toolStripSendFld_Click(System.Object sender, System.EventArgs e)
        {
            toolStripSendFld.ForeColor = Color.Yellow;
            // Refresh forces the yellow colour to paint before the UI thread blocks in the sleep
            // and the send.
            toolStripSendFld.Owner.Refresh();
            SendObj_OnSerial(open_FLD_PC_Connection);
            Thread.Sleep(500);
            SendToFLD();
            toolStripSendFld.ForeColor = SystemColors.ControlText;
        }


        private void lcdImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new Load_Image().Show();
        }

        private void userManualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string appDirectory = Application.StartupPath;
            // The manual is looked for in a Documentation folder under the application's startup
            // path.
            string userManualPath = Path.Combine(appDirectory, "Documentation", "FLD_Console_User_Manual.pdf");

            if (File.Exists(userManualPath))
            {
                try
                {
                    // UseShellExecute opens the PDF with whatever program the system has for that
                    // file type.
                    ProcessStartInfo processStartInfo = new ProcessStartInfo()
                    {
                        FileName = userManualPath,
                        UseShellExecute = true
                    };
                    Process.Start(processStartInfo);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Unable to open the PDF file: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show("The user manual was not found in the application directory.", "Missing Documentation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void cBox_Probe_Bus_SelectedIndexChanged(object sender, EventArgs e)
        {
            // 1. Get the raw string from the selected item
            string selectedString = cBox_Probe_Bus.SelectedItem?.ToString();

            // 2. Attempt to parse it into a UInt32 (Baud Rate is specifically a uint)
            if (string.IsNullOrEmpty(selectedString) || !uint.TryParse(selectedString, out uint selectedValue))
            {
                return;
            }

            for (int i = 0; i < Elements.Count; i++)
            {
                Elements[i].Huart1_Baudrate = selectedValue;
            }
        }

        private void ProbeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            uint mask = 0;
            int totalChecked = 0;

            // Checkbox i sets bit i. Example: boxes 0 and 2 checked gives mask 0b101 = 5 and
            // totalChecked 2.
            for (int i = 0; i < probeCheckBoxes.Length; i++)
            {
                if (probeCheckBoxes[i].Checked)
                {
                    mask |= (uint)(1 << i);
                    totalChecked++;
                }
            }

            // The same mask is written to every element.
            for (int i = 0; i < Elements.Count; i++)
                Elements[i].VisyProbeSelection = mask;

            lblTotalProbe.Text = string.Format("Selected Probes : {0}", totalChecked);

            // Debugging Info Button
            bool debugMode = false; // Change to true for debugging mode
            // With debugMode false the two test labels are kept hidden; set true, they show the
            // mask in decimal and as four hex digits, for example "0x0005".
            if (debugMode)
            {
                test_label_bitmask.Visible = true;
                test_label_bitmask_hex.Visible = true;
                test_label_bitmask.Text = Elements[0].VisyProbeSelection.ToString();

                test_label_bitmask_hex.Text = "0x" + Elements[0].VisyProbeSelection.ToString("X4");
            }
            else 
            {
                test_label_bitmask.Visible = false;
                test_label_bitmask_hex.Visible = false;
            }
            
        }

        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            // Sets every probe box; the mask and total shown are rebuilt from all boxes whenever
            // the probe handler runs.
            foreach (var cb in probeCheckBoxes) cb.Checked = true;
        }

        private void btnClearAll_Click(object sender, EventArgs e)
        {
            foreach (var cb in probeCheckBoxes) cb.Checked = false;
        }

        protected override void Dispose(bool disposing)
        {
            // Components created for the form are disposed only on an explicit Dispose, not from a
            // finalizer, before the base Form cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
