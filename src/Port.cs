/*
 * Transport contract for a reader connection: connect, disconnect, send, and a connected flag.
 * Received frames arrive through HandleFrame, and failures arrive through ConnectionError, which
 * carries the port that failed.
 */
namespace BraviLio;

internal abstract class Port
{
    /// <summary>
    /// In EthernetPort the span lies in a pooled buffer that is reused after the call returns.
    /// </summary>
    internal delegate void HandleFrameDelegate(ReadOnlySpan<byte> frame);

    internal delegate void ConnectionErrorDelegate(Port port);

    internal HandleFrameDelegate? HandleFrame;
    internal ConnectionErrorDelegate? ConnectionError;

    public abstract bool IsConnected { get; }

    public abstract bool SendData(ReadOnlySpan<byte> data, int dataLength);

    public abstract bool ConnectReader(CommunicationConfigData communicationConfigData);

    public abstract bool DisconnectReader();
}
