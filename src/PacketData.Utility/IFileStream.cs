/*
 * Contract for a seekable byte stream with reads, peeks, progress and closing.
 */
namespace PacketData.Utility
{
    public interface IFileStream
    {
        double GetProgress { get;}
        long Seek(int length);
        byte[] Read(int length);
        byte[] Peek(int length);
        void Close();
    }
}
