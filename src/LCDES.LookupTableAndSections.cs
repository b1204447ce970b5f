/*
 * Edits the settings form's alarm, relay and lookup-table data for the selected probe, and fills
 * the form's sections from the probe list `Elements`. Per-probe values come from
 * `Elements[ID_PROBE]`, while display, region, mode and bus settings are read from `Elements[0]`.
 * The level/volume table lives both in `dataGridView1` and in the probe's level and volume arrays.
 * `LAST_TablePoint`, `LevelUpdate` and `VolumeUpdate` track how many rows are complete and whether
 * the next row is half filled. Cell validation, CSV import, delete-all and configuration loading
 * all update that shared state, then call `ControlLUTMenu` to decide whether rows may be added and
 * whether export and delete are enabled. CSV import detaches the validation handler while it
 * refills the grid and attaches it again afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using System.Resources;
using System.Security.Cryptography;
namespace LORNEFEN
{
    public partial class LCDES : System.Windows.Forms.Form
    {

        #region Various Events

        /// <summary>
        /// Runs on every keystroke and writes the parsed value straight into `THAllarm`, so the
        /// model tracks the text box without a separate commit step. Replacing dots with commas
        /// lets both separators parse under `CommaDecimal`: typing "12.5" becomes "12,5" and stores
        /// 12.5. When parsing fails, `THAllarm` keeps its previous value.
        /// </summary>
        private void TextChanged_TempHighAlarm(System.Object sender, System.EventArgs e)
        {
            string text = "";
            try
            {
                text = textBoxTempHAlarm.Text;

                if (text.Contains("."))
                {
                    //normalizza per il "," della cultura italiana.
                    text = text.Replace(".", ",");
                }

                Elements[ID_PROBE].THAllarm = Convert.ToSingle(text, CommaDecimal);
            }
            catch (System.FormatException)
            {

                // An empty box or a lone "-" is a normal in-progress entry, such as someone
                // starting a negative number. These fail to parse but raise no message. Any other
                // unparsable text, such as "1x" or "a", triggers the prompt.
                if (text.Length > 1 || (text.Length == 1 && text[0].ToString() != "-"))
                {
                    DialogResult result = MessageBox.Show(this, "The entered char is not a number.", "Not a number", MessageBoxButtons.RetryCancel);
                    if (result == DialogResult.Cancel || result == DialogResult.No)
                    {

                        // Cancel restores the default high alarm of 90. The default uses a comma
                        // to match the text after the normalization above, and Convert.ToSingle
                        // parses it in the comma-decimal culture, like user input.
                        Elements[ID_PROBE].THAllarm = Convert.ToSingle(textBoxTempHighText, CommaDecimal);

                        // Assigning `Text` raises this handler again, which re-parses the restored
                        // default and leaves model and box in agreement.
                        textBoxTempHAlarm.Text = Convert.ToString(Elements[ID_PROBE].THAllarm);
                    }
                    else if (result == DialogResult.Retry)
                    {

                        // Retry assumes the last typed character is the bad one and drops it:
                        // "12a" becomes "12". The assignment re-enters this handler, which then
                        // stores 12. Text of length one becomes empty, which is tolerated silently
                        // above.
                        textBoxTempHAlarm.Text = text.Remove(text.Length - 1);

                        // Refocusing and putting the caret at the end lets typing continue where
                        // it stopped instead of selecting the whole value.
                        textBoxTempHAlarm.Focus();
                        textBoxTempHAlarm.Select(textBoxTempHAlarm.Text.Length, 0);
                    }
                }
            }
        }
        /// <summary>
        /// Checks the high/low ordering only when Enter is pressed, because the text handler stores
        /// every keystroke and intermediate values would otherwise be rejected. Equal values pass;
        /// only a high alarm strictly below `TLAllarm` is reset to the default.
        /// </summary>
        private void KeyDown_TempHighAlarm(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (Elements[ID_PROBE].THAllarm < Elements[ID_PROBE].TLAllarm)
                {
                    MessageBox.Show(this, "The temperature entered must be greater than lower temperature.", "Wrong value", MessageBoxButtons.OK);

                    Elements[ID_PROBE].THAllarm = Convert.ToSingle(textBoxTempHighText, CommaDecimal);

                    textBoxTempHAlarm.Text = Convert.ToString(Elements[ID_PROBE].THAllarm);
                }
            }
        }
        /// <summary>
        /// Repeats the Enter-key ordering check when focus leaves the box, so a value reached
        /// without pressing Enter is still checked.
        /// </summary>
        private void Leave_TempHighwAlarm(System.Object sender, System.EventArgs e)
        {
            if (Elements[ID_PROBE].THAllarm < Elements[ID_PROBE].TLAllarm)
            {
                MessageBox.Show(this, "The temperature entered must be greater than lower temperature.", "Wrong value", MessageBoxButtons.OK);

                Elements[ID_PROBE].THAllarm = Convert.ToSingle(textBoxTempHighText, CommaDecimal);

                textBoxTempHAlarm.Text = Convert.ToString(Elements[ID_PROBE].THAllarm);
            }
        }
        /// <summary>
        /// Stores the firmware's relay code for the chosen label into `RAAllarm`.
        /// `UpdateAlarmTabSection` later selects `Items[RAAllarm]`, so the combo's item order must
        /// follow the same 0–8 sequence for the value to come back as the same label. Text that
        /// matches no case is stored as 0, the same as "FAILURE".
        /// </summary>
        private void IndexChanged_Rele1(System.Object sender, System.EventArgs e)
        { //Change the index to order that i have in the firmare
            int indexORDER;
            switch (comboBoxReleN1.SelectedItem.ToString()) //0 FAIL, 1 TL, 2 TH, 3 LL, 4 L, 5 H, 6 HH, 7 Water. 8 NONE
            {
                case "FAILURE":
                    indexORDER = 0;
                    break;
                case "TEMP LOW":
                    indexORDER = 1;
                    break;
                case "TEMP HIGH":
                    indexORDER = 2;
                    break;
                case "P LL ALARM":
                    indexORDER = 3;
                    break;
                case "P L ALARM":
                    indexORDER = 4;
                    break;
                case "P H ALARM":
                    indexORDER = 5;
                    break;
                case "P HH ALARM":
                    indexORDER = 6;
                    break;
                case "WATER HIGH":
                    indexORDER = 7;
                    break;
                case "NONE":
                    indexORDER = 8;
                    break;
                default:
                    indexORDER = 0;
                    break;

            }
            Elements[ID_PROBE].RAAllarm = indexORDER;
        }
        /// <summary>
        /// Same label-to-code mapping as relay 1, stored into `RBAllarm`. Like relay 1, it is read
        /// back by index in `UpdateAlarmTabSection`.
        /// </summary>
        private void IndexChanged_Rele2(System.Object sender, System.EventArgs e)
        { //Change the index to order that i have in the firmare
            int indexORDER;
            switch (comboBoxReleN2.SelectedItem.ToString()) //0 FAIL, 1 TL, 2 TH, 3 LL, 4 L, 5 H, 6 HH, 7 Water. 8 NONE
            {
                case "FAILURE":
                    indexORDER = 0;
                    break;
                case "TEMP LOW":
                    indexORDER = 1;
                    break;
                case "TEMP HIGH":
                    indexORDER = 2;
                    break;
                case "P LL ALARM":
                    indexORDER = 3;
                    break;
                case "P L ALARM":
                    indexORDER = 4;
                    break;
                case "P H ALARM":
                    indexORDER = 5;
                    break;
                case "P HH ALARM":
                    indexORDER = 6;
                    break;
                case "WATER HIGH":
                    indexORDER = 7;
                    break;
                case "NONE":
                    indexORDER = 8;
                    break;
                default:
                    indexORDER = 0;
                    break;

            }
            Elements[ID_PROBE].RBAllarm = indexORDER;
        }
        /// <summary>
        /// Validates one table cell. Column 1 holds the level and column 2 the volume; both must be
        /// non-negative integers. Cancelling on bad input keeps the cell in edit mode. Row
        /// `LAST_TablePoint` is the row being filled. Each column raises its own flag when that
        /// row's value is stored. Once both flags are set, the row is numbered and becomes
        /// complete. Every exit calls `ControlLUTMenu`, so adding rows stays blocked while one flag
        /// is pending.
        /// </summary>
        private void CellValidating_dataGridView(object sender, DataGridViewCellValidatingEventArgs e)
        {
            dataGridView1.Rows[e.RowIndex].ErrorText = String.Empty;
            // The placeholder row for adding new rows holds no data yet, so only the menu state is
            // refreshed.
            if (dataGridView1.Rows[e.RowIndex].IsNewRow)
            {
                ControlLUTMenu();
                return;
            }

            int newInteger;

            if (!int.TryParse(e.FormattedValue.ToString(), out newInteger) || newInteger < 0)
            {
                e.Cancel = true;
                ControlLUTMenu();
                return;
            }

            // Logica di reset se la tabella viene svuotata
            if (dataGridView1.RowCount <= 1)
            {
                // With no data row left in the grid, the probe's level and volume arrays are
                // emptied, so stale points cannot follow the new entries.
                Elements[ID_PROBE].cleanVolume();
                Elements[ID_PROBE].cleanLevel();
            }

            switch (e.ColumnIndex)
            {
                case 1:
                    // The first row's level is never stored here; it is the fixed starting point
                    // of the table.
                    if (e.RowIndex > 0)
                    {
                        // Levels must not decrease. A value below the previous row's stored level
                        // is blanked in the cell and not stored. The edit is not cancelled, so no
                        // error is shown. For example, a previous level of 300 and an entry of 250
                        // leave the cell empty.
                        if (Elements[ID_PROBE].getLevel(e.RowIndex - 1) > newInteger)
                        {
                            e.Cancel = false;
                            dataGridView1.Rows[e.RowIndex].ErrorText = string.Empty;
                            dataGridView1.Rows[e.RowIndex].Cells[1].Value = string.Empty;
                            dataGridView1.RefreshEdit();
                        }
                        else
                        {
                            Elements[ID_PROBE].setLevel(e.RowIndex, newInteger);
                            // `LevelUpdate` is raised only for the row currently being filled, so
                            // editing an already-complete row changes its level without advancing
                            // the table.
                            if (e.RowIndex == Elements[ID_PROBE].LAST_TablePoint)
                                Elements[ID_PROBE].LevelUpdate = true;
                        }
                    }
                    break;
                case 2:
                    // Volumes are stored for any row, including the first, with no ordering check
                    // against the previous row.
                    Elements[ID_PROBE].setVolume(e.RowIndex, newInteger);
                    if (e.RowIndex == Elements[ID_PROBE].LAST_TablePoint)
                        Elements[ID_PROBE].VolumeUpdate = true;
                    break;
            }

            // Gestione avanzamento riga
            if (Elements[ID_PROBE].VolumeUpdate && Elements[ID_PROBE].LevelUpdate)
            {
                // Both halves of the pending row are in, so the flags are cleared before
                // advancing; otherwise the next edit would advance again.
                Elements[ID_PROBE].VolumeUpdate = Elements[ID_PROBE].LevelUpdate = false;

                // Aggiorna la riga corrente con l'indice
                dataGridView1.Rows[Elements[ID_PROBE].LAST_TablePoint - 1].Cells[0].Value = Convert.ToString(Elements[ID_PROBE].LAST_TablePoint);

                // Worked example with `LAST_TablePoint` at 3: once row index 3 has both values,
                // index 2 is labelled "3", the counter becomes 4, and index 3 is labelled "4". The
                // counter always equals the number of completed rows.
                Elements[ID_PROBE].LAST_TablePoint++;

                dataGridView1.Rows[Elements[ID_PROBE].LAST_TablePoint - 1].Cells[0].Value = Convert.ToString(Elements[ID_PROBE].LAST_TablePoint);
            }

            ControlLUTMenu();
        }

        private void CellValidated_dataGridView(object sender, DataGridViewCellEventArgs e)
        {
            // Clears any row error text once the cell has passed validation.
            dataGridView1.Rows[e.RowIndex].ErrorText = null;
        }
        /// <summary>
        /// Writes the table to a semicolon-separated file with one "level;volume" line per row. The
        /// index column is left out, and this is the same layout the import reads back.
        /// </summary>
        private void Click_ExportToCSV(System.Object sender, System.EventArgs e)
        {
            string fileName = "";

            // APPLICABILE SOLO E SOLO SE CE UN'ULTIMA RIGA MEZZA MODIFICATA !! 
            if (dataGridView1.RowCount > Elements[ID_PROBE].LAST_TablePoint)
            {
                // SE MEZZA MODIFICATA, L'ULTIMA RIGA SARA' IN EDIT MODE 
                if (dataGridView1.Rows[Elements[ID_PROBE].LAST_TablePoint].Cells[1].IsInEditMode == true ||
                    dataGridView1.Rows[Elements[ID_PROBE].LAST_TablePoint].Cells[2].IsInEditMode == true)
                {
                    DialogResult result = MessageBox.Show("The last row of the table has been partially edited. Proceed with the export.", "Export WARNING", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                    if (result == DialogResult.Cancel)
                    {
                        return;
                    }
                }
            }

            SaveFileDialog saveFileDialog1 = new SaveFileDialog()
            {
                InitialDirectory = Directory.GetCurrentDirectory(),
                Title = "Save CSV Files",

                CheckPathExists = true,
                DefaultExt = "CSV",
                Filter = "CSV (*.csv)|*.csv",
                FilterIndex = 2,
                RestoreDirectory = true
            };
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                fileName = saveFileDialog1.FileName;


                // The existing file is deleted first, and an `IOException` there stops the export
                // before anything is written.
                if (System.IO.File.Exists(fileName) == true)
                {
                    try
                    {
                        System.IO.File.Delete(fileName);
                    }
                    catch (IOException excpt)
                    {
                        MessageBox.Show(this, "It wasn't possible to write the data to the disk.\n" + excpt.Message, "Write Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                try
                {
                    int cols;

                    string linea = string.Empty;

                    foreach (DataGridViewRow item in dataGridView1.Rows)
                    {
                        if (item.IsNewRow == false)
                        {
                            for (cols = 1; cols < item.Cells.Count; cols++) //It starts from the second because it doesn't serve the first --> index.
                            {
                                if (item.Cells[cols].Value != null)
                                {
                                    // Each non-null value has trailing commas trimmed and inner
                                    // commas turned into semicolons, then gets a ";" separator. A
                                    // row holding 120 and 500 builds "120;500;". The final
                                    // separator is then removed and CRLF is appended, giving
                                    // "120;500\r\n".
                                    linea += item.Cells[cols].Value.ToString().TrimEnd(new char[] { ',' }).Replace(",", ";") + ";";
                                }
                            }
                            linea = linea.Remove(linea.Length - 1);
                            linea += "\r\n";
                        }
                    }
                    // The whole text is built in memory and written once as UTF-8.
                    System.IO.File.WriteAllText(fileName, linea, Encoding.UTF8);
                    MessageBox.Show(this, "Your file was generated and its ready for use.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                catch (IOException excpt)
                {
                    MessageBox.Show(this, "The export process generated an exception." + excpt.Message, "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }



            }
        }
        /// <summary>
        /// Loads a table from a semicolon-separated file. The file is first validated in full, and
        /// any rejection returns before the grid or the probe data is changed. Only after it passes
        /// are both cleared and refilled. The level is read from the first field and the volume
        /// from the second.
        /// </summary>
        private void Click_ImportFromCSV(System.Object sender, System.EventArgs e)
        {
            StreamReader objReader = null;

            OpenFileDialog openFileDialog1 = new OpenFileDialog()
            {
                InitialDirectory = Directory.GetCurrentDirectory(),
                Title = "Open CSV Files",
                CheckFileExists = true,
                CheckPathExists = true,
                DefaultExt = "CSV",
                Filter = "CSV (*.csv)|*.csv",
                FilterIndex = 2,
                RestoreDirectory = true
            };
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The `using` block disposes the reader on every exit, including the early
                    // returns after a failed check.
                    if ((objReader = new StreamReader(openFileDialog1.FileName)) != null)
                    {

                        //Read all the text in the csv file at once.
                        using (objReader)
                        {
                            string allText = objReader.ReadToEnd();

                            // Splitting on CRLF, CR or LF accepts files from any platform. Blank
                            // lines are dropped before counting rows.
                            string[] linesArray = allText.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);

                            

                            // =========================================================================
                            // LOGICA DI VALIDAZIONE (Prima di toccare la tabella)
                            // =========================================================================

                            int zeroCount = 0;
                            // Starting at -1 lets the first parsed row pass the ordering check
                            // whatever its values, since both are non-negative.
                            int prevVol = -1;
                            int prevLvl = -1;
                            int rowIdx = 0;

                            foreach (string str in linesArray)
                            {
                                string[] parts = str.Split(';');
                                // Lines with fewer than two fields, or whose fields are not
                                // integers such as a header, are ignored by the checks. They still
                                // advance `rowIdx`, so the reported row number counts every
                                // non-empty line.
                                if (parts.Length < 2) { rowIdx++; continue; }

                                if (int.TryParse(parts[0], out int curLvl) && int.TryParse(parts[1], out int curVol))
                                {
                                    // Rilevamento 0Litre ripetuti
                                    if (curVol == 0) zeroCount++;

                                    // Controllo inversione: la nuova riga deve essere >= della precedente
                                    if (curVol < prevVol || curLvl < prevLvl)
                                    {
                                        // Level and volume must each be non-decreasing. For
                                        // example, "0;0", "10;5", "8;20" stops at row 3 because 8
                                        // is below 10.
                                        MessageBox.Show(this,
                                            $"Invalid CSV: Data inversion detected at row {rowIdx + 1}.\n" +
                                            $"Level {curLvl} or Volume {curVol} is lower than previous.\n" +
                                            "Please fix the table and try again.",
                                            "Validation Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        return; // Interrompe l'importazione: la tabella attuale resta intatta
                                    }

                                    prevVol = curVol;
                                    prevLvl = curLvl;
                                }
                                rowIdx++;
                            }

                            // Se ci sono più di una riga di 0L
                            if (zeroCount > 1)
                            {
                                // More than one point with volume 0 is rejected. For example,
                                // "0;0" followed by "15;0" gives a zero count of 2 and aborts the
                                // import.
                                MessageBox.Show(this,
                                    "Invalid CSV: Multiple 0Litre points detected.\n" +
                                    "Please keep only the highest zero-point and try again.",
                                    "Validation Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return; // Interrompe l'importazione
                            }

                            // =========================================================================
                            // FINE VALIDAZIONE - IMPORTAZIONE SICURA
                            // =========================================================================

                            int idxcount = 1;

                            // The validation handler is detached so the bulk changes below,
                            // including moving `CurrentCell`, do not run the per-cell checks or
                            // the `LAST_TablePoint` bookkeeping. It is attached again once the
                            // grid is rebuilt.
                            dataGridView1.CellValidating -= new DataGridViewCellValidatingEventHandler(this.CellValidating_dataGridView);

                            dataGridView1.SuspendLayout();
                            dataGridView1.Rows.Clear();

                            // Pulisce i dati vecchi dalla probe in memoria prima dell'import
                            Elements[ID_PROBE].cleanVolume();
                            Elements[ID_PROBE].cleanLevel();

                            dataGridView1.Columns[0].DefaultCellStyle.BackColor = Color.LightGray;

                            // The progress bar is driven only when the tab at index 2 is selected.
                            if (tabControlSettings.SelectedIndex == 2)
                            {
                                toolStripSendDataProgressBar.Visible = true;
                                toolStripSendDataProgressBar.Minimum = 0;
                                toolStripSendDataProgressBar.Maximum = linesArray.Length;
                                toolStripSendDataProgressBar.Value = 0;
                                toolStripSendDataProgressBar.Step = 1;
                            }

                            foreach (string str in linesArray)
                            {
                                string[] strArray = str.Split(new char[] { ';' });

                                // Lines the validation skipped, such as a header row, are
                                // skipped here too.
                                if (strArray.Length >= 2 && int.TryParse(strArray[0], out int level) && int.TryParse(strArray[1], out int volume))
                                {
                                    // The grid shows the original field text, and the parsed
                                    // integers go into the probe at zero-based index `idxcount -
                                    // 1`. This keeps grid row *n* and probe point *n* aligned.
                                    dataGridView1.Rows.Add(new[] { idxcount.ToString(), strArray[0], strArray[1] });

                                    Elements[ID_PROBE].setLevel(idxcount - 1, level);
                                    Elements[ID_PROBE].setVolume(idxcount - 1, volume);

                                    idxcount++;

                                    if (tabControlSettings.SelectedIndex == 2)
                                        toolStripSendDataProgressBar.PerformStep();
                                }
                            }

                            // After the loop `idxcount` is one past the last imported row, so
                            // `LAST_TablePoint` becomes the number of imported points and every
                            // imported row counts as complete.
                            Elements[ID_PROBE].LAST_TablePoint = idxcount - 1;

                            UpdatePointsUI();

                            dataGridView1.ScrollBars = ScrollBars.Both;
                            dataGridView1.ResumeLayout();
                            dataGridView1.PerformLayout();

                            ControlLUTMenu();

                            if (dataGridView1.Rows.Count > 0)
                            {
                                // The first row is locked so the table's starting point cannot be
                                // edited. The view scrolls to the end, with the last row's level
                                // cell made current.
                                dataGridView1.Rows[0].ReadOnly = true;
                                dataGridView1.FirstDisplayedScrollingRowIndex = dataGridView1.Rows.Count - 1;
                                dataGridView1.CurrentCell = dataGridView1[1, dataGridView1.Rows.Count - 1];
                            }

                            dataGridView1.CellValidating += new DataGridViewCellValidatingEventHandler(this.CellValidating_dataGridView);

                            MessageBox.Show(this, "The selected table data has been correctly loaded.", "Load table.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                            if (tabControlSettings.SelectedIndex == 2)
                            {
                                toolStripSendDataProgressBar.Visible = false;
                            }
                        }
                    }
                }
                catch (Exception excpt)
                {
                    // Any failure while reading or filling hides the progress bar before the
                    // message is shown.
                    toolStripSendDataProgressBar.Visible = false;
                    MessageBox.Show(this, "Error: Could not read file from disk.\nOriginal error: " + excpt.Message, "Reading Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        /// <summary>
        /// After confirmation, resets the table to one point with level 0 and volume 0, labelled
        /// "1". Both update flags are cleared and `LAST_TablePoint` is set to 1, so the next blank
        /// row, at index 1, is the one to fill. Export, delete and adding rows are switched off.
        /// `ControlLUTMenu` re-enables them as validation adds points.
        /// </summary>
        private void buttonDeleteAllTable_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBox.Show(this, "All the rows in the table will be deleted.\nAre you sure you want to proceed?.", "Delete Table", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (dr == DialogResult.OK)
            {
                dataGridView1.Rows.Clear();

                Elements[ID_PROBE].cleanVolume();
                Elements[ID_PROBE].cleanLevel();

                Elements[ID_PROBE].VolumeUpdate = false;
                Elements[ID_PROBE].LevelUpdate = false;
                Elements[ID_PROBE].LAST_TablePoint = 1;
                dataGridView1.Rows.Add();
                dataGridView1.Rows[Elements[ID_PROBE].LAST_TablePoint - 1].Cells[0].Value = Convert.ToString(Elements[ID_PROBE].LAST_TablePoint);
                dataGridView1.Rows[Elements[ID_PROBE].LAST_TablePoint - 1].Cells[1].Value = Convert.ToString(0);
                dataGridView1.Rows[Elements[ID_PROBE].LAST_TablePoint - 1].Cells[2].Value = Convert.ToString(0);
                dataGridView1.Columns[0].DefaultCellStyle.BackColor = Color.LightGray;
                dataGridView1.Rows[Elements[ID_PROBE].LAST_TablePoint - 1].ReadOnly = false;

                dataGridView1.Rows.Add();

                dataGridView1.CurrentCell = dataGridView1[2, 0];

                buttonExportAllTableProbe1.Enabled = false;
                dataGridView1.AllowUserToAddRows = false;
                buttonDeleteAllTableProbe1.Enabled = false;
                UpdatePointsUI();
            }
        }

        /// <summary>
        /// Shows the number of completed points and the volume of the last one. With
        /// `LAST_TablePoint` at 5 it reads `getVolume(4)`. With no points, or a probe index outside
        /// `Elements`, nothing is read from the probe.
        /// </summary>
        private void UpdatePointsUI()
        {
            int probeIndex = ID_PROBE;

            if (probeIndex >= 0 && probeIndex < Elements.Count)
            {
                int totalPoints = Elements[probeIndex].LAST_TablePoint;
                lblTotalPoints.Text = $"Points : {totalPoints}";

                if (totalPoints > 0)
                {
                    // Recupera l'ultimo volume inserito
                    lblMaxVolume.Text = $"Max Volume : {Elements[probeIndex].getVolume(totalPoints - 1)}";
                }
                else
                {
                    lblMaxVolume.Text = "Max Volume : 0";
                }
            }
        }

        /// <summary>
        /// Sets export, delete and row-adding from the grid's row count, which includes the new-row
        /// placeholder while adding is allowed. With exactly two rows, the export and delete
        /// buttons keep whatever state they already had. At `maxRowCount` or more, adding and
        /// delete are switched off.
        /// </summary>
        private void ControlLUTMenu()
        {
            if (dataGridView1.RowCount > 1) //No tiene en cuenta el de Add Row.
            {
                if (dataGridView1.RowCount > 2) // Only show del menu is 2 rows are presents
                {
                    buttonExportAllTableProbe1.Enabled = true;
                    buttonDeleteAllTableProbe1.Enabled = true;
                }

                if (dataGridView1.RowCount >= maxRowCount)
                {
                    dataGridView1.AllowUserToAddRows = false;
                    buttonDeleteAllTableProbe1.Enabled = false;

                }
                else
                {
                    // While a row has only its level or only its volume, no further row may be
                    // added. This forces the pending row to be finished before the table grows.
                    if (Elements[ID_PROBE].VolumeUpdate || Elements[ID_PROBE].LevelUpdate)
                    {
                        dataGridView1.AllowUserToAddRows = false;
                    }
                    else
                    {
                        dataGridView1.AllowUserToAddRows = true;
                    }
                }
            }
            else
            {
                buttonExportAllTableProbe1.Enabled = false;
                dataGridView1.AllowUserToAddRows = false;
                buttonDeleteAllTableProbe1.Enabled = false;
            }
        }
        #endregion


        #region Tab Control

        /// <summary>
        /// Refreshes every form section from `Elements`, then rebuilds the grid from the probe's
        /// stored points. `lastRowIndex` is the number of rows, so 3 gives rows "1", "2", "3" from
        /// indexes 0–2. The points label is taken from `LAST_TablePoint`, so it matches the grid
        /// only when that value equals `lastRowIndex`.
        /// </summary>
        private void LoadNewConfigurationInForm(int lastRowIndex)
        {

            UpdateDisplaySection();

            UpdateVisySection();

            UpdateModbusSection();

            UpdateWiFiSection();

            UpdateRegionAndCompensation();

            UpdateActiveModeSelection();

            UpdateHectronicSection();

            UpdateAlarmTabSection();

            UpdateCFG_ProbeTabSection();

            UpdateLSIModeSection();
            dataGridView1.Rows.Clear();

            dataGridView1.Refresh();
            // With no points the grid stays empty and only the menu state and labels are
            // refreshed.
            if (lastRowIndex > 0)
            {

                for (int i = 0; i < lastRowIndex; i++)
                {
                    dataGridView1.Rows.Add(new object[] { i + 1, Elements[ID_PROBE].getLevel(i), Elements[ID_PROBE].getVolume(i) });

                }

                // As after an import, the first row is locked and the last row's level cell is
                // made current.
                dataGridView1.Rows[0].ReadOnly = true;

                dataGridView1.Columns[0].DefaultCellStyle.BackColor = Color.LightGray;

                dataGridView1.CurrentCell = dataGridView1[1, lastRowIndex - 1];

                dataGridView1.Refresh();

            }
            ControlLUTMenu();
            // `READ_STATE` is cleared only after the whole form reflects the loaded configuration.
            READ_STATE = false;
            UpdatePointsUI();
        }

        /// <summary>
        /// `DisplayViewConfig` packs two 4-bit fields. The high nibble holds the region as 1–4,
        /// shown as combo index 0–3; any other value falls back to index 0. The low nibble holds
        /// the volume compensation. For example, 0x23 selects region index 1 with slope
        /// compensation only.
        /// </summary>
        private void UpdateRegionAndCompensation()
        {
            int region = (Elements[0].DisplayViewConfig >> 4) & 0x0F;
            if (region >= 1 && region <= 4)
            {
                comboBoxRegion.SelectedIndex = region - 1;
                comboBoxRegionModbus.SelectedIndex = region - 1;
            }
            else
            {
                comboBoxRegion.SelectedIndex = 0;
                comboBoxRegionModbus.SelectedIndex = 0;
            }

            // Compensation codes are 1 none, 2 temperature, 3 slope and 4 both. Any other code
            // clears both boxes, the same as none.
            int volumeCompensation = (Elements[0].DisplayViewConfig) & 0x0F;

            switch (volumeCompensation)
            {
                case 1: //NONE
                    checkBoxVolumeSetTemperature.Checked = false;
                    checkBoxVolumeSetSlope.Checked = false;
                    break;
                case 2://TEMPERATURE
                    checkBoxVolumeSetTemperature.Checked = true;
                    checkBoxVolumeSetSlope.Checked = false;
                    break;
                case 3://SLOPE
                    checkBoxVolumeSetTemperature.Checked = false;
                    checkBoxVolumeSetSlope.Checked = true;
                    break;
                case 4://BOTH
                    checkBoxVolumeSetTemperature.Checked = true;
                    checkBoxVolumeSetSlope.Checked = true;
                    break;
                default:
                    checkBoxVolumeSetTemperature.Checked = false;
                    checkBoxVolumeSetSlope.Checked = false;
                    break;
            }
        }

        /// <summary>
        /// A `HectronSpecID` of 0 selects the RT option, and any other value selects AVG.
        /// </summary>
        private void UpdateLSIModeSection()
        {
            if (Elements[ID_PROBE].HectronSpecID == 0)
            {
                LSI_rButton_RT_0.Checked = true;
                LSI_rButton_AVG_1.Checked = false;
            }
            else
            {
                LSI_rButton_RT_0.Checked = false;
                LSI_rButton_AVG_1.Checked = true;
            }
        }

        /// <summary>
        /// Reads the same high nibble of `DisplayViewConfig` as the region setting: 1 checks the
        /// UE-base option, 2 the other, and any other value checks neither. A baud-rate index
        /// outside the combo's items falls back to the first item.
        /// </summary>
        private void UpdateVisySection()
        {
            textBoxVISYDisplayTime.Text = Convert.ToString(Elements[ID_PROBE].DelayPage4_VisyModbusHectronic);
            radioButtonUEBaseVISY.Checked = ((Elements[0].DisplayViewConfig & 0xf0) >> 4) == 1;
            radioButtonNotUEBaseVISY.Checked = ((Elements[0].DisplayViewConfig & 0xf0) >> 4) == 2;
            comboBoxVISI_ID.SelectedIndex = Elements[0].ID_PROGRAM;
            checkBoxVISY_Enable.Checked = Elements[0].FLD_MODE == 1;
            short new_index = Elements[0].BAUDRATE_MODBUS;
            if (new_index >= 0 && new_index < comboBoxVISI_BaudRate.Items.Count)
            {
                comboBoxVISI_BaudRate.SelectedIndex = new_index;
            }
            else
            {
                if (comboBoxVISI_BaudRate.Items.Count > 0)
                {
                    comboBoxVISI_BaudRate.SelectedIndex = 0;
                }
            }

            // --- V7.2 FEATURE CHECK ---
            bool is7_2 = _currentVerNum >= 7.2f;
            // The probe-selection group is shown only for version 7.2 or later; otherwise its
            // checkboxes are left untouched.
            grpBoxVisyProbeSelection.Visible = is7_2;

            if (is7_2)
            {
                // Bit *i* of the mask drives `checkBox(i+1)`, and only the low 16 bits are read. A
                // mask of 0x0005 checks boxes 1 and 3 and shows a count of 2.
                uint mask = Elements[0].VisyProbeSelection;
                CheckBox[] chks = { checkBox1, checkBox2, checkBox3, checkBox4, checkBox5, checkBox6, checkBox7, checkBox8, checkBox9, checkBox10, checkBox11, checkBox12, checkBox13, checkBox14, checkBox15, checkBox16 };

                int count = 0;
                for (int i = 0; i < chks.Length; i++)
                {
                    bool isChecked = (mask & (1 << i)) != 0;
                    chks[i].Checked = isChecked;
                    if (isChecked) count++;
                }
                lblTotalProbe.Text = $"Selected Probes : {count}";
            }
        }

        private void UpdateCFG_ProbeTabSection()
        {
            comboBoxProductType.SelectedIndex = Elements[ID_PROBE].PType;
            // Temporarily disable event to prevent the "Enable" checkbox from triggering on load
            textBoxSerialNumberProbe1.TextChanged -= textBoxSerialNumberProbe1_TextChanged;
            // Writing the serial number with the handler detached means the enable state below is
            // set only from the loaded data.
            textBoxSerialNumberProbe1.Text = Elements[ID_PROBE].ProbeSN.ToString();
            textBoxSerialNumberProbe1.TextChanged += textBoxSerialNumberProbe1_TextChanged;

            // Manually sync visibility and state based on the loaded data
            if (Elements[ID_PROBE].ProbeSN != 0)
            {
                groupBoxTankProperty.Enabled = true;
                checkBoxEnableProbe1.Checked = true;
            }
            else
            {
                groupBoxTankProperty.Enabled = false;
                checkBoxEnableProbe1.Checked = false;
            }
            textBox_POffset.Text = Convert.ToString(Elements[ID_PROBE].POffset);
            textBox_Offset.Text = Convert.ToString(Elements[ID_PROBE].Offset);
            textBox_WOffset.Text = Convert.ToString(Elements[ID_PROBE].WPOffset);
            textBox_AXOffset.Text = Convert.ToString(Elements[ID_PROBE].AXPOffset);
        }

        /// <summary>
        /// Shows the tab page for the mode in `FLD_MODE` and syncs the mode combo's text. It does
        /// nothing while `isChangingProbe` is set. Tab pages are only added here, never removed.
        /// </summary>
        private void UpdateActiveModeSelection()
        {
            if (isChangingProbe) return;

            string targetMode = "";

            // Modes 0, 4, 5 and any unknown value all use the settings tab. That tab is selected
            // only when `CFG_P1` is not among the pages, so an open probe page keeps focus. Modes
            // 1–3 always select their own tab and switch the probe selector off.
            switch (Elements[0].FLD_MODE)
            {
                case 0:
                    targetMode = "TORRIX PROBEs";
                    if (!tabControlSettings.TabPages.Contains(TAB_SETTINGS))
                    {
                        tabControlSettings.TabPages.Add(TAB_SETTINGS);
                    }

                    if (!isChangingProbe && !tabControlSettings.TabPages.Contains(CFG_P1))
                    {
                        tabControlSettings.SelectedTab = TAB_SETTINGS;
                    }

                    break;
                case 1:
                    targetMode = "VISY - COMM DISPLAY";
                    if (!tabControlSettings.TabPages.Contains(TAB_VISY)) tabControlSettings.TabPages.Add(TAB_VISY);
                    if (!isChangingProbe) tabControlSettings.SelectedTab = TAB_VISY;
                    ToggleProbeSelector(false); // Toggle OFF
                    break;
                case 2:
                    targetMode = "MODBUS DISPLAY";
                    if (!tabControlSettings.TabPages.Contains(TAB_MODBUS)) tabControlSettings.TabPages.Add(TAB_MODBUS);
                    if (!isChangingProbe) tabControlSettings.SelectedTab = TAB_MODBUS;
                    // Only the Modbus mode shows the Modbus ID label and spinner.
                    label2.Visible = true;
                    numericUpDownIDMODBUS.Visible = true;
                    ToggleProbeSelector(false); // Toggle OFF
                    break;
                case 3:
                    targetMode = "HECTRONIC DISPLAY";
                    if (!tabControlSettings.TabPages.Contains(TAB_HECTRON)) tabControlSettings.TabPages.Add(TAB_HECTRON);
                    if (!isChangingProbe) tabControlSettings.SelectedTab = TAB_HECTRON;
                    ToggleProbeSelector(false); // Toggle OFF
                    break;
                case 4:
                    targetMode = "TRANSPARENT MODE";
                    if (!tabControlSettings.TabPages.Contains(TAB_SETTINGS))
                    {
                        tabControlSettings.TabPages.Add(TAB_SETTINGS);
                    }

                    if (!isChangingProbe && !tabControlSettings.TabPages.Contains(CFG_P1))
                    {
                        tabControlSettings.SelectedTab = TAB_SETTINGS;
                    }

                    break;

                case 5:
                    targetMode = "LSI PROBEs";
                    if (!tabControlSettings.TabPages.Contains(TAB_SETTINGS))
                    {
                        tabControlSettings.TabPages.Add(TAB_SETTINGS);
                    }

                    if (!isChangingProbe && !tabControlSettings.TabPages.Contains(CFG_P1))
                    {
                        tabControlSettings.SelectedTab = TAB_SETTINGS;
                    }

                    break;

                default:
                    targetMode = "TORRIX PROBEs";
                    if (!tabControlSettings.TabPages.Contains(TAB_SETTINGS))
                    {
                        tabControlSettings.TabPages.Add(TAB_SETTINGS);
                    }

                    if (!isChangingProbe && !tabControlSettings.TabPages.Contains(CFG_P1))
                    {
                        tabControlSettings.SelectedTab = TAB_SETTINGS;
                    }

                    break;
            }

            // Set the ComboBox text safe from triggering infinite loops
            if (toolStripComboBoxFLDModeSelection.Text != targetMode)
            {
                // Detaching the handler makes this sync a display change only, without running the
                // user mode-change logic. If `targetMode` is not among the items, the first item
                // is selected instead.
                toolStripComboBoxFLDModeSelection.SelectedIndexChanged -= toolStripComboBoxFLDModeSelection_SelectedIndexChanged;

                if (toolStripComboBoxFLDModeSelection.Items.Contains(targetMode))
                {
                    toolStripComboBoxFLDModeSelection.Text = targetMode;
                }
                else if (toolStripComboBoxFLDModeSelection.Items.Count > 0)
                {
                    toolStripComboBoxFLDModeSelection.SelectedIndex = 0;
                }

                toolStripComboBoxFLDModeSelection.SelectedIndexChanged += toolStripComboBoxFLDModeSelection_SelectedIndexChanged;
            }
        }

        private void UpdateAlarmTabSection()
        {
            // Level alarms use the "0" format, so fractions are rounded away in the boxes.
            // Temperatures keep their decimals. Relay labels are chosen by their stored index,
            // which must be below the item count.
            textBoxHHAlarm.Text = Elements[ID_PROBE].HHAllarm.ToString("0");
            textBoxHAlarm.Text = Elements[ID_PROBE].HAllarm.ToString("0");
            textBoxLAlarm.Text = Elements[ID_PROBE].LAllarm.ToString("0");
            textBoxLLAlarm.Text = Elements[ID_PROBE].LLAllarm.ToString("0");
            textBoxWaterAlarm.Text = Elements[ID_PROBE].WLAllarm.ToString("0");
            textBoxTempLAlarm.Text = Convert.ToString(Elements[ID_PROBE].TLAllarm);
            textBoxTempHAlarm.Text = Convert.ToString(Elements[ID_PROBE].THAllarm);
            comboBoxReleN1.Text = comboBoxReleN1.Items[Elements[ID_PROBE].RAAllarm].ToString();
            comboBoxReleN2.Text = comboBoxReleN2.Items[Elements[ID_PROBE].RBAllarm].ToString();
        }

        /// <summary>
        /// Fills the page delays, product/ullage view mode, Modbus ID and baud rate, and the probe
        /// bus speed. Below version 7.0 the millimetre view option is hidden, and a stored mode of
        /// 2 is changed to 0 in `Elements[0]` itself, not only on screen.
        /// </summary>
        private void UpdateDisplaySection()
        {
            textBox_LevelDelay.Text = Convert.ToString(Elements[ID_PROBE].DelayPage0_Summary);
            textBox_VolumeDelay.Text = Convert.ToString(Elements[ID_PROBE].DelayPage1_Complete);
            textBox_TemperatureDelay.Text = Convert.ToString(Elements[ID_PROBE].DelayPage2_All_Tank);
            textBox_AllarmDelay.Text = Convert.ToString(Elements[ID_PROBE].DelayPage3_Alarm);

            if (_currentVerNum >= 7.0f)
                radioButtonViewProductMm.Visible = true;
            else
            {
                radioButtonViewProductMm.Visible = false;
                if (Elements[0].ViewProdUllageMode == 2) Elements[0].ViewProdUllageMode = 0;
            }

            radioButtonViewProduct.Checked = (Elements[0].ViewProdUllageMode == 0);
            radioButtonViewUllage.Checked = (Elements[0].ViewProdUllageMode == 1);
            radioButtonViewProductMm.Checked = (Elements[0].ViewProdUllageMode == 2);
            Mdbus_Set_NumUpDown.Value = Elements[0].ID_MODBUS;
            Mdbus_Set_CBox.SelectedIndex = Elements[0].BAUDRATE_MODBUS;
            string baudRate = Elements[ID_PROBE].Huart1_Baudrate.ToString();
            // The probe bus baud rate is matched against the list text exactly. A rate not in the
            // list is still shown as free text in the combo.
            int index = cBox_Probe_Bus.FindStringExact(baudRate);
            if (index != -1)
            {
                cBox_Probe_Bus.SelectedIndex = index;
            }
            else
            {
                // It doesn't seem to EXIST, 

                cBox_Probe_Bus.Text = baudRate;
            }
        }
        #endregion
    }
}
