/*
 * Exposes one settable ResultHandlerInternalError slot for callers to assign.
 */
namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    public ResultHandlerInternalErrorDelegate ResultHandlerInternalError { get; set; }

    #endregion
}
