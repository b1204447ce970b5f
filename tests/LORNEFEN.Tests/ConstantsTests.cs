using System;
using System.Linq;
using System.Text;
using Xunit;
using Addr = LORNEFEN.Constants.MESSAG_ADDR;

namespace LORNEFEN.Tests
{
    /// <summary>
    /// Job 25: the framed messages of the public class Constants (address, payload, CRC-16).
    /// </summary>
    public class ConstantsTests
    {
        // The frames that carry a timestamp are built with the clock's date.
        [Theory]
        [InlineData(Addr.PC_LCDES_DATETIME)]
        [InlineData(Addr.LCDES_PC_ALLARM_EVENT)]
        [InlineData(Addr.LCDES_PC_START_INFO)]
        public void Job25_BuiltClockFrameChecksBackWithItsDate(Addr address)
        {
            DateTime before = DateTime.Now.AddSeconds(-1);
            byte[] wire = Ui.Get<byte[]>(new Constants(address), "array");

            Constants received = new Constants(wire);

            Assert.True(received.GetCRC_State());
            Assert.Equal(address, received.GetMESSAG_ADDR());
            Assert.Equal(received.GetMessageSize(wire[0]), wire.Length);
            Assert.Equal(Framed(wire.Take(wire.Length - 2).ToArray()), wire);
            Assert.InRange(received.BodyMessag.Date, before, DateTime.Now);
        }

        // CRC-16/KERMIT (reflected 0x1021, preset 0) over address and payload, high byte first:
        // its check value for "123456789" is 0x2189.
        [Theory]
        [InlineData(0x21, 0x89, true)]
        [InlineData(0x89, 0x21, false)]
        public void Job25_CrcIsKermitSentHighByteFirst(byte high, byte low, bool accepted)
        {
            byte[] frame = Encoding.ASCII.GetBytes("123456789").Concat(new[] { high, low }).ToArray();

            Assert.Equal(accepted, new Constants(frame).GetCRC_State());
        }

        [Theory]
        [InlineData(0)]
        [InlineData(2)]
        public void Job25_FrameWithAChangedByteIsRefused(int index)
        {
            byte[] frame = Framed(3, 24, 5, 17, 10, 30, 0);
            frame[index] ^= 1;

            Assert.False(new Constants(frame).GetCRC_State());
        }

        [Fact]
        public void Job25_UnknownAddressIsNoMessageEvenWithAGoodCrc()
        {
            const byte address = 22;
            Constants frame = new Constants(Framed(address, 7, 7));

            Assert.True(frame.GetCRC_State());
            Assert.Equal(Addr.NOT_ADDRESS, frame.GetMESSAG_ADDR());
            Assert.Equal(0, frame.GetMessageSize(address));
            Assert.Null(frame.BodyMessag.info);
            Assert.Null(frame.PrintObj());
        }

        // Tag and alarm frames carry a TID whose byte count is in the header (big-endian); the
        // TID read is clamped to the bytes the frame really has.
        [Fact]
        public void Job25_TidFramesTakeTheirLengthFromTheHeader()
        {
            byte[] tags = Framed(16, 0, 3, 0xE2, 0x00, 0x1A);
            Constants tagFrame = new Constants(tags);
            Assert.True(tagFrame.IsDinamic(16));
            Assert.Equal(3, tagFrame.GetTID_Value(tags));
            Assert.Equal(tags.Length, tagFrame.GetMessageSize(16, 3));
            Assert.Equal("E2:00:1A", tagFrame.BodyMessag.TID);
            Assert.Equal("E2:00:1A", new Constants(Framed(16, 0, 12, 0xE2, 0x00, 0x1A)).BodyMessag.TID);

            byte[] alarm = Framed(18, 1, 0, 2, 0xAA, 0xBB, 24, 5, 17, 10, 30, 0);
            Constants alarmFrame = new Constants(alarm);
            Assert.True(alarmFrame.GetCRC_State());
            Assert.Equal(alarm.Length, alarmFrame.GetMessageSize(18, alarmFrame.GetTID_Value(alarm)));
            Assert.Equal("AA:BB", alarmFrame.BodyMessag.TID);
            Assert.Equal("TAG non trovato", alarmFrame.BodyMessag.info);
            Assert.Equal(new DateTime(2024, 5, 17, 10, 30, 0), alarmFrame.BodyMessag.Date);
            Assert.False(alarmFrame.IsDinamic(3));
        }

        // SetMessageArray ignores a frame with the current address; a new address is checked
        // afresh, so an earlier good CRC does not carry over.
        [Fact]
        public void Job25_ReplacedFrameIsCheckedOnlyWhenItsAddressChanges()
        {
            Constants frame = new Constants(Addr.PC_LCDES_START_RUN);
            byte[] badStart = Framed(1);
            badStart[2] ^= 1;

            frame.SetMessageArray(badStart);
            Assert.True(frame.GetCRC_State());

            byte[] badNoAlarm = Framed(19);
            badNoAlarm[1] ^= 1;
            frame.SetMessageArray(badNoAlarm);
            Assert.Equal(Addr.LCDES_PC_NOALARM, frame.GetMESSAG_ADDR());
            Assert.False(frame.GetCRC_State());

            frame.SetMessageArray(Framed(20));
            Assert.Equal(Addr.LCDES_PC_ENDALARM, frame.GetMESSAG_ADDR());
            Assert.True(frame.GetCRC_State());

            // A receiver made empty takes its first frame; an empty frame is no message.
            Constants received = new Constants();
            received.SetMessageArray(Framed(20));
            Assert.True(received.GetCRC_State());
            received.SetMessageArray(new byte[0]);
            Assert.Equal(Addr.NOT_ADDRESS, received.GetMESSAG_ADDR());
            Assert.False(received.GetCRC_State());
        }

        /// <summary>
        /// The body followed by its CRC-16/KERMIT, high byte first.
        /// </summary>
        private static byte[] Framed(params byte[] body)
        {
            ushort crc = 0;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0x8408) : (ushort)(crc >> 1);
            }
            return body.Concat(new[] { (byte)(crc >> 8), (byte)crc }).ToArray();
        }
    }
}
