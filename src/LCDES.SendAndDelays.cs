/*
 * A WinForms form sends probe configuration to an FLD board and validates the on-screen display
 * settings that go into it. SendToFLD fills SSIDs and default spec names, checks the probe IDs,
 * and rebuilds the Elements list according to FLD_MODE. It then hands probe 0 to LoadDataToFLD,
 * which frames one probe's data with a CRC32 and writes it through SendObj_OnSerial, restarting
 * aTimer each time. Failures and timeouts go through the static StopFLDCommunication, which clears
 * tryTrasmission and stops the shared aTimer. The remaining handlers edit Elements[0] from the
 * controls and copy each delay value to every other element, so all probes carry the same display
 * timing.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using ManagedNativeWifi;

namespace LORNEFEN
{
    public partial class LCDES : Form
    {       
		
        //
        // Method to send a string containing all data to be sendet to the FLD.
        // It also sends a checksum and structural specifiers to the FLD.
        //
        private void SendToFLD()
        {
            //---
            SyncUIDataToModel();
            //---
            
            // gestione scritte wifi
            if ((_currentVerNum >= 7.0f || _isSeries7Device) && textBoxWifiSSID.Text.Length == 13)

            {
                // The typed SSID is used only when it is exactly 13 characters on firmware 7.0 or
                // later, or on a series-7 device. For example, firmware 7.2 with a 10-character
                // SSID skips this branch and also the next one, which needs firmware below 7.0, so
                // it falls through to masterProbeSSID.
                for (int i = 0; i < Elements.Count; i++)
                {
                    if (Elements[i] != null) { Elements[i].SSID = textBoxWifiSSID.Text; }
                }
            }
            else if (_currentVerNum < 7.0f && !_isSeries7Device && !string.IsNullOrEmpty(textBoxWifiSSID.Text))
            {
                // On older, non-series-7 firmware any non-empty SSID is accepted, whatever its
                // length.
                for (int i = 0; i < Elements.Count; i++)
                {
                    if (Elements[i] != null) { Elements[i].SSID = textBoxWifiSSID.Text; }
                }
            }
            else if (!string.IsNullOrEmpty(masterProbeSSID))
            {
                // This is the fallback when neither typed-SSID rule applies. Null elements are
                // skipped here, as in the two branches above.
                for (int i = 0; i < Elements.Count; i++)
                {
                    if (Elements[i] != null) { Elements[i].SSID = masterProbeSSID; }
                }
                // The fallback SSID is written back to the text box, so the form shows the value
                // that will be sent.
                textBoxWifiSSID.Text = masterProbeSSID;
            }
            // fine gestione scritte wifi


            // controlla se hectron id sono unici
            if (!VerifyUniqueHectronIDs())
            {
                // Duplicate IDs stop the send before the spec names, update flags or element list
                // are touched. The SSIDs set above stay in place.
                MessageBox.Show(this,
                    "Duplicate Probe ID detected. Correct IDs before sending the configuration to the FLD.",
                    "ID Validation Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                // Returning here leaves the interface usable, because the busy state and the
                // progress bar have not been set yet.
                return;
            }
            // fine controllo hectron id


            // blocco degli spec name prima di trasmettere i dati

            for (int i = 0; i < Elements.Count; i++)
            {
                // Any blank spec name gets a one-based default, so the element at index 2 becomes
                // "Probe3". Names that are already filled in are kept.
                if (string.IsNullOrWhiteSpace(Elements[i].HectronSpecName))
                {
                    Elements[i].HectronSpecName = "Probe" + (i + 1).ToString();
                }
            }

            //FINE


            DialogResult res;

            // ===============================================================================================
            // === AUTO-SYNC WIFI FIRMWARE >= 7.0 (SILENZIOSO) ===
            // ===============================================================================================
            if (Elements[0].FLD_MODE == 0)
            {
                // Only Elements[0] gets the three update flags here. In modes 1 and 2 the switch
                // below rebuilds the list and sets the flags on every element itself.
                if (_currentVerNum >= 7.0)
                {
                    // Imposta il flag UPDATE per forzare l'invio anche se i valori non sono cambiati
                    Elements[0].DISPLAY_Update = true;
                    Elements[0].WIFI_Update = true;
                    Elements[0].MODBUS_Update = true;
                    
                    // Debug console solo per sviluppatori
                    Console.WriteLine("Firmware >= 7.0: Auto-sync abilitato senza avvisi.");
                }
            }
            // ===============================================================================================

            GUI_Hide_Tab();
            // The probe selector is cleared because in modes 1 and 2 the element list is about to
            // be replaced.
            CBoxProbeSelect.Text = "";
            // FLD_MODE is read from Elements[0] before any rebuild. Modes 1 and 2 replace the list
            // with five fresh elements, while modes 0 and 3 to 5 keep the existing elements.
            switch (Elements[0].FLD_MODE)
            {
                case 0:

                // This counts probes that have a serial number but no characterization table. The
                // count only decides between the singular and plural message wording.
                short missingTableCount = 0;

                // The list starts with one space, so Length > 1 means at least one probe was
                // added. Probes at index 1 and 3 give " 2, 4, "; missingTableCount is then 2, which
                // picks the plural message.
                string probeErrorsDisplay = " ";

                // A probe counts as configured when ProbeSN is non-zero. Among those, a
                // maxTankVolume of 0 is treated as a missing lookup table.
                for (int i = 0; i < Elements.Count; i++)
                    {
                        if (Elements[i].ProbeSN != 0)
                        {
                            if (Elements[i].maxTankVolume == 0)
                            {
                                probeErrorsDisplay = probeErrorsDisplay + (i + 1).ToString();
                                probeErrorsDisplay = probeErrorsDisplay + ", ";
                                missingTableCount++;
                            }
                        }
                    }

                    // Length greater than 1 means at least one probe number was appended to the
                    // leading space.
                    if (probeErrorsDisplay.Length > 1)
                    {
                        if (missingTableCount == 1)
                        {
                            res=MessageBox.Show(this, "The probe lookup table" + probeErrorsDisplay + "is not loaded:\nDo you want to load the characterization table and stop the upload process?", "Attention Possible Loss of Data", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        }
                        else
                        {
                            res = MessageBox.Show(this, "The probe lookup tables" + probeErrorsDisplay + "are not loaded:\nDo you want to load the characterization table and stop the upload process?", "Attention Possible Loss of Data", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        }
                        // Yes stops the upload so the user can load the table. No carries on and
                        // sends the probes as they are.
                        if (res == DialogResult.Yes)
                        {
                            return;
                        }
                    }
                    break;
                case 1:
                    // The VISY baud-rate update runs before Elements[0] is captured. Any change it
                    // makes to element 0 is therefore copied into the rebuilt list.
                    InvocareAggiornamentoBaudRateVisy();
                    
                    //VISY
                    MIVORIAVariable tempElement = Elements[0];
                    // tempElement still holds the old element 0 after Clear. Each new element
                    // starts as a fresh MIVORIAVariable and gets only the fields copied below; all
                    // other per-probe data is dropped.
                    Elements.Clear();
                    // The count of five matches numberofprobe and the progress-bar Maximum used
                    // later in the send.
                    for (int i = 0; i < 5; i++)
                    {
                        Elements.Add(new MIVORIAVariable());
                    }
                    for (int i = 0; i < Elements.Count; i++)
                    {
                        // Mode 1 copies VisyProbeSelection and the VISY ID but not ID_MODBUS or
                        // the Modbus map, and it does not set MODBUS_Update.
                        Elements[i].DisplayViewConfig = tempElement.DisplayViewConfig;
                        Elements[i].DelayPage4_VisyModbusHectronic = tempElement.DelayPage4_VisyModbusHectronic;
                        Elements[i].BAUDRATE_MODBUS_NUM = tempElement.BAUDRATE_MODBUS_NUM;
                        Elements[i].BAUDRATE_MODBUS = tempElement.BAUDRATE_MODBUS;
                        
                        // FLD_MODE is copied into every new element, so the rebuilt list keeps
                        // reporting mode 1.
                        Elements[i].FLD_MODE = tempElement.FLD_MODE;
                        Elements[i].SSID = tempElement.SSID;
                        Elements[i].WIFI_State = tempElement.WIFI_State;

                        Elements[i].DISPLAY_Update = true;
                        Elements[i].WIFI_Update = true;

                        Elements[i].VisyProbeSelection = tempElement.VisyProbeSelection;
                        // ID_PROGRAM is copied only in mode 1; the Modbus branch below does not
                        // copy it.
                        Elements[i].ID_PROGRAM = tempElement.ID_PROGRAM;
                    }
                    break;
                case 2:
                    //MODBUS
                    tempElement = Elements[0];
                    // Like mode 1, this rebuild keeps only the fields copied below from the old
                    // element 0 and resets everything else to a fresh MIVORIAVariable.
                    Elements.Clear();
                    for (int i = 0; i < 5; i++)
                    {
                        Elements.Add(new MIVORIAVariable());
                    }
                    for (int i = 0; i < Elements.Count; i++)
                    {
                        // Mode 2 copies the Modbus ID, baud rate and both data maps. It does not
                        // copy VisyProbeSelection or ID_PROGRAM.
                        Elements[i].ID_MODBUS = tempElement.ID_MODBUS;
                        Elements[i].BAUDRATE_MODBUS_NUM = tempElement.BAUDRATE_MODBUS_NUM;
                        Elements[i].BAUDRATE_MODBUS = tempElement.BAUDRATE_MODBUS;
                        Elements[i].DisplayViewConfig = tempElement.DisplayViewConfig;
                        Elements[i].DelayPage4_VisyModbusHectronic = tempElement.DelayPage4_VisyModbusHectronic;
                        Elements[i].Modbus_DataMap_Grp1 = tempElement.Modbus_DataMap_Grp1;
                        Elements[i].Modbus_TypeMap_Grp1 = tempElement.Modbus_TypeMap_Grp1;
                        Elements[i].FLD_MODE = tempElement.FLD_MODE;

                        // MODBUS_Update is set on every element here. In mode 0 only element 0
                        // gets it, and only on firmware 7.0 or later.
                        Elements[i].MODBUS_Update = true;


                        Elements[i].WIFI_State = tempElement.WIFI_State;

                        Elements[i].DISPLAY_Update = true;
                        Elements[i].WIFI_Update = true;


                        

                        Elements[i].SSID = tempElement.SSID;
                       


                    }
                    break;
                // Modes 3 to 5 leave the element list unchanged and go straight to the send.
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
            }

            // The reset button is disabled and the interface is marked busy before the first frame
            // goes out. Nothing in this method turns them back on.
            toolStripResetBtn.Enabled = false;
            SetInterfaceBusy(true);
            // ID_PROBE marks the probe being sent. Only probe 0 is sent from this method.
            ID_PROBE = 0;

            short numberofprobe = 5;

            // ID_PROBE is zero-based, so the label reads "1 of 5" for the first probe.
            toolStripStatusLabelInfo.Text = "Loading Probe Configuration : " + (ID_PROBE + 1).ToString() + " of " + numberofprobe.ToString();
            toolStripStatusLabelInfo.Visible = true;
            toolStripSendDataProgressBar.Visible = true;

            //Nuova aggiunta per la gestione Progress BAR
            toolStripSendDataProgressBar.Minimum = 0;
            toolStripSendDataProgressBar.Maximum = 100;
            toolStripSendDataProgressBar.Value = 0;

            // False keeps LoadDataToFLD from resetting the bar that was just set up for the first
            // frame.
            LoadDataToFLD(ID_PROBE, false);

        }
        //
        //Method to place the attached button in the send to FLD mode.
        //
        private void LoadConfigurationDataToArduino(object sender, EventArgs e)
        {
            // The open-connection command goes out first, and the 500 ms pause gives the board
            // time before the configuration frames follow. The return value of this send is not
            // checked.
            SendObj_OnSerial(open_FLD_PC_Connection);
            Thread.Sleep(500);
            // SendToFLD can still stop before sending anything, for example on duplicate IDs,
            // after the open command has already gone out.
            SendToFLD();
        }       
	
        //
	    // Method to load data to the FLD.
	    //
        private void LoadDataToFLD(short probeID, bool progressBarEN = true)
        {
            // Struttura del comando: "$$>;" + CRC32 + "[?-" + dati + "-?]"

            aTimer.Stop();
            // Stopping and then starting aTimer restarts its interval, so each frame gets a full
            // timeout window. This happens even when the index check below returns without
            // sending.
            aTimer.Start();

            // CONTROLLO AGGIUNTO PER CORREGGERE L'ARRAY INDEX OUT OF BOUNDS
            if (probeID >= Elements.Count)
            {
                // An index past the end of the list ends the call quietly: nothing is sent and
                // nothing is reported.
                return;
            }
            
            string tempData;
	        // A probe with a spec ID but no serial number is still sent in full. A probe with
	        // neither gets the short EMPTY record, unless it is probe 0, which always falls to the
	        // full form in the else branch.
	        if ((Elements[probeID].HectronSpecID != 0) && (Elements[probeID].ProbeSN == 0))
            {
                tempData = Elements[probeID].ToString(probeID);
            }
            else if ((Elements[probeID].ProbeSN == 0) && (probeID > 0))
            {
                // For example, probe 3 with ProbeSN 0 and HectronSpecID 0 sends the payload
                // "3;EMPTY;".
                tempData = probeID.ToString() + ";EMPTY;";
            }
            else
            {
                tempData = Elements[probeID].ToString(probeID);
            }

            // The CRC32 covers only tempData, not the "$$>;" header or the "[?-" and "-?]"
            // markers. It is computed by the element's CalculateCrc32.
            string dataToSend = "$$" + ">;" + Elements[probeID].CalculateCrc32(tempData) + "[?-" + tempData + "-?]";
            Console.WriteLine(dataToSend);

            // When enabled, the bar runs 0 to 5 with the zero-based probe index as its value, so
            // probe 0 shows an empty bar.
            if (progressBarEN)
            {
                toolStripStatusLabelInfo.Visible = true;
                toolStripSendDataProgressBar.Visible = true;

                toolStripSendDataProgressBar.Minimum = 0;
                toolStripSendDataProgressBar.Maximum = 5;
                toolStripSendDataProgressBar.Value = probeID;
                toolStripSendDataProgressBar.Step = 1;
                
                // Forza l'aggiornamento del form per visualizzare la barra
                statusStrip1.Update();
            }


            try
            {
                // A false return from SendObj_OnSerial is a soft failure. It stops the timer and
                // shows an error but does not call HandleCommunicationLoss.
                if (!SendObj_OnSerial(dataToSend))
                {
                    // The timer is stopped before the modal message box opens.
                    StopFLDCommunication();
                    MessageBox.Show(this, "It's impossible transmit data to the FLD board. The transmission is interrupted.", "Serial Comunication error.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    
                    Thread.Sleep(1000);
                    toolStripSendDataProgressBar.Visible = false;
                    toolStripStatusLabelInfo.Visible = false;
                }
            }
            catch
            {
                // An exception counts as a lost connection. It gets the same timer stop as a soft
                // failure, plus HandleCommunicationLoss.
                StopFLDCommunication();

                // HandleCommunicationLoss is called here, before the message box appears.
                HandleCommunicationLoss();

                MessageBox.Show(this, "Communication with FLD board was lost. The transmission is interrupted.", "Serial Comunication error.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Thread.Sleep(1000);

                toolStripSendDataProgressBar.Visible = false;
                toolStripStatusLabelInfo.Visible = false;

            }
            // This one-second pause runs after every call that reaches the send, success or
            // failure, and it blocks the UI thread.
            Thread.Sleep(1000);
        }
              

        //
       //TIMER.
       //
        private static void OnTimedEvent(LCDES form)
        {

            // The flag keeps repeated timer ticks from stacking warning dialogs. It is set before
            // the modal box opens, so a tick that arrives while the box is showing returns at
            // once. Nothing in this method clears the flag.
            if (form._alreadyShownError)
                return;

             // Imposta il flag prima di bloccare l'utente
            form._alreadyShownError = true;

            // Communication is stopped before the user is told, so the timer does not fire again
            // while the dialog is open.
            StopFLDCommunication();

            MessageBox.Show("The transmission process encountered a timeout and the operation may have been interrupted.\n\nPlease verify the connection status.", 
                            "Serial Communication Warning", 
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Warning);
            form._alreadyShownError = true;

        }

        /// <summary>
        /// Ferma la comunicazione con la scheda FLD e la trasmissione dati.
        /// </summary>
        private static void StopFLDCommunication()
        {
            // 1. Resetta la variabile globale

            tryTrasmission = 0; 

            // 2. Ferma il timer se esiste
            if (aTimer != null)
            {
                // aTimer and tryTrasmission are static, which lets this static method and the
                // static OnTimedEvent reach them without a form instance.
                aTimer.Enabled = false;
                aTimer.Stop();
            }            
        }

        //
        // Method to search the serial comunication peripheral.
        //
        private void SearchSerialComunicationPeripheral(object sender, EventArgs e)
        {
            // The list is rebuilt from scratch on each scan. COM ports are added first, then Wi-Fi
            // networks.
            cboPorts.Items.Clear();

            // 1. SCAN COM PORTS (Hardware seriale)
            try
            {
                // GetPortNames returns names only and opens no port. Sorting puts them in
                // alphabetical order, so "COM10" comes before "COM3".
                string[] ports = SerialPort.GetPortNames();
                
                if (ports != null && ports.Length > 0)
                {
                    Array.Sort(ports);
                    foreach (string port in ports)
                    {
                        // Contains stops the same name from being listed twice.
                        if (!cboPorts.Items.Contains(port))
                        {
                            cboPorts.Items.Add(port);
                        }
                    }
                }
            }
            catch
            {
                // Ignora errori di accesso alle porte seriali (es. porta bloccata da un'altra utility)
            }

            // 2. SCAN WIFI NETWORKS (FLD Boards)
            try
            {
                // If the Wi-Fi scan fails, the COM ports already added stay in the list.
                IEnumerable<AvailableNetworkPack> wifiNetworks = ManagedNativeWifi.NativeWifi.EnumerateAvailableNetworks();

                foreach (AvailableNetworkPack network in wifiNetworks)
                {
                    string ssidStr = network.Ssid.ToString(); 
                    
                    // Only SSIDs that start with "FLD-", in any letter case, are listed. For
                    // example, "fld-0042" is accepted and "MyRouter" is skipped.
                    if (!string.IsNullOrEmpty(ssidStr) && ssidStr.StartsWith("FLD-", StringComparison.OrdinalIgnoreCase))
                    {
                        if (!cboPorts.Items.Contains(ssidStr))
                        {
                            cboPorts.Items.Add(ssidStr);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Loggare l'errore (es. Driver WiFi assente o Location Services disabilitati su Windows 10/11)
                Console.WriteLine("WiFi Scan Error: " + ex.Message);
                
                // Notifica non invasiva
                toolStripStatusLabelInfo.Text = "WiFi Scan unavailable: Check dependencies.";
            }
        }

        /// <summary>
        /// Closing is cancelled when SaveProgrammingTestLog returns false. Otherwise the close
        /// command is sent and Environment.Exit ends the whole process with code 1, without waiting
        /// for the send result.
        /// </summary>
        private void CloseWindow(object sender, EventArgs e)
        {

            // Prova a salvare tutti i parametri di configurazione e i log
            bool approved = SaveProgrammingTestLog();
            // Se l'utente ha annullato, non chiudere
            if (!approved)
                return;

            // Invia il comando di chiusura connessione alla scheda FLD
            SendObj_OnSerial(close_FLD_PC_Connection);
            // Chiusura del programma
            Environment.Exit(1);
            
        }

        //
        // Method to call export function.
        //
        private void ExportConfigurationData(object sender, EventArgs e)
        {
            // Forwards to ExportFormData.
            ExportFormData();
        }

        //
        //Method to call import function.
        //
        private void ImportConfigurationData(object sender, EventArgs e)
        {
               // Forwards to ImportFormData.
               ImportFormData();
        }

        //
        // Method to change visualization configuration.
        //
        private void radioButtonUEBaseVISY_CheckedChanged(object sender, EventArgs e)
        {
            // DisplayViewConfig packs two settings. The high nibble holds the base view (0x10 or
            // 0x20) and the low nibble holds the compensation mode set by
            // VolumeCompensation_CheckedChanged.
            short val = Elements[0].DisplayViewConfig;
            // Masking with 0x0f keeps the compensation bits. For example, 0x24 with the VISY radio
            // checked becomes 0x04 and then 0x14.
            val &= (0x0f);

            if (radioButtonUEBaseVISY.Checked)
            {
                val |= (0x10);
            }
            else
            {
                // Any unchecked state of the VISY radio selects 0x20, including the moment it is
                // unchecked while another radio is being checked.
                val |= (0x20);
            }
            Elements[0].DisplayViewConfig = val;
                                    
        }

        //
        // Method to change visualization configuration.
        //
        private void radioButtonViewProduct_CheckedChanged(object sender, EventArgs e)
        {
            // Only the checked transition writes 0. Unchecking leaves ViewProdUllageMode for
            // whichever handler sets the other mode.
            if(radioButtonViewProduct.Checked)
            {
                Elements[0].ViewProdUllageMode = 0;
            }
        }

        //
        // Method to change visualization configuration.
        //
        private void VolumeCompensation_CheckedChanged(object sender, EventArgs e)
        {
            // Masking with 0xf0 keeps the base-view nibble set by
            // radioButtonUEBaseVISY_CheckedChanged.
            short val = Elements[0].DisplayViewConfig;
            val &= (0xf0);

            // The low nibble is 4 for temperature plus slope, 2 for temperature only, 3 for slope
            // only and 1 for neither. For example, 0x10 with only temperature checked becomes
            // 0x12.
            if (checkBoxVolumeSetTemperature.Checked && checkBoxVolumeSetSlope.Checked)
            {
                val |= 0x04;
            }
            else if (checkBoxVolumeSetTemperature.Checked && !checkBoxVolumeSetSlope.Checked)
            {
                val |= 0x02;
            }
            else if (!checkBoxVolumeSetTemperature.Checked && checkBoxVolumeSetSlope.Checked)
            {
                val |= 0x03;
            }
            else
            {
                val |= 0x01;
            }
            Elements[0].DisplayViewConfig = val;

            // The compensation bits are already stored before the connection check. An unchecked
            // slope box does nothing further.
            if (checkBoxVolumeSetSlope.Checked)
            {
                // Either a serial port that is open or a connected Wi-Fi client counts as a link.
                bool isSerial = (ComPort != null && ComPort.IsOpen);
                bool isWifi = (isWifiMode && wifiClient != null && wifiClient.Connected);
                if (!isSerial && !isWifi)
                {
                    MessageBox.Show(this, "Connection Required: Please connect via Serial Cable or Wi-Fi to calibrate the inclinometer.", "Slope calibration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Without a link the box is unchecked again, so slope compensation cannot stay
                    // selected while disconnected.
                    checkBoxVolumeSetSlope.Checked = false;
                }
                else if (!READ_STATE)
                {
                    // The tilt setup only opens when no read is in progress and MEMS_OK is false.
                    // If MEMS_OK is already true, checking the box just sets the bits.
                    if (!MEMS_OK)
                    {
                        // The timer and transmission state are stopped before the tilt form takes
                        // over the link.
                        StopFLDCommunication();  // Ferma la comunicazione seriale ed il timer

                        tiltForm = new SetupTilt(this);
                        tiltForm.FormClosed += new FormClosedEventHandler(TiltFormClose);
                        // The child form is subscribed to OnSendMessage so this form can pass
                        // messages on to it. TiltFormClose handles its closing.
                        OnSendMessage += new SendMessageToChildForm(tiltForm.MessageReceived);
                        tiltForm.Show();
                        // The main form is hidden, not closed, so its state survives while the
                        // tilt setup runs.
                        this.Hide();
                    }
                }
            }
        }

        private void KeyDown_VISYDelay(object sender, KeyEventArgs e)
        {
            // Validation runs only when Return is pressed. While typing, TextChanged_VISYDelay has
            // already written the raw value to every element.
            if (e.KeyCode == Keys.Return)
            {
                ValidaEApplicaVISYDelay();
                e.SuppressKeyPress = true; // Blocca il "ding" di Windows
            }
        }

        /// <summary>
        /// This reads the value that TextChanged_VISYDelay stored in Elements[0] rather than
        /// re-parsing the text box.
        /// </summary>
        private void ValidaEApplicaVISYDelay()
        {
            short newVal = Elements[0].DelayPage4_VisyModbusHectronic;

            // Se è fuori dal range 1000-10000 e non è 0, costringiamo a 1000
            if (newVal != 0 && (newVal < 1000 || newVal > 10000))
            {
                // Zero is allowed and hides the page. Any other value outside 1000–10000 is forced
                // to 1000, so an entry of 500 becomes 1000 on every element.
                MessageBox.Show(this, "The display time must be between 1000 msec and 10000 msec.\nValues below 1000ms are blocked to ensure reliable VISY communication.\n\nEnter 0 msec if you wish to hide the page.", "Display Setting Info", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                
                short forcedVal = 1000;
                
                // ARRAY PROPAGATION: Applica il valore forzato a tutte le celle presenti in memoria
                for (int i = 0; i < Elements.Count; i++)
                {
                    if (Elements[i] != null) Elements[i].DelayPage4_VisyModbusHectronic = forcedVal;
                }
                
                // The text box is updated so the display matches the forced value.
                textBoxVISYDisplayTime.Text = forcedVal.ToString();
            }
            else if (newVal == 0)
            {
                // Zero is accepted as it is. The message only tells the user the page will be
                // hidden.
                MessageBox.Show(this, "A Display time of 0 msec will not show the page.", "Display Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /* INIZIO - 4 up/down modbus  */
        private void KeyDown_MODBUSDelay(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Return triggers ValidateAndApplyModbusDelay, the Modbus counterpart of the VISY
                // check, and the key press is suppressed.
                ValidateAndApplyModbusDelay();
                
                // Blocco del "ding" di Windows
                e.SuppressKeyPress = true; 
            }
        }
        /* FINE - 4 up/down modbus  */

        // 1. Per "Level"
        private void KeyDown_LevelDelay(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Only Elements[0] is checked. Values from 1000 to 10000 pass with no message. The
                // TextChanged handler writes 10001 for text it cannot parse, so that case always
                // lands here.
                if (Elements[0].DelayPage0_Summary < 1000 || Elements[0].DelayPage0_Summary > 10000)
                {
                    if (Elements[0].DelayPage0_Summary != 0)
                    {
                        MessageBox.Show(this, "The edit value must be in the range of 1000 msec and 10000 msec to display the page. If you don't wish to display the page, enter the value 0 msec.", "Display Setting Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // The replacement value is parsed from the textBoxLCDDelay string, with
                        // 1000 used when it does not parse. For example, typing "abc" gives 10001
                        // and then 1000 when the string does not parse.
                        short tempVal = 0;
                        bool isNum = short.TryParse(textBoxLCDDelay, out tempVal);
                        if (!isNum) { tempVal = 1000; }
                        // The element and the text box are updated first, then the value is copied
                        // to every other element, which keeps all elements in step.
                        Elements[0].DelayPage0_Summary = tempVal;
                        textBox_LevelDelay.Text = Convert.ToString(Elements[0].DelayPage0_Summary);
                        // AGGIORNAMENTO ARRAY
                        for (int i = 1; i < Elements.Count; i++) { Elements[i].DelayPage0_Summary = Elements[0].DelayPage0_Summary; }
                    }
                    else
                    {
                        // Zero is kept and hides the page. Only an information message is shown.
                        MessageBox.Show(this, "A Display time of 0msec will not show the page.", "Display Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }

        // 2. Per "Volume"
        private void textBox_VolumeDelay_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Same rule as the Level handler: a non-zero value outside 1000–10000 is replaced
                // from textBoxLCDDelay, or by 1000, and then copied to every element.
                if (Elements[0].DelayPage1_Complete < 1000 || Elements[0].DelayPage1_Complete > 10000)
                {
                    if (Elements[0].DelayPage1_Complete != 0)
                    {
                        MessageBox.Show(this, "The edit value must be in the range of 1000 msec and 10000 msec to display the page. If you don't wish to display the page, enter the value 0 msec.", "Display Setting Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        short tempVal = 0;
                        bool isNum = short.TryParse(textBoxLCDDelay, out tempVal);
                        if (!isNum) { tempVal = 1000; }
                        Elements[0].DelayPage1_Complete = tempVal;
                        textBox_VolumeDelay.Text = Convert.ToString(Elements[0].DelayPage1_Complete);
                        // AGGIORNAMENTO ARRAY
                        for (int i = 1; i < Elements.Count; i++) { Elements[i].DelayPage1_Complete = Elements[0].DelayPage1_Complete; }
                    }
                    else
                    {
                        MessageBox.Show(this, "A Display time of 0msec will not show the page.", "Display Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }

        // 3. Per "Temperature"
        private void textBox_TemperatureDelay_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Same rule as the Level handler, applied to DelayPage2_All_Tank.
                if (Elements[0].DelayPage2_All_Tank < 1000 || Elements[0].DelayPage2_All_Tank > 10000)
                {
                    if (Elements[0].DelayPage2_All_Tank != 0)
                    {
                        MessageBox.Show(this, "The edit value must be in the range of 1000 msec and 10000 msec to display the page. If you don't wish to display the page, enter the value 0 msec.", "Display Setting Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        short tempVal = 0;
                        bool isNum = short.TryParse(textBoxLCDDelay, out tempVal);
                        if (!isNum) { tempVal = 1000; }
                        Elements[0].DelayPage2_All_Tank = tempVal;
                        textBox_TemperatureDelay.Text = Convert.ToString(Elements[0].DelayPage2_All_Tank);
                        // AGGIORNAMENTO ARRAY
                        for (int i = 1; i < Elements.Count; i++) { Elements[i].DelayPage2_All_Tank = Elements[0].DelayPage2_All_Tank; }
                    }
                    else
                    {
                        MessageBox.Show(this, "A Display time of 0msec will not show the page.", "Display Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }

        // 4. Per "Allarm"
        private void textBox_AllarmDelay_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Same rule as the Level handler, applied to DelayPage3_Alarm.
                if (Elements[0].DelayPage3_Alarm < 1000 || Elements[0].DelayPage3_Alarm > 10000)
                {
                    if (Elements[0].DelayPage3_Alarm != 0)
                    {
                        MessageBox.Show(this, "The edit value must be in the range of 1000 msec and 10000 msec to display the page. If you don't wish to display the page, enter the value 0 msec.", "Display Setting Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        short tempVal = 0;
                        bool isNum = short.TryParse(textBoxLCDDelay, out tempVal);
                        if (!isNum) { tempVal = 1000; }
                        Elements[0].DelayPage3_Alarm = tempVal;
                        textBox_AllarmDelay.Text = Convert.ToString(Elements[0].DelayPage3_Alarm);
                        // AGGIORNAMENTO ARRAY
                        for (int i = 1; i < Elements.Count; i++) { Elements[i].DelayPage3_Alarm = Elements[0].DelayPage3_Alarm; }
                    }
                    else
                    {
                        MessageBox.Show(this, "A Display time of 0msec will not show the page.", "Display Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }

        //
        // Method to change VISY delay.
        //
        private void TextChanged_VISYDelay(object sender, EventArgs e)
        {
            string currentText = textBoxVISYDisplayTime.Text;

            // 1. Se l'utente ha digitato punti, segni o virgole, togliamo tutto ciò che non è una cifra
            if (currentText.Contains(".") || currentText.Contains("-") || currentText.Contains(","))
            {
                // Every non-digit is stripped, not just the character that triggered this. For
                // example, "1.500" becomes "1500" and "-20" becomes "20".
                textBoxVISYDisplayTime.Text = Regex.Replace(currentText, "[^\\d]", "");
                textBoxVISYDisplayTime.SelectionStart = textBoxVISYDisplayTime.Text.Length;
                // This pass writes nothing to Elements. The digits left in the box are only stored
                // once the handler runs on the new text.
                return; // Aspettiamo il prossimo evento di testo per validare il numero
            }

            // 2. Controllo se la stringa è vuota (es: l'utente ha cancellato tutto)
            if (string.IsNullOrEmpty(currentText)) return;

            // 3. Validazione rigorosa: usiamo short.TryParse
            if (short.TryParse(currentText, out short tempVal))
            {
                // 10000 è il limite massimo ammesso
                if (tempVal > 10000)
                {
                    // Values from 10001 up to the short limit of 32767 are clamped to 10000.
                    // Values from 0 to 10000 pass as they are, and the range check waits until
                    // Return.
                    tempVal = 10000;
                    // Ri-assegniamo il valore corretto alla casella di testo
                    textBoxVISYDisplayTime.Text = "10000";
                    textBoxVISYDisplayTime.SelectionStart = textBoxVISYDisplayTime.Text.Length;
                }

                // Aggiorniamo il modello dati SOLO se l'input è valido
                for (int i = 0; i < Elements.Count; i++)
                {
                    // Each non-null element gets the same value, unlike the four page handlers,
                    // which write element 0 first and then copy from it.
                    if (Elements[i] != null) Elements[i].DelayPage4_VisyModbusHectronic = tempVal;
                }
            }
            else 
            {
                // Se fallisce la conversione, ripristiniamo il valore di default
                textBoxVISYDisplayTime.Text = textBoxLCDDelay; 
                // A parse failure, such as "40000", which overflows short, or text with letters
                // like "12a", replaces the box with the textBoxLCDDelay string. Elements keep
                // their previous value.
                textBoxVISYDisplayTime.SelectionStart = textBoxVISYDisplayTime.Text.Length;
            }
        }

        /* INIZIO - 4 up/down modbus  */
        private void TextChanged_MODBUSDelay(object sender, EventArgs e)
        {
            // Mantieni SOLO le cifre nella text box del modbus, altrimenti cancellale
            string digitsOnly = new string(textBoxMODBUSDisplayTime.Text.Where(char.IsDigit).ToArray());
            // This handler only filters the text and writes nothing to Elements. Storing the value
            // is left to ValidateAndApplyModbusDelay on Return.
            if (textBoxMODBUSDisplayTime.Text != digitsOnly)
            {
                int pos = textBoxMODBUSDisplayTime.SelectionStart;
                // The caret is moved back one place, which assumes a single character was removed.
                // For example, "12a3" with the caret at 3 becomes "123" with the caret at 2.
                textBoxMODBUSDisplayTime.Text = digitsOnly;
                // ripristina il cursore entro i limiti nuovi
                textBoxMODBUSDisplayTime.SelectionStart = Math.Max(0, pos - 1);
            }
        }
        /* FINE - 4 up/down modbus  */

        // 1. Per "Level"
        private void TextChanged_LevelDelay(object sender, EventArgs e)
        {
            string numStr = "";
            try
            {
                numStr = textBox_LevelDelay.Text; // Registro il testo in caso di errori
                // Only the last character is removed, since the offending character is taken to be
                // the one just typed. For example, "150." becomes "150".
                if (numStr.Contains(".") || numStr.Contains("-") || numStr.Contains(","))
                {
                    textBox_LevelDelay.Text = numStr.Remove(numStr.Length - 1);
                    textBox_LevelDelay.Focus();
                    textBox_LevelDelay.Select(textBox_LevelDelay.Text.Length, 0);
                    numStr = textBox_LevelDelay.Text;
                }
                // The value is stored whether or not it is in range. The 1000–10000 check happens
                // only on Return in KeyDown_LevelDelay.
                Int16 tempVal = 0;
                bool retVal = Int16.TryParse(numStr, out tempVal);
                if (retVal == false) 
                { 
                    // Text that cannot be parsed, including an empty box or values above 32767, is
                    // stored as 10001. That value is out of range on purpose, so the Return check
                    // replaces it. Clearing the box therefore shows "10001".
                    tempVal = 10001;
                    textBox_LevelDelay.Text = Convert.ToString(tempVal);
                }
                // Every element gets the Level delay from Elements[0], which keeps all probes on
                // the same page timing.
                Elements[0].DelayPage0_Summary = tempVal; // Inserimento in array base
                // ARRAY PROPAGATION: Applica a tutti gli altri Level
                for (int i = 1; i < Elements.Count; i++) { Elements[i].DelayPage0_Summary = Elements[0].DelayPage0_Summary; }
                
            }
            catch (FormatException) // Catturo solo questo tipo di eccezione
            {
                // A lone "-" does not trigger the prompt, so typing a leading sign produces no
                // dialog.
                if (numStr.Length > 1 || (numStr.Length == 1 && numStr[0].ToString() != "-"))
                {
                    // Cancel restores the value from textBoxLCDDelay, or 1000, on every element.
                    // Retry removes the last character and puts the caret back at the end.
                    DialogResult answer = MessageBox.Show(this, "The entered char is not a number.", "Not a number", MessageBoxButtons.RetryCancel);
                    if (answer == DialogResult.Cancel || answer == DialogResult.No)
                    {
                        short defaultDelay = 0;
                        bool retVal = short.TryParse(textBoxLCDDelay, out defaultDelay);
                        if (retVal == false) { defaultDelay = 1000; }
                        Elements[0].DelayPage0_Summary = defaultDelay;
                        textBox_LevelDelay.Text = Convert.ToString(Elements[0].DelayPage0_Summary);
                        // AGGIORNAMENTO ARRAY
                        for (int i = 1; i < Elements.Count; i++) { Elements[i].DelayPage0_Summary = Elements[0].DelayPage0_Summary; }
                    }
                    else if (answer == DialogResult.Retry)
                    {
                        textBox_LevelDelay.Text = numStr.Remove(numStr.Length - 1);
                        textBox_LevelDelay.Focus();
                        textBox_LevelDelay.Select(textBox_LevelDelay.Text.Length, 0);
                    }
                }
            }
        }

        // 2. Per "Volume"
        private void textBox_VolumeDelay_TextChanged(object sender, EventArgs e)
        {
            string numStr = "";
            try
            {
                numStr = textBox_VolumeDelay.Text; // Registro il testo in caso di errori
                // Same filtering as the Level handler: the last character is removed when the text
                // contains '.', '-' or ','.
                if (numStr.Contains(".") || numStr.Contains("-") || numStr.Contains(","))
                {
                    textBox_VolumeDelay.Text = numStr.Remove(numStr.Length - 1);
                    textBox_VolumeDelay.Focus();
                    textBox_VolumeDelay.Select(textBox_VolumeDelay.Text.Length, 0);
                    numStr = textBox_VolumeDelay.Text;
                }
                Int16 tempVal = 0;
                bool retVal = Int16.TryParse(numStr, out tempVal);
                if (retVal == false) 
                { 
                    // Unparseable text is stored as 10001, so the Return check in
                    // textBox_VolumeDelay_KeyDown replaces it.
                    tempVal = 10001;
                    textBox_VolumeDelay.Text = Convert.ToString(tempVal);
                }
                Elements[0].DelayPage1_Complete = tempVal;
                // ARRAY PROPAGATION: Applica a tutti gli altri Volume
                for (int i = 1; i < Elements.Count; i++) { Elements[i].DelayPage1_Complete = Elements[0].DelayPage1_Complete; }
                
            }
            catch (FormatException) // Catturo solo questo tipo di eccezione
            {
                if (numStr.Length > 1 || (numStr.Length == 1 && numStr[0].ToString() != "-"))
                {
                    DialogResult answer = MessageBox.Show(this, "The entered char is not a number.", "Not a number", MessageBoxButtons.RetryCancel);
                    if (answer == DialogResult.Cancel || answer == DialogResult.No)
                    {
                        short defaultDelay = 0;
                        bool retVal = short.TryParse(textBoxLCDDelay, out defaultDelay);
                        if (retVal == false) { defaultDelay = 1000; }
                        Elements[0].DelayPage1_Complete=defaultDelay;
                        textBox_VolumeDelay.Text = Convert.ToString(Elements[0].DelayPage1_Complete);
                        // AGGIORNAMENTO ARRAY
                        for (int i = 1; i < Elements.Count; i++) { Elements[i].DelayPage1_Complete = Elements[0].DelayPage1_Complete; }
                    }
                    else if (answer == DialogResult.Retry)
                    {
                        textBox_VolumeDelay.Text = numStr.Remove(numStr.Length - 1);
                        textBox_VolumeDelay.Focus();
                        textBox_VolumeDelay.Select(textBox_VolumeDelay.Text.Length, 0);
                    }
                }
            }
        }

        // 3. Per "Temperature"
        private void textBox_TemperatureDelay_TextChanged(object sender, EventArgs e)
        {
            string numStr = "";
            try
            {
                numStr = textBox_TemperatureDelay.Text; // Registro il testo in caso di errori
                // Same filtering as the Level handler: the last character is removed when the text
                // contains '.', '-' or ','.
                if (numStr.Contains(".") || numStr.Contains("-") || numStr.Contains(","))
                {
                    textBox_TemperatureDelay.Text = numStr.Remove(numStr.Length - 1);
                    textBox_TemperatureDelay.Focus();
                    textBox_TemperatureDelay.Select(textBox_TemperatureDelay.Text.Length, 0);
                    numStr = textBox_TemperatureDelay.Text;
                }
                Int16 tempVal = 0;
                bool retVal = Int16.TryParse(numStr, out tempVal);
                if (retVal == false) 
                { 
                    // Unparseable text is stored as 10001, so textBox_TemperatureDelay_KeyDown
                    // replaces it on Return.
                    tempVal = 10001;
                    textBox_TemperatureDelay.Text = Convert.ToString(tempVal);
                }
                Elements[0].DelayPage2_All_Tank = tempVal;
                // ARRAY PROPAGATION: Applica a tutti gli altri Temperature
                for (int i = 1; i < Elements.Count; i++) { Elements[i].DelayPage2_All_Tank = Elements[0].DelayPage2_All_Tank; }
                
            }
            catch (FormatException) // Catturo solo questo tipo di eccezione
            {
                if (numStr.Length > 1 || (numStr.Length == 1 && numStr[0].ToString() != "-"))
                {
                    DialogResult answer = MessageBox.Show(this, "The entered char is not a number.", "Not a number", MessageBoxButtons.RetryCancel);
                    if (answer == DialogResult.Cancel || answer == DialogResult.No)
                    {
                        short defaultDelay = 0;
                        bool retVal = short.TryParse(textBoxLCDDelay, out defaultDelay);
                        if (retVal == false) { defaultDelay = 1000; }
                        Elements[0].DelayPage2_All_Tank = defaultDelay;
                        textBox_TemperatureDelay.Text = Convert.ToString(Elements[0].DelayPage2_All_Tank);
                        // AGGIORNAMENTO ARRAY
                        for (int i = 1; i < Elements.Count; i++) { Elements[i].DelayPage2_All_Tank = Elements[0].DelayPage2_All_Tank; }
                    }
                    else if (answer == DialogResult.Retry)
                    {
                        textBox_TemperatureDelay.Text = numStr.Remove(numStr.Length - 1);
                        textBox_TemperatureDelay.Focus();
                        textBox_TemperatureDelay.Select(textBox_TemperatureDelay.Text.Length, 0);
                    }
                }
            }
        }

        // 4. Per "Allarm"
        private void textBox_AllarmDelay_TextChanged(object sender, EventArgs e)
        {
            string numStr = "";
            try
            {
                numStr = textBox_AllarmDelay.Text; // Registro il testo in caso di errori
                // Same filtering as the Level handler: the last character is removed when the text
                // contains '.', '-' or ','.
                if (numStr.Contains(".") || numStr.Contains("-") || numStr.Contains(","))
                {
                    textBox_AllarmDelay.Text = numStr.Remove(numStr.Length - 1);
                    textBox_AllarmDelay.Focus();
                    textBox_AllarmDelay.Select(textBox_AllarmDelay.Text.Length, 0);
                    numStr = textBox_AllarmDelay.Text;
                }
                Int16 tempVal = 0;
                bool retVal = Int16.TryParse(numStr, out tempVal);
                if (retVal == false) 
                { 
                    // Unparseable text is stored as 10001, so textBox_AllarmDelay_KeyDown replaces
                    // it on Return.
                    tempVal = 10001;
                    textBox_AllarmDelay.Text = Convert.ToString(tempVal);
                }
                Elements[0].DelayPage3_Alarm = tempVal;
                // ARRAY PROPAGATION: Applica a tutti gli altri Allarm
                for (int i = 1; i < Elements.Count; i++) { Elements[i].DelayPage3_Alarm = Elements[0].DelayPage3_Alarm; }
                
            }
            catch (FormatException) // Catturo solo questo tipo di eccezione
            {
                if (numStr.Length > 1 || (numStr.Length == 1 && numStr[0].ToString() != "-"))
                {
                    DialogResult answer = MessageBox.Show(this, "The entered char is not a number.", "Not a number", MessageBoxButtons.RetryCancel);
                    if (answer == DialogResult.Cancel || answer == DialogResult.No)
                    {
                        short defaultDelay = 0;
                        bool retVal = short.TryParse(textBoxLCDDelay, out defaultDelay);
                        if (retVal == false) { defaultDelay = 1000; }
                        Elements[0].DelayPage3_Alarm = defaultDelay;
                        textBox_AllarmDelay.Text = Convert.ToString(Elements[0].DelayPage3_Alarm);
                        // AGGIORNAMENTO ARRAY
                        for (int i = 1; i < Elements.Count; i++) { Elements[i].DelayPage3_Alarm = Elements[0].DelayPage3_Alarm; }
                    }
                    else if (answer == DialogResult.Retry)
                    {
                        textBox_AllarmDelay.Text = numStr.Remove(numStr.Length - 1);
                        textBox_AllarmDelay.Focus();
                        textBox_AllarmDelay.Select(textBox_AllarmDelay.Text.Length, 0);
                    }
                }
            }
        }

    }   
}
