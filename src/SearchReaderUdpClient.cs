using System.Buffers.Binary;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using BraviLio.Helpers;

namespace BraviLio;

internal partial class SearchReaderUdpClient : IDisposable
{
    private const byte FRAME_START1 = 0xAA;
    private const byte FRAME_START2 = 0xBB;
    private const byte FRAME_END1 = 0xAA;
    private const byte FRAME_END2 = 0xCC;
    private const byte DUMMY_BYTE = 0x00;
    
    private const byte AA = 0xAA;
    
    private const byte BROADCAST = 0x0A; // 10
    
    private const byte SEARCH_RESPONSE = 0x02;
    private const byte FACTORY_DEFAULT_RESPONSE = 0xFF;
    
    private readonly SearchReader _parent;
    private readonly int _port;
    private readonly UdpClient? _udpClient;
    private readonly CancellationTokenSource _cancellationTokenSource = new();

    /// <summary>
    /// Errors during socket setup are only printed, leaving the client unable to send or receive.
    /// </summary>
    public SearchReaderUdpClient(SearchReader parent, IPAddressInformation ipAddress, int port)
    {
        _parent = parent;
        _port = port;
        
        try
        {
            _udpClient = new UdpClient
            {
                EnableBroadcast = true,
            };
            // ReuseAddress lets several clients, one per interface, bind the same port.
            _udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            // On Windows the socket binds to the interface address so broadcasts leave through
            // that interface; elsewhere it binds to any address.
            _udpClient.Client.Bind(new IPEndPoint(RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? ipAddress.Address : IPAddress.Any, port));
            
            // The receive loop runs in the background and is not awaited; it stops once the token
            // is cancelled.
            _ = Receive();
        }
        catch (Exception ex)
        {
            Debug.Print(ex.ToString());
        }
    }

    private async Task Receive()
    {
        while (!_cancellationTokenSource.IsCancellationRequested)
        {
            try
            {
                if (_udpClient != null)
                {
                    // Wait for the next datagram
                    var result = await _udpClient.ReceiveAsync(_cancellationTokenSource.Token).ConfigureAwait(false);
                    // Datagrams of 7 bytes or fewer are dropped without parsing.
                    if (result.Buffer.Length > 7)
                    {
                        HandleFrame(result.Buffer);
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Debug.Print(ex.ToString());
            }
        }
    }

    public void Dispose()
    {
        // Cancel first so the loop exits instead of retrying on the disposed socket.
        _cancellationTokenSource.Cancel();
        _udpClient?.Dispose();
    }
}
