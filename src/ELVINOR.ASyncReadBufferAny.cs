using System;
using System.Collections.Generic;

namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// This custom FedM command formats an air interface command to retrieve data from the 128B Tag Buffer. The 
    /// background buffer must be filled by WriteAfterRead command previously. The normal mode will transmit the 
    /// command once. In 3W command processing mode, the OBU will transmit the command thrice. The OBU will use 
    /// the first value read for all three values.
    /// </summary>
    /// <param name="password">Reserved for FedM use.</param>
    /// <param name="wordPointer">Word address where the 12 bytes of broadcast message will be placed.</param>
    /// <param name="bitCount">Number of bits to read from the 128B Tag Buffer...</param>
    /// <returns>
    ///     <see cref="ReaderErrorCode.NoError"/>: No error.
    ///     <see cref="ReaderErrorCode.CommunicationError"/>: Communication error - Error communicating with the reader, connection lost
    /// </returns>
    public ReaderErrorCode ASyncReadBufferAny(uint password, ushort wordPointer, ushort bitCount)
    {
        var pos = 0;

        // Ten bytes: command code, 4-byte password, then the 2-byte word pointer and 2-byte bit
        // count.
        Span<byte> sendBuffer = stackalloc byte[7+3];

        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.ASyncReadBufferAny);
        pos += InsertUInt32(sendBuffer[pos..], password);
        pos += InsertUInt16(sendBuffer[pos..], wordPointer);
        pos += InsertUInt16(sendBuffer[pos..], bitCount);

        if (!_port.SendData(sendBuffer, pos))
        {
            return ReaderErrorCode.CommunicationError;
        }

        return ReaderErrorCode.NoError;
    }

    public delegate void ResultHandlerASyncReadBufferAnySyncDelegate(ELVINOR elvinor, ResultFlag resultFlag, StartStopHeartbeatFlag startStopHeartbeatFlag);
    public ResultHandlerASyncReadBufferAnySyncDelegate ResultHandlerASyncReadBufferAnySync { get; set; }

    public delegate void ResultHandlerASyncReadBufferAnyASyncDelegate(ELVINOR elvinor, ComingGoingFlag enComingGoingFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);
    public ResultHandlerASyncReadBufferAnyASyncDelegate ResultHandlerASyncReadBufferAnyASync { get; set; }

    #endregion
}
