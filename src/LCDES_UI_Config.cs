/*
 * Connects the form's configuration controls to the shared Elements list of per-probe models, and
 * switches the form between device modes. Text box handlers parse each edit and write it into the
 * matching element. The five Hectronic slots have one handler per index, and values common to all
 * probes are written in loops. SyncUIDataToModel repeats the whole transfer in one pass, finding
 * slot controls by name. Each SetUiFor method adds its tab and status text, and most set FLD_MODE
 * on the models. GUI_Reset_Controls and GUI_Hide_Tab undo those changes. The firmware update
 * handler tears down the serial port and restarts the program, sometimes passing --config-wifi,
 * which LCDES_Load detects.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using System.Globalization;
namespace LORNEFEN
{
    public partial class LCDES : Form
    {
        /// <summary>
        /// Runs when the delay box loses focus and enforces the 1500 ms floor that the TextChanged
        /// handler leaves out. A lower value is replaced by 1500 in the box and in every element,
        /// so 800 becomes 1500. Text that does not parse as uint is left alone here.
        /// </summary>
        private void Leave_HECTRONDelay_Cmd(object sender, System.EventArgs e)
        {
            // The as cast turns the handler into a no-op when it is attached to anything other
            // than a TextBox.
            TextBox txt = sender as TextBox;
            if (txt != null)
            {
                uint val;
                if (uint.TryParse(txt.Text, out val))
                {
                    if (val < 1500)
                    {
                        MessageBox.Show(this, $"The value cannot be less than 1500 ms.", "Validation Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        txt.Text = "1500";
                        for (int i = 0; i < Elements.Count; i++)
                        {
                            Elements[i].HectronDelayCmd = 1500;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only on Enter. It checks element 0's stored display time, not the box text, so it
        /// validates whatever was last written to the model.
        /// </summary>
        private void KeyDown_HECTRONDelay(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // The accepted range is 1000 to 10000 inclusive. 0 is the one value allowed
                // outside it. For example, 500 or 12000 trigger the correction, while 0 only gets
                // the information message below.
                if (Elements[0].DelayPage4_VisyModbusHectronic < 1000 || Elements[0].DelayPage4_VisyModbusHectronic > 10000)
                {
                    if (Elements[0].DelayPage4_VisyModbusHectronic != 0)
                    {

                        MessageBox.Show(this, "The edit value must be in the range of 1000 msec and 10000 msec to display the page. If you don't wish to display the page, enter the value 0 msec.", "Display Setting Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        Int16 myInt = 0;
                        // The replacement is parsed from textBoxLCDDelay and falls back to 1000
                        // when that does not parse as Int16.
                        bool retMyInt = Int16.TryParse(textBoxLCDDelay, out myInt);
                        if (!retMyInt)
                        {
                            myInt = 1000;
                        }

                        Elements[0].DelayPage4_VisyModbusHectronic = myInt;
                        textBoxHECTRONDisplayTime.Text = Convert.ToString(Elements[0].DelayPage4_VisyModbusHectronic);
                        // Starts at 1 because element 0 already holds the value; afterwards every
                        // element carries the same display time.
                        for (int i = 1; i < Elements.Count; i++)
                        {
                            Elements[i].DelayPage4_VisyModbusHectronic = Elements[0].DelayPage4_VisyModbusHectronic;
                        }

                    }
                    else
                    {
                        // The zero value stays in the model unchanged; only the message appears.
                        MessageBox.Show(this, "A Display time of 0msec will not show the page.", "Display Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }

        }


        /// <summary>
        /// Writes slot 1's ID into element 0 on every edit. Text that is not a short, including an
        /// emptied box, clears the box and leaves the model's previous ID in place.
        /// </summary>
        private void textBox_CFG_ID_1_TextChanged(object sender, EventArgs e)
        {
            short newVal;
            // Tenta di parsare il testo come short
            if (short.TryParse(textBox_CFG_ID_1.Text, out newVal))
            {
                // Se riesce, aggiorna il modello
                Elements[0].HectronSpecID = newVal;
            }
            else
            {
                textBox_CFG_ID_1.Text = string.Empty;
                return;
            }
        }

        /// <summary>
        /// Every parsable keystroke is pushed to all elements at once, so a partly typed value such
        /// as 15 on the way to 1500 is briefly stored. Non-numeric text, including an emptied box,
        /// shows an error and restores element 0's value.
        /// </summary>
        private void txBox_Hectro_Delay_cmd_TextChanged(object sender, EventArgs e)
        {
            TextBox txt = sender as TextBox;
            if (txt != null)
            {
                uint val;
                if (uint.TryParse(txt.Text, out val))
                {
                    // No minimum check here, checked at Leave
                    for (int i = 0; i < Elements.Count; i++)
                    {
                        Elements[i].HectronDelayCmd = val;
                    }
                }
                else
                {
                    MessageBox.Show(this, "Invalid number entered.", "Format error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txt.Text = Elements[0].HectronDelayCmd.ToString();
                }
            }
        }

        /// <summary>
        /// Same pattern as slot 1, bound to element 1. Slots 3 to 5 below map to elements 2 to 4,
        /// so Elements needs at least five entries when these boxes are edited.
        /// </summary>
        private void textBox_CFG_ID_2_TextChanged(object sender, System.EventArgs e)
        {
            short newVal;
            // Tenta di parsare il testo come short
            if (short.TryParse(textBox_CFG_ID_2.Text, out newVal))
            {
                // Se riesce, aggiorna il modello
                Elements[1].HectronSpecID = newVal;
            }
            else
            {
                textBox_CFG_ID_2.Text = string.Empty;
                return;
            }
        }

        private void textBox_CFG_ID_3_TextChanged(object sender, System.EventArgs e)
        {
            short newVal;
            // Tenta di parsare il testo come short
            if (short.TryParse(textBox_CFG_ID_3.Text, out newVal))
            {
                // Se riesce, aggiorna il modello
                Elements[2].HectronSpecID = newVal;
            }
            else
            {
                textBox_CFG_ID_3.Text = string.Empty;
                return;
            }
        }

        private void textBox_CFG_ID_4_TextChanged(object sender, System.EventArgs e)
        {
            short newVal;
            // Tenta di parsare il testo come short
            if (short.TryParse(textBox_CFG_ID_4.Text, out newVal))
            {
                // Se riesce, aggiorna il modello
                Elements[3].HectronSpecID = newVal;
            }
            else
            {
                textBox_CFG_ID_4.Text = string.Empty;
                return;
            }
        }

        private void textBox_CFG_ID_5_TextChanged(object sender, System.EventArgs e)
        {
            short newVal;
            // Tenta di parsare il testo come short
            if (short.TryParse(textBox_CFG_ID_5.Text, out newVal))
            {
                // Se riesce, aggiorna il modello
                Elements[4].HectronSpecID = newVal;
            }
            else
            {
                textBox_CFG_ID_5.Text = string.Empty;
                return;
            }
        }

        /// <summary>
        /// Names are copied verbatim, with no trimming or parsing. The MaxLength set in
        /// Hectronic_Init_Textbox caps typed input at 17 characters.
        /// </summary>
        private void textBox_CFG_NAME_1_TextChanged(object sender, System.EventArgs e)
        {
            Elements[0].HectronSpecName = textBox_CFG_NAME_1.Text;
        }

        private void textBox_CFG_NAME_2_TextChanged(object sender, System.EventArgs e)
        {
            Elements[1].HectronSpecName = textBox_CFG_NAME_2.Text;
        }

        private void textBox_CFG_NAME_3_TextChanged(object sender, System.EventArgs e)
        {
            Elements[2].HectronSpecName = textBox_CFG_NAME_3.Text;
        }

        private void textBox_CFG_NAME_4_TextChanged(object sender, System.EventArgs e)
        {
            Elements[3].HectronSpecName = textBox_CFG_NAME_4.Text;
        }

        private void textBox_CFG_NAME_5_TextChanged(object sender, System.EventArgs e)
        {
            Elements[4].HectronSpecName = textBox_CFG_NAME_5.Text;
        }


        /// <summary>
        /// Verifica che tutti gli ID nelle TextBox siano univoci.
        /// </summary>
        /// <returns>
        /// true se tutti gli ID non-zero sono univoci, 
        /// false se viene trovato un ID duplicato.
        /// </returns>
        private bool VerifyUniqueHectronIDs()
        {
            // Usiamo ID_PROGRAM per definire il numero di sonde attive (max 5)
            int numProbes = Elements[0].ID_PROGRAM;

            // Se il programma non ha sonde o è singoletto (1), non c'è bisogno di controllare.
            if (numProbes <= 1)
            {
                // An ID_PROGRAM of 0, 1 or less counts as at most one probe, so there is nothing
                // to compare.
                return true;
            }

            // Set per contenere gli ID incontrati
            HashSet<short> idSet = new HashSet<short>();

            // Itera per il numero effettivo di sonde programmate (1 a ID_PROGRAM)
            for (int i = 1; i <= numProbes; i++)
            {
                // Slot i is found by the name textBox_CFG_ID_{i}, searching nested containers. A
                // name with no matching TextBox is skipped by the null check below.
                string controlName = $"textBox_CFG_ID_{i}";

                // Rilegazione dinamica sicura
                TextBox txtBox = this.Controls.Find(controlName, true).FirstOrDefault() as TextBox;

                if (txtBox != null)
                {
                    // Prendiamo il testo, rimuoviamo spazi bianchi iniziali/finali
                    string text = txtBox.Text.Trim();

                    // Se la casella è vuota o non valida, viene ignorata.
                    if (short.TryParse(text, out short id))
                    {
                        // ID=0 non è valido come SpecID: lo ignoriamo nel controllo duplicati.
                        if (id == 0)
                            continue;

                        // Se l'ID è già in Set, la validazione fallisce.
                        if (idSet.Contains(id))
                        {
                            // Example: with ID_PROGRAM 3 and boxes reading 4, 0, 4, the 0 is
                            // skipped and the second 4 is already in the set, so the result is
                            // false. Boxes reading 4, 0, 5 give true. Boxes beyond ID_PROGRAM are
                            // never read.
                            return false;
                        }
                        idSet.Add(id);
                    }
                }
            }

            // Se la logica arriva qui, tutti gli ID configurati sono univoci.
            return true;
        }

        /// <summary>
        /// Only warns: focus is not held and nothing is reverted, so duplicate IDs already written
        /// by the TextChanged handlers stay in the model. The warning is suppressed when the box
        /// being left is blank, even if other boxes clash.
        /// </summary>
        private void textBox_CFG_ID_Leave(object sender, EventArgs e)
        {
            TextBox currentTextBox = (TextBox)sender;

            // Esegui la validazione
            if (!VerifyUniqueHectronIDs())
            {
                // La validazione è fallita.
                // Mostra un avviso all'utente
                if (!string.IsNullOrWhiteSpace(currentTextBox.Text))
                {
                    MessageBox.Show(this, $"Warning: Probe IDs must be unique. Please correct before saving.", "Configuration Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
        /// <summary>
        /// Skipped entirely in IMU test or operator test mode, so those sessions keep every tab.
        /// Otherwise all mode-specific pages are removed, and each SetUiFor method adds back the
        /// page its mode needs.
        /// </summary>
        private void GUI_Hide_Tab()
        {
            if (isTestIMU || operatoreInModalitaTest) return;

            tabControlSettings.TabPages.Remove(CFG_P1);
            tabControlSettings.TabPages.Remove(ALARM_P1);
            tabControlSettings.TabPages.Remove(LOOKUPTABLE_P1);

            tabControlSettings.TabPages.Remove(TAB_MODBUS);

            tabControlSettings.TabPages.Remove(WIFI_PAGE);
            tabControlSettings.TabPages.Remove(TAB_SETTINGS);
            tabControlSettings.TabPages.Remove(TAB_VISY);

            tabControlSettings.TabPages.Remove(TAB_PROG);
            tabControlSettings.TabPages.Remove(TAB_HECTRON);





            return;

        }

        /// <summary>
        /// Only element 0 gets FLD_MODE 0 here; elements 1 to 4 keep whatever mode they held. The
        /// settings tab is added only when missing, so calling this twice does not duplicate it.
        /// </summary>
        private void SetUiForTorrixProbesMode()
        {
            // --- 1. Configurazione Generale (Modalità QUIET MODE) ---
            ToggleProbeSelector(true);
            Lbl_ProbeSelect.Enabled = true;
            CBoxProbeSelect.Enabled = true;
            wiFiToolStripMenuItem.Enabled = true;
            settingToolStripMenuItem.Enabled = true;

            // CRITICAL: Impostiamo lo stato interno su MODALITÀ BASE (Torrix/Quiet) 
            // Evita che il device rimanga in modalità pollaggio sonde (Mode 4) causando l'invio di -407
            Elements[0].FLD_MODE = 0;

            // Reset delle immagini
            pictureBox1.Image = Properties.Resources.tank_torrix;
            pictureBox2.Image = Properties.Resources.tank_torrix;
            LblPOffSet.Text = "Offset [mm]";

            // --- 2. Visibilità Campi Specifici ---
            textBox_WOffset.Enabled = false;
            textBox_WOffset.Visible = false;

            Lbl_WaterOffSet.Visible = false;

            // FLUSSO DI NAVIGAZIONE:
            // Lasciamo la selezione "GENERAL" per mostrare la griglia di configurazione sonde.
            if (!tabControlSettings.TabPages.Contains(TAB_SETTINGS))
            {
                tabControlSettings.TabPages.Add(TAB_SETTINGS);
            }
            tabControlSettings.SelectedTab = TAB_SETTINGS;

            // Info in status bar
            toolStripStatusLabelInfo.Text = "Torrix Probes Mode.";
        }

        /// <summary>
        /// Unlike the Torrix setter, writes mode 5 into elements 0 to 4 individually, so it needs
        /// at least five elements. It also hides the plain offset and water-alarm controls. No
        /// other mode setter shows them again; GUI_Reset_Controls does.
        /// </summary>
        private void SetUiFor_LSI_ProbesMode()
        {
            // --- 1. Configurazione Generale ---
            ToggleProbeSelector(true);

            // Impostiamo lo stato interno su Mode 5 per tutte le sonde
            Elements[0].FLD_MODE = 5;
            Elements[1].FLD_MODE = 5;
            Elements[2].FLD_MODE = 5;
            Elements[3].FLD_MODE = 5;
            Elements[4].FLD_MODE = 5;

            Lbl_ProbeSelect.Enabled = true;
            CBoxProbeSelect.Enabled = true;
            wiFiToolStripMenuItem.Enabled = true;
            settingToolStripMenuItem.Enabled = true;

            // Reset delle immagini
            pictureBox1.Image = Properties.Resources.tank_zenmetix;
            pictureBox2.Image = Properties.Resources.tank_zenmetix;
            LblPOffSet.Text = "Mounting Offset [mm]";

            // --- 2. Visibilità Campi Specifici ---

            textBox_WOffset.Enabled = false;
            textBox_WOffset.Visible = false;


            Lbl_WaterOffSet.Visible = false;

            // In this mode only the mounting offset box stays editable; the plain offset box is
            // both disabled and hidden.
            textBox_POffset.Enabled = true;
            textBox_Offset.Enabled = false;
            textBox_Offset.Visible = false;
            textBoxWaterAlarm.Visible = false;
            labelWaterAlarm.Visible = false;

            // FLUSSO DI NAVIGAZIONE:
            // Lasciamo la selezione "GENERAL" per mostrare la griglia di configurazione sonde.
            if (!tabControlSettings.TabPages.Contains(TAB_SETTINGS))
            {
                tabControlSettings.TabPages.Add(TAB_SETTINGS);
            }
            tabControlSettings.SelectedTab = TAB_SETTINGS;

            // Info in status bar
            toolStripStatusLabelInfo.Text = "ZENMETIX Probes Mode.";
        }


        /// <summary>
        /// Hides the probe selector and disables its combo. Only element 0 receives FLD_MODE 1, and
        /// the other elements are untouched.
        /// </summary>
        private void SetUiForVisyMode()
        {
            ToggleProbeSelector(false);
            CBoxProbeSelect.Enabled = false;
            tabControlSettings.TabPages.Add(TAB_VISY);
            Elements[0].FLD_MODE = 1; // We keep this even if only one is enabled
            settingToolStripMenuItem.Enabled = true;
            wiFiToolStripMenuItem.Enabled = true;
            toolStripStatusLabelInfo.Text = "Visy Mode.";
        }

        /// <summary>
        /// Raises element 0's MODBUS_Update flag and sets its FLD_MODE to 2. The display-slave
        /// group and display-time controls become visible, while the apply button stays hidden.
        /// </summary>
        private void SetUiForModbusMode()
        {
            ToggleProbeSelector(false);
            Elements[0].MODBUS_Update = true;
            groupBoxMODBUS_DisplaySlave.Visible = true;
            tabControlSettings.TabPages.Add(TAB_MODBUS);
            buttonApplayModBus.Visible = false;
            Elements[0].FLD_MODE = 2;
            labelMODBUSTime.Visible = true;
            textBoxMODBUSDisplayTime.Visible = true;
            settingToolStripMenuItem.Enabled = true;
            wiFiToolStripMenuItem.Enabled = true;
            toolStripStatusLabelInfo.Text = "Modbus Display Mode.";
        }

        /// <summary>
        /// Does not change FLD_MODE or the probe selector; it only adds the programming tab and
        /// shows the functional test group. When the stored programming state already reads PASS,
        /// the programming button and group are disabled, so that step cannot be started again from
        /// here.
        /// </summary>
        private void SetUiForFunctionalMode()
        {
            tabControlSettings.TabPages.Add(TAB_PROG);
            if (actual.Programming_ST == FLD_PROG_STATE.TEST_RESULT.PASS)
            {
                buttonFLDProgramming.Enabled = false;
                groupBoxProgramming.Enabled = false;
            }


            groupBoxTESTFLD.Visible = true;
            toolStripStatusLabelInfo.Text = "Funcitional Test Mode.";
        }

        private void SetUiForHectronicMode()
        {
            ToggleProbeSelector(false);
            checkBoxHECTRON_Enable.Visible = true;
            comboBoxHECTRON_ID.Visible = true;
            comboBoxHECTRON_BaudRate.Visible = true;
            labelHECTRON_BaudRate.Visible = true;
            labelHECTRON_n_Probes.Visible = true;
            groupBoxHECTRONDISPLAY.Visible = true;
            settingToolStripMenuItem.Enabled = true;
            wiFiToolStripMenuItem.Enabled = true;

            // --- INIZIALIZZAZIONE STATO CHECKBOX HECTRON ---
            // Se il device comunica Mode 3, attiviamo il check.
            checkBoxHECTRON_Enable.Checked = (Elements[0].FLD_MODE == 3);
            // The checkbox above was set from FLD_MODE before the assignments below overwrite it,
            // so it shows the mode stored on entry. Moving that line after them would make it
            // always checked, because FLD_MODE is then always 3.
            tabControlSettings.TabPages.Add(TAB_HECTRON);

            // FORZIAMO la modalità corretta sul set logico
            Elements[0].FLD_MODE = 3;
            Elements[1].FLD_MODE = 3;
            Elements[2].FLD_MODE = 3;
            Elements[3].FLD_MODE = 3;
            Elements[4].FLD_MODE = 3;
            toolStripStatusLabelInfo.Text = "Hectronic Mode.";
        }

        /// <summary>
        /// Uses the Torrix layout (tank image, offset caption, settings tab), but writes mode 4
        /// into all five elements instead of touching only element 0.
        /// </summary>
        private void SetUiForTransparentMode()
        {
            ToggleProbeSelector(true);
            Lbl_ProbeSelect.Enabled = true;
            CBoxProbeSelect.Enabled = true;
            wiFiToolStripMenuItem.Enabled = true;
            settingToolStripMenuItem.Enabled = true;

            // Transparent uses default values for misc params (Offset in caption)
            Elements[0].FLD_MODE = 4;
            // Requires at least five elements, like the ZENMETIX setter.
            Elements[1].FLD_MODE = 4;
            Elements[2].FLD_MODE = 4;
            Elements[3].FLD_MODE = 4;
            Elements[4].FLD_MODE = 4;

            pictureBox1.Image = Properties.Resources.tank_torrix;
            pictureBox2.Image = Properties.Resources.tank_torrix;
            LblPOffSet.Text = "Offset [mm]";

            if (!tabControlSettings.TabPages.Contains(TAB_SETTINGS))
            {
                tabControlSettings.TabPages.Add(TAB_SETTINGS);
            }
            tabControlSettings.SelectedTab = TAB_SETTINGS;
            toolStripStatusLabelInfo.Text = "Transparent Mode.";
        }

        /// <summary>
        /// Disables the probe selector and both menus, hides the Modbus slave and test groups and
        /// clears the selector text. It re-shows the offset and water-alarm controls that the LSI
        /// setter hides. The mode setters then re-enable what they need.
        /// </summary>
        private void GUI_Reset_Controls()
        {
            CBoxProbeSelect.Enabled = false;
            Lbl_ProbeSelect.Enabled = false;
            wiFiToolStripMenuItem.Enabled = false;
            groupBoxMODBUS_DisplaySlave.Visible = false;
            settingToolStripMenuItem.Enabled = false;
            CBoxProbeSelect.Text = "";
            buttonApplayModBus.Visible = false;
            groupBoxTESTFLD.Visible = false;
            // LSI mode hides these; every other mode shows them.
            textBox_Offset.Enabled = true;
            textBox_Offset.Visible = true;
            textBoxWaterAlarm.Visible = true;
            labelWaterAlarm.Visible = true;
        }

        /// <summary>
        /// Toggles the visibility of the probe selector controls.
        /// </summary>
        private void ToggleProbeSelector(bool visible)
        {
            Lbl_ProbeSelect.Visible = visible;
            CBoxProbeSelect.Visible = visible;
        }
        /// <summary>
        /// Handles the case where no device answered. Stopping the timer first keeps the handler
        /// from firing again while the modal message box is open.
        /// </summary>
        private void firmwareDetectionTimer_Tick(object sender, EventArgs e)
        {
            firmwareDetectionTimer.Stop();
            toolStripComboBoxFLDModeSelection.Enabled = false;
            toolStripComboBoxFLDModeSelection.Items.Clear();
            Lbl_ProbeSelect.Enabled = false;

            if (ComPort != null && ComPort.IsOpen)
            {
                // The data handler is detached before closing, so no late bytes reach
                // SerialReadByteArray after the port is given up.
                ComPort.DataReceived -= new SerialDataReceivedEventHandler(SerialReadByteArray);
                ComPort.Close();
                SetConnectionIcon("off");
            }

            MessageBox.Show("FLD not detected on selected COM port.\n\n" + "1. Please check device connection and select correct port.\n" + "2. If FLD was previously connected via Wi-Fi (FW >= 7.0), it will NOT respond to USB serial commands.\n\n" + "👉 Please reboot the FLD before attempting a new USB serial connection.", "Communication Error / Wi-Fi Mode Check", MessageBoxButtons.OK, MessageBoxIcon.Warning);

            // The port combo is re-enabled so another port can be picked; its text is set to a
            // single space.
            cboPorts.Enabled = true;
            cboPorts.Text = " ";
        }

        /// <summary>
        /// Runs when slot 1's capacity box has passed validation. The current culture's group
        /// separators are stripped before parsing, and the value is redisplayed with them. For
        /// example, in a culture using commas, typing 25000 or 25,000 stores 25000 and shows
        /// 25,000.
        /// </summary>
        private void Hec_TBox_V_Tot_1_Validated(object sender, System.EventArgs e)
        {
            TextBox tbx = (TextBox)sender;

            // 1. Rimuoviamo i separatori di migliaia prima del parsing per poterlo interpretare come numero
            string text = tbx.Text.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, "");

            if (uint.TryParse(text, NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out uint capacityValue))
            {
                Elements[0].HectronTankCapacity = capacityValue;
                FormatAndDisplayCapacity(tbx, capacityValue);
            }
            else
            {
                // Negative numbers, decimals, surrounding spaces and values above uint's maximum
                // fail the parse; the box is then refilled from the stored capacity, not cleared.
                MessageBox.Show(this, "Invalid Capacity. Please enter a correct positive value.", "Input Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                FormatAndDisplayCapacity(tbx, Elements[0].HectronTankCapacity);
            }
        }

        /// <summary>
        /// Same as slot 1, bound to element 1; slots 3 to 5 below write elements 2 to 4.
        /// </summary>
        private void Hec_TBox_V_Tot_2_Validated(object sender, System.EventArgs e)
        {
            TextBox tbx = (TextBox)sender;

            // 1. Rimuoviamo i separatori di migliaia prima del parsing
            string text = tbx.Text.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, "");

            if (uint.TryParse(text, NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out uint capacityValue))
            {
                Elements[1].HectronTankCapacity = capacityValue;
                FormatAndDisplayCapacity(tbx, capacityValue);
            }
            else
            {
                MessageBox.Show(this, "Invalid Capacity. Please enter a positive value.", "Input Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                FormatAndDisplayCapacity(tbx, Elements[1].HectronTankCapacity);
            }
        }

        private void Hec_TBox_V_Tot_3_Validated(object sender, System.EventArgs e)
        {
            TextBox tbx = (TextBox)sender;

            // 1. Rimuoviamo i separatori di migliaia prima del parsing
            string text = tbx.Text.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, "");

            if (uint.TryParse(text, NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out uint capacityValue))
            {
                Elements[2].HectronTankCapacity = capacityValue;
                FormatAndDisplayCapacity(tbx, capacityValue);
            }
            else
            {
                MessageBox.Show(this, "Invalid Capacity. Please enter a positive value.", "Input Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                FormatAndDisplayCapacity(tbx, Elements[2].HectronTankCapacity);
            }
        }

        private void Hec_TBox_V_Tot_4_Validated(object sender, System.EventArgs e)
        {
            TextBox tbx = (TextBox)sender;

            // 1. Rimuoviamo i separatori di migliaia prima del parsing
            string text = tbx.Text.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, "");

            if (uint.TryParse(text, NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out uint capacityValue))
            {
                Elements[3].HectronTankCapacity = capacityValue;
                FormatAndDisplayCapacity(tbx, capacityValue);
            }
            else
            {
                MessageBox.Show(this, "Invalid Capacity. Please enter a positive value.", "Input Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                FormatAndDisplayCapacity(tbx, Elements[3].HectronTankCapacity);
            }
        }

        private void Hec_TBox_V_Tot_5_Validated(object sender, System.EventArgs e)
        {
            TextBox tbx = (TextBox)sender;

            // 1. Rimuoviamo i separatori di migliaia prima del parsing
            string text = tbx.Text.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, "");

            if (uint.TryParse(text, NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out uint capacityValue))
            {
                Elements[4].HectronTankCapacity = capacityValue;
                FormatAndDisplayCapacity(tbx, capacityValue);
            }
            else
            {
                MessageBox.Show(this, "Invalid Capacity. Please enter a positive value.", "Input Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                FormatAndDisplayCapacity(tbx, Elements[4].HectronTankCapacity);
            }
        }

        /// <summary>
        /// Re-runs the Visy baud-rate combo's selection handler with a null sender and empty
        /// arguments, so that handler must not depend on its sender.
        /// </summary>
        private void InvocareAggiornamentoBaudRateVisy()
        {
            comboBoxVISI_BaudRate_SelectedIndexChanged(null, EventArgs.Empty);
        }
        /// <summary>
        /// Copies every slot's controls into the model in one pass. Slot names are numbered from 1
        /// while Elements is indexed from 0, so slot i+1 fills element i. A missing control or
        /// unparsable text leaves that field of the model unchanged.
        /// </summary>
        private void SyncUIDataToModel()
        {
            // 1. VALIDATE AND SYNC PROBE DATA (ID and Capacity)
            for (int i = 0; i < Elements.Count; i++)
            {
                string controlNameID = $"textBox_CFG_ID_{i + 1}";
                TextBox idBox = Controls.Find(controlNameID, true).FirstOrDefault() as TextBox;
                if (idBox != null && short.TryParse(idBox.Text, out short idVal))
                {
                    Elements[i].HectronSpecID = idVal;
                }

                string controlNameCap = $"Hec_TBox_V_Tot_{i + 1}";
                TextBox capBox = Controls.Find(controlNameCap, true).FirstOrDefault() as TextBox;
                // Plain uint.TryParse does not accept group separators. A box already formatted by
                // FormatAndDisplayCapacity, for example 25,000, fails here, and the capacity
                // stored by the Validated handler stays in the model.
                if (capBox != null && uint.TryParse(capBox.Text, out uint capVal))
                {
                    Elements[i].HectronTankCapacity = capVal;
                }

                string controlNameName = $"textBox_CFG_NAME_{i + 1}";
                TextBox nameBox = Controls.Find(controlNameName, true).FirstOrDefault() as TextBox;
                if (nameBox != null)
                {
                    Elements[i].HectronSpecName = nameBox.Text;
                }
            }

            // 2. SYNC GLOBAL DELAYS
            if (uint.TryParse(txBox_Hectro_Delay_cmd.Text, out uint delayCmd))
            {
                // The command delay is one value shared by all probes, so element 0 and then every
                // other element get the same number.
                Elements[0].HectronDelayCmd = delayCmd;
                for (int i = 1; i < Elements.Count; i++)
                {
                    Elements[i].HectronDelayCmd = delayCmd;
                }
            }

            // 3. SYNC DISPLAY TIMER DELAY
            if (short.TryParse(textBoxHECTRONDisplayTime.Text, out short delayDisplay))
            {
                // The Hectronic box must parse for any display delay to be synced at all. The mode
                // then picks the source: FLD_MODE 2 takes the Modbus box, 1 takes the Visy box,
                // and anything else keeps the Hectronic value. For example, mode 2 with Hectronic
                // 3000 and Modbus 5000 stores 5000.
                if (Elements[0].FLD_MODE == 2 && short.TryParse(textBoxMODBUSDisplayTime.Text, out short modbusTime))
                {
                    delayDisplay = modbusTime;
                }
                else if (Elements[0].FLD_MODE == 1 && short.TryParse(textBoxVISYDisplayTime.Text, out short visyTime))
                {
                    delayDisplay = visyTime;
                }

                for (int i = 0; i < Elements.Count; i++)
                {
                    Elements[i].DelayPage4_VisyModbusHectronic = delayDisplay;
                }

                // All three display-time boxes are rewritten so each mode's tab shows the value
                // just stored.
                textBoxMODBUSDisplayTime.Text = delayDisplay.ToString();
                textBoxVISYDisplayTime.Text = delayDisplay.ToString();
                textBoxHECTRONDisplayTime.Text = delayDisplay.ToString();
            }
        }

        /// <summary>
        /// Helper unificato per formattare il valore delle capacità con il separatore
        /// di migliaia locale.
        /// </summary>
        private void FormatAndDisplayCapacity(TextBox textBox, uint capacityValue)
        {
            // Formatta ogni volta utilizzando il separatore di migliaia del sistema operativo (CurrentCulture)
            textBox.Text = capacityValue.ToString("N0", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Quotes one argument for a Windows-style command line. Backslashes are copied as they
        /// are, except before a quote or the closing quote, where they must be doubled. A null
        /// value becomes an empty pair of quotes.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            StringBuilder quoted = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value ?? string.Empty)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // For a run of n backslashes before a quote, 2n+1 are written: a\"b becomes
                // "a\\\"b". Before any other character the run is copied unchanged: a\b stays a\b.
                quoted.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                quoted.Append(c);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so they do not escape the closing quote: C:\dir\
            // becomes "C:\dir\\".
            quoted.Append('\\', backslashes * 2);
            quoted.Append('"');
            return quoted.ToString();
        }

        /// <summary>
        /// The Series 7 flag is read before anything else and decides at the end between a relaunch
        /// with Wi-Fi arguments and a plain restart. The innermost finally block ends in
        /// Environment.Exit on both of its paths, whether or not the update threw.
        /// </summary>
        private void toolStripMenuUpdater_Click(object sender, EventArgs e)
        {
            bool wasSeries7 = _isSeries7Device;
            isUpdatingFirmware = true; // Suppress cloud fatigue events during cleanup!
            var existingPort = ComPort;
            toolStripResetBtn.Enabled = false;
            try
            {
                try
                {
                    // The current port object is handed to the updater. Its exceptions are shown
                    // but do not prevent the cleanup and restart below. The sleep runs on the UI
                    // thread, so the window does not respond during it.
                    FirmwareManager.RunFullUpdateProcess(existingPort);
                    // Give the OS 1.5 seconds to safely unmount the E: volume partition before reconnecting
                    System.Threading.Thread.Sleep(1500);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "Error starting the updater: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                try
                {
                    // Wipe out the transient serial COM port object completely.
                    if (ComPort != null)
                    {
                        // Closing, unhooking and disposing are all inside one try whose failures
                        // are ignored, so ComPort is set to null even if any of them throws.
                        try
                        {
                            if (ComPort.IsOpen)
                                ComPort.Close();
                            SetConnectionIcon("off");
                            ComPort.DataReceived -= new SerialDataReceivedEventHandler(SerialReadByteArray);
                            ComPort.Dispose();
                        }
                        catch { }
                        ComPort = null;
                    }

                    // Distinct and Array.Sort give a de-duplicated list in string order, so COM10
                    // sorts before COM3. With no ports the combo shows No Port.
                    string[] currentPorts = SerialPort.GetPortNames();
                    string[] sortedPorts = currentPorts.Distinct().ToArray();

                    Array.Sort(sortedPorts);
                    cboPorts.Enabled = true;
                    cboPorts.Items.Clear();
                    if (sortedPorts.Length > 0)
                    {
                        cboPorts.Items.AddRange(sortedPorts);
                        cboPorts.SelectedIndex = -1;
                        cboPorts.Text = "";
                    }
                    else
                        cboPorts.Text = "No Port";
                }
                catch (Exception ex2)
                {
                    Console.WriteLine("Note: Error during reset: " + ex2.Message);
                }
                finally
                {
                    isUpdatingFirmware = false;
                    // Needs both an SSID of exactly 13 characters and the flag captured at entry.
                    // The current executable is then started again with --config-wifi and the
                    // quoted SSID and password, and this instance exits. An empty executable path
                    // falls through to the plain restart.
                    if (textBoxWifiSSID.Text.Length == 13 & wasSeries7)
                    {
                        string ssid = textBoxWifiSSID.Text;
                        string password = textBoxWifiPassWord.Text;
                        string currentPath = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
                        string arguments = "--config-wifi " + QuoteArgument(ssid) + " " + QuoteArgument(password);

                        if (!string.IsNullOrEmpty(currentPath))
                        {
                            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(currentPath, arguments);
                            System.Diagnostics.Process.Start(startInfo);
                            Environment.Exit(0);
                        }
                    }

                    // Plain restart path: the mutex is released through Program, the application
                    // restarts, and this instance exits.
                    LORNEFEN.Program.ManualReleaseMutex();
                    Application.Restart();
                    Environment.Exit(0);
                }
            }
        }

        #region DETECTION  & GUI CONTROLS

        /// <summary>
        /// The selected probe's HectronSpecID holds this radio pair's choice: 0 for RT_0 and 1 for
        /// AVG_1. Only the newly checked button writes, so each switch stores one value. ID_PROBE
        /// must index an existing element.
        /// </summary>
        private void LSI_rButton_RT_0_CheckedChanged(object sender, EventArgs e)
        {
            if (LSI_rButton_RT_0.Checked)
            {
                this.Elements[ID_PROBE].HectronSpecID = 0;
            }
        }

        private void LSI_rButton_AVG_1_CheckedChanged(object sender, System.EventArgs e)
        {
            if (LSI_rButton_AVG_1.Checked)
                this.Elements[ID_PROBE].HectronSpecID = 1;
        }

        #endregion


        #region UPDATE FUNCTIONS


        /// <summary>
        /// MaxLength limits only typed input, not text set from code, so FormatAndDisplayCapacity
        /// can write a longer formatted capacity. ID boxes accept two characters, such as 99 or -9.
        /// Ten capacity digits cover uint's width of up to 4294967295, and typed values above that
        /// fail the parse.
        /// </summary>
        private void Hectronic_Init_Textbox()
        {
            //textbox limit length
            this.textBox_CFG_ID_1.MaxLength = 2;
            this.textBox_CFG_ID_2.MaxLength = 2;
            this.textBox_CFG_ID_3.MaxLength = 2;
            this.textBox_CFG_ID_4.MaxLength = 2;
            this.textBox_CFG_ID_5.MaxLength = 2;

            this.textBox_CFG_NAME_1.MaxLength = 17;
            this.textBox_CFG_NAME_2.MaxLength = 17;
            this.textBox_CFG_NAME_3.MaxLength = 17;
            this.textBox_CFG_NAME_4.MaxLength = 17;
            this.textBox_CFG_NAME_5.MaxLength = 17;

            this.Hec_TBox_V_Tot_1.MaxLength = 10;
            this.Hec_TBox_V_Tot_2.MaxLength = 10;
            this.Hec_TBox_V_Tot_3.MaxLength = 10;
            this.Hec_TBox_V_Tot_4.MaxLength = 10;
            this.Hec_TBox_V_Tot_5.MaxLength = 10;
        }

        /// <summary>
        /// Redraws the source into a new bitmap of width by height with high-quality bicubic
        /// filtering. TileFlipXY mirrors edge pixels during sampling so the filter does not blend
        /// in a faded border. The caller owns the returned bitmap, and the source is not disposed
        /// here.
        /// </summary>
        private Image GetHighQualityIcon(Image sourceImage, int width, int height)
        {
            var destRect = new Rectangle(0, 0, width, height);
            var destImage = new Bitmap(width, height);

            // Mono's bitmaps made in memory carry no resolution, and 0 dpi cannot be set.
            if (sourceImage.HorizontalResolution > 0)
                destImage.SetResolution(sourceImage.HorizontalResolution, sourceImage.VerticalResolution);

            using (var g = Graphics.FromImage(destImage))
            {
                g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                using (var wrapMode = new System.Drawing.Imaging.ImageAttributes())
                {
                    wrapMode.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipXY);
                    g.DrawImage(sourceImage, destRect, 0, 0, sourceImage.Width, sourceImage.Height, GraphicsUnit.Pixel, wrapMode);
                }
            }
            return destImage;
        }

        private void SetConnectionIcon(string type)
        {
            // Matching ignores case. off and any unrecognised string both just hide the label.
            switch (type.ToLower())
            {
                case "usb":
                    lblUsbStatus.Image = iconUsb;
                    lblUsbStatus.Visible = true;
                    break;

                case "wifi":
                    lblUsbStatus.Image = iconWifi;
                    lblUsbStatus.Visible = true;
                    break;

                case "off":
                default:
                    lblUsbStatus.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Opens and selects the Wi-Fi tab, fills in the SSID prefix and a fixed default password,
        /// and places the caret after the prefix so typing extends it. The models receive the SSID
        /// as it stands at this moment, which is only the prefix. At most five elements are
        /// written, and null entries are skipped.
        /// </summary>
        private void PrepareFirstTimeWifiConfig()
        {
            // 1. Ensure the Wi-Fi settings tab is visible and selected
            if (!tabControlSettings.TabPages.Contains(WIFI_PAGE))
            {
                tabControlSettings.TabPages.Add(WIFI_PAGE);
            }
            tabControlSettings.SelectedTab = WIFI_PAGE;

            // 2. Prefill the Wi-Fi layout fields in the GUI
            checkBoxWifiEnable.Checked = true;
            groupBoxWiFiParameters.Enabled = true;

            textBoxWifiSSID.Text = "FLD-";
            textBoxWifiPassWord.Text = "ZENMETIX_Password";

            // 3. Enable fields and format cursor focus on FLD- prefix
            textBoxWifiSSID.Enabled = true;
            textBoxWifiSSID.BackColor = System.Drawing.Color.LemonChiffon; // Highlight
            textBoxWifiSSID.Focus();
            textBoxWifiSSID.SelectionStart = textBoxWifiSSID.Text.Length;


            // Force the memory model into WI-FI mode and prefill the target configuration
            // Prefill the memory model so the engine scheduler picks up the change
            if (Elements != null)
            {
                for (int i = 0; i < Elements.Count && i < 5; i++)
                {
                    if (Elements[i] != null)
                    {
                        Elements[i].WIFI_State = true;
                        Elements[i].SSID = textBoxWifiSSID.Text;
                        Elements[i].SSID_PASSWORD = "ZENMETIX_Password";
                    }
                }
            }

            // 4. Disable the update button to prevent conflicting operations
            toolStripMenuUpdater.Enabled = false;

        }

        /// <summary>
        /// Applica il profilo dati di fabbrica al modello FLD e aggiorna la UI.
        /// </summary>
        private void ApplyDefaultFactoryConfigWifi(string ssid, string password)
        {
            // Aggiornamento Modello
            Elements[0].SSID = ssid;
            // Only element 0 is changed; the other elements keep their own Wi-Fi settings and
            // tables.
            Elements[0].SSID_PASSWORD = password;
            Elements[0].WIFI_State = true; // Attivato
            Elements[0].WIFI_Update = true;
            Elements[0].ProbeSN = 11111;

            // Reset Tabella Dati
            Elements[0].cleanLevel();
            Elements[0].cleanVolume();

            // Dati minimi nel primo punto
            Elements[0].setLevel(0, 0);
            Elements[0].setVolume(0, 0);

            // After the clears, two table entries are written, with level and volume both 0 and
            // then both 1000. LAST_TablePoint 2 matches those two entries.
            Elements[0].setLevel(1, 1000);
            Elements[0].setVolume(1, 1000);

            Elements[0].LAST_TablePoint = 2;

            // The display and Modbus update flags are raised together with WIFI_Update, so element
            // 0 flags all three groups at once.
            Elements[0].DISPLAY_Update = true;
            Elements[0].MODBUS_Update = true;
            // Aggiornamento UI
            textBoxWifiSSID.Text = ssid;
            textBoxWifiPassWord.Text = password;
            checkBoxWifiEnable.Checked = true;
        }

        #endregion

        /// <summary>
        /// Only records whether --config-wifi appears among the arguments, as the update handler
        /// adds it when relaunching. GetCommandLineArgs includes the executable path, and Contains
        /// checks every entry.
        /// </summary>
        private void LCDES_Load(object sender, EventArgs e)
        {
            string[] cmdArgs = Environment.GetCommandLineArgs();
            if (cmdArgs.Contains("--config-wifi"))
            {
                isFirstTimeConfigPending = true;
            }
        }
    }
}
