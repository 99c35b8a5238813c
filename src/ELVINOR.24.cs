namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    public ResultHandlerKBRPTInterProcCommDelegate ResultHandlerKBRPTInterProcComm { get; set; }

    #endregion
}
