/*
 * Loads a saved device configuration from a binary file into the form's element list, and runs the
 * serial or WiFi link to the device: opening it, interpreting replies and sending commands.
 * ImportFormData checks the file's trailing CRC by briefly cutting the trailer off the file on
 * disk, hashing what remains and writing the trailer back. Only then does it read every element
 * field in one fixed order. openSerialComunication opens the COM port, or hands over to WiFi when
 * the name does not start with COM, then sends the connection command and starts firmware
 * detection. SetArray collects received text in messRead_FLD and reacts to known markers, such as
 * the FW_V reply that sets _currentVerNum and the mode list that the import and the reset button
 * later use. SendObj_OnSerial is the one write path for both transports.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Timer = System.Timers.Timer;
using System.Threading.Tasks;

namespace LORNEFEN
{
    public partial class LCDES : Form
    {
        /// <summary>
        /// Replaces the contents of every entry in Elements with records read from a chosen file,
        /// but only after the CRC check passes. The file on disk is rewritten twice along the way
        /// and ends with the same bytes it had at the start. I/O failures, including a file too
        /// short for all records, are reported in a message box. Any other exception type is not
        /// caught here.
        /// </summary>
        private void ImportFormData()
        {
            
            OpenFileDialog openFileDialog = new OpenFileDialog()
            {
                InitialDirectory = Directory.GetCurrentDirectory(),
                Title = "Open Configuration BIN Files",
                CheckFileExists = true,
                CheckPathExists = true,
                DefaultExt = "bin",
                Filter = "Binary File (*.bin)|*.bin",
                FilterIndex = 2,
                RestoreDirectory = true
            };
            // Cancelling the dialog leaves the file, Elements and the form untouched.
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                int size;
                try
                {
                    int fileSize=0;
                    byte[] data;
                    string configFilePath = openFileDialog.FileName;

                    // data keeps the whole original file, trailer included. Later steps use it
                    // both to restore the trailer and to read the stored CRC text.
                    using (BinaryReader br = new BinaryReader(System.IO.File.Open(configFilePath, FileMode.Open)))
                    {
                        fileSize = (int)br.BaseStream.Length;
                        data = new byte[fileSize];
                        size = br.Read(data, 0, fileSize);
                        // The file must at least hold the 9-byte CRC trailer cut below.
                        if (size < 9)
                            throw new IOException("Wrong configuration file size.");

                        // File.Open without a share argument opens the file exclusively, so this
                        // reader has to be closed before the same path is reopened for writing
                        // below. Otherwise that open would fail with an IOException.
                        br.Close();

                        // FileMode.Create truncates the file, so from here until the append below
                        // the file on disk holds only the content part.
                        using (BinaryWriter bw = new BinaryWriter(System.IO.File.Open(configFilePath, FileMode.Create)))
                        {
                            bw.BaseStream.Position = 0;
                            bw.Write(data, 0, fileSize-9); // -9 per eliminare il CRC32 Precedente e l'ultima virgola
                            size = (int)bw.BaseStream.Length;
                            bw.Close();
                        }
                    }
                    // ReadToEnd pulls every remaining byte through the CRC stream, so ReadCrc is
                    // taken over exactly the fileSize-9 bytes written above.
                    using (FileStream stream = new FileStream(configFilePath, FileMode.Open))
                    using (CrcStream crc32 = new CrcStream(stream))
                    using (StreamReader reader = new StreamReader(crc32))
                    {
                        string? contents = reader.ReadToEnd(); //contenuto
                        // X8 formats the value as exactly 8 upper-case hex digits. A trailer
                        // stored with lower-case digits therefore never compares equal.
                        string? crc = crc32.ReadCrc.ToString("X8"); //CRC del contenuto appena letto
                  
                        // Takes the last 8 bytes of the original file, not of the truncated one.
                        // For a 1000-byte file these are bytes 992 to 999. Byte 991 is cut and
                        // restored but is not part of this comparison.
                        string checkCRC = Encoding.UTF8.GetString(data, fileSize - 8, 8);
                        
                        stream.Close();
                        crc32.Close();
                        reader.Close();
                        
                        //--- Aggiungere il CRC32 di controllo del file binario così da riavere lo stesso file letto ------
                        using (BinaryWriter bw = new BinaryWriter(System.IO.File.Open(configFilePath, FileMode.Append)))
                        {
                            // The 9 bytes cut above (length prefix and stored CRC) are written
                            // back as they were: a 1000-byte file goes to 991 and back to 1000.
                            bw.Write(data, fileSize - 9, 9);
                            
                            bw.Close();
                        }
                        // The trailer has already been restored at this point, so a file rejected
                        // as corrupted keeps its original bytes and Elements is not changed.
                        if (crc != checkCRC)
                        {
                            MessageBox.Show(this, "The configuration file is corrupted. Import process aborted.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                    }
                    //--------------------------------------------------------------------------------------------------
                    using (BinaryReader br = new BinaryReader(File.Open(openFileDialog.FileName, FileMode.Open)))
                    {
                        // Records are read from offset 0, one per entry in Elements and in list
                        // order. The file must hold at least Elements.Count records. If it holds
                        // fewer, a read throws EndOfStreamException, which is an IOException and
                        // reaches the catch below, but the entries already filled keep their new
                        // values. Bytes after the last record, including the CRC trailer, are
                        // never read.
                        br.BaseStream.Position = 0;
                        for (int i = 0;(i < Elements.Count); i++)
                        {
                            // BinaryReader reads little-endian values: 2 bytes for each Int16, 4
                            // for each Single and Int32, and 1 for each Boolean and Byte.
                            Elements[i].PType = br.ReadInt16();
                            Elements[i].POffset = br.ReadSingle();
                            Elements[i].Offset = br.ReadSingle();
                            Elements[i].WPOffset = br.ReadSingle();
                            Elements[i].AXPOffset = br.ReadSingle();
                            Elements[i].TILTOffset = br.ReadSingle();
                            Elements[i].DelayPage0_Summary = br.ReadInt16();
                            Elements[i].DelayPage1_Complete = br.ReadInt16();
                            Elements[i].DelayPage2_All_Tank = br.ReadInt16();
                            Elements[i].DelayPage3_Alarm = br.ReadInt16();
                            Elements[i].DelayPage4_VisyModbusHectronic = br.ReadInt16();
                            Elements[i].Modbus_DataMap_Grp1 = br.ReadInt32();
                            Elements[i].Modbus_DataMap_Grp2_Unused = br.ReadInt32();
                            Elements[i].Modbus_TypeMap_Grp1 = br.ReadInt32();
                            Elements[i].Modbus_TypeMap_Grp2_Unused = br.ReadInt32();
                            Elements[i].Modbus_DataMap_Grp3_Unused = br.ReadInt32();
                            Elements[i].DelayPage2Row1 = br.ReadInt32();
                            // The WiFi flags and SSID are read even when they are ignored below,
                            // so that the stream position stays aligned with the next field.
                            bool wifiFlag = br.ReadBoolean();
                            bool wifiUpdateFlag = br.ReadBoolean();
                            // ReadString expects a 7-bit encoded length prefix followed by that
                            // many bytes of UTF-8 text, so the file must have been written by a
                            // matching BinaryWriter.
                            string ssid = br.ReadString();
                            // WiFi flags/SSID from the file are applied only for firmware before V7;
                            // from V7 on WiFi stays always on.
                            if (_currentVerNum < 7f)
                            {
                                Elements[i].WIFI_State = wifiFlag;
                                Elements[i].WIFI_Update = wifiUpdateFlag;
                                Elements[i].SSID = ssid;
                            }
                            else
                            {
                                Elements[i].WIFI_State = true;   // always ON for V7
                                Elements[i].WIFI_Update = true;   // always updated
                                                                  // Elements[i].SSID is whatever was already in the form input box
                            }
                            Elements[i].SSID_PASSWORD = br.ReadString();
                            Elements[i].ViewProdUllageMode = br.ReadByte();
                            Elements[i].DISPLAY_Update = br.ReadBoolean();
                            Elements[i].DisplayViewConfig = br.ReadInt16();
                            Elements[i].MODBUS_Update = br.ReadBoolean();
                            Elements[i].ID_MODBUS = br.ReadInt16();
                            Elements[i].BAUDRATE_MODBUS = br.ReadInt16();
                            Elements[i].LLAllarm = br.ReadSingle();
                            Elements[i].LAllarm = br.ReadSingle();
                            Elements[i].HAllarm = br.ReadSingle();
                            Elements[i].HHAllarm = br.ReadSingle();
                            Elements[i].WLAllarm = br.ReadSingle();
                            Elements[i].TLAllarm = br.ReadSingle();
                            Elements[i].THAllarm = br.ReadSingle();
                            Elements[i].RAAllarm = br.ReadInt32();
                            Elements[i].RBAllarm = br.ReadInt32();
                            Elements[i].ProbeSN = br.ReadInt32();
                            // The file must have been written with the same maxRowCount. All
                            // volumes come first, then all levels, so any other count shifts every
                            // field that follows.
                            for (int j = 0; j < maxRowCount; j++)
                            {
                                Elements[i].setVolume(j, br.ReadInt32());
                            }
                            for (int j = 0; j < maxRowCount; j++)
                            {
                                Elements[i].setLevel(j, br.ReadInt32());
                            }
                            Elements[i].LAST_TablePoint = br.ReadInt32();
                            Elements[i].ID_PROGRAM = br.ReadInt32();
                            Elements[i].FLD_MODE = br.ReadInt32();
                            Elements[i].HectronSpecID = br.ReadInt16();
                            Elements[i].HectronSpecName = br.ReadString();
                            Elements[i].HectronDelayCmd = br.ReadUInt32();
                            Elements[i].HectronTankCapacity = br.ReadUInt32();
                            Elements[i].Huart1_Baudrate = br.ReadUInt32();
                            Elements[i].VisyProbeSelection = br.ReadUInt32();
                            Elements[i].Spare_Unused_1 = br.ReadUInt32();
                            Elements[i].Spare_Unused_2 = br.ReadUInt32();
                            Elements[i].Spare_Flag_1 = br.ReadByte();
                            // Last field of a record; the next element's record starts right after
                            // it.
                            Elements[i].Spare_Version_1 = br.ReadSingle();
                        }
                        
                        // The probe selection text is cleared both before and after the form is
                        // refreshed. The second clear at the end undoes any text the refresh steps
                        // put back.
                        CBoxProbeSelect.Text = "";
                        GUI_Hide_Tab(); //passaggio spostato qui al riempire la box di nuovo sennò non si nasconderanno in automatico
                        LoadNewConfigurationInForm(0);
                        setGraphicInterface();
                       
                        // The mode handler is called directly with a null event argument so that
                        // the UI depending on the current mode is rebuilt for the imported data.
                        toolStripComboBoxFLDModeSelection_SelectedIndexChanged(toolStripComboBoxFLDModeSelection, null);
                        // These three pages are removed after the mode handler has run, so they
                        // stay off the tab control after the import.
                        tabControlSettings.TabPages.Remove(this.CFG_P1);
                        tabControlSettings.TabPages.Remove(this.ALARM_P1);
                        tabControlSettings.TabPages.Remove(this.LOOKUPTABLE_P1);

                        CBoxProbeSelect.Text = "";

                        MessageBox.Show(this, "The configuration has been correctly imported.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        br.Close();
                    }
                }catch(IOException ex) {

                    // Also shown when the file is in use elsewhere, when it is shorter than 9
                    // bytes, or when it ends before the last record.
                    MessageBox.Show(this, "The import process generated an exception.\n" + ex.Message, "Import Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            
        }

        /// <summary>
        /// Connects to whatever text is in cboPorts. A name that does not start with COM, in any
        /// letter case, is passed to the WiFi path. A COM name is opened as a serial port at
        /// PC_COMM_BAUDRATE with 8 data bits, no parity and one stop bit. The connection command
        /// and the firmware request are then sent, and the final menu state is set when the FW_V
        /// reply reaches SetArray.
        /// </summary>
        private void openSerialComunication(object sender, EventArgs e)
        {
            // Cleared for every new attempt, so a failure during this attempt can still show its
            // message.
            _isHandlingDisconnect = false;
            SetConnectionIcon("off");
            portName = cboPorts.Text;
            // An open WiFi link is closed first. Errors while closing are swallowed so that they
            // cannot block the switch to serial.
            if (isWifiMode)
            {
                isWifiMode = false;
                try { wifiStream?.Close(); wifiClient?.Close(); } catch { }
            }
            if (!portName.StartsWith("COM", StringComparison.OrdinalIgnoreCase))
            {
                // The timer is built disabled and one-shot, with an 8000 ms interval; this method
                // never starts it.
                aTimer = new Timer { Interval = 8000 };
                aTimer.Elapsed += (s, l) => OnTimedEvent(this);
                aTimer.AutoReset = false;
                aTimer.Enabled = false;

                openWifiComunication();

            }
            else
            {
                Thread.Sleep(200);
                bool accessDenied = false;
                try
                {
                    ComPort = new SerialPort(portName, PC_COMM_BAUDRATE, Parity.None, 8, StopBits.One);
                    ComPort.Handshake = Handshake.None;
                    ComPort.RtsEnable = false;
                    ComPort.Open();
                    // The receive handler is attached only after Open succeeds. DiscardInBuffer
                    // then drops any bytes the driver buffered before the handler was attached.
                    ComPort.DataReceived += new SerialDataReceivedEventHandler(SerialReadByteArray);
                    ComPort.DiscardInBuffer();
                    toolStripComboBoxFLDModeSelection.Enabled = false;
                    toolStripComboBoxFLDModeSelection.Items.Clear();
                    // The firmware detection timer is stopped again in SetArray once an FW_V reply
                    // arrives.
                    SendObj_OnSerial(open_FLD_PC_Connection);
                    ReadFW();
                    firmwareDetectionTimer.Start();

                    aTimer = new Timer { Interval = 8000 };
                    aTimer.Elapsed += (s, l) => OnTimedEvent(this);
                    aTimer.AutoReset = false;
                    aTimer.Enabled = false;
                }
                catch (UnauthorizedAccessException) 
                {
                    // UnauthorizedAccessException, IOException and ArgumentException all lead to
                    // the same message and to the communication-loss handling below.
                    accessDenied = true;
                }
                catch (IOException) 
                { 
                    accessDenied = true; 
                }
                catch (ArgumentException) 
                { 
                    accessDenied = true; 
                }
                catch (Exception ex)
                {
                    // Any other failure closes the port if it was opened, shows the exception text
                    // and returns. The tabs are not hidden in this case.
                    SetConnectionIcon("off");
                    if (ComPort != null && ComPort.IsOpen) ComPort.Close();

                    string title = "COM Port Error";
                    string message = (ex is UnauthorizedAccessException) ? "Port already in use!" : ex.Message;
                    MessageBox.Show($"Error: {message}", title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (accessDenied)
                {
                    // Setting _isHandlingDisconnect before HandleCommunicationLoss also suppresses
                    // the lost-communication message in SendObj_OnSerial while that handling runs.
                    if (_isHandlingDisconnect) return;
                    _isHandlingDisconnect = true;
                    MessageBox.Show(this,
                    "The selected COM port can not be opened. " +
                    "It is probably already in use by another application, has been removed, or is not reachable.",
                    "COM port unreachable",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                    HandleCommunicationLoss();
                    return;

                }
                else
                {
                    // The mode list is rebuilt here and again when the FW_V reply arrives. The
                    // test-mode entry is offered only when testModeKeyPath is set.
                    SetConnectionIcon("usb");
                    toolStripComboBoxFLDModeSelection.Enabled=false;
                    toolStripComboBoxFLDModeSelection.Items.Clear();
                    //lasciare attivo solo il mode con key license ID
                    if (testModeKeyPath == null)
                    {
                        this.toolStripComboBoxFLDModeSelection.Items.AddRange(new object[] {
                            "TORRIX PROBEs",
                            "VISY - COMM DISPLAY",
                            "MODBUS DISPLAY"
                            });
                    }
                    else
                    {
                        this.toolStripComboBoxFLDModeSelection.Items.AddRange(new object[] {
                            "TORRIX PROBEs",
                            "VISY - COMM DISPLAY",
                            "MODBUS DISPLAY",
                            "FUNCTIONAL TEST"
                            });
                    }
                  
                     Lbl_ProbeSelect.Enabled = true;
                    StopFLDCommunication();
                    toolStripComboBoxFLDModeSelection.Enabled = true;
                    
                    cboPorts.Enabled = false;
                    // At this point _currentVerNum still holds the value from any earlier
                    // detection, because the firmware reply for this connection has not arrived
                    // yet. SetArray checks this condition again when the reply comes.
                    if (!isFirstTimeConfigPending && _currentVerNum >= 7f)
                    {
                        toolStripResetBtn.Enabled = true; // Abilita il reset solo se la connessione è stabilita
                    }
                }
                // Reached only on a successful open; both failure paths return before this line.
                GUI_Hide_Tab();
            }
        }

        /// <summary>
        /// Formato in arrivo dal device:
        ///  - usare solo array di byte per decodificare i messaggi in arrivo
        /// </summary>
        private void SerialReadByteArray(object sender, SerialDataReceivedEventArgs e)
        {
            // Reads all bytes the port reports as available at this moment. Bytes that arrive
            // later raise another DataReceived event.
            if (!ComPort.IsOpen)
            {
                // DataReceived runs on a worker thread, so the menu is changed on the UI thread.
                this.BeginInvoke((MethodInvoker)delegate
                {
                    this.toolStripSendFld.Enabled = false;
                    this.toolStripReadFld.Enabled = false;
                });
                
                return;
            }
            int bytesToRead = ComPort.BytesToRead;
            byte[] bytes = new byte[bytesToRead];
            ComPort.Read(bytes, 0, bytesToRead);
            HandleIncomingData(bytes);


        }

        /// <summary>
        /// Appends each received piece to messRead_FLD and checks for markers in a fixed order.
        /// Each handled marker clears the buffer, so later checks in the same call see an empty
        /// string. Text with no marker stays buffered until a later piece completes it. Because
        /// NOTOK contains OK, a NOTOK reply is caught by the OK check first; both paths call
        /// ProcessFldWriteResponse with the same text.
        /// </summary>
        private void SetArray(string arrayread)
        {

            messRead_FLD += arrayread;

            // ##END## closes a full data dump. ReadStringDataFromFLD runs before the buffer is
            // cleared.
            if (messRead_FLD.Contains("##END##"))
            {
                ReadStringDataFromFLD();

                messRead_FLD = "";

            }



            if (messRead_FLD.Contains("OK"))
            {
                ProcessFldWriteResponse(messRead_FLD);

                messRead_FLD = "";

            }
            if (messRead_FLD.Contains("NOTOK"))
            {
                ProcessFldWriteResponse(messRead_FLD);

                messRead_FLD = "";

            }
            // SendRXFLDMessageToForm can set the buffer to null. Resetting it to an empty string
            // afterwards keeps the Contains checks below from failing on null. A waiting IMU test
            // task is completed with the result that method stored in actual.IMU_ST.
            if (messRead_FLD.Contains("XY"))
            {

                SendRXFLDMessageToForm();
                if (_imuTestTaskSource != null && !_imuTestTaskSource.Task.IsCompleted)
                {
                    bool ok = actual.IMU_ST == FLD_PROG_STATE.TEST_RESULT.PASS;
                    _imuTestTaskSource.TrySetResult(ok);
                }
                messRead_FLD = "";
            }

            // Any text containing two dots in a row is passed to the RS485 test handling.
            if (messRead_FLD.Contains(".."))
            {

                RS485_TEST_RESULT(messRead_FLD);
                messRead_FLD = "";
            }

            if (messRead_FLD.Contains("WIFI_MODE_LOCKED"))
            {
                // Only the marker text is removed and the rest of the buffer is kept, so an FW_V
                // reply in the same text is still handled further down.
                messRead_FLD = messRead_FLD.Replace("WIFI_MODE_LOCKED", "");
                
                if (aTimer == null)
                {
                    aTimer = new System.Timers.Timer { Interval = 8000 };
                    aTimer.Elapsed += (s, l) => OnTimedEvent(this);
                    aTimer.AutoReset = false;
                }


                // Invoke blocks until the UI update has finished. Only after that does the thread
                // pause 500 ms and request the firmware version.
                this.Invoke((MethodInvoker)(() =>
                {
                    SetConnectionIcon("wifi");
                    toolStripStatusLabelInfo.ForeColor = Color.Black;
                    toolStripStatusLabelInfo.Text = "FLD Connected by WiFi";
                    if (!isFirstTimeConfigPending && _currentVerNum >= 7f)
                    {
                        toolStripResetBtn.Enabled = true;
                    }

                    toolStripComboBoxFLDModeSelection.Enabled = false;
                    toolStripComboBoxFLDModeSelection.Items.Clear();
                    //-------------------------------------------------------------
                    StopFLDCommunication();
                    GUI_Hide_Tab();
                }));
                Thread.Sleep(500);
                ReadFW();
                firmwareDetectionTimer.Start();

            }


            // A firmware reply ends detection and decides which modes and menus are enabled, based
            // on the version name that FirmwareResolver gives for the reported CRC.
            if (messRead_FLD.Contains("FW_V"))
            {
                // Forza l'uscita dal loop di rilevamento
                firmwareDetectionTimer.Stop();
                toolStripComboBoxFLDModeSelection.Enabled = true;
                toolStripSendFld.Enabled = true;
                if (!isWifiMode)
                {
                    toolStripMenuUpdater.Enabled = true;
                }
                toolStripReadFld.Enabled = true;
                //-----------------------------------
                // The field between the first two commas holds the firmware CRC as decimal text.
                // It is parsed as long and cast to uint, so values outside the uint range wrap. An
                // empty or non-numeric field gives 0.
                string crc = GetBetween(messRead_FLD, ',', ',');

                uint crc_value = 0;
                string versionCRC = "Unknown";
                if (crc.Length > 0)

                {
                    if (long.TryParse(crc, out long parsedLong))
                    {
                        // For example, 4294967297 becomes 1 and -1 becomes 4294967295.
                        crc_value = (uint)parsedLong;
                    }
                    else
                    {
                        crc_value = 0;
                    }

                }
                // Values above int.MaxValue are stored as negative numbers; 4294967295 is stored
                // as -1.
                actual.FirmwareCrc = (int)crc_value;

                Console.WriteLine("CRC letto: " + crc_value.ToString());
                messRead_FLD = "";
                 
                toolStripComboBoxFLDModeSelection.Items.Clear();
                  // The updater menu is switched off here, and each version branch below decides
                  // whether to switch it on again.
                  toolStripMenuUpdater.Enabled = false;
                // -----------[1] firmware detected!----------------

                string crcVersionName = FirmwareResolver.GetVersionName(crc_value);
                string crcDescription = FirmwareResolver.GetDescription(crc_value);

                // The name CRC.ver marks bootloader firmware. Only the bootloader mode is offered,
                // and the reading, sending, import and export menus are all disabled.
                if (crcVersionName == "CRC.ver")
                {
                    // Only the CRC_BOOTLOADER_7_0 value counts as a series-7 device. Series-7
                    // devices also get the first-time WiFi setup and have the reset button
                    // disabled.
                    _isSeries7Device = crc_value == CRC_BOOTLOADER_7_0;
                    this.toolStripComboBoxFLDModeSelection.Items.Add("BOOTLOADER MODE");
                    this.toolStripComboBoxFLDModeSelection.SelectedIndex = 0;
                    toolStripComboBoxFLDModeSelection.Enabled = false;
                    this.toolStripMenuUpdater.Enabled = true;
                    this.toolStripReadFld.Enabled = false;
                    this.exportDataToolStripMenuItem.Enabled = false;
                    this.importLCDESDataToolStripMenuItem.Enabled = false;
                    this.toolStripSendFld.Enabled = false;
                    if (_isSeries7Device)
                    {
                        toolStripResetBtn.Enabled = false;

                        PrepareFirstTimeWifiConfig();
                        toolStripStatusLabelInfo.Text = "Bootloader detected.";
                        toolStripStatusLabelInfo.ForeColor = Color.Black;
                        MessageBox.Show(this, "Device in Bootloader mode (2.0).\nFirmware update & WiFi configuration required.", "Status", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        toolStripStatusLabelInfo.Text = "Bootloader detected.";
                        toolStripStatusLabelInfo.ForeColor = Color.Black;
                        MessageBox.Show(this, "Device in Bootloader mode.\nFirmware update required.", "Status", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    toolStripComboBoxFLDModeSelection.Enabled = true;
                    toolStripReadFld.Enabled = true;

                    if (testModeKeyPath == null || isWifiMode)
                        this.toolStripComboBoxFLDModeSelection.Items.AddRange(new object[] {
                 "TORRIX PROBEs",
                 "VISY - COMM DISPLAY",
                 "MODBUS DISPLAY"
                 });
                    else this.toolStripComboBoxFLDModeSelection.Items.AddRange(new object[] {
                 "TORRIX PROBEs",
                 "VISY - COMM DISPLAY",
                 "MODBUS DISPLAY",
               "FUNCTIONAL TEST"
                 });


                    if (crcVersionName.StartsWith("V"))
                    {
                        // For example, a name with underscores such as V5_2 is shown as V5.2. Any
                        // name not starting with V is shown with its raw CRC number.
                        versionCRC = crcVersionName.Replace("_", ".");
                    }
                    else
                    {
                        versionCRC = "Unknown CRC (Custom or Beta) (" + crc_value.ToString() + ")";
                    }

                    // Reset delR flags
                    ExtendedRegionalSettingsSupported = false;

                    
                    // Only upper-case V is removed from the name. A name such as Unknown does not
                    // parse, so _currentVerNum keeps its earlier value and the extended region
                    // support stays false.
                    float parsedVer = 0f;
                    // Estrae la versione: rimuove la 'V' e converte il numero
                    string cleanVer = crcVersionName.Replace("V", "").Trim();
                    // InvariantCulture makes a dot the decimal separator whatever the PC's locale.
                    // For example, V6.1 gives 6.1, which meets the 6.1 threshold.
                    if (float.TryParse(cleanVer, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedVer))
                    {
                        // Memorizza la versione in variabile di classe
                        _currentVerNum = parsedVer;

                        // Applica le regole di compatibilità
                        if (parsedVer >= 6.1f)
                        {
                            ExtendedRegionalSettingsSupported = true;
                        }
                        
                        if (!ExtendedRegionalSettingsSupported)
                        {
                            if (comboBoxRegion.Items.Count > 2)
                            {
                                // Index 3 is removed before index 2, so the first removal does not
                                // shift the item that the second one targets.
                                comboBoxRegion.Items.RemoveAt(3); // Remove "Custom"
                                comboBoxRegion.Items.RemoveAt(2); // Remove "American"
                            }
                            if (comboBoxRegionModbus.Items.Count > 2)
                            {
                                comboBoxRegionModbus.Items.RemoveAt(3); // Remove "Custom"
                                comboBoxRegionModbus.Items.RemoveAt(2); // Remove "American"
                            }
                        }
                    }

                    // ------------------------

                    //-------------GROUP WHITH VERSION----------------
                    bool isV3OrOlder = (crcVersionName == "V1.0" || crcVersionName == "V2.0" || crcVersionName == "V3.0");

                    bool isNotEntry = (crcVersionName == "Unknown");

                    if (isNotEntry) // Unknown firmware indicates higher firmware versions (not entry level!)
                    {
                        this.toolStripComboBoxFLDModeSelection.Items.AddRange(new object[] {
                     
                    "HECTRONIC DISPLAY",
                    "TRANSPARENT MODE",
                    "LSI PROBEs"
                     });
                        if (!isWifiMode)
                        {
                            toolStripMenuUpdater.Enabled = true;
                        }
                    }
                    else if (isV3OrOlder)
                    {

                        toolStripMenuUpdater.Enabled = false;

                    }
                    else if (crcVersionName == "V4.0")
                    {


                        this.toolStripComboBoxFLDModeSelection.Items.AddRange(new object[] {
                    "HECTRONIC DISPLAY"
                     });
                        toolStripMenuUpdater.Enabled = false;
                    }
                    else if (crcVersionName == "V5.0" || crcVersionName == "V5.1" || crcVersionName == "V5.2" || crcVersionName == "V5.3")
                    {


                        this.toolStripComboBoxFLDModeSelection.Items.AddRange(new object[] {
                     
                    "HECTRONIC DISPLAY",
                    "TRANSPARENT MODE"
                     });
                        toolStripMenuUpdater.Enabled = false;

                    }
                    else
                    {
                       

                        this.toolStripComboBoxFLDModeSelection.Items.AddRange(new object[] {
                     
                    "HECTRONIC DISPLAY",
                    "TRANSPARENT MODE",
                   "LSI PROBEs"
                     });
                        if (!isWifiMode)
                        {
                            toolStripMenuUpdater.Enabled = true;
                        }

                        // The status text is set only while the first-time WiFi setup is pending;
                        // the else branch changes nothing.
                        if (isFirstTimeConfigPending)
                        {
                            toolStripStatusLabelInfo.Text = "Configurazione WiFi in attesa...";
                        }
                        else
                        {
                            isFirstTimeConfigPending = false;
                        }
                    }

                    // Read tank setting from FLD
                    // mustn't load configuration when is launched by updater

                    if (!isFirstTimeConfigPending && !_isAutoConfiguring)
                    {
                        // BeginInvoke queues the read of the device's settings, so it runs only
                        // after the current handler has returned.
                        this.BeginInvoke((MethodInvoker)delegate
                        {
                            toolStripReadFld_Click(this, EventArgs.Empty);
                        });
                    }



                    // No popup or clipboard copy is made while an IMU test is running.
                    if (!isTestIMU)
                    {
                        Clipboard.SetText(versionCRC); 
                        MessageBox.Show(this, "Firmware Version detected: " + versionCRC, "FLD Connected!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                 

                    // The flag is cleared before the Invoke, so the reset-button check below sees
                    // it as false. The two command-line arguments after --config-wifi are passed
                    // to ApplyDefaultFactoryConfigWifi.
                    if (isFirstTimeConfigPending)
                    {
                        isFirstTimeConfigPending = false;
                        string[] args = Environment.GetCommandLineArgs();
                        int idx = Array.IndexOf(args, "--config-wifi");
                        // Invoke runs this whole block, including its pauses, on the UI thread
                        // before the handler goes on. The steps are: connection command, 500 ms
                        // pause, apply defaults, send to the device, 300 ms pause, then the
                        // lookup-table menu.
                        this.Invoke((MethodInvoker)delegate
                        {

                            toolStripComboBoxFLDModeSelection.Enabled = false;
                            _isAutoConfiguring = true;

                            this.toolStripComboBoxFLDModeSelection.Enabled = false;
                            toolStripOP_Mode.Enabled = false;
                            SendObj_OnSerial(open_FLD_PC_Connection);
                            System.Threading.Thread.Sleep(500);
                            ApplyDefaultFactoryConfigWifi(args[idx + 1]
,args[idx + 2]);
                            SendToFLD();
                            System.Threading.Thread.Sleep(300);
                            ControlLUTMenu();
                        });
                    }

                    this.Invoke((MethodInvoker)delegate
                    {
                        if (!isFirstTimeConfigPending && _currentVerNum >= 7f)
                        {
                            toolStripResetBtn.Enabled = true;
                        }
                    });

                }
            }

            // While the send progress bar is enabled, it moves one step for each received piece,
            // whether or not that piece held a marker.
            if (toolStripSendDataProgressBar.Enabled)
            {
                toolStripSendDataProgressBar.PerformStep();
            }
        }

        /// <summary>
        /// Returns true only when the whole command has been written. Over WiFi it returns false
        /// without a message if there is no connected client or stream, or if a write throws. Over
        /// serial a missing port also returns false without a message, while a closed port or a
        /// failed write shows one message until a later call finds the port open again.
        /// </summary>
        public bool SendObj_OnSerial(string SerialData)
        {
            bool ret = false;

            if (isWifiMode)
            {
                if (wifiClient == null || !wifiClient.Connected || wifiStream== null) return false;

                try
                {
                    // Send command to the FLD
                    byte[] dataBytes = Encoding.ASCII.GetBytes(SerialData);

                    // Write in block of 512 byte with 50 ms of delay between sends 

                    int total = dataBytes.Length;
                    int offset = 0;
                    int chunk = 512;

                    while (offset < total)
                    {
                        // For example, a 1300-byte command goes out as 512, 512 and 276 bytes,
                        // with two 50 ms pauses between them and then 200 ms after the last block.
                        int remaining = Math.Min(chunk, total - offset);
                        wifiStream.Write(dataBytes, offset, remaining);
                        wifiStream.Flush();
                        offset += remaining;

                        // Short pause between blocks
                        if (offset < total)
                        {
                            Thread.Sleep(50);
                        }
                    }

                    ret = true;
                    Thread.Sleep(200); // Extra pause after the full commands
                }
                catch
                {
                    ret = false;
                }

                return ret;
            }
            if (ComPort == null) return false;

            // On the first failure with a closed port, the port list is rebuilt and re-enabled so
            // the user can pick a port again, and the communication loss is handled. Later calls
            // just return false until a write finds the port open again.
            if (!ComPort.IsOpen)
            {
                if (!_alreadyShownError)
                {  
                     _alreadyShownError = true;
                    cboPorts.BeginUpdate();
                    cboPorts.Items.Clear();
                    string[] ports = SerialPort.GetPortNames();
                    // Duplicate and blank port names are left out of the rebuilt list.
                    foreach (string item in ports.Distinct())
                    {
                        if (!string.IsNullOrWhiteSpace(item))
                            cboPorts.Items.Add(item);
                    }
                    if (cboPorts.Items.Count > 0)
                        cboPorts.SelectedIndex = 0;

                    cboPorts.Enabled = true;
                    cboPorts.EndUpdate();
                    
                    HandleCommunicationLoss();
                    if (!_isHandlingDisconnect)
                    {
                        MessageBox.Show(this, "Communication with FLD board has been lost.\n\nPlease check the connection and attempt to reconnect from the menu.", "Communication Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    }
                }
                return false;
            }
            else
            {
                // A write that finds the port open again clears the error state and locks the port
                // list.
                if (_alreadyShownError)
                {
                    this.cboPorts.Enabled = false;

                    _alreadyShownError = false;
                }


                try
                {

                    // Each serial write is followed by a 400 ms pause on the calling thread.
                    ComPort.Write(SerialData);
                    ret = true;
                    System.Threading.Thread.Sleep(400);
                }
                catch
                {
                    ret = false;

                    if (!_alreadyShownError)
                    {
                        _alreadyShownError = true;
                        MessageBox.Show("Error while sending data. The device may have been disconnected.", "Write Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Raised with the tilt value taken from each XY reply when no IMU test is running.
        /// </summary>
        public event SendMessageToChildForm? OnSendMessage;
        /// <summary>
        /// Lettura tilt e axistate
        /// </summary>
        private void SendRXFLDMessageToForm()
        {
            // Outside an IMU test, the tilt is the text between the first two commas, with its dot
            // turned into a comma and parsed with CommaDecimal. Text that does not parse gives 0.
            // The rest of the reply starts just past the comma after the tilt text, and the axis
            // state is taken from between its first two commas. An axis state other than 1, or a
            // missing tilt field, replaces the tilt with 180. During an IMU test, the same axis
            // state sets actual.IMU_ST to PASS or FAIL instead. If it cannot be found or parsed,
            // the earlier result is kept.
            if (!isTestIMU)
            {
                // With no subscriber the message is left in the buffer, and SetArray clears it.
                if (OnSendMessage is not null)
                {

                    float tiltValue = 0;
                    string data = messRead_FLD;
                    messRead_FLD = null;
                    string tilt_read = GetBetween(data, ',', ',');
                    if (tilt_read.Length > 0) //tilt
                    {
                        int j = (data.IndexOf(tilt_read) + 1) + tilt_read.Length;
                        int k = data.Length - j;
                        tilt_read = tilt_read.Replace(".", ",");
                        if (!float.TryParse(tilt_read, NumberStyles.Float | NumberStyles.AllowThousands, CommaDecimal, out tiltValue))
                        {
                            tiltValue = 0;
                        }
                        data = data.Substring(j, k);
                        tilt_read = GetBetween(data, ',', ',');
                        if (float.TryParse(tilt_read, out float axi_state))
                        {
                            if (axi_state != 1)
                            {

                                tiltValue = 180;
                            }

                        }
                        //---------------------
                    }

                    else
                    {
                        tiltValue = 180;
                    }

                    OnSendMessage(this, tiltValue);

                }
            }
            else
            {
                string data = messRead_FLD;
                messRead_FLD = null;
                string axi_state = GetBetween(data, ',', ',');
                if (axi_state.Length > 0) //AXI STATE
                {
                    int j = (data.IndexOf(axi_state) + 1) + axi_state.Length;
                    int k = data.Length - j;
                    data = data.Substring(j, k);
                    axi_state = GetBetween(data, ',', ',');
                    if (float.TryParse(axi_state, out float axisValue))
                    {
                        if (axisValue != 1)
                        {
                            actual.IMU_ST = FLD_PROG_STATE.TEST_RESULT.FAIL;
                        }
                        else
                        {
                            actual.IMU_ST = FLD_PROG_STATE.TEST_RESULT.PASS;
                        }

                    }
                }

                // A failed test leaves the test button visible and enabled so it can be run again.
                if (actual.IMU_ST == FLD_PROG_STATE.TEST_RESULT.PASS)
                {
                    buttonTestIMU.Visible = false;
                }
                else
                {
                    buttonTestIMU.Visible = true;
                    buttonTestIMU.Enabled = true;
                }
                // Clearing the flag sends the next XY reply through the tilt path again.
                this.isTestIMU = false;
            }
        }


        /// <summary>
        /// Acts only while an RS485 test is running. Text with either result phrase sets
        /// actual.RS485 and completes a waiting test task once. Any other text sent here starts
        /// TestRS485 again.
        /// </summary>
        private void RS485_TEST_RESULT(string receivedMessage)
        {
            if (!isTestRS485) return;

            if (receivedMessage.IndexOf("TEST SUCCESSFUL") != -1 || receivedMessage.IndexOf("TEST NOT SUCCESSFUL") != -1)
            {
                //TEST SUCCESSFUL
                if (receivedMessage.IndexOf("TEST SUCCESSFUL") != -1)
                {

                    this.buttonTestRS485.Visible = false;
                    actual.RS485 = FLD_PROG_STATE.TEST_RESULT.PASS;
                    if (_rs485TestTaskSource != null && !_rs485TestTaskSource.Task.IsCompleted)
                    {
                        _rs485TestTaskSource.TrySetResult(true);
                    }
                }
                //TEST NOT SUCCESSFUL
                else
                {
                    this.buttonTestRS485.Visible = true;
                    this.buttonTestRS485.Enabled = true;
                    actual.RS485 = FLD_PROG_STATE.TEST_RESULT.FAIL;
                    if (_rs485TestTaskSource != null && !_rs485TestTaskSource.Task.IsCompleted)
                    {
                        _rs485TestTaskSource.TrySetResult(false);
                    }
                }
            }
            else
            {
                TestRS485();
            }
        }

        private void TiltFormClose(object sender, FormClosedEventArgs e)
        {

            // The main form is shown again when the tilt form closes.
            this.Show();
        }
    }
}
