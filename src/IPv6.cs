/*
 * IPv6 settings: prefix length, an optional Connectable value, and address and gateway bytes that
 * default to empty.
 */
namespace BraviLio;

public class IPv6
{
    public byte SubnetPrefixLength { get; set; }
    public Connectable? Connectable { get; set; }
    public byte[] IPAddress { get; set; } = Array.Empty<byte>();
    public byte[] Gateway { get; set; } = Array.Empty<byte>();
}
