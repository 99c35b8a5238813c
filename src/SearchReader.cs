/*
 * Sends search, beep, blink and factory-default requests as UDP broadcasts from each active
 * network interface that has an IPv4 address. The constructor opens one SearchReaderUdpClient per
 * interface that is up and has an IPv4 unicast address. Each send method builds a short message on
 * the stack and passes it to every client, which frames and broadcasts it. Replies come back
 * through the clients' receive loops, which call the two public handler delegates, so those should
 * be assigned before sending. Dispose closes all clients and stops their loops.
 */
using System.Buffers.Binary;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace BraviLio;

internal class SearchReader
{
    private const byte SEARCH_REQUEST = 0x01;
    private const byte BEEP_REQUEST = 0xEE;
    private const byte BLINK_REQUEST = 0xEF;
    private const byte FACTORY_DEFAULT_REQUEST = 0xFE;
    private const int PORT = 4007;
    
    /// <summary>
    /// Holds one client per usable interface. It is empty if interface enumeration failed, and then
    /// every send method does nothing.
    /// </summary>
    private readonly List<SearchReaderUdpClient> _searchReaderUdpClients;
    
    /// <summary>
    /// Invoked from a client's receive loop for each parsed search response. While it is null,
    /// those replies are dropped.
    /// </summary>
    public ELVINOR.ResultHandlerFoundReaderDelegate? ResultHandlerFoundReader;
    /// <summary>
    /// Invoked the same way for factory-default replies, with the error code, the six MAC bytes and
    /// a trailing string.
    /// </summary>
    public ELVINOR.ResultHandlerSendFactoryDefaultBroadcastDelegate? ResultHandlerSendFactoryDefaultBroadcast;

    public SearchReader()
    {
        _searchReaderUdpClients = new();
        
        // If enumerating the interfaces throws, the reader is left with no clients instead of
        // failing construction.
        try
        {
            foreach (var networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (networkInterface.OperationalStatus == OperationalStatus.Up)
                {
                    // A failure on one interface, whether reading its properties or opening its
                    // socket, skips that interface and the loop moves on to the next.
                    try
                    {
                        // Only the first IPv4 unicast address is used, and interfaces with only
                        // IPv6 addresses get no client.
                        var ipAddress = networkInterface.GetIPProperties().UnicastAddresses
                            .FirstOrDefault(c => c.Address.AddressFamily == AddressFamily.InterNetwork);
                        if (ipAddress != null)
                        {
                            var searchReaderUdpClient = new SearchReaderUdpClient(this, ipAddress, PORT);
                            _searchReaderUdpClients.Add(searchReaderUdpClient);
                        }
                    }
                    catch (Exception)
                    {
                        // ignore
                    }
                }
            }
        }
        catch (Exception)
        {
            // ignore
        }
    }

    /// <summary>
    /// Disposing each client cancels its receive loop and closes its socket.
    /// </summary>
    public void Dispose()
    {
        foreach (var searchReaderUdpClient in _searchReaderUdpClients)
        {
            searchReaderUdpClient.Dispose();
        }
    }
    
    public void SendBroadcast()
    {
        // The search message is the single request byte; each client adds the framing.
        Span<byte> message = stackalloc byte[]
        {
            SEARCH_REQUEST
        };
        
        foreach (var searchReaderUdpClient in _searchReaderUdpClients)
        {
            searchReaderUdpClient.Send(message);
        }
    }
    
    public void SendBeepBroadcast(byte[] mac, ushort buzzerTime)
    {
        ArgumentNullException.ThrowIfNull(mac);
        // The MAC must be exactly six bytes, because it fills offsets 1 to 6 of every targeted
        // message.
        ArgumentOutOfRangeException.ThrowIfNotEqual(mac.Length, 6);
        
        // The beep message is 9 bytes: the request byte, six MAC bytes, then the buzzer time
        // little-endian at offsets 7 and 8. For example, 500 (0x01F4) is written as F4 01.
        Span<byte> message = stackalloc byte[1 + mac.Length + 2];
        message[0] = BEEP_REQUEST;
        // The destination slice is longer than mac, so CopyTo fills only its first six bytes.
        mac.CopyTo(message.Slice(1, message.Length - 1));
        BinaryPrimitives.WriteUInt16LittleEndian(message.Slice(7, message.Length - 7), buzzerTime);
        
        foreach (var searchReaderUdpClient in _searchReaderUdpClients)
        {
            searchReaderUdpClient.Send(message);
        }
    }
    
    public void SendBlinkBroadcast(byte[] mac, byte blinkCount)
    {
        ArgumentNullException.ThrowIfNull(mac);
        ArgumentOutOfRangeException.ThrowIfNotEqual(mac.Length, 6);
        
        // The blink message is 8 bytes: the request byte, the MAC, then the count at index 7.
        Span<byte> message = stackalloc byte[1 + mac.Length + 1];
        message[0] = BLINK_REQUEST;
        mac.CopyTo(message.Slice(1, message.Length - 1));
        message[7] = blinkCount;
        
        foreach (var searchReaderUdpClient in _searchReaderUdpClients)
        {
            searchReaderUdpClient.Send(message);
        }
    }
    
    public void SendFactoryDefaultBroadcast(byte[] mac)
    {
        ArgumentNullException.ThrowIfNull(mac);
        ArgumentOutOfRangeException.ThrowIfNotEqual(mac.Length, 6);
        
        // The factory-default message is 7 bytes: the request byte followed by the MAC, with no
        // further payload.
        Span<byte> message = stackalloc byte[1 + mac.Length];
        message[0] = FACTORY_DEFAULT_REQUEST;
        mac.CopyTo(message.Slice(1, message.Length - 1));
        
        foreach (var searchReaderUdpClient in _searchReaderUdpClients)
        {
            searchReaderUdpClient.Send(message);
        }
    }
}
