using System.Text;

namespace BraviLio.Helpers;

/// <summary>
/// Byte stuffing and field reading for the UDP discovery frames.
/// </summary>
internal static class DiscoveryFrame
{
    /// <summary>
    /// Writes data after an 0xAA byte with the dummy byte after every 0xAA, so that no frame start
    /// or end stands inside it.
    /// </summary>
    public static void AddStuffed(List<byte> frame, ReadOnlySpan<byte> data, byte escaped, byte dummy)
    {
        foreach (byte dataByte in data)
        {
            frame.Add(dataByte);
            if (dataByte == escaped)
                frame.Add(dummy);
        }
    }

    /// <summary>
    /// Takes the dummy byte after every escaped byte out again.
    /// </summary>
    public static byte[] Unstuff(ReadOnlySpan<byte> data, byte escaped, byte dummy)
    {
        var result = new List<byte>(data.Length);
        for (int index = 0; index < data.Length; index++)
        {
            result.Add(data[index]);
            if (data[index] == escaped && index + 1 < data.Length && data[index + 1] == dummy)
                index++;
        }
        return result.ToArray();
    }

    /// <summary>
    /// Reads count bytes off the front of buffer; fewer when the buffer is shorter.
    /// </summary>
    public static byte[] TakeBytes(ref ReadOnlySpan<byte> buffer, int count)
    {
        count = Math.Min(count, buffer.Length);
        var bytes = buffer[..count].ToArray();
        buffer = buffer[count..];
        return bytes;
    }

    /// <summary>
    /// Reads an ASCII string up to its 0 byte or the end of buffer.
    /// </summary>
    public static string TakeString(ref ReadOnlySpan<byte> buffer)
    {
        int end = buffer.IndexOf((byte)0);
        string text = Encoding.ASCII.GetString(end < 0 ? buffer : buffer[..end]);
        buffer = end < 0 ? ReadOnlySpan<byte>.Empty : buffer[(end + 1)..];
        return text;
    }
}
