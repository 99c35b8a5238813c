using System;

namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// This command instructs the SAM to return a block of pseudo random data of given length.
    /// <br/>Call ResultHandlerHSMGetRandomData before calling this command to handle its result.
    /// </summary>
    /// <param name="randomDataLength">See the above description. This command is also available as synchronous command.</param>
    /// <returns>
    ///     <see cref="ReaderErrorCode.NoError"/>: No error.
    ///     <see cref="ReaderErrorCode.CommunicationError"/>: Communication error - Error communicating with the reader, connection lost
    /// </returns>
    public ReaderErrorCode HSMGetRandomData(uint randomDataLength)
    {
        // Six bytes: the 2-byte command code plus the 4-byte requested length.
        var sendBuffer = new byte[2+4];
        var pos = 0;

        pos += InsertCommand(sendBuffer.AsSpan(pos), HostCommCommand.HSM_GetRandomData);
        pos += InsertUInt32(sendBuffer.AsSpan(pos), randomDataLength);

        if (!_port.SendData(sendBuffer, pos))
        {
            return ReaderErrorCode.CommunicationError;
        }

        return ReaderErrorCode.NoError;
    }

    public ResultHandlerHSMGetRandomDataDelegate ResultHandlerHSMGetRandomData { get; set; }

    #endregion
}
