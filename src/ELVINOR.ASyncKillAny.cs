using System;
using System.Collections.Generic;

namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// This custom FedM command formats an air interface command to destroy the permanent singulation capacity of a 
    /// UHF RFID OBU. The OBU can be recommissioned after being killed if the recommissioning bit is not used when 
    /// killing. Note that if the OBU is permanently locked it will not accept this command.
    /// </summary>
    /// <param name="password">Reserved for FedM use.</param>
    /// <param name="recommissioningBits">Authentication required to allow the kill.</param>
    /// <returns>
    ///     <see cref="ReaderErrorCode.NoError"/>: No error.
    ///     <see cref="ReaderErrorCode.CommunicationError"/>: Communication error - Error communicating with the reader, connection lost
    /// </returns>
    public ReaderErrorCode ASyncKillAny(uint password, byte recommissioningBits)
    {
        // The whole frame is the command code, 4-byte password and the single recommissioning
        // byte, filling all 7 bytes with nothing to spare.
        var pos = 0;

        Span<byte> sendBuffer = stackalloc byte[7];

        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.ASyncKillAny);
        pos += InsertUInt32(sendBuffer[pos..], password);
        pos += InsertUInt8(sendBuffer[pos..], recommissioningBits);

        if (!_port.SendData(sendBuffer, pos))
        {
            return ReaderErrorCode.CommunicationError;
        }

        return ReaderErrorCode.NoError;
    }

    /// <summary>
    /// Sync and async handlers share the same shape as the other Any commands so callers can treat
    /// the kill result the same way.
    /// </summary>
    public delegate void ResultHandlerASyncKillAnySyncDelegate(ELVINOR elvinor, ResultFlag resultFlag, StartStopHeartbeatFlag startStopHeartbeatFlag);
    public ResultHandlerASyncKillAnySyncDelegate ResultHandlerASyncKillAnySync { get; set; }

    public delegate void ResultHandlerASyncKillAnyASyncDelegate(ELVINOR elvinor, ComingGoingFlag enComingGoingFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);
    public ResultHandlerASyncKillAnyASyncDelegate ResultHandlerASyncKillAnyASync { get; set; }

    #endregion
}
