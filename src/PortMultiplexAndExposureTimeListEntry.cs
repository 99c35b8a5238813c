/*
 * Immutable list entry pairing a port number from 0 to 255 with an exposure time from 0 to 65535.
 */
namespace BraviLio;

public class PortMultiplexAndExposureTimeListEntry
{
    public PortMultiplexAndExposureTimeListEntry(byte port, ushort exposureTime)
    {
        Port = port;

        ExposureTime = exposureTime;
    }

    public byte Port { get; }
    public ushort ExposureTime { get; }
}
