/*
 * Immutable read result pairing a tag error code with the words read; a null word sequence throws
 * in the constructor.
 */
namespace BraviLio;

public class MultiReadDataResult
{
    public MultiReadDataResult(TagErrorCode tagErrorCode, IEnumerable<ushort> data)
    {
        TagErrorCode = tagErrorCode;
        Data = data ?? throw new ArgumentNullException(nameof(data));
    }

    public TagErrorCode TagErrorCode { get; }
    public IEnumerable<ushort> Data { get; }
}
