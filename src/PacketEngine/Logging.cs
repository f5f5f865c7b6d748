using System.Diagnostics;

namespace PacketEngine
{
    public enum LogType
    {
        Info
    }

    /// <summary>
    /// Writes the engine's log lines to the trace listeners.
    /// </summary>
    public static class Logging
    {
        public static void SimpleLog(LogType type, string message)
        {
            Trace.WriteLine(type + ": " + message, "PacketEngine");
        }
    }
}
