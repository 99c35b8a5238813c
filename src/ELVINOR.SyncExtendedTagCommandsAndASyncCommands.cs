using System;
using System.Collections.Generic;
using System.Linq;

namespace BraviLio
{
    public partial class ELVINOR : IDisposable
    {
        /// <summary>
        /// Builds and sends the untraceable command for one tag, addressed by its EPC. NoError only
        /// means the frame was handed to the port; the reader's result comes back separately
        /// through a handler.
        /// </summary>
        public ReaderErrorCode SyncUntraceableSpecific(EPC epc, uint password, UntraceableU untraceableU, UntraceableEPC untraceableEPC, byte newEPCLength, UntraceableTID untraceableTID, UntraceableUser untraceableUser, UntraceableRange untraceableRange)
        {
            ArgumentNullException.ThrowIfNull(epc);
            // The new EPC length has to fit in the low 5 bits of a shared byte (see the packing
            // below), so anything above 31 is rejected here rather than silently truncated.
            ArgumentOutOfRangeException.ThrowIfGreaterThan(newEPCLength, 31, nameof(newEPCLength));
            int pos = 0;
            // The frame is 2 command bytes, then the EPC (1 length byte plus 2 bytes per word),
            // then a 4-byte password and five 1-byte fields: 2 + 1 + 4 + 5 = 12 fixed bytes. For
            // example, a 6-word EPC gives 12 + 12 = 24 bytes.
            Span<byte> data = stackalloc byte[12 + (epc.GetEPCWordLength() << 1)];
            // Each Insert call returns the number of bytes it wrote, so pos always points at the
            // next free byte. The fields must be inserted in exactly this order because the reader
            // parses the frame by position.
            pos += InsertCommand(data[pos..], HostCommCommand.SyncUntraceableSpecific);
            pos += InsertEPC(data[pos..], epc);
            pos += InsertUInt32(data[pos..], password);
            pos += InsertUInt8(data[pos..], (byte)untraceableU);
            // Packs untraceableEPC into bits 7..5 and newEPCLength into bits 4..0. For example,
            // untraceableEPC = 1 and length 6 give (1 << 5) | 6 = 0x26. Only the enum's low 3 bits
            // survive the shift into a byte.
            pos += InsertUInt8(data[pos..], (byte)((byte)untraceableEPC << 5 | (newEPCLength & 31)));
            pos += InsertUInt8(data[pos..], (byte)untraceableTID);
            pos += InsertUInt8(data[pos..], (byte)untraceableUser);
            pos += InsertUInt8(data[pos..], (byte)untraceableRange);
            // Only the first pos bytes are sent. A failed send maps to CommunicationError, and no
            // other error is reported from here.
            return !_port.SendData(data, pos) ? ReaderErrorCode.CommunicationError : ReaderErrorCode.NoError;
        }


        /// <summary>
        /// Invoked with the reader's answer to SyncWriteEPCSpecific. It stays null until a caller
        /// assigns it.
        /// </summary>
        public ResultHandlerSyncWriteEPCSpecificDelegate ResultHandlerSyncWriteEPCSpecific
        {
            get;
            set;
        }



        /// <summary>
        /// Rewrites the EPC of the tag that currently carries epc. Both EPCs are length-prefixed in
        /// the frame, so they may differ in length.
        /// </summary>
        public ReaderErrorCode SyncWriteEPCSpecific(EPC epc, uint password, EPC newEPC)
        {
            ArgumentNullException.ThrowIfNull(epc);
            ArgumentNullException.ThrowIfNull(newEPC);
            int pos = 0;
            // 2 command + (1 + 2w) old EPC + 4 password + (1 + 2n) new EPC, which is where 7 + 1
            // comes from. For example, with w = 6 and n = 8: 8 + 12 + 16 = 36 bytes.
            Span<byte> data = stackalloc byte[7 + (epc.GetEPCWordLength() << 1) + 1 + (newEPC.GetEPCWordLength() << 1)];
            pos += InsertCommand(data[pos..], HostCommCommand.SyncWriteEPCSpecific);
            pos += InsertEPC(data[pos..], epc);
            pos += InsertUInt32(data[pos..], password);
            pos += InsertEPC(data[pos..], newEPC);
            return !_port.SendData(data, pos) ? ReaderErrorCode.CommunicationError : ReaderErrorCode.NoError;
        }


        public ResultHandlerSyncWriteEPCToSingleTagDelegate ResultHandlerSyncWriteEPCToSingleTag
        {
            get;
            set;
        }

        /// <summary>
        /// write the EPC to the single tag.
        /// </summary>
        /// <param name="password">
        /// password to access tag.
        /// </param>
        /// <param name="newEPC">
        /// new EPC to be written.
        /// </param>
        /// <seealso cref="ResultHandlerSyncWriteEPCToSingleTag"/>
        /// <returns>
        /// <para>ReaderErrorCode:</para>
        /// </returns>
        public ReaderErrorCode SyncWriteEPCToSingleTag(uint password, EPC newEPC)
        {
            ArgumentNullException.ThrowIfNull(newEPC);
            int pos = 0;
            // 2 command + 4 password + the EPC's 1 length byte = 7 fixed bytes, plus 2 per EPC
            // word. No target EPC is sent, so the reader applies the write to whichever single tag
            // it finds.
            Span<byte> data = stackalloc byte[7 + (newEPC.GetEPCWordLength() << 1)];
            pos += InsertCommand(data[pos..], HostCommCommand.SyncWriteEPCToSingleTag);
            pos += InsertUInt32(data[pos..], password);
            pos += InsertEPC(data[pos..], newEPC);
            return !_port.SendData(data, pos) ? ReaderErrorCode.CommunicationError : ReaderErrorCode.NoError;
        }


        public ResultHandlerSyncReadBufferAnyDelegate ResultHandlerSyncReadBufferAny
        {
            get;
            set;
        }

        /// <summary>
        /// read buffer from any tags.
        /// </summary>
        /// <param name="password">
        /// password to access tags.
        /// </param>
        /// <param name="wordPointer">
        /// word address.
        /// </param>
        /// <param name="bitCount">
        /// bit count to read.
        /// </param>
        /// <seealso cref="ResultHandlerSyncReadBufferAny"/>
        /// <returns>
        /// <para>ReaderErrorCode:</para>
        /// </returns>
        public ReaderErrorCode SyncReadBufferAny(uint password, ushort wordPointer, ushort bitCount)
        {
            int pos = 0;
            // Fixed size: 2 command + 4 password + 2 word pointer + 2 bit count = 10 bytes.
            Span<byte> data = stackalloc byte[10];
            pos += InsertCommand(data[pos..], HostCommCommand.SyncReadBufferAny);
            pos += InsertUInt32(data[pos..], password);
            pos += InsertUInt16(data[pos..], wordPointer);
            // The length is given in bits, not words, unlike the memory read commands further down
            // that take a word count.
            pos += InsertUInt16(data[pos..], bitCount);
            return !_port.SendData(data, pos) ? ReaderErrorCode.CommunicationError : ReaderErrorCode.NoError;
        }


        public ResultHandlerSyncReadBufferSpecificDelegate ResultHandlerSyncReadBufferSpecific
        {
            get;
            set;
        }

        /// <summary>
        /// read buffer from the specific tag.
        /// </summary>
        /// <param name="epc">
        /// a specific EPC.
        /// </param>
        /// <param name="password">
        /// password to access tag.
        /// </param>
        /// <param name="wordPointer">
        /// word address.
        /// </param>
        /// <param name="bitCount">
        /// bit count to read.
        /// </param>
        /// <seealso cref="ResultHandlerSyncReadBufferSpecific"/>
        /// <returns>
        /// <para>ReaderErrorCode:</para>
        /// </returns>
        public ReaderErrorCode SyncReadBufferSpecific(EPC epc, uint password, ushort wordPointer, ushort bitCount)
        {
            ArgumentNullException.ThrowIfNull(epc);
            int pos = 0;
            // 2 command + (1 + 2w) EPC + 4 password + 2 pointer + 2 bit count = 11 + 2w bytes.
            Span<byte> data = stackalloc byte[11 + (epc.GetEPCWordLength() << 1)];
            pos += InsertCommand(data[pos..], HostCommCommand.SyncReadBufferSpecific);
            pos += InsertEPC(data[pos..], epc);
            pos += InsertUInt32(data[pos..], password);
            pos += InsertUInt16(data[pos..], wordPointer);
            pos += InsertUInt16(data[pos..], bitCount);
            return !_port.SendData(data, pos) ? ReaderErrorCode.CommunicationError : ReaderErrorCode.NoError;
        }


        public ResultHandlerSyncReadAfterWriteAnyDelegate ResultHandlerSyncReadAfterWriteAny
        {
            get;
            set;
        }

        /// <summary>
        /// read data after write with any tags.
        /// </summary>
        /// <param name="password">
        /// password to access tags.
        /// </param>
        /// <param name="tagMemoryBank">
        /// <para>tag memory bank to be read.:</para>
        /// <para>- RFU (00)</para>
        /// <para>- EPC memory bank (01)</para>
        /// <para>- TID memory bank (10)</para>
        /// <para>- USER memory bank (11)</para>
        /// <para>e.g. If EPC memory bank is selected, EPC memory bank(EPC memory bank3 + EPC) is to be read.</para>
        /// </param>
        /// <param name="wordPointer">
        /// start word address.
        /// </param>
        /// <param name="data">
        /// data after write.
        /// </param>
        /// <seealso cref="ResultHandlerSyncReadAfterWriteAny"/>
        /// <returns>
        /// <para>ReaderErrorCode:</para>
        /// </returns>
        public ReaderErrorCode SyncReadAfterWriteAny(uint password, TagMemoryBank tagMemoryBank, uint wordPointer, IEnumerable<ushort> data)
        {
            ArgumentNullException.ThrowIfNull(data);
            // Reuses the caller's array when it is one; otherwise the sequence is enumerated
            // exactly once here.
            var dataArray = data as ushort[] ?? data.ToArray();
            // The word count is sent as one length byte, so at most 255 words fit. An empty
            // sequence is allowed and sends a count of zero.
            ArgumentOutOfRangeException.ThrowIfGreaterThan(dataArray.Length, 255, nameof(data));
            int pos = 0;
            // 2 command + 4 password + 1 bank + 4 pointer + 1 count byte = 12 fixed bytes, plus 2
            // per word. For example, 4 words give 12 + 8 = 20 bytes.
            Span<byte> dataToSend = stackalloc byte[12 + (dataArray.Length << 1)];
            pos += InsertCommand(dataToSend[pos..], HostCommCommand.SyncReadAfterWriteAny);
            pos += InsertUInt32(dataToSend[pos..], password);
            pos += InsertUInt8(dataToSend[pos..], (byte)tagMemoryBank);
            pos += InsertUInt32(dataToSend[pos..], wordPointer);
            // The true flag accounts for the count byte included in the size above; each ushort
            // then takes 2 bytes.
            pos += InsertUInt16s(dataToSend[pos..], dataArray, dataArray.Length, true, false);
            return !_port.SendData(dataToSend, pos) ? ReaderErrorCode.CommunicationError : ReaderErrorCode.NoError;
        }


        public ResultHandlerSyncReadAfterWriteSpecificDelegate ResultHandlerSyncReadAfterWriteSpecific
        {
            get;
            set;
        }

        /// <summary>
        /// read data after write with the specific tag.
        /// </summary>
        /// <param name="epc">
        /// a specific EPC.
        /// </param>
        /// <param name="password">
        /// password to access tag.
        /// </param>
        /// <param name="tagMemoryBank">
        /// <para>tag memory bank to be read.:</para>
        /// <para>- RFU (00)</para>
        /// <para>- EPC memory bank (01)</para>
        /// <para>- TID memory bank (10)</para>
        /// <para>- USER memory bank (11)</para>
        /// <para>e.g. If EPC memory bank is selected, EPC memory bank(EPC memory bank3 + EPC) is to be read.</para>
        /// </param>
        /// <param name="wordPointer">
        /// start word address.
        /// </param>
        /// <param name="data">
        /// data after write.
        /// </param>
        /// <seealso cref="ResultHandlerSyncReadAfterWriteSpecific"/>
        /// <returns>
        /// <para>ReaderErrorCode:</para>
        /// </returns>
        public ReaderErrorCode SyncReadAfterWriteSpecific(EPC epc, uint password, TagMemoryBank tagMemoryBank, uint wordPointer, IEnumerable<ushort> data)
        {
            ArgumentNullException.ThrowIfNull(epc);
            ArgumentNullException.ThrowIfNull(data);
            var dataArray = data as ushort[] ?? data.ToArray();
            ArgumentOutOfRangeException.ThrowIfGreaterThan(dataArray.Length, 255, nameof(data));
            int pos = 0;
            // As in the Any variant, with the target EPC (1 + 2w bytes) added after the command: 2
            // + 1 + 4 + 1 + 4 + 1 = 13 fixed bytes.
            Span<byte> dataToSend = stackalloc byte[13 + (epc.GetEPCWordLength() << 1) + (dataArray.Length << 1)];
            pos += InsertCommand(dataToSend[pos..], HostCommCommand.SyncReadAfterWriteSpecific);
            pos += InsertEPC(dataToSend[pos..], epc);
            pos += InsertUInt32(dataToSend[pos..], password);
            pos += InsertUInt8(dataToSend[pos..], (byte)tagMemoryBank);
            pos += InsertUInt32(dataToSend[pos..], wordPointer);
            pos += InsertUInt16s(dataToSend[pos..], dataArray, dataArray.Length, true, false);
            return !_port.SendData(dataToSend, pos) ? ReaderErrorCode.CommunicationError : ReaderErrorCode.NoError;
        }


        public ResultHandlerSyncSJ5511ActivateSecureModeAnyDelegate ResultHandlerSyncSJ5511ActivateSecureModeAny
        {
            get;
            set;
        }

        /// <summary>
        /// SJ/T 11801-2021ASJ/T 11473-2015 any
        /// </summary>
        /// <seealso cref="ResultHandlerSyncSJ5511ActivateSecureModeAny"/>
        /// <returns>
        /// <para>ReaderErrorCode:</para>
        /// </returns>
        public ReaderErrorCode SyncSJ5511ActivateSecureModeAny(uint password, byte rfu)
        {
            int pos = 0;
            // 2 command + 4 password + 1 rfu = 7 bytes.
            Span<byte> data = stackalloc byte[7];
            pos += InsertCommand(data[pos..], HostCommCommand.SyncSJ5511ActivateSecureModeAny);
            pos += InsertUInt32(data[pos..], password);
            pos += InsertUInt8(data[pos..], rfu);
            return !_port.SendData(data, pos) ? ReaderErrorCode.CommunicationError : ReaderErrorCode.NoError;
        }


        public ResultHandlerSyncSJ5511ActivateSecureModeSpecificDelegate ResultHandlerSyncSJ5511ActivateSecureModeSpecific
        {
            get;
            set;
        }

        /// <summary>
        /// SJ/T 11801-2021ASJ/T 11473-2015 specific
        /// </summary>
        /// <param name="epc">
        /// EPC
        /// </param>
        /// <seealso cref="ResultHandlerSyncSJ5511ActivateSecureModeSpecific"/>
        /// <returns>
        /// <para>ReaderErrorCode:</para>
        /// </returns>
        public ReaderErrorCode SyncSJ5511ActivateSecureModeSpecific(EPC epc, uint password, byte rfu)
        {
            ArgumentNullException.ThrowIfNull(epc);
            int pos = 0;
            // 2 command + (1 + 2w) EPC + 4 password + 1 rfu = 8 + 2w bytes.
            Span<byte> data = stackalloc byte[8 + (epc.GetEPCWordLength() << 1)];
            pos += InsertCommand(data[pos..], HostCommCommand.SyncSJ5511ActivateSecureModeSpecific);
            pos += InsertEPC(data[pos..], epc);
            pos += InsertUInt32(data[pos..], password);
            pos += InsertUInt8(data[pos..], rfu);
            return !_port.SendData(data, pos) ? ReaderErrorCode.CommunicationError : ReaderErrorCode.NoError;
        }


        public ResultHandlerSyncSJ5511AuthenticateOBUAnyDelegate ResultHandlerSyncSJ5511AuthenticateOBUAny
        {
            get;
            set;
        }

        /// <summary>
        /// SJ/T 11801-2021ASJ/T 11473-2015 any
        /// </summary>
        /// <seealso cref="ResultHandlerSyncSJ5511AuthenticateOBUAny"/>
        /// <returns>
        /// <para>ReaderErrorCode:</para>
        /// </returns>
        public ReaderErrorCode SyncSJ5511AuthenticateOBUAny(uint password, bool tc, byte rfu, IEnumerable<byte> r96)
        {
            ArgumentNullException.ThrowIfNull(r96);
            var r96Array = r96 as byte[] ?? r96.ToArray();
            // r96 must be exactly 12 bytes (96 bits). Any other length is rejected before anything
            // is sent.
            ArgumentOutOfRangeException.ThrowIfNotEqual(r96Array.Length, 12, nameof(r96));
            int pos = 0;
            // 2 command + 4 password + 1 tc + 1 rfu + 12 r96 = 20 bytes. The r96 bytes carry no
            // length prefix.
            Span<byte> data = stackalloc byte[20];
            pos += InsertCommand(data[pos..], HostCommCommand.SyncSJ5511AuthenticateOBUAny);
            pos += InsertUInt32(data[pos..], password);
            // The tc flag is sent as a full byte, 255 for true and 0 for false, rather than as 1
            // or 0.
            pos += InsertUInt8(data[pos..], tc ? (byte)255 : (byte)0);
            pos += InsertUInt8(data[pos..], rfu);
            // The false flag means no count byte is written, which matches the fixed 12 bytes
            // counted in the size.
            pos += InsertUInt8s(data[pos..], r96Array, r96Array.Length, false, false);
            return !_port.SendData(data, pos) ? ReaderErrorCode.CommunicationError : ReaderErrorCode.NoError;
        }


        public ResultHandlerSyncSJ5511AuthenticateOBUSpecificDelegate ResultHandlerSyncSJ5511AuthenticateOBUSpecific
        {
            get;
            set;
        }

        /// <summary>
        /// SJ/T 11801-2021ASJ/T 11473-2015 specific
        /// </summary>
        /// <param name="epc">
        /// EPC
        /// </param>
        /// <seealso cref="ResultHandlerSyncSJ5511AuthenticateOBUSpecific"/>
        /// <returns>
        /// <para>ReaderErrorCode:</para>
        /// </returns>
        public ReaderErrorCode SyncSJ5511AuthenticateOBUSpecific(EPC epc, uint password, bool tc, byte rfu, IEnumerable<byte> r96)
        {
            ArgumentNullException.ThrowIfNull(epc);
            ArgumentNullException.ThrowIfNull(r96);
            var r96Array = r96 as byte[] ?? r96.ToArray();
            ArgumentOutOfRangeException.ThrowIfNotEqual(r96Array.Length, 12, nameof(r96));
            int pos = 0;
            // Same layout as the Any variant with the target EPC inserted after the command: 20 +
            // 1 length byte + 2w.
            Span<byte> data = stackalloc byte[21 + (epc.GetEPCWordLength() << 1)];
            pos += InsertCommand(data[pos..], HostCommCommand.SyncSJ5511AuthenticateOBUSpecific);
            pos += InsertEPC(data[pos..], epc);
            pos += InsertUInt32(data[pos..], password);
            pos += InsertUInt8(data[pos..], tc ? (byte)255 : (byte)0);
            pos += InsertUInt8(data[pos..], rfu);
            pos += InsertUInt8s(data[pos..], r96Array, r96Array.Length, false, false);
            return !_port.SendData(data, pos) ? ReaderErrorCode.CommunicationError : ReaderErrorCode.NoError;
        }


        public ResultHandlerSyncMultiReadDataAnyDelegate ResultHandlerSyncMultiReadDataAny
        {
            get;
            set;
        }


        public ResultHandlerSyncMultiReadDataSpecificDelegate ResultHandlerSyncMultiReadDataSpecific
        {
            get;
            set;
        }

        /// <summary>
        /// Carries out each read on every tag in the field; each tag's results come back in its
        /// record's MultiReadDataResult, in the order of the reads.
        /// </summary>
        public ReaderErrorCode SyncMultiReadDataAny(uint password, IEnumerable<MultiReadDataCall> multiReadDataCalls)
        {
            return SendMultiReadData(HostCommCommand.SyncMultiReadDataAny, null, password, multiReadDataCalls);
        }

        /// <summary>
        /// Carries out each read on the tag with the given EPC.
        /// </summary>
        public ReaderErrorCode SyncMultiReadDataSpecific(EPC epc, uint password, IEnumerable<MultiReadDataCall> multiReadDataCalls)
        {
            ArgumentNullException.ThrowIfNull(epc);
            return SendMultiReadData(HostCommCommand.SyncMultiReadDataSpecific, epc, password, multiReadDataCalls);
        }


        public ResultHandlerSyncReadAndAuthenticateAnyDelegate ResultHandlerSyncReadAndAuthenticateAny
        {
            get;
            set;
        }


        public ResultHandlerSyncReadAndAuthenticateSpecificDelegate ResultHandlerSyncReadAndAuthenticateSpecific
        {
            get;
            set;
        }

        /// <summary>
        /// Reads wordCount words at wordPointer of the bank from every tag in the field and has each tag answer the message;
        /// the words and the answer come back in the tag's record.
        /// </summary>
        public ReaderErrorCode SyncReadAndAuthenticateAny(uint password, TagMemoryBank tagMemoryBank, uint wordPointer, byte wordCount, Gen2V2Message message)
        {
            return SendTagMessage(HostCommCommand.SyncReadAndAuthenticateAny, null, password, new MultiReadDataCall(tagMemoryBank, wordPointer, wordCount), message);
        }

        /// <summary>
        /// Reads wordCount words at wordPointer of the bank from the tag with the given EPC and has it answer the message.
        /// </summary>
        public ReaderErrorCode SyncReadAndAuthenticateSpecific(EPC epc, uint password, TagMemoryBank tagMemoryBank, uint wordPointer, byte wordCount, Gen2V2Message message)
        {
            ArgumentNullException.ThrowIfNull(epc);
            return SendTagMessage(HostCommCommand.SyncReadAndAuthenticateSpecific, epc, password, new MultiReadDataCall(tagMemoryBank, wordPointer, wordCount), message);
        }


        public ResultHandlerSyncRSSILedBarSpecificDelegate ResultHandlerSyncRSSILedBarSpecific
        {
            get;
            set;
        }

        /// <summary>
        /// RSSILEDBAR
        /// </summary>
        /// <param name="epc">
        /// EPC
        /// </param>
        /// <seealso cref="ResultHandlerSyncRSSILedBarSpecific"/>
        /// <returns>
        /// <para>ReaderErrorCode:</para>
        /// </returns>
        public ReaderErrorCode SyncRSSILedBarSpecific(EPC epc, RSSILedBarControlFlag rssiLedBarControlFlag, byte port)
        {
            ArgumentNullException.ThrowIfNull(epc);
            // 2 command + (1 + 2w) EPC + 1 flag + 1 port = 5 + 2w bytes.
            Span<byte> data = stackalloc byte[5 + (epc.GetEPCWordLength() << 1)];
            int pos = 0;
            pos += InsertCommand(data[pos..], HostCommCommand.SyncRSSILedBarSpecific);
            pos += InsertEPC(data[pos..], epc);
            pos += InsertUInt8(data[pos..], (byte)rssiLedBarControlFlag);
            pos += InsertUInt8(data[pos..], port);
            return !_port.SendData(data, pos) ? ReaderErrorCode.CommunicationError : ReaderErrorCode.NoError;
        }


        public ResultHandlerSyncSendChallengeAndGetResponseAnyDelegate ResultHandlerSyncSendChallengeAndGetResponseAny
        {
            get;
            set;
        }

        /// <summary>
        /// Sends the challenge to every tag in the field; each tag's response comes back in its
        /// record's Gen2V2Message.
        /// </summary>
        public ReaderErrorCode SyncSendChallengeAndGetResponseAny(Gen2V2Message challenge)
        {
            return SendTagMessage(HostCommCommand.SyncSendChallengeAndGetResponseAny, null, null, null, challenge);
        }


        public ResultHandlerASyncStopCommandDelegate ResultHandlerASyncStopCommand
        {
            get;
            set;
        }

        /// <seealso cref="ResultHandlerASyncStopCommand"/>
        /// <returns>
        /// <para>ReaderErrorCode:</para>
        /// </returns>
        public ReaderErrorCode ASyncStopCommand()
        {
            int pos = 0;
            // A bare 2-byte command frame with no parameters.
            Span<byte> data = stackalloc byte[2];
            pos += InsertCommand(data[pos..], HostCommCommand.ASyncStopCommand);
            return !_port.SendData(data, pos) ? ReaderErrorCode.CommunicationError : ReaderErrorCode.NoError;
        }


        public ResultHandlerASyncGetRawEPCsSyncDelegate ResultHandlerASyncGetRawEPCsSync
        {
            get;
            set;
        }


        public ResultHandlerASyncGetRawEPCsASyncDelegate ResultHandlerASyncGetRawEPCsASync
        {
            get;
            set;
        }

        /// <summary>
        /// Get raw EPCs from the tags in the air.
        /// </summary>
        /// <seealso cref="ResultHandlerASyncGetRawEPCsSync"/>
        /// <seealso cref="ResultHandlerASyncGetRawEPCsASync"/>
        /// <returns>
        /// <para>ReaderErrorCode:</para>
        /// </returns>
        public ReaderErrorCode ASyncGetRawEPCs()
        {
            int pos = 0;
            Span<byte> data = stackalloc byte[2];
            pos += InsertCommand(data[pos..], HostCommCommand.ASyncGetRawEPCs);
            return !_port.SendData(data, pos) ? ReaderErrorCode.CommunicationError : ReaderErrorCode.NoError;
        }


        public ResultHandlerASyncGetEPCsSyncDelegate ResultHandlerASyncGetEPCsSync
        {
            get;
            set;
        }


        public ResultHandlerASyncGetEPCsASyncDelegate ResultHandlerASyncGetEPCsASync
        {
            get;
            set;
        }

        /// <summary>
        /// EPC
        /// </summary>
        /// <seealso cref="ResultHandlerASyncGetEPCsSync"/>
        /// <seealso cref="ResultHandlerASyncGetEPCsASync"/>
        /// <returns>
        /// <para>ReaderErrorCode:</para>
        /// </returns>
        public ReaderErrorCode ASyncGetEPCs()
        {
            int pos = 0;
            Span<byte> data = stackalloc byte[2];
            pos += InsertCommand(data[pos..], HostCommCommand.ASyncGetEPCs);
            return !_port.SendData(data, pos) ? ReaderErrorCode.CommunicationError : ReaderErrorCode.NoError;
        }


        public ResultHandlerASyncReadDataAnySyncDelegate ResultHandlerASyncReadDataAnySync
        {
            get;
            set;
        }


        public ResultHandlerASyncReadDataAnyASyncDelegate ResultHandlerASyncReadDataAnyASync
        {
            get;
            set;
        }

        /// <param name="tagMemoryBank">
        /// <para>00 RFU </para>
        /// <para>01 EPC  </para>
        /// <para>10 TID </para>
        /// <para>11 USER  </para>
        /// </param>
        /// <seealso cref="ResultHandlerASyncReadDataAnySync"/>
        /// <seealso cref="ResultHandlerASyncReadDataAnyASync"/>
        /// <returns>
        /// <para>ReaderErrorCode:</para>
        /// </returns>
        public ReaderErrorCode ASyncReadDataAny(uint password, TagMemoryBank tagMemoryBank, uint wordPointer, byte wordCount)
        {
            int pos = 0;
            // Fixed size: 2 command + 4 password + 1 bank + 4 pointer + 1 word count = 12 bytes.
            // wordCount is a byte, so at most 255 words can be requested.
            Span<byte> data = stackalloc byte[12];
            pos += InsertCommand(data[pos..], HostCommCommand.ASyncReadDataAny);
            pos += InsertUInt32(data[pos..], password);
            pos += InsertUInt8(data[pos..], (byte)tagMemoryBank);
            pos += InsertUInt32(data[pos..], wordPointer);
            pos += InsertUInt8(data[pos..], wordCount);
            return !_port.SendData(data, pos) ? ReaderErrorCode.CommunicationError : ReaderErrorCode.NoError;
        }


        public ResultHandlerASyncReadDataUntilEndOfBankAnySyncDelegate ResultHandlerASyncReadDataUntilEndOfBankAnySync
        {
            get;
            set;
        }


        public ResultHandlerASyncReadDataUntilEndOfBankAnyASyncDelegate ResultHandlerASyncReadDataUntilEndOfBankAnyASync
        {
            get;
            set;
        }

        /// <summary>
        /// Read data until the end of the bank from air tags.
        /// </summary>
        /// <param name="password">
        /// Access password
        /// </param>
        /// <param name="tagMemoryBank">
        /// <para>00 RFU </para>
        /// <para>01 EPC  </para>
        /// <para>10 TID </para>
        /// <para>11 USER  </para>
        /// </param>
        /// <seealso cref="ResultHandlerASyncReadDataUntilEndOfBankAnySync"/>
        /// <seealso cref="ResultHandlerASyncReadDataUntilEndOfBankAnyASync"/>
        /// <returns>
        /// <para>ReaderErrorCode:</para>
        /// </returns>
        public ReaderErrorCode ASyncReadDataUntilEndOfBankAny(uint password, TagMemoryBank tagMemoryBank, uint wordPointer, byte wordCount)
        {
            int pos = 0;
            // Same 12-byte layout as ASyncReadDataAny; only the command code differs.
            Span<byte> data = stackalloc byte[12];
            pos += InsertCommand(data[pos..], HostCommCommand.ASyncReadDataUntilEndOfBankAny);
            pos += InsertUInt32(data[pos..], password);
            pos += InsertUInt8(data[pos..], (byte)tagMemoryBank);
            pos += InsertUInt32(data[pos..], wordPointer);
            pos += InsertUInt8(data[pos..], wordCount);
            return !_port.SendData(data, pos) ? ReaderErrorCode.CommunicationError : ReaderErrorCode.NoError;
        }


        public ResultHandlerASyncReadVarAnySyncDelegate ResultHandlerASyncReadVarAnySync
        {
            get;
            set;
        }


        public ResultHandlerASyncReadVarAnyASyncDelegate ResultHandlerASyncReadVarAnyASync
        {
            get;
            set;
        }

        /// <param name="tagMemoryBank">
        /// <para>00 RFU </para>
        /// <para>01 EPC  </para>
        /// <para>10 TID </para>
        /// <para>11 USER  </para>
        /// </param>
        /// <seealso cref="ResultHandlerASyncReadVarAnySync"/>
        /// <seealso cref="ResultHandlerASyncReadVarAnyASync"/>
        /// <returns>
        /// <para>ReaderErrorCode:</para>
        /// </returns>
        public ReaderErrorCode ASyncReadVarAny(uint password, TagMemoryBank tagMemoryBank, uint wordPointer, byte wordCount)
        {
            int pos = 0;
            // Same 12-byte layout as ASyncReadDataAny; only the command code differs.
            Span<byte> data = stackalloc byte[12];
            pos += InsertCommand(data[pos..], HostCommCommand.ASyncReadVarAny);
            pos += InsertUInt32(data[pos..], password);
            pos += InsertUInt8(data[pos..], (byte)tagMemoryBank);
            pos += InsertUInt32(data[pos..], wordPointer);
            pos += InsertUInt8(data[pos..], wordCount);
            return !_port.SendData(data, pos) ? ReaderErrorCode.CommunicationError : ReaderErrorCode.NoError;
        }


        public ResultHandlerASyncWriteDataAnySyncDelegate ResultHandlerASyncWriteDataAnySync
        {
            get;
            set;
        }


        public ResultHandlerASyncWriteDataAnyASyncDelegate ResultHandlerASyncWriteDataAnyASync
        {
            get;
            set;
        }

        /// <param name="tagMemoryBank">
        /// <para>00 RFU </para>
        /// <para>01 EPC  </para>
        /// <para>10 TID </para>
        /// <para>11 USER  </para>
        /// </param>
        /// <seealso cref="ResultHandlerASyncWriteDataAnySync"/>
        /// <seealso cref="ResultHandlerASyncWriteDataAnyASync"/>
        /// <returns>
        /// <para>ReaderErrorCode:</para>
        /// </returns>
        public ReaderErrorCode ASyncWriteDataAny(uint password, TagMemoryBank tagMemoryBank, uint wordPointer, IEnumerable<ushort> data)
        {
            ArgumentNullException.ThrowIfNull(data);
            var dataArray = data as ushort[] ?? data.ToArray();
            // The count travels as one byte, so at most 255 words. An empty sequence sends a count
            // of zero.
            ArgumentOutOfRangeException.ThrowIfGreaterThan(dataArray.Length, 255, nameof(data));
            int pos = 0;
            // 2 command + 4 password + 1 bank + 4 pointer + 1 count byte = 12 fixed bytes, plus 2
            // per word. For example, 3 words give 18 bytes.
            Span<byte> dataToSend = stackalloc byte[12 + (dataArray.Length << 1)];
            pos += InsertCommand(dataToSend[pos..], HostCommCommand.ASyncWriteDataAny);
            pos += InsertUInt32(dataToSend[pos..], password);
            pos += InsertUInt8(dataToSend[pos..], (byte)tagMemoryBank);
            pos += InsertUInt32(dataToSend[pos..], wordPointer);
            pos += InsertUInt16s(dataToSend[pos..], dataArray, dataArray.Length, true, false);
            return !_port.SendData(dataToSend, pos) ? ReaderErrorCode.CommunicationError : ReaderErrorCode.NoError;
        }


        public ResultHandlerASyncWriteMaskedDataAnySyncDelegate ResultHandlerASyncWriteMaskedDataAnySync
        {
            get;
            set;
        }


        public ResultHandlerASyncWriteMaskedDataAnyASyncDelegate ResultHandlerASyncWriteMaskedDataAnyASync
        {
            get;
            set;
        }

        /// <summary>
        /// Writes data with mask, as SyncWriteMaskedDataAny does, to each tag that comes into the
        /// field; the results arrive in the reports.
        /// </summary>
        /// <seealso cref="ResultHandlerASyncWriteMaskedDataAnySync"/>
        /// <seealso cref="ResultHandlerASyncWriteMaskedDataAnyASync"/>
        public ReaderErrorCode ASyncWriteMaskedDataAny(uint password, TagMemoryBank tagMemoryBank, uint wordPointer, IEnumerable<ushort> data, IEnumerable<ushort> mask)
        {
            return SendWriteMaskedData(HostCommCommand.ASyncWriteMaskedDataAny, null, password, tagMemoryBank, wordPointer, data, mask);
        }


        public ResultHandlerASyncBlockEraseAnySyncDelegate ResultHandlerASyncBlockEraseAnySync
        {
            get;
            set;
        }


        public ResultHandlerASyncBlockEraseAnyASyncDelegate ResultHandlerASyncBlockEraseAnyASync
        {
            get;
            set;
        }
    }
}
