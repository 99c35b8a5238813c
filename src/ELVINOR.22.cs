namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// This command has the SAM encrypt data with its AES key in the given mode.
    /// <br/>Call ResultHandlerHSMEncrypt before calling this command to handle its result.
    /// </summary>
    /// <param name="aesMode">The AES mode.</param>
    /// <param name="plaintext">The data to encrypt; its length goes before it as 4 bytes.</param>
    /// <returns>
    ///     <see cref="ReaderErrorCode.NoError"/>: No error.
    ///     <see cref="ReaderErrorCode.CommunicationError"/>: Communication error - Error communicating with the reader, connection lost
    /// </returns>
    public ReaderErrorCode HSMEncrypt(AESMode aesMode, IEnumerable<byte> plaintext)
    {
        ArgumentNullException.ThrowIfNull(plaintext);
        var plaintextArray = plaintext as byte[] ?? plaintext.ToArray();
        var sendBuffer = new byte[2 + 1 + 4 + plaintextArray.Length];
        var pos = 0;

        pos += InsertCommand(sendBuffer.AsSpan(pos), HostCommCommand.HSM_Encrypt);
        pos += InsertUInt8(sendBuffer.AsSpan(pos), (byte)aesMode);
        pos += InsertUInt8s(sendBuffer.AsSpan(pos), plaintextArray, plaintextArray.Length, false, true);

        if (!_port.SendData(sendBuffer, pos))
        {
            return ReaderErrorCode.CommunicationError;
        }

        return ReaderErrorCode.NoError;
    }

    public ResultHandlerHSMEncryptDelegate ResultHandlerHSMEncrypt { get; set; }

    #endregion
}
