/*
 * Contract for reading or peeking byte runs by position and direction or by endianness, with
 * progress reporting and closing.
 */
using PacketData.Model.Enum;

namespace PacketData.Utility
{
    public interface IByteReader
    {
        double GetProgress { get; }
        byte[] ReadBytes(int length, int startPosition, bool backwards);
        byte[] ReadBytes(int length, EndiannessType endianness);
        byte[] PeekBytes(int length, int offset, bool backwards);
        byte[] PeekBytes(int length, EndiannessType endianness);
        EndiannessType Endianness { get; set; }
        void Close();
    }
}
