using System;
using PacketData.Model.Enum;

namespace PacketData.Utility
{
    /// <summary>
    /// IByteReader over an IFileStream. Multi-byte values are turned into little-endian order when
    /// the data is big-endian and the caller asks for it.
    /// </summary>
    public class ByteReader : IByteReader
    {
        private readonly IFileStream stream;

        public ByteReader(IFileStream stream)
        {
            this.stream = stream;
            Endianness = EndiannessType.LittleEndian;
        }

        public double GetProgress
        {
            get { return stream.GetProgress; }
        }

        public EndiannessType Endianness { get; set; }

        private static byte[] order(byte[] bytes, bool reverse)
        {
            if (reverse)
            {
                Array.Reverse(bytes);
            }
            return bytes;
        }

        /// <summary>
        /// Skips startPosition bytes, then reads length bytes.
        /// </summary>
        public byte[] ReadBytes(int length, int startPosition, bool backwards)
        {
            stream.Seek(startPosition);
            return order(stream.Read(length), backwards && Endianness == EndiannessType.BigEndian);
        }

        public byte[] ReadBytes(int length, EndiannessType endianness)
        {
            return order(stream.Read(length), endianness == EndiannessType.BigEndian);
        }

        /// <summary>
        /// As ReadBytes, but the position is left where it was: offset bytes are looked past.
        /// </summary>
        public byte[] PeekBytes(int length, int offset, bool backwards)
        {
            byte[] bytes = stream.Peek(offset + length);
            bytes = bytes.Length > offset ? bytes[offset..] : new byte[0];
            return order(bytes, backwards && Endianness == EndiannessType.BigEndian);
        }

        public byte[] PeekBytes(int length, EndiannessType endianness)
        {
            return order(stream.Peek(length), endianness == EndiannessType.BigEndian);
        }

        public void Close()
        {
            stream.Close();
        }
    }
}
