/*
 * Reads probe configuration out of board replies into the Elements model, handles the board's
 * replies while a configuration is written back, and exports the model to a binary file. Reading
 * and writing both step through probes 0 to 4, with the current one in ID_PROBE.
 * ReadStringDataFromFLD parses one reply and then either asks for the next probe through
 * SendReadRequestToDevice or passes the failure to HandleSerialTimeout, which resends the same
 * request until nTryToReadFLDMessage runs out. ProcessFldWriteResponse advances with LoadDataToFLD
 * on an OK and resends on any other reply, counting in tryTrasmission. ExportFormData writes every
 * element field by field, appends a CRC text, and then reads the file back to compare each value
 * with the model.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using ManagedNativeWifi;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace LORNEFEN
{
    public partial class LCDES : Form
    {
        /// <summary>
        /// Parses messRead_FLD as one probe's reply. Fields sit between ';' separators after the
        /// "&gt;;" marker and before "##END##", and each field's position, nElement, decides which
        /// Elements property it fills. The row is taken from field 0 of the reply itself, so later
        /// fields land on that row and not necessarily on the one that was requested.
        /// </summary>
        private void ReadStringDataFromFLD()
        {
            // Set by any parse failure. It does not stop the loop; it only decides, once parsing
            // ends, whether the same probe is asked for again.
            bool readFailed = false;
			
			// Caps how many fields are read; fields at or past this index are never parsed, so
			// cases 234 to 243 below are reached only when the count is 238 or 244.
			int expectedFieldsCount = 0;
			// Legge la firmware direttamente dal modello dati
			uint firmwareCrc = (uint)actual.FirmwareCrc;  
			
			// Calcola il conteggio campi in base alla versione
			string verName = LORNEFEN.FirmwareResolver.GetVersionName(firmwareCrc);
			// The three listed version names keep the base layout of 234 fields, 0 to 233: the row
			// number, the fixed settings in 1 to 33, and 200 table points in 34 to 233.
			if (verName == "V1.0" || verName == "V2.0" || verName == "V3.0") { 
				expectedFieldsCount = 234;
			} 
			else if (this._currentVerNum >= 7.2f) {
				// Version number 7.2 or above adds ten fields, 234 to 243, ending with
				// Spare_Version_1.
				expectedFieldsCount = 244;
			} 
			else if (verName.StartsWith("V")) {
				// Any other name starting with "V" adds four fields, 234 to 237, the Hectron
				// settings.
				expectedFieldsCount = 238;
			} 
			else {
				// A name that matches none of the checks falls back to the base 234 fields.
				expectedFieldsCount = 234; 
			}

            // A message without "$$>" is not parsed, but readFailed stays false, so the code below
            // still advances to the next probe.
            if (messRead_FLD.IndexOf("$$>") > -1)
            {
                // IndexOf finds the '>' of ">;", so adding one puts firstInd on the ';' that opens
                // the first field, and every GetBetween search starts from a separator.
                int firstInd = messRead_FLD.IndexOf(">;") + 1;
                int lastInd = messRead_FLD.IndexOf("##END##");
                // count is the number of characters left between firstInd and the end marker; each
                // field consumed shrinks it by the field's length plus one separator.
                int count = lastInd - firstInd;
                int nRow = 0;
                int nElement = 0;
                string tempstr2;
                string str;

                do
                {
                    // Each pass cuts the remaining text afresh from firstInd, so tempstr2 always
                    // starts at the separator before the current field.
                    tempstr2 = messRead_FLD.Substring(firstInd, count);
                    str = GetBetween(tempstr2, ';', ';');
                    // An empty field ends parsing, as does reaching expectedFieldsCount; with 234
                    // expected the loop stops before nElement 234 and the Hectron fields are left
                    // as they were.
                    if (string.IsNullOrEmpty(str) || !(nElement < expectedFieldsCount)) break;

                    try
                    {
                        short baudIndex;
                        int LAST_INDEX;

                        switch (nElement)
                        {
                            case 0:
                                // Probe numbers in the reply start at 1, so "1" becomes row 0. A
                                // reply with "0" makes nRow -1, which ends the loop after this
                                // field and skips the row update below.
                                nRow = int.Parse(str);
                                nRow--;
                                break;
                            case 1:
                                // Field 1 is consumed but not stored.
                                break;
                            case 2:
                                // The board's '.' is swapped for ',' and read in the comma-decimal
                                // culture, whatever the PC's own.
                                str = str.Replace('.', ',');
                                Elements[nRow].POffset = Convert.ToSingle(str, CommaDecimal);
                                break;
                            case 3:
                                str = str.Replace('.', ',');
                                Elements[nRow].WPOffset = Convert.ToSingle(str, CommaDecimal);
                                break;
                            case 4:
                                // Field 4 holds four integers separated by commas, stored as RA,
                                // RB, RC and RD. LAST_INDEX walks past each value by its length
                                // plus one comma, and tempstr2 is re-cut from there so the next
                                // GetBetween call is given text that starts further along.
                                LAST_INDEX = firstInd;
                                str = GetBetween(tempstr2, ',', ',');
                                Elements[nRow].RAAllarm = int.Parse(str);
                                LAST_INDEX += 1 + str.Length;
                                count = lastInd - LAST_INDEX;
                                tempstr2 = messRead_FLD.Substring(LAST_INDEX, count);
                                str = GetBetween(tempstr2, ',', ',');
                                Elements[nRow].RBAllarm = int.Parse(str);
                                LAST_INDEX += 1 + str.Length;
                                count = lastInd - LAST_INDEX;
                                tempstr2 = messRead_FLD.Substring(LAST_INDEX, count);
                                str = GetBetween(tempstr2, ',', ',');
                                Elements[nRow].RCAllarm = int.Parse(str);
                                LAST_INDEX += 1 + str.Length;
                                count = lastInd - LAST_INDEX;
                                tempstr2 = messRead_FLD.Substring(LAST_INDEX, count);
                                str = GetBetween(tempstr2, ',', ',');
                                Elements[nRow].RDAllarm = int.Parse(str);
                                // str is set back to the whole ';'-delimited field so the step at
                                // the end of the loop skips the complete field rather than only
                                // its last value.
                                tempstr2 = messRead_FLD.Substring(firstInd, count);
                                str = GetBetween(tempstr2, ';', ';');
                                break;
                            case 5:
                                str = str.Replace('.', ',');
                                Elements[nRow].AXPOffset = Convert.ToSingle(str, CommaDecimal);
                                break;
                            case 6:
                                str = str.Replace('.', ',');
                                Elements[nRow].TILTOffset = Convert.ToSingle(str, CommaDecimal);
                                break;
                            case 7:
                                str = str.Replace('.', ',');
                                Elements[nRow].LLAllarm = Convert.ToSingle(str, CommaDecimal);
                                break;
                            case 8:
                                str = str.Replace('.', ',');
                                Elements[nRow].LAllarm = Convert.ToSingle(str, CommaDecimal);
                                break;
                            case 9:
                                str = str.Replace('.', ',');
                                Elements[nRow].HAllarm = Convert.ToSingle(str, CommaDecimal);
                                break;
                            case 10:
                                str = str.Replace('.', ',');
                                Elements[nRow].HHAllarm = Convert.ToSingle(str, CommaDecimal);
                                break;
                            case 11:
                                str = str.Replace('.', ',');
                                Elements[nRow].WLAllarm = Convert.ToSingle(str, CommaDecimal);
                                break;
                            case 12:
                                str = str.Replace('.', ',');
                                Elements[nRow].TLAllarm = Convert.ToSingle(str, CommaDecimal);
                                break;
                            case 13:
                                str = str.Replace('.', ',');
                                Elements[nRow].THAllarm = Convert.ToSingle(str, CommaDecimal);
                                break;
                            case 14:
                                Elements[nRow].DelayPage4_VisyModbusHectronic = short.Parse(str);
                                break;
                            case 15:
                                Elements[nRow].ViewProdUllageMode = int.Parse(str);
                                break;
                            case 16:
                                Elements[nRow].ID_MODBUS = short.Parse(str);
                                break;
                            case 17:
                                // The board sends the baud rate as text; its position in the combo
                                // box list is what gets stored, and text not in the list stores
                                // index 1. This value goes to Elements[0] whatever row the reply
                                // is for.
                                baudIndex = (short)comboBox_MODBUS_BaudRate.Items.IndexOf(str);
                                if (baudIndex > -1)
                                    Elements[0].BAUDRATE_MODBUS = baudIndex;
                                else
                                    Elements[0].BAUDRATE_MODBUS = 1;
                                break;
                            case 18:
                                Elements[nRow].DelayPage0_Summary = short.Parse(str);
                                break;
                            case 19:
                                Elements[nRow].DelayPage1_Complete = short.Parse(str);
                                break;
                            case 20:
                                Elements[nRow].DelayPage2_All_Tank = short.Parse(str);
                                break;
                            case 21:
                                Elements[nRow].DelayPage3_Alarm = short.Parse(str);
                                break;
                            case 22:
                                Elements[nRow].Modbus_DataMap_Grp1 = int.Parse(str);
                                break;
                            case 23:
                                Elements[nRow].Modbus_TypeMap_Grp1 = int.Parse(str);
                                break;
                            case 24:
                                Elements[nRow].Modbus_DataMap_Grp3_Unused = int.Parse(str);
                                break;
                            case 25:
                                Elements[nRow].PType = short.Parse(str);
                                break;
                            case 26:
                                Elements[nRow].SSID = str;
                                if (!string.IsNullOrEmpty(str))
                                {
                                    // A non-empty SSID from any probe replaces masterProbeSSID, so
                                    // after the five replies it holds the last non-empty one; an
                                    // empty SSID leaves it unchanged.
                                    masterProbeSSID = str;
                                }
                                break;
                            case 27:
                                Elements[nRow].SSID_PASSWORD = str;
                                break;
                            case 28:
                                // Only the number 1 turns WiFi on; any other number gives false,
                                // and non-numeric text is a format failure.
                                Elements[nRow].WIFI_State = int.Parse(str) == 1;
                                break;
                            case 29:
                                Elements[nRow].DisplayViewConfig = short.Parse(str);
                                break;
                            case 30:
                                Elements[nRow].ProbeSN = int.Parse(str);
                                break;
                            case 31:
                                Elements[nRow].ID_PROGRAM = int.Parse(str);
                                break;
                            case 32:
                                Elements[nRow].FLD_MODE = int.Parse(str);
                                break;
                            case 33:
                                Elements[nRow].LAST_TablePoint = int.Parse(str);
                                break;
                            case 234:
                                // Fields 234 onward are parsed only for layouts of 238 or 244
                                // fields, as decided at the top.
                                Elements[nRow].HectronSpecID = short.Parse(str);
                                break;
                            case 235:
                                Elements[nRow].HectronSpecName = str;
                                break;
                            case 236:
                                Elements[nRow].HectronDelayCmd = uint.Parse(str);
                                break;
                            case 237:
                                Elements[nRow].HectronTankCapacity = uint.Parse(str);
                                break;
                            case 238:
                                Elements[nRow].Huart1_Baudrate = uint.Parse(str);
                                break;
                            case 239:
                                Elements[nRow].VisyProbeSelection = uint.Parse(str);
                                break;
                            case 240:
                                Elements[nRow].Spare_Unused_1 = uint.Parse(str);
                                break;
                            case 241:
                                Elements[nRow].Spare_Unused_2 = uint.Parse(str);
                                break;
                            case 242:
                                Elements[nRow].Spare_Flag_1 = byte.Parse(str);
                                break;
                            case 243:
                                str = str.Replace('.', ',');
                                Elements[nRow].Spare_Version_1 = Convert.ToSingle(str, CommaDecimal);
                                break;
                            default:
                                // Fields 34 to 233 are 200 table points, each a "level,volume"
                                // pair stored at index nElement - 34, so field 34 fills point 0
                                // and field 233 fills point 199.
                                if (nElement >= 34 && nElement < 234)
                                {
                                    LAST_INDEX = firstInd;
                                    str = GetBetween(tempstr2, ',', ',');
                                    Elements[nRow].setLevel(nElement - 34, int.Parse(str));
                                    LAST_INDEX += 1 + str.Length;
                                    count = lastInd - LAST_INDEX;
                                    tempstr2 = messRead_FLD.Substring(LAST_INDEX, count);
                                    str = GetBetween(tempstr2, ',', ',');
                                    Elements[nRow].setVolume(nElement - 34, int.Parse(str));
                                    // As for field 4, str is restored to the whole field so the
                                    // loop advances past both values together.
                                    tempstr2 = messRead_FLD.Substring(firstInd, count);
                                    str = GetBetween(tempstr2, ';', ';');
                                }
                                break;
                        }
                    }
                    catch (FormatException)
                    {
                        // readFailed sends the flow below into HandleSerialTimeout to retry the
                        // same probe rather than moving on.
                        readFailed = true;
                    }
                    catch (OverflowException)
                    {
                        // A number out of range for its type, such as 40000 for a short field, is
                        // treated like a format error and also leads to a retry.
                        readFailed = true;
                    }
                    catch (IOException ex)
                    {
                        // An IOException is reported to the user and then also marks the read as
                        // failed, so the probe is retried as well.
                        MessageBox.Show(this, "The reading process generated an exception." + ex.Message, "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        readFailed = true;
                    }

                    // Moves firstInd to the separator after the current field; the loop goes on
                    // while more than one character remains before "##END##" and the row is not
                    // negative.
                    firstInd += 1 + str.Length;
                    count = lastInd - firstInd;
                    nElement++;
                }
                while (count > 1 && nRow > -1);

                // ID_PROBE follows the row the board reported, so the sequence below continues
                // from that row; a row outside Elements leaves ID_PROBE unchanged.
                if (nRow >= 0 && nRow < Elements.Count)
                {
                    ID_PROBE = (short)nRow;
                    UpdatePointsUI();
                }
            }
            
            // Probes are read one at a time, 0 through 4. A failed reply is retried for the same
            // probe. A good reply moves to the next probe and clears the retry counter. A good
            // reply for probe 4 finishes the read.
            if (readFailed)
            {
                // Nothing below runs after a failed reply; HandleSerialTimeout either resends for
                // the same ID_PROBE or ends the read.
                HandleSerialTimeout();
                return;
            }

            if (ID_PROBE < 4)
            {
                ID_PROBE++;
                nTryToReadFLDMessage = 0;

                // If the request for the next probe cannot be sent, the read is abandoned and the
                // interface released, with ID_PROBE left on the probe that could not be asked for.
                if (!SendReadRequestToDevice(ID_PROBE))
                {
                    StopFLDCommunication();
                    MessageBox.Show(this, "It's impossible read data from FLD board. The reception process is interrupted.", "Serial Comunication error.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Thread.Sleep(500);
                    // The reset button comes back only for version 7.0 or above and only when no
                    // first-time configuration is pending; the same rule is used on every path in
                    // this file.
                    if (!isFirstTimeConfigPending && _currentVerNum >= 7.0f) toolStripResetBtn.Enabled = true;
                    CBoxProbeSelect.Text = "";
                    toolStripSendDataProgressBar.Visible = false;
                    toolStripStatusLabelInfo.Visible = false;
                    SetInterfaceBusy(false);
                }
            }
            else
            {
                // ID_PROBE returns to 0 so the next read or write starts from the first probe.
                ID_PROBE = 0;
                nTryToReadFLDMessage = 0;
                StopFLDCommunication();
                CBoxProbeSelect.Text = "";
                toolStripSendDataProgressBar.Visible = false;
                toolStripStatusLabelInfo.Text = "";
                SetInterfaceBusy(false);
                // The status text is cleared and then set here, so only "Read Completed." is left
                // showing.
                toolStripStatusLabelInfo.Text = "Read Completed.";
                
                if (!isFirstTimeConfigPending && _currentVerNum >= 7.0f) toolStripResetBtn.Enabled = true;
                GUI_Hide_Tab();
                
                textBoxWifiSSID.Text = masterProbeSSID;

                if (_currentVerNum >= 7.0f && !string.IsNullOrEmpty(masterProbeSSID))
                {
                    // Strips the "FLD-" prefix and every dash, e.g. "FLD-1234-5678" gives
                    // "12345678".
                    string rawID = masterProbeSSID.Replace("FLD-", "").Replace("-", "");
                    // maskedTextBox1 receives the stripped SSID only for version 7.0 or above and
                    // only when an SSID was seen.
                    this.maskedTextBox1.Text = rawID;
                }

                // In IMU test or operator test mode the read stops here, before the form is
                // reloaded and the tab pages are changed.
                if (isTestIMU || operatoreInModalitaTest)
                    return;

                // The form is filled from row 0 once all five rows have been read, and the graphic
                // interface is set up after that.
                LoadNewConfigurationInForm(0);
                setGraphicInterface();
                
                // The three per-probe pages are taken off the tab control; removing a page that is
                // not in the collection has no effect.
                tabControlSettings.TabPages.Remove(CFG_P1);
                tabControlSettings.TabPages.Remove(ALARM_P1);
                tabControlSettings.TabPages.Remove(LOOKUPTABLE_P1);
                // Mono does not show the page that moves into the place of a removed selected page;
                // on Windows the page is already shown and this changes nothing.
                TAB_SETTINGS.Show();
                CBoxProbeSelect.Text = "";
            }
        }

        /// <summary>
        /// Called after a failed reply. It resends the read request for the current ID_PROBE until
        /// nTryToReadFLDMessage reaches 4: the counter goes from 0 to 4 over four resends, so the
        /// fifth failure for one probe aborts the read.
        /// </summary>
        private void HandleSerialTimeout()
        {
            if (nTryToReadFLDMessage >= 4)
            {
                StopFLDCommunication();
                MessageBox.Show(this, "Timeout receiving data from FLD. The process has been aborted.",
                    "Serial Communication Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Thread.Sleep(500);
                CBoxProbeSelect.Text = "";
                toolStripSendDataProgressBar.Visible = false;
                toolStripStatusLabelInfo.Visible = false;
                // The abort path turns the mode selectors back on and zeroes the counter so the
                // next read starts with its full retries.
                toolStripOP_Mode.Enabled = true;
                toolStripComboBoxFLDModeSelection.Enabled = true;
                nTryToReadFLDMessage = 0;
            }
            else
            {
                // The counter is raised before sending, so a retry whose send fails still counts.
                nTryToReadFLDMessage++;
                if (!SendReadRequestToDevice(ID_PROBE))
                {
                    // A resend that cannot be sent stops communication at once with no further
                    // tries, and the counter keeps its value.
                    StopFLDCommunication();
                    MessageBox.Show(this, "Unable to send the read retry command.", "Serial Communication Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Thread.Sleep(500);
                    toolStripSendDataProgressBar.Visible = false;
                    toolStripStatusLabelInfo.Visible = false;
                }
            }
        }

        /// <summary>
        /// Handles one reply to a probe write. Five probes (probeCount) are sent in turn, each
        /// resent up to three times before the transfer is aborted.
        /// </summary>
        private void ProcessFldWriteResponse(string receivedMessage)
        {
            // An empty reply is dropped without restarting the timer.
            if (string.IsNullOrEmpty(receivedMessage)) return;

            // Stopping and starting aTimer restarts its interval, so the interval is counted from
            // the latest reply.
            aTimer.Stop();
            aTimer.Start();

            short probeCount = 5;

            // ID_PROBE 4 is the last of the five probes, so its OK closes the write sequence; any
            // other reply to it is resent as for the other probes.
            if (ID_PROBE == probeCount - 1 && receivedMessage.Contains("OK") && !receivedMessage.Contains("NOTOK"))
            {
                // The reply must contain "OK" but not "NOTOK", because "NOTOK" itself contains
                // "OK"; a NOTOK for probe 4 therefore goes to the resend branch.
                StopFLDCommunication();

                // The success message and the auto-configuration hand-off run only while
                // messRead_FLD is still set, and it is cleared either way, so a second OK does not
                // repeat them.
                if (messRead_FLD != null)
                {
                    if (_isAutoConfiguring)
                    {
                        messRead_FLD = null;
                        // During auto-configuration the method returns after this call, skipping
                        // the status, busy-state and tab updates below.
                        FinalizeWifiAutoConfigRestartConsole();
                        return;
                    }
                    else
                    {
                        messRead_FLD = null;
                        MessageBox.Show(this, "Writing process completed successfully.", "FLD programming process.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }

                CBoxProbeSelect.Text = "";
                toolStripSendDataProgressBar.Visible = false;
                toolStripStatusLabelInfo.Text = "";
                
                // This point can still be reached while auto-configuring when messRead_FLD was
                // already null; the interface then stays busy.
                if (!_isAutoConfiguring)
                {
                    SetInterfaceBusy(false);
                }
                GUI_Hide_Tab();
            }
            else
            {
                // Progress counts the current probe as done, using integer division: ID_PROBE 0
                // gives 20, ID_PROBE 3 gives 80.
                int progressValue = (ID_PROBE + 1) * 100 / probeCount;
                toolStripSendDataProgressBar.ForeColor = Color.Blue;
                toolStripSendDataProgressBar.Maximum = 100;
                toolStripSendDataProgressBar.Value = progressValue;

                // A reply containing "Flash" only clears isUpdatingFirmware; it neither advances
                // to the next probe nor resends.
                if (receivedMessage.Contains("Flash"))
                {
                    isUpdatingFirmware = false;
                }
                else if (receivedMessage.Contains("OK") && !receivedMessage.Contains("NOTOK"))
                {
                    // While isUpdatingFirmware is set an OK is ignored, so the sequence waits for
                    // a "Flash" reply and then a later OK.
                    if (isUpdatingFirmware) return; 

                    // A good reply clears the resend counter, giving each probe its own resends.
                    tryTrasmission = 0;
                    if (ID_PROBE < probeCount - 1)
                    {
                        ID_PROBE++;
                        toolStripStatusLabelInfo.Text = "Loading Probe Configuration : " + (ID_PROBE + 1).ToString() + " of " + probeCount.ToString();
                        // Pauses before the next probe: 500 ms over WiFi, otherwise 200
                        // milliseconds. The calling thread is blocked meanwhile.
                        Thread.Sleep(isWifiMode ? 500 : 200);
                        // Sends the next probe's data; the board's answer to it arrives back in
                        // this method.
                        LoadDataToFLD(ID_PROBE, false);

                        if (ID_PROBE == probeCount - 1)
                        {
                            // After the last probe's data is sent, the completion text appears one
                            // second later. The continuation does not run on the form's thread by
                            // itself, so Invoke carries the control updates onto it.
                            Task.Delay(1000).ContinueWith(t =>
                            {
                                this.Invoke((MethodInvoker)delegate
                                {
                                    toolStripStatusLabelInfo.Text = "Configuration Load Complete.";
                                    toolStripSendDataProgressBar.Visible = false;
                                    if (!isFirstTimeConfigPending && _currentVerNum >= 7.0f)
                                    {
                                        this.toolStripResetBtn.Enabled = true;
                                    }
                                });
                            });
                        }
                    }
                    else
                    {
                        // Reached only when ID_PROBE is above 4, since an OK for probe 4 takes the
                        // outer branch; ID_PROBE is set back to 0 and completion is shown.
                        ID_PROBE = 0;
                        toolStripStatusLabelInfo.Text = "Configuration Load Complete.";
                        toolStripSendDataProgressBar.Visible = false;
                        if (!isFirstTimeConfigPending && _currentVerNum >= 7.0f)
                        {
                            this.toolStripResetBtn.Enabled = true;
                        }
                    }
                }
                else if (receivedMessage.Contains("NOTOK"))
                {
                    Console.WriteLine("NOTOK ricevuto da STM32: ");

                    // tryTrasmission values 0, 1 and 2 resend the same probe; the fourth NOTOK in
                    // a row aborts and returns ID_PROBE to 0.
                    if (tryTrasmission < 3)
                    {
                        LoadDataToFLD(ID_PROBE, false);
                        tryTrasmission++;
                    }
                    else
                    {
                        StopFLDCommunication();
                        MessageBox.Show(this, "The received message from FLD board in incorrect. The transmission is interrupted.", "Serial Comunication error.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        Thread.Sleep(1000);
                        ID_PROBE = 0;
                    }
                }
                else
                {
                    // Any other reply is resent the same way and with the same limit, but the
                    // abort here leaves ID_PROBE where it was.
                    if (tryTrasmission < 3)
                    {
                        LoadDataToFLD(ID_PROBE, false);
                        tryTrasmission++;
                    }
                    else
                    {
                        StopFLDCommunication();
                        MessageBox.Show(this, "The received message from FLD board in incorrect. The transmission is interrupted.", "Serial Comunication error.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        Thread.Sleep(1000);
                    }
                }
            }
        }

        /// <summary>
        /// Sends the tilt request, then blocks for 200 milliseconds before closing
        /// communication. The reply is not read here.
        /// </summary>
        public void ReadTiltFLDValue()
        {
            string StrToSend = "getXYANG";
            SendObj_OnSerial(StrToSend);
            Thread.Sleep(200);
            StopFLDCommunication();
        }

        /// <summary>
        /// Gives all five probe rows the same tilt offset and sets MEMS_OK; Elements needs at least
        /// five entries or the indexing throws.
        /// </summary>
        public void SetTiltOffset(float val)
        {
            Elements[0].TILTOffset = val;
            Elements[1].TILTOffset = val;
            Elements[2].TILTOffset = val;
            Elements[3].TILTOffset = val;
            Elements[4].TILTOffset = val;
            MEMS_OK = true;
        }

        /// <summary>
        /// Exports the model to a .bin file the user chooses, appends a CRC text of its contents,
        /// and then reads the file back to check each value against the model.
        /// </summary>
        private void ExportFormData()
        {
            // If VerifyUniqueHectronIDs finds a duplicate ID, nothing is written and no dialog
            // opens.
            if (!VerifyUniqueHectronIDs())
            {
                MessageBox.Show(this, "Duplicate Probe ID detected. Correct IDs before exporting.", "ID Validation Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Runs before anything is written, so whatever it changes in Elements reaches the file
            // and the comparison.
            SyncUIDataToModel();

            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                InitialDirectory = Directory.GetCurrentDirectory(),
                Title = "Save Configuration as .bin Files",
                CheckPathExists = true,
                DefaultExt = "bin",
                Filter = "Binary File (*.bin)|*.bin",
                FilterIndex = 2,
                RestoreDirectory = true
            };

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    string fileName = saveFileDialog.FileName;
                    // Each element is written in a fixed order with BinaryWriter's own sizes:
                    // shorts as 2 bytes, ints and floats as 4, bools as 1, and strings with a
                    // length prefix. The read-back below must keep the same order and types, or it
                    // flags an error or runs past the end.
                    using (BinaryWriter binaryWriter = new BinaryWriter(File.Open(fileName, FileMode.Create)))
                    {
                        for (int i = 0; i < Elements.Count; i++)
                        {
                            binaryWriter.Write(Elements[i].PType);
                            binaryWriter.Write(Elements[i].POffset);
                            binaryWriter.Write(Elements[i].Offset);
                            binaryWriter.Write(Elements[i].WPOffset);
                            binaryWriter.Write(Elements[i].AXPOffset);
                            binaryWriter.Write(Elements[i].TILTOffset);
                            binaryWriter.Write(Elements[i].DelayPage0_Summary);
                            binaryWriter.Write(Elements[i].DelayPage1_Complete);
                            binaryWriter.Write(Elements[i].DelayPage2_All_Tank);
                            binaryWriter.Write(Elements[i].DelayPage3_Alarm);
                            binaryWriter.Write(Elements[i].DelayPage4_VisyModbusHectronic);
                            binaryWriter.Write(Elements[i].Modbus_DataMap_Grp1);
                            binaryWriter.Write(Elements[i].Modbus_DataMap_Grp2_Unused);
                            binaryWriter.Write(Elements[i].Modbus_TypeMap_Grp1);
                            binaryWriter.Write(Elements[i].Modbus_TypeMap_Grp2_Unused);
                            binaryWriter.Write(Elements[i].Modbus_DataMap_Grp3_Unused);
                            binaryWriter.Write(Elements[i].DelayPage2Row1);
                            binaryWriter.Write(Elements[i].WIFI_State);
                            binaryWriter.Write(Elements[i].WIFI_Update);
                            // SSID and SSID_PASSWORD must not be null, since ToString is called on
                            // them.
                            binaryWriter.Write(Elements[i].SSID.ToString());
                            binaryWriter.Write(Elements[i].SSID_PASSWORD.ToString());
                            // ViewProdUllageMode is stored as one byte, so a value of 300 is
                            // written as 44 and then fails the comparison below.
                            binaryWriter.Write((byte)Elements[i].ViewProdUllageMode);
                            binaryWriter.Write(Elements[i].DISPLAY_Update);
                            binaryWriter.Write(Elements[i].DisplayViewConfig);
                            binaryWriter.Write(Elements[i].MODBUS_Update);
                            binaryWriter.Write(Elements[i].ID_MODBUS);
                            binaryWriter.Write(Elements[i].BAUDRATE_MODBUS);
                            binaryWriter.Write(Elements[i].LLAllarm);
                            binaryWriter.Write(Elements[i].LAllarm);
                            binaryWriter.Write(Elements[i].HAllarm);
                            binaryWriter.Write(Elements[i].HHAllarm);
                            binaryWriter.Write(Elements[i].WLAllarm);
                            binaryWriter.Write(Elements[i].TLAllarm);
                            binaryWriter.Write(Elements[i].THAllarm);
                            binaryWriter.Write(Elements[i].RAAllarm);
                            binaryWriter.Write(Elements[i].RBAllarm);
                            binaryWriter.Write(Elements[i].ProbeSN);
                            
                            // All maxRowCount volumes are written before all maxRowCount levels,
                            // the reverse of the level-then-volume order inside each pair of the
                            // board reply.
                            for (int j = 0; j < maxRowCount; j++) binaryWriter.Write(Elements[i].getVolume(j));
                            for (int j = 0; j < maxRowCount; j++) binaryWriter.Write(Elements[i].getLevel(j));
                            
                            binaryWriter.Write(Elements[i].LAST_TablePoint);
                            binaryWriter.Write(Elements[i].ID_PROGRAM);
                            binaryWriter.Write(Elements[i].FLD_MODE);
                            binaryWriter.Write(Elements[i].HectronSpecID);
                            binaryWriter.Write(Elements[i].HectronSpecName);
                            binaryWriter.Write(Elements[i].HectronDelayCmd);
                            binaryWriter.Write(Elements[i].HectronTankCapacity);
                            binaryWriter.Write(Elements[i].Huart1_Baudrate);
                            binaryWriter.Write(Elements[i].VisyProbeSelection);
                            binaryWriter.Write(Elements[i].Spare_Unused_1);
                            binaryWriter.Write(Elements[i].Spare_Unused_2);
                            binaryWriter.Write(Elements[i].Spare_Flag_1);
                            binaryWriter.Write(Elements[i].Spare_Version_1);
                        }
                        binaryWriter.Close();
                    }

                    // The finished file is reopened and read to its end through CrcStream, so
                    // ReadCrc is taken only after the whole file has passed through it; the value
                    // is formatted as eight uppercase hex digits.
                    FileStream fs = new FileStream(fileName, FileMode.Open);
                    CrcStream cs = new CrcStream(fs);
                    StreamReader sr = new StreamReader(cs);
                    string arquivo = sr.ReadToEnd();
                    string hash = cs.ReadCrc.ToString("X8");
                    fs.Close(); cs.Close(); sr.Close();

                    // The CRC text is appended as a length-prefixed string after the data it
                    // covers, so it is not part of its own value.
                    using (BinaryWriter binaryWriter = new BinaryWriter(File.Open(fileName, FileMode.Append)))
                    {
                        binaryWriter.Write(hash);
                        binaryWriter.Close();
                    }

                    bool flag = false;
                    // Reads the file from the start with the same types and order as the writer;
                    // any difference sets flag, and a file shorter than expected ends in
                    // EndOfStreamException.
                    using (BinaryReader binaryReader = new BinaryReader(File.Open(fileName, FileMode.Open)))
                    {
                        try
                        {
                            binaryReader.BaseStream.Position = 0L;
                            for (int i = 0; i < Elements.Count; i++)
                            {
                                if (binaryReader.ReadInt16() != Elements[i].PType) flag = true;
                                if (binaryReader.ReadSingle() != Elements[i].POffset) flag = true;
                                if (binaryReader.ReadSingle() != Elements[i].Offset) flag = true;
                                if (binaryReader.ReadSingle() != Elements[i].WPOffset) flag = true;
                                if (binaryReader.ReadSingle() != Elements[i].AXPOffset) flag = true;
                                if (binaryReader.ReadSingle() != Elements[i].TILTOffset) flag = true;
                                if (binaryReader.ReadInt16() != Elements[i].DelayPage0_Summary) flag = true;
                                if (binaryReader.ReadInt16() != Elements[i].DelayPage1_Complete) flag = true;
                                if (binaryReader.ReadInt16() != Elements[i].DelayPage2_All_Tank) flag = true;
                                if (binaryReader.ReadInt16() != Elements[i].DelayPage3_Alarm) flag = true;
                                if (binaryReader.ReadInt16() != Elements[i].DelayPage4_VisyModbusHectronic) flag = true;
                                if (Elements[i].Modbus_DataMap_Grp1 != binaryReader.ReadInt32()) flag = true;
                                if (Elements[i].Modbus_DataMap_Grp2_Unused != binaryReader.ReadInt32()) flag = true;
                                if (Elements[i].Modbus_TypeMap_Grp1 != binaryReader.ReadInt32()) flag = true;
                                if (Elements[i].Modbus_TypeMap_Grp2_Unused != binaryReader.ReadInt32()) flag = true;
                                if (Elements[i].Modbus_DataMap_Grp3_Unused != binaryReader.ReadInt32()) flag = true;
                                if (Elements[i].DelayPage2Row1 != binaryReader.ReadInt32()) flag = true;
                                if (Elements[i].WIFI_State != binaryReader.ReadBoolean()) flag = true;
                                if (Elements[i].WIFI_Update != binaryReader.ReadBoolean()) flag = true;
                                if (Elements[i].SSID.ToString() != binaryReader.ReadString()) flag = true;
                                if (Elements[i].SSID_PASSWORD.ToString() != binaryReader.ReadString()) flag = true;
                                if (Elements[i].ViewProdUllageMode != binaryReader.ReadByte()) flag = true;
                                if (Elements[i].DISPLAY_Update != binaryReader.ReadBoolean()) flag = true;
                                if (Elements[i].DisplayViewConfig != binaryReader.ReadInt16()) flag = true;
                                if (Elements[i].MODBUS_Update != binaryReader.ReadBoolean()) flag = true;
                                if (Elements[i].ID_MODBUS != binaryReader.ReadInt16()) flag = true;
                                if (Elements[i].BAUDRATE_MODBUS != binaryReader.ReadInt16()) flag = true;
                                if (binaryReader.ReadSingle() != Elements[i].LLAllarm) flag = true;
                                if (binaryReader.ReadSingle() != Elements[i].LAllarm) flag = true;
                                if (binaryReader.ReadSingle() != Elements[i].HAllarm) flag = true;
                                if (binaryReader.ReadSingle() != Elements[i].HHAllarm) flag = true;
                                if (binaryReader.ReadSingle() != Elements[i].WLAllarm) flag = true;
                                if (binaryReader.ReadSingle() != Elements[i].TLAllarm) flag = true;
                                if (binaryReader.ReadSingle() != Elements[i].THAllarm) flag = true;
                                if (binaryReader.ReadInt32() != Elements[i].RAAllarm) flag = true;
                                if (binaryReader.ReadInt32() != Elements[i].RBAllarm) flag = true;
                                if (binaryReader.ReadInt32() != Elements[i].ProbeSN) flag = true;
                                
                                // Each table check stops at the first mismatch, since flag is
                                // already set and the result cannot change.
                                for (int j = 0; j < maxRowCount; j++) { if (binaryReader.ReadInt32() != Elements[i].getVolume(j)) { flag = true; break; } }
                                for (int j = 0; j < maxRowCount; j++) { if (binaryReader.ReadInt32() != Elements[i].getLevel(j)) { flag = true; break; } }
                                
                                if (binaryReader.ReadInt32() != Elements[i].LAST_TablePoint) flag = true;
                                if (binaryReader.ReadInt32() != Elements[i].ID_PROGRAM) flag = true;
                                if (binaryReader.ReadInt32() != Elements[i].FLD_MODE) flag = true;
                                if (binaryReader.ReadInt16() != Elements[i].HectronSpecID) flag = true;
                                if (binaryReader.ReadString() != Elements[i].HectronSpecName) flag = true;
                                if (binaryReader.ReadUInt32() != Elements[i].HectronDelayCmd) flag = true;
                                if (binaryReader.ReadUInt32() != Elements[i].HectronTankCapacity) flag = true;
                                if (binaryReader.ReadInt32() != Elements[i].Huart1_Baudrate) flag = true;
                                if (binaryReader.ReadInt32() != Elements[i].VisyProbeSelection) flag = true;
                                if (binaryReader.ReadInt32() != Elements[i].Spare_Unused_1) flag = true;
                                if (binaryReader.ReadInt32() != Elements[i].Spare_Unused_2) flag = true;
                                if (binaryReader.ReadByte() != Elements[i].Spare_Flag_1) flag = true;
                                if (binaryReader.ReadSingle() != Elements[i].Spare_Version_1) flag = true;
                            }

                            // The last item has to be the CRC text appended above.
                            if (binaryReader.ReadString() != hash) flag = true;

                            if (flag)
                                MessageBox.Show(this, "An error was detected in the export process.");
                            else
                                MessageBox.Show(this, "The configuration has been correctly exported.");
                        }
                        catch (EndOfStreamException exception)
                        {
                            MessageBox.Show(this, string.Format("The export process detected an error in writing data: {0}.", exception.GetType().Name), "Export Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }
                }
                catch (IOException ex)
                {
                    // Any IOException from creating, reading or appending the file lands here;
                    // when it happens before the read-back, no comparison is made.
                    MessageBox.Show(this, "The export process generated an exception." + ex.Message, "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }
    }
}
