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
        // The diversify algorithm goes out as 4 bytes.
        var fields = new byte[4];
        InsertInt32(fields, (int)diversifyAlgorithm);
        return SendHSMData(HostCommCommand.HSM_SetAESKey, fields, key);
    }

    public ResultHandlerHSMSetAESKeyDelegate ResultHandlerHSMSetAESKey { get; set; }

    #endregion
}
