namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    public ResultHandlerHSMSetAESKeyDelegate ResultHandlerHSMSetAESKey { get; set; }

    #endregion
}
