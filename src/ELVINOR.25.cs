namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// Receives a message with its type, error code and raw data.
    /// </summary>
    public delegate void ResultHandlerMessageDelegate(ELVINOR elvinor, ushort messageType, ushort errorCode, byte[] data);
    public ResultHandlerMessageDelegate ResultHandlerMessage { get; set; }

    #endregion
}
