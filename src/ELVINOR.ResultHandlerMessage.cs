/*
 * Exposes one settable ResultHandlerMessage slot for callers to assign.
 */
namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    public ResultHandlerMessageDelegate ResultHandlerMessage { get; set; }

    #endregion
}
