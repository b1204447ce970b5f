using System;
using System.IO;

namespace LORNEFEN
{
    /// <summary>
    /// Passes reads through to another stream and keeps the CRC-32 of every byte read.
    /// Closing it closes the inner stream.
    /// </summary>
    public class CrcStream : Stream
    {
        private static readonly uint[] crcTable = MakeCrcTable();
        private readonly Stream stream;
        private uint readCrc = 0xFFFFFFFF;

        public CrcStream(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// CRC-32 (reflected, polynomial 0xEDB88320) of the bytes read so far.
        /// </summary>
        public uint ReadCrc
        {
            get { return readCrc ^ 0xFFFFFFFF; }
        }

        private static uint[] MakeCrcTable()
        {
            uint[] table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint crc = i;
                for (int j = 0; j < 8; j++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
                table[i] = crc;
            }
            return table;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            int read = stream.Read(buffer, offset, count);
            for (int i = offset; i < offset + read; i++)
            {
                readCrc = (readCrc >> 8) ^ crcTable[(readCrc ^ buffer[i]) & 0xFF];
            }
            return read;
        }

        public override bool CanRead
        {
            get { return stream.CanRead; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override long Length
        {
            get { return stream.Length; }
        }

        public override long Position
        {
            get { return stream.Position; }
            set { throw new NotSupportedException(); }
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                stream.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
