/*
 * MEF-exported holder of a captured packet count only it can set.
 */
using System.ComponentModel.Composition;

namespace CaptureModule.Services
{
    [Export]
    public class LivePacketCounter
    {
        private int _capturedPacketCount;

        public int ItsCapturedPacketCount { get; private set; }
    }
}
