using BraviLio;
using ReaderStandIn;
using static BraviLio.Tests.ProtectionTests;
using static BraviLio.Tests.ReaderSession;

namespace BraviLio.Tests;

public class Gen2Tests
{
    [Fact]
    public void OneTagIsSingulatedOpenedReadWrittenAndKilledCommandByCommand()
    {
        // A second tag gives the Select something to leave out.
        var (tag, other) = (Tag("30001111AAAA"), Tag("30002222BBBB"));
        using var session = new ReaderSession(other, tag);
        var r = session.Reader;
        var ok = (ResultFlag.NoError, TagErrorCode.NoError);

        // Per the Gen2 EPC bank layout, bit 48 is the second EPC word, 0x1111 for tag and 0x2222
        // for other, so only tag is selected.
        Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerTxGen2CommandSelect = (_, rf) => h(rf), () => r.TxGen2CommandSelect(0, 0, TagMemoryBank.EPC, 48, 16, [0x11, 0x11])));
        // Querying with Sel set to SL lets only the selected tag reply.
        var (queried, rn16) = Await<(ResultFlag, ushort)>(h => r.ResultHandlerTxGen2CommandQuery = (_, rf, rn) => h((rf, rn)), () => r.TxGen2CommandQuery(0, 0, 0, (byte)Sel.SL, 0, 0, 0));
        Assert.Equal(ResultFlag.NoError, queried);
        var (pc, epc) = Await<(ushort[], EPC)>(h => r.ResultHandlerTxGen2CommandACK = (_, _, words, e) => h((words.ToArray(), e)), () => r.TxGen2CommandACK(rn16));
        Assert.Equal([tag.PC], pc);
        Assert.Equal(EpcOf(tag.Epc), epc);
        var (requested, handle) = Await<(ResultFlag, ushort)>(h => r.ResultHandlerTxGen2CommandReqRN = (_, rf, rn) => h((rf, rn)), () => r.TxGen2CommandReqRN(rn16));
        Assert.Equal(ResultFlag.NoError, requested);

        // The access password goes over in two halves, upper 16 bits first, each XORed with the
        // handle; the ushort cast keeps the lower half on the second call.
        Await<ResultFlag>(h => r.ResultHandlerTxGen2CommandAccess = (_, rf, _) => h(rf), () => r.TxGen2CommandAccess(handle, (ushort)((Access >> 16) ^ handle)));
        Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerTxGen2CommandAccess = (_, rf, _) => h(rf), () => r.TxGen2CommandAccess(handle, (ushort)(Access ^ handle))));
        // Write data is XORed with the handle too, and the read below finds 0xCAFE stored; the
        // block write sends its words as they are.
        Assert.Equal(ok, Await<(ResultFlag, TagErrorCode)>(h => r.ResultHandlerTxGen2CommandWrite = (_, rf, e, _) => h((rf, e)), () => r.TxGen2CommandWrite(handle, TagMemoryBank.USR, 0, (ushort)(0xCAFE ^ handle))));
        Assert.Equal(ok, Await<(ResultFlag, TagErrorCode)>(h => r.ResultHandlerTxGen2CommandBlockWrite = (_, rf, e, _) => h((rf, e)), () => r.TxGen2CommandBlockWrite(handle, TagMemoryBank.USR, 1, [0xBEEF, 0x1234])));
        // Erasing one word at word 2 is why the read returns 0 there.
        Assert.Equal(ok, Await<(ResultFlag, TagErrorCode)>(h => r.ResultHandlerTxGen2CommandBlockErase = (_, rf, e, _) => h((rf, e)), () => r.TxGen2CommandBlockErase(handle, TagMemoryBank.USR, 2, 1)));
        var read = Await<(TagErrorCode, ushort, ushort[])>(h => r.ResultHandlerTxGen2CommandRead = (_, _, e, back, words) => h((e, back, words.ToArray())), () => r.TxGen2CommandRead(handle, TagMemoryBank.USR, 0, 3));
        Assert.Equal((TagErrorCode.NoError, handle), (read.Item1, read.Item2));
        Assert.Equal([0xCAFE, 0xBEEF, 0], read.Item3);
        Assert.Equal(ok, Await<(ResultFlag, TagErrorCode)>(h => r.ResultHandlerTxGen2CommandLock = (_, rf, e, _) => h((rf, e)), () => r.TxGen2CommandLock(handle, 0x802)));
        Assert.True(tag.Locked[4]);

        Assert.Equal(2, Await<IReadOnlyCollection<byte>>(h => r.ResultHandlerTxGen2CommandCustomCommand = (_, _, data) => h(data), () => r.TxGen2CommandCustomCommand(8, [0xE0], 16, 0)).Count);
        var authenticated = Await<(TagErrorCode, ushort, int)>(h => r.ResultHandlerTxGen2CommandAuthenticate = (_, _, e, bits, data) => h((e, bits, data.Count)), () => r.TxGen2CommandAuthenticate(handle, 24, [1, 2, 3]));
        // 128 reply bits are the 16 data bytes received.
        Assert.Equal((TagErrorCode.NoError, (ushort)128, 16), authenticated);
        var obu = Await<(bool, int)>(h => r.ResultHandlerTxSJ5511AuthenticateOBU = (_, _, _, tc, data) => h((tc, data.Count)), () => r.TxSJ5511AuthenticateOBU(handle, true, 0, new byte[12]));
        Assert.Equal((true, 32), obu);

        // Kill uses the same two-half, handle-XORed password scheme as Access.
        Await<ResultFlag>(h => r.ResultHandlerTxGen2CommandKill = (_, rf, _, _) => h(rf), () => r.TxGen2CommandKill(handle, (ushort)((KillPassword >> 16) ^ handle), 0, 0));
        Assert.Equal(ok, Await<(ResultFlag, TagErrorCode)>(h => r.ResultHandlerTxGen2CommandKill = (_, rf, e, _) => h((rf, e)), () => r.TxGen2CommandKill(handle, (ushort)(KillPassword ^ handle), 0, 1)));
        Assert.True(tag.Killed);

        // With tag killed and other left out by the Select, QueryRep finds no tag.
        Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerTxGen2CommandQueryAdjust = (_, rf, _) => h(rf), () => r.TxGen2CommandQueryAdjust(0, 0)));
        Assert.Equal(ResultFlag.NoTag, Await<ResultFlag>(h => r.ResultHandlerTxGen2CommandQueryRep = (_, rf, _) => h(rf), () => r.TxGen2CommandQueryRep(0)));
        Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerTxGen2CommandNAK = (_, rf) => h(rf), r.TxGen2CommandNAK));
    }

    [Fact]
    public void OpenedTagsAreAccessedWrittenAndKilledThroughTheirHandle()
    {
        var (tag, other) = (Tag("30001111AAAA"), Tag("30002222BBBB"));
        using var session = new ReaderSession(tag, other);
        var r = session.Reader;

        var opened = Assert.Single(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerOpenSpecificTag = (_, _, _, l) => h(l), () => r.OpenSpecificTag(EpcOf(tag.Epc))));
        Assert.NotEqual(0, opened.TagHandle);
        var handle = opened.TagHandle;
        // A wrong password must be refused before the right one is accepted.
        Assert.Equal(TagErrorCode.AccessDenied, Await<TagErrorCode>(h => r.ResultHandlerExecuteAccessSequence = (_, _, e) => h(e), () => r.ExecuteAccessSequence(handle, Access ^ 1)));
        Assert.Equal(TagErrorCode.NoError, Await<TagErrorCode>(h => r.ResultHandlerExecuteAccessSequence = (_, _, e) => h(e), () => r.ExecuteAccessSequence(handle, Access)));
        Assert.Equal(TagErrorCode.NoError, Await<TagErrorCode>(h => r.ResultHandlerExecuteWriteSequence = (_, _, e) => h(e), () => r.ExecuteWriteSequence(handle, TagMemoryBank.USR, 4, 0x7777)));
        Assert.Equal((ushort)0x7777, tag.Banks[StandInTag.User][4]);
        Assert.Equal(TagErrorCode.NoError, Await<TagErrorCode>(h => r.ResultHandlerExecuteKillSequence = (_, _, e) => h(e), () => r.ExecuteKillSequence(handle, KillPassword, 0)));
        Assert.True(tag.Killed);

        // The killed tag no longer answers, so the next open must yield other.
        var next = Assert.Single(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerOpenNonInventoriedTag = (_, _, _, l) => h(l), () => r.OpenNonInventoriedTag(0)));
        Assert.Equal(EpcOf(other.Epc), next.EPC);
        Assert.NotEqual(0, next.TagHandle);
        // Both earlier tags are already opened, so a fresh one is added for the combined open and
        // authenticate.
        session.StandIn.AddTag(Tag("30003333CCCC"));
        var obu = Assert.Single(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerOpenNonInventoriedTagAndSJ5511AuthenticateOBU = (_, _, _, l) => h(l), () => r.OpenNonInventoriedTagAndSJ5511AuthenticateOBU(0, true, 0, new byte[12])));
        Assert.NotEqual(0, obu.TagHandle);
        Assert.Equal((true, 32), (obu.SJ5511Data.TransmissionCounter, obu.SJ5511Data.Ciphertext.Count()));
    }

    [Fact]
    public void ACommandWithAnUnknownHandleGetsNoHandle()
    {
        using var session = new ReaderSession(Tag("30001111AAAA"));
        var r = session.Reader;

        // 0x1234 is a handle that no open returned.
        Assert.Equal(ResultFlag.NoHandle, Await<ResultFlag>(h => r.ResultHandlerTxGen2CommandRead = (_, rf, _, _, _) => h(rf), () => r.TxGen2CommandRead(0x1234, TagMemoryBank.USR, 0, 1)));
        Assert.Equal(ResultFlag.NoHandle, Await<ResultFlag>(h => r.ResultHandlerExecuteAccessSequence = (_, rf, _) => h(rf), () => r.ExecuteAccessSequence(0x1234, Access)));
    }

    [Fact]
    public void AckReturnsThePcWithItsExtendedWordsAndTheEpc()
    {
        var tag = Tag("30001111AAAA");
        // Per Gen2, 0x0200 in the PC word is the XI bit, so an XPC word follows; the top bit of
        // XPC1 signals XPC2.
        tag.Banks[StandInTag.EpcBank][1] |= 0x0200;
        tag.XPC1 = 0x8004;
        tag.XPC2 = 0x0042;
        using var session = new ReaderSession(tag);
        var r = session.Reader;
        var rn16 = Await<ushort>(h => r.ResultHandlerTxGen2CommandQuery = (_, _, rn) => h(rn), () => r.TxGen2CommandQuery(0, 0, 0, 0, 0, 0, 0));

        var (flag, pc, epc) = Await<(ResultFlag, ushort[], EPC)>(h => r.ResultHandlerTxGen2CommandACK = (_, rf, words, e) => h((rf, words.ToArray(), e)), () => r.TxGen2CommandACK(rn16));

        Assert.Equal(ResultFlag.NoError, flag);
        // ACK returns the PC followed by both extended words.
        Assert.Equal([tag.PC, 0x8004, 0x0042], pc);
        Assert.Equal(EpcOf(tag.Epc), epc);
    }
}
