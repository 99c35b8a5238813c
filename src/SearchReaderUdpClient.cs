/*
 * Owns a broadcast-enabled UDP socket for one local interface, broadcasts framed messages for its
 * SearchReader parent and listens for replies. The constructor binds the socket and starts a
 * background receive loop, which runs until Dispose cancels it. A datagram longer than 7 bytes is
 * checked for its start and end bytes and unstuffed through DiscoveryFrame. If its type byte marks
 * a search or factory-default response, it is parsed field by field and handed to the parent's
 * delegate, and search results are tagged with this interface's address. Outgoing messages use the
 * same framing in reverse.
 */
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
    
    /// <summary>
    /// The escape byte has the same value as FRAME_START1 and FRAME_END1; it is passed with
    /// DUMMY_BYTE to the DiscoveryFrame stuffing helpers in both directions.
    /// </summary>
    private const byte ESCAPE_BYTE = 0xAA;
    
    private const byte BROADCAST = 0x0A; // 10
    
    private const byte SEARCH_RESPONSE = 0x02;
    private const byte FACTORY_DEFAULT_RESPONSE = 0xFF;
    
    private readonly SearchReader _parent;
    private readonly int _port;
    /// <summary>
    /// Kept so that each found reader reports which local address received it.
    /// </summary>
    private readonly IPAddressInformation _ipAddress;
    private readonly UdpClient? _udpClient;
    private readonly CancellationTokenSource _cancellationTokenSource = new();

    public SearchReaderUdpClient(SearchReader parent, IPAddressInformation ipAddress, int port)
    {
        _parent = parent;
        _port = port;
        _ipAddress = ipAddress;
        
        try
        {
            _udpClient = new UdpClient
            {
                EnableBroadcast = true,
            };
            // ReuseAddress must be set before Bind; it lets several clients share the same port,
            // which on non-Windows hosts all bind to IPAddress.Any.
            _udpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            // On Windows the socket binds to this interface's own address; on other platforms it
            // binds to any address.
            _udpClient.Client.Bind(new IPEndPoint(RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? ipAddress.Address : IPAddress.Any, port));
            
            // Not awaited: the loop runs in the background and handles its own exceptions.
            _ = Receive();
        }
        catch (Exception ex)
        {
            // Nothing is rethrown, so if the error happens before Receive starts, this client
            // never listens.
            Debug.Print(ex.ToString());
        }
    }

    private async Task Receive()
    {
        // Dispose requests cancellation before closing the socket, so the loop exits on its next
        // check whichever exception ends the pending receive.
        while (!_cancellationTokenSource.IsCancellationRequested)
        {
            try
            {
                if (_udpClient != null)
                {
                    // Wait for the next datagram
                    var result = await _udpClient.ReceiveAsync(_cancellationTokenSource.Token).ConfigureAwait(false);
                    // The shortest accepted datagram is 8 bytes: two start bytes and two end
                    // bytes, leaving at least 4 framed bytes to unstuff.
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
                // Any other error is printed and the loop keeps going, so one bad datagram does
                // not stop listening.
                Debug.Print(ex.ToString());
            }
        }
    }

    /// <summary>
    /// Broadcasts the message on the client's port as a frame: start bytes, the stuffed body
    /// (BROADCAST and the message), end bytes.
    /// </summary>
    public void Send(ReadOnlySpan<byte> message)
    {
        // The start and end bytes are added unstuffed; only the body goes through AddStuffed.
        var frame = new List<byte> { FRAME_START1, FRAME_START2 };
        DiscoveryFrame.AddStuffed(frame, [BROADCAST], ESCAPE_BYTE, DUMMY_BYTE);
        DiscoveryFrame.AddStuffed(frame, message, ESCAPE_BYTE, DUMMY_BYTE);
        frame.Add(FRAME_END1);
        frame.Add(FRAME_END2);

        try
        {
            // Sent to the limited broadcast address on the same port. Errors are only printed, so
            // the parent's loop over clients continues to the next interface.
            _udpClient?.Send(frame.ToArray(), frame.Count, new IPEndPoint(IPAddress.Broadcast, _port));
        }
        catch (Exception ex)
        {
            Debug.Print(ex.ToString());
        }
    }

    /// <summary>
    /// Reads a search response or a factory default response and hands it to the parent's
    /// handler; any other frame is left alone.
    /// </summary>
    private void HandleFrame(byte[] frame)
    {
        // Datagrams whose first two or last two bytes are not the frame markers are ignored.
        if (frame[0] != FRAME_START1 || frame[1] != FRAME_START2 || frame[^2] != FRAME_END1 || frame[^1] != FRAME_END2)
            return;

        // Strips the two start and two end bytes; for example, a 10-byte datagram gives a 6-byte
        // slice at offset 2 to unstuff.
        ReadOnlySpan<byte> body = DiscoveryFrame.Unstuff(frame.AsSpan(2, frame.Length - 4), ESCAPE_BYTE, DUMMY_BYTE);
        // The first unstuffed byte is the response type. The rest is consumed field by field, with
        // each TakeBytes or TakeString call advancing body past what it read.
        byte type = body[0];
        body = body[1..];

        if (type == SEARCH_RESPONSE)
        {
            // After the type comes the MAC at 0–5, the DHCP flag at 6, the IPv4 address at 7–10,
            // the mask at 11–14 and the gateway at 15–18. Two 33-byte IPv6 blocks (prefix,
            // address, gateway) follow and end at 84, then come the network name and serial number
            // strings.
            var foundReader = new FoundReader
            {
                MACAddress = DiscoveryFrame.TakeBytes(ref body, 6),
                Interface = _ipAddress.Address.ToString(),
            };
            // DHCP is true only when the taken array is exactly the single byte 1.
            foundReader.IPv4.DHCP = DiscoveryFrame.TakeBytes(ref body, 1) is [1];
            foundReader.IPv4.IPAddress = DiscoveryFrame.TakeBytes(ref body, 4);
            foundReader.IPv4.SubnetMask = DiscoveryFrame.TakeBytes(ref body, 4);
            foundReader.IPv4.Gateway = DiscoveryFrame.TakeBytes(ref body, 4);
            foreach (var ipv6 in new[] { foundReader.IPv6_1, foundReader.IPv6_2 })
            {
                // The prefix length falls back to 0 when the taken array does not hold exactly one
                // byte.
                ipv6.SubnetPrefixLength = DiscoveryFrame.TakeBytes(ref body, 1) is [var prefixLength] ? prefixLength : (byte)0;
                ipv6.IPAddress = DiscoveryFrame.TakeBytes(ref body, 16);
                ipv6.Gateway = DiscoveryFrame.TakeBytes(ref body, 16);
            }
            foundReader.NetworkName = DiscoveryFrame.TakeString(ref body);
            foundReader.SerialNumber = DiscoveryFrame.TakeString(ref body);

            // Runs on the receive loop's continuation, which ConfigureAwait(false) leaves off the
            // caller's context.
            _parent.ResultHandlerFoundReader?.Invoke(foundReader);
        }
        else if (type == FACTORY_DEFAULT_RESPONSE && body.Length >= 7)
        {
            // The branch requires at least 7 bytes after the type: the error code, then six MAC
            // bytes, then a string from whatever remains.
            byte errorCode = body[0];
            body = body[1..];
            byte[] scrambledMAC = DiscoveryFrame.TakeBytes(ref body, 6);
            _parent.ResultHandlerSendFactoryDefaultBroadcast?.Invoke(errorCode, scrambledMAC, DiscoveryFrame.TakeString(ref body));
        }
    }

    public void Dispose()
    {
        // Cancel before disposing, so the receive loop sees the request on its next check and
        // stops instead of retrying on a closed socket.
        _cancellationTokenSource.Cancel();
        _udpClient?.Dispose();
    }
}
