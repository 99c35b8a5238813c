namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// This command stores the AES key with which the SAM encrypts and decrypts, wrapped as the
    /// wrapping key set before says, and the algorithm with which it diversifies it.
    /// <br/>Call ResultHandlerHSMSetAESKey before calling this command to handle its result.
    /// </summary>
    /// <param name="diversifyAlgorithm">How the key is diversified; sent as 4 bytes.</param>
    /// <param name="key">The AES key; its length goes before it as 4 bytes.</param>
    /// <returns>
    ///     <see cref="ReaderErrorCode.NoError"/>: No error.
    ///     <see cref="ReaderErrorCode.CommunicationError"/>: Communication error - Error communicating with the reader, connection lost
    /// </returns>
    public ReaderErrorCode HSMSetAESKey(HSMDiversifyAlgorithm diversifyAlgorithm, IEnumerable<byte> key)
    {
        ArgumentNullException.ThrowIfNull(key);
        var keyArray = key as byte[] ?? key.ToArray();
        var sendBuffer = new byte[2 + 4 + 4 + keyArray.Length];
        var pos = 0;

        pos += InsertCommand(sendBuffer.AsSpan(pos), HostCommCommand.HSM_SetAESKey);
        pos += InsertInt32(sendBuffer.AsSpan(pos), (int)diversifyAlgorithm);
        pos += InsertUInt8s(sendBuffer.AsSpan(pos), keyArray, keyArray.Length, false, true);

        if (!_port.SendData(sendBuffer, pos))
        {
            return ReaderErrorCode.CommunicationError;
        }

        return ReaderErrorCode.NoError;
    }

    public ResultHandlerHSMSetAESKeyDelegate ResultHandlerHSMSetAESKey { get; set; }

    #endregion
}
