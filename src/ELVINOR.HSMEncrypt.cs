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
        return SendHSMData(HostCommCommand.HSM_Encrypt, [(byte)aesMode], plaintext);
    }

    public ResultHandlerHSMEncryptDelegate ResultHandlerHSMEncrypt { get; set; }

    #endregion
}
