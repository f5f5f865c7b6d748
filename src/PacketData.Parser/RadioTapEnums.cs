/*
 * Names the radiotap present-word bits as a flags enum, one bit per field from bit 0 (TSFT) up to
 * bit 21 (VHT_MCS), so a present word can be tested or combined with bitwise operators.
 */
using System;

namespace PacketData.Parser
{
    public static class RadioTapEnums
    {
        /// <summary>
        /// With Flags, combined values print as names; TSFT | RATE | CHANNEL equals 13, and NONE
        /// means no field present.
        /// </summary>
        [Flags]
        public enum RadioTapFields : int
        {
            NONE                    = 0,
            TSFT                    = 1,
            FLAGS                   = 2,
            RATE                    = 4,
            CHANNEL                 = 8,
            FHSS                    = 16,
            DBM_ANTENNA_SIGNAL      = 32,
            DBM_ANTENNA_NOISE       = 64,
            LOCK_QUALITY            = 128,
            TX_ATTENUATION          = 256,
            DB_TX_ATTENUATION       = 512,
            DBM_TX_POWER            = 1024,
            ANTENNA                 = 2048,
            DB_ANTENNA_SIGNAL       = 4096,
            DB_ANTENNA_NOISE        = 8192,
            RX_FLAGS                = 16384,
            TX_FLAGS                = 32768,
            RTS_RETRIES             = 65536,
            DATA_RETRIES            = 131072,
            XCHANNEL                = 262144,
            HT_MCS                  = 524288,
            AMPDU_STATUS            = 1048576,
            VHT_MCS                 = 2097152,
        }
    }
}
