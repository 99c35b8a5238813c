namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// Receives only the result flag after setting the wrapping key.
    /// </summary>
    public delegate void ResultHandlerHSMSetWrappingKeyDelegate(ELVINOR elvinor, ResultFlag resultFlag);
    public ResultHandlerHSMSetWrappingKeyDelegate ResultHandlerHSMSetWrappingKey { get; set; }

    #endregion
}
