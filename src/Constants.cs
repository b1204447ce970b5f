/*
 * Builds and parses the serial frames exchanged with a device. Each frame is a byte array whose
 * first byte is a MESSAG_ADDR value and whose last two bytes are a CRC-16, high byte first. The
 * MESSAG_ADDR constructor assembles an outgoing frame, filling timestamps from the clock, and
 * appends the CRC. The byte[] constructor and SetMessageArray take a received frame and check its
 * CRC. Each of these ends, for a non-empty new frame, in MessageBodyBuilder, which decodes the
 * TID, flag and timestamp into the MESSAG_DATA exposed by BodyMessag. GetMessageSize, IsDinamic
 * and GetTID_Value derive frame lengths from the address byte and the TID length bytes, and
 * SendObj_OnSerial writes the current frame to an open port.
 */
using System;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace LORNEFEN
{
    /// <summary>
    /// An instance holds exactly one frame at a time; array, arrayLength, CRC_IS_OK and bodyMessag
    /// describe that frame together and are replaced together.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// The current frame: address at index 0, payload in the middle, CRC in the last two bytes.
        /// </summary>
        private byte[] array; 
        /// <summary>
        /// Only the MESSAG_ADDR constructor stores its CRC here; the byte[] constructor and
        /// SetMessageArray compute into a local of the same name, so this field stays 0 for
        /// received frames.
        /// </summary>
        private UInt16 crc_value;
        /// <summary>
        /// Kept equal to array.Length; every index into the frame counts back from it.
        /// </summary>
        private int arrayLength = 3;

        /// <summary>
        /// True for frames built here; true for received frames only when the two trailing bytes
        /// match the computed CRC.
        /// </summary>
        bool CRC_IS_OK = false;

        /// <summary>
        /// Rebuilt from scratch by MessageBodyBuilder whenever a frame is taken, so no field of an
        /// earlier frame carries over.
        /// </summary>
        MESSAG_DATA bodyMessag = new MESSAG_DATA();   

        //-------<| Costructors Code |>--------
        public Constants()
        {
            this.crc_value = 0;
            // No frame yet: GetMESSAG_ADDR, PrintObj and SendObj_OnSerial need SetMessageArray to
            // supply one first.
            this.array = null;

            this.bodyMessag = new MESSAG_DATA();
        }

        /// <summary>
        /// Builds an outgoing frame for the given address. Payload bytes stay zero except the
        /// timestamps, which take the clock's date; the CRC is appended and the body decoded
        /// before returning.
        /// </summary>
        public Constants(MESSAG_ADDR selectMessag)
        {
            switch (selectMessag)
            {
                case MESSAG_ADDR.PC_LCDES_START_RUN:
                    // Three bytes: the address and the two CRC bytes, with no payload.
                    arrayLength = 3;
                    array = new byte[arrayLength];
                    array[0] = (byte)(MESSAG_ADDR.PC_LCDES_START_RUN);

                    break;

                case MESSAG_ADDR.PC_LCDES_END_RUN:
                    arrayLength = 3;
                    array = new byte[arrayLength];
                    array[0] = (byte)(MESSAG_ADDR.PC_LCDES_END_RUN);

                    break;

                case MESSAG_ADDR.PC_LCDES_DATETIME:
                    // Nine bytes: address, six clock bytes at indices 1 to 6, then the CRC at 7
                    // and 8.
                    arrayLength = 9;
                    System.DateTime dataTime = System.DateTime.Now;
                    array = new byte[arrayLength];
                    array[0] = (byte)(MESSAG_ADDR.PC_LCDES_DATETIME);
                    // The year is stored as an offset from 2000; Convert.ToByte throws
                    // OverflowException if that offset is below 0 or above 255.
                    array[1] = Convert.ToByte(dataTime.Year-2000);
                    array[2] = (byte)dataTime.Month;
                    array[3] = (byte)dataTime.Day;
                    array[4] = (byte)dataTime.Hour;
                    array[5] = (byte)dataTime.Minute;
                    array[6] = (byte)dataTime.Second;

                    break;

                case MESSAG_ADDR.LCDES_PC_TAGS:
                    // Six bytes with the two TID length bytes left at zero, so GetTID_Value reads
                    // a TID length of 0 for this frame.
                    arrayLength = 6;
                    array = new byte[arrayLength];
                    array[0] = (byte)(MESSAG_ADDR.LCDES_PC_TAGS);

                    break;

                case MESSAG_ADDR.LCDES_PC_ENDTAGS:
                    arrayLength = 3;
                    array = new byte[arrayLength];
                    array[0] = (byte)(MESSAG_ADDR.LCDES_PC_ENDTAGS);
                    break;

                case MESSAG_ADDR.LCDES_PC_ALLARM_EVENT:
                    // Address, flag, two TID length bytes (no TID), timestamp and CRC, as
                    // GetMessageSize gives for a TID of 0.
                    arrayLength = 12;
                    array = new byte[arrayLength];
                    array[0] = (byte)MESSAG_ADDR.LCDES_PC_ALLARM_EVENT;
                    // The six timestamp bytes before the CRC take the clock frame's date.
                    Array.Copy(new Constants(MESSAG_ADDR.PC_LCDES_DATETIME).array, 1, array, arrayLength - 8, 6);

                    break;

                case MESSAG_ADDR.LCDES_PC_NOALARM:
                    arrayLength = 3;
                    array = new byte[arrayLength];
                    array[0] = (byte)MESSAG_ADDR.LCDES_PC_NOALARM;

                    break;

                case MESSAG_ADDR.LCDES_PC_ENDALARM:
                    arrayLength = 3;
                    array = new byte[arrayLength];
                    array[0] = (byte)MESSAG_ADDR.LCDES_PC_ENDALARM; 

                    break;

                case MESSAG_ADDR.LCDES_PC_START_INFO:

                    // Address, flag, timestamp and CRC, as GetMessageSize gives.
                    arrayLength = 10;
                    array = new byte[arrayLength];
                    array[0] = (byte)MESSAG_ADDR.LCDES_PC_START_INFO;
                    // With arrayLength 10, the destination index is 10 - 8 = 2: the clock bytes
                    // fill indices 2 to 7, after the flag at 1, and the CRC takes 8 and 9.
                    Array.Copy(new Constants(MESSAG_ADDR.PC_LCDES_DATETIME).array, 1, array, arrayLength - 8, 6);

                    break;
            }

            this.crc_value = 0;
            // The CRC covers every byte except the two it is written into; for a three-byte frame
            // that is only the address byte, which both branches give.
            if (arrayLength > 3)
            {
                for (int i = 0; i < (arrayLength - 2); i++)
                {
                    this.crc_value = CRC16_Function(this.crc_value, array[i]);
                }
            }
            else this.crc_value = CRC16_Function(this.crc_value, array[0]);


            // High byte first. For example, START_RUN: the CRC of the single byte 0x01 from preset
            // 0 is 0x1189, so the frame sent is 01 11 89.
            array[arrayLength - 2] = Convert.ToByte((this.crc_value & 0xFF00) >> 8);
            array[arrayLength - 1] = Convert.ToByte((this.crc_value & 0xFF));

            // Set without comparing, because the CRC bytes were just written from the computed
            // value.
            CRC_IS_OK = true;

            MessageBodyBuilder();


        }

        public Constants(byte[] arrayMessage)
        {
            UInt16 crc_value = 0;

            // The caller's array is kept as the frame itself, not copied here.
            arrayLength = arrayMessage.Length;
            array = arrayMessage;



            if (arrayLength > 3)
            {
                for (int i = 0; i < (arrayLength - 2); i++)
                {
                    crc_value = CRC16_Function(crc_value, array[i]);
                }
            }
            else crc_value = CRC16_Function(crc_value, array[0]);


            // A mismatch only leaves CRC_IS_OK false; the body is still decoded, so callers must
            // check GetCRC_State before trusting BodyMessag.
            if ((array[arrayLength - 2] == Convert.ToByte((crc_value & 0xFF00) >> 8)) &&
                (array[arrayLength - 1] == Convert.ToByte((crc_value & 0xFF)))) CRC_IS_OK = true;

            MessageBodyBuilder();

            
        }
        //-------<| /Costructors Code >|--------

        //-------<| Functions Code |>--------
        public bool GetCRC_State()
        {
            return this.CRC_IS_OK;
        }

        public MESSAG_ADDR GetMESSAG_ADDR()
        {
            // An empty frame gives NOT_ADDRESS. So does a first byte that ConvertByteToMESSAG_ADDR
            // does not recognise.
            if (array.Length != 0)
                return ConvertByteToMESSAG_ADDR(array[0]);
            else return MESSAG_ADDR.NOT_ADDRESS;
        }


        /// <summary>
        /// Replaces the frame and checks its CRC again. A frame with the same address byte as the
        /// current one is ignored, so the frame, CRC state and body stay as they were; the first
        /// frame after the default constructor is always taken.
        /// </summary>
        public void SetMessageArray(byte[] newarray)
        {
            UInt16 crc_value = 0;

            if ((newarray.Length != 0) && (array != null) && (newarray[0] == array[0])) return ;

            this.arrayLength = newarray.Length;
            this.array = newarray;

            // Cleared first so that a frame failing the CRC check below cannot inherit a true
            // state from the previous frame.
            CRC_IS_OK = false;

            // An empty frame has no address and no CRC: it stays refused, with an empty body.
            if (arrayLength == 0)
            {
                this.bodyMessag = new MESSAG_DATA();
                return;
            }

            if (arrayLength > 3)
            {
                for (int i = 0; i < (arrayLength - 2); i++)
                {
                    crc_value = CRC16_Function(crc_value, array[i]);
                }
            }
            else crc_value = CRC16_Function(crc_value, array[0]);


            // The same trailing-byte comparison as the byte[] constructor: high CRC byte at
            // length-2, low at length-1.
            if ((array[arrayLength - 2] == Convert.ToByte((crc_value & 0xFF00) >> 8)) &&
                (array[arrayLength - 1] == Convert.ToByte((crc_value & 0xFF)))) CRC_IS_OK = true;

            MessageBodyBuilder();
        }

        public bool SendObj_OnSerial(SerialPort ComPort)
        {
            // Returns false when the port is null or closed, or when Write throws; the exception
            // is only printed to the console.
            bool op = false;
            if(ComPort == null) return op;
            if(!ComPort.IsOpen) return op;

            try
            {
                // Writes the whole frame, CRC included, in one call.
                ComPort.Write(array, 0, arrayLength);
                op = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return op;
            }


            return op;
        }

        /// <summary>
        /// Gives the same information as MessageBodyBuilder but as one sentence, with TID bytes
        /// space-separated instead of colon-separated; an address not in the switch returns null.
        /// </summary>
        public string PrintObj()
        {
            string outStr = null;
            System.DateTime dataTime;

            MESSAG_ADDR sel_MESSAG_ADDR = ConvertByteToMESSAG_ADDR(array[0]);

            switch(sel_MESSAG_ADDR)
            {
                case MESSAG_ADDR.PC_LCDES_START_RUN: 
                    outStr = "Richiesta di affiliazione dei TAG";
                    break;
                case MESSAG_ADDR.PC_LCDES_END_RUN:
                    outStr = "Richiesta di interruzione del processo di affiliazione dei TAG";
                    break;
                case MESSAG_ADDR.PC_LCDES_DATETIME:
                    outStr = "La data del PC trasmessa al Si-At è data: ";


                    // In the nine-byte clock frame, arrayLength - 8 is index 1, so the six bytes
                    // read are indices 1 to 6. The DateTime constructor throws if they do not form
                    // a valid date.
                    dataTime = new System.DateTime((Convert.ToInt32(array[arrayLength - 8]) + 2000), //Anno
                                                    Convert.ToInt32(array[arrayLength - 7]), //Mese
                                                    Convert.ToInt32(array[arrayLength - 6]), //Giorno
                                                    Convert.ToInt32(array[arrayLength - 5]), //ore
                                                    Convert.ToInt32(array[arrayLength - 4]), //minuti
                                                    Convert.ToInt32(array[arrayLength - 3])); //Secondi

                    outStr += dataTime.ToString();
                    break;
                case MESSAG_ADDR.LCDES_PC_TAGS:
                    outStr = "Il codice TID del TAG è: ";

                    // The TID starts at index 3, after the address and two length bytes. The count
                    // is clamped to the bytes that lie before the CRC: a nine-byte frame allows at
                    // most 9 - 5 = 4.
                    int TID_Size = Math.Max(0, Math.Min(GetTID_Value(array), arrayLength - 5));
                    for (int i = 0; i < TID_Size; i++)
                        outStr = outStr + " " + array[i+3].ToString("X2");

                    break;

                case MESSAG_ADDR.LCDES_PC_ENDTAGS:
                    outStr = " <<-- Fine dei TAG.";
                    break;

                case MESSAG_ADDR.LCDES_PC_ALLARM_EVENT:
                    outStr = "Il TID con codice: ";

                    // Here the TID starts at index 4, after the address, the flag and two length
                    // bytes, and 12 bytes are fixed overhead. For example, a 16-byte frame allows
                    // at most 4 TID bytes.
                    TID_Size = Math.Max(0, Math.Min(GetTID_Value(array), arrayLength - 12));

                    for (int i = 0; i < TID_Size; i++)
                        outStr = outStr + " " + array[i+4].ToString("X2");

                    // A flag byte of 1 selects the not-found wording; any other value selects
                    // found.
                    if (array[1] == 1)
                        outStr += " non è stato trovato, in data: ";
                    else
                        outStr += " è stato trovato, in data: ";

                    dataTime = new System.DateTime((Convert.ToInt32(array[arrayLength - 8]) + 2000), //Anno
                                                Convert.ToInt32(array[arrayLength - 7]), //Mese
                                                Convert.ToInt32(array[arrayLength - 6]), //Giorno
                                                Convert.ToInt32(array[arrayLength - 5]), //ore
                                                Convert.ToInt32(array[arrayLength - 4]), //minuti
                                                Convert.ToInt32(array[arrayLength - 3])); //Secondi

                    outStr += dataTime.ToString();

                    break;

                case MESSAG_ADDR.LCDES_PC_NOALARM:
                    outStr = "Nessun allarme rilevato."; 
                    break;

                case MESSAG_ADDR.LCDES_PC_ENDALARM:
                    outStr = " <<-- Fine dei messaggi di allarme.";
                    break;

                case MESSAG_ADDR.LCDES_PC_START_INFO:
                    outStr = "Il sistema Si-At";
                    // A flag byte of 1 selects the success wording; any other value selects the
                    // failure wording.
                    if(array[1] == 1)
                        outStr += " è stato affiliato correttamente ai TAG, in data: ";
                    else
                        outStr += " non è stato affiliato correttamente ai TAG, in data: ";

                    dataTime = new System.DateTime((Convert.ToInt32(array[arrayLength - 8]) + 2000), //Anno
                                                Convert.ToInt32(array[arrayLength - 7]), //Mese
                                                Convert.ToInt32(array[arrayLength - 6]), //Giorno
                                                Convert.ToInt32(array[arrayLength - 5]), //ore
                                                Convert.ToInt32(array[arrayLength - 4]), //minuti
                                                Convert.ToInt32(array[arrayLength - 3])); //Secondi

                    outStr += dataTime.ToString();
                    break;

            }

            return outStr;

        }


        public MESSAG_ADDR ConvertByteToMESSAG_ADDR(byte address)
        {
            // Any byte not listed stays NOT_ADDRESS, so the result is always a named value.
            MESSAG_ADDR returnValue = MESSAG_ADDR.NOT_ADDRESS;

            switch (address)
            {
                case (byte)MESSAG_ADDR.PC_LCDES_START_RUN: returnValue = MESSAG_ADDR.PC_LCDES_START_RUN;
                    break;
                case (byte)MESSAG_ADDR.PC_LCDES_END_RUN: returnValue = MESSAG_ADDR.PC_LCDES_END_RUN;
                    break;
                case (byte)MESSAG_ADDR.PC_LCDES_DATETIME: returnValue = MESSAG_ADDR.PC_LCDES_DATETIME;
                    break;
                case (byte)MESSAG_ADDR.LCDES_PC_TAGS: returnValue = MESSAG_ADDR.LCDES_PC_TAGS;
                    break;
                case (byte)MESSAG_ADDR.LCDES_PC_ENDTAGS: returnValue = MESSAG_ADDR.LCDES_PC_ENDTAGS;
                    break;
               case (byte)MESSAG_ADDR.LCDES_PC_ALLARM_EVENT: returnValue = MESSAG_ADDR.LCDES_PC_ALLARM_EVENT;
                    break;
               case (byte)MESSAG_ADDR.LCDES_PC_NOALARM: returnValue = MESSAG_ADDR.LCDES_PC_NOALARM;
                    break;
               case (byte)MESSAG_ADDR.LCDES_PC_ENDALARM: returnValue = MESSAG_ADDR.LCDES_PC_ENDALARM;
                    break;
                case (byte)MESSAG_ADDR.LCDES_PC_START_INFO: returnValue = MESSAG_ADDR.LCDES_PC_START_INFO;
                    break;
            
            }

            return returnValue;
        }

        /// <summary>
        /// Total frame length in bytes, CRC included. The [Optional] int defaults to 0 when
        /// omitted; for the two addresses IsDinamic marks, it must be the TID length from
        /// GetTID_Value. For example, TAGS with a 4-byte TID gives 9, and ALLARM_EVENT with 4 gives
        /// 16. An unknown address gives 0.
        /// </summary>
        public int GetMessageSize(byte address, [Optional]int dinamic)
        {
            int messageSize = 0;
            switch (address)
            {
                case (byte)MESSAG_ADDR.PC_LCDES_START_RUN: messageSize = 3;
                    break;
                case (byte)MESSAG_ADDR.PC_LCDES_END_RUN: messageSize = 3;
                    break;
                case (byte)MESSAG_ADDR.PC_LCDES_DATETIME: messageSize = 9;
                    break;
                case (byte)MESSAG_ADDR.LCDES_PC_TAGS: messageSize = 5 + dinamic;
                    break;
                case (byte)MESSAG_ADDR.LCDES_PC_ENDTAGS: messageSize = 3;
                    break;
                case (byte)MESSAG_ADDR.LCDES_PC_ALLARM_EVENT: messageSize = 4+dinamic+8;
                    break;
                case (byte)MESSAG_ADDR.LCDES_PC_NOALARM: messageSize = 3;
                    break;
                case (byte)MESSAG_ADDR.LCDES_PC_ENDALARM: messageSize = 3;
                    break;
                case (byte)MESSAG_ADDR.LCDES_PC_START_INFO: messageSize = 10;
                    break;
                default: messageSize = 0;
                    break;
            }

            return messageSize;
        }

        /// <summary>
        /// True only for the two addresses whose length depends on the TID length: the frame size
        /// is known only after the length bytes have been read.
        /// </summary>
        public Boolean IsDinamic(byte address)
        {
            Boolean op = false;
            switch (address)
            {
                case (byte)MESSAG_ADDR.LCDES_PC_TAGS: op = true;
                    break;
                case (byte)MESSAG_ADDR.LCDES_PC_ALLARM_EVENT: op = true;
                    break;
                default: op = false;
                    break;
            }

            return op;
        }

        public int GetTID_Value(byte[] bigArray)
        {
            int TID_value = 0;
            byte[] myValue_temp = new byte[2];

            // The TID length is two bytes, most significant first: at indices 1 and 2 for TAGS,
            // and at 2 and 3 for ALLARM_EVENT, after the flag. Other addresses give 0.
            switch (bigArray[0])
            {
                case (byte)MESSAG_ADDR.LCDES_PC_TAGS:
                    Array.Copy(bigArray, 1, myValue_temp, 0, 2);
                    // BitConverter reads in machine byte order, so on a little-endian machine
                    // reversing gives a big-endian read: bytes 0x01 0x02 give 258.
                    Array.Reverse(myValue_temp);
                    TID_value = BitConverter.ToUInt16(myValue_temp, 0);
                    break;

                case (byte)MESSAG_ADDR.LCDES_PC_ALLARM_EVENT:
                    Array.Copy(bigArray, 2, myValue_temp, 0, 2);
                    Array.Reverse(myValue_temp);
                    TID_value = BitConverter.ToUInt16(myValue_temp, 0);
                    break;

                default: TID_value = 0;
                    break;
            }

            return TID_value;
        }






        //-------<| /Functions Code >|--------

        //-------<| Properties Code |>-------
        public MESSAG_DATA BodyMessag { get { return this.bodyMessag; } }
        //-------<| /Properties Code >|-------

        //-------<| Private Code |>--------
        private UInt16 CRC16_Function(UInt16 preset, byte dataP)
        {
            // One byte step of a reflected CRC-16 with polynomial 0x8408, the bit-reversed form of
            // 0x1021. Bits are taken least significant first, and the callers start from a preset
            // of 0.
            UInt16 returnvalue;

            returnvalue = preset;
            returnvalue ^= dataP;

            for (var i = 0; i < 8; ++i)
            {
                // When the low bit is set, the shift is followed by the polynomial XOR; this is
                // repeated once for each of the 8 bits.
                if ((returnvalue & 1) == 1)
                {
                    returnvalue >>= 1;
                    returnvalue ^= 0x8408;
                }
                else
                {
                    returnvalue >>= 1;
                }
            }
            return returnvalue;
        }


       private void MessageBodyBuilder()
        {
            // Starting from a fresh struct means that TID, info and Date keep their defaults for
            // addresses that do not set them.
            this.bodyMessag = new MESSAG_DATA();

            // An address not in the switch leaves the body empty rather than throwing.
            MESSAG_ADDR sel_MESSAG_ADDR = ConvertByteToMESSAG_ADDR(array[0]);

            switch (sel_MESSAG_ADDR)
            {
                case MESSAG_ADDR.PC_LCDES_START_RUN:
                    bodyMessag.info = "Richiesta di affiliazione dei TAG";
                    break;
                case MESSAG_ADDR.PC_LCDES_END_RUN:
                    bodyMessag.info = "Richiesta di interruzione del processo di affiliazione dei TAG";
                    break;
                case MESSAG_ADDR.PC_LCDES_DATETIME:
                    bodyMessag.info = "La data del PC trasmessa al Si-At è data: ";


                    // Same layout as the clock frame in PrintObj: indices 1 to 6 of the nine-byte
                    // frame.
                    bodyMessag.Date = new System.DateTime((Convert.ToInt32(array[arrayLength - 8]) + 2000), //Anno
                                                    Convert.ToInt32(array[arrayLength - 7]), //Mese
                                                    Convert.ToInt32(array[arrayLength - 6]), //Giorno
                                                    Convert.ToInt32(array[arrayLength - 5]), //ore
                                                    Convert.ToInt32(array[arrayLength - 4]), //minuti
                                                    Convert.ToInt32(array[arrayLength - 3])); //Secondi

                    break;
                case MESSAG_ADDR.LCDES_PC_TAGS:
                    bodyMessag.info = "Il codice TAG è: ";

                    // The same TID clamp as PrintObj, starting at index 3. Bytes are joined as
                    // upper-case hex with colons, for example 0A:1B:2C:3D.
                    int TID_Size = Math.Max(0, Math.Min(GetTID_Value(array), arrayLength - 5));
                    for (int i = 0; i < TID_Size; i++)
                        if (i == 0)
                            bodyMessag.TID += array[i + 3].ToString("X2");
                        else
                            bodyMessag.TID += ":"+array[i + 3].ToString("X2");

                    break;

                case MESSAG_ADDR.LCDES_PC_ENDTAGS:
                    bodyMessag.info = " <<-- Fine dei TAG.";
                    break;

                case MESSAG_ADDR.LCDES_PC_ALLARM_EVENT:
                    // The same clamp as PrintObj: TID from index 4, with 12 bytes of overhead.
                    TID_Size = Math.Max(0, Math.Min(GetTID_Value(array), arrayLength - 12));

                    for (int i = 0; i < TID_Size; i++)
                        if (i == 0)
                            bodyMessag.TID += array[i + 4].ToString("X2");
                        else
                            bodyMessag.TID += ":" + array[i + 4].ToString("X2");

                    // The flag at index 1 chooses only the info text; the TID and Date are filled
                    // either way.
                    if (array[1] == 1)
                        bodyMessag.info = "TAG non trovato";
                    else
                        bodyMessag.info = "TAG trovato";

                    // The timestamp is the six bytes just before the CRC, which the ALLARM_EVENT
                    // constructor fills from the clock frame.
                    bodyMessag.Date = new System.DateTime((Convert.ToInt32(array[arrayLength - 8]) + 2000), //Anno
                                                Convert.ToInt32(array[arrayLength - 7]), //Mese
                                                Convert.ToInt32(array[arrayLength - 6]), //Giorno
                                                Convert.ToInt32(array[arrayLength - 5]), //ore
                                                Convert.ToInt32(array[arrayLength - 4]), //minuti
                                                Convert.ToInt32(array[arrayLength - 3])); //Secondi


                    break;

                case MESSAG_ADDR.LCDES_PC_NOALARM:
                    bodyMessag.info = "Nessun allarme rilevato.";
                    break;

                case MESSAG_ADDR.LCDES_PC_ENDALARM:
                    bodyMessag.info = " <<-- Fine dei messaggi di allarme.";
                    break;

                case MESSAG_ADDR.LCDES_PC_START_INFO:
                    // Here the flag also sits at index 1, and the timestamp follows it at indices
                    // 2 to 7.
                    if (array[1] == 1)
                        bodyMessag.info = "L'affiliazione dei TAG è avvenuta correttamente.";
                    else
                        bodyMessag.info = "L'affiliazione dei TAG non è avvenuta correttamente.";

                    bodyMessag.Date = new System.DateTime((Convert.ToInt32(array[arrayLength - 8]) + 2000), //Anno
                                                Convert.ToInt32(array[arrayLength - 7]), //Mese
                                                Convert.ToInt32(array[arrayLength - 6]), //Giorno
                                                Convert.ToInt32(array[arrayLength - 5]), //ore
                                                Convert.ToInt32(array[arrayLength - 4]), //minuti
                                                Convert.ToInt32(array[arrayLength - 3])); //Secondi

                    break;

            }
        }


        //-------<| /Private Code >|--------

        //-------<| Classes and public ENUMs |>--------
        public struct MESSAG_DATA
        {
            /// <summary>
            /// Left as DateTime.MinValue for frames without a timestamp.
            /// </summary>
            public DateTime Date;
            /// <summary>
            /// Colon-separated hex bytes, or null when the frame carries no TID.
            /// </summary>
            public string TID;
            public string info;

            public MESSAG_DATA(DateTime date, string tid_str, string info_str)
            {
                this.Date = date;
                this.TID = tid_str;
                this.info = info_str;
            }

        }

        /// <summary>
        /// Each value is the address byte on the wire.
        /// </summary>
        public enum MESSAG_ADDR : byte 
        {
            PC_LCDES_START_RUN = 1,
            PC_LCDES_END_RUN = 2,
            PC_LCDES_DATETIME = 3,
            LCDES_PC_TAGS = 16,
            LCDES_PC_ENDTAGS = 17,
            LCDES_PC_ALLARM_EVENT = 18,
            LCDES_PC_NOALARM = 19,
            LCDES_PC_ENDALARM = 20,
            LCDES_PC_START_INFO = 21,
            /// <summary>
            /// Returned by ConvertByteToMESSAG_ADDR for any byte that matches no other value, and
            /// by GetMESSAG_ADDR for an empty frame.
            /// </summary>
            NOT_ADDRESS = 255
        }

        //-------<| /Classes and public ENUMs >|--------
    }
}
