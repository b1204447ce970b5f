/*
 * Loads device settings from the Elements list into the Modbus, WiFi and Hectronic pages, and
 * handles the menu, mode and probe events that decide which settings tab pages are shown. Most
 * handlers first remove the visible tab pages (GUI_Hide_Tab or RemoveAllProbeTabs) and then add
 * the pages for the chosen view. Probe handlers index Elements through the shared ID_PROBE. The
 * isUpdatingUI and isChangingProbe flags, plus detaching handlers for a while, keep code-driven
 * control changes from running their own change handlers. The Modbus row handlers write each
 * combo's index back into a 4-bit field of Elements[0].Modbus_DataMap_Grp1.
 */
using ManagedNativeWifi;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace LORNEFEN
{
    public partial class LCDES : Form
    {
        /// <summary>
        /// Unpacks Elements[0].Modbus_DataMap_Grp1 and Modbus_TypeMap_Grp1 into ten combo boxes,
        /// one 4-bit field per row, then fills the Modbus ID, baud-rate index and display delay.
        /// Each nibble becomes a SelectedIndex as it is, so each combo needs an item at every index
        /// that can be stored (0 to 15), or the assignment throws. Example: a data map of 0x43210
        /// selects index 0 for row 0, 1 for row 1, 2 for row 2, 3 for row 3 and 4 for row 4.
        /// </summary>
        private void UpdateModbusSection()
        {
            int value = Elements[0].Modbus_DataMap_Grp1;

            // Row 0 is bits 0–3, so the result is 0 to 15.
            value &= 0b0000_0000_1111;
            comboBoxRow0.SelectedIndex = value;

            // The field is read again for each row because value has been overwritten by the
            // previous row.
            value = Elements[0].Modbus_DataMap_Grp1;
            // Row 1 is bits 4–7, shifted down to 0–15. Rows 2, 3 and 4 follow at bits 8, 12 and
            // 16.
            value = (value & 0b0000_1111_0000) >> 4;
            comboBoxRow1.SelectedIndex = value;

            value = Elements[0].Modbus_DataMap_Grp1;
            value = (value & 0b1111_0000_0000) >> 8;
            comboBoxRow2.SelectedIndex = value;

            value = Elements[0].Modbus_DataMap_Grp1;
            value = (value & 0b1111_0000_0000_0000) >> 12;
            comboBoxRow3.SelectedIndex = value;

            value = Elements[0].Modbus_DataMap_Grp1;
            value = (value & 0b1111_0000_0000_0000_0000) >> 16;
            comboBoxRow4.SelectedIndex = value;

            // The type map uses the same layout as the data map: the type for row N sits in bits
            // 4N to 4N+3.
            value = Elements[0].Modbus_TypeMap_Grp1;
            value &= 0b0000_0000_1111;
            comboBoxRow0Type.SelectedIndex = value;

            value = Elements[0].Modbus_TypeMap_Grp1;
            value = (value & 0b0000_1111_0000) >> 4;
            comboBoxRow1Type.SelectedIndex = value;

            value = Elements[0].Modbus_TypeMap_Grp1;
            value = (value & 0b1111_0000_0000) >> 8;
            comboBoxRow2Type.SelectedIndex = value;

            value = Elements[0].Modbus_TypeMap_Grp1;
            value = (value & 0b1111_0000_0000_0000) >> 12;
            comboBoxRow3Type.SelectedIndex = value;

            value = Elements[0].Modbus_TypeMap_Grp1;
            value = (value & 0b1111_0000_0000_0000_0000) >> 16;
            comboBoxRow4Type.SelectedIndex = value;



            //IDModbus
            numericUpDownIDMODBUS.Value = Elements[0].ID_MODBUS;

            //BAUDRATEModBus
            comboBox_MODBUS_BaudRate.SelectedIndex = Elements[0].BAUDRATE_MODBUS;

            // One stored delay fills the boxes on the Modbus, VISY and Hectronic pages, so all
            // three start with the same text.
            string value1 = Elements[0].DelayPage4_VisyModbusHectronic.ToString();
            textBoxMODBUSDisplayTime.Text = value1;
            textBoxVISYDisplayTime.Text = value1;
            textBoxHECTRONDisplayTime.Text = value1;


            // Control.Update repaints the three boxes now, without waiting for the next paint
            // message.
            textBoxMODBUSDisplayTime.Update();
            textBoxVISYDisplayTime.Update();
            textBoxHECTRONDisplayTime.Update();





        }
        /// <summary>
        /// Copies the enable flag, SSID and password from Elements[0]. The SSID box is made
        /// editable only for firmware below 7.0. From 7.0 on, its Enabled and ReadOnly state is
        /// left as it was.
        /// </summary>
        private void UpdateWiFiSection()
        {
            checkBoxWifiEnable.Checked = Elements[0].WIFI_State;
            textBoxWifiSSID.Text = Elements[0].SSID;
            textBoxWifiPassWord.Text = Elements[0].SSID_PASSWORD;

            if (_currentVerNum < 7.0f)
            {
                textBoxWifiSSID.Enabled = true;
                textBoxWifiSSID.ReadOnly = false;
            }
        }
        private void UpdateHectronicSection()
        {

            //HectronViewConfigUEbase
            radioButtonUEBaseHECTRON.Checked = ((Elements[0].DisplayViewConfig & 0b1111_0000) >> 4) == 1;
            // Bits 4–7 of DisplayViewConfig choose the view. 1 checks the UE-base button above, 2
            // checks this one, and any other value leaves both unchecked. Example: 0x25 gives 2.
            radioButtonNotUEBaseHECTRON.Checked = ((Elements[0].DisplayViewConfig & 0b1111_0000) >> 4) == 2;

            // ID_PROGRAM counts from 1 and the list counts from 0, so program 1 selects the first
            // item. A value of 0 gives -1, which clears the selection.
            comboBoxHECTRON_ID.SelectedIndex = Elements[0].ID_PROGRAM - 1;

            //HECTRON_Enable
            checkBoxHECTRON_Enable.Checked = Elements[0].FLD_MODE == 3;

            //HectronDelayPage4VisyModbusHectronic
            textBoxHECTRONDisplayTime.Text = Convert.ToString(Elements[ID_PROBE].DelayPage4_VisyModbusHectronic);

            //Visibility true
            comboBoxHECTRON_BaudRate.Visible = true;
            labelHECTRON_BaudRate.Visible = true;
            labelHECTRON_n_Probes.Visible = true;
            groupBoxHECTRONDISPLAY.Visible = true;
            txBox_Hectro_Delay_cmd.Text = Convert.ToString(Elements[0].HectronDelayCmd);


            // Prevent triggering the event while updating programmatically
            comboBoxHECTRON_BaudRate.SelectedIndexChanged -= comboBoxHECTRON_BaudRate_SelectedIndexChanged;

            // Match the stored numeric baud rate to the combo box items
            string baudString = Elements[0].BAUDRATE_MODBUS_NUM.ToString();
            // FindStringExact matches the whole item text. For example, a stored 19200 selects the
            // item "19200", and a rate not in the list returns -1.
            int findIndex = comboBoxHECTRON_BaudRate.FindStringExact(baudString);
            if (findIndex != -1)
            {
                comboBoxHECTRON_BaudRate.SelectedIndex = findIndex;
            }
            else
            {
                // An unlisted rate falls back to the first item. An empty list leaves the
                // selection as it is.
                if (comboBoxHECTRON_BaudRate.Items.Count > 0)
                    comboBoxHECTRON_BaudRate.SelectedIndex = 0;
            }

            // Reattach the event handler
            comboBoxHECTRON_BaudRate.SelectedIndexChanged += comboBoxHECTRON_BaudRate_SelectedIndexChanged;

            // Prevent event storm while populating text boxes
            textBox_CFG_ID_1.TextChanged -= textBox_CFG_ID_1_TextChanged;
            textBox_CFG_ID_2.TextChanged -= textBox_CFG_ID_2_TextChanged;
            textBox_CFG_ID_3.TextChanged -= textBox_CFG_ID_3_TextChanged;
            textBox_CFG_ID_4.TextChanged -= textBox_CFG_ID_4_TextChanged;
            textBox_CFG_ID_5.TextChanged -= textBox_CFG_ID_5_TextChanged;

            // The Validated handlers of the capacity boxes are also detached here and attached
            // again after the fill.
            Hec_TBox_V_Tot_1.Validated -= Hec_TBox_V_Tot_1_Validated;
            Hec_TBox_V_Tot_2.Validated -= Hec_TBox_V_Tot_2_Validated;
            Hec_TBox_V_Tot_3.Validated -= Hec_TBox_V_Tot_3_Validated;
            Hec_TBox_V_Tot_4.Validated -= Hec_TBox_V_Tot_4_Validated;
            Hec_TBox_V_Tot_5.Validated -= Hec_TBox_V_Tot_5_Validated;

            //Update ID on Hectron page
            textBox_CFG_ID_1.Text = Convert.ToString(Elements[0].HectronSpecID);
            // Rows 1–5 of the page read Elements[0] to Elements[4], so Elements must hold at least
            // five entries here.
            textBox_CFG_ID_2.Text = Convert.ToString(Elements[1].HectronSpecID);
            textBox_CFG_ID_3.Text = Convert.ToString(Elements[2].HectronSpecID);
            textBox_CFG_ID_4.Text = Convert.ToString(Elements[3].HectronSpecID);
            textBox_CFG_ID_5.Text = Convert.ToString(Elements[4].HectronSpecID);

            textBox_CFG_NAME_1.Text = Elements[0].HectronSpecName;
            textBox_CFG_NAME_2.Text = Elements[1].HectronSpecName;
            textBox_CFG_NAME_3.Text = Elements[2].HectronSpecName;
            textBox_CFG_NAME_4.Text = Elements[3].HectronSpecName;
            textBox_CFG_NAME_5.Text = Elements[4].HectronSpecName;

            // "N0" uses the current culture's group separator and no decimals. For example, 12500
            // shows as "12,500" under en-US.
            Hec_TBox_V_Tot_1.Text = Elements[0].HectronTankCapacity.ToString("N0");
            Hec_TBox_V_Tot_2.Text = Elements[1].HectronTankCapacity.ToString("N0");
            Hec_TBox_V_Tot_3.Text = Elements[2].HectronTankCapacity.ToString("N0");
            Hec_TBox_V_Tot_4.Text = Elements[3].HectronTankCapacity.ToString("N0");
            Hec_TBox_V_Tot_5.Text = Elements[4].HectronTankCapacity.ToString("N0");

            // Restore event handlers
            textBox_CFG_ID_1.TextChanged += textBox_CFG_ID_1_TextChanged;
            textBox_CFG_ID_2.TextChanged += textBox_CFG_ID_2_TextChanged;
            textBox_CFG_ID_3.TextChanged += textBox_CFG_ID_3_TextChanged;
            textBox_CFG_ID_4.TextChanged += textBox_CFG_ID_4_TextChanged;
            textBox_CFG_ID_5.TextChanged += textBox_CFG_ID_5_TextChanged;

            Hec_TBox_V_Tot_1.Validated += Hec_TBox_V_Tot_1_Validated;
            Hec_TBox_V_Tot_2.Validated += Hec_TBox_V_Tot_2_Validated;
            Hec_TBox_V_Tot_3.Validated += Hec_TBox_V_Tot_3_Validated;
            Hec_TBox_V_Tot_4.Validated += Hec_TBox_V_Tot_4_Validated;
            Hec_TBox_V_Tot_5.Validated += Hec_TBox_V_Tot_5_Validated;
        }

        /// <summary>
        /// Shows only the Modbus page and blanks the probe combo's text, so no probe looks
        /// selected. The display-time label and box are hidden on this page, although
        /// UpdateModbusSection still fills the box.
        /// </summary>
        private void mODBUSToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GUI_Hide_Tab();

            tabControlSettings.TabPages.Add(TAB_MODBUS);

            CBoxProbeSelect.Text = "";

            labelMODBUSTime.Visible = false;
            textBoxMODBUSDisplayTime.Visible = false;

            // FLD_MODE 4 hides the Modbus ID label and spinner. Every other mode shows them.
            if (Elements[0].FLD_MODE == 4)
            {
                label2.Visible = false;
                numericUpDownIDMODBUS.Visible = false;
            }
            else
            {
                label2.Visible = true;
                numericUpDownIDMODBUS.Visible = true;

            }

        }
        /// <summary>
        /// Same pattern as the Modbus menu: hide every tab, show the WiFi page alone, and blank the
        /// probe combo text.
        /// </summary>
        private void wiFiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GUI_Hide_Tab();
            tabControlSettings.TabPages.Add(WIFI_PAGE);
            CBoxProbeSelect.Text = "";
        }

        /// <summary>
        /// Validates the SSID, removes every settings tab, writes the WiFi settings into each
        /// non-null element, enables the updater menu item and reports the result. A failed check
        /// returns before anything is changed.
        /// </summary>
        private void buttonWiFiApply_Click(object sender, EventArgs e)
        {
            // Validate SSID if it is enabled for input (Initial Setup)
            if (_currentVerNum >= 7.0f)
            {
                // From firmware 7.0, an editable SSID must be exactly 13 characters. A disabled
                // SSID box skips this check.
                if (textBoxWifiSSID.Enabled && textBoxWifiSSID.Text.Length != 13)
                {
                    MessageBox.Show("Invalid SSID length. It must be 13 characters (e.g., FLD-XXXX-XXXX).",
                                    "Validation Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            else
            {
                // Below 7.0, the SSID must be non-empty and at most 32 characters. A 32-character
                // SSID passes.
                if (string.IsNullOrEmpty(textBoxWifiSSID.Text) || textBoxWifiSSID.Text.Length > 32)
                {
                    MessageBox.Show("Invalid SSID. It cannot be empty and must be under 32 characters.",
                                    "Validation Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // Only the probe pages are guarded by the page count. The mode pages below are removed
            // either way.
            if (tabControlSettings.TabPages.Count > 0)
            {
                tabControlSettings.TabPages.Remove(CFG_P1);
                tabControlSettings.TabPages.Remove(ALARM_P1);
                tabControlSettings.TabPages.Remove(LOOKUPTABLE_P1);
            }


            tabControlSettings.TabPages.Remove(TAB_MODBUS);
            tabControlSettings.TabPages.Remove(WIFI_PAGE);
            tabControlSettings.TabPages.Remove(TAB_SETTINGS);
            tabControlSettings.TabPages.Remove(TAB_VISY);
            tabControlSettings.TabPages.Remove(TAB_PROG);
            tabControlSettings.TabPages.Remove(TAB_HECTRON);

            // Apply settings to all probe elements
            foreach (MIVORIAVariable element in Elements)
            {
                // Null entries are skipped. Every other element gets the same SSID, password and
                // WIFI_Update flag.
                if (element != null)
                {
                    // Force WiFi State to True if in Initial Setup mode (enabled textbox)
                    if (textBoxWifiSSID.Enabled) element.WIFI_State = true;
                    else element.WIFI_State = checkBoxWifiEnable.Checked;

                    element.WIFI_Update = true;
                    element.SSID = textBoxWifiSSID.Text;
                    element.SSID_PASSWORD = textBoxWifiPassWord.Text;
                }
            }

           
            // The updater menu item is enabled after every successful apply, in both branches
            // below.
            toolStripMenuUpdater.Enabled = true;

            // Feedback message
            string status = checkBoxWifiEnable.Checked ? "ENABLED" : "DISABLED";
            // An editable SSID overrides the checkbox in the status text, matching the WIFI_State
            // forced to true in the loop.
            if (textBoxWifiSSID.Enabled) status = "ENABLED (Initial Setup)";

            // The initial-setup message needs both a series-7 device and firmware below 7.0. Every
            // other case gets the synchronization message.
            bool isInitialSetup = _isSeries7Device && _currentVerNum < 7.0f;

            if (isInitialSetup)
            {
                MessageBox.Show("WiFi configuration confirmed.\n" +
                                "Status: " + status + "\n" +
                                "SSID: " + textBoxWifiSSID.Text + "\n\n" +
                                "You can now proceed with the Firmware Update.",
                                "Ready", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show("WiFi configuration updated.\n\n" +
                                "Status: " + status + "\n" +
                                "SSID: " + textBoxWifiSSID.Text + "\n\n" +
                                "To apply the changes, please proceed with the data synchronization.",
                                "Settings Updated", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Rebuilds the tab set for the chosen FLD mode. It hides all tabs and resets the controls,
        /// then either adds the programming page or calls the matching SetUiFor method. Any text
        /// not listed, including a null selection, leaves only the hide and reset.
        /// </summary>
        private void toolStripComboBoxFLDModeSelection_SelectedIndexChanged(object sender, EventArgs e)
        {
            Debug.WriteLine("[DEBUG] toolStripComboBoxFLDModeSelection_SelectedIndexChanged triggered. Selected Mode: " + toolStripComboBoxFLDModeSelection.SelectedItem?.ToString());

            GUI_Hide_Tab();
            // A null SelectedItem gives a null mode, which matches neither the check below nor any
            // case.
            string mode = toolStripComboBoxFLDModeSelection.SelectedItem?.ToString();
            GUI_Reset_Controls();

            // This check runs before the switch, so programming mode never reaches a SetUiFor
            // method.
            if (mode == "FLD Programming")
            {
                tabControlSettings.TabPages.Add(TAB_PROG);
                return;
            }

            switch (mode)
            {
                case "TORRIX PROBEs":
                    SetUiForTorrixProbesMode();
                    break;
                case "VISY - COMM DISPLAY":
                    SetUiForVisyMode();
                    break;
                case "MODBUS DISPLAY":
                    SetUiForModbusMode();
                    break;
                case "FUNCTIONAL TEST":
                    SetUiForFunctionalMode();
                    break;
                case "HECTRONIC DISPLAY":
                    SetUiForHectronicMode();
                    break;
                case "TRANSPARENT MODE":
                    SetUiForTransparentMode();
                    break;
                case "LSI PROBEs":
                    SetUiFor_LSI_ProbesMode();
                    break;
            }
        }

        /// <summary>
        /// Runs when the probe dropdown is clicked. It closes gaps in Elements, then lists one
        /// entry more than the number of probes with a serial, up to five, so the next free slot
        /// can be picked.
        /// </summary>
        private void toolStripComboBoxProbeSelection_Click(object sender, EventArgs e)
        {
            short number_elements = 0;

            // Compacts the list. A zero-serial element followed by a used one is removed and a
            // blank element is appended. Later probes move up one slot and Elements.Count stays
            // the same. The scan then starts again, so the probe that moved up is counted and a
            // gap before it is closed too.
            for (int i = 0; i < Elements.Count; i++)
            {
                // Example: serials 5, 0, 7. At i = 1 the zero is removed and 7 moves up to slot 1,
                // with a new element appended at the end. The rescan then counts both 5 and 7.
                if (Elements[i].ProbeSN == 0)
                {
                    // The last element has no successor, so zeros at the end of the list stay in
                    // place.
                    if (i < Elements.Count - 1)
                    {
                        if (Elements[i + 1].ProbeSN != 0)
                        {
                            Elements.Remove(Elements[i]);
                            Elements.Add(new MIVORIAVariable());
                            number_elements = 0;
                            // Setting i to -1 makes the loop's i++ restart at 0. The count is
                            // reset so probes before the gap are not counted twice.
                            i = -1;
                        }
                    }
                }
                else
                {
                    number_elements++;
                }
            }

            // A count of n lists n + 1 entries. For example, 2 probes give PROBE 1 to PROBE 3.
            // Counts of 4 and 5 both give five entries. Any higher count leaves the existing items
            // untouched.
            switch (number_elements)
            {
                case 0:
                    CBoxProbeSelect.Items.Clear();
                    CBoxProbeSelect.Items.AddRange(new object[] { "PROBE 1" });
                    break;
                case 1:
                    CBoxProbeSelect.Items.Clear();
                    CBoxProbeSelect.Items.AddRange(new object[] { "PROBE 1", "PROBE 2" });
                    break;
                case 2:
                    CBoxProbeSelect.Items.Clear();
                    CBoxProbeSelect.Items.AddRange(new object[] { "PROBE 1", "PROBE 2", "PROBE 3" });
                    break;
                case 3:
                    CBoxProbeSelect.Items.Clear();
                    CBoxProbeSelect.Items.AddRange(new object[] { "PROBE 1", "PROBE 2", "PROBE 3", "PROBE 4" });
                    break;
                case 4:
                    CBoxProbeSelect.Items.Clear();
                    CBoxProbeSelect.Items.AddRange(new object[] { "PROBE 1", "PROBE 2", "PROBE 3", "PROBE 4", "PROBE 5" });
                    break;
                case 5:
                    CBoxProbeSelect.Items.Clear();
                    CBoxProbeSelect.Items.AddRange(new object[] { "PROBE 1", "PROBE 2", "PROBE 3", "PROBE 4", "PROBE 5" });
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Switches the form to the probe picked in the combo. It shows only its CFG page, loads
        /// its configuration, refills the lookup grid and calls setGraphicInterface.
        /// isChangingProbe is true for the whole run.
        /// </summary>
        private void toolStripComboBoxProbeSelection_SelectedIndexChanged(object sender, EventArgs e)
        {
            isChangingProbe = true;

            if (tabControlSettings.TabPages.Count > 0)
            {
                tabControlSettings.TabPages.Remove(CFG_P1);
                tabControlSettings.TabPages.Remove(ALARM_P1);
                tabControlSettings.TabPages.Remove(LOOKUPTABLE_P1);
            }

            tabControlSettings.TabPages.Remove(TAB_MODBUS);
            tabControlSettings.TabPages.Remove(WIFI_PAGE);
            tabControlSettings.TabPages.Remove(TAB_SETTINGS);
            tabControlSettings.TabPages.Remove(TAB_VISY);
            tabControlSettings.TabPages.Remove(TAB_PROG);
            tabControlSettings.TabPages.Remove(TAB_HECTRON);

            tabControlSettings.TabPages.Add(CFG_P1);

            // SelectedIndex is used directly as the index into Elements for everything below.
            ID_PROBE = (short)CBoxProbeSelect.SelectedIndex;

            // Detach event handler temporarily to avoid re-entry
            toolStripComboBoxFLDModeSelection.SelectedIndexChanged -= toolStripComboBoxFLDModeSelection_SelectedIndexChanged;

            // Sets the checkbox text to "Enable Probe N". setGraphicInterface later reads this
            // text to title the tabs and reselect the combo, so this must run before it.
            switch (ID_PROBE)
            {
                case 0:
                    tabControlSettings.TabPages[tabControlSettings.TabPages.IndexOf(CFG_P1)].Text = "CFG Probe 1";
                    checkBoxEnableProbe1.Text = "Enable Probe 1";
                    break;
                case 1:
                    tabControlSettings.TabPages[tabControlSettings.TabPages.IndexOf(CFG_P1)].Text = "CFG Probe 2";
                    checkBoxEnableProbe1.Text = "Enable Probe 2";
                    break;
                case 2:
                    tabControlSettings.TabPages[tabControlSettings.TabPages.IndexOf(CFG_P1)].Text = "CFG Probe 3";
                    checkBoxEnableProbe1.Text = "Enable Probe 3";
                    break;
                case 3:
                    tabControlSettings.TabPages[tabControlSettings.TabPages.IndexOf(CFG_P1)].Text = "CFG Probe 4";
                    checkBoxEnableProbe1.Text = "Enable Probe 4";
                    break;
                case 4:
                    tabControlSettings.TabPages[tabControlSettings.TabPages.IndexOf(CFG_P1)].Text = "CFG Probe 5";
                    checkBoxEnableProbe1.Text = "Enable Probe 5";
                    break;
                default:
                    break;
            }

            LoadNewConfigurationInForm(Elements[ID_PROBE].firstFreeVolumeElement);

            #region set the LookUp table

            // The grid's validation handlers are off while rows are added from code, and are
            // restored at the end of the region.
            dataGridView1.CellValidating -= CellValidating_dataGridView;
            dataGridView1.CellValidated -= CellValidated_dataGridView;
            dataGridView1.Rows.Clear();
            int LAST_TablePoint = Elements[ID_PROBE].LAST_TablePoint;

            if (LAST_TablePoint > 0)
            {
                // LAST_TablePoint counts the points. When it is 0, the grid stays empty.
                for (int elem = 0; elem < LAST_TablePoint; elem++)
                {
                    int level = Elements[ID_PROBE].getLevel(elem);
                    int volume = Elements[ID_PROBE].getVolume(elem);

                    // A point is skipped only when it is not the first one and both its level and
                    // volume are 0. Rows are numbered from row_index, so numbering has no gaps.
                    // Example: points (0,0), (10,150), (0,0) give rows 1 and 2.
                    if (!(elem != 0 && level == 0) || volume != 0)
                    {
                        int row_index = dataGridView1.Rows.Add();
                        dataGridView1.Rows[row_index].Cells[0].Value = (row_index + 1).ToString();
                        dataGridView1.Rows[row_index].Cells[1].Value = level.ToString();
                        dataGridView1.Rows[row_index].Cells[2].Value = volume.ToString();
                    }
                }
            }

            dataGridView1.ScrollBars = ScrollBars.Both;
            groupBoxLookupTable.ResumeLayout(performLayout: true);
            dataGridView1.PerformLayout();

            // Scrolls to the last row and puts the current cell in its level column. An empty grid
            // is left as it is.
            if (dataGridView1.Rows.Count > 0)
            {
                int last_row_index = dataGridView1.Rows.Count - 1;
                dataGridView1.FirstDisplayedScrollingRowIndex = last_row_index;
                dataGridView1.CurrentCell = dataGridView1.Rows[last_row_index].Cells[1];
            }

            dataGridView1.CellValidating += CellValidating_dataGridView;
            dataGridView1.CellValidated += CellValidated_dataGridView;

            #endregion

            // Re-attach event handler
            toolStripComboBoxFLDModeSelection.SelectedIndexChanged -= toolStripComboBoxFLDModeSelection_SelectedIndexChanged;
            // Removing before adding leaves exactly one subscription, even if the handler is
            // already attached.
            toolStripComboBoxFLDModeSelection.SelectedIndexChanged += toolStripComboBoxFLDModeSelection_SelectedIndexChanged;

            // For a probe with a serial, this rebuilds the tabs with alarm, lookup and settings
            // pages, titled from the checkbox text set above.
            setGraphicInterface();

            isChangingProbe = false;

            // To hide "HECTRON", "MODBUS", "VISY" tabs to display only "CFG Probe 1" tabs
            tabControlSettings.SelectedTab = CFG_P1;
        }

        /// <summary>
        /// Unchecking writes "0" into the serial box. Its TextChanged handler parses that and
        /// stores serial 0 in the current element.
        /// </summary>
        private void checkBoxEnableProbe1_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxEnableProbe1.Checked)
            {
                textBoxSerialNumberProbe1.Enabled = true;
                labelSerialNumberProbe1.Enabled = true;
            }
            else
            {
                textBoxSerialNumberProbe1.Enabled = false;
                labelSerialNumberProbe1.Enabled = false;
                textBoxSerialNumberProbe1.Text = "0";
            }
        }

        /// <summary>
        /// Shows only the display settings page and blanks the probe combo's text.
        /// </summary>
        private void dISPLAYSETTINGToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GUI_Hide_Tab();


            tabControlSettings.TabPages.Add(TAB_SETTINGS);
            CBoxProbeSelect.Text = "";
        }

        /// <summary>
        /// Writes the typed serial into Elements[ID_PROBE]. The tabs are rebuilt only when the
        /// serial changes between zero and non-zero: either a set serial is cleared, or the first
        /// digit is typed while it is zero.
        /// </summary>
        private void textBoxSerialNumberProbe1_TextChanged(object sender, EventArgs e)
        {
            string text = textBoxSerialNumberProbe1.Text.Trim();
            if (string.IsNullOrEmpty(text))
            {
                // Clearing an already-zero serial does nothing more, so emptying the box twice
                // does not rebuild the tabs.
                bool hadSN = Elements[ID_PROBE].ProbeSN != 0;
                Elements[ID_PROBE].ProbeSN = 0;
                if (hadSN) setGraphicInterface();
                return;
            }

            if (int.TryParse(text, out int serial))
            {
                bool wasZero = Elements[ID_PROBE].ProbeSN == 0;
                Elements[ID_PROBE].ProbeSN = serial;
                // On the change from zero to non-zero, the rebuilt tab set shows all probe pages.
                // Focus and the caret are put back at the end of the box so typing can go on.
                if (wasZero)
                {
                    setGraphicInterface();
                    tabControlSettings.SelectedTab = CFG_P1;
                    textBoxSerialNumberProbe1.Focus();
                    textBoxSerialNumberProbe1.SelectionStart = textBoxSerialNumberProbe1.Text.Length;
                }
            }
            else
            {
                // Text that is not an int, such as "12a" or a number beyond int range, is replaced
                // by the stored serial or by empty text. That assignment runs this handler again
                // on valid text, so the element keeps its old serial.
                MessageBox.Show(this, "The entered char is not a number.", "Not a number", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxSerialNumberProbe1.Text = Elements[ID_PROBE].ProbeSN > 0 ? Elements[ID_PROBE].ProbeSN.ToString() : "";
                textBoxSerialNumberProbe1.SelectionStart = textBoxSerialNumberProbe1.Text.Length;
            }
        }

        /// <summary>
        /// Removes every settings page, both probe and mode pages. setGraphicInterface calls it
        /// before adding pages back.
        /// </summary>
        private void RemoveAllProbeTabs()
        {
            tabControlSettings.TabPages.Remove(CFG_P1);
            tabControlSettings.TabPages.Remove(ALARM_P1);
            tabControlSettings.TabPages.Remove(LOOKUPTABLE_P1);

            tabControlSettings.TabPages.Remove(TAB_MODBUS);
            tabControlSettings.TabPages.Remove(WIFI_PAGE);
            tabControlSettings.TabPages.Remove(TAB_SETTINGS);
            tabControlSettings.TabPages.Remove(TAB_VISY);
            tabControlSettings.TabPages.Remove(TAB_PROG);
            tabControlSettings.TabPages.Remove(TAB_HECTRON);
        }

        /// <summary>
        /// Rebuilds the tab set for the current probe. The isUpdatingUI flag makes nested calls
        /// return at once, and finally clears the flag even when an exception is thrown.
        /// </summary>
        private void setGraphicInterface()
        {
            if (isUpdatingUI) return;
            isUpdatingUI = true;
            try
            {
                RemoveAllProbeTabs();

                // A probe with a serial gets the CFG, alarm, lookup and settings pages with the
                // tank group enabled. Without a serial, only CFG is shown and the group is
                // disabled, leaving the serial box to fill in.
                if (Elements[ID_PROBE].ProbeSN != 0)
                {
                    groupBoxTankProperty.Enabled = true;

                    tabControlSettings.TabPages.Add(CFG_P1);
                    tabControlSettings.TabPages.Add(ALARM_P1);
                    tabControlSettings.TabPages.Add(LOOKUPTABLE_P1);
                    tabControlSettings.TabPages.Add(TAB_SETTINGS);

                    // Detached so that setting SelectedIndex below does not run the probe
                    // selection handler, which calls back into this method.
                    CBoxProbeSelect.SelectedIndexChanged -= toolStripComboBoxProbeSelection_SelectedIndexChanged;

                    // The probe number comes from the checkbox text. Text that matches no case
                    // leaves the titles and the selection unchanged.
                    switch (checkBoxEnableProbe1.Text)
                    {
                        case "Enable Probe 1":
                            CFG_P1.Text = "CFG Probe 1";
                            ALARM_P1.Text = "ALARM Probe 1";
                            LOOKUPTABLE_P1.Text = "LOOKUP TABLE Probe 1";
                            CBoxProbeSelect.SelectedIndex = 0;
                            break;
                        case "Enable Probe 2":
                            CFG_P1.Text = "CFG Probe 2";
                            ALARM_P1.Text = "ALARM Probe 2";
                            LOOKUPTABLE_P1.Text = "LOOKUP TABLE Probe 2";
                            CBoxProbeSelect.SelectedIndex = 1;
                            break;
                        case "Enable Probe 3":
                            CFG_P1.Text = "CFG Probe 3";
                            ALARM_P1.Text = "ALARM Probe 3";
                            LOOKUPTABLE_P1.Text = "LOOKUP TABLE Probe 3";
                            CBoxProbeSelect.SelectedIndex = 2;
                            break;
                        case "Enable Probe 4":
                            CFG_P1.Text = "CFG Probe 4";
                            ALARM_P1.Text = "ALARM Probe 4";
                            LOOKUPTABLE_P1.Text = "LOOKUP TABLE Probe 4";
                            CBoxProbeSelect.SelectedIndex = 3;
                            break;
                        case "Enable Probe 5":
                            CFG_P1.Text = "CFG Probe 5";
                            ALARM_P1.Text = "ALARM Probe 5";
                            LOOKUPTABLE_P1.Text = "LOOKUP TABLE Probe 5";
                            CBoxProbeSelect.SelectedIndex = 4;
                            break;
                    }

                    CBoxProbeSelect.SelectedIndexChanged += toolStripComboBoxProbeSelection_SelectedIndexChanged;
                }
                else
                {
                    groupBoxTankProperty.Enabled = false;
                    tabControlSettings.TabPages.Add(CFG_P1);
                }

                UpdateActiveModeSelection();
            }
            finally
            {
                isUpdatingUI = false;
            }


        }

        /// <summary>
        /// Stores row 0's index in bits 0–3 of the data map before the duplicate check. The mask
        /// keeps only bits 4–19 of the old value. Example: map 0x321 with index 7 becomes 0x327.
        /// </summary>
        private void comboBoxRow0_SelectedIndexChanged(object sender, EventArgs e)
        {
            int value = Elements[0].Modbus_DataMap_Grp1;
            value &= 0b1111_1111_1111_1111_0000;
            value |= 0b0000_00000_1111 & comboBoxRow0.SelectedIndex;
            Elements[0].Modbus_DataMap_Grp1 = value;

            // Choosing "None" sets the type to None and skips the duplicate check, so several rows
            // can be None at once.
            if (comboBoxRow0.SelectedIndex == comboBoxRow0.Items.IndexOf("None"))
            {
                comboBoxRow0Type.SelectedIndex = comboBoxRow0Type.Items.IndexOf("None");
            }
            else if (comboBoxRow0.SelectedIndex == comboBoxRow1.SelectedIndex ||
                comboBoxRow0.SelectedIndex == comboBoxRow2.SelectedIndex ||
                comboBoxRow0.SelectedIndex == comboBoxRow3.SelectedIndex ||
                comboBoxRow0.SelectedIndex == comboBoxRow4.SelectedIndex)
            {
                // On a duplicate, resetting the row to "None" runs this handler again, which
                // writes None's index into the nibble.
                MessageBox.Show(this, "The selected address is already being used.", "Attention: wrong address", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                comboBoxRow0.SelectedIndex = comboBoxRow0.Items.IndexOf("None");
                comboBoxRow0Type.SelectedIndex = comboBoxRow0Type.Items.IndexOf("None");
            }
        }

        /// <summary>
        /// Row 1 uses bits 4–7. Example: map 0x321 with index 5 becomes 0x351. It returns early on
        /// "None" where the other rows use else-if, with the same effect.
        /// </summary>
        private void comboBoxRow1_SelectedIndexChanged(object sender, EventArgs e)
        {
            int value = Elements[0].Modbus_DataMap_Grp1;
            value &= 0b1111_1111_1111_0000_1111;
            value |= 0b0000_1111_0000 & (comboBoxRow1.SelectedIndex << 4);
            Elements[0].Modbus_DataMap_Grp1 = value;

            if (comboBoxRow1.SelectedIndex == comboBoxRow1.Items.IndexOf("None"))
            {
                comboBoxRow1Type.SelectedIndex = comboBoxRow1Type.Items.IndexOf("None");
                return;
            }
            if (comboBoxRow1.SelectedIndex == comboBoxRow0.SelectedIndex ||
                comboBoxRow1.SelectedIndex == comboBoxRow2.SelectedIndex ||
                comboBoxRow1.SelectedIndex == comboBoxRow3.SelectedIndex ||
                comboBoxRow1.SelectedIndex == comboBoxRow4.SelectedIndex)
            {
                MessageBox.Show(this, "The selected address is already being used.", "Attention: wrong address", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                comboBoxRow1.SelectedIndex = comboBoxRow1.Items.IndexOf("None");
                comboBoxRow1Type.SelectedIndex = comboBoxRow1Type.Items.IndexOf("None");
            }
        }

        /// <summary>
        /// Row 2 uses bits 8–11. The mask keeps bits 0–7 and 12–19, and the same "None" and
        /// duplicate rules apply.
        /// </summary>
        private void comboBoxRow2_SelectedIndexChanged(object sender, EventArgs e)
        {
            int value = Elements[0].Modbus_DataMap_Grp1;
            value &= 0b1111_1111_0000_1111_1111;
            value |= 0b0000_1111_0000_0000 & (comboBoxRow2.SelectedIndex << 8);
            Elements[0].Modbus_DataMap_Grp1 = value;

            if (comboBoxRow2.SelectedIndex == comboBoxRow2.Items.IndexOf("None"))
            {
                comboBoxRow2Type.SelectedIndex = comboBoxRow2Type.Items.IndexOf("None");
            }
            else if (comboBoxRow2.SelectedIndex == comboBoxRow0.SelectedIndex ||
                comboBoxRow2.SelectedIndex == comboBoxRow1.SelectedIndex ||
                comboBoxRow2.SelectedIndex == comboBoxRow3.SelectedIndex ||
                comboBoxRow2.SelectedIndex == comboBoxRow4.SelectedIndex)
            {
                MessageBox.Show(this, "The selected address is already being used.", "Attention: wrong address", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                comboBoxRow2.SelectedIndex = comboBoxRow2.Items.IndexOf("None");
                comboBoxRow2Type.SelectedIndex = comboBoxRow2Type.Items.IndexOf("None");
            }
        }

        /// <summary>
        /// Row 3 uses bits 12–15. Example: map 0x00321 with index 4 becomes 0x04321.
        /// </summary>
        private void comboBoxRow3_SelectedIndexChanged(object sender, EventArgs e)
        {
            int value = Elements[0].Modbus_DataMap_Grp1;
            value &= 0b1111_0000_1111_1111_1111;
            value |= 0b0000_1111_0000_0000_0000 & (comboBoxRow3.SelectedIndex << 12);
            Elements[0].Modbus_DataMap_Grp1 = value;

            if (comboBoxRow3.SelectedIndex == comboBoxRow3.Items.IndexOf("None"))
            {
                comboBoxRow3Type.SelectedIndex = comboBoxRow3Type.Items.IndexOf("None");
            }
            else if (comboBoxRow3.SelectedIndex == comboBoxRow0.SelectedIndex ||
                comboBoxRow3.SelectedIndex == comboBoxRow1.SelectedIndex ||
                comboBoxRow3.SelectedIndex == comboBoxRow2.SelectedIndex ||
                comboBoxRow3.SelectedIndex == comboBoxRow4.SelectedIndex)
            {
                MessageBox.Show(this, "The selected address is already being used.", "Attention: wrong address", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                comboBoxRow3.SelectedIndex = comboBoxRow3.Items.IndexOf("None");
                comboBoxRow3Type.SelectedIndex = comboBoxRow3Type.Items.IndexOf("None");
            }
        }
    }
}
