// Part of the stand-in reader (see StandInReader.cs), which stands in for the RFID reader device.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace ReaderStandIn;

/// <summary>
/// The reader's side of the UDP discovery on port 4007: it answers a search with its network
/// settings, sent to the broadcast address, and acts on a beep, blink or factory-default request
/// only when the MAC in it is its own MAC scrambled once. A frame is AA BB, the body with a 00
/// after every AA, then AA CC; a request's body starts with 0A.
/// </summary>
public partial class StandInReader
{
    public const int DiscoveryPort = 4007;

    public string NetworkName { get; set; } = "standin-reader";
    public byte[] Mac { get; set; } = [0x00, 0x0E, 0x5A, 0x10, 0x20, 0x30];
    public (bool Dhcp, byte[] Address, byte[] Mask, byte[] Gateway) IPv4 { get; set; } = (false, [127, 0, 0, 1], [255, 0, 0, 0], [127, 0, 0, 1]);

    /// <summary>The IPv4 settings that a factory default request brings back.</summary>
    public (bool Dhcp, byte[] Address, byte[] Mask, byte[] Gateway) DefaultIPv4 { get; set; } = (true, [127, 0, 0, 2], [255, 0, 0, 0], [127, 0, 0, 1]);

    public (byte Prefix, byte[] Address, byte[] Gateway)[] IPv6 { get; set; } =
        [(64, IPAddress.Parse("fe80::20e:5aff:fe10:2030").GetAddressBytes(), new byte[16]), (128, IPAddress.IPv6Loopback.GetAddressBytes(), new byte[16])];

    public List<(string Request, int Value)> Signals { get; } = [];

    private UdpClient? _discovery;

    public void StartDiscovery()
    {
        _discovery = new UdpClient { EnableBroadcast = true };
        _discovery.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        _discovery.Client.Bind(new IPEndPoint(IPAddress.Any, DiscoveryPort));
        _ = DiscoveryLoop(_discovery);
    }

    private void StopDiscovery() => _discovery?.Dispose();

    private async Task DiscoveryLoop(UdpClient udp)
    {
        while (true)
        {
            UdpReceiveResult received;
            try
            {
                received = await udp.ReceiveAsync(_stop.Token);
            }
            catch (Exception)
            {
                return;
            }
            var frame = received.Buffer;
            if (frame.Length < 6 || frame[0] != 0xAA || frame[1] != 0xBB || frame[^2] != 0xAA || frame[^1] != 0xCC)
                continue;
            var body = Unstuff(frame[2..^2]);
            if (body.Length < 2 || body[0] != 0x0A)
                continue;
            byte[]? answer = null;
            lock (_lock)
            {
                if (body[1] == 0x01)
                    answer = SearchResponse();
                else if (body.Length >= 8 && body[2..8].SequenceEqual(Scrambled(Mac)))
                    answer = ActOn(body[1], body[8..]);
            }
            if (answer != null)
                udp.Send(Frame(answer), new IPEndPoint(IPAddress.Broadcast, DiscoveryPort));
        }
    }

    private byte[] SearchResponse()
    {
        var response = new List<byte> { 0x02 };
        response.AddRange(Mac);
        response.Add((byte)(IPv4.Dhcp ? 1 : 0));
        response.AddRange([.. IPv4.Address, .. IPv4.Mask, .. IPv4.Gateway]);
        foreach (var (prefix, address, gateway) in IPv6)
            response.AddRange([prefix, .. address, .. gateway]);
        response.AddRange([.. Encoding.ASCII.GetBytes(NetworkName), 0, .. Encoding.ASCII.GetBytes(SerialNumbers.Reader), 0]);
        return [.. response];
    }

    /// <summary>Acts on a request meant for this reader; only a factory default is answered.</summary>
    private byte[]? ActOn(byte request, byte[] rest)
    {
        switch (request)
        {
            case 0xEE when rest.Length >= 2:
                Signals.Add(("beep", rest[0] | rest[1] << 8));
                Print($"beep for {rest[0] | rest[1] << 8} ms");
                return null;
            case 0xEF when rest.Length >= 1:
                Signals.Add(("blink", rest[0]));
                Print($"blink {rest[0]} times");
                return null;
            case 0xFE:
                IPv4 = DefaultIPv4;
                Signals.Add(("factory default", 0));
                return [0xFF, 0x00, .. Scrambled(Mac), .. Encoding.ASCII.GetBytes("factory default IP settings restored"), 0];
            default:
                return null;
        }
    }

    /// <summary>One round of the MAC scrambling: the CRC-16 of the bytes is XORed into them, its low
    /// byte into each byte and its high byte into each byte after the first.</summary>
    public static byte[] Scrambled(byte[] mac)
    {
        var data = (byte[])mac.Clone();
        ushort crc = Crc16.Compute(data);
        for (int index = 0; index < data.Length; index++)
        {
            data[index] ^= (byte)crc;
            if (index + 1 < data.Length)
                data[index + 1] ^= (byte)(crc >> 8);
        }
        return data;
    }

    private static byte[] Unstuff(byte[] body)
    {
        var result = new List<byte>();
        for (int index = 0; index < body.Length; index++)
        {
            result.Add(body[index]);
            if (body[index] == 0xAA && index + 1 < body.Length && body[index + 1] == 0x00)
                index++;
        }
        return [.. result];
    }

    private static byte[] Frame(byte[] body) =>
        [0xAA, 0xBB, .. body.SelectMany(b => b == 0xAA ? new byte[] { 0xAA, 0x00 } : [b]), 0xAA, 0xCC];
}
