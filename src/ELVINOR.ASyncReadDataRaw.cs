namespace BraviLio;

using System;
using System.Collections.Generic;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// Issues a request to read memory bytes from the OBU. This function first attempts to singulate the OBU then read the
    /// requested memory bytes.
    /// </summary>
    /// <param name="password">Reserved for FedM use.</param>
    /// <param name="tagMemoryBank">Memory bank to read the from.</param>
    /// <param name="wordPointer">Word address to start at.</param>
    /// <param name="wordCount">Number of words to read.</param>
    /// <returns>
    ///     <see cref="ReaderErrorCode.NoError"/>: No error.
    ///     <see cref="ReaderErrorCode.CommunicationError"/>: Communication error - Error communicating with the reader, connection lost
    /// </returns>
    public ReaderErrorCode ASyncReadDataRaw(uint password, TagMemoryBank tagMemoryBank, uint wordPointer, byte wordCount)
    {
        var pos = 0;

        // Twelve bytes: command code, password, bank byte, 4-byte pointer and the word-count byte.
        Span<byte> sendBuffer = stackalloc byte[7+5];

        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.ASyncReadDataRaw);
        pos += InsertUInt32(sendBuffer[pos..], password);
        pos += InsertUInt8(sendBuffer[pos..],(byte)tagMemoryBank);
        pos += InsertUInt32(sendBuffer[pos..], wordPointer, 4);
        pos += InsertUInt8(sendBuffer[pos..], wordCount);

        if (!_port.SendData(sendBuffer, pos))
        {
            return ReaderErrorCode.CommunicationError;
        }

        return ReaderErrorCode.NoError;
    }

    public ResultHandlerASyncReadDataRawSyncDelegate ResultHandlerASyncReadDataRawSync { get; set; }

    /// <summary>
    /// Unlike most Any commands this async handler has no coming or going flag, only the result
    /// mask and tag list.
    /// </summary>
    public delegate void ResultHandlerASyncReadDataRawASyncDelegate(ELVINOR elvinor, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);
    public ResultHandlerASyncReadDataRawASyncDelegate ResultHandlerASyncReadDataRawASync { get; set; }

    #endregion
}
