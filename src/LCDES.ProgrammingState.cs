using System;

namespace LORNEFEN
{
    public partial class LCDES
    {
        public class FLD_PROG_STATE
        {
            public enum TEST_RESULT
            {
                PASS = 1,
                FAIL = 2,
                WARNING = 3,
                TODO = 4
            }
            DateTime programmingELF;
            DateTime programmingTEST;
            int firmwareFLD;
            /// <summary>
            /// The slots are 0 Programming_ST, 1 IMU_ST, 2 RS485, 3 OUTA and 4 OUTB.
            /// </summary>
            private TEST_RESULT[] funcTest = { TEST_RESULT.TODO, TEST_RESULT.TODO, TEST_RESULT.TODO, TEST_RESULT.TODO, TEST_RESULT.TODO };
            public string FLD_SERIAL { get; set; } = "N/D";
            string boardA = "";
            public string BOARDA_NAME { get { return boardA; } set { boardA = value; } }
            string boardB = "";
            public string BOARDB_NAME { get { return boardB; } set { boardB = value; } }

            public DateTime PROG_TM { get { return programmingELF; } set { programmingELF = value; } }
            public DateTime TEST_TM { get { return programmingTEST; } set { programmingTEST = value; } }
            public TEST_RESULT Programming_ST { get { return funcTest[0]; } set { funcTest[0] = value; } }
            public TEST_RESULT IMU_ST { get { return funcTest[1]; } set { funcTest[1] = value; } }
            public TEST_RESULT RS485 { get { return funcTest[2]; } set { funcTest[2] = value; } }
            public TEST_RESULT OUTA { get { return funcTest[3]; } set { funcTest[3] = value; } }
            public TEST_RESULT OUTB { get { return funcTest[4]; } set { funcTest[4] = value; } }
            public int FirmwareCrc { get { return firmwareFLD; } set { firmwareFLD = value; } }
            /// <summary>
            /// These ten column titles must stay in the same order and count as the fields written
            /// by ToString. The last title has no trailing semicolon.
            /// </summary>
            public string Header()
            {
                // -----------------------------------------------------------------
                // Header for Recap Register
                // -----------------------------------------------------------------
                string val = "FLD SN" + ";" + "PCB.000016 SN" + ";" + "PCB.000017 SN" + ";";
                val += "Test Timestamp" + ";" + "Test IMU" + ";" + "Test RS485" + ";" + "Test RS485 OUTA" + ";" + "Test RS485 OUTB" + ";";
                val += "Firmware Version" + ";" + "Firmware CRC";
                return val;
            }
            public string ToString(string firmwareVerStr)
            {
                // -----------------------------------------------------------------
                // This string is used for the Recap Register / Test Report
                // -----------------------------------------------------------------
                string fldSerialSafe = string.IsNullOrWhiteSpace(FLD_SERIAL) ? "N/D" : FLD_SERIAL.Trim();
                // An unset DateTime field holds DateTime.MinValue, so a record with no TEST_TM
                // prints N/A.
                string testSafe = (programmingTEST == DateTime.MinValue)
                    ? "N/A"
                    : programmingTEST.ToString("yyyy-MM-dd HH:mm:ss");
                // The int is cast to uint, so a negative CRC still prints as an unsigned decimal:
                // -1 becomes 4294967295.
                uint firmwareCrc = (uint)firmwareFLD;
                string firmwareCrcStr = firmwareCrc.ToString(); // keep as decimal
                // The serial is trimmed and falls back to N/D. The board names are written exactly
                // as stored, including empty strings.
                string val = fldSerialSafe + ";" + boardA + ";" + boardB + ";";
                val += testSafe + ";" + IMU_ST + ";" + RS485 + ";" + OUTA + ";" + OUTB + ";";
                val += firmwareVerStr + ";" + firmwareCrcStr;
                return val;
            }
        }
    }
}
