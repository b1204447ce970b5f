using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace LORNEFEN
{
	public partial class LCDES : Form
	{

		private void comboBoxRow4_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Update Modbus DataMap for the first element
			int x = Elements[0].Modbus_DataMap_Grp1;
			// Row 4's address occupies bits 16–19, and this mask also clears every bit above 19.
			// Example: 0x00012345 with index 3 gives 0x00032345.
			x &= 0x0000FFFF;
			x |= 0x000F0000 & ((comboBoxRow4.SelectedIndex) << 16);
			Elements[0].Modbus_DataMap_Grp1 = x;
			// Check if the selected index is "None" and handle accordingly
			if (comboBoxRow4.SelectedIndex == comboBoxRow4.Items.IndexOf("None"))
			{
				comboBoxRow4Type.SelectedIndex = comboBoxRow4Type.Items.IndexOf("None");
			}
			// Check for conflicts with other ComboBox selections
			else if ((comboBoxRow4.SelectedIndex == comboBoxRow0.SelectedIndex) ||
					 (comboBoxRow4.SelectedIndex == comboBoxRow1.SelectedIndex) ||
					 (comboBoxRow4.SelectedIndex == comboBoxRow2.SelectedIndex) ||
					 (comboBoxRow4.SelectedIndex == comboBoxRow3.SelectedIndex))
			{
				// Show a message and reset the selection if there is a conflict
				MessageBox.Show(this, "The selected address is already being used.", "Attention: wrong address", MessageBoxButtons.OK, MessageBoxIcon.Information);
				// Setting SelectedIndex re-raises this handler, which then writes the "None" index
				// into bits 16–19 in place of the rejected address.
				comboBoxRow4.SelectedIndex = comboBoxRow4.Items.IndexOf("None");
				comboBoxRow4Type.SelectedIndex = comboBoxRow4Type.Items.IndexOf("None");
			}
		}

		private void comboBoxRow0Type_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Update Modbus type mapping for the first element
			int x = Elements[0].Modbus_TypeMap_Grp1;
			// Each row owns one nibble of the type map, from row 0 in bits 0–3 to row 4 in bits
			// 16–19. The mask keeps the other four nibbles and clears bits 20 and up. An index
			// above 15 keeps only its low four bits, and a cleared selection (-1) writes 0xF.
			x &= 0x000FFFF0;
			x |= 0x0000000F & comboBoxRow0Type.SelectedIndex;
			Elements[0].Modbus_TypeMap_Grp1 = x;
		}

		private void comboBoxRow1Type_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Update Modbus type mapping for the first element
			int x = Elements[0].Modbus_TypeMap_Grp1;
			x &= 0x000FFF0F;
			x |= 0x000000F0 & (comboBoxRow1Type.SelectedIndex << 4);
			Elements[0].Modbus_TypeMap_Grp1 = x;
		}

		private void comboBoxRow2Type_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Update Modbus type mapping for the first element
			int x = Elements[0].Modbus_TypeMap_Grp1;
			x &= 0x000FF0FF;
			// Example: 0x00054321 with index 5 gives 0x00054521.
			x |= 0x00000F00 & (comboBoxRow2Type.SelectedIndex << 8);
			Elements[0].Modbus_TypeMap_Grp1 = x;
		}

		private void comboBoxRow3Type_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Update Modbus type mapping for the first element
			int x = Elements[0].Modbus_TypeMap_Grp1;
			x &= 0x000F0FFF;
			x |= 0x0000F000 & (comboBoxRow3Type.SelectedIndex << 12);
			Elements[0].Modbus_TypeMap_Grp1 = x;
		}
		private void comboBoxRow4Type_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Update Modbus type mapping for the first element
			int x = Elements[0].Modbus_TypeMap_Grp1;
			x &= 0x0000FFFF;
			x |= 0x000F0000 & (comboBoxRow4Type.SelectedIndex << 16);
			Elements[0].Modbus_TypeMap_Grp1 = x;
		}

		private void numericUpDownIDMODBUS_ValueChanged(object sender, EventArgs e)
		{

			// The value passes through its text, so it must be a whole number within short range
			// or short.Parse throws. Elements 0–4 must exist here and in the other handlers that
			// index them directly.
			Elements[0].ID_MODBUS = short.Parse(numericUpDownIDMODBUS.Value.ToString());
			Elements[1].ID_MODBUS = short.Parse(numericUpDownIDMODBUS.Value.ToString());
			Elements[2].ID_MODBUS = short.Parse(numericUpDownIDMODBUS.Value.ToString());
			Elements[3].ID_MODBUS = short.Parse(numericUpDownIDMODBUS.Value.ToString());
			Elements[4].ID_MODBUS = short.Parse(numericUpDownIDMODBUS.Value.ToString());
		}

		private void comboBox_MODBUS_BaudRate_SelectedIndexChanged(object sender, EventArgs e)
		{

			string modbusBaudrateSelectedItem = comboBox_MODBUS_BaudRate.SelectedItem?.ToString();
			int modbusBaudrateVal;

			// An empty or non-numeric item leaves every element unchanged.
			if (string.IsNullOrEmpty(modbusBaudrateSelectedItem) || !int.TryParse(modbusBaudrateSelectedItem, out modbusBaudrateVal))
			{
				// Handle the case where the baud rate is not valid
				return;
			}
			// Update Modbus settings for all elements
			short modbusBaudrateIndex = (short)comboBox_MODBUS_BaudRate.SelectedIndex;
			// Stores both the list index and the numeric rate. The VISY and HECTRON baud handlers
			// write the same two fields, so the last one changed wins.
			for (int i = 0; i < Elements.Count; i++)
			{
				Elements[i].BAUDRATE_MODBUS = modbusBaudrateIndex;
				Elements[i].BAUDRATE_MODBUS_NUM = modbusBaudrateVal;
			}

		}
		private void comboBoxProductType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// ID_PROBE selects which element receives the product type.
			Elements[ID_PROBE].PType = (short)comboBoxProductType.SelectedIndex;
		}

		private void textBoxWifiSSID_TextChanged(object sender, EventArgs e)
		{
			// Only typing reaches the code below. Programmatic Text assignments, such as the one
			// in checkBoxWifiEnable_CheckedChanged, neither reformat the text nor copy it into
			// Elements.
			if (!textBoxWifiSSID.Focused)
				return;

			// Condition for FLD_7_0 or firmware version >= 7.0
			if (_currentVerNum >= 7.0f || _isSeries7Device)
			{
				// 1. Leave only numbers
				string digits = System.Text.RegularExpressions.Regex.Replace(textBoxWifiSSID.Text, @"[^\d]", "");

				// 2. Build the string in FLD-XXXX-XXXX format
				string formatted = "FLD-";
				// Non-digits are dropped and at most eight digits are kept, e.g. "ab123456789"
				// becomes "FLD-1234-5678". With no digits the result is "FLD-", which fails the
				// length check below.
				if (digits.Length > 0)
				{
					string part1 = digits.Substring(0, Math.Min(digits.Length, 4));
					formatted += part1;
					if (digits.Length > 4)
					{
						formatted += "-";
						string part2 = digits.Substring(4, Math.Min(digits.Length - 4, 4));
						formatted += part2;
					}
				}

				// 3. Update only if it has actually changed
				if (textBoxWifiSSID.Text != formatted)
				{
					// Assigning Text here raises TextChanged again while the box still has focus.
					// That second pass finds the text already formatted and stops, so the
					// recursion goes only one level deep.
					textBoxWifiSSID.Text = formatted;
					// Place the cursor at the end of the text
					textBoxWifiSSID.SelectionStart = textBoxWifiSSID.Text.Length;
				}
			}

			// 4. Validation
			if (IsWifiSsidValid())
			{
				textBoxWifiSSID.BackColor = Color.White;
				buttonWiFiApply.Enabled = true;
			}
			else
			{
				textBoxWifiSSID.BackColor = Color.LemonChiffon;
				buttonWiFiApply.Enabled = false;
			}

			// Update SSID for all elements
			foreach (var element in Elements)
			{
				if (element != null) element.SSID = textBoxWifiSSID.Text;
			}
		}

		/// <summary>
		/// The SSID rule for this firmware: FLD-XXXX-XXXX from 7.0 on, any SSID of 1 to 32
		/// characters before.
		/// </summary>
		private bool IsWifiSsidValid()
		{
			if (_currentVerNum >= 7.0f || _isSeries7Device)
				return textBoxWifiSSID.Text.Length == 13; // FLD- (4) + 4 + "-" (1) + 4 = 13
			return !string.IsNullOrEmpty(textBoxWifiSSID.Text) && textBoxWifiSSID.Text.Length <= 32;
		}

		private void textBoxWifiPassWord_TextChanged(object sender, EventArgs e)
		{
			// Update the password for all elements
			string newPassword = textBoxWifiPassWord.Text.Trim();
			// Length is checked after trimming, and the trimmed text is what gets stored. Only the
			// first five elements are updated.
			if (newPassword.Length >= 8)
			{
				textBoxWifiPassWord.BackColor = Color.White;
				
				if (Elements != null)
				{
					for (int i = 0; i < Elements.Count && i < 5; i++)
					{
						if (Elements[i] != null)
							Elements[i].SSID_PASSWORD = newPassword;
					}
				}

				// Also apply via the "Apply" button if the SSID is valid
				if (IsWifiSsidValid())
				{
					buttonWiFiApply.Enabled = true;
				}
			}
			else
			{
				textBoxWifiPassWord.BackColor = Color.LemonChiffon;
				buttonWiFiApply.Enabled = false;
			}
		}


		private void checkBoxWifiEnable_CheckedChanged(object sender, EventArgs e)
		{
			// Enable or disable WiFi settings based on checkbox state
			groupBoxWiFiParameters.Enabled = checkBoxWifiEnable.Checked;
			if (groupBoxWiFiParameters.Enabled)
			{
				// These assignments raise the TextChanged handlers. The SSID one returns early
				// because the box is not focused. The password one copies a password of 8 or more
				// characters back into elements 0–4.
				textBoxWifiSSID.Text = Elements[0].SSID;
				textBoxWifiPassWord.Text = Elements[0].SSID_PASSWORD;
			}
			else
			{
				// This fixed text is at least 8 characters long, so the password handler stores it
				// in the elements as well.
				textBoxWifiPassWord.Text = "ZENMETIX_Password";
			}
			// Update WiFi state for all elements
			Elements[0].WIFI_State = checkBoxWifiEnable.Checked;
			Elements[1].WIFI_State = checkBoxWifiEnable.Checked;
			Elements[2].WIFI_State = checkBoxWifiEnable.Checked;
			Elements[3].WIFI_State = checkBoxWifiEnable.Checked;
			Elements[4].WIFI_State = checkBoxWifiEnable.Checked;
		}

		private void checkBoxVISY_Enable_CheckedChanged(object sender, EventArgs e)
		{
			// Enable or disable VISY settings based on checkbox state
			if (checkBoxVISY_Enable.Checked)
			{
				labelVISY_ID.Enabled = true;
				comboBoxVISI_ID.Enabled = true;
				comboBoxVISI_BaudRate.Enabled = true;
				labelVISI_BaudRate.Enabled = true;
				groupBoxVISYDISPLAY.Enabled = true;
			}
			else
			{
				labelVISY_ID.Enabled = false;
				comboBoxVISI_ID.Enabled = false;
				comboBoxVISI_BaudRate.Enabled = false;
				labelVISI_BaudRate.Enabled = false;
				groupBoxVISYDISPLAY.Enabled = false;
			}
			// Update FLD_MODE for all elements
			Elements[0].FLD_MODE = Convert.ToInt32(checkBoxVISY_Enable.Checked);
			Elements[1].FLD_MODE = Convert.ToInt32(checkBoxVISY_Enable.Checked);
			Elements[2].FLD_MODE = Convert.ToInt32(checkBoxVISY_Enable.Checked);
			Elements[3].FLD_MODE = Convert.ToInt32(checkBoxVISY_Enable.Checked);
			Elements[4].FLD_MODE = Convert.ToInt32(checkBoxVISY_Enable.Checked);
		}


		// Store the Visy Baud Rate selected by the user
		private void comboBoxVISI_BaudRate_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (comboBoxVISI_BaudRate.SelectedIndex == -1)
				return;

			// Save the selected baud rate
			short selectedIndex = (short)comboBoxVISI_BaudRate.SelectedIndex;
			// Items must be numeric strings: a non-string item yields null and int.Parse throws.
			int baudRateValue = int.Parse(comboBoxVISI_BaudRate.Items[selectedIndex] as string);

			// Apply to all elements (with null check)
			for (int i = 0; i < Elements.Count; i++)
			{
				if (Elements[i] != null)
				{
					Elements[i].BAUDRATE_MODBUS = selectedIndex;
					Elements[i].BAUDRATE_MODBUS_NUM = baudRateValue;
				}
			}
		}


		private void comboBoxVISI_ID_SelectedIndexChanged(object sender, EventArgs e)
		{
			Elements[0].ID_PROGRAM = comboBoxVISI_ID.SelectedIndex;
			Elements[1].ID_PROGRAM = comboBoxVISI_ID.SelectedIndex;
			Elements[2].ID_PROGRAM = comboBoxVISI_ID.SelectedIndex;
			Elements[3].ID_PROGRAM = comboBoxVISI_ID.SelectedIndex;
			Elements[4].ID_PROGRAM = comboBoxVISI_ID.SelectedIndex;
		}

		#region FLD Programming

		/// <summary>
		/// Runs on the calling thread: WaitForExit blocks the form until the programmer process
		/// exits.
		/// </summary>
		private void StartProgramming()
		{
			try
			{
				// Check if the .elf file was found during the validation phase
				if (testModeKeyPath == null)
				{
					// This case should not happen if the Load logic is correct,
					// but handle it just in case.
					string message = "No .elf files were found in the execution directory.";
					buttonFLDProgramming.Enabled = true;
					MessageBox.Show(message, "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				// 1. Executable File
				string programmerExe = "STM32_Programmer_CLI.exe";

				// 2. Use the full absolute path of the .elf file
				string fullPath = testModeKeyPath; 

				// 3. Programmer Parameters (Simulating the user typing in CMD)
				// Note: Added quotes around the file path just in case there are spaces in the folders.
				string args = $"-c port=SWD freq=4000 --e all -w \"{fullPath}\" -v --go";

				// 4. Launch Configuration
				ProcessStartInfo startInfo = new ProcessStartInfo
				{
					FileName = programmerExe,
					Arguments = args,
					RedirectStandardOutput = false, // Set to true if you want to capture output in the C# log
					RedirectStandardError = false,
					UseShellExecute = false,
					CreateNoWindow = false // Set to 'true' if you don't want a black CMD window to appear
				};

				using (Process process = Process.Start(startInfo))
				{
					process.WaitForExit(); // Wait for the programming to finish

					string message;
					
					if (process.ExitCode == 0)
					{
						message = "Programming Successful!!!";
						actual.Programming_ST = FLD_PROG_STATE.TEST_RESULT.PASS;
						txtDisplayBoardSerial.Enabled = false;
						txtExternalInterfaceSerial.Enabled = false;
						
						MessageBox.Show(message, "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else
					{
						buttonFLDProgramming.Enabled = true;
						
						// Read CMD output (when redirected) to see the exact error
						string output = startInfo.RedirectStandardOutput ? process.StandardOutput.ReadToEnd() : string.Empty;
						string errors = startInfo.RedirectStandardError ? process.StandardError.ReadToEnd() : string.Empty;
						
						message = $"Programming failed (exit code {process.ExitCode}):\n{output}\nErrors:\n{errors}";
						MessageBox.Show(message, "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
			}
			catch (UnauthorizedAccessException)
			{
				buttonFLDProgramming.Enabled = true;
				string message = "Error: Access denied to the directory.";
				MessageBox.Show(message, "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (DirectoryNotFoundException)
			{
				buttonFLDProgramming.Enabled = true;
				string message = "Error: Execution directory not found (unlikely).";
				MessageBox.Show(message, "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception ex)
			{
				buttonFLDProgramming.Enabled = true;
				string message = "Error running STM32CubeProgrammer: " + ex.Message;
				MessageBox.Show(message, "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			finally
			{
				// Runs on every path, including the early return, so PROG_TM records each attempt.
				actual.PROG_TM = DateTime.Now;
			}
		}


		private void buttonFLDProgramming_Click(object sender, EventArgs e)
		{
			// Start the programming (firmware upload)
			buttonFLDProgramming.Enabled = false;
			// FAIL is set before starting so that only exit code 0 can turn it into PASS. The
			// button stays disabled after a successful run and is re-enabled on the failure paths.
			actual.Programming_ST = FLD_PROG_STATE.TEST_RESULT.FAIL;
			StartProgramming();
		}

		#endregion


		private void textBoxOutputBoardName_TextChanged(object sender, EventArgs e)
		{
			actual.BOARDA_NAME = txtDisplayBoardSerial.Text;
			// Programming is allowed only while both board serials are non-empty.
			buttonFLDProgramming.Enabled = !string.IsNullOrEmpty(actual.BOARDA_NAME) && !string.IsNullOrEmpty(actual.BOARDB_NAME);
		}

		private void txtExternalInterfaceSerial_TextChanged(object sender, EventArgs e)
		{
			actual.BOARDB_NAME = txtExternalInterfaceSerial.Text;
			buttonFLDProgramming.Enabled = !string.IsNullOrEmpty(actual.BOARDA_NAME) && !string.IsNullOrEmpty(actual.BOARDB_NAME);
		}

		#region TEST Command Data
		public void TestFLD_VALUE()
		{
			// Prepare the command string and send it via SendObj_OnSerial
			string command = "getTIMU";
			SendObj_OnSerial(command);
			Thread.Sleep(200);
			
			// Stop communication
			StopFLDCommunication();
		}

		public void TestRS485()
		{
			// Prepare the command string and send it via SendObj_OnSerial
			string command = "getTRS485";
			SendObj_OnSerial(command);

			// Wait for reception events
			Thread.Sleep(200);

			// Stop communication
			StopFLDCommunication();
		}

		public void TestOUTA(bool enable)
		{
			string command;
			if (enable)
				command = "getTOUTAON";
			else
				command = "getTOUTAOFF";

			SendObj_OnSerial(command);

			// Wait for reception events
			Thread.Sleep(200);

			// Stop communication
			StopFLDCommunication();
		}

		public void TestOUTB(bool enable)
		{
			string command;
			if (enable)
				command = "getTOUTBON";
			else
				command = "getTOUTBOFF";

			SendObj_OnSerial(command);

			// Wait for reception events
			Thread.Sleep(200);

			// Stop communication
			StopFLDCommunication();
		}
		
		public void ReadFW()
		{
			// Prepare the command string and send it via SendObj_OnSerial
			string command = "getFLDFW";
			SendObj_OnSerial(command);
		}
		#endregion

		private async void buttonRunAllTest_Click(object sender, EventArgs e)
		{
			// 1. Disable button and set testing state
			buttonRunAllTest.Enabled = false;
			buttonRunAllTest.BackColor = Color.LightBlue;

			try
			{
				// 1. TEST IMU
				bool imuPassed = await RunTestIMUAsync();
				// Tests run in a fixed order, and the first failure ends the sequence without
				// running the later ones.
				if (!imuPassed)
				{
					MessageBox.Show("Testing aborted: IMU Test Failed!", "TEST FAIL", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				// 2. TEST RS485
				bool rs485Passed = await RunTestRS485Async();
				if (!rs485Passed)
				{
					MessageBox.Show("Testing aborted: RS485 Test Failed!", "TEST FAIL", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				// 3. TEST OUTPUT A
				bool outAPassed = await RunTestOUTAAsync();
				if (!outAPassed)
				{
					MessageBox.Show("Testing aborted: Output A Test Failed!", "TEST FAIL", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				// 4. TEST OUTPUT B
				bool outBPassed = await RunTestOUTBAsync();
				if (!outBPassed)
				{
					MessageBox.Show("Testing aborted: Output B Test Failed!", "TEST FAIL", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				// 5. EVERYTHING OK!
				MessageBox.Show("All tests completed successfully!", "TESTING COMPLETED", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Unexpected error during sequence: " + ex.Message, "Sequence Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// Always re-enable the button at the end, whether success or fail
				buttonRunAllTest.Enabled = true;
				buttonRunAllTest.BackColor = SystemColors.Control;
			}
		}

		private async void buttonTestIMU_Click(object sender, EventArgs e)
		{
			operatoreInModalitaTest = true;
			actual.TEST_TM = DateTime.Now;
			await RunTestIMUAsync();
		}

		private async void buttonTestRS485_Click(object sender, EventArgs e)
		{
			operatoreInModalitaTest = true;
			bool rs485Passed = await RunTestRS485Async();
			if (!rs485Passed)
			{
				MessageBox.Show("RS485 Test Failed!", "TEST FAIL", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private async void buttonTestOUTA_Click(object sender, EventArgs e)
		{
			operatoreInModalitaTest = true;
			await RunTestOUTAAsync();
		}
		
		private async void buttonTestOUTB_Click(object sender, EventArgs e)
		{
			operatoreInModalitaTest = true;
			await RunTestOUTBAsync();
		}

		// RunTestIMUAsync: Start IMU test
		private async Task<bool> RunTestIMUAsync()
		{
			// A fresh source and the flag are both set before the command goes out. Sending
			// directly, not through TestFLD_VALUE, means no blocking sleep runs before the timeout
			// starts.
			_imuTestTaskSource = new TaskCompletionSource<bool>();
			isTestIMU = true;
			actual.TEST_TM = DateTime.Now;

			// Start the command
			string readRequest = "getTIMU";
			SendObj_OnSerial(readRequest);

			// Timeout safety: if the device doesn't answer within 3000ms, fail the test
			Task timeoutTask = Task.Delay(3000);
			Task completedTask = await Task.WhenAny(_imuTestTaskSource.Task, timeoutTask);

			// On timeout the test fails and the source is left uncompleted; the next run replaces
			// it.
			if (completedTask == timeoutTask)
			{
				// Timeout!
				StopFLDCommunication();
				isTestIMU = false;
				return false;
			}

			// The source has already completed here, so this await returns its result at once.
			bool result = await _imuTestTaskSource.Task;
			StopFLDCommunication();
			isTestIMU = false;
			return result;
		}

		// RunTestRS485Async: Wrapper for RS485 Test for the sequence
		private async Task<bool> RunTestRS485Async()
		{
			_rs485TestTaskSource = new TaskCompletionSource<bool>();
			isTestRS485 = true;
			actual.TEST_TM = DateTime.Now;

			// TestRS485 already sleeps for 200 ms and stops communication before
			// returning, so the 4000 ms timeout starts only after that.
			TestRS485();

			// Timeout safety
			Task timeoutTask = Task.Delay(4000);
			Task completedTask = await Task.WhenAny(_rs485TestTaskSource.Task, timeoutTask);

			if (completedTask == timeoutTask)
			{
				StopFLDCommunication();
				isTestRS485 = false;
				return false;
			}

			bool result = await _rs485TestTaskSource.Task;
			StopFLDCommunication();
			isTestRS485 = false;
			return result;
		}

		// RunTestOUTAAsync: Wrapper for Output A Test
		private async Task<bool> RunTestOUTAAsync()
		{
			actual.TEST_TM = DateTime.Now;
			// TestOUTA sleeps 200 ms and stops communication before the 1000 ms pause
			// begins.
			TestOUTA(true);

			// Short pause to allow the relay to engage
			await Task.Delay(1000);

			string messInfo = "Has Output A been enabled?";
			DialogResult result = MessageBox.Show(messInfo, "Info", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
			// The output is switched off whatever the operator answers.
			TestOUTA(false);
			StopFLDCommunication();

			if (result == DialogResult.Yes)
			{
				actual.OUTA = FLD_PROG_STATE.TEST_RESULT.PASS;
				buttonTestOUTA.Visible = false;
				return true;
			}
			else
			{
				actual.OUTA = FLD_PROG_STATE.TEST_RESULT.FAIL;
				// On failure the button is left visible and enabled so this single test can be
				// rerun.
				buttonTestOUTA.Visible = true;
				buttonTestOUTA.Enabled = true;
				return false; // The sequence stops here if the operator answers "NO"
			}
		}
		
		// RunTestOUTBAsync: Wrapper for Output B Test
		private async Task<bool> RunTestOUTBAsync()
		{
			actual.TEST_TM = DateTime.Now;
			TestOUTB(true);

			// Short pause to allow the relay to engage
			await Task.Delay(1000);

			string messInfo = "Has Output B been enabled?";
			DialogResult result = MessageBox.Show(messInfo, "Info", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
			TestOUTB(false);
			StopFLDCommunication();

			if (result == DialogResult.Yes)
			{
				actual.OUTB = FLD_PROG_STATE.TEST_RESULT.PASS;
				buttonTestOUTB.Visible = false;
				return true;
			}
			else
			{
				actual.OUTB = FLD_PROG_STATE.TEST_RESULT.FAIL;
				buttonTestOUTB.Visible = true;
				buttonTestOUTB.Enabled = true;
				return false; // The sequence stops here if the operator answers "NO"
			}
		}
		
		// SaveProgrammingTestLog: Generic log save function
		private bool SaveProgrammingTestLog()
		{
			// Skip if no test mode key path is set
			if (string.IsNullOrEmpty(testModeKeyPath)) return true;

			string logFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "programming_log.csv");
			bool saved = false;

			// Loop for 'Retry' system if file is locked by Excel
			while (!saved)
			{
				try
				{
					// The header is written only when the file did not exist before opening. In
					// append mode StreamWriter writes the UTF-8 byte order mark only at the start
					// of an empty file, so appended rows get none.
					bool isNew = !File.Exists(logFilePath);
					using (StreamWriter sw = new StreamWriter(logFilePath, true, Encoding.UTF8))
					{
						if (isNew)
						{
							sw.WriteLine(actual.Header());
						}

						// Read on each attempt, so a retry takes the serial text as it is at that
						// moment.
						actual.FLD_SERIAL = maskedTextBox1.Text; // Generic serial number
						// Invariant culture keeps the decimal point independent of the machine
						// locale, so 7.0 is always written as "7.0".
						string versionText = _currentVerNum.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture);
						sw.WriteLine(actual.ToString(versionText));
						sw.Flush();
					}

					System.Diagnostics.Debug.WriteLine("FLD Log successfully saved.");
					saved = true; // Exit loop
				}
				catch (IOException)
				{
					// This block runs ONLY if the 'using' above throws an error because the file is in use
					string msg = "Cannot write to 'programming_log.csv' because it is open in another program (e.g., Excel).\n\n" +
								 "Please CLOSE Excel and click RETRY to save the data.\n" +
								 "Click CANCEL to abort and lose this test data.";

					// Any IOException lands here, not only a sharing lock. Retry loops back and
					// reopens the file; Cancel drops this row.
					DialogResult dr = MessageBox.Show(msg, "FILE LOCKED", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

					if (dr == DialogResult.Cancel)
					{
						return false; // User cancelled the log save
					}
					// Otherwise the 'while' loop repeats automatically
				}
				catch (Exception ex)
				{
					MessageBox.Show("Unexpected error while saving log: " + ex.Message, "Save Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false; // Other error (e.g. Access Denied), exit
				}
			}

			return true;
		}

		private void checkBoxHECTRON_Enable_CheckedChanged(object sender, EventArgs e)
		{
			// Enabling turns on probe 1's controls only; the other rows follow the probe count
			// from comboBoxHECTRON_ID.
			if(checkBoxHECTRON_Enable.Checked)
			{
				comboBoxHECTRON_ID.Enabled = true;
				comboBoxHECTRON_BaudRate.Enabled = true;
				labelHECTRON_BaudRate.Enabled = true;
				labelHECTRON_n_Probes.Enabled = true;
				groupBoxHECTRONDISPLAY.Enabled = true;
				groupBox_ProbeCFG.Enabled = true;
				labelCFG_1.Enabled = true;
				label_ID_1.Enabled = true;
				textBox_CFG_ID_1.Enabled = true;
				label_NAME_1.Enabled = true;
				textBox_CFG_NAME_1.Enabled = true;
                lbl_Hectro_Delay_cmd.Enabled = true;
                txBox_Hectro_Delay_cmd.Enabled = true;
				Hec_Lbl_V_Tot_1.Enabled = true;
				Hec_TBox_V_Tot_1.Enabled = true;
			}
			else
			{
				comboBoxHECTRON_ID.Enabled = false;
				comboBoxHECTRON_BaudRate.Enabled = false;
				labelHECTRON_BaudRate.Enabled = false;
				groupBoxHECTRONDISPLAY.Enabled = false;
				labelHECTRON_n_Probes.Enabled = false;
				groupBox_ProbeCFG.Enabled = false;
			}
		}


		private void comboBoxHECTRON_ID_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The VISY ID is stored as the raw index, but this one is the index plus one. The same
			// value sets how many probe rows are enabled below.
			Elements[0].ID_PROGRAM = comboBoxHECTRON_ID.SelectedIndex+1;
			Elements[1].ID_PROGRAM = comboBoxHECTRON_ID.SelectedIndex+1;
			Elements[2].ID_PROGRAM = comboBoxHECTRON_ID.SelectedIndex+1;
			Elements[3].ID_PROGRAM = comboBoxHECTRON_ID.SelectedIndex+1;
			Elements[4].ID_PROGRAM = comboBoxHECTRON_ID.SelectedIndex+1;

			int probeCount = comboBoxHECTRON_ID.SelectedIndex + 1;

			// Example: index 2 enables probe rows 1–3 and disables 4–5, and no selection (-1)
			// disables all five. Controls are found by name in any nested container. A missing
			// control is skipped, but one of another type makes the cast throw.
			for (var i = 0; i < 5; i++)
			{
				var probeIdTextBox = (TextBox)this.Controls.Find($"textBox_CFG_ID_{i + 1}", true).FirstOrDefault();
				var probeNameTextBox = (TextBox)this.Controls.Find($"textBox_CFG_NAME_{i + 1}", true).FirstOrDefault();
				var probeLabel = (Label)this.Controls.Find($"labelCFG_{i + 1}", true).FirstOrDefault();
				var probeIdLabel = (Label)this.Controls.Find($"label_ID_{i + 1}", true).FirstOrDefault();
				var probeNameLabel = (Label)this.Controls.Find($"label_NAME_{i + 1}", true).FirstOrDefault();
				var volTotText = (TextBox)this.Controls.Find($"Hec_TBox_V_Tot_{i + 1}", true).FirstOrDefault();
				var volTotLabel = (Label)this.Controls.Find($"Hec_Lbl_V_Tot_{i + 1}", true).FirstOrDefault();
				bool isEnabled = i < probeCount;
				if (probeIdTextBox != null) probeIdTextBox.Enabled = isEnabled;
				if (probeNameTextBox != null) probeNameTextBox.Enabled = isEnabled;
				if (probeLabel != null) probeLabel.Enabled = isEnabled;
				if (probeIdLabel != null) probeIdLabel.Enabled = isEnabled;
				if (probeNameLabel != null) probeNameLabel.Enabled = isEnabled;
				if (volTotText != null) volTotText.Enabled = isEnabled;
				if (volTotLabel != null) volTotLabel.Enabled = isEnabled;
			}
		}

		private void comboBoxHECTRON_BaudRate_SelectedIndexChanged(object sender, EventArgs e)
		{
			Elements[0].BAUDRATE_MODBUS = (short)comboBoxHECTRON_BaudRate.SelectedIndex;
			Elements[1].BAUDRATE_MODBUS = (short)comboBoxHECTRON_BaudRate.SelectedIndex;
			Elements[2].BAUDRATE_MODBUS = (short)comboBoxHECTRON_BaudRate.SelectedIndex;
			Elements[3].BAUDRATE_MODBUS = (short)comboBoxHECTRON_BaudRate.SelectedIndex;
			Elements[4].BAUDRATE_MODBUS = (short)comboBoxHECTRON_BaudRate.SelectedIndex;
			// Needs a selected item whose text is a whole number; otherwise the Items lookup or
			// int.Parse throws.
			Elements[0].BAUDRATE_MODBUS_NUM = int.Parse(comboBoxHECTRON_BaudRate.Items[comboBoxHECTRON_BaudRate.SelectedIndex] as string);
			Elements[1].BAUDRATE_MODBUS_NUM = int.Parse(comboBoxHECTRON_BaudRate.Items[comboBoxHECTRON_BaudRate.SelectedIndex] as string);
			Elements[2].BAUDRATE_MODBUS_NUM = int.Parse(comboBoxHECTRON_BaudRate.Items[comboBoxHECTRON_BaudRate.SelectedIndex] as string);
			Elements[3].BAUDRATE_MODBUS_NUM = int.Parse(comboBoxHECTRON_BaudRate.Items[comboBoxHECTRON_BaudRate.SelectedIndex] as string);
			Elements[4].BAUDRATE_MODBUS_NUM = int.Parse(comboBoxHECTRON_BaudRate.Items[comboBoxHECTRON_BaudRate.SelectedIndex] as string);
		}

		private void radioButtonUEBaseHECTRON_CheckedChanged(object sender, EventArgs e)
		{
			short x = Elements[0].DisplayViewConfig;
			// Keeps bits 0–3 and clears the rest before setting the unit: bit 4 (0x0010) for
			// liters, bit 5 (0x0020) for gallons. Example: 0x0023 becomes 0x0013 when liters is
			// chosen. Only Elements[0] is changed.
			x &= 0x000F;
			if (radioButtonUEBaseHECTRON.Checked)
			{
				// Imposta i bit specifici su 1 O -> Base 0x0010
				x |= 0x0010;
			}
			else
			{
				// Imposta i bit specifici su 1 'USGal'-> 0x0020
				x |= 0x0020;
			}
			// Aggiorna il valore nel primo elemento
			Elements[0].DisplayViewConfig = x;

			string unita;
			if (radioButtonUEBaseHECTRON.Checked)
				unita = "[liters]";
			else
				unita = "[Gal]";
			
			Hec_Lbl_V_Tot_1.Text = "Volume Tot " + unita;
			Hec_Lbl_V_Tot_2.Text = "Volume Tot " + unita;
			Hec_Lbl_V_Tot_3.Text = "Volume Tot " + unita;
			Hec_Lbl_V_Tot_4.Text = "Volume Tot " + unita;
			Hec_Lbl_V_Tot_5.Text = "Volume Tot " + unita;
		}
	}
}
