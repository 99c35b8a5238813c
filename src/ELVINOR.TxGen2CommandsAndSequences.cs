/*
 * Builds the reader's Gen2 tag commands and sequence commands as byte frames and sends each one
 * through the shared port. Every sender method follows the same steps. It checks any sequence
 * argument, sizes a buffer to the exact frame length, writes the 2-byte command code and then each
 * field in parameter order, and hands the buffer to SendData. The returned code only says whether
 * SendData accepted the frame. No reply is parsed here, and the result handler properties are just
 * settable slots kept beside their matching sender.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BraviLio
{
    public partial class ELVINOR : IDisposable
    {
        /// <summary>
        /// The single port that every method here passes its finished frame to. Being readonly, it
        /// can only be assigned in a constructor or initializer, so all calls share one instance.
        /// </summary>
        readonly Port _port;
        /// <summary>
        /// Result handler properties are only stored in this file; nothing here invokes them.
        /// </summary>
        public ResultHandlerTxGen2CommandSelectDelegate? ResultHandlerTxGen2CommandSelect { get; set; }
        /// <summary>
        /// Throws before anything is sent if mask is null or longer than 31 bytes. Otherwise it
        /// sends one frame whose size depends only on the mask length: an empty mask gives a
        /// 10-byte frame.
        /// </summary>
        public ReaderErrorCode TxGen2CommandSelect(byte target, byte action, TagMemoryBank tagMemoryBank, uint bitPointer, byte maskBitLength, IEnumerable<byte> mask)
        {
            // A null mask throws ArgumentNullException before any buffer is built, so no partial
            // frame reaches the port.
            ArgumentNullException.ThrowIfNull(mask);
            // An array argument is used as is; any other sequence is enumerated once into an
            // array, so later reads see the same bytes.
            var maskArray = mask as byte[] ?? mask.ToArray();
            // The mask is capped at 31 bytes, which also caps the stackalloc below at 41 bytes.
            ArgumentOutOfRangeException.ThrowIfGreaterThan(maskArray.Length, 0x1f, nameof(mask));
            // length is the write offset and also the final frame size. It starts at zero so the
            // command code lands at the start of the buffer.
            int length = 0;
            // Fixed part is 10 bytes: 2 command, 1 target, 1 action, 1 bank, 4 bit pointer, 1 mask
            // bit length. A 4-byte mask gives a 14-byte frame.
            Span<byte> sendBuffer = stackalloc byte[10 + maskArray.Length];
            // Every Insert helper returns the number of bytes it wrote. Adding that to length both
            // advances the write position and gives the byte count passed to SendData, so the
            // steps must stay in frame order.
            length += InsertCommand(sendBuffer[length..], HostCommCommand.TxGen2CommandSelect);
            // target and action each go out as one raw byte, with no range check on their values.
            length += InsertUInt8(sendBuffer[length..], target);
            length += InsertUInt8(sendBuffer[length..], action);
            // The enum is cast to a byte, so only its low 8 bits reach the frame.
            length += InsertUInt8(sendBuffer[length..], (byte)tagMemoryBank);
            // bitPointer uses all 4 bytes, so any uint value fits without loss, unlike the 3-byte
            // payload in the lock frame.
            length += InsertUInt32(sendBuffer[length..], bitPointer, 4);
            length += InsertUInt8(sendBuffer[length..], maskBitLength);
            // The whole mask array is sent. maskBitLength is passed through unchecked against the
            // array length.
            length += InsertUInt8s(sendBuffer[length..], maskArray, maskArray.Length, false, false);
            // NoError here only means the frame was handed to the port. The reader's answer is not
            // read in this method.
            if (!_port.SendData(sendBuffer, length))
            {
                // A false from SendData becomes CommunicationError. The stack buffer is discarded
                // with the method, and nothing is retried.
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }

        public ResultHandlerTxGen2CommandACKDelegate? ResultHandlerTxGen2CommandACK { get; set; }
        /// <summary>
        /// The ACK frame carries only the tag handle. There is no sequence argument, so this method
        /// has no validation step and no exception path of its own.
        /// </summary>
        public ReaderErrorCode TxGen2CommandACK(ushort tagHandle)
        {
            int length = 0;
            // 2 command + 2 handle = 4 bytes.
            Span<byte> sendBuffer = stackalloc byte[4];
            length += InsertCommand(sendBuffer[length..], HostCommCommand.TxGen2CommandACK);
            length += InsertUInt16(sendBuffer[length..], tagHandle);
            if (!_port.SendData(sendBuffer, length))
            {
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }

        public ResultHandlerTxGen2CommandNAKDelegate? ResultHandlerTxGen2CommandNAK { get; set; }
        /// <summary>
        /// NAK is the smallest frame in this file: the command code alone, with nothing to
        /// validate.
        /// </summary>
        public ReaderErrorCode TxGen2CommandNAK()
        {
            int length = 0;
            // A frame with no arguments is just the 2-byte command.
            Span<byte> sendBuffer = stackalloc byte[2];
            length += InsertCommand(sendBuffer[length..], HostCommCommand.TxGen2CommandNAK);
            if (!_port.SendData(sendBuffer, length))
            {
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }

        public ResultHandlerTxGen2CommandReqRNDelegate? ResultHandlerTxGen2CommandReqRN { get; set; }
        /// <summary>
        /// Same 4-byte shape as the ACK frame (command code followed by the tag handle), differing
        /// only in the command code written first.
        /// </summary>
        public ReaderErrorCode TxGen2CommandReqRN(ushort tagHandle)
        {
            int length = 0;
            Span<byte> sendBuffer = stackalloc byte[4];
            length += InsertCommand(sendBuffer[length..], HostCommCommand.TxGen2CommandReqRN);
            length += InsertUInt16(sendBuffer[length..], tagHandle);
            if (!_port.SendData(sendBuffer, length))
            {
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }

        public ResultHandlerTxGen2CommandAccessDelegate? ResultHandlerTxGen2CommandAccess { get; set; }
        /// <summary>
        /// The handle and one 16-bit password value are written unchanged. No encryption or
        /// splitting is done here, so the caller supplies the value exactly as it must appear in
        /// the frame.
        /// </summary>
        public ReaderErrorCode TxGen2CommandAccess(ushort tagHandle, ushort encryptedPassword)
        {
            int length = 0;
            // 2 command + 2 handle + 2 password half = 6 bytes.
            Span<byte> sendBuffer = stackalloc byte[6];
            length += InsertCommand(sendBuffer[length..], HostCommCommand.TxGen2CommandAccess);
            length += InsertUInt16(sendBuffer[length..], tagHandle);
            length += InsertUInt16(sendBuffer[length..], encryptedPassword);
            if (!_port.SendData(sendBuffer, length))
            {
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }

        public ResultHandlerTxGen2CommandReadDelegate? ResultHandlerTxGen2CommandRead { get; set; }
        /// <summary>
        /// wordCount is a single byte, so one read frame can ask for at most 255 words. Zero is not
        /// rejected and is sent as is.
        /// </summary>
        public ReaderErrorCode TxGen2CommandRead(ushort tagHandle, TagMemoryBank tagMemoryBank, uint wordPointer, byte wordCount)
        {
            int length = 0;
            // 2 command + 2 handle + 1 bank + 4 word pointer + 1 word count = 10 bytes.
            Span<byte> sendBuffer = stackalloc byte[10];
            length += InsertCommand(sendBuffer[length..], HostCommCommand.TxGen2CommandRead);
            length += InsertUInt16(sendBuffer[length..], tagHandle);
            length += InsertUInt8(sendBuffer[length..], (byte)tagMemoryBank);
            // The word pointer gets the full 4 bytes, matching the bit pointer in the select
            // frame.
            length += InsertUInt32(sendBuffer[length..], wordPointer, 4);
            length += InsertUInt8(sendBuffer[length..], wordCount);
            if (!_port.SendData(sendBuffer, length))
            {
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }

        public ResultHandlerTxGen2CommandWriteDelegate? ResultHandlerTxGen2CommandWrite { get; set; }
        /// <summary>
        /// Writes one 16-bit word per call. encryptedData is placed in the frame unchanged, and the
        /// method does no transformation of it.
        /// </summary>
        public ReaderErrorCode TxGen2CommandWrite(ushort tagHandle, TagMemoryBank tagMemoryBank, uint wordPointer, ushort encryptedData)
        {
            int length = 0;
            // Same header as the read frame, with a 2-byte data word in place of the 1-byte count:
            // 11 bytes.
            Span<byte> sendBuffer = stackalloc byte[11];
            length += InsertCommand(sendBuffer[length..], HostCommCommand.TxGen2CommandWrite);
            length += InsertUInt16(sendBuffer[length..], tagHandle);
            length += InsertUInt8(sendBuffer[length..], (byte)tagMemoryBank);
            length += InsertUInt32(sendBuffer[length..], wordPointer, 4);
            // The data word goes last, where the read frame has its 1-byte count, which makes this
            // frame one byte longer.
            length += InsertUInt16(sendBuffer[length..], encryptedData);
            if (!_port.SendData(sendBuffer, length))
            {
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }

        public ResultHandlerTxGen2CommandKillDelegate? ResultHandlerTxGen2CommandKill { get; set; }
        /// <summary>
        /// All four arguments go out unchecked. recommissioningBits and secondKillFlag are raw
        /// bytes the caller must already have set correctly.
        /// </summary>
        public ReaderErrorCode TxGen2CommandKill(ushort tagHandle, ushort encryptedKillPassword, byte recommissioningBits, byte secondKillFlag)
        {
            int length = 0;
            // 2 command + 2 handle + 2 password + 1 recommissioning + 1 second kill flag = 8
            // bytes.
            Span<byte> sendBuffer = stackalloc byte[8];
            length += InsertCommand(sendBuffer[length..], HostCommCommand.TxGen2CommandKill);
            length += InsertUInt16(sendBuffer[length..], tagHandle);
            // The kill password here is a 16-bit value. ExecuteKillSequence instead takes a 32-bit
            // password and writes all 4 bytes.
            length += InsertUInt16(sendBuffer[length..], encryptedKillPassword);
            length += InsertUInt8(sendBuffer[length..], recommissioningBits);
            length += InsertUInt8(sendBuffer[length..], secondKillFlag);
            if (!_port.SendData(sendBuffer, length))
            {
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }

        public ResultHandlerTxGen2CommandLockDelegate? ResultHandlerTxGen2CommandLock { get; set; }
        /// <summary>
        /// Example: a payload of 0x01ABCDEF sends only the three bytes of 0xABCDEF, and the frame
        /// stays 7 bytes whatever the high byte holds.
        /// </summary>
        public ReaderErrorCode TxGen2CommandLock(ushort tagHandle, uint payload)
        {
            int length = 0;
            // 2 command + 2 handle + 3 payload = 7 bytes.
            Span<byte> sendBuffer = stackalloc byte[7];
            length += InsertCommand(sendBuffer[length..], HostCommCommand.TxGen2CommandLock);
            length += InsertUInt16(sendBuffer[length..], tagHandle);
            // Only the low 3 bytes of payload are written, so bits above 24 are dropped from the
            // frame.
            length += InsertUInt32(sendBuffer[length..], payload, 3);
            if (!_port.SendData(sendBuffer, length))
            {
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }
        public ResultHandlerTxGen2CommandBlockWriteDelegate? ResultHandlerTxGen2CommandBlockWrite { get; set; }
        /// <summary>
        /// A null data sequence throws, and so does one with more than 255 words. An empty sequence
        /// is accepted and yields a 10-byte frame carrying no words.
        /// </summary>
        public ReaderErrorCode TxGen2CommandBlockWrite(ushort tagHandle, TagMemoryBank tagMemoryBank, uint wordPointer, IEnumerable<ushort> data)
        {
            ArgumentNullException.ThrowIfNull(data);
            // As with the select mask, an array is used directly and any other sequence is
            // enumerated once, so its size and contents cannot change between the size check and
            // the copy.
            var dataArray = data as ushort[] ?? data.ToArray();
            // At most 255 words, which bounds the stackalloc below at 10 + 510 = 520 bytes.
            ArgumentOutOfRangeException.ThrowIfGreaterThan(dataArray.Length, 0xff, nameof(data));
            int length = 0;
            // Fixed part is 10 bytes (2 command, 2 handle, 1 bank, 4 pointer), plus 2 bytes per
            // word: 3 words give a 16-byte frame.
            Span<byte> sendBuffer = stackalloc byte[10 + dataArray.Length * sizeof(ushort)];
            length += InsertCommand(sendBuffer[length..], HostCommCommand.TxGen2CommandBlockWrite);
            length += InsertUInt16(sendBuffer[length..], tagHandle);
            length += InsertUInt8(sendBuffer[length..], (byte)tagMemoryBank);
            length += InsertUInt32(sendBuffer[length..], wordPointer, 4);
            // Writes all dataArray.Length words. With 3 words this call adds 6 bytes and length
            // ends at 16, exactly the buffer size.
            length += InsertUInt16s(sendBuffer[length..], dataArray, dataArray.Length, true, false);
            if (!_port.SendData(sendBuffer, length))
            {
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }

        public ResultHandlerTxGen2CommandBlockEraseDelegate? ResultHandlerTxGen2CommandBlockErase { get; set; }
        /// <summary>
        /// Erase uses the same field order as the read frame. wordCount is one byte, so at most 255
        /// words per frame, and zero passes through unchecked.
        /// </summary>
        public ReaderErrorCode TxGen2CommandBlockErase(ushort tagHandle, TagMemoryBank tagMemoryBank, uint wordPointer, byte wordCount)
        {
            int length = 0;
            // Same layout and size as the read frame: 10 bytes.
            Span<byte> sendBuffer = stackalloc byte[10];
            length += InsertCommand(sendBuffer[length..], HostCommCommand.TxGen2CommandBlockErase);
            length += InsertUInt16(sendBuffer[length..], tagHandle);
            length += InsertUInt8(sendBuffer[length..], (byte)tagMemoryBank);
            length += InsertUInt32(sendBuffer[length..], wordPointer, 4);
            length += InsertUInt8(sendBuffer[length..], wordCount);
            if (!_port.SendData(sendBuffer, length))
            {
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }

        public ResultHandlerTxGen2CommandQueryDelegate? ResultHandlerTxGen2CommandQuery { get; set; }
        /// <summary>
        /// The seven fields are written in parameter order, one byte each. The order of arguments
        /// at the call site therefore fixes their positions in the frame.
        /// </summary>
        public ReaderErrorCode TxGen2CommandQuery(byte divideRatio, byte millerMode, byte trExt, byte sel, byte session, byte target, byte initialQ)
        {
            int length = 0;
            // 2 command bytes, then seven 1-byte fields = 9 bytes. Field values are passed through
            // without range checks.
            Span<byte> sendBuffer = stackalloc byte[9];
            length += InsertCommand(sendBuffer[length..], HostCommCommand.TxGen2CommandQuery);
            length += InsertUInt8(sendBuffer[length..], divideRatio);
            length += InsertUInt8(sendBuffer[length..], millerMode);
            length += InsertUInt8(sendBuffer[length..], trExt);
            length += InsertUInt8(sendBuffer[length..], sel);
            length += InsertUInt8(sendBuffer[length..], session);
            length += InsertUInt8(sendBuffer[length..], target);
            length += InsertUInt8(sendBuffer[length..], initialQ);
            if (!_port.SendData(sendBuffer, length))
            {
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }

        public ResultHandlerTxGen2CommandQueryAdjustDelegate? ResultHandlerTxGen2CommandQueryAdjust { get; set; }
        /// <summary>
        /// session and adjustValue are sent as raw bytes. Any meaning or range for them is left to
        /// the reader.
        /// </summary>
        public ReaderErrorCode TxGen2CommandQueryAdjust(byte session, byte adjustValue)
        {
            int length = 0;
            // 2 command + 1 session + 1 adjust value = 4 bytes.
            Span<byte> sendBuffer = stackalloc byte[4];
            length += InsertCommand(sendBuffer[length..], HostCommCommand.TxGen2CommandQueryAdjust);
            length += InsertUInt8(sendBuffer[length..], session);
            length += InsertUInt8(sendBuffer[length..], adjustValue);
            if (!_port.SendData(sendBuffer, length))
            {
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }

        public ResultHandlerTxGen2CommandQueryRepDelegate? ResultHandlerTxGen2CommandQueryRep { get; set; }
        /// <summary>
        /// Only the session byte follows the command code. This is the smallest frame here that
        /// carries an argument.
        /// </summary>
        public ReaderErrorCode TxGen2CommandQueryRep(byte session)
        {
            int length = 0;
            // 2 command + 1 session = 3 bytes.
            Span<byte> sendBuffer = stackalloc byte[3];
            length += InsertCommand(sendBuffer[length..], HostCommCommand.TxGen2CommandQueryRep);
            length += InsertUInt8(sendBuffer[length..], session);
            if (!_port.SendData(sendBuffer, length))
            {
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }

        public ResultHandlerTxGen2CommandAuthenticateDelegate? ResultHandlerTxGen2CommandAuthenticate { get; set; }
        /// <summary>
        /// The bit length drives the frame size, not the array length. 0 bits gives a 6-byte frame
        /// and accepts an empty message.
        /// </summary>
        public ReaderErrorCode TxGen2CommandAuthenticate(ushort tagHandle, ushort messageLengthInBits, IEnumerable<byte> message)
        {
            ArgumentNullException.ThrowIfNull(message);
            // Bits are rounded up to whole bytes, as for the custom command.
            int messageByteLength = (messageLengthInBits + 7) / 8;
            var messageArray = message as byte[] ?? message.ToArray();
            // Too few bytes for the bit length throws. Extra bytes pass the check but are not
            // sent. Example: 20 bits need (20 + 7) / 8 = 3 bytes, so a 4-byte array sends only its
            // first 3.
            ArgumentOutOfRangeException.ThrowIfLessThan(messageArray.Length, messageByteLength, nameof(message));
            int length = 0;
            // 2 command + 2 handle + 2 bit length, then the message bytes.
            Span<byte> sendBuffer = new byte[6 + messageByteLength];
            length += InsertCommand(sendBuffer[length..], HostCommCommand.TxGen2CommandAuthenticate);
            length += InsertUInt16(sendBuffer[length..], tagHandle);
            // The field carries the count in bits, not bytes. In the 20-bit example the frame
            // holds 20 here, followed by 3 message bytes.
            length += InsertUInt16(sendBuffer[length..], messageLengthInBits);
            length += InsertUInt8s(sendBuffer[length..], messageArray, messageByteLength, false, false);
            if (!_port.SendData(sendBuffer, length))
            {
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }

        public ResultHandlerTxSJ5511AuthenticateOBUDelegate? ResultHandlerTxSJ5511AuthenticateOBU { get; set; }
        /// <summary>
        /// The frame always has a fixed 18 bytes. The r96 check below is the only way this method
        /// throws besides a null argument.
        /// </summary>
        public ReaderErrorCode TxSJ5511AuthenticateOBU(ushort tagHandle, bool tc, byte rfu, IEnumerable<byte> r96)
        {
            ArgumentNullException.ThrowIfNull(r96);
            var r96Array = r96 as byte[] ?? r96.ToArray();
            // r96 must hold at least 12 bytes. Only the first 12 are copied, so longer input is
            // truncated without error.
            ArgumentOutOfRangeException.ThrowIfLessThan(r96Array.Length, 0x0c, nameof(r96));
            int length = 0;
            // 2 command + 2 handle + 1 tc + 1 rfu + 12 r96 = 18 bytes.
            Span<byte> sendBuffer = stackalloc byte[18];
            length += InsertCommand(sendBuffer[length..], HostCommCommand.TxSJ5511AuthenticateOBU);
            length += InsertUInt16(sendBuffer[length..], tagHandle);
            // tc takes one byte in the frame, as the 18-byte total shows.
            length += InsertBool(sendBuffer[length..], tc);
            length += InsertUInt8(sendBuffer[length..], rfu);
            length += InsertUInt8s(sendBuffer[length..], r96Array, 0x0c, false, false);
            if (!_port.SendData(sendBuffer, length))
            {
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }

        public ResultHandlerOpenNonInventoriedTagAndSJ5511AuthenticateOBUDelegate? ResultHandlerOpenNonInventoriedTagAndSJ5511AuthenticateOBU { get; set; }
        /// <summary>
        /// Throws on null r96 or on fewer than 12 bytes, the same rules as TxSJ5511AuthenticateOBU.
        /// No tag handle is sent; flags is the only per-call selector.
        /// </summary>
        public ReaderErrorCode OpenNonInventoriedTagAndSJ5511AuthenticateOBU(byte flags, bool tc, byte rfu, IEnumerable<byte> r96)
        {
            ArgumentNullException.ThrowIfNull(r96);
            var r96Array = r96 as byte[] ?? r96.ToArray();
            // The same 12-byte minimum applies. Only the first 12 bytes are copied, so a longer
            // r96 is cut short without error.
            ArgumentOutOfRangeException.ThrowIfLessThan(r96Array.Length, 0x0c, nameof(r96));
            int length = 0;
            // Same layout as TxSJ5511AuthenticateOBU, with a 1-byte flags field in place of the
            // 2-byte handle: 2 + 1 + 1 + 1 + 12 = 17 bytes.
            Span<byte> sendBuffer = stackalloc byte[17];
            length += InsertCommand(sendBuffer[length..], HostCommCommand.OpenNonInventoriedTagAndSJ5511AuthenticateOBU);
            length += InsertUInt8(sendBuffer[length..], flags);
            length += InsertBool(sendBuffer[length..], tc);
            length += InsertUInt8(sendBuffer[length..], rfu);
            length += InsertUInt8s(sendBuffer[length..], r96Array, 0x0c, false, false);
            if (!_port.SendData(sendBuffer, length))
            {
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }

        public ResultHandlerTxGen2CommandCustomCommandDelegate? ResultHandlerTxGen2CommandCustomCommand { get; set; }
        /// <summary>
        /// dataLengthInBits is a byte, so at most (255 + 7) / 8 = 32 bytes are computed. The cap
        /// below allows 31. Example: 0 bits give a 5-byte frame and accept empty data.
        /// </summary>
        public ReaderErrorCode TxGen2CommandCustomCommand(byte dataLengthInBits, IEnumerable<byte> data, byte answerBitCount, byte flagRegister)
        {
            ArgumentNullException.ThrowIfNull(data);
            // Bits are rounded up to whole bytes: 12 bits need (12 + 7) / 8 = 2 bytes, 8 bits need
            // 1, and 0 bits need 0.
            int dataByteLength = (dataLengthInBits + 7) / 8;
            var dataArray = data as byte[] ?? data.ToArray();
            ArgumentOutOfRangeException.ThrowIfGreaterThan(dataArray.Length, 0x1f, nameof(data));
            // The array must hold at least the bytes the bit length needs. The upper cap of 31
            // bytes means bit lengths above 248 (which need 32 bytes) always throw.
            ArgumentOutOfRangeException.ThrowIfLessThan(dataArray.Length, dataByteLength, nameof(data));
            int length = 0;
            // The frame is 2 command bytes, 1 bit length byte, the data bytes, then 1 answer bit
            // count and 1 flag byte. With 12 bits that is 3 + 2 + 1 + 1 = 7 bytes.
            Span<byte> sendBuffer = stackalloc byte[3 + dataByteLength + 1 + 1];
            length += InsertCommand(sendBuffer[length..], HostCommCommand.TxGen2CommandCustomCommand);
            // The bit count is sent, not the byte count. With 12 bits the frame holds 12 here and
            // 2 data bytes follow.
            length += InsertUInt8(sendBuffer[length..], dataLengthInBits);
            // Only the first dataByteLength bytes are sent; any further bytes in data are ignored.
            length += InsertUInt8s(sendBuffer[length..], dataArray, dataByteLength, false, false);
            // answerBitCount and flagRegister come after the data, so their offsets in the frame
            // move with dataByteLength.
            length += InsertUInt8(sendBuffer[length..], answerBitCount);
            length += InsertUInt8(sendBuffer[length..], flagRegister);
            if (!_port.SendData(sendBuffer, length))
            {
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }

        public ResultHandlerDirectBulkGetEPCsDelegate? ResultHandlerDirectBulkGetEPCs { get; set; }
        /// <summary>
        /// timeToRead is written as a 2-byte value without any range check. Its unit is not set by
        /// this method.
        /// </summary>
        public ReaderErrorCode DirectBulkGetEPCs(ushort timeToRead)
        {
            int length = 0;
            // 2 command + 2-byte read time = 4 bytes.
            Span<byte> sendBuffer = stackalloc byte[4];
            length += InsertCommand(sendBuffer[length..], HostCommCommand.DirectBulkGetEPCs);
            length += InsertUInt16(sendBuffer[length..], timeToRead);
            if (!_port.SendData(sendBuffer, length))
            {
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }

        public ResultHandlerSelectFrequencyAndSwitchCarrierOnDelegate? ResultHandlerSelectFrequencyAndSwitchCarrierOn { get; set; }
        /// <summary>
        /// Takes no arguments, so the frame is the 2-byte command code alone, sized like the NAK
        /// frame.
        /// </summary>
        public ReaderErrorCode SelectFrequencyAndSwitchCarrierOn()
        {
            int length = 0;
            Span<byte> sendBuffer = stackalloc byte[2];
            length += InsertCommand(sendBuffer[length..], HostCommCommand.SelectFrequencyAndSwitchCarrierOn);
            if (!_port.SendData(sendBuffer, length))
            {
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }

        public ResultHandlerExecuteAccessSequenceDelegate? ResultHandlerExecuteAccessSequence { get; set; }
        /// <summary>
        /// The whole 32-bit password is sent in one frame, in contrast to the 16-bit value that
        /// TxGen2CommandAccess takes.
        /// </summary>
        public ReaderErrorCode ExecuteAccessSequence(ushort tagHandle, uint password)
        {
            int length = 0;
            // The full 32-bit password is sent as 4 bytes: 2 command + 2 handle + 4 = 8 bytes.
            Span<byte> sendBuffer = stackalloc byte[8];
            length += InsertCommand(sendBuffer[length..], HostCommCommand.ExecuteAccessSequence);
            length += InsertUInt16(sendBuffer[length..], tagHandle);
            length += InsertUInt32(sendBuffer[length..], password, 4);
            if (!_port.SendData(sendBuffer, length))
            {
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }

        public ResultHandlerExecuteKillSequenceDelegate? ResultHandlerExecuteKillSequence { get; set; }
        /// <summary>
        /// Adds one recommissioning byte after the 4-byte password. There is no second kill flag
        /// here, unlike TxGen2CommandKill.
        /// </summary>
        public ReaderErrorCode ExecuteKillSequence(ushort tagHandle, uint password, byte recommissioningBits)
        {
            int length = 0;
            // The access sequence frame plus 1 recommissioning byte = 9 bytes.
            Span<byte> sendBuffer = stackalloc byte[9];
            length += InsertCommand(sendBuffer[length..], HostCommCommand.ExecuteKillSequence);
            length += InsertUInt16(sendBuffer[length..], tagHandle);
            length += InsertUInt32(sendBuffer[length..], password, 4);
            // recommissioningBits is the last byte and fills the ninth slot, so the buffer is used
            // exactly.
            length += InsertUInt8(sendBuffer[length..], recommissioningBits);
            if (!_port.SendData(sendBuffer, length))
            {
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }

        public ResultHandlerExecuteWriteSequenceDelegate? ResultHandlerExecuteWriteSequence { get; set; }
        /// <summary>
        /// The data word is written unchanged, with no encryption step. Otherwise the layout and
        /// size match the write frame.
        /// </summary>
        public ReaderErrorCode ExecuteWriteSequence(ushort tagHandle, TagMemoryBank tagMemoryBank, uint wordPointer, ushort data)
        {
            int length = 0;
            // Same layout as TxGen2CommandWrite, with a plain data word: 11 bytes.
            Span<byte> sendBuffer = stackalloc byte[11];
            length += InsertCommand(sendBuffer[length..], HostCommCommand.ExecuteWriteSequence);
            length += InsertUInt16(sendBuffer[length..], tagHandle);
            length += InsertUInt8(sendBuffer[length..], (byte)tagMemoryBank);
            length += InsertUInt32(sendBuffer[length..], wordPointer, 4);
            // The data word is the last field. Its 2 bytes bring length to 11, the full buffer.
            length += InsertUInt16(sendBuffer[length..], data);
            if (!_port.SendData(sendBuffer, length))
            {
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }

        public ResultHandlerSyncGetEPCsDelegate? ResultHandlerSyncGetEPCs { get; set; }
        /// <summary>
        /// Another command-only frame: 2 bytes, nothing to validate, and the return value only
        /// reports whether SendData accepted it.
        /// </summary>
        public ReaderErrorCode SyncGetEPCs()
        {
            int length = 0;
            Span<byte> sendBuffer = stackalloc byte[2];
            length += InsertCommand(sendBuffer[length..], HostCommCommand.SyncGetEPCs);
            if (!_port.SendData(sendBuffer, length))
            {
                return ReaderErrorCode.CommunicationError;
            }
            return ReaderErrorCode.NoError;
        }

        public ResultHandlerSyncBulkGetEPCsDelegate? ResultHandlerSyncBulkGetEPCs { get; set; }
    }
}
