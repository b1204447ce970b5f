/*
 * A Windows Forms window that prepares image pixel data and streams it to a device over a serial
 * port. The left panel reformats a comma-separated text file into rows of the form
 * [code,row,data], tagged with an image code from 1 to 4; that code also selects an EEPROM address
 * string, which is only displayed. The right panel opens a COM port at 115200 baud, sends a fixed
 * handshake string, and then sends image data in blocks as "setIMAGE [...]" lines. The data comes
 * either from a C/C++ array of 0x values or from a _MODIFICATO_ text file. For each block, the
 * serial receive handlers pass replies to SetArray, which turns First_Row green on "OK" or red on
 * "NOT", and the send loop reads that colour to decide whether to retry.
 */
using ManagedNativeWifi;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace LORNEFEN
{
    /// <summary>
    /// All state is held in fields of this form. Serial data arrives on a worker thread and is
    /// passed to the UI thread before SetArray changes the shared strings or the First_Row colour.
    /// </summary>
    public class Load_Image : Form
    {
        /// <summary>
        /// Null until a port is chosen in cboPorts. Each new choice replaces it with a new object.
        /// The connect and send handlers both check it for null and IsOpen before writing.
        /// </summary>
        private SerialPort ComPort;
        private const int baudRate = 115200;
        /// <summary>
        /// Collects device error lines for one send run. First_Row_Send_Btn_Click resets it at the
        /// start of the run, SetArray appends one line for each "NOT" it sees, and the finally
        /// block shows the result in errorReportLabel.
        /// </summary>
        private string _errorMessages = "";
        /// <summary>
        /// Joins received text across DataReceived events, so a reply split over two reads, such as
        /// "O" then "K", is still matched. SetArray clears it after each "OK" or "NOT" match.
        /// </summary>
        private string messReadArduino = "";
        private List<string> _imageDataHexValues = new List<string>();
        /// <summary>
        /// Number of values in one image row. Both send paths require every block to hold exactly
        /// rows × 320 values, and the C/C++ path uses this width to cut its flat value list into
        /// rows.
        /// </summary>
        private int _imageWidth = 320;
        private int _imageHeight = 240;
        /// <summary>
        /// Set to the file chosen in button1_Click. Within this class it is only assigned.
        /// </summary>
        private string _currentFilePath;
        /// <summary>
        /// Grey placeholder text for imageCodeTextBox. The Enter, Leave, TextChanged and send
        /// handlers compare the box text against this exact string to tell the placeholder apart
        /// from user input.
        /// </summary>
        private string hintText = "Inserire codice da 1-4";
        /// <summary>
        /// Keys 1–4 match the range accepted in imageCodeTextBox_TextChanged. Within this class the
        /// values are only copied into eepromAddressTextBox.
        /// </summary>
        private Dictionary<int, string> eepromAddresses = new Dictionary<int, string>
    {
        { 1, "0x100" },
        { 2, "0x26000" },
        { 3, "0x4C000" },
        { 4, "0x98000" }
    };

        private IContainer components = null;
        private GroupBox groupBox2;
        private Label label9;
        private Label label7;
        private Button btn_LCD_Converter;
        private Label label8;
        private TextBox colCountTextBox;
        private Label label1;
        private Label label_col;
        private Button button1;
        private Label label_row;
        private TextBox imageCodeTextBox;
        private Label label2;
        private TextBox rowCountTextBox;
        private TextBox eepromAddressTextBox;
        private Label label3;
        private GroupBox groupBox1;
        private Label label6;
        private Label LoadingTime_Txt;
        private Label Load_time_lbl;
        private TextBox textBoxLinesPerBlock;
        private Label Loaded_File_Txt;
        private Label LoadedFileLbl;
        private Label errorReportLabel;
        private ProgressBar mainProgressBar;
        private Label lblRigaInviata;
        private Label label4;
        private Label lbRiga;
        private Label First_Row;
        private Label label5;
        private Button First_Row_Send_Btn;
        private Label PC_Comm;
        private Label labelcom;
        private Button Open_Com_Btn;
        private ComboBox cboPorts;

        /// <summary>
        /// Builds the controls only. Load_Image_Load then sets the placeholder and the disabled
        /// state of button1.
        /// </summary>
        public Load_Image()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears the box only while it still shows the placeholder, so a code the user already
        /// typed is kept. Setting Text to "" fires TextChanged, which clears the address and
        /// disables button1.
        /// </summary>
        private void imageCodeTextBox_Enter(object sender, EventArgs e)
        {
            if (imageCodeTextBox.Text == hintText)
            {
                imageCodeTextBox.Text = "";
                imageCodeTextBox.ForeColor = SystemColors.WindowText;
                eepromAddressTextBox.Text = "";
            }
        }

        /// <summary>
        /// Puts the placeholder back when the box is left blank. The Text assignment fires
        /// TextChanged, which sees the hint, sets grey and disables button1.
        /// </summary>
        private void imageCodeTextBox_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(imageCodeTextBox.Text))
            {
                imageCodeTextBox.Text = hintText;
                imageCodeTextBox.ForeColor = SystemColors.GrayText;
                eepromAddressTextBox.Text = "";
            }
        }

        /// <summary>
        /// Setting Text here fires TextChanged first, which already disables button1. ReadOnly
        /// keeps the address box display-only.
        /// </summary>
        private void Load_Image_Load(object sender, EventArgs e)
        {
            imageCodeTextBox.Text = hintText;
            imageCodeTextBox.ForeColor = SystemColors.GrayText;
            button1.Enabled = false;
            eepromAddressTextBox.ReadOnly = true;
        }

        /// <summary>
        /// Selects the whole text, so typing replaces the current code instead of appending to it.
        /// </summary>
        private void imageCodeTextBox_Click(object sender, EventArgs e)
        {
            imageCodeTextBox.SelectAll();
        }

        /// <summary>
        /// Starts an external converter executable from a fixed absolute path. Any exception from
        /// Process.Start, such as a missing file, is reported in a message box instead of
        /// propagating.
        /// </summary>
        private void btn_LCD_Converter_Click(object sender, EventArgs e)
        {
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = @"C:\Users\Norrito\STM32CubeIDE\workspace_1.15.1\IDCube_WKS\SWI.000016\lcd-image-converter\lcd-image-converter\lcd-image-converter.exe";
                Process.Start(startInfo);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Errore durante l'avvio dell'applicazione: " + ex.Message, "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Rewrites a text file as tagged rows. For example, the line "0x1A, 0x2B," with code 3 at
        /// row 0 becomes "[3,0,1A,2B]". Each output row corresponds to one input line in order, and
        /// the result is saved next to the source file.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // button1.Enabled is set only by imageCodeTextBox_TextChanged, so on this path the
            // text parsed as an integer from 1 to 4.
            if (button1.Enabled)
            {
                string imageCode = imageCodeTextBox.Text;

                using (OpenFileDialog openFileDialog = new OpenFileDialog())
                {
                    openFileDialog.Title = "Seleziona un file";
                    openFileDialog.Filter = "File di testo (*.txt)|*.txt|Tutti i file (*.*)|*.*";
                    openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    openFileDialog.Multiselect = false;

                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        string originalFilePath = openFileDialog.FileName;
                        _currentFilePath = originalFilePath;

                        string directory = Path.GetDirectoryName(originalFilePath);
                        string filenameWithoutExtension = Path.GetFileNameWithoutExtension(originalFilePath);
                        string extension = Path.GetExtension(originalFilePath);

                        // Example: C:\data\img.txt with code 2 gives C:\data\img_MODIFICATO_2.txt.
                        // File.WriteAllText replaces any existing file with that name.
                        string modifiedFilePath = Path.Combine(directory, filenameWithoutExtension + "_MODIFICATO_" + imageCode + extension);

                        try
                        {
                            string[] lines = File.ReadAllLines(originalFilePath);

                            // The column count comes from the first line only, after TrimEnd
                            // removes all of its trailing commas. An empty file shows 0 and 0 and
                            // produces an empty output file.
                            int rowCount = lines.Length;
                            int colCount = 0;

                            if (rowCount > 0)
                            {
                                colCount = lines[0].TrimEnd(',').Split(',').Length;
                            }

                            rowCountTextBox.Text = rowCount.ToString();
                            colCountTextBox.Text = colCount.ToString();

                            // i is the zero-based line index, so blank lines still use up a row
                            // number. A blank line becomes "[code,i,]".
                            string[] modifiedLines = new string[rowCount];

                            for (int i = 0; i < rowCount; i++)
                            {
                                string currentLine = lines[i];

                                // Rimuove la virgola finale
                                if (currentLine.EndsWith(","))
                                {
                                    // Unlike the TrimEnd in the column count, only one trailing
                                    // comma is removed here. A line ending in ",," keeps one empty
                                    // last value.
                                    currentLine = currentLine.Substring(0, currentLine.Length - 1);
                                }

                                // Dividi i dati della riga per virgola
                                string[] rowParts = currentLine.Split(',');
                                string dataPart = string.Join(",", rowParts.Select((string part) => {
                                    // Parts are trimmed first, so values separated by ", " come
                                    // out clean. Only parts that then begin with 0x lose the
                                    // prefix, in either case.
                                    part = part.Trim();
                                    if (part.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                                    {
                                        return part.Substring(2);
                                    }

                                    return part;
                                }));

                                // Format the data according to the specified format: [<immage_code>,riga,<dati_riga>]
                                modifiedLines[i] = $"[{imageCode},{i},{dataPart}]";

                            }

                            // Lines are joined with NewLine, so the file has no newline after the
                            // last row.
                            string fileContent = string.Join(Environment.NewLine, modifiedLines);
                            File.WriteAllText(modifiedFilePath, fileContent);
                            MessageBox.Show("File elaborato e salvato come '" + Path.GetFileName(modifiedFilePath) + "'!", "Successo");
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("Errore durante la lettura o l'elaborazione del file: " + ex.Message, "Errore");
                        }
                    }
                    else
                    {
                        MessageBox.Show("Nessun file selezionato.", "Informazione");
                    }
                }
            }
            else
            {
                // Se il button1 è disabilitato (perché il codice immagine non è valido)
                MessageBox.Show("Inserisci un codice immagine prima di caricare il file.", "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Checks the image code on every edit and turns button1 on only for a valid code. "2"
        /// shows address 0x26000 and enables the button; "5" or "abc" turns the text red and
        /// disables it; blank text or the placeholder turns it grey.
        /// </summary>
        private void imageCodeTextBox_TextChanged(object sender, EventArgs e)
        {
            string inputText = imageCodeTextBox.Text;
            bool isValidImageCode = false;
            // The address is cleared first, so it is shown only while the current text is a valid
            // code.
            eepromAddressTextBox.Text = "";

            if (inputText != hintText && !string.IsNullOrWhiteSpace(inputText))
            {
                int imageCode;
                if (int.TryParse(inputText, out imageCode))
                {
                    if (imageCode >= 1 && imageCode <= 4)
                    {
                        isValidImageCode = true;
                        imageCodeTextBox.ForeColor = SystemColors.WindowText;

                        // Every value that reaches here is 1–4, and all four are keys, so this
                        // test is true on this path.
                        if (eepromAddresses.ContainsKey(imageCode))
                        {
                            eepromAddressTextBox.Text = eepromAddresses[imageCode];
                        }
                    }
                    else
                    {
                        imageCodeTextBox.ForeColor = Color.Red;
                    }
                }
                else
                {
                    imageCodeTextBox.ForeColor = Color.Red;
                }
            }
            else if (inputText == hintText || string.IsNullOrWhiteSpace(inputText))
            {
                imageCodeTextBox.ForeColor = SystemColors.GrayText;
            }

            button1.Enabled = isValidImageCode;
        }



        /// <summary>
        /// Called when the combo opens. It rebuilds the list from SerialPort.GetPortNames each
        /// time, so ports plugged in since the last opening appear.
        /// </summary>
        private void SearchSerialComunicationPeripheral(object sender, EventArgs e)
        {
            int i = -1;
            string defaultPortName = null;

            // This runs when the combo is opened and rebuilds its item list each time.
            cboPorts.Items.Clear();
            string[] ports = SerialPort.GetPortNames();

            if (ports.Length > 0)
            {
                // defaultPortName is null and port names are non-null, so the loop ends only at
                // the last index and adds every port in the order GetPortNames returned them.
                do
                {
                    i += 1;
                    cboPorts.Items.Add(ports[i]);
                } while (!(ports[i] == defaultPortName) && !(i == ports.GetUpperBound(0)));

                Array.Sort(ports);

                if (i == ports.GetUpperBound(0))
                {
                    defaultPortName = ports[0];
                }
            }
        }

        private void cboPorts_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The chosen port is opened; "Connetti" then sends the open command.
            if (cboPorts.SelectedItem == null) return;
            try
            {
                // The previous port is closed before it is replaced, so only the newest selection
                // stays open.
                if (ComPort != null && ComPort.IsOpen)
                    ComPort.Close();
                // Uses SerialPort defaults for everything except the baud rate: 8 data bits, no
                // parity, one stop bit.
                ComPort = new SerialPort(cboPorts.SelectedItem.ToString(), baudRate);
                // This handler stays attached for the life of the port object. During a send,
                // WaitForConfirmation adds a second reader, and either one can consume a reply and
                // pass it to SetArray.
                ComPort.DataReceived += new SerialDataReceivedEventHandler(SerialReadByteArray);
                ComPort.Open();
                // The Connetti button becomes usable only after Open succeeds. An exception leaves
                // it as it was.
                Open_Com_Btn.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Errore durante l'apertura della porta seriale: " + ex.Message, "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Delegate used by BeginInvoke to carry the decoded text to SetArray on the UI thread.
        /// </summary>
        private delegate void SetArrayReceived(string arrayread);
        /// <summary>
        /// Runs on a serial worker thread. It reads whatever bytes are waiting and posts them to
        /// the UI thread without blocking this thread.
        /// </summary>
        private void SerialReadByteArray(object sender, SerialDataReceivedEventArgs e)
        {
            if (ComPort.IsOpen == false)
            { cboPorts.Enabled = false; }
            else
            {
                byte[] buff;

                // This can be 0 if the other handler already read the data. The read then yields
                // an empty string, which adds nothing to the buffer.
                int buffsize = ComPort.BytesToRead;            
                buff = new byte[buffsize];

                ComPort.Read(buff, 0, buffsize);
                // ASCII decoding turns any byte above 127 into '?', so only plain-text replies can
                // be matched.
                var recv = Encoding.ASCII.GetString(buff);

                // BeginInvoke queues SetArray and returns at once. The colour change therefore
                // takes effect later, on the UI thread.
                this.BeginInvoke(new SetArrayReceived(SetArray), new object[] { recv });
            }
        }
        /// <summary>
        /// Must run on the UI thread because it changes First_Row and the shared strings. Example:
        /// chunks "O" then "K\r\n" leave "OK\r\n" in the buffer, which turns the label green and
        /// clears the buffer.
        /// </summary>
        private void SetArray(string arrayread)
        {
            messReadArduino += arrayread;

            // "OK" is tested first. A buffer holding "NOT OK" counts as success and is cleared, so
            // the "NOT" test below then sees an empty string.
            if (messReadArduino.Contains("OK"))
            {
                First_Row.ForeColor = Color.Green;
                messReadArduino = "";
            }
            if (messReadArduino.Contains("NOT"))
            {
                First_Row.ForeColor = Color.Red;

                _errorMessages += "Errore dalla periferica: NOT ricevuto.\n";

                messReadArduino = "";
            }
        }

        /// <summary>
        /// Sends a fixed string with Write, so no newline is added, and does not wait for a reply.
        /// On success it enables the send button and disables itself; it becomes usable again only
        /// when a port is chosen in cboPorts.
        /// </summary>
        private void Open_Com_Btn_Click(object sender, EventArgs e)
        {
            if (ComPort != null && ComPort.IsOpen)
            {
                // Definisce la stringa da inviare
                string message = "afd5f96c";

                try
                {
                    ComPort.Write(message);

                    // Abilita il pulsante per inviare i dati
                    First_Row_Send_Btn.Enabled = true;
                    // Disabilita il pulsante per la connessione (è già connesso)
                    Open_Com_Btn.Enabled = false;
                    // Aggiunge un feedback visivo all'utente
                    Open_Com_Btn.Text = "Connessione Abilitata";
                }
                catch (Exception ex)
                {
                    MessageBox.Show($"Errore durante l'invio del messaggio sulla porta seriale: {ex.Message}", "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Se si verifica un errore, riabilita il pulsante per tentare di nuovo
                    Open_Com_Btn.Enabled = true;
                }
            }
            else
            {
                MessageBox.Show("La porta seriale non è aperta. Assicurati di connetterti prima di inviare il messaggio.", "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Keeps the lines-per-block entry between 0 and 12, e.g. "20" becomes "12" and "-3"
        /// becomes "0". The Text assignment fires this handler again, which finds the value in
        /// range and stops. Text that is not a number is left as typed.
        /// </summary>
        private void textBoxLinesPerBlock_TextChanged(object sender, EventArgs e)
        {
            
            if (int.TryParse(textBoxLinesPerBlock.Text, out int value))
            {
                if (value > 12)
                {
                    textBoxLinesPerBlock.Text = "12";
                    // Moves the caret to the end, because the assignment resets it to the start.
                    textBoxLinesPerBlock.SelectionStart = textBoxLinesPerBlock.Text.Length;
                }
                else if (value < 0)
                {
                    textBoxLinesPerBlock.Text = "0";
                    textBoxLinesPerBlock.SelectionStart = textBoxLinesPerBlock.Text.Length;
                }
            }
        }
        /// <summary>
        /// Async void on the UI thread. The awaits keep the window responsive, and the Invoke calls
        /// run directly because this code is already on the UI thread. It checks the port, lets the
        /// user pick a file, sends it block by block with retries, and closes the port at the end.
        /// </summary>
        private async void First_Row_Send_Btn_Click(object sender, EventArgs e)
        {
            // Variabili e stato iniziale
            First_Row.ForeColor = Color.Black;
            // Per-run state is reset before any early return, so a cancelled run shows "N/A"
            // instead of the previous time.
            _errorMessages = "";
            errorReportLabel.Text = "Nessun errore.";
            LoadingTime_Txt.Text = "N/A";
            Stopwatch stopwatch = new Stopwatch();
            bool fileSendSuccessful = true;

            // Mostra un avviso se il campo Image Code è vuoto e imposta il valore predefinito
            string imageCode = imageCodeTextBox.Text.Trim();
            // Only blank text or the placeholder falls back to "1". Other invalid text is sent as
            // typed. Setting the box text fires TextChanged, which shows 0x100 and enables
            // button1.
            if (string.IsNullOrEmpty(imageCode) || imageCode == hintText)
            {
                MessageBox.Show("Il campo 'Image Code' è vuoto. Verrà usato il valore predefinito '1'.", "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Information);
                imageCode = "1";
                imageCodeTextBox.Text = imageCode;
            }

            // Controlla lo stato della porta seriale
            if (ComPort == null || !ComPort.IsOpen)
            {
                MessageBox.Show("La porta seriale non è aperta. Assicurati di connetterti prima di inviare.", "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Loaded_File_Txt.Text = "N/A";
                errorReportLabel.Text = "Porta seriale non aperta.";
                return;
            }

            string filePath = "";
            // Only one source gets filled: imageDataHexValues for C/C++ files, or fileLines for
            // _MODIFICATO_ text. The choice at the start of the send decides which branch runs.
            List<string> imageDataHexValues = new List<string>();
            string[] fileLines = null;

            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Title = "Seleziona il file immagine (C/C++ o TXT)";
                openFileDialog.Filter = "File C/C++ (*.c;*.h)|*.c;*.h|File di testo modificato (*_MODIFICATO_*.txt)|*_MODIFICATO_*.txt|Tutti i file (*.*)|*.*";
                openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                openFileDialog.Multiselect = false;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    filePath = openFileDialog.FileName;
                    Loaded_File_Txt.Text = Path.GetFileName(filePath);
                    string fileExtension = Path.GetExtension(filePath).ToLower();

                    // Logica di caricamento e parsing del file
                    if (fileExtension == ".c" || fileExtension == ".h")
                    {
                        try
                        {
                            string[] cLines = File.ReadAllLines(filePath);
                            bool foundArrayStart = false;
                            bool arrayHasData = false;
                            foreach (string cLine in cLines)
                            {
                                string currentCLine = cLine.Trim();
                                if (string.IsNullOrWhiteSpace(currentCLine)) continue;

                                if (!foundArrayStart)
                                {
                                    if (currentCLine.Contains("static const") && currentCLine.Contains("{"))
                                    {
                                        foundArrayStart = true;
                                    }
                                    continue;
                                }

                                if (foundArrayStart)
                                {
                                    if (currentCLine.Contains("};"))
                                    {
                                        // The part before '}' on the closing line is split the
                                        // same way. The break then ignores any later arrays in the
                                        // file.
                                        string dataBeforeEnd = currentCLine.Substring(0, currentCLine.IndexOf('}')).Trim();
                                        if (dataBeforeEnd.Contains("//")) dataBeforeEnd = dataBeforeEnd.Substring(0, dataBeforeEnd.IndexOf("//")).Trim();
                                        if (!string.IsNullOrWhiteSpace(dataBeforeEnd) && dataBeforeEnd.Contains("0x"))
                                        {
                                            string[] hexValuesFromLine = dataBeforeEnd.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                            // Only tokens starting with lowercase "0x" lose the
                                            // prefix. Other tokens, such as "0X1A" or plain
                                            // numbers, are kept as written.
                                            foreach (string value in hexValuesFromLine) { if (value.StartsWith("0x")) imageDataHexValues.Add(value.Substring(2)); else imageDataHexValues.Add(value); }
                                        }
                                        foundArrayStart = false;
                                        break;
                                    }
                                    // Whole-line // comments are skipped. A trailing // comment on
                                    // a data line is cut off below.
                                    if (currentCLine.StartsWith("//")) continue;
                                    if (currentCLine.Contains("0x"))
                                    {
                                        if (!arrayHasData) arrayHasData = true;
                                        int startIndex = currentCLine.IndexOf("0x");
                                        // Text before the first "0x" on the line is dropped, so a
                                        // leading label is not taken as a value.
                                        string dataPart = currentCLine.Substring(startIndex).Trim();
                                        if (dataPart.Contains("//")) dataPart = dataPart.Substring(0, dataPart.IndexOf("//")).Trim();
                                        string[] hexValuesInLine = dataPart.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                        foreach (string value in hexValuesInLine) { if (value.StartsWith("0x")) imageDataHexValues.Add(value.Substring(2)); else imageDataHexValues.Add(value); }
                                    }
                                }
                            }
                            // A body line with "0x" sets arrayHasData and also adds values, so
                            // this test is true only when nothing was collected.
                            if (imageDataHexValues.Count == 0 && !arrayHasData)
                            {
                                MessageBox.Show("Nessun dato esadecimale valido trovato nel file C/C++. Assicurati che contenga valori '0x...' all'interno di un blocco di array C.", "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                Loaded_File_Txt.Text = "Nessun file caricato.";
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("Errore durante la lettura o il parsing del file C/C++: " + ex.Message, "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            Loaded_File_Txt.Text = "Errore di caricamento.";
                            errorReportLabel.Text = "Errore imprevisto: " + ex.Message;
                            return;
                        }
                    }
                    else if (fileExtension == ".txt" && filePath.ToLower().Contains("_modificato_"))
                    {
                        try
                        {
                            fileLines = File.ReadAllLines(filePath);
                            if (fileLines.Length == 0)
                            {
                                MessageBox.Show("Il file di output è vuoto.", "Avviso", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                Loaded_File_Txt.Text = "Nessun file caricato.";
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("Errore durante la lettura del file di output: " + ex.Message, "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            Loaded_File_Txt.Text = "Errore di caricamento.";
                            errorReportLabel.Text = "Errore imprevisto: " + ex.Message;
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("Il file selezionato non è un file C/C++ riconosciuto da LCD Converter (.c, .h) né un file _MODIFICATO_*.txt.", "Formato File Non Valido", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        Loaded_File_Txt.Text = "N/A";
                        return;
                    }
                }
                else
                {
                    Loaded_File_Txt.Text = "Nessun file selezionato.";
                    return;
                }
            }

            // Inizio del cronometro
            stopwatch.Start();

            try
            {
                // Configurazione e divisione dei dati in blocchi
                int linesPerBlock = 12;
                // A positive entry replaces the default. Zero, blank or text that is not a number
                // uses 12 and writes 12 back into the box.
                if (!string.IsNullOrEmpty(textBoxLinesPerBlock.Text) && int.TryParse(textBoxLinesPerBlock.Text, out int userLinesPerBlock) && userLinesPerBlock > 0)
                {
                    linesPerBlock = userLinesPerBlock;
                }
                else
                {
                    textBoxLinesPerBlock.Text = linesPerBlock.ToString();
                }

                mainProgressBar.Minimum = 0;
                List<string> currentBlockLines = new List<string>();
                int blocksSent = 0;

                if (imageDataHexValues.Count > 0)
                {
                    // One block is 320 × linesPerBlock values. Example: 76,800 values (320 × 240)
                    // with 12 lines gives 76,800 / 3,840 = 20 blocks.
                    mainProgressBar.Maximum = (int)Math.Ceiling((double)imageDataHexValues.Count / (_imageWidth * linesPerBlock));
                    if (mainProgressBar.Maximum == 0 && imageDataHexValues.Count > 0) mainProgressBar.Maximum = 1;

                    // i moves forward one block of values at a time. Row j of the block starts at
                    // index i + j × 320 and is numbered i / 320 + j, so the block at i = 3,840
                    // covers rows 12 to 23.
                    for (int i = 0; i < imageDataHexValues.Count; i += _imageWidth * linesPerBlock)
                    {
                        currentBlockLines.Clear();
                        for (int j = 0; j < linesPerBlock; j++)
                        {
                            // The block stops at the first row that starts past the end, so the
                            // last block can hold fewer rows. A final row with fewer than 320
                            // values fails the count check below and stops the send.
                            if (i + j * _imageWidth >= imageDataHexValues.Count)
                            {
                                break;
                            }
                            StringBuilder rowBuilder = new StringBuilder();
                            // The row number and the form's image code are written into each row
                            // string, then parsed back out below, as in the text-file path.
                            rowBuilder.Append($"[{imageCode},{i / _imageWidth + j}");
                            for(int k = 0; k < _imageWidth; k++)
                            {
                                int dataIndex = i + j * _imageWidth + k;
                                if (dataIndex < imageDataHexValues.Count)
                                {
                                    rowBuilder.Append($",{imageDataHexValues[dataIndex].Trim()}");
                                }
                            }
                            rowBuilder.Append("]");
                            currentBlockLines.Add(rowBuilder.ToString());
                        }

                        if (currentBlockLines.Count > 0)
                        {
                            string startLineNumber = "";
                            string[] firstLineParts = currentBlockLines[0].Trim('[', ']').Split(',');
                            if (firstLineParts.Length >= 2)
                            {
                                startLineNumber = firstLineParts[1].Trim();
                            }
                            else
                            {
                                MessageBox.Show("Errore interno: impossibile estrarre il numero di riga dal blocco generato dal file C/C++. Interruzione.", "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                fileSendSuccessful = false;
                                break;
                            }

                            List<string> allBlockDataHex = new List<string>();
                            foreach (string line in currentBlockLines)
                            {
                                string[] lineValues = line.Trim('[', ']').Split(',');
                                if (lineValues.Length >= 2)
                                {
                                    // Skip(2) drops the image code and row number, leaving only
                                    // pixel values.
                                    allBlockDataHex.AddRange(lineValues.Skip(2).Select(s => s.Trim()));
                                }
                            }

                            // Every row in the block must hold exactly 320 values. Example: 5 rows
                            // need 1,600 values.
                            if (allBlockDataHex.Count != currentBlockLines.Count * _imageWidth)
                            {
                                MessageBox.Show($"Errore: Numero di elementi insufficiente nel blocco generato dal file C/C++ per il blocco {blocksSent + 1}. Interruzione.", "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                fileSendSuccessful = false;
                                break;
                            }

                            // The values are joined with no separator, so "1A" and "2B" become
                            // "1A2B". WriteLine then adds SerialPort.NewLine to the command.
                            string blockData = string.Concat(allBlockDataHex);
                            string commandToSend = $"setIMAGE [{imageCode},{startLineNumber},{blockData}]";

                            int retryCount = 0;
                            bool blockSentSuccessfully = false;
                            // The C/C++ path makes up to 5 attempts per block; the text-file path
                            // makes 3.
                            int maxRetries = 5;

                            while (!blockSentSuccessfully && retryCount < maxRetries)
                            {
                                // The label is reset to black before each write, so only a reply
                                // to this attempt can turn it green or red.
                                this.Invoke(new MethodInvoker(() => {
                                    lblRigaInviata.Text = $"Invio blocco {blocksSent + 1} (Tentativo {retryCount + 1}) di {mainProgressBar.Maximum} blocchi (Image Code: {imageCode}, Line Number: {startLineNumber}).";
                                    First_Row.ForeColor = Color.Black;
                                    TimeSpan currentTime = stopwatch.Elapsed;
                                    string currentElapsedTime = $"{currentTime.Hours:00}:{currentTime.Minutes:00}:{currentTime.Seconds:00}.{currentTime.Milliseconds / 10:00}";
                                    LoadingTime_Txt.Text = currentElapsedTime;

                                }));
                                // After a 50 ms pause, WaitForConfirmation waits up to 1 s.
                                // Success depends only on First_Row being green afterwards, so a
                                // timeout that leaves it black counts as a failed attempt.
                                ComPort.WriteLine(commandToSend);
                                await Task.Delay(50);
                                await WaitForConfirmation();

                                if (First_Row.ForeColor == Color.Green)
                                {
                                    blockSentSuccessfully = true;
                                }
                                else
                                {
                                    // A failed attempt waits 500 ms and then sends the same block
                                    // again.
                                    retryCount++;
                                    this.Invoke(new MethodInvoker(() => {
                                        lblRigaInviata.Text = $"Errore invio blocco {blocksSent + 1}. Tentativo {retryCount} di {maxRetries}.";
                                        First_Row.ForeColor = Color.Red;
                                        TimeSpan currentTime = stopwatch.Elapsed;
                                        string currentElapsedTime = $"{currentTime.Hours:00}:{currentTime.Minutes:00}:{currentTime.Seconds:00}.{currentTime.Milliseconds / 10:00}";
                                        LoadingTime_Txt.Text = currentElapsedTime;
                                    }));
                                    await Task.Delay(500);
                                }
                            }

                            // Once all attempts for a block fail, the whole run stops. Blocks
                            // already sent stay on the device.
                            if (!blockSentSuccessfully)
                            {
                                this.Invoke(new MethodInvoker(() => {
                                    lblRigaInviata.Text = $"Errore invio blocco {blocksSent + 1} dopo {maxRetries} tentativi. Interruzione.";
                                }));
                                fileSendSuccessful = false;
                                break;
                            }
                            else
                            {
                                this.Invoke(new MethodInvoker(() => {
                                    // Math.Min keeps Value within Maximum, because setting a
                                    // ProgressBar Value above its Maximum throws.
                                    mainProgressBar.Value = Math.Min(mainProgressBar.Maximum, blocksSent + 1);
                                }));
                                currentBlockLines.Clear();
                                blocksSent++;
                            }
                        }
                    }
                }
                else if (fileLines != null)
                {
                    // Example: 240 lines with 12 per block gives 20 blocks.
                    mainProgressBar.Maximum = (int)Math.Ceiling((double)fileLines.Length / linesPerBlock);
                    if (mainProgressBar.Maximum == 0 && fileLines.Length > 0) mainProgressBar.Maximum = 1;

                    int currentLine = 0;
                    while (currentLine < fileLines.Length)
                    {
                        currentBlockLines.Clear();
                        // Takes up to linesPerBlock lines in file order, so the last block may be
                        // shorter.
                        for (int i = 0; i < linesPerBlock && currentLine < fileLines.Length; i++)
                        {
                            currentBlockLines.Add(fileLines[currentLine]);
                            currentLine++;
                        }

                        if (currentBlockLines.Count > 0)
                        {
                            string imageCodeForScript = "";
                            string startLineNumber = "";
                            if (currentBlockLines.Count > 0)
                            {
                                // The image code and start line come from the block's first line
                                // as written in the file. For example, "[3,24,...]" gives code "3"
                                // and start "24". The form's code and the row numbers on later
                                // lines are not used here.
                                string[] firstLineParts = currentBlockLines[0].Trim('[', ']').Split(',');
                                if (firstLineParts.Length >= 2)
                                {
                                    imageCodeForScript = firstLineParts[0].Trim();
                                    startLineNumber = firstLineParts[1].Trim();
                                }
                                else
                                {
                                    MessageBox.Show($"Errore: Formato non valido nella prima riga del blocco a partire dalla riga {currentLine - currentBlockLines.Count + 1}. Interruzione.", "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    fileSendSuccessful = false;
                                    break;
                                }
                            }

                            List<string> allBlockDataHex = new List<string>();
                            foreach (string line in currentBlockLines)
                            {
                                // A line with fewer than two fields, such as a blank line, adds no
                                // values, so the block then fails the count check.
                                string[] lineValues = line.Trim('[', ']').Split(',');
                                if (lineValues.Length >= 2)
                                {
                                    allBlockDataHex.AddRange(lineValues.Skip(2).Select(s => s.Trim()));
                                }
                            }

                            // Each line must hold exactly 320 values after its code and row
                            // number.
                            if (allBlockDataHex.Count != currentBlockLines.Count * _imageWidth)
                            {
                                MessageBox.Show($"Errore: Numero di elementi insufficiente nel blocco a partire dalla riga {currentLine - currentBlockLines.Count + 1}. Interruzione.", "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                fileSendSuccessful = false;
                                break;
                            }

                            string blockData = string.Concat(allBlockDataHex);
                            string commandToSend = $"setIMAGE [{imageCodeForScript},{startLineNumber},{blockData}]";

                            int retryCount = 0;
                            bool blockSentSuccessfully = false;
                            // Unlike the C/C++ path, this path does not update the elapsed time on
                            // each attempt. Only the finally block shows it.
                            int maxRetries = 3;

                            while (!blockSentSuccessfully && retryCount < maxRetries)
                            {
                                this.Invoke(new MethodInvoker(() => {
                                    lblRigaInviata.Text = $"Invio blocco {blocksSent + 1} (Tentativo {retryCount + 1}) di {mainProgressBar.Maximum} blocchi (Image Code: {imageCodeForScript}, Line Number: {startLineNumber}).";
                                    First_Row.ForeColor = Color.Black;
                                }));
                                ComPort.WriteLine(commandToSend);
                                await Task.Delay(50);
                                await WaitForConfirmation();

                                if (First_Row.ForeColor == Color.Green)
                                {
                                    blockSentSuccessfully = true;
                                }
                                else
                                {
                                    retryCount++;
                                    this.Invoke(new MethodInvoker(() => {
                                        lblRigaInviata.Text = $"Errore invio blocco {blocksSent + 1}. Tentativo {retryCount} di {maxRetries}.";
                                        First_Row.ForeColor = Color.Red;
                                    }));
                                    await Task.Delay(500);
                                }
                            }

                            if (!blockSentSuccessfully)
                            {
                                this.Invoke(new MethodInvoker(() => {
                                    lblRigaInviata.Text = $"Errore invio blocco {blocksSent + 1} dopo {maxRetries} tentativi. Interruzione.";
                                }));
                                fileSendSuccessful = false;
                                break;
                            }
                            else
                            {
                                this.Invoke(new MethodInvoker(() => {
                                    mainProgressBar.Value = Math.Min(mainProgressBar.Maximum, blocksSent + 1);
                                }));
                                currentBlockLines.Clear();
                                blocksSent++;
                            }
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Nessun dato immagine disponibile per l'invio. Si prega di selezionare un file valido.", "Errore di Invio", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    fileSendSuccessful = false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from writing to the port or from WaitForConfirmation end the run
                // here, and the finally block still runs.
                MessageBox.Show($"Errore generale durante l'invio: {ex.Message}", "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
                fileSendSuccessful = false;
            }
            finally
            {
                // FERMA e MOSTRA IL TEMPO FINALE
                stopwatch.Stop();
                // The finally block runs after success, failure or break, but not after the early
                // returns above, which happen before the try. Format example: 83.456 s is shown as
                // 00:01:23.45.
                this.Invoke(new MethodInvoker(() => {
                    TimeSpan elapsed = stopwatch.Elapsed;
                    string elapsedTime = $"{elapsed.Hours:00}:{elapsed.Minutes:00}:{elapsed.Seconds:00}.{elapsed.Milliseconds / 10:00}";
                    LoadingTime_Txt.Text = elapsedTime;

                    if (fileSendSuccessful)
                    {
                        lblRigaInviata.Text = "Invio completato con successo.";
                    }
                    else
                    {
                        lblRigaInviata.Text = "Invio fallito o interrotto.";
                    }
                    // Shows every "NOT" message collected during the run, one per line.
                    errorReportLabel.Text = _errorMessages == "" ? "Nessun errore." : _errorMessages;
                }));

                // The port is closed after every run that reached the try block. The send button
                // is then disabled, so a new port selection and the Connetti handshake are needed
                // before the next run.
                if (ComPort != null && ComPort.IsOpen)
                {
                    ComPort.Close();
                    cboPorts.Enabled = true;
                    First_Row_Send_Btn.Enabled = false;
                }
            }
        }
        // Nuovo metodo per l'attesa della conferma asincrona
        private async Task WaitForConfirmation()
        {
            // Completes when a reply turns First_Row green or red, or after 1 s, whichever comes
            // first. Invoke below blocks the serial thread until SetArray has run, so the colour
            // test that follows sees the updated value.
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

            SerialDataReceivedEventHandler dataReceivedHandler = (sender, e) =>
            {
                if (ComPort.BytesToRead > 0)
                {
                    try
                    {
                        // ReadExisting takes all text waiting at that moment. This can race with
                        // SerialReadByteArray, which reads from the same port.
                        string receivedData = ComPort.ReadExisting();
                        this.Invoke(new MethodInvoker(() => {
                            SetArray(receivedData);
                        }));

                        // Se il colore è cambiato, segnala il completamento
                        if (First_Row.ForeColor == Color.Green || First_Row.ForeColor == Color.Red)
                        {
                            // TrySetResult is used so that data events arriving after completion
                            // do not throw.
                            tcs.TrySetResult(true);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Read failures are stored in the task and rethrown at the await below.
                        // This sends them to the caller's catch block.
                        tcs.TrySetException(ex);
                    }
                }
            };

            // Sottoscrivi l'evento
            ComPort.DataReceived += dataReceivedHandler;

            // Attendi il completamento o un timeout per non bloccare per sempre
            Task delayTask = Task.Delay(1000);
            // 1 s timeout, so a device that never replies does not stall the loop.
            Task firstCompletedTask = await Task.WhenAny(tcs.Task, delayTask);

            // Disiscrivi l'evento per evitare errori
            ComPort.DataReceived -= dataReceivedHandler;

            // On timeout this returns normally. The caller then sees whatever colour is showing,
            // which is the black set before the attempt unless the other receive handler changed
            // it.
            if (firstCompletedTask == delayTask)
            {
                // Il timeout è scaduto, ma ignoriamo per ora
                return;
            }

            // Returns at once on success, or rethrows if the handler stored an exception.
            await tcs.Task;
        }

        /// <summary>
        /// Releases designer components, then the form's own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates both group boxes and wires the events: cboPorts.DropDown fills the port list,
        /// SelectedIndexChanged opens the port, and the button, text-box and form Load handlers are
        /// attached. button1, Open_Com_Btn and First_Row_Send_Btn start disabled.
        /// </summary>
        private void InitializeComponent()
        {
            groupBox2 = new GroupBox();
            label9 = new Label();
            label7 = new Label();
            btn_LCD_Converter = new Button();
            label8 = new Label();
            colCountTextBox = new TextBox();
            label1 = new Label();
            label_col = new Label();
            button1 = new Button();
            label_row = new Label();
            imageCodeTextBox = new TextBox();
            label2 = new Label();
            rowCountTextBox = new TextBox();
            eepromAddressTextBox = new TextBox();
            label3 = new Label();
            groupBox1 = new GroupBox();
            label6 = new Label();
            LoadingTime_Txt = new Label();
            Load_time_lbl = new Label();
            textBoxLinesPerBlock = new TextBox();
            Loaded_File_Txt = new Label();
            LoadedFileLbl = new Label();
            errorReportLabel = new Label();
            mainProgressBar = new ProgressBar();
            lblRigaInviata = new Label();
            label4 = new Label();
            lbRiga = new Label();
            First_Row = new Label();
            label5 = new Label();
            First_Row_Send_Btn = new Button();
            PC_Comm = new Label();
            labelcom = new Label();
            Open_Com_Btn = new Button();
            cboPorts = new ComboBox();
            groupBox2.SuspendLayout();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(label9);
            groupBox2.Controls.Add(label7);
            groupBox2.Controls.Add(btn_LCD_Converter);
            groupBox2.Controls.Add(label8);
            groupBox2.Controls.Add(colCountTextBox);
            groupBox2.Controls.Add(label1);
            groupBox2.Controls.Add(label_col);
            groupBox2.Controls.Add(button1);
            groupBox2.Controls.Add(label_row);
            groupBox2.Controls.Add(imageCodeTextBox);
            groupBox2.Controls.Add(label2);
            groupBox2.Controls.Add(rowCountTextBox);
            groupBox2.Controls.Add(eepromAddressTextBox);
            groupBox2.Controls.Add(label3);
            groupBox2.Location = new Point(46, 31);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(274, 315);
            groupBox2.TabIndex = 10;
            groupBox2.TabStop = false;
            groupBox2.Text = "Formattazione Immagine";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new Point(51, 185);
            label9.Name = "label9";
            label9.Size = new Size(80, 13);
            label9.TabIndex = 11;
            label9.Text = "Indirizzo Iniziale";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new Point(90, 222);
            label7.Name = "label7";
            label7.Size = new Size(168, 13);
            label7.TabIndex = 10;
            label7.Text = "Risoluzione Rilevata (Pixel da File)";
            // 
            // btn_LCD_Converter
            // 
            btn_LCD_Converter.Location = new Point(131, 33);
            btn_LCD_Converter.Name = "btn_LCD_Converter";
            btn_LCD_Converter.Size = new Size(119, 23);
            btn_LCD_Converter.TabIndex = 9;
            btn_LCD_Converter.Text = "Avvia";
            btn_LCD_Converter.UseVisualStyleBackColor = true;
            btn_LCD_Converter.Click += new EventHandler(btn_LCD_Converter_Click);
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new Point(22, 38);
            label8.Name = "label8";
            label8.Size = new Size(94, 13);
            label8.TabIndex = 8;
            label8.Text = "Da LCD Converter";
            // 
            // colCountTextBox
            // 
            colCountTextBox.Location = new Point(131, 242);
            colCountTextBox.Name = "colCountTextBox";
            colCountTextBox.ReadOnly = true;
            colCountTextBox.Size = new Size(119, 20);
            colCountTextBox.TabIndex = 5;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(34, 79);
            label1.Name = "label1";
            label1.Size = new Size(81, 13);
            label1.TabIndex = 0;
            label1.Text = "Da File di Testo";
            // 
            // label_col
            // 
            label_col.AutoSize = true;
            label_col.Location = new Point(70, 246);
            label_col.Name = "label_col";
            label_col.Size = new Size(46, 13);
            label_col.TabIndex = 7;
            label_col.Text = "Colonne";
            // 
            // button1
            // 
            button1.Enabled = false;
            button1.Location = new Point(131, 74);
            button1.Name = "button1";
            button1.Size = new Size(119, 23);
            button1.TabIndex = 1;
            button1.Text = "Carica e Formatta";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new EventHandler(button1_Click);
            // 
            // label_row
            // 
            label_row.AutoSize = true;
            label_row.Location = new Point(81, 273);
            label_row.Name = "label_row";
            label_row.Size = new Size(35, 13);
            label_row.TabIndex = 6;
            label_row.Text = "Righe";
            // 
            // imageCodeTextBox
            // 
            imageCodeTextBox.Location = new Point(131, 106);
            imageCodeTextBox.Name = "imageCodeTextBox";
            imageCodeTextBox.Size = new Size(119, 20);
            imageCodeTextBox.TabIndex = 2;
            imageCodeTextBox.TextChanged += new EventHandler(imageCodeTextBox_TextChanged);
            imageCodeTextBox.Enter += new EventHandler(imageCodeTextBox_Enter);
            imageCodeTextBox.Leave += new EventHandler(imageCodeTextBox_Leave);
            imageCodeTextBox.Click += new EventHandler(imageCodeTextBox_Click);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(27, 109);
            label2.Name = "label2";
            label2.Size = new Size(88, 13);
            label2.TabIndex = 3;
            label2.Text = "Codice Immagine";
            // 
            // rowCountTextBox
            // 
            rowCountTextBox.Location = new Point(131, 268);
            rowCountTextBox.Name = "rowCountTextBox";
            rowCountTextBox.ReadOnly = true;
            rowCountTextBox.Size = new Size(119, 20);
            rowCountTextBox.TabIndex = 4;
            // 
            // eepromAddressTextBox
            // 
            eepromAddressTextBox.Location = new Point(131, 181);
            eepromAddressTextBox.Name = "eepromAddressTextBox";
            eepromAddressTextBox.ReadOnly = true;
            eepromAddressTextBox.Size = new Size(119, 20);
            eepromAddressTextBox.TabIndex = 1;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(69, 156);
            label3.Name = "label3";
            label3.Size = new Size(186, 13);
            label3.TabIndex = 0;
            label3.Text = "Indizzo Eeprom (Da Codice Immagine)";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(label6);
            groupBox1.Controls.Add(LoadingTime_Txt);
            groupBox1.Controls.Add(Load_time_lbl);
            groupBox1.Controls.Add(textBoxLinesPerBlock);
            groupBox1.Controls.Add(Loaded_File_Txt);
            groupBox1.Controls.Add(LoadedFileLbl);
            groupBox1.Controls.Add(errorReportLabel);
            groupBox1.Controls.Add(mainProgressBar);
            groupBox1.Controls.Add(lblRigaInviata);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(lbRiga);
            groupBox1.Controls.Add(First_Row);
            groupBox1.Controls.Add(label5);
            groupBox1.Controls.Add(First_Row_Send_Btn);
            groupBox1.Controls.Add(PC_Comm);
            groupBox1.Controls.Add(labelcom);
            groupBox1.Controls.Add(Open_Com_Btn);
            groupBox1.Controls.Add(cboPorts);
            groupBox1.Location = new Point(398, 31);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(498, 315);
            groupBox1.TabIndex = 11;
            groupBox1.TabStop = false;
            groupBox1.Text = "Scrittura Seriale";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(53, 107);
            label6.Name = "label6";
            label6.Size = new Size(87, 13);
            label6.TabIndex = 23;
            label6.Text = "Linee per Blocco";
            // 
            // LoadingTime_Txt
            // 
            LoadingTime_Txt.AutoSize = true;
            LoadingTime_Txt.Location = new Point(112, 266);
            LoadingTime_Txt.Name = "LoadingTime_Txt";
            LoadingTime_Txt.Size = new Size(34, 13);
            LoadingTime_Txt.TabIndex = 22;
            LoadingTime_Txt.Text = "---------";
            // 
            // Load_time_lbl
            // 
            Load_time_lbl.AutoSize = true;
            Load_time_lbl.Location = new Point(3, 265);
            Load_time_lbl.Name = "Load_time_lbl";
            Load_time_lbl.Size = new Size(108, 13);
            Load_time_lbl.TabIndex = 21;
            Load_time_lbl.Text = "Tempo Caricamento :";
            // 
            // textBoxLinesPerBlock
            // 
            textBoxLinesPerBlock.Location = new Point(158, 105);
            textBoxLinesPerBlock.Name = "textBoxLinesPerBlock";
            textBoxLinesPerBlock.Size = new Size(119, 20);
            textBoxLinesPerBlock.TabIndex = 10;
            textBoxLinesPerBlock.TextChanged += new EventHandler(textBoxLinesPerBlock_TextChanged);
            // 
            // Loaded_File_Txt
            // 
            Loaded_File_Txt.AutoSize = true;
            Loaded_File_Txt.Location = new Point(112, 224);
            Loaded_File_Txt.Name = "Loaded_File_Txt";
            Loaded_File_Txt.Size = new Size(34, 13);
            Loaded_File_Txt.TabIndex = 20;
            Loaded_File_Txt.Text = "---------";
            // 
            // LoadedFileLbl
            // 
            LoadedFileLbl.AutoSize = true;
            LoadedFileLbl.Location = new Point(40, 223);
            LoadedFileLbl.Name = "LoadedFileLbl";
            LoadedFileLbl.Size = new Size(71, 13);
            LoadedFileLbl.TabIndex = 19;
            LoadedFileLbl.Text = "File Caricato :";
            // 
            // errorReportLabel
            // 
            errorReportLabel.AutoSize = true;
            errorReportLabel.Location = new Point(112, 246);
            errorReportLabel.Name = "errorReportLabel";
            errorReportLabel.Size = new Size(34, 13);
            errorReportLabel.TabIndex = 18;
            errorReportLabel.Text = "---------";
            // 
            // mainProgressBar
            // 
            mainProgressBar.Location = new Point(99, 173);
            mainProgressBar.Name = "mainProgressBar";
            mainProgressBar.Size = new Size(178, 14);
            mainProgressBar.TabIndex = 10;
            // 
            // lblRigaInviata
            // 
            lblRigaInviata.AutoSize = true;
            lblRigaInviata.Location = new Point(112, 200);
            lblRigaInviata.Name = "lblRigaInviata";
            lblRigaInviata.Size = new Size(25, 13);
            lblRigaInviata.TabIndex = 16;
            lblRigaInviata.Text = "000";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(32, 245);
            label4.Name = "label4";
            label4.Size = new Size(79, 13);
            label4.TabIndex = 17;
            label4.Text = "Errori Scrittura :";
            // 
            // lbRiga
            // 
            lbRiga.AutoSize = true;
            lbRiga.Location = new Point(47, 199);
            lbRiga.Name = "lbRiga";
            lbRiga.Size = new Size(64, 13);
            lbRiga.TabIndex = 15;
            lbRiga.Text = "Stato Invio :";
            // 
            // First_Row
            // 
            First_Row.AutoSize = true;
            First_Row.Location = new Point(278, 142);
            First_Row.Name = "First_Row";
            First_Row.Size = new Size(55, 13);
            First_Row.TabIndex = 10;
            First_Row.Text = "Feedback";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(96, 141);
            label5.Name = "label5";
            label5.Size = new Size(52, 13);
            label5.TabIndex = 14;
            label5.Text = "Invio Dati";
            // 
            // First_Row_Send_Btn
            // 
            First_Row_Send_Btn.Enabled = false;
            First_Row_Send_Btn.Location = new Point(158, 137);
            First_Row_Send_Btn.Name = "First_Row_Send_Btn";
            First_Row_Send_Btn.Size = new Size(119, 23);
            First_Row_Send_Btn.TabIndex = 13;
            First_Row_Send_Btn.Text = "Invio";
            First_Row_Send_Btn.UseVisualStyleBackColor = true;
            First_Row_Send_Btn.Click += new EventHandler(First_Row_Send_Btn_Click);
            // 
            // PC_Comm
            // 
            PC_Comm.AutoSize = true;
            PC_Comm.Location = new Point(37, 76);
            PC_Comm.Name = "PC_Comm";
            PC_Comm.Size = new Size(122, 13);
            PC_Comm.TabIndex = 11;
            PC_Comm.Text = "Connessione Dispositivo";
            // 
            // labelcom
            // 
            labelcom.AutoSize = true;
            labelcom.Location = new Point(95, 42);
            labelcom.Name = "labelcom";
            labelcom.Size = new Size(53, 13);
            labelcom.TabIndex = 12;
            labelcom.Text = "Port COM";
            // 
            // Open_Com_Btn
            // 
            Open_Com_Btn.Enabled = false;
            Open_Com_Btn.Location = new Point(158, 71);
            Open_Com_Btn.Name = "Open_Com_Btn";
            Open_Com_Btn.Size = new Size(119, 23);
            Open_Com_Btn.TabIndex = 10;
            Open_Com_Btn.Text = "Connetti";
            Open_Com_Btn.UseVisualStyleBackColor = true;
            Open_Com_Btn.Click += new EventHandler(Open_Com_Btn_Click);
            // 
            // cboPorts
            // 
            cboPorts.FormattingEnabled = true;
            cboPorts.Location = new Point(156, 38);
            cboPorts.Name = "cboPorts";
            cboPorts.Size = new Size(121, 21);
            cboPorts.TabIndex = 11;
            cboPorts.DropDown += new EventHandler(SearchSerialComunicationPeripheral);
            cboPorts.SelectedIndexChanged += new EventHandler(cboPorts_SelectedIndexChanged);
            // 
            // Load_Image
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(918, 363);
            Controls.Add(groupBox1);
            Controls.Add(groupBox2);
            Name = "Load_Image";
            Text = "Load_Image";
            Load += new EventHandler(Load_Image_Load);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
