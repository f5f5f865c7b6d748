/*
 * Extends Packet with two settable integer channel-neighbour indexes; ToPacket creates these
 * without setting them, so both stay 0.
 */
namespace PacketEngine
{
    public class OutPacket : Packet
    {
        private int itsNextOnChannelIndex;
        private int itsPrevOnChannelIndex;

        public int ItsNextOnChannelIndex { get => this.itsNextOnChannelIndex; set => this.itsNextOnChannelIndex = value; }
        public int ItsPrevOnChannelIndex { get => this.itsPrevOnChannelIndex; set => this.itsPrevOnChannelIndex = value; }
    }
}
