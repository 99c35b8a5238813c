using System;

namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// This command is used to retrieve challenge from SAM
    /// <br/>Call ResultHandlerHSMGetChallenge before calling this command to handle its result.
    /// </summary>
    /// <returns>
    ///     <see cref="ReaderErrorCode.NoError"/>: No error.
    ///     <see cref="ReaderErrorCode.CommunicationError"/>: Communication error - Error communicating with the reader, connection lost
    /// </returns>
    public ReaderErrorCode HSMGetChallenge()
    {
        // Only the command code is sent; the challenge comes back through
        // ResultHandlerHSMGetChallenge.
        var sendBuffer = new byte[2];
        var pos = 0;

        pos += InsertCommand(sendBuffer.AsSpan(pos), HostCommCommand.HSM_GetChallenge);

        if (!_port.SendData(sendBuffer, pos))
        {
            return ReaderErrorCode.CommunicationError;
        }

        return ReaderErrorCode.NoError;
    }

    public ResultHandlerHSMGetChallengeDelegate ResultHandlerHSMGetChallenge { get; set; }

    #endregion
}
