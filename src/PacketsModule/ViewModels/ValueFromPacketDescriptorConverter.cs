/*
 * A one-way WPF value converter that reads one field of an IPacketDescriptor, chosen by an integer
 * fixed at construction and read as a PacketDescriptorValueEnum member. Convert returns that field
 * boxed, or a derived boolean for the retry and problem cases. It returns
 * DependencyProperty.UnsetValue when the input is not a descriptor or the member has no case, so
 * the binding treats the value as unavailable instead of receiving an exception.
 */
using System;
using System.Windows;
using System.Windows.Data;
using ParserLibInterface;
using PacketsModule.Views;

namespace PacketsModule.ViewModels
{
    [ValueConversion(typeof(IPacketDescriptor), typeof(float))]
    public class ValueFromPacketDescriptorConverter : IValueConverter
    {
        private const String ImagePathFormatString = "../Resources/Images/{0}";
        /// <summary>
        /// Cast to PacketDescriptorValueEnum on each call; an integer outside the enum's range
        /// reaches the default branch and yields UnsetValue.
        /// </summary>
        private readonly int valueIndex;

        /// <param name="valueIndex">The PacketDescriptorValueEnum value to read.</param>
        public ValueFromPacketDescriptorConverter(int valueIndex)
        {
            this.valueIndex = valueIndex;
        }

        /// <summary>
        /// Reads the value that valueIndex names from the descriptor. Values that the descriptor
        /// does not hold itself (names, vendors, colours, time deltas, directions) give no value.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var descriptor = value as IPacketDescriptor;
            // Null or any object that is not an IPacketDescriptor gives UnsetValue rather than an
            // exception.
            if (descriptor == null)
            {
                return DependencyProperty.UnsetValue;
            }
            switch ((PacketDescriptorValueEnum)valueIndex)
            {
                case PacketDescriptorValueEnum.RowNumber: return descriptor.ItsPacketCount;
                case PacketDescriptorValueEnum.TimeStamp: return descriptor.ItsTimeStamp;
                case PacketDescriptorValueEnum.AirTime: return descriptor.ItsAirTimeMs;
                case PacketDescriptorValueEnum.Client: return descriptor.ItsClientMacAddress;
                case PacketDescriptorValueEnum.Bssid: return descriptor.ItsBssidMacAddress;
                case PacketDescriptorValueEnum.ReceiverAddress: return descriptor.ItsReceiverMacAddress;
                case PacketDescriptorValueEnum.TransmitterAddress: return descriptor.ItsTransmitterMacAddress;
                case PacketDescriptorValueEnum.SourceAddress: return descriptor.ItsSourceMacAddress;
                case PacketDescriptorValueEnum.DestinationAddress: return descriptor.ItsDestinationMacAddress;
                case PacketDescriptorValueEnum.Rssi: return descriptor.ItsRssi;
                case PacketDescriptorValueEnum.Retry: return descriptor.ItsRetryFlag;
                // Returns the negation, so a true retry flag gives false and a false one gives
                // true.
                case PacketDescriptorValueEnum.RetryInverted: return !descriptor.ItsRetryFlag;
                case PacketDescriptorValueEnum.SubframeType: return descriptor.ItsFrameSubtype;
                case PacketDescriptorValueEnum.DataRate: return descriptor.ItsDataRate;
                case PacketDescriptorValueEnum.Channel: return descriptor.ItsChannel;
                case PacketDescriptorValueEnum.PacketLength: return descriptor.ItsByteCount;
                // A flags value above zero, e.g. 4, gives true here and false for InvalidInverted;
                // zero gives false here and true there.
                case PacketDescriptorValueEnum.Invalid: return descriptor.ItsProblemFlags > 0;
                case PacketDescriptorValueEnum.InvalidInverted: return descriptor.ItsProblemFlags == 0;
                case PacketDescriptorValueEnum.Duration: return descriptor.ItsDuration;
                case PacketDescriptorValueEnum.FrameType: return descriptor.ItsFrameType;
                // Ssid also lands here, along with the members the summary lists and any integer
                // that matches no case.
                default: return DependencyProperty.UnsetValue;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only reading from the descriptor is supported; write-back throws.
            throw new NotSupportedException();
        }
    }
}
