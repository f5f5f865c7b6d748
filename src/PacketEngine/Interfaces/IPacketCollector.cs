/*
 * Declares asynchronous collection from a capture file path into a database path, and the database
 * argument is optional and defaults to null.
 */
using System.Threading.Tasks;

namespace PacketEngine.Interfaces
{
    public interface IPacketCollector
    {
        Task CollectFromFileAsync(string capturefilePath, string databasePath, IDatabase database = null);
    }
}
