/*
 * Checks the LCDES port combo. On drop-down it lists the COM ports from SerialPort.GetPortNames,
 * followed by the FLD networks from STUB_WIFI_SSIDS. Choosing a COM port that cannot be opened
 * shows an error and resets the connection controls so only the port choice is left.
 * STUB_WIFI_SSIDS is set at the start of each test.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LORNEFEN.Tests
{
    /// <summary>
    /// Jobs 2 and 3: listing the ports and FLD networks, and choosing a COM port.
    /// </summary>
    public class PortJobsTests
    {
        [Fact]
        public void Job2_OpeningPortComboListsComPortsAndFldNetworksOnce()
        {
            // Four names: two FLD networks written in different case, one other network and a
            // duplicate.
            Environment.SetEnvironmentVariable("STUB_WIFI_SSIDS", "FLD-1111-2222;HomeNet;fld-3333-4444;FLD-1111-2222");
            try
            {
                Ui.Run(() =>
                {
                    LCDES form = Ui.Start();
                    ToolStripComboBox ports = Ui.Get<ToolStripComboBox>(form, "cboPorts");
                    string[] com = SerialPort.GetPortNames().OrderBy(p => p).ToArray();

                    Ui.Call(ports, "OnDropDown", EventArgs.Empty);
                    // COM ports come first. They are compared sorted, so their order within the
                    // list is not fixed by this test.
                    Assert.Equal(com, ports.Items.Cast<string>().Take(com.Length).OrderBy(p => p));
                    // Networks follow in the order given: the FLD match ignores case, HomeNet is
                    // dropped, and so is the second FLD-1111-2222.
                    Assert.Equal(new[] { "FLD-1111-2222", "fld-3333-4444" }, ports.Items.Cast<string>().Skip(com.Length));

                    // Opening it again lists what is there now: a network gone is gone from the list.
                    Environment.SetEnvironmentVariable("STUB_WIFI_SSIDS", "FLD-5555-6666");
                    Ui.Call(ports, "OnDropDown", EventArgs.Empty);
                    Assert.Equal(new[] { "FLD-5555-6666" }, ports.Items.Cast<string>().Skip(com.Length));
                });
            }
            finally
            {
                // Clearing the variable keeps these names out of the tests that run afterwards.
                Environment.SetEnvironmentVariable("STUB_WIFI_SSIDS", null);
            }
        }

        [Fact]
        public void Job3_ComPortThatCannotOpenShowsErrorAndOffersThePortsAgain()
        {
            const string Unreachable = "The selected COM port can not be opened. It is probably already in use by another application, has been removed, or is not reachable.";
            // An empty SSID list means no network is offered next to the COM names.
            Environment.SetEnvironmentVariable("STUB_WIFI_SSIDS", "");
            Ui.Run(() =>
            {
                LCDES form = Ui.Start();
                ToolStripComboBox ports = Ui.Get<ToolStripComboBox>(form, "cboPorts");
                ToolStripComboBox modes = Ui.Get<ToolStripComboBox>(form, "toolStripComboBoxFLDModeSelection");
                // No COM port exists here; the names are listed as the scan lists Windows ports.
                ports.Items.AddRange(new object[] { "COM98", "COM99" });

                // Selecting the item is enough to try opening the port.
                ports.SelectedItem = "COM99";

                Assert.Equal(new[] { Unreachable }, Ui.Messages);
                Assert.Equal("Connection lost. Please reconnect.", Ui.Get<ToolStripStatusLabel>(form, "toolStripStatusLabelInfo").Text);
                Assert.True(ports.Enabled);
                // After the failure only the port combo stays usable. The modes are emptied and
                // disabled, read and send are off, the USB status is hidden and the port is
                // closed.
                Assert.False(modes.Enabled);
                Assert.Empty(modes.Items);
                Assert.False(Ui.Get<ToolStripButton>(form, "toolStripReadFld").Enabled);
                Assert.False(Ui.Get<ToolStripButton>(form, "toolStripSendFld").Enabled);
                Assert.False(Ui.Get<ToolStripLabel>(form, "lblUsbStatus").Visible);
                Assert.False(Ui.Get<SerialPort>(form, "ComPort").IsOpen);

                // A second try is told again, not silently dropped.
                ports.SelectedItem = "COM98";
                Assert.Equal(new[] { Unreachable, Unreachable }, Ui.Messages);
            });
        }
    }
}
