/*
 * Immutable read request: memory bank, starting word pointer and word count, which the byte type
 * limits to 0 to 255.
 */
namespace BraviLio;

public class MultiReadDataCall
{
    public MultiReadDataCall(TagMemoryBank tagMemoryBank, uint wordPointer, byte wordCount)
    {
        TagMemoryBank = tagMemoryBank;
        WordPointer = wordPointer;
        WordCount = wordCount;
    }

    public TagMemoryBank TagMemoryBank { get; }
    public uint WordPointer { get; }
    public byte WordCount { get; }
}
