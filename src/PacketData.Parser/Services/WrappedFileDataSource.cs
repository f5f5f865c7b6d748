using PacketData.Utility;

namespace PacketData.Parser.Services
{
    /// <summary>
    /// Opens the capture file that the user chose as a byte reader for the parser.
    /// </summary>
    public static class WrappedFileDataSource
    {
        public static IByteReader HandleUserSelectedFile(string path)
        {
            return new ByteReader(new FileDataStream(path));
        }
    }
}
