namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// Receives only the result flag after setting the public certificate.
    /// </summary>
    public delegate void ResultHandlerHSMSetPublicCertificateDelegate(ELVINOR elvinor, ResultFlag resultFlag);
    public ResultHandlerHSMSetPublicCertificateDelegate ResultHandlerHSMSetPublicCertificate { get; set; }

    #endregion
}
