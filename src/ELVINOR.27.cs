namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// Receives the result of a custom reader command with its message type and raw data.
    /// </summary>
    public delegate void ResultHandlerReaderCustomCommandDelegate(ELVINOR elvinor, ResultFlag resultFlag, ushort messageType, byte[] data);
    public ResultHandlerReaderCustomCommandDelegate ResultHandlerReaderCustomCommand { get; set; }

    #endregion
}
