namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// Receives only the result flag of the security-module authentication.
    /// </summary>
    public delegate void ResultHandlerHSMAuthenticateDelegate(ELVINOR elvinor, ResultFlag resultFlag);
    public ResultHandlerHSMAuthenticateDelegate ResultHandlerHSMAuthenticate { get; set; }

    #endregion
}
