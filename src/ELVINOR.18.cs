namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// This command finishes the mutual authentication: it hands the SAM the response to the challenge
    /// that HSMGetChallenge returned.
    /// <br/>Call ResultHandlerHSMAuthenticate before calling this command to handle its result.
    /// </summary>
    /// <param name="response">The response to the challenge; its length goes before it as 4 bytes.</param>
    /// <returns>
    ///     <see cref="ReaderErrorCode.NoError"/>: No error.
    ///     <see cref="ReaderErrorCode.CommunicationError"/>: Communication error - Error communicating with the reader, connection lost
    /// </returns>
    public ReaderErrorCode HSMAuthenticate(IEnumerable<byte> response)
    {
        ArgumentNullException.ThrowIfNull(response);
        var responseArray = response as byte[] ?? response.ToArray();
        var sendBuffer = new byte[2 + 4 + responseArray.Length];
        var pos = 0;

        pos += InsertCommand(sendBuffer.AsSpan(pos), HostCommCommand.HSM_Authenticate);
        pos += InsertUInt8s(sendBuffer.AsSpan(pos), responseArray, responseArray.Length, false, true);

        if (!_port.SendData(sendBuffer, pos))
        {
            return ReaderErrorCode.CommunicationError;
        }

        return ReaderErrorCode.NoError;
    }

    /// <summary>
    /// Receives only the result flag of the security-module authentication.
    /// </summary>
    public delegate void ResultHandlerHSMAuthenticateDelegate(ELVINOR elvinor, ResultFlag resultFlag);
    public ResultHandlerHSMAuthenticateDelegate ResultHandlerHSMAuthenticate { get; set; }

    #endregion
}
