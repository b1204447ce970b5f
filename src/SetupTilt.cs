/*
 * A small dialog that asks the owner form for a slope reading and can send the result back as an
 * offset. Read only triggers the request, and the angle arrives later through MessageReceived.
 * Apply stays disabled until a valid angle has been stored, and applying closes the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LORNEFEN
{
    /// <summary>
    /// Slope calibration. Shows the tilt angle that LCDES parses from the board's XY reply and,
    /// on Apply, gives it to every probe as TILTOffset.
    /// </summary>
    public class SetupTilt : Form
    {
        /// <summary>
        /// LCDES sends this angle when the reply holds no valid reading.
        /// </summary>
        private const float NOT_VALID_ANGLE = 180;
        private LCDES owner;
        /// <summary>
        /// Starts at the invalid marker, so Apply does nothing before the first reading.
        /// </summary>
        private float angle = NOT_VALID_ANGLE;

        private Label labelAngleText;
        private Label labelAngle;
        private Button buttonRead;
        private Button buttonApply;

        public SetupTilt(LCDES owner)
        {
            this.owner = owner;
            InitializeComponent();
        }

        /// <summary>
        /// Receives the angle read from the board. LCDES never unsubscribes, so a call that comes
        /// after this form is closed is ignored.
        /// </summary>
        public void MessageReceived(object obj, float val)
        {
            if (IsDisposed)
                return;
            angle = val;
            // Exactly 180 means no reading; a value of 3.456 would instead show as 3.46° and
            // enable Apply.
            if (val == NOT_VALID_ANGLE)
            {
                labelAngle.Text = "Not valid";
                buttonApply.Enabled = false;
            }
            else
            {
                labelAngle.Text = val.ToString("0.00") + "°";
                buttonApply.Enabled = true;
            }
        }

        private void buttonRead_Click(object sender, EventArgs e)
        {
            // Nothing is shown here; the reply comes back later through MessageReceived.
            owner.ReadTiltFLDValue();
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            // The button state already blocks this case, but the guard still keeps the marker
            // angle from being applied.
            if (angle == NOT_VALID_ANGLE)
                return;
            owner.SetTiltOffset(angle);
            Close();
        }

        private void InitializeComponent()
        {
            labelAngleText = new Label();
            labelAngle = new Label();
            buttonRead = new Button();
            buttonApply = new Button();
            SuspendLayout();
            // 
            // labelAngleText
            // 
            labelAngleText.AutoSize = true;
            labelAngleText.Location = new Point(12, 15);
            labelAngleText.Name = "labelAngleText";
            labelAngleText.Size = new Size(37, 13);
            labelAngleText.TabIndex = 0;
            labelAngleText.Text = "Slope:";
            // 
            // labelAngle
            // 
            labelAngle.AutoSize = true;
            labelAngle.Location = new Point(80, 15);
            labelAngle.Name = "labelAngle";
            labelAngle.Size = new Size(50, 13);
            labelAngle.TabIndex = 1;
            labelAngle.Text = "---";
            // 
            // buttonRead
            // 
            buttonRead.Location = new Point(12, 45);
            buttonRead.Name = "buttonRead";
            buttonRead.Size = new Size(90, 23);
            buttonRead.TabIndex = 2;
            buttonRead.Text = "Read";
            buttonRead.UseVisualStyleBackColor = true;
            buttonRead.Click += new EventHandler(buttonRead_Click);
            // 
            // buttonApply
            // 
            buttonApply.Enabled = false;
            buttonApply.Location = new Point(112, 45);
            buttonApply.Name = "buttonApply";
            buttonApply.Size = new Size(90, 23);
            buttonApply.TabIndex = 3;
            buttonApply.Text = "Apply";
            buttonApply.UseVisualStyleBackColor = true;
            buttonApply.Click += new EventHandler(buttonApply_Click);
            // 
            // SetupTilt
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(216, 80);
            Controls.Add(labelAngleText);
            Controls.Add(labelAngle);
            Controls.Add(buttonRead);
            Controls.Add(buttonApply);
            Name = "SetupTilt";
            Text = "Slope calibration";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
