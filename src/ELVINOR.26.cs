namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// Receives the raw bytes of an internal error report.
    /// </summary>
    public delegate void ResultHandlerInternalErrorDelegate(ELVINOR elvinor, byte[] data);
    public ResultHandlerInternalErrorDelegate ResultHandlerInternalError { get; set; }

    #endregion
}
