namespace BraviLio;

using System;
using System.Collections.Generic;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// This custom command formats an air interface command to render an OBU as untraceable. Prior to rendering an OBU untraceable, the
    /// user must know the nuances of their tags, because rendering them untraceable means that they are rendering them permanently untraceable.
    /// Untraceable means that they won’t respond to a read command of any type from that point forward.
    /// </summary>
    /// <param name="password">Reserved for FedM use.</param>
    /// <param name="newEPCLength">New EPC length (Up to 31).</param>
    /// <returns>
    ///     <see cref="ReaderErrorCode.NoError"/>: No error.
    ///     <see cref="ReaderErrorCode.CommunicationError"/>: Communication error - Error communicating with the reader, connection lost
    /// </returns>
    public ReaderErrorCode ASyncUntraceableAny(uint password, UntraceableU untraceableU, UntraceableEPC untraceableEPC, byte newEPCLength, UntraceableTID untraceableTID, UntraceableUser untraceableUser, UntraceableRange untraceableRange)
    {
        // The EPC length shares one byte with the EPC option, so only 5 bits (0 to 31) are
        // available; larger values are rejected rather than silently truncated.
        ArgumentOutOfRangeException.ThrowIfGreaterThan(newEPCLength, 31);

        var pos = 0;

        // Eleven bytes: command code, 4-byte password and five option bytes.
        Span<byte> sendBuffer = stackalloc byte[7+4];

        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.ASyncUntraceableAny);
        pos += InsertUInt32(sendBuffer[pos..], password);
        pos += InsertUInt8(sendBuffer[pos..], (byte)untraceableU);
        // The EPC option goes in the top bits and the length in the low 5 bits; for example option
        // 1 with length 6 gives 0x20 | 0x06 = 0x26.
        pos += InsertUInt8(sendBuffer[pos..], (byte)(((byte)untraceableEPC << 5)|(newEPCLength&0x1f)));
        pos += InsertUInt8(sendBuffer[pos..], (byte)untraceableTID);
        pos += InsertUInt8(sendBuffer[pos..], (byte)untraceableUser);
        pos += InsertUInt8(sendBuffer[pos..], (byte)untraceableRange);

        if (!_port.SendData(sendBuffer, pos))
        {
            return ReaderErrorCode.CommunicationError;
        }

        return ReaderErrorCode.NoError;
    }

    public delegate void ResultHandlerASyncUntraceableAnySyncDelegate(ELVINOR elvinor, ResultFlag resultFlag, StartStopHeartbeatFlag startStopHeartbeatFlag);
    public ResultHandlerASyncUntraceableAnySyncDelegate ResultHandlerASyncUntraceableAnySync { get; set; }

    public delegate void ResultHandlerASyncUntraceableAnyASyncDelegate(ELVINOR elvinor, ComingGoingFlag enComingGoingFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);
    public ResultHandlerASyncUntraceableAnyASyncDelegate ResultHandlerASyncUntraceableAnyASync { get; set; }

    #endregion
}
