/*
 * Describes one found reader: name, MAC, interface, serial number, one IPv4 and two IPv6 settings,
 * every member defaulting to empty or new objects.
 */
namespace BraviLio;

public class FoundReader
{
    public string NetworkName { get; set; } = string.Empty;
    public byte[] MACAddress { get; set; } = Array.Empty<byte>();
    public string Interface { get; set; } = string.Empty;
    public IPv4 IPv4 { get; init; } = new();
    public IPv6 IPv6_1 { get; init; } = new();
    public IPv6 IPv6_2 { get; init; } = new();
    public string SerialNumber { get; set; } = string.Empty;
}
