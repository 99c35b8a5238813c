// Part of the stand-in reader (see StandInReader.cs), which stands in for the RFID reader device.
using System.Diagnostics;
using System.Net.Sockets;
using BraviLio;

namespace ReaderStandIn;

/// <summary>
/// Inventory and tag operations on the stand-in's tag population, once (Sync…) or for each tag that
/// comes into the field (ASync…). A reply carries, for each tag, the record that the extended result
/// flags select and then the command's data after the EPC.
/// </summary>
public partial class StandInReader
{
    private const int RoundMilliseconds = 40;

    private readonly List<StandInTag> _tags = [];
    private readonly Stopwatch _clock = Stopwatch.StartNew();

    public void AddTag(StandInTag tag) { lock (_lock) _tags.Add(tag); }

    public void RemoveTag(StandInTag tag) { lock (_lock) _tags.Remove(tag); }

    public IReadOnlyList<StandInTag> Tags { get { lock (_lock) return _tags.ToList(); } }

    private IEnumerable<StandInTag> Field => _tags.Where(tag => tag.InField && !tag.Killed);

    /// <summary>Writes what a tag operation gives after the EPC.</summary>
    private delegate void TagOperation(StandInTag tag, Reply reply);

    private Reply? AnswerTags(Socket client, HostCommCommand command, Request request, List<byte[]> after)
    {
        StandInTag[]? specific = null;
        if (command.ToString().EndsWith("Specific"))
        {
            var epc = request.Epc();
            specific = Field.Where(tag => tag.VisibleEpc.SequenceEqual(epc)).ToArray();
        }

        TagOperation? operation = TagOperationOf(command, request);
        if (operation == null)
            return command switch
            {
                HostCommCommand.SyncGetEPCs => TagReply(command, Field, null),
                HostCommCommand.SyncBulkGetEPCs or HostCommCommand.DirectBulkGetEPCs => TagReply(command, Field, null, request.U16()),
                HostCommCommand.StartInventory => Result(command, ResultFlag.NoError),
                HostCommCommand.SyncRSSILedBarSpecific => TagReply(command, specific!, null),
                HostCommCommand.ASyncGetEPCs or HostCommCommand.ASyncGetRawEPCs => StartAsync(client, command, null),
                HostCommCommand.ASyncStopCommand => StopAsync(client) ? Result(command, ResultFlag.NoError) : Result(command, ResultFlag.NoData),
                HostCommCommand.ASyncGetTagRate => Result(command, _async == null ? ResultFlag.NoData : ResultFlag.NoError).U16(TagRate()),
                _ => null,
            };

        if (command.ToString().StartsWith("ASync"))
            return StartAsync(client, command, operation);
        if (command == HostCommCommand.SyncWriteEPCToSingleTag && Field.Count() > 1)
            return Result(command, ResultFlag.MoreThanOneTagInField);
        return TagReply(command, specific ?? Field, operation);
    }

    /// <summary>The operation that a tag command carries out on each tag, read from its request.</summary>
    private TagOperation? TagOperationOf(HostCommCommand command, Request request)
    {
        switch (command)
        {
            case HostCommCommand.SyncReadDataAny or HostCommCommand.SyncReadDataSpecific or HostCommCommand.ASyncReadDataAny or HostCommCommand.ASyncReadDataRaw:
                {
                    var (password, bank, pointer, count) = (request.U32(), request.U8(), request.U32(), request.U8());
                    return (tag, reply) => Read(tag, password, bank, pointer, count, false, reply);
                }
            case HostCommCommand.SyncReadDataUntilEndOfBankAny or HostCommCommand.SyncReadDataUntilEndOfBankSpecific or HostCommCommand.ASyncReadDataUntilEndOfBankAny
                or HostCommCommand.SyncReadVarAny or HostCommCommand.SyncReadVarSpecific or HostCommCommand.ASyncReadVarAny:
                {
                    var (password, bank, pointer, count) = (request.U32(), request.U8(), request.U32(), request.U8());
                    return (tag, reply) => Read(tag, password, bank, pointer, count, true, reply);
                }
            case HostCommCommand.SyncWriteDataAny or HostCommCommand.SyncWriteDataSpecific or HostCommCommand.ASyncWriteDataAny:
                {
                    var (password, bank, pointer) = (request.U32(), request.U8(), request.U32());
                    var words = request.Words(request.U8());
                    return (tag, reply) => Write(tag, password, bank, pointer, words, null, false, reply);
                }
            case HostCommCommand.SyncWriteMaskedDataAny or HostCommCommand.SyncWriteMaskedDataSpecific or HostCommCommand.ASyncWriteMaskedDataAny:
                {
                    var (password, bank, pointer) = (request.U32(), request.U8(), request.U32());
                    int count = request.U8();
                    var (words, mask) = (request.Words(count), request.Words(count));
                    return (tag, reply) => Write(tag, password, bank, pointer, words, mask, false, reply);
                }
            case HostCommCommand.SyncReadAfterWriteAny or HostCommCommand.SyncReadAfterWriteSpecific or HostCommCommand.ASyncReadAfterWriteAny:
                {
                    var (password, bank, pointer) = (request.U32(), request.U8(), request.U32());
                    // the asynchronous command sends no word count: its words fill the request
                    var words = command == HostCommCommand.ASyncReadAfterWriteAny ? request.Words(request.Left / 2) : request.Words(request.U8());
                    return (tag, reply) => Write(tag, password, bank, pointer, words, null, true, reply);
                }
            case HostCommCommand.SyncBlockEraseAny or HostCommCommand.SyncBlockEraseSpecific or HostCommCommand.ASyncBlockEraseAny:
                {
                    var (password, bank, pointer, count) = (request.U32(), request.U8(), request.U32(), request.U8());
                    return (tag, reply) => Write(tag, password, bank, pointer, new ushort[count], null, false, reply);
                }
            case HostCommCommand.SyncWriteEPCSpecific or HostCommCommand.SyncWriteEPCToSingleTag:
                {
                    var (password, epc) = (request.U32(), request.Epc());
                    return (tag, reply) => WordsResult(reply, WriteEpc(tag, password, epc), []);
                }
            case HostCommCommand.SyncLockAny or HostCommCommand.SyncLockSpecific or HostCommCommand.ASyncLockAny:
                {
                    var (password, payload) = (request.U32(), request.U24());
                    return (tag, reply) => WordsResult(reply, Lock(tag, password, payload), []);
                }
            case HostCommCommand.SyncKillAny or HostCommCommand.SyncKillSpecific or HostCommCommand.ASyncKillAny:
                {
                    uint password = request.U32();
                    request.U8(); // recommissioning bits
                    return (tag, reply) => WordsResult(reply, Kill(tag, password), []);
                }
            case HostCommCommand.SyncBlockPermalockAny or HostCommCommand.SyncBlockPermalockSpecific or HostCommCommand.ASyncBlockPermalockAny:
                {
                    uint password = request.U32();
                    request.U8();
                    var (readLock, bank, blockPointer) = (request.U8(), request.U8(), request.U32());
                    var mask = request.Words(request.U8());
                    return (tag, reply) => Permalock(tag, password, readLock != 0, bank, blockPointer, mask, reply);
                }
            case HostCommCommand.SyncUntraceableAny or HostCommCommand.SyncUntraceableSpecific or HostCommCommand.ASyncUntraceableAny:
                {
                    var (password, u, epc, tid, user, range) = (request.U32(), request.U8(), request.U8(), request.U8(), request.U8(), request.U8());
                    return (tag, reply) => WordsResult(reply, Untraceable(tag, password, u, epc, tid, user), []);
                }
            case HostCommCommand.SyncAuthenticateAny or HostCommCommand.SyncAuthenticateSpecific or HostCommCommand.ASyncAuthenticateAny:
                {
                    var (password, message) = (request.U32(), Message(request));
                    return (tag, reply) =>
                    {
                        var error = Access(tag, password, out _);
                        if (error == TagErrorCode.NoError)
                            tag.ResponseBuffer = tag.Respond(message);
                        MessageReply(reply, error, tag.ResponseBuffer);
                    };
                }
            case HostCommCommand.SyncReadBufferAny or HostCommCommand.SyncReadBufferSpecific or HostCommCommand.ASyncReadBufferAny:
                {
                    var (password, wordPointer, bitCount) = (request.U32(), request.U16(), request.U16());
                    return (tag, reply) =>
                    {
                        var error = Access(tag, password, out _);
                        int start = wordPointer * 2, length = (bitCount + 7) / 8;
                        if (error == TagErrorCode.NoError && start + length > tag.ResponseBuffer.Length)
                            error = TagErrorCode.MemoryOverrun;
                        MessageReply(reply, error, error == TagErrorCode.NoError ? tag.ResponseBuffer[start..(start + length)] : [], bitCount);
                    };
                }
            case HostCommCommand.SyncReadAndAuthenticateAny or HostCommCommand.SyncReadAndAuthenticateSpecific or HostCommCommand.ASyncReadAndAuthenticateAny:
                {
                    var (password, bank, pointer, count) = (request.U32(), request.U8(), request.U32(), request.U8());
                    var message = Message(request);
                    return (tag, reply) =>
                    {
                        var error = ReadWords(tag, password, bank, pointer, count, out var words);
                        reply.U8((byte)error);
                        if (error != TagErrorCode.NoError)
                            return;
                        tag.ResponseBuffer = tag.Respond(message.Concat(words.SelectMany(BitConverter.GetBytes)));
                        reply.U8((byte)words.Length).Words(words).U16((ushort)(tag.ResponseBuffer.Length * 8)).Bytes(tag.ResponseBuffer);
                    };
                }
            case HostCommCommand.SyncSendChallengeAndGetResponseAny:
                {
                    var message = Message(request);
                    return (tag, reply) =>
                    {
                        tag.ResponseBuffer = tag.Respond(message);
                        reply.U16((ushort)(tag.ResponseBuffer.Length * 8)).Bytes(tag.ResponseBuffer);
                    };
                }
            case HostCommCommand.SyncMultiReadDataAny or HostCommCommand.SyncMultiReadDataSpecific or HostCommCommand.ASyncMultiReadDataAny:
                {
                    uint password = request.U32();
                    var calls = Enumerable.Range(0, request.U8()).Select(_ => (Bank: request.U8(), Pointer: request.U32(), Count: request.U8())).ToArray();
                    return (tag, reply) =>
                    {
                        reply.U32((uint)calls.Length);
                        foreach (var call in calls)
                        {
                            var error = ReadWords(tag, password, call.Bank, call.Pointer, call.Count, out var words);
                            reply.U8((byte)error);
                            if (error == TagErrorCode.NoError)
                                reply.U8((byte)words.Length).Words(words);
                        }
                    };
                }
            case HostCommCommand.SyncSJ5511ActivateSecureModeAny or HostCommCommand.SyncSJ5511ActivateSecureModeSpecific or HostCommCommand.ASyncSJ5511ActivateSecureModeAny:
                {
                    uint password = request.U32();
                    return (tag, reply) =>
                    {
                        var error = Access(tag, password, out bool secured);
                        if (error == TagErrorCode.NoError && !secured)
                            error = TagErrorCode.InsufficientPrivileges;
                        reply.U8((byte)error);
                        if (error == TagErrorCode.NoError)
                            reply.U8(1);
                        tag.SecureMode |= error == TagErrorCode.NoError;
                    };
                }
            case HostCommCommand.SyncSJ5511AuthenticateOBUAny or HostCommCommand.SyncSJ5511AuthenticateOBUSpecific or HostCommCommand.ASyncSJ5511AuthenticateOBUAny:
                {
                    var (password, tc, rfu, r96) = (request.U32(), request.U8(), request.U8(), request.Bytes(12));
                    return (tag, reply) =>
                    {
                        var error = Access(tag, password, out _);
                        reply.U8((byte)error);
                        if (error == TagErrorCode.NoError)
                            reply.U8(tc).Bytes(ObuCiphertext(tag, r96, tc));
                    };
                }
            default: return null;
        }
    }

    /// <summary>A message: its length in bits, then its bytes.</summary>
    private static byte[] Message(Request request) => request.Bytes((request.U16() + 7) / 8);

    private static void MessageReply(Reply reply, TagErrorCode error, byte[] message, int? bits = null)
    {
        reply.U8((byte)error);
        if (error == TagErrorCode.NoError)
            reply.U16((ushort)(bits ?? message.Length * 8)).Bytes(message);
    }

    /// <summary>The OBU's 32-byte answer to a 96-bit random number.</summary>
    private static byte[] ObuCiphertext(StandInTag tag, byte[] r96, byte tc) =>
        System.Security.Cryptography.HMACSHA256.HashData(tag.Key, r96.Append(tc).ToArray());

    /// <summary>
    /// The reply to a synchronous tag command: the result flag, and when tags answered, the
    /// extended result flags and each tag's record with its data after the EPC.
    /// </summary>
    private Reply TagReply(HostCommCommand command, IEnumerable<StandInTag> tags, TagOperation? operation, ushort timeToRead = 0)
    {
        var answering = tags.ToArray();
        if (answering.Length == 0)
            return Result(command, ResultFlag.NoTag);
        var reply = Result(command, ResultFlag.NoError).U8((byte)_settings.ExtendedResultFlag);
        foreach (var tag in answering)
        {
            TagRecord(reply, tag);
            operation?.Invoke(tag, reply);
        }
        return reply;
    }

    /// <summary>A tag's record with the fields that the extended result flags select, in the library's order.</summary>
    private void TagRecord(Reply reply, StandInTag tag, ushort? readCount = null)
    {
        var flags = _settings.ExtendedResultFlag;
        if (flags.HasFlag(ExtendedResultFlagMask.Antenna))
            reply.U8(_antenna);
        if (flags.HasFlag(ExtendedResultFlagMask.RSSI))
            reply.U8(tag.Rssi);
        if (flags.HasFlag(ExtendedResultFlagMask.Timestamp))
            reply.U32((uint)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() + _clockOffsetSeconds));
        if (flags.HasFlag(ExtendedResultFlagMask.ProtocolControl))
        {
            reply.U16(tag.PC);
            if ((tag.PC & 0x0200) != 0)
            {
                reply.U16(tag.XPC1);
                if ((tag.XPC1 & 0x8000) != 0)
                    reply.U16(tag.XPC2);
            }
        }
        if (flags.HasFlag(ExtendedResultFlagMask.FrequencyTagPhase))
            reply.U24(_frequency).U16((ushort)(_clock.ElapsedMilliseconds % 4096));
        if (flags.HasFlag(ExtendedResultFlagMask.RSSI_DBM))
            reply.I16(tag.RssiDbm);
        if (flags.HasFlag(ExtendedResultFlagMask.Timestamp_MS))
            reply.U64((ulong)(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + _clockOffsetSeconds * 1000));
        reply.Epc(tag.VisibleEpc);
        if (readCount is ushort count)
            reply.U16(count);
    }

    /// <summary>
    /// The access a password gives: a wrong one is refused; the tag's access password (or any
    /// password for a tag whose access password is 0) secures it; no password leaves it open.
    /// </summary>
    private static TagErrorCode Access(StandInTag tag, uint password, out bool secured)
    {
        secured = password == tag.AccessPassword;
        return secured || password == 0 ? TagErrorCode.NoError : TagErrorCode.AccessDenied;
    }

    /// <summary>Lock area of a bank: 0 kill/access passwords (by word), 2 EPC, 3 TID, 4 user.</summary>
    private static int LockArea(int bank, int word) => bank == StandInTag.Reserved ? (word < 2 ? 0 : 1) : bank + 1;

    private static bool Hidden(StandInTag tag, int bank, bool secured) =>
        !secured && ((bank == StandInTag.Tid && tag.HideTid) || (bank == StandInTag.User && tag.HideUser));

    private static TagErrorCode ReadWords(StandInTag tag, uint password, int bank, uint pointer, int count, out ushort[] words)
    {
        words = [];
        var error = Access(tag, password, out bool secured);
        if (error != TagErrorCode.NoError)
            return error;
        if (bank > StandInTag.User || Hidden(tag, bank, secured) || pointer > tag.Banks[bank].Length)
            return TagErrorCode.MemoryOverrun;
        if (count == 0)
            count = tag.Banks[bank].Length - (int)pointer;
        if (pointer + count > tag.Banks[bank].Length)
            return TagErrorCode.MemoryOverrun;
        if (bank == StandInTag.Reserved && !secured && Enumerable.Range((int)pointer, count).Any(word => tag.Locked[LockArea(bank, word)]))
            return TagErrorCode.MemoryLocked;
        words = tag.Banks[bank][(int)pointer..((int)pointer + count)];
        return TagErrorCode.NoError;
    }

    /// <summary>
    /// Reads words; a variable read stops at the bank's end and says whether more words remain.
    /// </summary>
    private static void Read(StandInTag tag, uint password, int bank, uint pointer, int count, bool variable, Reply reply)
    {
        bool more = false;
        if (variable && bank <= StandInTag.User && pointer <= tag.Banks[bank].Length)
        {
            int left = tag.Banks[bank].Length - (int)pointer;
            more = count != 0 && count < left;
            count = count == 0 ? left : Math.Min(count, left);
        }
        var error = ReadWords(tag, password, bank, pointer, count, out var words);
        if (!variable || error != TagErrorCode.NoError)
        {
            WordsResult(reply, error, words);
            return;
        }
        reply.U8((byte)error).U8((byte)(more ? 1 : 0)).U8((byte)words.Length).Words(words);
    }

    private static TagErrorCode WriteWords(StandInTag tag, uint password, int bank, uint pointer, ushort[] words, ushort[]? mask)
    {
        var error = Access(tag, password, out bool secured);
        if (error != TagErrorCode.NoError)
            return error;
        if (bank > StandInTag.User || Hidden(tag, bank, secured) || pointer + words.Length > tag.Banks[bank].Length)
            return TagErrorCode.MemoryOverrun;
        for (int index = 0; index < words.Length; index++)
        {
            int word = (int)pointer + index;
            if (tag.Permalocked.Contains((bank, word)) || (tag.Locked[LockArea(bank, word)] && !secured))
                return TagErrorCode.MemoryLocked;
        }
        for (int index = 0; index < words.Length; index++)
        {
            ref ushort target = ref tag.Banks[bank][(int)pointer + index];
            target = mask == null ? words[index] : (ushort)((target & ~mask[index]) | (words[index] & mask[index]));
        }
        return TagErrorCode.NoError;
    }

    private static void Write(StandInTag tag, uint password, int bank, uint pointer, ushort[] words, ushort[]? mask, bool readBack, Reply reply)
    {
        var error = WriteWords(tag, password, bank, pointer, words, mask);
        WordsResult(reply, error, readBack && error == TagErrorCode.NoError ? tag.Banks[bank][(int)pointer..((int)pointer + words.Length)] : []);
    }

    /// <summary>
    /// The data after the EPC of the word commands: the tag error and, after no error, the word
    /// count and the words (none for a write), so that the next tag's record starts after them.
    /// </summary>
    private static void WordsResult(Reply reply, TagErrorCode error, ushort[] words)
    {
        reply.U8((byte)error);
        if (error == TagErrorCode.NoError)
            reply.U8((byte)words.Length).Words(words);
    }

    private static TagErrorCode WriteEpc(StandInTag tag, uint password, ushort[] epc)
    {
        var error = Access(tag, password, out bool secured);
        if (error != TagErrorCode.NoError)
            return error;
        if (tag.Locked[LockArea(StandInTag.EpcBank, 2)] && !secured)
            return TagErrorCode.MemoryLocked;
        tag.SetEpc(epc);
        return TagErrorCode.NoError;
    }

    /// <summary>
    /// The lock payload: ten mask bits, then ten action bits, two for each area (kill password,
    /// access password, EPC, TID, user); the first of each pair is the password lock.
    /// </summary>
    private static TagErrorCode Lock(StandInTag tag, uint password, uint payload)
    {
        var error = Access(tag, password, out bool secured);
        if (error != TagErrorCode.NoError || !secured)
            return error == TagErrorCode.NoError ? TagErrorCode.InsufficientPrivileges : error;
        // Only the first bit of each mask pair and each action pair is used, for example mask bit
        // 19 and action bit 9 for the kill password. The second bits, which EPC Gen2 defines as
        // permalock bits, are ignored, so a payload meant to permalock an area only sets or clears
        // its password lock here.
        for (int area = 0; area < 5; area++)
        {
            if ((payload >> (19 - 2 * area) & 1) != 0)
                tag.Locked[area] = (payload >> (9 - 2 * area) & 1) != 0;
        }
        return TagErrorCode.NoError;
    }

    private static TagErrorCode Kill(StandInTag tag, uint password)
    {
        if (tag.KillPassword == 0 || password != tag.KillPassword)
            return TagErrorCode.AccessDenied;
        tag.Killed = true;
        return TagErrorCode.NoError;
    }

    /// <summary>Permalocks the blocks (one word each) of the mask, or reads back which are.</summary>
    private static void Permalock(StandInTag tag, uint password, bool lockBlocks, int bank, uint blockPointer, ushort[] mask, Reply reply)
    {
        var error = Access(tag, password, out bool secured);
        if (error == TagErrorCode.NoError && !secured)
            error = TagErrorCode.InsufficientPrivileges;
        if (error != TagErrorCode.NoError)
        {
            WordsResult(reply, error, []);
            return;
        }
        // Each block is one word here. So blockPointer 1 with a one-word mask covers words 16 to
        // 31 of the bank, with the mask's top bit standing for word 16. EPC Gen2 leaves the block
        // size to the tag design.
        int first = (int)blockPointer * 16;
        if (lockBlocks)
        {
            for (int index = 0; index < mask.Length * 16; index++)
            {
                if ((mask[index / 16] & (0x8000 >> (index % 16))) != 0)
                    tag.Permalocked.Add((bank, first + index));
            }
            WordsResult(reply, error, []);
            return;
        }
        var state = new ushort[mask.Length];
        for (int index = 0; index < state.Length * 16; index++)
        {
            if (tag.Permalocked.Contains((bank, first + index)))
                state[index / 16] |= (ushort)(0x8000 >> (index % 16));
        }
        WordsResult(reply, error, state);
    }

    private static TagErrorCode Untraceable(StandInTag tag, uint password, byte u, byte epc, byte tid, byte user)
    {
        var error = Access(tag, password, out bool secured);
        if (error != TagErrorCode.NoError || !secured)
            return error == TagErrorCode.NoError ? TagErrorCode.InsufficientPrivileges : error;
        tag.XPC1 = (ushort)(u != 0 ? tag.XPC1 | 0x0800 : tag.XPC1 & ~0x0800);
        tag.ShownEpcWords = (epc >> 5) != 0 ? epc & 0x1F : null;
        tag.HideTid = tid != (byte)UntraceableTID.HideNone;
        tag.HideUser = user != (byte)UntraceableUser.View;
        return TagErrorCode.NoError;
    }
}
