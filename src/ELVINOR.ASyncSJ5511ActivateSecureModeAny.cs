using System;
using System.Collections.Generic;

namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// This custom command formats an air interface command to activate secure mode in a specific OBU.
    /// </summary>
    /// <param name="password">Reserved for FedM use.</param>
    /// <param name="rfu">RFU Always 0</param>
    /// <returns>
    ///     <see cref="ReaderErrorCode.NoError"/>: No error.
    ///     <see cref="ReaderErrorCode.CommunicationError"/>: Communication error - Error communicating with the reader, connection lost
    /// </returns>
    public ReaderErrorCode ASyncSJ5511ActivateSecureModeAny(uint password, byte rfu)
    {
        var pos = 0;

        // Seven bytes exactly: command code, password and the rfu byte.
        Span<byte> sendBuffer = stackalloc byte[7];

        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.ASyncSJ5511ActivateSecureModeAny);
        pos += InsertUInt32(sendBuffer[pos..], password);
        pos += InsertUInt8(sendBuffer[pos..], rfu);

        if (!_port.SendData(sendBuffer, pos))
        {
            return ReaderErrorCode.CommunicationError;
        }

        return ReaderErrorCode.NoError;
    }

    public delegate void ResultHandlerASyncSJ5511ActivateSecureModeAnySyncDelegate(ELVINOR elvinor, ResultFlag resultFlag, StartStopHeartbeatFlag startStopHeartbeatFlag);
    public ResultHandlerASyncSJ5511ActivateSecureModeAnySyncDelegate ResultHandlerASyncSJ5511ActivateSecureModeAnySync { get; set; }

    public ResultHandlerASyncSJ5511ActivateSecureModeAnyASyncDelegate ResultHandlerASyncSJ5511ActivateSecureModeAnyASync { get; set; }

    #endregion
}
