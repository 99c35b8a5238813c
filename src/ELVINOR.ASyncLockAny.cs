using System;
using System.Collections.Generic;

namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// This command forms an air interface command to lock or unlock reserved bits within the OBU's memory.
    /// </summary>
    /// <param name="password">Reserved for FedM use.</param>
    /// <param name="payload">Password (if passwords are enabled), Custom payload, or unused.</param>
    /// <returns>
    ///     <see cref="ReaderErrorCode.NoError"/>: No error.
    ///     <see cref="ReaderErrorCode.CommunicationError"/>: Communication error - Error communicating with the reader, connection lost
    /// </returns>
    public ReaderErrorCode ASyncLockAny(uint password, uint payload)
    {
        var pos = 0;

        // Buffer is 7 bytes for the command code, password and one byte, plus 2, so 9 bytes; the
        // payload is written with only 3 of its 4 bytes.
        Span<byte> sendBuffer = stackalloc byte[7+2];

        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.ASyncLockAny);
        pos += InsertUInt32(sendBuffer[pos..], password);
        // Passing 3 limits the payload to its 3-byte wire field; changing it would also need a
        // larger buffer.
        pos += InsertUInt32(sendBuffer[pos..], payload, 3);

        if (!_port.SendData(sendBuffer, pos))
        {
            return ReaderErrorCode.CommunicationError;
        }

        return ReaderErrorCode.NoError;
    }

    public delegate void ResultHandlerASyncLockAnySyncDelegate(ELVINOR elvinor, ResultFlag resultFlag, StartStopHeartbeatFlag startStopHeartbeatFlag);
    public ResultHandlerASyncLockAnySyncDelegate ResultHandlerASyncLockAnySync { get; set; }

    public delegate void ResultHandlerASyncLockAnyASyncDelegate(ELVINOR elvinor, ComingGoingFlag enComingGoingFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);
    public ResultHandlerASyncLockAnyASyncDelegate ResultHandlerASyncLockAnyASync { get; set; }

    #endregion
}
