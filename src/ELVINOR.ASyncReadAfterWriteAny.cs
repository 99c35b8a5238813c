using System;
using System.Collections.Generic;
using System.Linq;

namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// This custom FedM command formats an air interface command to force the OBU to take the transceive command 
    /// that was just transmitted and have it pre-processed by the OBU prior to returning it back to the reader. This 
    /// gives the author the ability to add security methodologies as they see fit. Once the command has been 
    /// pre-processed the OBU will write that command to a 128 byte background tag buffer. Data shall be programmed 
    /// in units of 16 bit words. The most significant bit is sent first. The second ReadBufferAny command received 
    /// will retrieve the data from the 128 byte background buffer. This function can also be used by FedM to support 
    /// functions that cannot read and write data in the same command for example encrypted data.
    /// </summary>
    /// <param name="password">Reserved for FedM use.</param>
    /// <param name="tagMemoryBank">Choose EPC, USER PUBLIC or USER PRIVATE memory</param>
    /// <param name="wordPointer">Word address where the 12 bytes of broadcast message will be placed.</param>
    /// <param name="data">The data to be used in the command.</param>
    /// <returns>
    ///     <see cref="ReaderErrorCode.NoError"/>: No error.
    ///     <see cref="ReaderErrorCode.CommunicationError"/>: Communication error - Error communicating with the reader, connection lost
    /// </returns>
    public ReaderErrorCode ASyncReadAfterWriteAny(uint password, TagMemoryBank tagMemoryBank, uint wordPointer, IEnumerable<ushort> data)
    {
        // The data sequence is copied to an array once unless it already is one, so its length can
        // size the buffer.
        ArgumentNullException.ThrowIfNull(data);
        ushort[] dataArray = data as ushort[] ?? data.ToArray();
        // The cap of 255 words keeps the stack buffer at most 7 + 4 + 510 = 521 bytes.
        ArgumentOutOfRangeException.ThrowIfGreaterThan(dataArray.Length, 255, nameof(data));

        var pos = 0;

        // Example: 4 words give 7 + 4 + 8 = 19 bytes, for the command code, password, bank byte,
        // 4-byte pointer and the words.
        Span<byte> sendBuffer = stackalloc byte[7+4+2*dataArray.Length];
 
        // Field order is fixed by the reader: command, password, bank, pointer, then the words.
        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.ASyncReadAfterWriteAny);
        pos += InsertUInt32(sendBuffer[pos..], password);
        pos += InsertUInt8(sendBuffer[pos..], (byte)tagMemoryBank);
        pos += InsertUInt32(sendBuffer[pos..], wordPointer, 4);
        pos += InsertUInt16s(sendBuffer[pos..], dataArray, dataArray.Length, false, false);

        if (!_port.SendData(sendBuffer, pos))
        {
            return ReaderErrorCode.CommunicationError;
        }

        return ReaderErrorCode.NoError;
    }

    public delegate void ResultHandlerASyncReadAfterWriteAnySyncDelegate(ELVINOR elvinor, ResultFlag resultFlag, StartStopHeartbeatFlag startStopHeartbeatFlag);
    public ResultHandlerASyncReadAfterWriteAnySyncDelegate ResultHandlerASyncReadAfterWriteAnySync { get; set; }

    public delegate void ResultHandlerASyncReadAfterWriteAnyASyncDelegate(ELVINOR elvinor, ComingGoingFlag enComingGoingFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);
    public ResultHandlerASyncReadAfterWriteAnyASyncDelegate ResultHandlerASyncReadAfterWriteAnyASync { get; set; }

    #endregion
}
