/*
 * Byte-backed enumeration of link types: EthernetGen3 is 0x03 and None is 0xFF.
 */
namespace BraviLio;

public enum CommunicationType : byte
{
    EthernetGen3 = 0x03,
    None = 0xFF
}
