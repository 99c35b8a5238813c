/*
 * Byte-sized codes for the IP address family and for internal communication error states.
 */
namespace BraviLio;

public enum IPAddressType : byte
{
    IPv4 = 0x00,
    IPv6 = 0x01
}

public enum InternalError : byte
{
    NoError = 0x00,
    CommunicationLost = 0x01,
    CommunicationError = 0x02
}
