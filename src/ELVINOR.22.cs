namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    public ResultHandlerHSMEncryptDelegate ResultHandlerHSMEncrypt { get; set; }

    #endregion
}
