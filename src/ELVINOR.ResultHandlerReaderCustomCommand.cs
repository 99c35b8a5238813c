/*
 * Exposes one settable ResultHandlerReaderCustomCommand slot for callers to assign.
 */
namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    public ResultHandlerReaderCustomCommandDelegate ResultHandlerReaderCustomCommand { get; set; }

    #endregion
}
