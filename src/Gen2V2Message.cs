/*
 * Immutable message holding a length and its bytes; a null byte sequence throws, and the length is
 * stored as given.
 */
namespace BraviLio;

public class Gen2V2Message
{
    public Gen2V2Message(uint messageLength, IEnumerable<byte> message)
    {
        MessageLength = messageLength;
        Message = message ?? throw new ArgumentNullException(nameof(message));
    }

    public uint MessageLength { get; }
    public IEnumerable<byte> Message { get; }
}
