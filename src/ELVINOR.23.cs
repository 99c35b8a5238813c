namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// This command has the SAM decrypt data with its AES key in the given mode.
    /// <br/>Call ResultHandlerHSMDecrypt before calling this command to handle its result.
    /// </summary>
    /// <param name="aesMode">The AES mode.</param>
    /// <param name="ciphertext">The data to decrypt; its length goes before it as 4 bytes.</param>
    /// <returns>
    ///     <see cref="ReaderErrorCode.NoError"/>: No error.
    ///     <see cref="ReaderErrorCode.CommunicationError"/>: Communication error - Error communicating with the reader, connection lost
    /// </returns>
    public ReaderErrorCode HSMDecrypt(AESMode aesMode, IEnumerable<byte> ciphertext)
    {
        ArgumentNullException.ThrowIfNull(ciphertext);
        var ciphertextArray = ciphertext as byte[] ?? ciphertext.ToArray();
        var sendBuffer = new byte[2 + 1 + 4 + ciphertextArray.Length];
        var pos = 0;

        pos += InsertCommand(sendBuffer.AsSpan(pos), HostCommCommand.HSM_Decrypt);
        pos += InsertUInt8(sendBuffer.AsSpan(pos), (byte)aesMode);
        pos += InsertUInt8s(sendBuffer.AsSpan(pos), ciphertextArray, ciphertextArray.Length, false, true);

        if (!_port.SendData(sendBuffer, pos))
        {
            return ReaderErrorCode.CommunicationError;
        }

        return ReaderErrorCode.NoError;
    }

    public ResultHandlerHSMDecryptDelegate ResultHandlerHSMDecrypt { get; set; }

    #endregion
}
