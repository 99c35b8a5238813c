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
        ArgumentNullException.ThrowIfNull(certificate);
        var certificateArray = certificate as byte[] ?? certificate.ToArray();
        var sendBuffer = new byte[2 + 4 + certificateArray.Length];
        var pos = 0;

        pos += InsertCommand(sendBuffer.AsSpan(pos), HostCommCommand.HSM_SetPublicCertificate);
        pos += InsertUInt8s(sendBuffer.AsSpan(pos), certificateArray, certificateArray.Length, false, true);

        if (!_port.SendData(sendBuffer, pos))
        {
            return ReaderErrorCode.CommunicationError;
        }

        return ReaderErrorCode.NoError;
    }

    /// <summary>
    /// Receives only the result flag after setting the public certificate.
    /// </summary>
    public delegate void ResultHandlerHSMSetPublicCertificateDelegate(ELVINOR elvinor, ResultFlag resultFlag);
    public ResultHandlerHSMSetPublicCertificateDelegate ResultHandlerHSMSetPublicCertificate { get; set; }

    #endregion
}
