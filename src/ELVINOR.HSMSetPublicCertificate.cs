namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// This command stores a public certificate in the SAM.
    /// <br/>Call ResultHandlerHSMSetPublicCertificate before calling this command to handle its result.
    /// </summary>
    /// <param name="certificate">The certificate; its length goes before it as 4 bytes.</param>
    /// <returns>
    ///     <see cref="ReaderErrorCode.NoError"/>: No error.
    ///     <see cref="ReaderErrorCode.CommunicationError"/>: Communication error - Error communicating with the reader, connection lost
    /// </returns>
    public ReaderErrorCode HSMSetPublicCertificate(IEnumerable<byte> certificate)
    {
        return SendHSMData(HostCommCommand.HSM_SetPublicCertificate, [], certificate);
    }

    /// <summary>
    /// Receives only the result flag after setting the public certificate.
    /// </summary>
    public delegate void ResultHandlerHSMSetPublicCertificateDelegate(ELVINOR elvinor, ResultFlag resultFlag);
    public ResultHandlerHSMSetPublicCertificateDelegate ResultHandlerHSMSetPublicCertificate { get; set; }

    #endregion
}
