// Part of the stand-in reader (see StandInReader.cs), which stands in for the RFID reader device.
using System.Security.Cryptography;
using BraviLio;

namespace ReaderStandIn;

/// <summary>
/// Talking to one tag command by command: Select and the Query round singulate a tag under a
/// random RN16, ACK returns its PC and EPC, ReqRN gives it a handle, and the handle-taking commands
/// act on that tag. Passwords and written words go cover-coded with the handle, one 16-bit half at
/// a time. An unknown handle gets NoHandle.
/// </summary>
public partial class StandInReader
{
    private sealed class Opened
    {
        public required StandInTag Tag;
        public bool Secured;
        public ushort? FirstHalf;
    }

    private readonly Dictionary<ushort, Opened> _handles = [];
    private byte[]? _selectMask;
    private (uint BitPointer, int Bank, int Bits) _select;
    private List<StandInTag> _round = [];
    private (StandInTag Tag, ushort Rn16)? _singulated;
    private StandInTag? _acknowledged;

    private Reply? AnswerGen2(HostCommCommand command, Request request)
    {
        var reply = new Reply(Answer(command));
        switch (command)
        {
            case HostCommCommand.TxGen2CommandSelect:
                {
                    // Target and action are read and dropped, so a Select here only stores the
                    // bank, pointer, length and mask that Query's Sel check uses. Under EPC Gen2,
                    // a tag's reaction to Select depends on both: they decide whether SL or an
                    // inventoried flag is set, cleared or toggled, for matching and for
                    // non-matching tags.
                    request.U8(); request.U8(); // target, action
                    var (bank, pointer, bits) = (request.U8(), request.U32(), request.U8());
                    _select = (pointer, bank, bits);
                    _selectMask = request.Rest();
                    return reply.Flag(ResultFlag.NoError);
                }
            case HostCommCommand.TxGen2CommandQuery:
                {
                    request.Bytes(3); // divide ratio, Miller mode, TRext
                    byte sel = request.U8();
                    // Any Sel value other than SL takes every tag in the field. A ~SL Query
                    // therefore gets all tags here, whereas under Gen2 it takes only the tags
                    // whose SL flag is deasserted.
                    _round = Field.Where(tag => sel != (byte)Sel.SL || Selected(tag)).ToList();
                    return NextInRound(reply);
                }
            case HostCommCommand.TxGen2CommandQueryAdjust:
                // Under Gen2, QueryAdjust only changes Q within the round that is already running.
                // Here it refills the round with the whole field and ignores the last Select.
                _round = Field.ToList();
                return NextInRound(reply);
            case HostCommCommand.TxGen2CommandQueryRep:
                if (_singulated is var (current, _))
                    _round.Remove(current);
                return NextInRound(reply);
            case HostCommCommand.TxGen2CommandACK:
                {
                    if (_singulated is not var (tag, rn16) || rn16 != request.U16())
                        return reply.Flag(ResultFlag.NoHandle);
                    _acknowledged = tag;
                    reply.Flag(ResultFlag.NoError).U16(tag.PC);
                    if ((tag.PC & 0x0200) != 0)
                    {
                        reply.U16(tag.XPC1);
                        if ((tag.XPC1 & 0x8000) != 0)
                            reply.U16(tag.XPC2);
                    }
                    return reply.Epc(tag.VisibleEpc);
                }
            case HostCommCommand.TxGen2CommandNAK:
                (_singulated, _acknowledged) = (null, null);
                return reply.Flag(ResultFlag.NoError);
            case HostCommCommand.TxGen2CommandReqRN:
                {
                    ushort rn = request.U16();
                    if (_handles.ContainsKey(rn))
                        return reply.Flag(ResultFlag.NoError).U16(rn);
                    if (_acknowledged == null || _singulated?.Rn16 != rn)
                        return reply.Flag(ResultFlag.NoHandle);
                    return reply.Flag(ResultFlag.NoError).U16(Open(_acknowledged));
                }
            case HostCommCommand.TxGen2CommandAccess:
                {
                    if (!Handle(request, out ushort handle, out var opened))
                        return reply.Flag(ResultFlag.NoHandle);
                    ushort half = (ushort)(request.U16() ^ handle);
                    if (opened.FirstHalf is not ushort first)
                    {
                        opened.FirstHalf = half;
                        return reply.Flag(ResultFlag.NoError).U16(handle);
                    }
                    opened.FirstHalf = null;
                    opened.Secured = (uint)(first << 16 | half) == opened.Tag.AccessPassword;
                    return reply.Flag(opened.Secured ? ResultFlag.NoError : ResultFlag.AccessDenied).U16(handle);
                }
            case HostCommCommand.TxGen2CommandRead:
                {
                    if (!Handle(request, out ushort handle, out var opened))
                        return reply.Flag(ResultFlag.NoHandle);
                    var error = ReadWords(opened.Tag, Password(opened), request.U8(), request.U32(), request.U8(), out var words);
                    return reply.Flag(ResultFlag.NoError).U8((byte)error).Words(words).U16(handle);
                }
            case HostCommCommand.TxGen2CommandWrite:
                {
                    if (!Handle(request, out ushort handle, out var opened))
                        return reply.Flag(ResultFlag.NoHandle);
                    var (bank, pointer) = (request.U8(), request.U32());
                    ushort word = (ushort)(request.U16() ^ handle);
                    return HandleResult(reply, WriteWords(opened.Tag, Password(opened), bank, pointer, [word], null), handle);
                }
            case HostCommCommand.TxGen2CommandKill:
                {
                    if (!Handle(request, out ushort handle, out var opened))
                        return reply.Flag(ResultFlag.NoHandle);
                    ushort half = (ushort)(request.U16() ^ handle);
                    request.U8();
                    if (request.U8() == 0)
                    {
                        opened.FirstHalf = half;
                        return HandleResult(reply, TagErrorCode.NoError, handle);
                    }
                    var error = Kill(opened.Tag, (uint)((opened.FirstHalf ?? 0) << 16 | half));
                    opened.FirstHalf = null;
                    return HandleResult(reply, error, handle);
                }
            case HostCommCommand.TxGen2CommandLock:
                {
                    if (!Handle(request, out ushort handle, out var opened))
                        return reply.Flag(ResultFlag.NoHandle);
                    return HandleResult(reply, Lock(opened.Tag, Password(opened), request.U24()), handle);
                }
            case HostCommCommand.TxGen2CommandBlockWrite:
                {
                    if (!Handle(request, out ushort handle, out var opened))
                        return reply.Flag(ResultFlag.NoHandle);
                    var (bank, pointer) = (request.U8(), request.U32());
                    return HandleResult(reply, WriteWords(opened.Tag, Password(opened), bank, pointer, request.Words(request.U8()), null), handle);
                }
            case HostCommCommand.TxGen2CommandBlockErase:
                {
                    if (!Handle(request, out ushort handle, out var opened))
                        return reply.Flag(ResultFlag.NoHandle);
                    var (bank, pointer, count) = (request.U8(), request.U32(), request.U8());
                    return HandleResult(reply, WriteWords(opened.Tag, Password(opened), bank, pointer, new ushort[count], null), handle);
                }
            case HostCommCommand.TxGen2CommandCustomCommand:
                {
                    var data = request.Bytes((request.U8() + 7) / 8);
                    int answerBytes = (request.U8() + 7) / 8;
                    var tag = _acknowledged ?? _singulated?.Tag;
                    if (tag == null)
                        return reply.Flag(ResultFlag.NoTag);
                    return reply.Flag(ResultFlag.NoError).Bytes(tag.Respond(data).Take(answerBytes));
                }
            case HostCommCommand.TxGen2CommandAuthenticate:
                {
                    if (!Handle(request, out _, out var opened))
                        return reply.Flag(ResultFlag.NoHandle);
                    opened.Tag.ResponseBuffer = opened.Tag.Respond(Message(request));
                    return reply.Flag(ResultFlag.NoError).U8((byte)TagErrorCode.NoError).U16((ushort)(opened.Tag.ResponseBuffer.Length * 8)).Bytes(opened.Tag.ResponseBuffer);
                }
            case HostCommCommand.TxSJ5511AuthenticateOBU:
                {
                    if (!Handle(request, out _, out var opened))
                        return reply.Flag(ResultFlag.NoHandle);
                    var (tc, _, r96) = (request.U8(), request.U8(), request.Bytes(12));
                    return reply.Flag(ResultFlag.NoError).U8((byte)TagErrorCode.NoError).U8(tc).Bytes(ObuCiphertext(opened.Tag, r96, tc));
                }
            case HostCommCommand.OpenNonInventoriedTag or HostCommCommand.OpenSpecificTag or HostCommCommand.OpenNonInventoriedTagAndSJ5511AuthenticateOBU:
                {
                    StandInTag? tag;
                    if (command == HostCommCommand.OpenSpecificTag)
                    {
                        var epc = request.Epc();
                        tag = Field.FirstOrDefault(candidate => candidate.VisibleEpc.SequenceEqual(epc));
                    }
                    else
                    {
                        request.U8(); // flags
                        tag = Field.FirstOrDefault(candidate => _handles.Values.All(opened => opened.Tag != candidate));
                    }
                    if (tag == null)
                        return reply.Flag(ResultFlag.NoTag);
                    reply.Flag(ResultFlag.NoError).U8((byte)_settings.ExtendedResultFlag);
                    TagRecord(reply, tag);
                    reply.U16(Open(tag));
                    if (command != HostCommCommand.OpenNonInventoriedTagAndSJ5511AuthenticateOBU)
                        return reply;
                    var (tc, _, r96) = (request.U8(), request.U8(), request.Bytes(12));
                    return reply.U8((byte)TagErrorCode.NoError).U8(tc).Bytes(ObuCiphertext(tag, r96, tc));
                }
            case HostCommCommand.ExecuteAccessSequence:
                {
                    if (!Handle(request, out _, out var opened))
                        return reply.Flag(ResultFlag.NoHandle);
                    opened.Secured = request.U32() == opened.Tag.AccessPassword;
                    return reply.Flag(ResultFlag.NoError).U8((byte)(opened.Secured ? TagErrorCode.NoError : TagErrorCode.AccessDenied));
                }
            case HostCommCommand.ExecuteKillSequence:
                {
                    if (!Handle(request, out _, out var opened))
                        return reply.Flag(ResultFlag.NoHandle);
                    return reply.Flag(ResultFlag.NoError).U8((byte)Kill(opened.Tag, request.U32()));
                }
            case HostCommCommand.ExecuteWriteSequence:
                {
                    if (!Handle(request, out _, out var opened))
                        return reply.Flag(ResultFlag.NoHandle);
                    var (bank, pointer, word) = (request.U8(), request.U32(), request.U16());
                    return reply.Flag(ResultFlag.NoError).U8((byte)WriteWords(opened.Tag, Password(opened), bank, pointer, [word], null));
                }
            default: return null;
        }
    }

    /// <summary>Whether a tag's memory matches the last Select's mask.</summary>
    private bool Selected(StandInTag tag)
    {
        if (_selectMask == null)
            return true;
        var bits = tag.Banks[_select.Bank].SelectMany(word => new[] { (byte)(word >> 8), (byte)word }).ToArray();
        for (int bit = 0; bit < _select.Bits; bit++)
        {
            int position = (int)_select.BitPointer + bit;
            if (position / 8 >= bits.Length)
                return false;
            if (((bits[position / 8] >> (7 - position % 8)) & 1) != ((_selectMask[bit / 8] >> (7 - bit % 8)) & 1))
                return false;
        }
        return true;
    }

    /// <summary>Singulates the next tag of the round under a new RN16, or answers NoTag.</summary>
    private Reply NextInRound(Reply reply)
    {
        (_singulated, _acknowledged) = (null, null);
        var tag = _round.FirstOrDefault(candidate => candidate.InField && !candidate.Killed);
        if (tag == null)
            return reply.Flag(ResultFlag.NoTag);
        _singulated = (tag, (ushort)RandomNumberGenerator.GetInt32(1, 0x10000));
        return reply.Flag(ResultFlag.NoError).U16(_singulated.Value.Rn16);
    }

    private ushort Open(StandInTag tag)
    {
        ushort handle;
        do
            handle = (ushort)RandomNumberGenerator.GetInt32(1, 0x10000);
        while (_handles.ContainsKey(handle));
        _handles[handle] = new Opened { Tag = tag };
        return handle;
    }

    private bool Handle(Request request, out ushort handle, out Opened opened)
    {
        handle = request.U16();
        return _handles.TryGetValue(handle, out opened!) && opened.Tag.InField && !opened.Tag.Killed;
    }

    /// <summary>The password a handle's state stands for: the access password once secured.</summary>
    private static uint Password(Opened opened) => opened.Secured ? opened.Tag.AccessPassword : 0;

    private static Reply HandleResult(Reply reply, TagErrorCode error, ushort handle) =>
        reply.Flag(ResultFlag.NoError).U8((byte)error).U16(handle);
}
