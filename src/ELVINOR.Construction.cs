namespace BraviLio;

public partial class ELVINOR
{
    /// <summary>
    /// The searcher shared by the static broadcast methods, created on first use; guarded by
    /// _searchReaderLock.
    /// </summary>
    private static SearchReader? _searchReaderIP;

    /// <summary>
    /// Creates the reader's Ethernet port and hands its frames and connection errors to this
    /// instance.
    /// </summary>
    public ELVINOR()
    {
        _port = new EthernetPort();
        _port.HandleFrame = HandleFrame;
        _port.ConnectionError = ConnectionError;
    }

    public void Dispose()
    {
        _port.DisconnectReader();
        GC.SuppressFinalize(this);
    }
}
