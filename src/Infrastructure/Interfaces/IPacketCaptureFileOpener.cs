using System.Threading.Tasks;

namespace Infrastructure.Interfaces
{
    /// <summary>
    /// Opens a capture file into the program's model.
    /// </summary>
    public interface IPacketCaptureFileOpener
    {
        Task OpenCaptureFileAsync(string filePath);
    }
}
