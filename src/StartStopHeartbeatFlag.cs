/*
 * Byte flag where Stop is 0x00, Start is 0xFF and Heartbeat sets only the top bit, 0x80.
 */
namespace BraviLio;

public enum StartStopHeartbeatFlag : byte
{
    Stop = 0x00,
    Heartbeat = 0x80,
    Start = 0xFF

}
