namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    public ResultHandlerHSMDecryptDelegate ResultHandlerHSMDecrypt { get; set; }

    #endregion
}
