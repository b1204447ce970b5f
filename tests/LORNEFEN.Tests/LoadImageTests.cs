/*
 * Tests the Load_Image tool opened from the LCDES File menu. The tests cover four things: the
 * converter dump formatted into coded rows, the image code that picks the EEPROM address and
 * enables loading, the port list filled on drop-down, and the clamp on lines per block. OpenTool
 * is called inside Ui.Run and expects exactly one Load_Image window to be open.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LORNEFEN.Tests
{
    public class LoadImageTests
    {
        /// <summary>
        /// Opens the LCD image tool from the main window's File menu.
        /// </summary>
        private static Load_Image OpenTool()
        {
            LCDES form = Ui.Start();
            Ui.Get<ToolStripMenuItem>(form, "lcdImageToolStripMenuItem").PerformClick();
            // DoEvents lets the menu click's handling finish so the new window is in
            // Application.OpenForms.
            Application.DoEvents();
            // Single throws if the click opened no tool window or more than one.
            return Application.OpenForms.OfType<Load_Image>().Single();
        }

        [Fact]
        public void Job24_FormatsConverterDumpIntoCodeRowDataLines()
        {
            string name = "lcd_dump_" + Guid.NewGuid().ToString("N");
            string input = Path.Combine(Path.GetTempPath(), name + ".txt");
            string output = Path.Combine(Path.GetTempPath(), name + "_MODIFICATO_2.txt");
            // Each input line becomes one row. The 0x or 0X prefix and the spaces are dropped,
            // letter case is kept, and a trailing comma adds no cell, so the first line gives
            // 1F,2a,FF.
            File.WriteAllLines(input, new[] { "0x1F,0x2a,0xFF,", "0x00, 0X01, 7" });
            try
            {
                Ui.Run(() =>
                {
                    Load_Image tool = OpenTool();
                    Ui.Get<TextBox>(tool, "imageCodeTextBox").Text = "2";
                    Ui.Files.Enqueue(input);

                    Ui.Get<Button>(tool, "button1").PerformClick();

                    // Each row is written as [code,row index,values]: code 2 comes from
                    // imageCodeTextBox and rows are counted from 0.
                    Assert.Equal("[2,0,1F,2a,FF]\n[2,1,00,01,7]", File.ReadAllText(output).Replace("\r\n", "\n"));
                    Assert.Equal("2", Ui.Get<TextBox>(tool, "rowCountTextBox").Text);
                    // Two rows were read and each holds three values, so the counts are 2 and 3.
                    Assert.Equal("3", Ui.Get<TextBox>(tool, "colCountTextBox").Text);
                    Assert.Contains("File elaborato e salvato come '" + name + "_MODIFICATO_2.txt'!", Ui.Messages);
                });
            }
            finally
            {
                File.Delete(input);
                File.Delete(output);
            }
        }

        [Fact]
        public void Job24_OnlyImageCodesOneToFourGiveAddressAndEnableLoading()
        {
            Ui.Run(() =>
            {
                Load_Image tool = OpenTool();
                TextBox code = Ui.Get<TextBox>(tool, "imageCodeTextBox");
                TextBox address = Ui.Get<TextBox>(tool, "eepromAddressTextBox");
                Button load = Ui.Get<Button>(tool, "button1");
                Assert.False(load.Enabled);

                // Codes 1 to 4 map to fixed addresses; each valid code also enables loading and
                // leaves the text not red.
                foreach (var valid in new[] { ("1", "0x100"), ("2", "0x26000"), ("3", "0x4C000"), ("4", "0x98000") })
                {
                    code.Text = valid.Item1;
                    Assert.Equal(valid.Item2, address.Text);
                    Assert.True(load.Enabled);
                    Assert.NotEqual(Color.Red, code.ForeColor);
                }
                // Codes out of range, negative or not numeric all clear the address, disable
                // loading and paint the code red.
                foreach (string refused in new[] { "0", "5", "-1", "abc" })
                {
                    code.Text = refused;
                    Assert.Equal("", address.Text);
                    Assert.False(load.Enabled);
                    Assert.Equal(Color.Red, code.ForeColor);
                }
            });
        }

        [Fact]
        public void Job24_PortListFillsWhenOpened()
        {
            Ui.Run(() =>
            {
                ComboBox ports = Ui.Get<ComboBox>(OpenTool(), "cboPorts");
                // The list stays empty until the drop-down event fires.
                Assert.Empty(ports.Items);

                Ui.Call(ports, "OnDropDown", EventArgs.Empty);

                // The names keep the order SerialPort.GetPortNames returns them in.
                Assert.Equal(SerialPort.GetPortNames(), ports.Items.Cast<string>());
            });
        }

        [Fact]
        public void Job24_LinesPerBlockStaysWithinZeroToTwelve()
        {
            Ui.Run(() =>
            {
                TextBox lines = Ui.Get<TextBox>(OpenTool(), "textBoxLinesPerBlock");

                // 15 is clamped down to 12 and -3 up to 0; the bounds 12 and 0, and values between
                // them, stay as typed.
                foreach (var typed in new[] { ("15", "12"), ("-3", "0"), ("12", "12"), ("0", "0"), ("7", "7") })
                {
                    lines.Text = typed.Item1;
                    Assert.Equal(typed.Item2, lines.Text);
                }
            });
        }
    }
}
