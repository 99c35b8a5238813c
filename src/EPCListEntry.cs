/*
 * Bundles one list entry's fields in a mutable struct; Data and MultiReadDataResult are
 * IEnumerable, so their length is not fixed.
 */
using System.Collections.Generic;

namespace BraviLio
{
    public struct EPCListEntry
    {
        public byte Port;
        public byte RSSI;
        /// <summary>
        /// 32-bit, while TimestampUTCMilliseconds holds 64 bits.
        /// </summary>
        public uint Timestamp;
        public ushort PC;
        public ushort XPC1;
        public ushort XPC2;
        public EPC EPC;
        public TagErrorCode TagErrorCode;
        public ushort ReadCount;
        public IEnumerable<ushort> Data;
        public uint Frequency;
        public ushort TagPhase;
        public Gen2V2Message Gen2V2Message;
        /// <summary>
        /// Signed 16-bit, unlike the byte RSSI field, so it can hold negative values.
        /// </summary>
        public short RSSIdBmValue;
        public SJ5511Data SJ5511Data;
        public IEnumerable<MultiReadDataResult> MultiReadDataResult;
        public ulong TimestampUTCMilliseconds;
        public ushort TagHandle;
        public byte MoreWords;
    }
}
