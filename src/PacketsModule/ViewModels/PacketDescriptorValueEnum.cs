/*
 * Names the packet values that a converter can be asked for by integer index;
 * ValueFromPacketDescriptorConverter casts that index to this enum.
 */
namespace PacketsModule.ViewModels
{
    public enum PacketDescriptorValueEnum
    {
        /// <summary>
        /// Later members take consecutive values from zero, e.g. Ssid is 4, so inserting or
        /// reordering members changes the number of every member after it.
        /// </summary>
        RowNumber = 0,
        TimeDelta,
        TimeStamp,
        AirTime,
        Ssid,
        Client,
        Bssid,
        ReceiverAddress,
        ReceiverFriendlyName,
        TransmitterAddress,
        TransmitterFriendlyName,
        SourceAddress,
        DestinationAddress,
        Rssi,
        Retry,
        RetryInverted,
        SubframeType,
        DataRate,
        Channel,
        PacketLength,
        BssidVendor,
        ClientVendor,
        Invalid,
        InvalidInverted,
        DataRateColor,
        SubframeTypeColor,
        PacketDirection,
        Duration,
        FrameType

    }
}
