namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// This command stores the key with which the SAM unwraps the AES keys set after it, and the
    /// algorithm it unwraps them with.
    /// <br/>Call ResultHandlerHSMSetWrappingKey before calling this command to handle its result.
    /// </summary>
    /// <param name="wrappingAlgorithm">How the AES keys set later are wrapped.</param>
    /// <param name="key">The wrapping key; its length goes before it as 4 bytes.</param>
    /// <returns>
    ///     <see cref="ReaderErrorCode.NoError"/>: No error.
    ///     <see cref="ReaderErrorCode.CommunicationError"/>: Communication error - Error communicating with the reader, connection lost
    /// </returns>
    public ReaderErrorCode HSMSetWrappingKey(HSMWrappingAlgorithm wrappingAlgorithm, IEnumerable<byte> key)
    {
        ArgumentNullException.ThrowIfNull(key);
        var keyArray = key as byte[] ?? key.ToArray();
        var sendBuffer = new byte[2 + 1 + 4 + keyArray.Length];
        var pos = 0;

        pos += InsertCommand(sendBuffer.AsSpan(pos), HostCommCommand.HSM_SetWrappingKey);
        pos += InsertUInt8(sendBuffer.AsSpan(pos), (byte)wrappingAlgorithm);
        pos += InsertUInt8s(sendBuffer.AsSpan(pos), keyArray, keyArray.Length, false, true);

        if (!_port.SendData(sendBuffer, pos))
        {
            return ReaderErrorCode.CommunicationError;
        }

        return ReaderErrorCode.NoError;
    }

    /// <summary>
    /// Receives only the result flag after setting the wrapping key.
    /// </summary>
    public delegate void ResultHandlerHSMSetWrappingKeyDelegate(ELVINOR elvinor, ResultFlag resultFlag);
    public ResultHandlerHSMSetWrappingKeyDelegate ResultHandlerHSMSetWrappingKey { get; set; }

    #endregion
}
