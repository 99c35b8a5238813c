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
        return SendHSMData(HostCommCommand.HSM_Decrypt, [(byte)aesMode], ciphertext);
    }

    public ResultHandlerHSMDecryptDelegate ResultHandlerHSMDecrypt { get; set; }

    #endregion
}
