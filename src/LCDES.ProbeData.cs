using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
//PICTURE FLD

namespace LORNEFEN
{
    public partial class LCDES
    {
        /// <summary>
        /// Values start at 1, so zero or an unset value matches no region.
        /// </summary>
        public enum REGION_SETTINGS
        {
            UE_STANDARD = 1,
            US_STANDARD = 2,
            UE_ASIAN = 3,
            US_EURO = 4
        }

        public delegate void SendMessageToChildForm(object obj, float val);
        private delegate void SetArrayReceived(string arrayread);

        public class MIVORIAVariable
        {
            // -----------------------------------------------------------------
            // Most of the class is the same as the other three modules one,
            // with some small differences. Since this string represents the
            // Data Packet, any improvements should be cross-checked
            // between the different applications.
            // -----------------------------------------------------------------
            /// <summary>
            /// The WiFi Access Point is active 
            /// </summary>
            public bool WIFI_State { get; set; } = false;
            /// <summary>
            /// SSID Name
            /// </summary>
            public string SSID { get; set; } = "FLD-0000-0000";
            /// <summary>
            /// SSID password
            /// </summary>
            public string SSID_PASSWORD { get; set; } = "<WIFI_PASSWORD>";
            /// <summary>
            /// "Byte" indicating whether there has been a change of SSID
            /// name or password
            /// </summary>
            public bool WIFI_Update { get; set; } = false;
            /// <summary>
            /// Probe Modbus ID
            /// </summary>
            public short ID_MODBUS { get; set; } = 1;
            /// <summary>
            /// Baudrate Modbus Code
            /// </summary>
            public short BAUDRATE_MODBUS { get; set; } = 1;
            /// <summary>
            /// Baudrate Modbus
            /// </summary>
            public int BAUDRATE_MODBUS_NUM { get; set; } = 9600;
            /// <summary>
            /// "Byte" indicating whether there were changes on Modbus
            /// Setting
            /// </summary>
            public bool MODBUS_Update { get; set; } = false;
            /// <summary>
            /// FLD Mode
            /// </summary>
            public int FLD_MODE { get; set; } = 0;
            public int ViewProdUllageMode { get; set; } = 0;
            /// <summary>
            /// Creates 5 "bits" reserved for the display pages to see
            /// </summary>
            public short DisplayViewConfig { get; set; } = 22;
            /// <summary>
            /// "Byte" for confirming a change of display settings from
            /// analog port
            /// </summary>
            public bool DISPLAY_Update { get; set; } = false;
            /// <summary>
            /// Serial Number of the probe
            /// </summary>
            public int ProbeSN { get; set; } = 0;
            /// <summary>
            /// Firmware Version
            /// </summary>
            public int ID_PROGRAM { get; set; } = 0;
            /// <summary>
            /// A "bit" that rappresent the Offset Level of the B actuator
            /// </summary>
            private float[] offsetProbe = new float[5];
            /// <summary>
            /// offsetProbe index map: 0 Offset, 1 POffset, 2 WPOffset, 3 AXPOffset, 4 TILTOffset.
            /// Only indices 1 to 4 are written to the packet.
            /// </summary>
            public float Offset
            {
                get { return offsetProbe[0]; }
                set { offsetProbe[0] = value; }
            }
            public float POffset
            {
                get { return offsetProbe[1]; }
                set { offsetProbe[1] = value; }
            }
            public float WPOffset
            {
                get { return offsetProbe[2]; }
                set { offsetProbe[2] = value; }
            }
            /// <summary>
            /// A "bit" that rappresent the Axial Offset
            /// </summary>
            public float AXPOffset
            {
                get { return offsetProbe[3]; }
                set { offsetProbe[3] = value; }
            }
            /// <summary>
            /// A "bit" that rappresent the Tilt Offset
            /// </summary>
            public float TILTOffset
            {
                get { return offsetProbe[4]; }
                set { offsetProbe[4] = value; }
            }


            /// <summary>
            /// A "bit" that rappresent the Number of ms before changing page to Row
            /// </summary>
            private short[] displayDelayTime = { 0, 0, 0, 0, 2000 };
            /// <summary>
            /// Indices 0 to 4 map pages 0 to 4. Only page 4 starts non-zero, at 2000.
            /// </summary>
            public short DelayPage0_Summary
            {
                get { return displayDelayTime[0]; }
                set { displayDelayTime[0] = value; }
            }
            public short DelayPage1_Complete
            {
                get { return displayDelayTime[1]; }
                set { displayDelayTime[1] = value; }
            }
            public short DelayPage2_All_Tank
            {
                get { return displayDelayTime[2]; }
                set { displayDelayTime[2] = value; }
            }
            public short DelayPage3_Alarm
            {
                get { return displayDelayTime[3]; }
                set { displayDelayTime[3] = value; }
            }
            public short DelayPage4_VisyModbusHectronic
            {
                get { return displayDelayTime[4]; }
                set { displayDelayTime[4] = value; }
            }
            private int[] pageRowSet = new int[6];
            /// <summary>
            /// pageRowSet index 4 is not mapped by any property. Index 5 backs DelayPage2Row1.
            /// </summary>
            public int Modbus_DataMap_Grp1
            {
                get { return pageRowSet[0]; }
                set { pageRowSet[0] = value; }
            }
            public int Modbus_DataMap_Grp2_Unused
            {
                get { return pageRowSet[1]; }
                set { pageRowSet[1] = value; }
            }
            public int Modbus_TypeMap_Grp1
            {
                get { return pageRowSet[2]; }
                set { pageRowSet[2] = value; }
            }
            public int Modbus_TypeMap_Grp2_Unused
            {
                get { return pageRowSet[3]; }
                set { pageRowSet[3] = value; }
            }
            /// <summary>
            /// A "bit" that rappresent the Unused (Length Module) Data
            /// </summary>
            public int Modbus_DataMap_Grp3_Unused { get; set; } = 0;
            /// <summary>
            /// A "bit" that rappresent the Body Sonde
            /// </summary>
            public short PType { get; set; } = 2;
            /// <summary>
            /// A "bit" that rappresent the End of Table Data
            /// </summary>
            public int LAST_TablePoint { get; set; } = 1;
            public int DelayPage2Row1
            {
                get { return pageRowSet[5]; }
                set { pageRowSet[5] = value; }
            }

            /// <summary>
            /// A "bit" that rappresent the Alarm Level settings
            /// </summary> 
            private float[] LevelAlarm = new float[] { 125, 130, 90, 85, 80 };
            /// <summary>
            /// The array order is HH, H, L, LL, WL, but the packet writes LL, L, H, HH, WL.
            /// Reordering this array does not change the packet.
            /// </summary>
            public float HHAllarm
            {
                get { return LevelAlarm[0]; }
                set { LevelAlarm[0] = value; }
            }
            public float HAllarm
            {
                get { return LevelAlarm[1]; }
                set { LevelAlarm[1] = value; }
            }
            public float LAllarm
            {
                get { return LevelAlarm[2]; }
                set { LevelAlarm[2] = value; }
            }
            public float LLAllarm
            {
                get { return LevelAlarm[3]; }
                set { LevelAlarm[3] = value; }
            }
            public float WLAllarm
            {
                get { return LevelAlarm[4]; }
                set { LevelAlarm[4] = value; }
            }
            /// <summary>
            /// A "bit" that rappresent the Alarm Tempeature settings
            /// </summary> 
            private float[] TemperatureAlarm = new float[] { 5, 90 };
            public float TLAllarm
            {
                get { return TemperatureAlarm[0]; }
                set { TemperatureAlarm[0] = value; }
            }
            public float THAllarm
            {
                get { return TemperatureAlarm[1]; }
                set { TemperatureAlarm[1] = value; }
            }

            /// <summary>
            /// A "bit" that rappresent the Alarm Reference settings
            /// </summary> 
            private int[] rAlarm = new int[] { 8, 8, 8, 8 };
            /// <summary>
            /// The four reference values go out as one comma-separated packet field, e.g. "8,8,8,8"
            /// with the defaults.
            /// </summary>
            public int RAAllarm
            {
                get { return rAlarm[0]; }
                set { rAlarm[0] = value; }
            }
            public int RBAllarm
            {
                get { return rAlarm[1]; }
                set { rAlarm[1] = value; }
            }
            public int RCAllarm
            {
                get { return rAlarm[2]; }
                set { rAlarm[2] = value; }
            }
            public int RDAllarm
            {
                get { return rAlarm[3]; }
                set { rAlarm[3] = value; }
            }

            /// <summary>
            /// "Bit" indicating the stored reference table of the level
            /// </summary> 
            private int[] VolumeArray = new int[maxRowCount];
            private int[] LevelArray = new int[maxRowCount];
            /// <summary>
            /// Reference table of the level
            /// </summary> 
            public int getVolume(int id)
            {
                // id must be 0 to 199, or IndexOutOfRangeException is thrown. The same range holds
                // for the other three accessors.
                return VolumeArray[id];
            }

            public int getLevel(int id)
            {
                return LevelArray[id];
            }

            public void setVolume(int id, int val)
            {
                VolumeArray[id] = val;
            }

            public void setLevel(int id, int val)
            {
                LevelArray[id] = val;
            }

            public void cleanVolume()
            {
                Array.Clear(VolumeArray, 0, VolumeArray.Length);
            }

            public void cleanLevel()
            {
                Array.Clear(LevelArray, 0, LevelArray.Length);
            }

            /// <summary>
            /// "Bit" indicating the stored reference table of the level
            /// to know the volume corrusponding
            /// </summary> 
            public int maxTankVolume
            {
                // Scans all 200 entries, zeros included, so an empty table gives 0.
                get { return VolumeArray.Max(); }
            }

            /// <summary>
            /// "Bit" indicating whether there has been a change of reference
            /// table (values)
            /// </summary>
            public bool LevelUpdate { get; set; } = false;
            public bool VolumeUpdate { get; set; } = false;
            public int firstFreeVolumeElement
            {
                // Searches for the value 0 starting at index 1, so index 0 is never reported as
                // free even when it holds 0. Returns -1 when indices 1 to 199 all hold non-zero
                // volumes.
                get { return Array.IndexOf(VolumeArray, 0, 1); }
            }
            /// -----------------------------
            public short HectronSpecID { get; set; } = 1;
            /// <summary>
            /// "Bit" indicating the probe type
            /// </summary>
            public string HectronSpecName { get; set; } = "Probe_Default";
            public uint HectronDelayCmd { get; set; } = 1500;
            public uint HectronTankCapacity { get; set; } = 0;
            public uint Huart1_Baudrate { get; set; } = 4800;

            public uint VisyProbeSelection { get; set; } = 0;
            public uint Spare_Unused_1 { get; set; } = 0;
            public uint Spare_Unused_2 { get; set; } = 0;
            public byte Spare_Flag_1 { get; set; } = 0;
            public float Spare_Version_1 { get; set; } = 0;
            /// <summary>
            /// Sent as the second packet field, written in decimal because concatenating a uint
            /// uses its ToString.
            /// </summary>
            private uint EEPROM_SIGNATURE = 0x7B1F618A;
            //--------------------------------------------------------
            private static readonly uint[] crcTable = new uint[256];
            /// <summary>
            /// Static, so the table is built once per process, on the first CalculateCrc32 call
            /// from any instance.
            /// </summary>
            private static bool tableInitialized = false;
            //--------------------------------------------------------

            /// <summary>
            /// CRC32 Custom Implementation Table Init
            /// </summary>
            //--------------------------------------------------------
            private void InitCrc32Table()
            {
                // MSB-first table for polynomial 0x04C11DB7. Each entry is the index byte placed
                // in the top 8 bits and shifted through 8 rounds.
                for (uint i = 0; i < 256; i++)
                {
                    uint crc = i << 24;
                    for (uint j = 0; j < 8; j++)
                    {
                        crc = (crc & 0x80000000) != 0 ?
                              (crc << 1) ^ 0x04C11DB7 :
                              (crc << 1);
                    }
                    crcTable[i] = crc;
                }
                tableInitialized = true;
            }

            //--------------------------------------------------------
            public uint CalculateCrc32(string input)
            {
                if (!tableInitialized)
                    InitCrc32Table();

                // Starts from all ones, with no bit reflection and no final XOR. The result
                // therefore differs from the common reflected CRC-32 of the same text.
                uint crc = 0xFFFFFFFF;
                // Characters outside ASCII are encoded as '?', so two strings that differ only in
                // such characters give the same CRC.
                byte[] bytes = System.Text.Encoding.ASCII.GetBytes(input);

                foreach (byte b in bytes)
                {
                    // The table index is the top CRC byte XOR the input byte.
                    crc = (crc << 8) ^ crcTable[((crc >> 24) ^ b) & 0xFF];
                }

                // The top bit is cleared so the value fits a non-negative int, e.g. 0x80000001
                // becomes 1.
                return (crc & 0x7FFFFFFF);
            }
            //--------------------------------------------------------

            // Methods
            public string ToString(short ID_PROBE)
            {
                // -----------------------------------------------------------------
                // This string is a "stringizer" of the various "Bits" to store
                // and process. These are the APP settings.
                // -----------------------------------------------------------------
                string val = ID_PROBE + ";" + EEPROM_SIGNATURE + ";" + POffset + ";" + WPOffset + ";";
                // The order and count of fields here define the packet layout. Adding, removing or
                // reordering a field moves every later position. The first field is the ID_PROBE
                // argument, not ID_MODBUS.
                val += RAAllarm + "," + RBAllarm + "," + RCAllarm + "," + RDAllarm + ";";
                // Floats use the current culture's number format, so the decimal separator depends
                // on the machine's regional settings.
                val += AXPOffset + ";" + TILTOffset + ";" + LLAllarm + ";" + LAllarm
                    + ";" + HAllarm + ";" + HHAllarm + ";" + WLAllarm + ";" + TLAllarm + ";" + THAllarm + ";";
                // The numeric baud rate is sent, not the BAUDRATE_MODBUS code.
                val += DelayPage4_VisyModbusHectronic + ";" + ViewProdUllageMode + ";" + ID_MODBUS + ";" + BAUDRATE_MODBUS_NUM + ";";
                val += DelayPage0_Summary + ";" + DelayPage1_Complete + ";" + DelayPage2_All_Tank + ";" + DelayPage3_Alarm + ";";
                // The Grp2 maps and DelayPage2Row1 are not sent.
                val += Modbus_DataMap_Grp1 + ";" + Modbus_TypeMap_Grp1 + ";" + Modbus_DataMap_Grp3_Unused + ";" + PType + ";";
                // SSID and password go in as typed, so a ';' inside them would shift every later
                // field. WIFI_State is written as 0 or 1.
                val += SSID + ";" + SSID_PASSWORD + ";" + Convert.ToInt32(WIFI_State) + ";" + DisplayViewConfig + ";";
                val += ProbeSN + ";" + ID_PROGRAM + ";" + FLD_MODE + ";" + LAST_TablePoint + ";";
                // Writes one "level,volume;" pair per row whatever LAST_TablePoint holds.
                for (int i = 0; i < maxRowCount; i++) // line of values for Level/Volume
                {
                    val += getLevel(i) + "," + getVolume(i) + ";";
                }
                // HectronSpecName follows the same ';' rule as SSID.
                val += HectronSpecID + ";" + HectronSpecName + ";" + HectronDelayCmd + ";" + HectronTankCapacity + ";";
                val += Huart1_Baudrate + ";" + VisyProbeSelection + ";" + Spare_Unused_1 + ";" + Spare_Unused_2 + ";" + Spare_Flag_1 + ";" + Spare_Version_1 + ";";
                return val;
            }
        }
    }
}
