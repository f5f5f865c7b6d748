namespace PacketData.Utility
{
    /// <summary>
    /// Little-endian byte to number conversions. An array shorter than the result is read as if
    /// its missing high bytes were zero; bytes beyond the result's width are ignored.
    /// </summary>
    public static class ByteConverters
    {
        private static ulong toUInt64(byte[] bytes, int width)
        {
            ulong value = 0;
            for (int i = System.Math.Min(bytes.Length, width) - 1; i >= 0; i--)
            {
                value = (value << 8) | bytes[i];
            }
            return value;
        }

        public static ushort bytesToUInt16(byte[] bytes)
        {
            return (ushort)toUInt64(bytes, 2);
        }

        public static uint bytesToUInt32(byte[] bytes)
        {
            return (uint)toUInt64(bytes, 4);
        }

        public static ulong bytesToUInt64(byte[] bytes)
        {
            return toUInt64(bytes, 8);
        }
    }
}
