/*
 * Byte-sized reader error codes with gaps in the numbering, so a cast byte may match no named
 * value.
 */
namespace BraviLio;

public enum ReaderErrorCode : byte
{
    NoError = 0x00,
    NotInitialized = 0x01,
    NoValidHandle = 0x02,
    CommunicationError = 0x05,
    NoMemory = 0x08,
    WrongParameters = 0x0A
}
