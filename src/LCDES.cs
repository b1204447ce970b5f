/*
 * A Windows Forms console that configures an FLD board over a serial port. At startup it lists the
 * COM ports, prepares the toolbar icons and test-button tooltips, and creates five probe data
 * holders. A read starts with the open-connection command; StartReadingProcess then resets the
 * progress bar and calls SendReadRequestToDevice for probe 1, which sends a getPR<n>D request and
 * moves the bar on by fifths. The static System.Timers.Timer aTimer is restarted at each of these
 * steps, so it must be assigned before any read begins. Closing the form is cancelled whenever
 * SaveProgrammingTestLog returns false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using System.Timers;
using System.Resources;
using ManagedNativeWifi;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Linq;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Security.Cryptography;
using System.Net.Sockets;
using System.Runtime.Remoting.Messaging;

namespace LORNEFEN
{
    public partial class LCDES : Form
    {
        private bool isUpdatingFirmware = false;
        private bool _alreadyShownError = false;
        public const uint CRC_BOOTLOADER_7_0 = 1503495510;
        /// <summary>
        /// Completion source for an awaited test result. A TaskCompletionSource can take only one
        /// result, so each test run needs a fresh instance; the RS485 field below works the same
        /// way.
        /// </summary>
        private TaskCompletionSource<bool> _imuTestTaskSource;
        private TaskCompletionSource<bool> _rs485TestTaskSource;
        /// <summary>
        /// The sixteen probe check boxes in order, so index 0 is checkBox1 and index 15 is
        /// checkBox16. The constructor fills the array after InitializeComponent; built any
        /// earlier, it would hold only nulls.
        /// </summary>
        private CheckBox[] probeCheckBoxes;
        private bool operatoreInModalitaTest = false;
        /// <summary>
        /// 16-pixel icons built in the constructor; each stays null when its resource is missing.
        /// </summary>
        private Image iconUsb;
        private Image iconWifi;
        private Image iconReset;
        private bool ExtendedRegionalSettingsSupported = false;
        private bool isFirstTimeConfigPending = false;
        private bool isUpdatingUI = false;
        private bool _isAutoConfiguring = false;
        private bool _isSeries7Device = false;
        /// <summary>
        /// Firmware version as a number. StartReadingProcess compares it with 7.0 to decide whether
        /// the reset button may come back after a failed read. It starts at 0, so until a version
        /// is known the button stays disabled after such a failure.
        /// </summary>
        private float _currentVerNum = 0.0f;
        private bool _isHandlingDisconnect = false;
        private System.IO.Ports.SerialPort ComPort;
        /// <summary>
        /// Sent by toolStripMenuItemtoolReadDisplay_Click to open the PC link before the first read
        /// request.
        /// </summary>
        private const string open_FLD_PC_Connection = "afd5f96c";
        private const string close_FLD_PC_Connection = "Nafd5f96c";
        /// <summary>
        /// Static, so this count is shared by every instance of the form.
        /// </summary>
        private static int tryTrasmission = 0;
        /// <summary>
        /// Serial bit rate in bits per second.
        /// </summary>
        private const int PC_COMM_BAUDRATE = 115200;
        private const int maxRowCount = 200;
        private bool isTestRS485 = false;
        private bool isChangingProbe = false;
        private string portName;
        /// <summary>
        /// Static and shared by all instances. Each read step calls Stop and then Start on it,
        /// which restarts the full interval. It must be assigned before StartReadingProcess or the
        /// read menu handler runs.
        /// </summary>
        private static System.Timers.Timer aTimer;
        private SetupTilt tiltForm;
        /// <summary>
        /// Console revision, shown in the toolbar label by the constructor.
        /// </summary>
        private const string REV_SW = "7.2";
        private string masterProbeSSID = "";
        private TcpClient wifiClient;
        private NetworkStream wifiStream;
        public const string WIFI_CONFIG_START = "WIFI_CONFIG_START";
        /// <summary>
        /// Read once, when the type is first used. If the FLD_WIFI_IP environment variable is
        /// unset, the built-in default applies, and a later change to the variable has no effect
        /// until the program restarts.
        /// </summary>
        private static readonly string FLD_WIFI_IP = Environment.GetEnvironmentVariable("FLD_WIFI_IP") ?? "192.168.4.1";
        /// <summary>
        /// TCP port used together with FLD_WIFI_IP for the Wi-Fi link.
        /// </summary>
        private const int FLD_WIFI_PORT = 23;
        public const string ResetFLD = "RESET_FLD";
        private string messRead_FLD = "";
        private bool MEMS_OK = false;
        private bool READ_STATE = false;
        /// <summary>
        /// Zero-based index of the probe being read. StartReadingProcess resets it to 0, and the
        /// request for index n names probe n+1.
        /// </summary>
        private short ID_PROBE = 0;
        /// <summary>
        /// Four starting configuration values.
        /// </summary>
        private float[] textBoxCFGData = new float[] { 2750, 0, 0, 0 };
        private short[] displaySettingTime = new short[4];
        /// <summary>
        /// Five default level thresholds, held as floats.
        /// </summary>
        private float[] textBoxLevelAlarm = new float[] { 125.5F, 130.0F, 90.0F, 85.0F, 80.0F };
        /// <summary>
        /// Default texts for the input boxes, written with a decimal comma so they are read with
        /// CommaDecimal. For example, "125,0" reads as 125.0 there, while a culture with a dot
        /// decimal and a comma group separator would read it as 1250.
        /// </summary>
        private const string textBoxLCDDelay = "1000";
        private const string textBoxOffset = "0,0";
        private const string textBoxPOffset = "0,0";
        private const string textBoxWPOffset = "0,0";
        private const string textBoxHHAlarmText = "125,0";
        private const string textBoxHAlarmText = "130,0";
        private const string textBoxLAlarmText = "90,0";
        private const string textBoxLLAlarmText = "85,0";
        private const string textBoxWaterAlarmText = "80,0";
        private const string textBoxTempLowText = "5,0";
        private const string textBoxTempHighText = "90,0";
        /// <summary>
        /// The culture decimals are read in, whatever the PC's own: these defaults and the texts,
        /// once their dots are turned into commas, have a comma as the decimal separator.
        /// </summary>
        private static readonly System.Globalization.CultureInfo CommaDecimal = System.Globalization.CultureInfo.GetCultureInfo("it-IT");
        /// <summary>
        /// Temperature alarm defaults, high first and then low: 90 and 5, the same values as the
        /// high and low texts above.
        /// </summary>
        private float[] textBoxTemperatureAlarm = new float[] { 90.0F, 5.0F };
        private List<MIVORIAVariable> Elements = new List<MIVORIAVariable>(5);
        /// <summary>
        /// Path of an .elf file in the program folder, or null when there is none; set once by the
        /// constructor.
        /// </summary>
        private string testModeKeyPath = null;
        /// <summary>
        /// Four relay alarm slots and two serial number parts, all zero until they are set.
        /// </summary>
        private int[] releAlarm = new int[4];
        private int[] serialNumber = new int[2];
        private bool isWifiMode = false;
        private int nTryToReadFLDMessage = 0;
        private FLD_PROG_STATE actual = new FLD_PROG_STATE();
        private bool isTestIMU = false;

        /// <summary>
        /// Designer container for components. The controls declared below are created and placed by
        /// InitializeComponent.
        /// </summary>
        private IContainer components = null;
        private StatusStrip statusStrip1;
        private ToolStrip toolStrip1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem chiudiToolStripMenuItem;
        private TabControl tabControlSettings;
        private TabPage LOOKUPTABLE_P1;
        private TabPage CFG_P1;
        private TabPage ALARM_P1;
        private GroupBox groupBoxProdAlarm;
        private Label labelHAlarm;
        private TextBox textBoxHAlarm;
        private TextBox textBoxHHAlarm;
        private Label labelHHAlarm;
        private TextBox textBoxLLAlarm;
        private TextBox textBoxLAlarm;
        private Label labelLLAlarm;
        private Label labelLAlarm;
        private TextBox textBoxTempLAlarm;
        private Label labelTempHAlarm;
        private Label labelTempLAlarm;
        private Label labelWaterAlarm;
        private TextBox textBoxTempHAlarm;
        private TextBox textBoxWaterAlarm;
        private GroupBox groupBoxProdTemperatureAlarm;
        private GroupBox groupBoxProdReleAlarm;
        private Label labelReleN1;
        private ComboBox comboBoxReleN2;
        private Label labelReleN2;
        private ComboBox comboBoxReleN1;
        private PictureBox pictureBox1;
        private DataGridView dataGridView1;
        private ToolStripMenuItem exportDataToolStripMenuItem;
        private ToolStripMenuItem importLCDESDataToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripProgressBar toolStripSendDataProgressBar;
        private DataGridViewTextBoxColumn IndexLUT;
        private DataGridViewTextBoxColumn ColumsLevel;
        private DataGridViewTextBoxColumn ColumsVolume;
        private Button buttonDeleteAllTableProbe1;
        private GroupBox groupBoxTankProperty;
        private Label labelPDensity;
        private ComboBox comboBoxProductType;
        private GroupBox groupBox10;
        private GroupBox groupBoxWiFiParameters;
        private TextBox textBoxWifiPassWord;
        private Label label22;
        private Label label23;
        private TextBox textBoxWifiSSID;
        private CheckBox checkBoxWifiEnable;
        private ToolStripMenuItem settingToolStripMenuItem;
        private ToolStripMenuItem wiFiToolStripMenuItem;
        private TabPage WIFI_PAGE;
        private TabPage TAB_MODBUS;
        private GroupBox groupBox6;
        private ComboBox comboBox_MODBUS_BaudRate;
        private Label label7;
        private NumericUpDown numericUpDownIDMODBUS;
        private Label label2;
        private Button buttonApplayModBus;
        private Button buttonWiFiApply;
        private GroupBox groupBoxLookupTable;
        private TextBox textBox_POffset;
        private Label LblPOffSet;
        private TabPage TAB_SETTINGS;
        private GroupBox groupBox15;
        private Button buttonApplayDisplaySetting;
        private Button buttonExportAllTableProbe1;
        private Button buttonImportAllTableProbe1;
        private GroupBox groupBoxProbesSettings;
        private Label labelSerialNumberProbe1;
        private TextBox textBoxSerialNumberProbe1;
        private CheckBox checkBoxEnableProbe1;
        private TabPage TAB_VISY;
        private Label labelVISY_ID;
        private ComboBox comboBoxVISI_ID;
        private BackgroundWorker backgroundWorker1;
        private CheckBox checkBoxVISY_Enable;
        private ComboBox comboBoxVISI_BaudRate;
        private Label labelVISI_BaudRate;
        private TextBox textBox_AXOffset;
        private Label labelAXOffset;
        private PictureBox pictureBox2;
        private ToolStripStatusLabel toolStripStatusLabelInfo;
        private TextBox textBox_TemperatureDelay;
        private Label label13;
        private Label label12;
        private TextBox textBox_VolumeDelay;
        private Label label3;
        private TextBox textBox_LevelDelay;
        private Label label6;
        private TextBox textBox_AllarmDelay;
        private Label labelVISYTime;
        private TextBox textBoxVISYDisplayTime;
        private GroupBox groupBoxBaseSettings;
        private GroupBox groupBox1;
        private RadioButton radioButtonViewUllage;
        private RadioButton radioButtonViewProduct;
        private GroupBox groupBox2;
        private CheckBox checkBoxVolumeSetTemperature;
        private CheckBox checkBoxVolumeSetSlope;
        private GroupBox groupBoxVISYDISPLAY;
        private RadioButton radioButtonNotUEBaseVISY;
        private RadioButton radioButtonUEBaseVISY;
        private GroupBox groupBoxMODBUS_DisplaySlave;
        private ComboBox comboBoxRow4;
        private ComboBox comboBoxRow3;
        private ComboBox comboBoxRow2;
        private ComboBox comboBoxRow1;
        private ComboBox comboBoxRow0;
        private ComboBox comboBoxRow4Type;
        private ComboBox comboBoxRow3Type;
        private ComboBox comboBoxRow2Type;
        private ComboBox comboBoxRow1Type;
        private ComboBox comboBoxRow0Type;
        private Label label19;
        private Label label17;
        private Label label18;
        private Label label14;
        private Label label16;
        private Label labelMODBUSTime;
        private TextBox textBoxMODBUSDisplayTime;
        private TabPage TAB_PROG;
        private Button buttonFLDProgramming;
        private GroupBox groupBoxProgramming;
        private Label label21;
        private TextBox txtExternalInterfaceSerial;
        private Label label20;
        private TextBox txtDisplayBoardSerial;
        private GroupBox groupBoxTESTFLD;
        private Button buttonRunAllTest;
        private Button buttonTestOUTB;
        private Button buttonTestOUTA;
        private Button buttonTestRS485;
        private Button buttonTestIMU;
        private TabPage TAB_HECTRON;
        private CheckBox checkBoxHECTRON_Enable;
        private GroupBox groupBoxHECTRONDISPLAY;
        private Label label24;
        private TextBox textBoxHECTRONDisplayTime;
        private GroupBox groupBox4;
        private RadioButton radioButtonNotUEBaseHECTRON;
        private RadioButton radioButtonUEBaseHECTRON;
        private ComboBox comboBoxHECTRON_BaudRate;
        private Label labelHECTRON_BaudRate;
        private ComboBox comboBoxHECTRON_ID;
        private Label labelHECTRON_n_Probes;
        private GroupBox groupBox_ProbeCFG;
        private TextBox textBox_CFG_ID_1;
        private Label labelCFG_1;
        private TextBox textBox_CFG_NAME_1;
        private Label label_ID_1;
        private Label label_NAME_1;
        private Label label_NAME_2;
        private TextBox textBox_CFG_NAME_2;
        private Label label_ID_2;
        private TextBox textBox_CFG_ID_2;
        private Label labelCFG_2;
        private Label label_NAME_5;
        private TextBox textBox_CFG_NAME_5;
        private Label label_ID_5;
        private TextBox textBox_CFG_ID_5;
        private Label labelCFG_5;
        private Label label_NAME_4;
        private TextBox textBox_CFG_NAME_4;
        private Label label_ID_4;
        private TextBox textBox_CFG_ID_4;
        private Label labelCFG_4;
        private Label label_NAME_3;
        private TextBox textBox_CFG_NAME_3;
        private Label label_ID_3;
        private TextBox textBox_CFG_ID_3;
        private Label labelCFG_3;
        private Label lbl_Hectro_Delay_cmd;
        private TextBox txBox_Hectro_Delay_cmd;
        private System.Windows.Forms.Timer firmwareDetectionTimer;
        private Label Hec_Lbl_V_Tot_1;
        private TextBox Hec_TBox_V_Tot_1;
        private Label Hec_Lbl_V_Tot_5;
        private Label Hec_Lbl_V_Tot_4;
        private Label Hec_Lbl_V_Tot_3;
        private Label Hec_Lbl_V_Tot_2;
        private TextBox Hec_TBox_V_Tot_2;
        private TextBox Hec_TBox_V_Tot_5;
        private TextBox Hec_TBox_V_Tot_4;
        private TextBox Hec_TBox_V_Tot_3;
        private ToolStripComboBox cboPorts;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripLabel Lbl_ProbeSelect;
        private ToolStripComboBox CBoxProbeSelect;
        private ToolStripLabel toolStripOP_Mode;
        private ToolStripComboBox toolStripComboBoxFLDModeSelection;
        private ToolStripLabel toolStripLabelRevision;
        private ToolStripLabel toolStripComPort;
        private StatusStrip statusStrip2;
        private ToolStripMenuItem toolStripMenuUpdater;
        private ToolStripSeparator toolStripSeparator6;
        private TextBox textBox_Offset;
        private Label labelOffset;
        private GroupBox groupBoxLSIConfig;
        private RadioButton LSI_rButton_AVG_1;
        private RadioButton LSI_rButton_RT_0;
        private TextBox textBox_WOffset;
        private Label Lbl_WaterOffSet;
        private ToolStripLabel lblUsbStatus;
        private ComboBox comboBoxRegion;
        private Label lblDisplayPreview;
        private ToolStripButton toolStripResetBtn;
        private GroupBox groupBoxModbusRegSettings;
        private ComboBox comboBoxRegionModbus;
        private Label lblDisplayPreviewModbus;
        private Label SN_Label;
        private MaskedTextBox maskedTextBox1;
        private GroupBox grpBox_Modbus_Settings;
        private ComboBox Mdbus_Set_CBox;
        private Label label5;
        private NumericUpDown Mdbus_Set_NumUpDown;
        private Label label4;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripSeparator toolStripSeparator9;
        private RadioButton radioButtonViewProductMm;
        private GroupBox GrpBox_Delay;
        private ToolStripButton toolStripSendFld;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolStripReadFld;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem userManualToolStripMenuItem;
        private GroupBox GrpBox_LutStatus;
        private Label lblMaxVolume;
        private Label lblTotalPoints;
        private GroupBox grpBox_Probe_Bus;
        private ComboBox cBox_Probe_Bus;
        private Label Lbl_Probe_Bus;
        private GroupBox groupBox3;
        private GroupBox grpBoxVisyProbeSelection;
        private CheckBox checkBox1;
        private CheckBox checkBox16;
        private CheckBox checkBox15;
        private CheckBox checkBox8;
        private CheckBox checkBox14;
        private CheckBox checkBox7;
        private CheckBox checkBox13;
        private CheckBox checkBox6;
        private CheckBox checkBox12;
        private CheckBox checkBox5;
        private CheckBox checkBox11;
        private CheckBox checkBox4;
        private CheckBox checkBox10;
        private CheckBox checkBox3;
        private CheckBox checkBox9;
        private CheckBox checkBox2;
        private Label lblTotalProbe;
        private Button btnClearAll;
        private Button btnSelectAll;
        private Label test_label_bitmask;
        private Label test_label_bitmask_hex;
        private Label label1;

        /// <summary>
        /// Builds the form from the designer, then sets up icons, tooltips, toolbar state, the COM
        /// port list and the five probe holders. It ends by looking for an .elf file beside the
        /// program.
        /// </summary>
        public LCDES()
        {
            this.InitializeComponent();
            probeCheckBoxes = new CheckBox[]
            {
                checkBox1, checkBox2, checkBox3, checkBox4,
                checkBox5, checkBox6, checkBox7, checkBox8, checkBox9, checkBox10, checkBox11,
                checkBox12, checkBox13, checkBox14, checkBox15, checkBox16
            };
            // One ToolTip per test button, each holding the text for its own control.
            ToolTip toolTip1 = new ToolTip(); toolTip1.SetToolTip(this.buttonTestIMU, "Starts Inertial Measurement Unit test.");
            ToolTip toolTip2 = new ToolTip(); toolTip2.SetToolTip(this.buttonTestRS485, "Starts RS485 serial com interface test.");
            ToolTip toolTip3 = new ToolTip(); toolTip3.SetToolTip(this.buttonTestOUTA, "Starts Output A digital test.");
            ToolTip toolTip4 = new ToolTip(); toolTip4.SetToolTip(this.buttonTestOUTB, "Starts Output B digital test.");
            ToolTip toolTip5 = new ToolTip(); toolTip5.SetToolTip(this.buttonRunAllTest, "Executes all FLD tests in sequence.");
            // Every toolbar icon is scaled to 16 by 16 pixels.
            int iconSize = 16;
            if (LORNEFEN.Properties.Resources.USB != null) iconUsb = GetHighQualityIcon(LORNEFEN.Properties.Resources.USB, iconSize, iconSize);
            if (LORNEFEN.Properties.Resources.WiFi != null) iconWifi = GetHighQualityIcon(LORNEFEN.Properties.Resources.WiFi, iconSize, iconSize);
            if (LORNEFEN.Properties.Resources.Restart != null)
            {
                iconReset = GetHighQualityIcon(LORNEFEN.Properties.Resources.Restart, iconSize, iconSize);
            }
            toolStripResetBtn.Image = iconReset;
            toolStripResetBtn.ToolTipText = "Reset FLD Board";

            if (LORNEFEN.Properties.Resources.Read_FLD != null)
            {
                toolStripReadFld.Image = GetHighQualityIcon(LORNEFEN.Properties.Resources.Read_FLD, iconSize, iconSize);
            }
            toolStripReadFld.ToolTipText = "Read configuration from FLD";

            if (LORNEFEN.Properties.Resources.Send_FLD != null)
            {
                // RotateFlip changes the bitmap it is called on, so it is applied to a new Bitmap
                // built from the resource. That copy is turned 180 degrees, scaled, and disposed
                // once GetHighQualityIcon has returned.
                System.Drawing.Bitmap originalBitmap = new System.Drawing.Bitmap(LORNEFEN.Properties.Resources.Send_FLD);
                originalBitmap.RotateFlip(RotateFlipType.Rotate180FlipNone);
                toolStripSendFld.Image = GetHighQualityIcon(originalBitmap, iconSize, iconSize);
                originalBitmap.Dispose();
            }
            toolStripSendFld.ToolTipText = "Send configuration to FLD";

            // Send and Read start disabled. The USB status label starts hidden and blank, and it
            // will show only an image.
            toolStripSendFld.Enabled = false;
            toolStripReadFld.Enabled = false;
            lblUsbStatus.Visible = false;
            lblUsbStatus.Text = "";
            lblUsbStatus.DisplayStyle = ToolStripItemDisplayStyle.Image;
            // Hooks the close check in LCDES_FormClosing, so every close attempt passes through
            // it.
            FormClosing += new FormClosingEventHandler(LCDES_FormClosing);
            GUI_Hide_Tab();
            Hectronic_Init_Textbox();
            this.toolStripLabelRevision.Text = "Console Rev. " + REV_SW + "        ";
            // Port names are sorted as strings, so COM10 comes before COM2.
            string[] portNames = SerialPort.GetPortNames();
            if (portNames.Length != 0)
            {
                Array.Sort(portNames);
                this.cboPorts.Items.AddRange(portNames);
            }
            else
            {
                // When no ports are found, the constructor waits half a second and asks once more
                // before reporting that there are none. The form is blocked for that half second.
                System.Threading.Thread.Sleep(500);
                portNames = SerialPort.GetPortNames();
                if (portNames.Length != 0)
                {
                    Array.Sort(portNames);
                    this.cboPorts.Items.AddRange(portNames);
                }
                else
                {
                    this.toolStripStatusLabelInfo.Text = "No USB COM ports found.";
                }
            }
            // One MIVORIAVariable per probe, five in all. The same count is used as the divisor for
            // read progress in SendReadRequestToDevice.
            for (int probe = 0; probe < 5; probe++)
            {
                Elements.Add(new MIVORIAVariable());
            }
            // EnumerateFiles gives no fixed order, so with several .elf files any one of them may
            // be picked; with none, FirstOrDefault leaves testModeKeyPath null.
            testModeKeyPath = Directory.EnumerateFiles(AppDomain.CurrentDomain.BaseDirectory, "*.elf").FirstOrDefault();
        }

        /// <summary>
        /// Runs SaveProgrammingTestLog on each close attempt. A false result sets Cancel, and the
        /// form stays open.
        /// </summary>
        private void LCDES_FormClosing(object sender, FormClosingEventArgs e)
        {
            bool continueClosing = SaveProgrammingTestLog();
            if (!continueClosing)
                e.Cancel = true;
        }

        /// <summary>
        /// Begins a read of the board's stored data at probe 1; only that first request is sent
        /// here. It restarts aTimer, resets the progress bar to a 0 to 100 range and clears
        /// _alreadyShownError before sending.
        /// </summary>
        private void StartReadingProcess()
        {
            // Setting Enabled to true already starts a System.Timers.Timer. The Stop and Start
            // that follow restart its interval from zero.
            aTimer.Enabled = true;
            aTimer.Stop();
            aTimer.Start();
            toolStripStatusLabelInfo.Visible = true;
            toolStripSendDataProgressBar.Minimum = 0;
            toolStripSendDataProgressBar.Maximum = 100;
            toolStripSendDataProgressBar.Value = 0;
            toolStripSendDataProgressBar.Visible = true;
            // ID_PROBE goes back to 0, so every read begins with probe 1.
            ID_PROBE = 0;
            try
            {
                _alreadyShownError = false;
                // A false result from the send ends the read. Communication is stopped, an error
                // is shown, and after half a second the progress bar and status text are hidden.
                if (!SendReadRequestToDevice(ID_PROBE))
                {
                    StopFLDCommunication();
                    MessageBox.Show(this, "Impossible to read data from the FLD board. The process has been interrupted.", "Serial Communication Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                    System.Threading.Thread.Sleep(500);
                    this.toolStripSendDataProgressBar.Visible = false;
                    this.toolStripStatusLabelInfo.Visible = false;
                    // The reset button comes back only when no first-time setup is pending and the
                    // firmware is 7.0 or later. At version 6.5, or while setup is pending, it
                    // stays disabled as SendReadRequestToDevice left it.
                    if (!isFirstTimeConfigPending && _currentVerNum >= 7.0f)
                        toolStripResetBtn.Enabled = true;
                }
            }
            catch
            {
                // An exception during the send takes the same cleanup path. This path also stops
                // aTimer, so the timer does not keep running after the failure.
                aTimer.Stop();
                StopFLDCommunication();
                MessageBox.Show(this, "Communication with the FLD board was lost. The process has been interrupted.", "Serial Communication Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                System.Threading.Thread.Sleep(500);
                this.toolStripSendDataProgressBar.Visible = false;
                this.toolStripStatusLabelInfo.Visible = false;
                if (!isFirstTimeConfigPending && _currentVerNum >= 7.0f)
                    toolStripResetBtn.Enabled = true;
            }
        }

        /// <summary>
        /// Menu handler for a read. It sets READ_STATE, restarts aTimer and sends the
        /// open-connection command. The half-second pause puts a gap between that command and the
        /// first read request sent by StartReadingProcess.
        /// </summary>
        private void toolStripMenuItemtoolReadDisplay_Click(object sender, EventArgs e)
        {
            READ_STATE = true;
            aTimer.Enabled = true;
            aTimer.Stop();
            aTimer.Start();
            this.SendObj_OnSerial(open_FLD_PC_Connection);
            System.Threading.Thread.Sleep(500);
            this.StartReadingProcess();
        }

        /// <summary>
        /// Sends the read request for one probe and returns whether SendObj_OnSerial reported
        /// success. Before sending, it marks the interface busy, disables the reset button and
        /// restarts aTimer, so each probe request gets a full timer interval.
        /// </summary>
        private bool SendReadRequestToDevice(short probeID)
        {
            SetInterfaceBusy(true);
            toolStripResetBtn.Enabled = false;
            aTimer.Stop();
            aTimer.Start();
            // Progress counts the probe being requested: ID 0 gives (1*100)/5 = 20, and ID 4 gives
            // 100. The clamp holds any ID above 4 at 100, the bar's maximum.
            int percent = (((probeID + 1) * 100) / 5);
            if (percent > 100) percent = 100;
            this.toolStripSendDataProgressBar.Value = percent;
            // The request names the probe ID plus one, so ID 0 sends getPR1D and ID 4 sends
            // getPR5D.
            string read_msg = "getPR";
            read_msg += (probeID + 1).ToString();
            read_msg += "D";
            this.toolStripStatusLabelInfo.Text = "Read data from FLD memory.";
            return this.SendObj_OnSerial(read_msg);
        }

        /// <summary>
        /// Returns the text between the first startChar and the next endChar after it, or an empty
        /// string when no such pair exists. Both characters are escaped, so regex symbols such as
        /// '[' or '(' are matched literally.
        /// </summary>
        private string GetBetween(string text, char startChar, char endChar)
        {
            // The lazy group takes at least one character and stops at the first endChar after
            // that. For "a<12>b<3>" with '<' and '>', the result is "12". With adjacent markers,
            // as in "<>x>", the first '>' is taken as content and the result is ">x". Because '.'
            // does not match a newline, a pair split across lines is not found.
            string pattern = System.Text.RegularExpressions.Regex.Escape(startChar.ToString()) + "(.+?)" + System.Text.RegularExpressions.Regex.Escape(endChar.ToString());
            System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(text, pattern);
            return match.Success ? match.Groups[1].Value : string.Empty;
        }
    }
}
