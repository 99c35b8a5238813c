using System;
using System.Collections.Generic;
using System.Linq;

namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// This custom FedM command formats an air interface command to block permanent lock to the epc tag identifier.
    /// This command is used in conjunction with a lock command to permanently lock the epc.
    /// </summary>
    /// <param name="password">Reserved for FedM use.</param>
    /// <param name="readLock">
    /// R Odd Indicates read lock for EPC bank is requested. If bit-10-15 = zero, protection provided by
    /// this command may be undone with later Lock commands received from any interrogator.
    /// If bit-15 = one, protection provided by this command is indefinite and no later Lock
    /// commands are obeyed. Bits 10-14 must be reserved (programmed to zero) to support
    /// backward compatibility with future extensions to the GetChallenge command.
    /// </param>
    /// <param name="tagMemoryBank">Choose: EPC, USER PUBLIC or USER PRIVATE memory banks.</param>
    /// <param name="wordPointer">Word address where the 12 bytes of broadcast message will be placed.</param>
    /// <param name="data">Data to write to the EPC</param>
    /// <returns>
    ///     <see cref="ReaderErrorCode.NoError"/>: No error.
    ///     <see cref="ReaderErrorCode.CommunicationError"/>: Communication error - Error communicating with the reader, connection lost
    /// </returns>
    public ReaderErrorCode ASyncBlockPermalockAny(uint password, byte readLock, TagMemoryBank tagMemoryBank, uint wordPointer, IEnumerable<ushort> data)
    {
        // The data sequence is materialised once so its length can size the buffer and its words
        // can be copied; an array is used as is without copying.
        ArgumentNullException.ThrowIfNull(data);
        ushort[] dataArray = data as ushort[] ?? data.ToArray();
        // At most 255 words, which bounds the stack buffer to 7 + 7 + 510 = 524 bytes; an empty
        // sequence is allowed and sends only the header.
        ArgumentOutOfRangeException.ThrowIfGreaterThan(dataArray.Length, 255, nameof(data));

        var pos = 0;

        // Example: 3 data words give 7 + 7 + 6 = 20 bytes, covering command code, password, the
        // zero byte, read lock, bank, 4-byte pointer and 2 bytes per word.
        Span<byte> sendBuffer = stackalloc byte[7+7+2*dataArray.Length];

        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.ASyncBlockPermalockAny);
        pos += InsertUInt32(sendBuffer[pos..], password);
        // A fixed zero byte sits before the read-lock byte; the reader expects it at this
        // position.
        pos += InsertUInt8(sendBuffer[pos..], 0);
        pos += InsertUInt8(sendBuffer[pos..], readLock);
        pos += InsertUInt8(sendBuffer[pos..], (byte)tagMemoryBank);
        pos += InsertUInt32(sendBuffer[pos..], wordPointer, 4);
        // Each word takes 2 bytes, so pos advances by twice the word count.
        pos += InsertUInt16s(sendBuffer[pos..], dataArray, dataArray.Length, true, false);

        if (!_port.SendData(sendBuffer, pos))
        {
            return ReaderErrorCode.CommunicationError;
        }

        return ReaderErrorCode.NoError;
    }

    public delegate void ResultHandlerASyncBlockPermalockAnySyncDelegate(ELVINOR elvinor, ResultFlag resultFlag, StartStopHeartbeatFlag startStopHeartbeatFlag);
    public ResultHandlerASyncBlockPermalockAnySyncDelegate ResultHandlerASyncBlockPermalockAnySync { get; set; }

    public delegate void ResultHandlerASyncBlockPermalockAnyASyncDelegate(ELVINOR elvinor, ComingGoingFlag enComingGoingFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);
    public ResultHandlerASyncBlockPermalockAnyASyncDelegate ResultHandlerASyncBlockPermalockAnyASync { get; set; }

    #endregion
}
