/*
 * Bit flags in one byte, combined with |.
 */
using System;

namespace BraviLio
{
    [Flags]
    public enum ExtendedResultFlagMask : byte
    {
        None = 0,
        Antenna = 0x01,
        RSSI = 0x02,
        Timestamp = 0x04,
        ProtocolControl = 0x08,
        FrequencyTagPhase = 0x10,
        RSSI_DBM = 0x20,
        Timestamp_MS = 0x40,
        /// <summary>
        /// 0x7F is the OR of the seven flags 0x01 through 0x40.
        /// </summary>
        All = 0x7F,
    }
}
