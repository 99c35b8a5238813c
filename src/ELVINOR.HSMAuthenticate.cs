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
        return SendHSMData(HostCommCommand.HSM_Authenticate, [], response);
    }

    /// <summary>
    /// Receives only the result flag of the security-module authentication.
    /// </summary>
    public delegate void ResultHandlerHSMAuthenticateDelegate(ELVINOR elvinor, ResultFlag resultFlag);
    public ResultHandlerHSMAuthenticateDelegate ResultHandlerHSMAuthenticate { get; set; }

    /// <summary>
    /// The frame of the security-module commands that carry a block of data: the command code,
    /// the command's fixed fields, the data's length as 4 bytes and the data.
    /// </summary>
    private ReaderErrorCode SendHSMData(HostCommCommand hostCommCommand, byte[] fields, IEnumerable<byte> data)
    {
        ArgumentNullException.ThrowIfNull(data);
        var dataArray = data as byte[] ?? data.ToArray();
        var sendBuffer = new byte[2 + fields.Length + 4 + dataArray.Length];
        var pos = 0;

        pos += InsertCommand(sendBuffer.AsSpan(pos), hostCommCommand);
        pos += InsertUInt8s(sendBuffer.AsSpan(pos), fields, fields.Length, false, false);
        pos += InsertUInt8s(sendBuffer.AsSpan(pos), dataArray, dataArray.Length, false, true);

        if (!_port.SendData(sendBuffer, pos))
        {
            return ReaderErrorCode.CommunicationError;
        }

        return ReaderErrorCode.NoError;
    }

    #endregion
}
