/*
 * Keeps per-probe offset and alarm fields and global LCD page display times in step with their
 * text boxes, validating input as it is typed, on Enter and when focus leaves. Each TextChanged
 * handler parses the box text and writes the value into Elements, either into the selected entry
 * Elements[ID_PROBE] or, for display delays, into Elements[0] and then every other entry. KeyDown
 * and Leave handlers then check the stored values against each other or against a range. A
 * rejected value is replaced from a matching string field (textBoxOffset, textBoxHHAlarmText and
 * the like), and the box text is rewritten. Rewriting Text raises TextChanged again, so the
 * handlers re-enter one another and must tolerate their own write-backs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LORNEFEN
{
    public partial class LCDES : Form
    {
        #region "TextChanged"

        // Funzione di gestione dell'evento del campo Edit con delay Field web/LCD
        private void TextChanged_HECTRONDelay(object sender, EventArgs e)
        {
            // Starts empty so the catch block still has a string to check if reading the box
            // throws before the assignment.
            string test = "";
            try
            {
                // The value is taken from the box text, not from Elements, so what the user just
                // typed decides the result.
                test = this.textBoxHECTRONDisplayTime.Text;

                // Only whole, non-negative milliseconds are accepted, so a typed dot, minus or
                // comma triggers removal of the last character.
                if ((test.Contains(".") || test.Contains("-")) || (test.Contains(",")))
                {
                    // This removes the last character, whichever it is, so "12." becomes "12".
                    // Setting Text raises TextChanged again, and that nested call parses and
                    // stores "12" before this call carries on.
                    textBoxHECTRONDisplayTime.Text = test.Remove(test.Length - 1);        // Remove the last character
                    textBoxHECTRONDisplayTime.Focus();
                    textBoxHECTRONDisplayTime.Select(textBoxHECTRONDisplayTime.Text.Length, 0);    // Focus the curson at end
                    // Re-reads the trimmed text so the parse below sees the same string the nested
                    // call just handled.
                    test = textBoxHECTRONDisplayTime.Text;
                }

                short temp = 0;
                // TryParse fails on empty text and on anything outside the short range of -32768
                // to 32767, so "" and "40000" both fall through to the default.
                bool isNumeric = (short.TryParse(test, out temp));
                if (!isNumeric)
                {
                    // Writing the default back raises TextChanged again, which parses "20000" and
                    // stores it, so box and data agree.
                    temp = 20000;
                    this.textBoxHECTRONDisplayTime.Text = System.Convert.ToString(temp);
                }

                // Every entry in Elements shares one delay: Elements[0] takes the value and the
                // loop copies it to all the others.
                this.Elements[0].DelayPage4_VisyModbusHectronic = temp;
                for (int j = 1; j < Elements.Count; j++)
                {
                    Elements[j].DelayPage4_VisyModbusHectronic = Elements[0].DelayPage4_VisyModbusHectronic;
                }
            }

            catch (FormatException)
            {
                if ((test.Length > 1) || ((test.Length == 1) && (test[0].ToString() != "-")))
                {
                    DialogResult result;
                    result = MessageBox.Show(this, "The entered char is not a number.", "Not a number", MessageBoxButtons.RetryCancel);
                    if (result == DialogResult.Cancel || result == DialogResult.No)
                    {
                        short temp = 0;
                        bool isNumeric = (short.TryParse(textBoxLCDDelay, out temp));
                        if (!isNumeric)
                        {
                            temp = 1000;
                        }
                        // The LCD delay data will be allocated on the same data of LCD Delay
                        this.Elements[0].DelayPage0_Summary = temp;
                        this.textBoxHECTRONDisplayTime.Text = System.Convert.ToString(Elements[0].DelayPage0_Summary);
                        for (int j = 1; j < Elements.Count; j++)
                        {
                            Elements[j].DelayPage0_Summary = Elements[0].DelayPage0_Summary;
                        }
                    }
                    else if (result == DialogResult.Retry)
                    {
                        // Removing the last character
                        this.textBoxHECTRONDisplayTime.Text = test.Remove(test.Length - 1);
                        // Field focus at the textbox
                        this.textBoxHECTRONDisplayTime.Focus();
                        // Cursor at the end
                        this.textBoxHECTRONDisplayTime.Select(textBoxHECTRONDisplayTime.Text.Length, 0);
                    }
                }
            }
        }

        // Funzione di gestione dell'evento del campo Edit Delay in uscita dal LCD ES
        private void Leave_VISYDelay(object sender, EventArgs e)
        {
            // All validation for this field happens in ValidaEApplicaVISYDelay, which runs only
            // when focus leaves the box.
            ValidaEApplicaVISYDelay();
        }

        // Funzione di gestione dell'evento del campo Edit Delay in uscita dal LCD ES
        private void Leave_MODBUSDelay(System.Object sender, System.EventArgs e)
        {
            // As with the VISY delay, the Modbus delay is checked and stored by
            // ValidateAndApplyModbusDelay when focus leaves the box.
            ValidateAndApplyModbusDelay();
        }

        // Funzione di gestione dell'evento del campo Edit LCD Level Delay in uscita dal LCD ES
        private void Leave_LevelDelay(object sender, EventArgs e)
        {
            // The test reads the stored Elements[0] value, not the box text. Allowed values are 0
            // or 1000 to 10000 inclusive: 1000 and 10000 pass silently, while 999 or 10001 go on
            // to the checks below.
            if (Elements[0].DelayPage0_Summary < 1000 || Elements[0].DelayPage0_Summary > 10000)
            {
                // Zero is kept as a valid setting that hides the page, so it only gets the
                // information message in the else branch.
                if (Elements[0].DelayPage0_Summary != 0)
                {
                    MessageBox.Show(this, "The edit value must be in the range of 1000 msec and 10000 msec to display the page. If you don't wish to display the page, enter the value 0 msec.", "Display Setting Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    short temp = 0;
                    // The replacement comes from the textBoxLCDDelay string, with 1000 as the
                    // fallback when that string is not a valid short. For example, a stored 500 is
                    // replaced by that parsed value or by 1000.
                    bool isNumeric = (short.TryParse(textBoxLCDDelay, out temp));
                    if (!isNumeric)
                    {
                        temp = 1000;
                    }

                    // The corrected value is written to Elements[0], shown in the box, and copied
                    // to every entry so all elements keep the same page time.
                    Elements[0].DelayPage0_Summary = temp;
                    textBox_LevelDelay.Text = System.Convert.ToString(Elements[0].DelayPage0_Summary);
                    for (int j = 1; j < Elements.Count; j++)
                    {
                        Elements[j].DelayPage0_Summary = Elements[0].DelayPage0_Summary;
                    }
                }
                else
                {
                    // The stored value stays 0 here. The message only tells the user the page will
                    // be skipped.
                    MessageBox.Show(this, "A Display time of 0msec will not show the page.", "Display Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        // Funzione di gestione dell'evento del campo Edit LCD Volume Delay in uscita dal LCD ES
        private void textBox_VolumeDelay_Leave(object sender, EventArgs e)
        {
            // Uses the same 0 or 1000–10000 rule and correction as Leave_LevelDelay, applied to
            // DelayPage1_Complete and textBox_VolumeDelay.
            if (Elements[0].DelayPage1_Complete < 1000 || Elements[0].DelayPage1_Complete > 10000)
            {
                if (Elements[0].DelayPage1_Complete != 0)
                {
                    MessageBox.Show(this, "The edit value must be in the range of 1000 msec and 10000 msec to display the page. If you don't wish to display the page, enter the value 0 msec.", "Display Setting Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    short temp = 0;
                    bool isNumeric = (short.TryParse(textBoxLCDDelay, out temp));
                    if (!isNumeric)
                    {
                        temp = 1000;
                    }

                    Elements[0].DelayPage1_Complete = temp;
                    textBox_VolumeDelay.Text = System.Convert.ToString(Elements[0].DelayPage1_Complete);
                    for (int j = 1; j < Elements.Count; j++)
                    {
                        Elements[j].DelayPage1_Complete = Elements[0].DelayPage1_Complete;
                    }
                }
                else
                {
                    MessageBox.Show(this, "A Display time of 0msec will not show the page.", "Display Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        // Funzione di gestione dell'evento del campo Edit LCD Temperature Delay in uscita dal LCD ES
        private void textBox_TemperatureDelay_Leave(object sender, EventArgs e)
        {
            // Uses the same 0 or 1000–10000 rule and correction as Leave_LevelDelay, applied to
            // DelayPage2_All_Tank and textBox_TemperatureDelay.
            if (Elements[0].DelayPage2_All_Tank < 1000 || Elements[0].DelayPage2_All_Tank > 10000)
            {
                if (Elements[0].DelayPage2_All_Tank != 0)
                {
                    MessageBox.Show(this, "The edit value must be in the range of 1000 msec and 10000 msec to display the page. If you don't wish to display the page, enter the value 0 msec.", "Display Setting Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    short temp = 0;
                    bool isNumeric = (short.TryParse(textBoxLCDDelay, out temp));
                    if (!isNumeric)
                    {
                        temp = 1000;
                    }

                    Elements[0].DelayPage2_All_Tank = temp;
                    textBox_TemperatureDelay.Text = System.Convert.ToString(Elements[0].DelayPage2_All_Tank);
                    for (int j = 1; j < Elements.Count; j++)
                    {
                        Elements[j].DelayPage2_All_Tank = Elements[0].DelayPage2_All_Tank;
                    }
                }
                else
                {
                    MessageBox.Show(this, "A Display time of 0msec will not show the page.", "Display Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        // Funzione di gestione dell'evento del campo Edit LCD Alarm Delay in uscita dal LCD ES
        private void textBox_AllarmDelay_Leave(object sender, EventArgs e)
        {
            // Uses the same 0 or 1000–10000 rule and correction as Leave_LevelDelay, applied to
            // DelayPage3_Alarm and textBox_AllarmDelay.
            if (Elements[0].DelayPage3_Alarm < 1000 || Elements[0].DelayPage3_Alarm > 10000)
            {
                if (Elements[0].DelayPage3_Alarm != 0)
                {
                    MessageBox.Show(this, "The edit value must be in the range of 1000 msec and 10000 msec to display the page. If you don't wish to display the page, enter the value 0 msec.", "Display Setting Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                    short temp = 0;
                    bool isNumeric = (short.TryParse(textBoxLCDDelay, out temp));
                    if (!isNumeric)
                    {
                        temp = 1000;
                    }

                    Elements[0].DelayPage3_Alarm = temp;
                    textBox_AllarmDelay.Text = System.Convert.ToString(Elements[0].DelayPage3_Alarm);
                    for (int j = 1; j < Elements.Count; j++)
                    {
                        Elements[j].DelayPage3_Alarm = Elements[0].DelayPage3_Alarm;
                    }
                }
                else
                {
                    MessageBox.Show(this, "A Display time of 0msec will not show the page.", "Display Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        // Funzione di gestione dell'evento del campo Edit Offset
        private void TextChanged_Offset(object sender, EventArgs e)
        {
            // Starts empty so the catch block can test its length even if the read fails.
            string test = "";
            try
            {
                test = textBox_Offset.Text;
                // A dot is turned into a comma and the text read in the comma-decimal culture, so
                // "1.5" and "1,5" both give 1.5 whatever the PC's culture.
                if (test.Contains(".")) test = test.Replace(".", ",");
                // Only the selected probe Elements[ID_PROBE] is changed. Offsets are per element,
                // unlike the display delays.
                Elements[ID_PROBE].Offset = System.Convert.ToSingle(test, CommaDecimal);
            }
            catch (FormatException)
            {
                // A lone "-" or an empty box is taken as an unfinished entry and produces no
                // message, so the user can still type "-5". Any other text that fails to parse,
                // such as "a" or "1x", opens the dialog.
                if ((test.Length > 1) || ((test.Length == 1) && (test[0].ToString() != "-")))
                {
                    DialogResult result;
                    result = MessageBox.Show(this, "The entered char is not a number.", "Not a number", MessageBoxButtons.RetryCancel);
                    if (result == DialogResult.Cancel || result == DialogResult.No)
                    {
                        // Cancel restores the offset from the textBoxOffset string. Rewriting the
                        // box raises TextChanged again, which parses the restored text.
                        Elements[ID_PROBE].Offset = System.Convert.ToSingle(textBoxOffset, CommaDecimal);
                        textBox_Offset.Text = System.Convert.ToString(Elements[ID_PROBE].Offset);
                    }
                    else if (result == DialogResult.Retry)
                    {
                        // Removing the last character
                        textBox_Offset.Text = test.Remove(test.Length - 1);
                        // Field focus at the textbox
                        textBox_Offset.Focus();
                        // Cursor at the end
                        textBox_Offset.Select(textBox_Offset.Text.Length, 0);
                    }
                }
            }
        }

        // Funzione di gestione dell'evento dell'uscita dal campo del campo Edit Offset tramite ENTER
        private void KeyDown_Offset(object sender, KeyEventArgs e)
        {
            // The check runs only on Enter. Other keys leave the value to the TextChanged handler.
            if (e.KeyCode == Keys.Return)
            {
                // Only negative values are rejected, so 0 is accepted.
                if (Elements[ID_PROBE].Offset < 0)
                {
                    MessageBox.Show(this, "The offset value entered must positive.", "Wrong value", MessageBoxButtons.OK);
                    // The rejected offset is replaced from the textBoxOffset string, and the box
                    // is rewritten to show that value.
                    Elements[ID_PROBE].Offset = System.Convert.ToSingle(textBoxOffset, CommaDecimal);
                    textBox_Offset.Text = System.Convert.ToString(Elements[ID_PROBE].Offset);
                }
            }
        }

        // Funzione di gestione dell'evento dell'uscita dal campo del campo Edit Offset
        private void Leave_Offset(object sender, EventArgs e)
        {
            // Applies the same non-negative rule as KeyDown_Offset when focus leaves the box
            // without Enter.
            if (Elements[ID_PROBE].Offset < 0)
            {
                MessageBox.Show(this, "The offset value entered must positive.", "Wrong value", MessageBoxButtons.OK);
                Elements[ID_PROBE].Offset = System.Convert.ToSingle(textBoxOffset, CommaDecimal);
                textBox_Offset.Text = System.Convert.ToString(Elements[ID_PROBE].Offset);
            }
        }

        // Funzione di gestione dell'evento dell'uscita dal campo del campo Edit Water Offset tramite ENTER
        private void KeyDown_POffset(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // The box is rewritten with the stored value cut to an int, so a typed "12.7" is
                // shown as "12". This raises TextChanged again, which parses "12" and stores the
                // same value.
                textBox_POffset.Text = ((int)Elements[ID_PROBE].POffset).ToString();
                // Clearing ActiveControl takes focus away from the box, so Enter works as
                // confirm-and-leave.
                this.ActiveControl = null;
            }
        }

        // Funzione di gestione dell'evento dell'uscita dal campo del campo Edit Water Offset
        private void Leave_POffset(object sender, System.EventArgs e)
        {
            // Leaving the box normalises its text to the integer actually stored, as the Enter
            // path does.
            textBox_POffset.Text = ((int)Elements[ID_PROBE].POffset).ToString();
        }

        // Funzione di gestione dell'evento del campo Edit Water Offset
        private void textBox_POffset_TextChanged(object sender, System.EventArgs e)
        {
            // Empty text and a lone "-" are skipped so a half-typed negative number does not
            // overwrite the stored offset.
            string test = textBox_POffset.Text;
            if (string.IsNullOrEmpty(test) || test == "-") return;
            try
            {
                // A dot is turned into a comma so the comma-decimal conversion accepts "12.7" and
                // "12,7" the same way.
                if (test.Contains(".")) test = test.Replace(".", ",");
                // The conversion uses CommaDecimal, not the PC culture, so the result does not
                // depend on regional settings.
                float val = System.Convert.ToSingle(test, CommaDecimal);
                // Clamp al range consentito (-30000 .. 30000)
                if (val < -30000f) val = -30000f;
                if (val > 30000f) val = 30000f;
                // The int cast truncates toward zero: "12,7" is stored as 12 and "-3,9" as -3.
                // After the clamp, "40000" is stored as 30000.
                Elements[ID_PROBE].POffset = (int)val;
            }
            catch (FormatException)
            {
                // Text that is not a number sets the offset to 0 with no message. The box keeps
                // the bad text until Leave or Enter rewrites it.
                Elements[ID_PROBE].POffset = 0f;
            }
        }

        // Funzione di gestione dell'evento del campo Edit Predictive/Tank Level Offset
        private void textBox_AXOffset_TextChanged(object sender, EventArgs e)
        {
            string test = textBox_AXOffset.Text;
            // As in the water offset box, empty text or a lone "-" leaves AXPOffset unchanged
            // while the user is still typing.
            if (string.IsNullOrEmpty(test) || test == "-") { return; }
            try
            {
                if (test.Contains(".")) test = test.Replace(".", ",");
                // Unlike POffset, the value is stored as a float with no clamp or rounding, so
                // "1.25" keeps 1.25.
                Elements[ID_PROBE].AXPOffset = System.Convert.ToSingle(test, CommaDecimal);
            }
            catch (FormatException)
            {
                // The length test does nothing extra here, because empty text and "-" already
                // returned above, so every parse failure opens the dialog.
                if ((test.Length > 1) || ((test.Length == 1) && (test[0].ToString() != "-")))
                {
                    DialogResult result;
                    result = MessageBox.Show(this, "The entered char is not a number.", "Not a number", MessageBoxButtons.RetryCancel);
                    if (result == DialogResult.Cancel || result == DialogResult.No)
                    {
                        // Cancel resets the offset to zero, parsed with the same comma-decimal
                        // provider used for input.
                        Elements[ID_PROBE].AXPOffset = System.Convert.ToSingle("0,0", CommaDecimal);
                        textBox_AXOffset.Text = System.Convert.ToString(Elements[ID_PROBE].AXPOffset);
                    }
                    else if (result == DialogResult.Retry)
                    {
                        // Removing the last character
                        textBox_AXOffset.Text = test.Remove(test.Length - 1);
                        // Field focus at the textbox
                        textBox_AXOffset.Focus();
                        // Cursor at the end
                        textBox_AXOffset.Select(textBox_AXOffset.Text.Length, 0);
                    }
                }
            }
        }

        // Funzione di gestione dell'evento dell'uscita dal campo del campo Edit Predictive/Tank Level Offset
        private void textBox_AXOffset_Leave(object sender, EventArgs e)
        {
            // Leaving the box replaces the text with the stored float, formatted in the current
            // culture. The TextChanged handler then re-parses it, turning any dot into a comma
            // first.
            textBox_AXOffset.Text = System.Convert.ToString(Elements[ID_PROBE].AXPOffset);
        }

        // Funzione di gestione dell'evento dell'uscita dal campo del campo Edit Predictive/Tank Level Offset tramite ENTER
        private void textBox_AXOffset_KeyDown(object sender, KeyEventArgs e)
        {
            // This runs for every key press, not only Enter. KeyDown fires before the key's
            // character reaches the box, so it parses the text as it was before that key.
            string test = "";
            try
            {
                test = textBox_AXOffset.Text;
                if (test.Contains(".")) test = test.Replace(".", ",");
                // There is no empty-text guard in this handler, so an empty box throws
                // FormatException. With length 0, the catch below then shows no message.
                Elements[ID_PROBE].AXPOffset = System.Convert.ToSingle(test, CommaDecimal);
            }
            catch (FormatException)
            {
                // A lone "-" or empty text passes silently, as in the TextChanged handler, so
                // typing a leading minus does not open the dialog.
                if ((test.Length > 1) || ((test.Length == 1) && (test[0].ToString() != "-")))
                {
                    DialogResult result;
                    result = MessageBox.Show(this, "The entered char is not a number.", "Not a number", MessageBoxButtons.RetryCancel);
                    if (result == DialogResult.Cancel || result == DialogResult.No)
                    {
                        Elements[ID_PROBE].AXPOffset = System.Convert.ToSingle("0,0", CommaDecimal);
                        textBox_AXOffset.Text = System.Convert.ToString(Elements[ID_PROBE].AXPOffset);
                    }
                    else if (result == DialogResult.Retry)
                    {
                        // Removing the last character
                        textBox_AXOffset.Text = test.Remove(test.Length - 1);
                        // Field focus at the textbox
                        textBox_AXOffset.Focus();
                        // Cursor at the end
                        textBox_AXOffset.Select(textBox_AXOffset.Text.Length, 0);
                    }
                }
            }
        }

        // Funzione di gestione dell'evento del campo Edit HH Alarm
        private void TextChanged_HHAlarm(object sender, EventArgs e)
        {
            // Only typing by the user is handled. Text set by code while the box lacks focus, such
            // as when the form is filled in, does not change HHAllarm.
            if (!this.textBoxHHAlarm.Focused) return;
            string test = this.textBoxHHAlarm.Text;
            // Alarm levels are whole numbers, so any dot or comma is stripped out rather than
            // parsed: "12.5" becomes "125".
            if (test.Contains(".") || test.Contains(","))
            {
                this.textBoxHHAlarm.Text = test.Replace(".", "").Replace(",", "");
                this.textBoxHHAlarm.SelectionStart = this.textBoxHHAlarm.Text.Length;
                // Setting Text above already raised TextChanged, and that call parsed the cleaned
                // text, so this call stops instead of parsing the old string.
                return;
            }
            // Empty text or a lone "-" keeps the previous HHAllarm, leaving room to type a
            // negative number.
            if (string.IsNullOrEmpty(test) || test == "-") return;
            try
            {
                // float.Parse uses the current culture. Separators were removed above, so only
                // signed integers normally get here.
                Elements[ID_PROBE].HHAllarm = float.Parse(test);
            }
            catch (FormatException)
            {
                if (test.Length > 0)
                {
                    MessageBox.Show(this, "The entered char is not a number.", "Not a number", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // On bad input the box is reset to the stored value with no decimals. That
                    // write raises TextChanged again, which stores the same value.
                    this.textBoxHHAlarm.Text = Elements[ID_PROBE].HHAllarm.ToString("0");
                    this.textBoxHHAlarm.SelectionStart = this.textBoxHHAlarm.Text.Length;
                }
            }
        }

        // Funzione di gestione dell'evento dell'uscita dal campo del campo Edit HH Alarm tramite ENTER
        private void KeyDown_HHAlarm(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // HHAllarm may equal HAllarm but not exceed it. For example, HH 95 with H 90 is
                // rejected, while 90 and 90 pass.
                if (Elements[ID_PROBE].HHAllarm > Elements[ID_PROBE].HAllarm)
                {
                    MessageBox.Show(this, "The HHAlarm level entered must be lower than the HAlarm level.", "Wrong value", MessageBoxButtons.OK);
                    // The rejected value is replaced from the textBoxHHAlarmText string, converted
                    // with CommaDecimal.
                    Elements[ID_PROBE].HHAllarm = System.Convert.ToSingle(textBoxHHAlarmText, CommaDecimal);
                    textBoxHHAlarm.Text = System.Convert.ToString(Elements[ID_PROBE].HHAllarm);
                }
            }
        }

        // Funzione di gestione dell'evento dell'uscita dal campo del campo Edit HH Alarm
        private void Leave_HHAlarm(object sender, EventArgs e)
        {
            // Applies the same HH-not-above-H rule when focus leaves the box without Enter.
            if (Elements[ID_PROBE].HHAllarm > Elements[ID_PROBE].HAllarm)
            {
                MessageBox.Show(this, "The HHAlarm level entered must be lower than the HAlarm level.", "Wrong value", MessageBoxButtons.OK);
                Elements[ID_PROBE].HHAllarm = System.Convert.ToSingle(textBoxHHAlarmText, CommaDecimal);
                textBoxHHAlarm.Text = System.Convert.ToString(Elements[ID_PROBE].HHAllarm);
            }
        }

        // Funzione di gestione dell'evento del campo Edit H Alarm
        private void TextChanged_HAlarm(object sender, System.EventArgs e)
        {
            // Same typing-only guard, separator stripping and parse steps as TextChanged_HHAlarm,
            // applied to HAllarm.
            if (!this.textBoxHAlarm.Focused) return;
            string test = this.textBoxHAlarm.Text;
            if (test.Contains(".") || test.Contains(","))
            {
                this.textBoxHAlarm.Text = test.Replace(".", "").Replace(",", "");
                this.textBoxHAlarm.SelectionStart = this.textBoxHAlarm.Text.Length;
                return;
            }
            if (string.IsNullOrEmpty(test) || test == "-") return;
            try
            {
                Elements[ID_PROBE].HAllarm = float.Parse(test);
            }
            catch (FormatException)
            {
                if (test.Length > 0)
                {
                    MessageBox.Show(this, "The entered char is not a number.", "Not a number", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.textBoxHAlarm.Text = Elements[ID_PROBE].HAllarm.ToString("0");
                    this.textBoxHAlarm.SelectionStart = this.textBoxHAlarm.Text.Length;
                }
            }
        }

        // Funzione di gestione dell'evento dell'uscita dal campo Edit H Alarm tramite ENTER
        private void KeyDown_HAlarm(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // This is the HH check seen from the other side: HAllarm below HHAllarm is
                // rejected, and equal values pass.
                if (Elements[ID_PROBE].HAllarm < Elements[ID_PROBE].HHAllarm)
                {
                    MessageBox.Show(this, "The HAlarm level entered must be higher than the HHAlarm level.", "Wrong value", MessageBoxButtons.OK);
                    Elements[ID_PROBE].HAllarm = System.Convert.ToSingle(textBoxHAlarmText, CommaDecimal);
                    textBoxHAlarm.Text = System.Convert.ToString(Elements[ID_PROBE].HAllarm);
                }
            }
        }

        // Funzione di gestione dell'evento dell'uscita dal campo Edit H Alarm
        private void Leave_HAlarm(object sender, EventArgs e)
        {
            // Applies the same H-not-below-HH rule on leave, restoring from textBoxHAlarmText.
            if (Elements[ID_PROBE].HAllarm < Elements[ID_PROBE].HHAllarm)
            {
                MessageBox.Show(this, "The HAlarm level entered must be higher than the HHAlarm level.", "Wrong value", MessageBoxButtons.OK);
                Elements[ID_PROBE].HAllarm = System.Convert.ToSingle(textBoxHAlarmText, CommaDecimal);
                textBoxHAlarm.Text = System.Convert.ToString(Elements[ID_PROBE].HAllarm);
            }
        }

        // Funzione di gestione dell'evento del campo Edit L Alarm
        private void TextChanged_LAlarm(object sender, System.EventArgs e)
        {
            // Same typing-only guard, separator stripping and parse steps as TextChanged_HHAlarm,
            // applied to LAllarm.
            if (!this.textBoxLAlarm.Focused) return;
            string test = this.textBoxLAlarm.Text;
            if (test.Contains(".") || test.Contains(","))
            {
                this.textBoxLAlarm.Text = test.Replace(".", "").Replace(",", "");
                this.textBoxLAlarm.SelectionStart = this.textBoxLAlarm.Text.Length;
                return;
            }
            if (string.IsNullOrEmpty(test) || test == "-") return;
            try
            {
                Elements[ID_PROBE].LAllarm = float.Parse(test);
            }
            catch (FormatException)
            {
                if (test.Length > 0)
                {
                    MessageBox.Show(this, "The entered char is not a number.", "Not a number", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.textBoxLAlarm.Text = Elements[ID_PROBE].LAllarm.ToString("0");
                    this.textBoxLAlarm.SelectionStart = this.textBoxLAlarm.Text.Length;
                }
            }
        }

        // Funzione di gestione dell'evento dell'uscita dal campo Edit L Alarm tramite ENTER
        private void KeyDown_LAlarm(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // LAllarm must not be below LLAllarm, and equal values pass. A rejected LAllarm is
                // reset to the default 90, written with a comma as decimal separator.
                if (Elements[ID_PROBE].LLAllarm > Elements[ID_PROBE].LAllarm)
                {
                    MessageBox.Show(this, "The LAlarm level entered must be higher than the LLAlarm level.", "Wrong value", MessageBoxButtons.OK);
                    Elements[ID_PROBE].LAllarm = System.Convert.ToSingle(textBoxLAlarmText, CommaDecimal);
                    textBoxLAlarm.Text = System.Convert.ToString(Elements[ID_PROBE].LAllarm);
                }
            }
        }

        // Funzione di gestione dell'evento dell'uscita dal campo Edit L Alarm
        private void Leave_LAlarm(object sender, EventArgs e)
        {
            // Same check and reset as KeyDown_LAlarm, for leaving the box without pressing
            // Enter.
            if (Elements[ID_PROBE].LLAllarm > Elements[ID_PROBE].LAllarm)
            {
                MessageBox.Show(this, "The LAlarm level entered must be higher than the LLAlarm level.", "Wrong value", MessageBoxButtons.OK);
                Elements[ID_PROBE].LAllarm = System.Convert.ToSingle(textBoxLAlarmText, CommaDecimal);
                textBoxLAlarm.Text = System.Convert.ToString(Elements[ID_PROBE].LAllarm);
            }
        }

        // Funzione di gestione dell'evento del campo Edit LL Alarm
        private void TextChanged_LLAlarm(object sender, System.EventArgs e)
        {
            // Same typing-only guard, separator stripping and parse steps as TextChanged_HHAlarm,
            // applied to LLAllarm.
            if (!this.textBoxLLAlarm.Focused) return;
            string test = this.textBoxLLAlarm.Text;
            if (test.Contains(".") || test.Contains(","))
            {
                this.textBoxLLAlarm.Text = test.Replace(".", "").Replace(",", "");
                this.textBoxLLAlarm.SelectionStart = this.textBoxLLAlarm.Text.Length;
                return;
            }
            if (string.IsNullOrEmpty(test) || test == "-") return;
            try
            {
                Elements[ID_PROBE].LLAllarm = float.Parse(test);
            }
            catch (FormatException)
            {
                if (test.Length > 0)
                {
                    MessageBox.Show(this, "The entered char is not a number.", "Not a number", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.textBoxLLAlarm.Text = Elements[ID_PROBE].LLAllarm.ToString("0");
                    this.textBoxLLAlarm.SelectionStart = this.textBoxLLAlarm.Text.Length;
                }
            }
        }

        // Funzione di gestione dell'evento dell'uscita dal campo Edit LL Alarm tramite ENTER
        private void KeyDown_LLAlarm(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Mirrors the LAlarm check: LLAllarm above LAllarm is rejected, and equal values
                // pass. The LL value is restored from textBoxLLAlarmText.
                if (Elements[ID_PROBE].LAllarm < Elements[ID_PROBE].LLAllarm)
                {
                    MessageBox.Show(this, "The LLAlarm level entered must be lower than the LAlarm level.", "Wrong value", MessageBoxButtons.OK);
                    Elements[ID_PROBE].LLAllarm = System.Convert.ToSingle(textBoxLLAlarmText, CommaDecimal);
                    textBoxLLAlarm.Text = System.Convert.ToString(Elements[ID_PROBE].LLAllarm);
                }
            }
        }

        // Funzione di gestione dell'evento dell'uscita dal campo Edit LL Alarm
        private void Leave_LLAlarm(object sender, EventArgs e)
        {
            // Applies the same LL-not-above-L rule when focus leaves the box without Enter.
            if (Elements[ID_PROBE].LAllarm < Elements[ID_PROBE].LLAllarm)
            {
                MessageBox.Show(this, "The LLAlarm level entered must be lower than the LAlarm level.", "Wrong value", MessageBoxButtons.OK);
                Elements[ID_PROBE].LLAllarm = System.Convert.ToSingle(textBoxLLAlarmText, CommaDecimal);
                textBoxLLAlarm.Text = System.Convert.ToString(Elements[ID_PROBE].LLAllarm);
            }
        }

        // Funzione di gestione dell'evento del campo Edit Water Alarm
        private void TextChanged_WaterAlarm(object sender, EventArgs e)
        {
            // Same typing-only guard, separator stripping and parse steps as TextChanged_HHAlarm,
            // applied to WLAllarm.
            if (!this.textBoxWaterAlarm.Focused) return;
            string test = this.textBoxWaterAlarm.Text;
            if (test.Contains(".") || test.Contains(","))
            {
                this.textBoxWaterAlarm.Text = test.Replace(".", "").Replace(",", "");
                this.textBoxWaterAlarm.SelectionStart = this.textBoxWaterAlarm.Text.Length;
                return;
            }
            if (string.IsNullOrEmpty(test) || test == "-") return;
            try
            {
                Elements[ID_PROBE].WLAllarm = float.Parse(test);
            }
            catch (FormatException)
            {
                if (test.Length > 0)
                {
                    MessageBox.Show(this, "The entered char is not a number.", "Not a number", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.textBoxWaterAlarm.Text = Elements[ID_PROBE].WLAllarm.ToString("0");
                    this.textBoxWaterAlarm.SelectionStart = this.textBoxWaterAlarm.Text.Length;
                }
            }
        }

        // Funzione di gestione dell'evento dell'uscita dal campo dell'Edit Water Alarm tramite ENTER
        private void KeyDown_WaterAlarm(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // The value is rejected when it is below 1 or below the stored POffset. For
                // example, WLAllarm 50 with POffset 100 fails, and 0 always fails.
                if (Elements[ID_PROBE].WLAllarm < 1 || Elements[ID_PROBE].WLAllarm < Elements[ID_PROBE].POffset)
                {
                    MessageBox.Show(this, "The Water level entered must positive and lower than water offset.", "Wrong value", MessageBoxButtons.OK);
                    Elements[ID_PROBE].WLAllarm = System.Convert.ToSingle(textBoxWaterAlarmText, CommaDecimal);
                    textBoxWaterAlarm.Text = System.Convert.ToString(Elements[ID_PROBE].WLAllarm);
                }
            }
        }

        // Funzione di gestione dell'evento dell'uscita dal campo dell'Edit Water Alarm
        private void Leave_WaterAlarm(System.Object sender, System.EventArgs e)
        {
            // Applies the same two checks as KeyDown_WaterAlarm on leave, restoring from
            // textBoxWaterAlarmText.
            if (Elements[ID_PROBE].WLAllarm < 1 || Elements[ID_PROBE].WLAllarm < Elements[ID_PROBE].POffset)
            {
                MessageBox.Show(this, "The Water level entered must positive and lower than water offset.", "Wrong value", MessageBoxButtons.OK);
                Elements[ID_PROBE].WLAllarm = System.Convert.ToSingle(textBoxWaterAlarmText, CommaDecimal);
                textBoxWaterAlarm.Text = System.Convert.ToString(Elements[ID_PROBE].WLAllarm);
            }
        }

        // Funzione di gestione dell'evento del campo Edit Temp L Alarm
        private void TextChanged_TempLowAlarm(System.Object sender, System.EventArgs e)
        {
            // Follows the pattern of TextChanged_Offset: a dot-to-comma comma-decimal parse into
            // Elements[ID_PROBE], and a Retry/Cancel dialog on failure.
            string test = "";
            try
            {
                test = textBoxTempLAlarm.Text;
                // A dot becomes a comma before the comma-decimal conversion, as in
                // TextChanged_Offset.
                if (test.Contains(".")) test = test.Replace(".", ",");
                Elements[ID_PROBE].TLAllarm = System.Convert.ToSingle(test, CommaDecimal);
            }
            catch (FormatException)
            {
                // A lone "-" or empty text shows no dialog, so negative temperatures can be typed
                // one character at a time.
                if ((test.Length > 1) || ((test.Length == 1) && (test[0].ToString() != "-")))
                {
                    DialogResult result;
                    result = MessageBox.Show(this, "The entered char is not a number.", "Not a number", MessageBoxButtons.RetryCancel);
                    if (result == DialogResult.Cancel || result == DialogResult.No)
                    {
                        // Cancel restores the low temperature alarm from the textBoxTempLowText
                        // string.
                        Elements[ID_PROBE].TLAllarm = System.Convert.ToSingle(textBoxTempLowText, CommaDecimal);
                        textBoxTempLAlarm.Text = System.Convert.ToString(Elements[ID_PROBE].TLAllarm);
                    }
                    else if (result == DialogResult.Retry)
                    {
                        // Removing the last character
                        textBoxTempLAlarm.Text = test.Remove(test.Length - 1);
                        // Field focus at the textbox
                        textBoxTempLAlarm.Focus();
                        // Cursor at the end
                        textBoxTempLAlarm.Select(textBoxTempLAlarm.Text.Length, 0);
                    }
                }
            }
        }

        // Funzione di gestione dell'evento dell'uscita dal campo Edit Temp L Alarm tramite ENTER
        private void KeyDown_TempLowAlarm(System.Object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // The low temperature alarm may equal the high one but not exceed it. For example,
                // 40 against a high of 35 is rejected.
                if (Elements[ID_PROBE].TLAllarm > Elements[ID_PROBE].THAllarm)
                {
                    MessageBox.Show(this, "The temperature entered must be lower than high temperature.", "Wrong value", MessageBoxButtons.OK);
                    Elements[ID_PROBE].TLAllarm = System.Convert.ToSingle(textBoxTempLowText, CommaDecimal);
                    textBoxTempLAlarm.Text = System.Convert.ToString(Elements[ID_PROBE].TLAllarm);
                }
            }
        }

        // Funzione di gestione dell'evento dell'uscita dal campo Edit Temp L Alarm
        private void Leave_TempLowAlarm(object sender, EventArgs e)
        {
            // Applies the same low-not-above-high rule when focus leaves the box without Enter.
            if (Elements[ID_PROBE].TLAllarm > Elements[ID_PROBE].THAllarm)
            {
                MessageBox.Show(this, "The temperature entered must be lower than high temperature.", "Wrong value", MessageBoxButtons.OK);
                Elements[ID_PROBE].TLAllarm = System.Convert.ToSingle(textBoxTempLowText, CommaDecimal);
                textBoxTempLAlarm.Text = System.Convert.ToString(Elements[ID_PROBE].TLAllarm);
            }
        }
        #endregion
    }
}
