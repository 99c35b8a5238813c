using System;
using System.Collections.Generic;

namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// This custom FedM command formats an air interface command to write a broadcast command across a configured 
    /// protocol to host command to a reserved byte address within all OBU’s EPC identifiers. The message can be up 
    /// to 8 transceive command 16-bit words which is programmed as a block to a reserved byte address within the 
    /// OBU’s memory. Note that OBUs with a permanent lock will not accept this command.
    /// </summary>
    /// <param name="password">Reserved for FedM use.</param>
    /// <param name="tagMemoryBank">Choose EPC, USER PUBLIC or USER PRIVATE memory banks.</param>
    /// <param name="wordPointer">Word address where the 12 bytes of broadcast message will be placed.</param>
    /// <param name="wordCount">
    /// Choose 0x00 always. For this command, the host will handle command buffer memory until it reaches the first 
    /// 24 words in user memory region.
    /// </param>
    /// <returns>
    ///     <see cref="ReaderErrorCode.NoError"/>: No error.
    ///     <see cref="ReaderErrorCode.CommunicationError"/>: Communication error - Error communicating with the reader, connection lost
    /// </returns>
    public ReaderErrorCode ASyncBlockEraseAny(uint password, TagMemoryBank tagMemoryBank, uint wordPointer, byte wordCount)
    {
        // The frame is the command code, the 4-byte password, one memory-bank byte, the word
        // pointer as 4 bytes and one word-count byte, in that order; the reader parses by
        // position, so the order must not change.
        var pos = 0;

        // Buffer size is 7 for the command code, password and one further byte, plus 5 more for
        // the pointer and word count, giving 12 bytes, exactly what the inserts fill.
        Span<byte> sendBuffer = stackalloc byte[7+5];

        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.ASyncBlockEraseAny);
        pos += InsertUInt32(sendBuffer[pos..], password);
        pos += InsertUInt8(sendBuffer[pos..], (byte)tagMemoryBank);
        pos += InsertUInt32(sendBuffer[pos..], wordPointer, 4);
        pos += InsertUInt8(sendBuffer[pos..], wordCount);

        // Only the filled length pos is sent; a successful send only means the frame left the
        // host, and the tag result arrives later through the handlers below.
        if (!_port.SendData(sendBuffer, pos))
        {
            return ReaderErrorCode.CommunicationError;
        }

        return ReaderErrorCode.NoError;
    }

    /// <summary>
    /// Receives the reader's result flag for the erase broadcast; ResultFlag and
    /// StartStopHeartbeatFlag are passed through as received.
    /// </summary>
    public delegate void ResultHandlerASyncBlockEraseAnySyncDelegate(ELVINOR elvinor, ResultFlag resultFlag, StartStopHeartbeatFlag startStopHeartbeatFlag);

    /// <summary>
    /// Receives the per-tag result list for the erase broadcast, with the coming or going flag and
    /// the extended result mask.
    /// </summary>
    public delegate void ResultHandlerASyncBlockEraseAnyASyncDelegate(ELVINOR elvinor, ComingGoingFlag enComingGoingFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

    #endregion
}
