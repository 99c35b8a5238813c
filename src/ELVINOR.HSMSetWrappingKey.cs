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
        return SendHSMData(HostCommCommand.HSM_SetWrappingKey, [(byte)wrappingAlgorithm], key);
    }

    /// <summary>
    /// Receives only the result flag after setting the wrapping key.
    /// </summary>
    public delegate void ResultHandlerHSMSetWrappingKeyDelegate(ELVINOR elvinor, ResultFlag resultFlag);
    public ResultHandlerHSMSetWrappingKeyDelegate ResultHandlerHSMSetWrappingKey { get; set; }

    #endregion
}
