using System;

namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// This command requests the current tag sending rate of the interrogator.
    /// <br/>Call ResultHandlerASyncGetTagRate before calling this command to handle its result.
    /// </summary>
    /// <returns>
    ///     <see cref="ReaderErrorCode.NoError"/>: No error.
    ///     <see cref="ReaderErrorCode.CommunicationError"/>: Communication error - Error communicating with the reader, connection lost
    /// </returns>
    public ReaderErrorCode ASyncGetTagRate()
    {
        // A 2-byte heap buffer holds only the command code; the rate itself arrives through
        // ResultHandlerASyncGetTagRate.
        var sendBuffer = new byte[2];
        var pos = 0;

        pos += InsertCommand(sendBuffer.AsSpan(pos), HostCommCommand.ASyncGetTagRate);

        if (!_port.SendData(sendBuffer, pos))
        {
            return ReaderErrorCode.CommunicationError;
        }

        return ReaderErrorCode.NoError;
    }

    /// <summary>
    /// Receives the result flag and the reader's tag rate as an unsigned 16-bit value.
    /// </summary>
    public delegate void ResultHandlerASyncGetTagRateDelegate(ELVINOR elvinor, ResultFlag resultFlag, ushort tagRate);
    public ResultHandlerASyncGetTagRateDelegate ResultHandlerASyncGetTagRate { get; set; }

    #endregion
}
