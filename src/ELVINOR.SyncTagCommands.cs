/*
 * Builds and sends the request frames for tag operations on a reader connection: bank reads,
 * writes, masked writes, block erase, lock, kill, block permalock, authenticate and untraceable.
 * Each public method checks its arguments and then fills a byte span by calling the Insert helpers
 * in a fixed field order, with a running pos counting the bytes written. It then hands the span
 * and pos to _port.SendData. The methods return CommunicationError when SendData reports failure
 * and NoError otherwise, and none of them waits for or reads a reply. Most operations come in an
 * Any form and a Specific form, and the Specific frame carries an EPC field right after the
 * command.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BraviLio;

partial class ELVINOR
{
    /// <summary>
    /// 获取所有EPC
    /// </summary>
    /// <param name="timeToRead"></param>
    /// <returns></returns>
    public ReaderErrorCode SyncBulkGetEPCs(ushort timeToRead)
    {
        // pos counts the bytes written so far. Each Insert helper writes into the slice
        // sendBuffer[pos..] and returns how many bytes it used, so adding that return places the
        // next field right after the last one.
        int pos = 0;
        // Four bytes: the buffer sizes in this file reserve 2 bytes for the command, and
        // timeToRead takes the other 2.
        Span<byte> sendBuffer = stackalloc byte[4];
        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.SyncBulkGetEPCs);
        pos += InsertUInt16(sendBuffer[pos..], timeToRead);
        // SendData gets pos, the number of bytes actually filled, along with the span. A false
        // result becomes CommunicationError and is not retried.
        if (!_port.SendData(sendBuffer, pos)) return ReaderErrorCode.CommunicationError;
        // NoError only means the frame was handed to the port; the method returns without reading
        // any answer.
        return ReaderErrorCode.NoError;
    }

    #region 获取任意标签数据


    /// <summary>
    /// 获取任意标签数据delegate
    /// </summary>
    public ResultHandlerSyncReadDataAnyDelegate? ResultHandlerSyncReadDataAny { get; set; }

    /// <summary>
    /// 同步读取标签指定区数据(异步返回数据)
    /// </summary>
    /// <param name="password">密码</param>
    /// <param name="tagMemoryBank">标签区</param>
    /// <param name="wordPointer">起始地址</param>
    /// <param name="wordCount">长度</param>
    /// <returns></returns>
    public ReaderErrorCode SyncReadDataAny(uint password, TagMemoryBank tagMemoryBank, uint wordPointer, byte wordCount)
    {
        int pos = 0;
        // 12 bytes: 2 for the command, 4 for the password, 1 for the bank, 4 for the word pointer
        // and 1 for the word count.
        Span<byte> sendBuffer = stackalloc byte[9 + 3];
        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.SyncReadDataAny);
        // The 4 passed with password and wordPointer is the number of bytes each value takes in
        // the frame.
        pos += InsertUInt32(sendBuffer[pos..], password, 4);
        pos += InsertUInt8(sendBuffer[pos..], (byte)tagMemoryBank);
        pos += InsertUInt32(sendBuffer[pos..], wordPointer, 4);
        // wordCount is a byte, so one request asks for at most 255 words.
        pos += InsertUInt8(sendBuffer[pos..], wordCount);
        if (!_port.SendData(sendBuffer, pos)) return ReaderErrorCode.CommunicationError;
        return ReaderErrorCode.NoError;
    }

    #endregion

    #region 获取指定标签数据


    /// <summary>
    /// 获取指定标签数据delegate
    /// </summary>
    public ResultHandlerSyncReadDataSpecificDelegate? ResultHandlerSyncReadDataSpecific { get; set; }

    /// <summary>
    /// 同步读取小区数据(异步返回数据)
    /// </summary>
    /// <param name="epc">标签epc区数据</param>
    /// <param name="password">密码</param>
    /// <param name="tagMemoryBank">标签区</param>
    /// <param name="wordPointer">起始地址</param>
    /// <param name="wordCount">长度</param>
    /// <returns></returns>
    public ReaderErrorCode SyncReadDataSpecific(EPC epc, uint password, TagMemoryBank tagMemoryBank, uint wordPointer, byte wordCount)
    {
        // The null check has to run before the buffer is sized, because sizing calls
        // epc.GetEPCWordLength().
        ArgumentNullException.ThrowIfNull(epc, nameof(epc));
        int pos = 0;
        // This is the Any form's 12 bytes plus the EPC field, which takes 1 byte plus 2 per EPC
        // word. A 6-word EPC gives 13 + 12 = 25 bytes.
        Span<byte> sendBuffer = stackalloc byte[13 + (epc.GetEPCWordLength() << 1)];
        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.SyncReadDataSpecific);
        // The EPC goes right after the command and before the password, which is the only layout
        // difference from SyncReadDataAny.
        pos += InsertEPC(sendBuffer[pos..], epc);
        pos += InsertUInt32(sendBuffer[pos..], password, 4);
        pos += InsertUInt8(sendBuffer[pos..], (byte)tagMemoryBank);
        pos += InsertUInt32(sendBuffer[pos..], wordPointer, 4);
        pos += InsertUInt8(sendBuffer[pos..], wordCount);
        if (!_port.SendData(sendBuffer, pos)) return ReaderErrorCode.CommunicationError;
        return ReaderErrorCode.NoError;
    }

    #endregion

    #region 获取整个标签数据


    /// <summary>
    /// 获取整个标签数据delegate
    /// </summary>
    public ResultHandlerSyncReadDataUntilEndOfBankAnyDelegate? ResultHandlerSyncReadDataUntilEndOfBankAny { get; set; }

    /// <summary>
    /// 同步读取大区数据(异步返回数据)
    /// </summary>
    /// <param name="password">密码</param>
    /// <param name="tagMemoryBank">标签区</param>
    /// <param name="wordPointer">起始地址</param>
    /// <param name="wordCount">长度</param>
    /// <returns></returns>
    public ReaderErrorCode SyncReadDataUntilEndOfBankAny(uint password, TagMemoryBank tagMemoryBank, uint wordPointer, byte wordCount)
    {
        int pos = 0;
        // The frame matches SyncReadDataAny byte for byte; only the command code at the start
        // differs.
        Span<byte> sendBuffer = stackalloc byte[9 + 3];
        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.SyncReadDataUntilEndOfBankAny);
        pos += InsertUInt32(sendBuffer[pos..], password, 4);
        pos += InsertUInt8(sendBuffer[pos..], (byte)tagMemoryBank);
        pos += InsertUInt32(sendBuffer[pos..], wordPointer, 4);
        pos += InsertUInt8(sendBuffer[pos..], wordCount);
        if (!_port.SendData(sendBuffer, pos)) return ReaderErrorCode.CommunicationError;
        return ReaderErrorCode.NoError;
    }


    /// <summary>
    /// 获取整个标签数据delegate
    /// </summary>
    public ResultHandlerSyncReadDataUntilEndOfBankSpecificDelegate? ResultHandlerSyncReadDataUntilEndOfBankSpecific { get; set; }

    /// <summary>
    /// 同步读取大区数据(异步返回数据)
    /// </summary>
    /// <param name="epc">标签epc区数据</param>
    /// <param name="password">密码</param>
    /// <param name="tagMemoryBank">标签区</param>
    /// <param name="wordPointer">起始地址</param>
    /// <param name="wordCount">长度</param>
    /// <returns></returns>
    public ReaderErrorCode SyncReadDataUntilEndOfBankSpecific(EPC epc, uint password, TagMemoryBank tagMemoryBank, uint wordPointer, byte wordCount)
    {
        // The null check runs first because the buffer size below depends on the EPC's word
        // length.
        ArgumentNullException.ThrowIfNull(epc, nameof(epc));
        int pos = 0;
        // Sized and laid out like SyncReadDataSpecific, with a different command code.
        Span<byte> sendBuffer = stackalloc byte[13 + (epc.GetEPCWordLength() << 1)];
        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.SyncReadDataUntilEndOfBankSpecific);
        pos += InsertEPC(sendBuffer[pos..], epc);
        pos += InsertUInt32(sendBuffer[pos..], password, 4);
        pos += InsertUInt8(sendBuffer[pos..], (byte)tagMemoryBank);
        pos += InsertUInt32(sendBuffer[pos..], wordPointer, 4);
        pos += InsertUInt8(sendBuffer[pos..], wordCount);
        if (!_port.SendData(sendBuffer, pos)) return ReaderErrorCode.CommunicationError;
        return ReaderErrorCode.NoError;
    }

    #endregion

    #region 可变长度Query后，获取任意标签数据


    /// <summary>
    /// 可变长度Query后，获取任意标签数据delegate
    /// </summary>
    public ResultHandlerSyncReadVarAnyDelegate? ResultHandlerSyncReadVarAny { get; set; }

    /// <summary>
    /// 可变长度Query后，同步读取标签指定区数据(异步返回数据)
    /// </summary>
    /// <param name="password">密码</param>
    /// <param name="tagMemoryBank">标签区</param>
    /// <param name="wordPointer">起始地址</param>
    /// <param name="wordCount">长度</param>
    /// <returns></returns>
    public ReaderErrorCode SyncReadVarAny(uint password, TagMemoryBank tagMemoryBank, uint wordPointer, byte wordCount)
    {
        int pos = 0;
        // Same 12-byte layout as SyncReadDataAny; only the command selects the variable-length
        // Query variant.
        Span<byte> sendBuffer = stackalloc byte[9 + 3];
        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.SyncReadVarAny);
        pos += InsertUInt32(sendBuffer[pos..], password, 4);
        pos += InsertUInt8(sendBuffer[pos..], (byte)tagMemoryBank);
        pos += InsertUInt32(sendBuffer[pos..], wordPointer, 4);
        pos += InsertUInt8(sendBuffer[pos..], wordCount);
        if (!_port.SendData(sendBuffer, pos)) return ReaderErrorCode.CommunicationError;
        return ReaderErrorCode.NoError;
    }

    #endregion

    #region 可变长度Query后，获取指定标签数据


    /// <summary>
    /// 可变长度Query后，获取指定标签数据delegate
    /// </summary>
    public ResultHandlerSyncReadVarSpecificDelegate? ResultHandlerSyncReadVarSpecific { get; set; }

    /// <summary>
    /// 可变长度Query后，同步读取小区数据(异步返回数据)
    /// </summary>
    /// <param name="epc">标签epc区数据</param>
    /// <param name="password">密码</param>
    /// <param name="tagMemoryBank">标签区</param>
    /// <param name="wordPointer">起始地址</param>
    /// <param name="wordCount">长度</param>
    /// <returns></returns>
    public ReaderErrorCode SyncReadVarSpecific(EPC epc, uint password, TagMemoryBank tagMemoryBank, uint wordPointer, byte wordCount)
    {
        // The null check runs before epc is used to size the buffer.
        ArgumentNullException.ThrowIfNull(epc, nameof(epc));
        int pos = 0;
        // Same layout as SyncReadDataSpecific under the SyncReadVarSpecific command.
        Span<byte> sendBuffer = stackalloc byte[13 + (epc.GetEPCWordLength() << 1)];
        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.SyncReadVarSpecific);
        pos += InsertEPC(sendBuffer[pos..], epc);
        pos += InsertUInt32(sendBuffer[pos..], password, 4);
        pos += InsertUInt8(sendBuffer[pos..], (byte)tagMemoryBank);
        pos += InsertUInt32(sendBuffer[pos..], wordPointer, 4);
        pos += InsertUInt8(sendBuffer[pos..], wordCount);
        if (!_port.SendData(sendBuffer, pos)) return ReaderErrorCode.CommunicationError;
        return ReaderErrorCode.NoError;
    }

    #endregion

    #region 写入任意标签数据


    /// <summary>
    /// 写入任意标签数据delegate
    /// </summary>
    public ResultHandlerSyncWriteDataAnyDelegate? ResultHandlerSyncWriteDataAny { get; set; }

    /// <summary>
    /// 同步写入标签指定区数据(异步返回数据)
    /// </summary>
    /// <param name="password">密码</param>
    /// <param name="tagMemoryBank">标签区</param>
    /// <param name="wordPointer">起始地址</param>
    /// <param name="data">数据</param>
    /// <returns></returns>
    public ReaderErrorCode SyncWriteDataAny(uint password, TagMemoryBank tagMemoryBank, uint wordPointer, IEnumerable<ushort> data)
    {
        // A null data sequence throws before any buffer is built.
        ArgumentNullException.ThrowIfNull(data, nameof(data));
        // The caller's array is reused when data already is one; otherwise the sequence is
        // enumerated once into a new array, so the length check and the write below see the same
        // words.
        var dataArray = data as ushort[] ?? data.ToArray();
        // The word count travels as one byte, so more than 255 words throws
        // ArgumentOutOfRangeException before anything is sent. An empty sequence passes and sends
        // zero words.
        ArgumentOutOfRangeException.ThrowIfGreaterThan(dataArray.Length, byte.MaxValue, nameof(data));
        int pos = 0;
        // The 11 fixed bytes (command, password, bank, word pointer) plus 1 count byte plus 2 per
        // word. Three words give 12 + 6 = 18 bytes.
        Span<byte> sendBuffer = stackalloc byte[12 + (dataArray.Length << 1)];
        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.SyncWriteDataAny);
        pos += InsertUInt32(sendBuffer[pos..], password, 4);
        pos += InsertUInt8(sendBuffer[pos..], (byte)tagMemoryBank);
        pos += InsertUInt32(sendBuffer[pos..], wordPointer, 4);
        // The true argument goes with the extra byte reserved above for a count ahead of the
        // words. The masked writes pass false for their mask, where no such byte is reserved.
        pos += InsertUInt16s(sendBuffer[pos..], dataArray, dataArray.Length, true, false);
        if (!_port.SendData(sendBuffer, pos)) return ReaderErrorCode.CommunicationError;
        return ReaderErrorCode.NoError;
    }

    #endregion

    #region 写入指定标签数据


    /// <summary>
    /// 写入指定标签数据delegate
    /// </summary>
    public ResultHandlerSyncWriteDataSpecificDelegate? ResultHandlerSyncWriteDataSpecific { get; set; }

    /// <summary>
    /// 同步写入小区数据(异步返回数据)
    /// </summary>
    /// <param name="epc">标签epc区数据</param>
    /// <param name="password">密码</param>
    /// <param name="tagMemoryBank">标签区</param>
    /// <param name="wordPointer">起始地址</param>
    /// <param name="data">数据</param>
    /// <returns></returns>
    public ReaderErrorCode SyncWriteDataSpecific(EPC epc, uint password, TagMemoryBank tagMemoryBank, uint wordPointer, IEnumerable<ushort> data)
    {
        // The EPC is checked first since it sizes the buffer.
        ArgumentNullException.ThrowIfNull(epc, nameof(epc));
        ArgumentNullException.ThrowIfNull(data, nameof(data));
        // The sequence is materialized once so the checked length matches what is written.
        var dataArray = data as ushort[] ?? data.ToArray();
        // Same 255-word limit as SyncWriteDataAny, because the count is one byte.
        ArgumentOutOfRangeException.ThrowIfGreaterThan(dataArray.Length, byte.MaxValue, nameof(data));
        int pos = 0;
        // 11 fixed bytes, the EPC field (1 + 2 per EPC word) and the counted data (1 + 2 per
        // word). A 6-word EPC with 2 data words gives 12 + 12 + 1 + 4 = 29 bytes.
        Span<byte> sendBuffer = stackalloc byte[12 + (epc.GetEPCWordLength() << 1) + 1 + (dataArray.Length << 1)];
        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.SyncWriteDataSpecific);
        // The EPC field follows the command, as in every Specific frame here.
        pos += InsertEPC(sendBuffer[pos..], epc);
        pos += InsertUInt32(sendBuffer[pos..], password, 4);
        pos += InsertUInt8(sendBuffer[pos..], (byte)tagMemoryBank);
        pos += InsertUInt32(sendBuffer[pos..], wordPointer, 4);
        pos += InsertUInt16s(sendBuffer[pos..], dataArray, dataArray.Length, true, false);
        if (!_port.SendData(sendBuffer, pos)) return ReaderErrorCode.CommunicationError;
        return ReaderErrorCode.NoError;
    }

    #endregion

    #region 掩码写入任意标签数据


    /// <summary>
    /// 掩码写入任意标签数据delegate
    /// </summary>
    public ResultHandlerSyncWriteMaskedDataAnyDelegate? ResultHandlerSyncWriteMaskedDataAny { get; set; }

    /// <summary>
    /// Writes data as SyncWriteDataAny does, but only the bits set in mask; the mask has a word
    /// for each data word.
    /// </summary>
    public ReaderErrorCode SyncWriteMaskedDataAny(uint password, TagMemoryBank tagMemoryBank, uint wordPointer, IEnumerable<ushort> data, IEnumerable<ushort> mask)
    {
        // Passing null for the EPC selects the layout without an EPC field in SendWriteMaskedData.
        return SendWriteMaskedData(HostCommCommand.SyncWriteMaskedDataAny, null, password, tagMemoryBank, wordPointer, data, mask);
    }

    #endregion

    #region 掩码写入指定标签数据


    /// <summary>
    /// 掩码写入指定标签数据delegate
    /// </summary>
    public ResultHandlerSyncWriteMaskedDataSpecificDelegate? ResultHandlerSyncWriteMaskedDataSpecific { get; set; }

    /// <summary>
    /// Writes data as SyncWriteDataSpecific does, but only the bits set in mask; the mask has a
    /// word for each data word.
    /// </summary>
    public ReaderErrorCode SyncWriteMaskedDataSpecific(EPC epc, uint password, TagMemoryBank tagMemoryBank, uint wordPointer, IEnumerable<ushort> data, IEnumerable<ushort> mask)
    {
        // This check matters because SendWriteMaskedData reads a null EPC as the Any layout.
        // Without it, a null would send an Any-shaped frame under the Specific command.
        ArgumentNullException.ThrowIfNull(epc, nameof(epc));
        return SendWriteMaskedData(HostCommCommand.SyncWriteMaskedDataSpecific, epc, password, tagMemoryBank, wordPointer, data, mask);
    }

    /// <summary>
    /// The frame of the masked writes: command, the EPC when one is named, password, bank, word
    /// pointer, the word count, the data words and then as many mask words.
    /// </summary>
    private ReaderErrorCode SendWriteMaskedData(HostCommCommand hostCommCommand, EPC? epc, uint password, TagMemoryBank tagMemoryBank, uint wordPointer, IEnumerable<ushort> data, IEnumerable<ushort> mask)
    {
        // Both sequences must be non-null; either null throws before anything is built.
        ArgumentNullException.ThrowIfNull(data, nameof(data));
        ArgumentNullException.ThrowIfNull(mask, nameof(mask));
        var dataArray = data as ushort[] ?? data.ToArray();
        // The mask is materialized the same way as the data so that its length can be compared.
        var maskArray = mask as ushort[] ?? mask.ToArray();
        // The data count is written as one byte, so at most 255 words are allowed.
        ArgumentOutOfRangeException.ThrowIfGreaterThan(dataArray.Length, byte.MaxValue, nameof(data));
        // Every data word needs exactly one mask word. A mask of any other length throws, so the
        // frame never needs a separate mask count.
        ArgumentOutOfRangeException.ThrowIfNotEqual(maskArray.Length, dataArray.Length, nameof(mask));
        int pos = 0;
        // A heap array viewed as a span. The 12 covers the 11 fixed bytes plus the data count
        // byte, and each data word costs 4 bytes: 2 for the word and 2 for its mask. Two words
        // with no EPC give 12 + 8 = 20 bytes; a 6-word EPC adds 13.
        Span<byte> sendBuffer = new byte[12 + (epc is null ? 0 : 1 + (epc.GetEPCWordLength() << 1)) + (dataArray.Length << 2)];
        pos += InsertCommand(sendBuffer[pos..], hostCommCommand);
        // Only the Specific command gets the EPC field, and the size above reserved it under the
        // same condition.
        if (epc is not null)
            pos += InsertEPC(sendBuffer[pos..], epc);
        pos += InsertUInt32(sendBuffer[pos..], password, 4);
        pos += InsertUInt8(sendBuffer[pos..], (byte)tagMemoryBank);
        pos += InsertUInt32(sendBuffer[pos..], wordPointer, 4);
        // The data words go in with their count byte ahead of them.
        pos += InsertUInt16s(sendBuffer[pos..], dataArray, dataArray.Length, true, false);
        // The mask follows the data with no count of its own, since its length equals the data
        // count already written.
        pos += InsertUInt16s(sendBuffer[pos..], maskArray, maskArray.Length, false, false);
        if (!_port.SendData(sendBuffer, pos)) return ReaderErrorCode.CommunicationError;
        return ReaderErrorCode.NoError;
    }

    #endregion

    #region 擦除任意标签数据


    /// <summary>
    /// 擦除任意标签数据delegate
    /// </summary>
    public ResultHandlerSyncBlockEraseAnyDelegate? ResultHandlerSyncBlockEraseAny { get; set; }

    /// <summary>
    /// 同步擦除标签指定区数据(异步返回数据)
    /// </summary>
    /// <param name="password">密码</param>
    /// <param name="tagMemoryBank">标签区</param>
    /// <param name="wordPointer">起始地址</param>
    /// <param name="wordCount">长度</param>
    /// <returns></returns>
    public ReaderErrorCode SyncBlockEraseAny(uint password, TagMemoryBank tagMemoryBank, uint wordPointer, byte wordCount)
    {
        int pos = 0;
        // Same 12-byte layout as SyncReadDataAny, under the erase command.
        Span<byte> sendBuffer = stackalloc byte[9 + 3];
        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.SyncBlockEraseAny);
        pos += InsertUInt32(sendBuffer[pos..], password, 4);
        pos += InsertUInt8(sendBuffer[pos..], (byte)tagMemoryBank);
        pos += InsertUInt32(sendBuffer[pos..], wordPointer, 4);
        pos += InsertUInt8(sendBuffer[pos..], wordCount);
        if (!_port.SendData(sendBuffer, pos)) return ReaderErrorCode.CommunicationError;
        return ReaderErrorCode.NoError;
    }

    #endregion

    #region 擦除指定标签数据


    /// <summary>
    /// 擦除指定标签数据delegate
    /// </summary>
    public ResultHandlerSyncBlockEraseSpecificDelegate? ResultHandlerSyncBlockEraseSpecific { get; set; }

    /// <summary>
    /// 同步擦除小区数据(异步返回数据)
    /// </summary>
    /// <param name="epc">标签epc区数据</param>
    /// <param name="password">密码</param>
    /// <param name="tagMemoryBank">标签区</param>
    /// <param name="wordPointer">起始地址</param>
    /// <param name="wordCount">长度</param>
    /// <returns></returns>
    public ReaderErrorCode SyncBlockEraseSpecific(EPC epc, uint password, TagMemoryBank tagMemoryBank, uint wordPointer, byte wordCount)
    {
        // The EPC is checked before it sizes the buffer.
        ArgumentNullException.ThrowIfNull(epc, nameof(epc));
        int pos = 0;
        // Same size and order as SyncReadDataSpecific: 12 fixed bytes plus the EPC field.
        Span<byte> sendBuffer = stackalloc byte[13 + (epc.GetEPCWordLength() << 1)];
        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.SyncBlockEraseSpecific);
        pos += InsertEPC(sendBuffer[pos..], epc);
        pos += InsertUInt32(sendBuffer[pos..], password, 4);
        pos += InsertUInt8(sendBuffer[pos..], (byte)tagMemoryBank);
        pos += InsertUInt32(sendBuffer[pos..], wordPointer, 4);
        pos += InsertUInt8(sendBuffer[pos..], wordCount);
        if (!_port.SendData(sendBuffer, pos)) return ReaderErrorCode.CommunicationError;
        return ReaderErrorCode.NoError;
    }

    #endregion

    #region 锁定任意标签


    /// <summary>
    /// 锁定任意标签数据delegate
    /// </summary>
    public ResultHandlerSyncLockAnyDelegate? ResultHandlerSyncLockAny { get; set; }

    /// <summary>
    /// 同步锁定标签指定区数据(异步返回数据)
    /// </summary>
    /// <param name="password">密码</param>
    /// <param name="payload">掩码</param>
    /// <returns></returns>
    public ReaderErrorCode SyncLockAny(uint password, uint payload)
    {
        int pos = 0;
        // 9 bytes: 2 for the command, 4 for the password and 3 for the payload.
        Span<byte> sendBuffer = stackalloc byte[9];
        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.SyncLockAny);
        pos += InsertUInt32(sendBuffer[pos..], password, 4);
        // The payload is written with a length of 3, so the frame carries 3 bytes of it, not 4.
        pos += InsertUInt32(sendBuffer[pos..], payload, 3);
        if (!_port.SendData(sendBuffer, pos)) return ReaderErrorCode.CommunicationError;
        return ReaderErrorCode.NoError;
    }

    #endregion

    #region 锁定指定标签


    /// <summary>
    /// 锁定指定标签数据delegate
    /// </summary>
    public ResultHandlerSyncLockSpecificDelegate? ResultHandlerSyncLockSpecific { get; set; }

    /// <summary>
    /// 同步锁定小区数据(异步返回数据)
    /// </summary>
    /// <param name="epc">标签epc区数据</param>
    /// <param name="password">密码</param>
    /// <param name="payload">掩码</param>
    /// <returns></returns>
    public ReaderErrorCode SyncLockSpecific(EPC epc, uint password, uint payload)
    {
        // The EPC is checked before its length is read for sizing.
        ArgumentNullException.ThrowIfNull(epc, nameof(epc));
        int pos = 0;
        // SyncLockAny's 9 bytes plus the EPC field of 1 + 2 per EPC word.
        Span<byte> sendBuffer = stackalloc byte[10 + (epc.GetEPCWordLength() << 1)];
        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.SyncLockSpecific);
        pos += InsertEPC(sendBuffer[pos..], epc);
        pos += InsertUInt32(sendBuffer[pos..], password, 4);
        pos += InsertUInt32(sendBuffer[pos..], payload, 3);
        if (!_port.SendData(sendBuffer, pos)) return ReaderErrorCode.CommunicationError;
        return ReaderErrorCode.NoError;
    }

    #endregion

    #region 销毁任意标签数据


    /// <summary>
    /// 销毁任意标签数据delegate
    /// </summary>
    public ResultHandlerSyncKillAnyDelegate? ResultHandlerSyncKillAny { get; set; }

    /// <summary>
    /// 同步销毁标签指定区数据(异步返回数据)
    /// </summary>
    /// <param name="password">密码</param>
    /// <param name="recommissioningBits">重新启用位</param>
    /// <returns></returns>
    public ReaderErrorCode SyncKillAny(uint password, byte recommissioningBits)
    {
        int pos = 0;
        // 7 bytes: 2 for the command, 4 for the password and 1 for recommissioningBits.
        Span<byte> sendBuffer = stackalloc byte[7];
        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.SyncKillAny);
        pos += InsertUInt32(sendBuffer[pos..], password, 4);
        pos += InsertUInt8(sendBuffer[pos..], recommissioningBits);
        if (!_port.SendData(sendBuffer, pos)) return ReaderErrorCode.CommunicationError;
        return ReaderErrorCode.NoError;
    }

    #endregion

    #region 销毁指定标签数据


    /// <summary>
    /// 销毁指定标签数据delegate
    /// </summary>
    public ResultHandlerSyncKillSpecificDelegate? ResultHandlerSyncKillSpecific { get; set; }

    /// <summary>
    /// 同步销毁小区数据(异步返回数据)
    /// </summary>
    /// <param name="epc">标签epc区数据</param>
    /// <param name="password">密码</param>
    /// <param name="recommissioningBits">重新启用位</param>
    /// <returns></returns>
    public ReaderErrorCode SyncKillSpecific(EPC epc, uint password, byte recommissioningBits)
    {
        // The EPC is checked before it sizes the buffer.
        ArgumentNullException.ThrowIfNull(epc, nameof(epc));
        int pos = 0;
        // SyncKillAny's 7 bytes plus the EPC field; a 6-word EPC gives 8 + 12 = 20.
        Span<byte> sendBuffer = stackalloc byte[8 + (epc.GetEPCWordLength() << 1)];
        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.SyncKillSpecific);
        pos += InsertEPC(sendBuffer[pos..], epc);
        pos += InsertUInt32(sendBuffer[pos..], password, 4);
        pos += InsertUInt8(sendBuffer[pos..], recommissioningBits);
        if (!_port.SendData(sendBuffer, pos)) return ReaderErrorCode.CommunicationError;
        return ReaderErrorCode.NoError;
    }

    #endregion

    #region 永久锁定任意标签数据


    /// <summary>
    /// 永久锁定任意标签数据delegate
    /// </summary>
    public ResultHandlerSyncBlockPermalockAnyDelegate? ResultHandlerSyncBlockPermalockAny { get; set; }

    /// <summary>
    /// 同步锁定标签指定区数据(异步返回数据)
    /// </summary>
    /// <param name="password">密码</param>
    /// <param name="readLock">读锁定</param>
    /// <param name="tagMemoryBank">标签区</param>
    /// <param name="wordPointer">起始地址</param>
    /// <param name="data">数据</param>
    /// <returns></returns>
    public ReaderErrorCode SyncBlockPermalockAny(uint password, byte readLock, TagMemoryBank tagMemoryBank, uint wordPointer, IEnumerable<ushort> data)
    {
        ArgumentNullException.ThrowIfNull(data, nameof(data));
        // The sequence is materialized once so that the length check and the write agree.
        var dataArray = data as ushort[] ?? data.ToArray();
        // The data count travels as one byte, so at most 255 words are allowed.
        ArgumentOutOfRangeException.ThrowIfGreaterThan(dataArray.Length, byte.MaxValue, nameof(data));
        int pos = 0;
        // 2 for the command, 4 for the password, a zero byte, readLock, the bank, 4 for the word
        // pointer and the data count byte make 14, then 2 per data word.
        Span<byte> sendBuffer = stackalloc byte[14 + (dataArray.Length << 1)];
        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.SyncBlockPermalockAny);
        pos += InsertUInt32(sendBuffer[pos..], password, 4);
        // A fixed zero byte always sits between the password and readLock; callers cannot set it.
        pos += InsertUInt8(sendBuffer[pos..], 0);
        pos += InsertUInt8(sendBuffer[pos..], readLock);
        pos += InsertUInt8(sendBuffer[pos..], (byte)tagMemoryBank);
        pos += InsertUInt32(sendBuffer[pos..], wordPointer, 4);
        // The data words follow with their count byte, as in SyncWriteDataAny.
        pos += InsertUInt16s(sendBuffer[pos..], dataArray, dataArray.Length, true, false);
        if (!_port.SendData(sendBuffer, pos)) return ReaderErrorCode.CommunicationError;
        return ReaderErrorCode.NoError;
    }

    #endregion

    #region 永久锁定指定标签数据


    /// <summary>
    /// 永久锁定指定标签数据delegate
    /// </summary>
    public ResultHandlerSyncBlockPermalockSpecificDelegate? ResultHandlerSyncBlockPermalockSpecific { get; set; }

    /// <summary>
    /// 同步永久锁定小区数据(异步返回数据)
    /// </summary>
    /// <param name="epc">标签epc区数据</param>
    /// <param name="password">密码</param>
    /// <param name="readLock">读锁定</param>
    /// <param name="tagMemoryBank">标签区</param>
    /// <param name="wordPointer">起始地址</param>
    /// <param name="data">数据</param>
    /// <returns></returns>
    public ReaderErrorCode SyncBlockPermalockSpecific(EPC epc, uint password, byte readLock, TagMemoryBank tagMemoryBank, uint wordPointer, IEnumerable<ushort> data)
    {
        // The EPC is checked first since it sizes the buffer.
        ArgumentNullException.ThrowIfNull(epc, nameof(epc));
        ArgumentNullException.ThrowIfNull(data, nameof(data));
        var dataArray = data as ushort[] ?? data.ToArray();
        // Same one-byte count limit of 255 words.
        ArgumentOutOfRangeException.ThrowIfGreaterThan(dataArray.Length, byte.MaxValue, nameof(data));
        int pos = 0;
        // The 14 bytes of the Any form plus the EPC field (1 + 2 per EPC word) and the 2 bytes per
        // data word. A 6-word EPC with one data word gives 14 + 12 + 1 + 2 = 29 bytes.
        Span<byte> sendBuffer = stackalloc byte[14 + (epc.GetEPCWordLength() << 1) + 1 + (dataArray.Length << 1)];
        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.SyncBlockPermalockSpecific);
        pos += InsertEPC(sendBuffer[pos..], epc);
        pos += InsertUInt32(sendBuffer[pos..], password, 4);
        // Same fixed zero byte before readLock as in SyncBlockPermalockAny.
        pos += InsertUInt8(sendBuffer[pos..], 0);
        pos += InsertUInt8(sendBuffer[pos..], readLock);
        pos += InsertUInt8(sendBuffer[pos..], (byte)tagMemoryBank);
        pos += InsertUInt32(sendBuffer[pos..], wordPointer, 4);
        pos += InsertUInt16s(sendBuffer[pos..], dataArray, dataArray.Length, true, false);
        if (!_port.SendData(sendBuffer, pos)) return ReaderErrorCode.CommunicationError;
        return ReaderErrorCode.NoError;
    }

    #endregion

    #region 未知指令

    #region 认证任意标签数据


    /// <summary>
    /// A settable handler slot for the authenticate-any command; the send methods in this file do
    /// not call it.
    /// </summary>
    public ResultHandlerSyncAuthenticateAnyDelegate? ResultHandlerSyncAuthenticateAny { get; set; }

    /// <summary>
    /// Sends the message to every tag in the field; each tag's answer comes back in its record's
    /// Gen2V2Message.
    /// </summary>
    public ReaderErrorCode SyncAuthenticateAny(uint password, Gen2V2Message message)
    {
        // Authenticate carries a password but no read section, so read is null.
        return SendTagMessage(HostCommCommand.SyncAuthenticateAny, null, password, null, message);
    }

    #endregion

    #region 认证指定标签数据


    /// <summary>
    /// A settable handler slot for the authenticate-specific command; nothing in this file reads
    /// it.
    /// </summary>
    public ResultHandlerSyncAuthenticateSpecificDelegate? ResultHandlerSyncAuthenticateSpecific { get; set; }

    /// <summary>
    /// Sends the message to the tag with the given EPC; its answer comes back in its record's
    /// Gen2V2Message.
    /// </summary>
    public ReaderErrorCode SyncAuthenticateSpecific(EPC epc, uint password, Gen2V2Message message)
    {
        // The null check is needed because SendTagMessage treats a null EPC as the layout without
        // an EPC field.
        ArgumentNullException.ThrowIfNull(epc, nameof(epc));
        return SendTagMessage(HostCommCommand.SyncAuthenticateSpecific, epc, password, null, message);
    }

    /// <summary>
    /// The frame of the commands that carry a message to the tags: command, the EPC when one is
    /// named, the password when there is one, the read (bank, word pointer, word count) when there
    /// is one, then the message's length in bits as 2 bytes and its bytes.
    /// </summary>
    private ReaderErrorCode SendTagMessage(HostCommCommand hostCommCommand, EPC? epc, uint? password, MultiReadDataCall? read, Gen2V2Message message)
    {
        // A null message throws before any sizing.
        ArgumentNullException.ThrowIfNull(message, nameof(message));
        // The bit length goes into the frame as 2 bytes, so anything above 65535 bits throws
        // before a buffer is built.
        ArgumentOutOfRangeException.ThrowIfGreaterThan(message.MessageLength, ushort.MaxValue, nameof(message));
        // The message bytes are used directly when they already are an array; otherwise they are
        // copied once.
        var messageBytes = message.Message as byte[] ?? message.Message.ToArray();
        // Bits are rounded up to whole bytes: 20 bits give (20 + 7) / 8 = 3 bytes, 16 bits give 2,
        // and 0 bits give 0.
        int messageLength = (int)(message.MessageLength + 7) / 8;
        int pos = 0;
        // 2 for the command, the optional EPC field, 4 when a password is given, 6 for a read
        // (bank 1, pointer 4, count 1), 2 for the bit length, then the message bytes. With a
        // password, no EPC or read, and a 20-bit message: 2 + 4 + 2 + 3 = 11 bytes.
        Span<byte> sendBuffer = new byte[2 + (epc is null ? 0 : 1 + (epc.GetEPCWordLength() << 1)) + (password == null ? 0 : 4) + (read == null ? 0 : 6) + 2 + messageLength];
        pos += InsertCommand(sendBuffer[pos..], hostCommCommand);
        if (epc is not null)
            pos += InsertEPC(sendBuffer[pos..], epc);
        // A null password leaves the password field out entirely rather than sending zero.
        if (password is uint passwordValue)
            pos += InsertUInt32(sendBuffer[pos..], passwordValue, 4);
        // The read section is 6 bytes in the same bank, pointer and count order as the single
        // reads.
        if (read != null)
        {
            pos += InsertUInt8(sendBuffer[pos..], (byte)read.TagMemoryBank);
            pos += InsertUInt32(sendBuffer[pos..], read.WordPointer, 4);
            pos += InsertUInt8(sendBuffer[pos..], read.WordCount);
        }
        // The length is sent in bits, while only the rounded-up number of message bytes follows.
        pos += InsertUInt16(sendBuffer[pos..], (ushort)message.MessageLength);
        // false: no count byte goes before the message bytes, and the buffer reserves none.
        pos += InsertUInt8s(sendBuffer[pos..], messageBytes, messageLength, false, false);
        if (!_port.SendData(sendBuffer, pos)) return ReaderErrorCode.CommunicationError;
        return ReaderErrorCode.NoError;
    }

    /// <summary>
    /// The frame of the multi reads: command, the EPC when one is named, password, the number of
    /// reads and each read's bank, word pointer and word count.
    /// </summary>
    private ReaderErrorCode SendMultiReadData(HostCommCommand hostCommCommand, EPC? epc, uint password, IEnumerable<MultiReadDataCall> multiReadDataCalls)
    {
        // A null sequence throws before sizing.
        ArgumentNullException.ThrowIfNull(multiReadDataCalls, nameof(multiReadDataCalls));
        var calls = multiReadDataCalls as MultiReadDataCall[] ?? multiReadDataCalls.ToArray();
        // The number of reads is written as one byte, so more than 255 calls throws.
        ArgumentOutOfRangeException.ThrowIfGreaterThan(calls.Length, byte.MaxValue, nameof(multiReadDataCalls));
        int pos = 0;
        // 7 = 2 for the command, 4 for the password and 1 for the number of reads; each read adds
        // 6 (bank 1, pointer 4, word count 1). Two reads and no EPC give 7 + 12 = 19 bytes.
        Span<byte> sendBuffer = new byte[7 + (epc is null ? 0 : 1 + (epc.GetEPCWordLength() << 1)) + 6 * calls.Length];
        pos += InsertCommand(sendBuffer[pos..], hostCommCommand);
        // The EPC field appears only when an EPC is given, as in the other shared senders.
        if (epc is not null)
            pos += InsertEPC(sendBuffer[pos..], epc);
        pos += InsertUInt32(sendBuffer[pos..], password, 4);
        // The count is written before the reads so that the entries can be walked one after
        // another.
        pos += InsertUInt8(sendBuffer[pos..], (byte)calls.Length);
        foreach (var call in calls)
        {
            pos += InsertUInt8(sendBuffer[pos..], (byte)call.TagMemoryBank);
            pos += InsertUInt32(sendBuffer[pos..], call.WordPointer, 4);
            pos += InsertUInt8(sendBuffer[pos..], call.WordCount);
        }
        if (!_port.SendData(sendBuffer, pos)) return ReaderErrorCode.CommunicationError;
        return ReaderErrorCode.NoError;
    }

    #endregion

    #region 地区标签任意数据


    /// <summary>
    /// A settable handler slot for the untraceable-any command; nothing in this file reads it.
    /// </summary>
    public ResultHandlerSyncUntraceableAnyDelegate? ResultHandlerSyncUntraceableAny { get; set; }

    /// <summary>
    /// Sends the password and then five one-byte fields. The second byte packs untraceableEPC
    /// together with newEPCLength, and the remaining enums are each cast to a byte.
    /// </summary>
    public ReaderErrorCode SyncUntraceableAny(uint password, UntraceableU untraceableU, UntraceableEPC untraceableEPC, byte newEPCLength, UntraceableTID untraceableTID, UntraceableUser untraceableUser, UntraceableRange untraceableRange)
    {
        // newEPCLength has 5 bits in the frame, so values above 31 throw before anything is built.
        ArgumentOutOfRangeException.ThrowIfGreaterThan(newEPCLength, 31, nameof(newEPCLength));
        int pos = 0;
        // 11 bytes: 2 for the command, 4 for the password and 5 single-byte fields.
        Span<byte> sendBuffer = stackalloc byte[9 + 2];
        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.SyncUntraceableAny);
        pos += InsertUInt32(sendBuffer[pos..], password, 4);
        pos += InsertUInt8(sendBuffer[pos..], (byte)untraceableU);
        // untraceableEPC is shifted into the bits above bit 4 and newEPCLength fills the low 5
        // bits. untraceableEPC 1 with length 6 gives (1 << 5) | 6 = 0x26.
        pos += InsertUInt8(sendBuffer[pos..], (byte)(((byte)untraceableEPC << 5) | (newEPCLength & 0x1F)));
        pos += InsertUInt8(sendBuffer[pos..], (byte)untraceableTID);
        pos += InsertUInt8(sendBuffer[pos..], (byte)untraceableUser);
        pos += InsertUInt8(sendBuffer[pos..], (byte)untraceableRange);
        if (!_port.SendData(sendBuffer, pos)) return ReaderErrorCode.CommunicationError;
        return ReaderErrorCode.NoError;
    }

    #endregion

    #region 地区标签指定数据


    /// <summary>
    /// A settable handler slot for the untraceable-specific command; nothing in this file reads it.
    /// </summary>
    public ResultHandlerSyncUntraceableSpecificDelegate? ResultHandlerSyncUntraceableSpecific { get; set; }

    #endregion

    #endregion
}
