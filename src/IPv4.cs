/*
 * IPv4 settings: a DHCP flag, an optional Connectable value, and address, subnet mask and gateway
 * bytes that default to empty arrays.
 */
namespace BraviLio;

public class IPv4
{
    public bool DHCP { get; set; }
    public Connectable? Connectable { get; set; }
    public byte[] IPAddress { get; set; } = Array.Empty<byte>();
    public byte[] SubnetMask { get; set; } = Array.Empty<byte>();
    public byte[] Gateway { get; set; } = Array.Empty<byte>();
}
