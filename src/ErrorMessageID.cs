/*
 * Byte-backed message codes; System is imported for the Obsolete attributes, which make any use of
 * the KRAIOverCurrent members raise a compiler warning.
 */
using System;

namespace BraviLio
{
    public enum ErrorMessageID : byte
    {
        NoFreeChannel = 0,
        Antenna1 = 1,
        Antenna2 = 2,
        Antenna3 = 3,
        Antenna4 = 4,
        Antenna5 = 5,
        Antenna6 = 6,
        Antenna7 = 7,
        Antenna8 = 8,
        /// <summary>
        /// Codes jump from 8 to 17: bytes 9 to 16 have no name, and 17 to 24 map to
        /// KRAIOverCurrent1 to 8.
        /// </summary>
        [Obsolete("Removed in firmware version 3.4.0")]
        KRAIOverCurrent1 = 17,
        [Obsolete("Removed in firmware version 3.4.0")]
        KRAIOverCurrent2 = 18,
        [Obsolete("Removed in firmware version 3.4.0")]
        KRAIOverCurrent3 = 19,
        [Obsolete("Removed in firmware version 3.4.0")]
        KRAIOverCurrent4 = 20,
        [Obsolete("Removed in firmware version 3.4.0")]
        KRAIOverCurrent5 = 21,
        [Obsolete("Removed in firmware version 3.4.0")]
        KRAIOverCurrent6 = 22,
        [Obsolete("Removed in firmware version 3.4.0")]
        KRAIOverCurrent7 = 23,
        [Obsolete("Removed in firmware version 3.4.0")]
        KRAIOverCurrent8 = 24,
    }
}
