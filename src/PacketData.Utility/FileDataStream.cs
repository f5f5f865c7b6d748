/*
 * Reads a capture file from disk and clamps every read and forward seek to the bytes that are
 * left, so a short file yields shorter arrays instead of an error. Peeking reads and then puts the
 * position back.
 */
using System;
using System.IO;

namespace PacketData.Utility
{
    /// <summary>
    /// IFileStream over a file on disk. Reads past the end return what is left.
    /// </summary>
    public class FileDataStream : IFileStream
    {
        private readonly FileStream stream;

        public FileDataStream(string path)
        {
            stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        public double GetProgress
        {
            // An empty file counts as fully read, which avoids dividing by zero; 250 of 1000 bytes
            // gives 0.25.
            get { return stream.Length == 0 ? 1.0 : (double)stream.Position / stream.Length; }
        }

        public long Seek(int length)
        {
            return stream.Seek(Math.Min(length, stream.Length - stream.Position), SeekOrigin.Current);
        }

        public byte[] Read(int length)
        {
            var buffer = new byte[Math.Max(0, Math.Min(length, stream.Length - stream.Position))];
            stream.ReadExactly(buffer, 0, buffer.Length);
            return buffer;
        }

        public byte[] Peek(int length)
        {
            long position = stream.Position;
            byte[] bytes = Read(length);
            stream.Position = position;
            return bytes;
        }

        public void Close()
        {
            stream.Close();
        }
    }
}
