/*
 * Exported through MEF as IWiresharkFiltersBuilder, it imports a packet collection container and
 * two filter view models, and fixes byte-offset constants and a 16-bit operand threshold.
 */
using System;
using System.ComponentModel.Composition;
using PacketModel.Interfaces;
using Filters.Interfaces;
using Filters.ViewModels;

namespace Filters.Services
{
    [Export(typeof(IWiresharkFiltersBuilder))]
    internal class WiresharkFiltersBuilder : IWiresharkFiltersBuilder
    {
        private const int firstHeaderByteIndex = 2;
        private const int ieHeaderOffset = 15;
        private const int idOffset = 4;

        /// <summary>
        /// 65536 is one more than 65535, the largest unsigned 16-bit value.
        /// </summary>
        private const int bigFilterOperandThreshold = 65536; // 2^16

        private static readonly DateTime unixEpoch;

        /// <summary>
        /// MEF fills these imported fields only after construction, so a constructor would still
        /// see them as null.
        /// </summary>
        [Import]
        private IPacketCollectionContainer _packetCollectionContainer;

        [Import]
        private SubframeFilterViewModel _subframeFilterViewModel;

        [Import]
        private PrimaryFiltersViewModel _primaryFiltersViewModel;
    }
}
