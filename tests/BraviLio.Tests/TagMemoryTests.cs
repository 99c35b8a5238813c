using BraviLio;
using ReaderStandIn;
using static BraviLio.Tests.ReaderSession;

namespace BraviLio.Tests;

public class TagMemoryTests
{
    /// <summary>
    /// Word i of the User bank holds i + 1, so the 16 words read 1 to 16. An access password of 0
    /// keeps the tag that FromHex built, and any other value rebuilds it with the same EPC.
    /// </summary>
    private static StandInTag Tag(string epc, uint accessPassword = 0)
    {
        var tag = StandInTag.FromHex(epc);
        if (accessPassword != 0)
            tag = new StandInTag(tag.Epc, accessPassword);
        for (int word = 0; word < tag.Banks[StandInTag.User].Length; word++)
            tag.Banks[StandInTag.User][word] = (ushort)(word + 1);
        return tag;
    }

    /// <summary>
    /// Copies the entry's data words into an array so they can be compared with an expected word
    /// list.
    /// </summary>
    private static ushort[] Words(EPCListEntry entry) => entry.Data.ToArray();

    /// <summary>
    /// Fails the test unless exactly one tag answered, and returns that tag's entry.
    /// </summary>
    private static EPCListEntry Only(IReadOnlyCollection<EPCListEntry> tags) => Assert.Single(tags);

    [Fact]
    public void TagMemoryIsRead()
    {
        var (one, two) = (Tag("30001111AAAA"), Tag("30002222BBBB"));
        using var session = new ReaderSession(one, two);
        var r = session.Reader;
        var epc = EpcOf(one.Epc);

        // Both tags are in the field, so the Any read gets two entries, each with words 2 to 4,
        // which hold 3, 4 and 5.
        var any = Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncReadDataAny = (_, _, _, l) => h(l), () => r.SyncReadDataAny(0, TagMemoryBank.USR, 2, 3));
        Assert.Equal(2, any.Count);
        Assert.All(any, t => Assert.Equal([3, 4, 5], Words(t)));
        Assert.Equal(one.Banks[StandInTag.Tid][..2], Words(Only(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncReadDataSpecific = (_, _, _, l) => h(l), () => r.SyncReadDataSpecific(epc, 0, TagMemoryBank.TID, 0, 2)))));

        // Starting at word 14 of a 16-word bank returns the last two words, 15 and 16, with
        // MoreWords 0 because the end was reached.
        var untilEnd = Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncReadDataUntilEndOfBankAny = (_, _, _, l) => h(l), () => r.SyncReadDataUntilEndOfBankAny(0, TagMemoryBank.USR, 14, 0));
        Assert.All(untilEnd, t => Assert.Equal("15,16 more 0", $"{string.Join(',', Words(t))} more {t.MoreWords}"));
        var untilEndSpecific = Only(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncReadDataUntilEndOfBankSpecific = (_, _, _, l) => h(l), () => r.SyncReadDataUntilEndOfBankSpecific(epc, 0, TagMemoryBank.USR, 15, 0)));
        Assert.Equal([16], Words(untilEndSpecific));

        // A variable read of 4 words from word 0 leaves words behind it and reports MoreWords 1.
        // Asking for 8 from word 12 stops at the bank's end after 4 words with MoreWords 0.
        var variable = Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncReadVarAny = (_, _, _, l) => h(l), () => r.SyncReadVarAny(0, TagMemoryBank.USR, 0, 4));
        Assert.All(variable, t => Assert.Equal("1,2,3,4 more 1", $"{string.Join(',', Words(t))} more {t.MoreWords}"));
        var variableSpecific = Only(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncReadVarSpecific = (_, _, _, l) => h(l), () => r.SyncReadVarSpecific(epc, 0, TagMemoryBank.USR, 12, 8)));
        Assert.Equal("13,14,15,16 more 0", $"{string.Join(',', Words(variableSpecific))} more {variableSpecific.MoreWords}");

        // One request reads two User words and one TID word. Each tag returns one result per
        // request, in the same order.
        MultiReadDataCall[] reads = [new(TagMemoryBank.USR, 0, 2), new(TagMemoryBank.TID, 1, 1)];
        var multi = Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncMultiReadDataAny = (_, _, _, l) => h(l), () => r.SyncMultiReadDataAny(0, reads));
        Assert.All(multi, t => Assert.Equal([[1, 2], [0x1160]], t.MultiReadDataResult.Select(m => m.Data.ToArray())));
        var multiSpecific = Only(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncMultiReadDataSpecific = (_, _, _, l) => h(l), () => r.SyncMultiReadDataSpecific(epc, 0, reads)));
        Assert.Equal([TagErrorCode.NoError, TagErrorCode.NoError], multiSpecific.MultiReadDataResult.Select(m => m.TagErrorCode));
    }

    [Fact]
    public void TagMemoryIsWrittenAndTheWrittenWordsAreReadBack()
    {
        var (one, two) = (Tag("30001111AAAA"), Tag("30002222BBBB"));
        using var session = new ReaderSession(one, two);
        var r = session.Reader;
        var epc = EpcOf(one.Epc);
        // Reads words back from the named tag's User bank by EPC. This shows each earlier write
        // landed only where it was aimed.
        ushort[] ReadBack(StandInTag tag, uint pointer, byte count) =>
            Words(Only(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncReadDataSpecific = (_, _, _, l) => h(l), () => r.SyncReadDataSpecific(EpcOf(tag.Epc), 0, TagMemoryBank.USR, pointer, count))));

        // Word 0 of both tags becomes 0xAAAA. Word 1 of tag one alone becomes 0x1111, and tag two
        // keeps 2.
        var written = Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncWriteDataAny = (_, _, _, l) => h(l), () => r.SyncWriteDataAny(0, TagMemoryBank.USR, 0, [0xAAAA]));
        Assert.Equal([(epc, TagErrorCode.NoError), (EpcOf(two.Epc), TagErrorCode.NoError)], written.Select(t => (t.EPC, t.TagErrorCode)));
        Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncWriteDataSpecific = (_, _, _, l) => h(l), () => r.SyncWriteDataSpecific(epc, 0, TagMemoryBank.USR, 1, [0x1111]));
        Assert.Equal([0xAAAA, 0x1111], ReadBack(one, 0, 2));

        // The first array is the data and the second the mask, and only masked bits change. For
        // 0xAAAA with mask 0x0F0F: (0xAAAA & 0xF0F0) | (0x00FF & 0x0F0F) = 0xA0AF. For tag one's
        // 0x1111 with mask 0xF000: 0x0111 | 0xF000 = 0xF111. Tag two's word 1 stays 2.
        Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncWriteMaskedDataAny = (_, _, _, l) => h(l), () => r.SyncWriteMaskedDataAny(0, TagMemoryBank.USR, 0, [0x00FF], [0x0F0F]));
        Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncWriteMaskedDataSpecific = (_, _, _, l) => h(l), () => r.SyncWriteMaskedDataSpecific(epc, 0, TagMemoryBank.USR, 1, [0xFFFF], [0xF000]));
        Assert.Equal([0xA0AF, 0xF111], ReadBack(one, 0, 2));
        Assert.Equal([0xA0AF, 0x0002], ReadBack(two, 0, 2));

        // The words returned are the ones just written: 7 and 8 at words 3 and 4 on both tags,
        // then 9 at word 5 on tag one.
        Assert.All(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncReadAfterWriteAny = (_, _, _, l) => h(l), () => r.SyncReadAfterWriteAny(0, TagMemoryBank.USR, 3, [7, 8])), t => Assert.Equal([7, 8], Words(t)));
        Assert.Equal([9], Words(Only(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncReadAfterWriteSpecific = (_, _, _, l) => h(l), () => r.SyncReadAfterWriteSpecific(epc, 0, TagMemoryBank.USR, 5, [9])))));

        // Erasing sets word 0 of both tags to 0 and words 3 to 5 of tag one to 0. Word 1 keeps
        // 0xF111 and word 2 keeps 3.
        Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncBlockEraseAny = (_, _, _, l) => h(l), () => r.SyncBlockEraseAny(0, TagMemoryBank.USR, 0, 1));
        Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncBlockEraseSpecific = (_, _, _, l) => h(l), () => r.SyncBlockEraseSpecific(epc, 0, TagMemoryBank.USR, 3, 3));
        Assert.Equal([0, 0xF111, 3, 0, 0, 0], ReadBack(one, 0, 6));

        var renamed = EpcOf([0x3000, 0x5555, 0x6666]);
        Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncWriteEPCSpecific = (_, _, _, l) => h(l), () => r.SyncWriteEPCSpecific(epc, 0, renamed));
        Assert.Equal([0x3000, 0x5555, 0x6666], one.Epc);
        // Tag two is taken out of the field so that the single-tag EPC write can reach only tag
        // one. Once tag two is back, the EPC list shows tag one under its new EPC, followed by tag
        // two.
        two.InField = false;
        var single = EpcOf([0x3000, 0x7777]);
        Assert.Equal(TagErrorCode.NoError, Only(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncWriteEPCToSingleTag = (_, _, _, l) => h(l), () => r.SyncWriteEPCToSingleTag(0, single))).TagErrorCode);
        two.InField = true;
        var epcs = Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncGetEPCs = (_, _, _, l) => h(l), r.SyncGetEPCs).Select(t => t.EPC).ToArray();
        Assert.Equal([single, EpcOf(two.Epc)], epcs);
    }

    [Fact]
    public void EachTagComingIntoTheFieldIsReadOrWrittenContinuously()
    {
        var tag = Tag("30001111AAAA");
        using var session = new ReaderSession(tag);
        var r = session.Reader;
        // Waits for the first report of a continuous command and stops the command before checking
        // that the report holds one tag. Without the stop, the next command would start while this
        // one is still running.
        EPCListEntry First(Action<Action<IReadOnlyCollection<EPCListEntry>>> hook, Func<ReaderErrorCode> start)
        {
            var report = Await(hook, start);
            Await<ResultFlag>(h => r.ResultHandlerASyncStopCommand = (_, rf) => h(rf), r.ASyncStopCommand);
            return Only(report);
        }

        Assert.Equal([1, 2], Words(First(h => r.ResultHandlerASyncReadDataAnyASync = (_, _, _, l) => h(l), () => r.ASyncReadDataAny(0, TagMemoryBank.USR, 0, 2))));
        Assert.Equal([16], Words(First(h => r.ResultHandlerASyncReadDataUntilEndOfBankAnyASync = (_, _, _, l) => h(l), () => r.ASyncReadDataUntilEndOfBankAny(0, TagMemoryBank.USR, 15, 0))));
        var variable = First(h => r.ResultHandlerASyncReadVarAnyASync = (_, _, _, l) => h(l), () => r.ASyncReadVarAny(0, TagMemoryBank.USR, 0, 1));
        Assert.Equal("1 more 1", $"{string.Join(',', Words(variable))} more {variable.MoreWords}");
        // The raw read's handler has one parameter fewer than the others, but the report still
        // carries the words, 2 and 3.
        Assert.Equal([2, 3], Words(First(h => r.ResultHandlerASyncReadDataRawASync = (_, _, l) => h(l), () => r.ASyncReadDataRaw(0, TagMemoryBank.USR, 1, 2))));
        Assert.Equal([[4]], First(h => r.ResultHandlerASyncMultiReadDataAnyASync = (_, _, _, l) => h(l), () => r.ASyncMultiReadDataAny(0, [new(TagMemoryBank.USR, 3, 1)])).MultiReadDataResult.Select(m => m.Data.ToArray()));

        Assert.Equal(TagErrorCode.NoError, First(h => r.ResultHandlerASyncWriteDataAnyASync = (_, _, _, l) => h(l), () => r.ASyncWriteDataAny(0, TagMemoryBank.USR, 0, [0x1234])).TagErrorCode);
        // Word 0 was 0x1234, and with mask 0x000F only its low nibble takes the data, giving
        // 0x123F.
        Assert.Equal(TagErrorCode.NoError, First(h => r.ResultHandlerASyncWriteMaskedDataAnyASync = (_, _, _, l) => h(l), () => r.ASyncWriteMaskedDataAny(0, TagMemoryBank.USR, 0, [0xFFFF], [0x000F])).TagErrorCode);
        Assert.Equal([0x123F], tag.Banks[StandInTag.User][..1]);
        // Words 1 and 2 become 5 and 6. Erasing words 0 to 2 then leaves 0, 0, 0 and word 3's
        // original 4.
        Assert.Equal([5, 6], Words(First(h => r.ResultHandlerASyncReadAfterWriteAnyASync = (_, _, _, l) => h(l), () => r.ASyncReadAfterWriteAny(0, TagMemoryBank.USR, 1, [5, 6]))));
        Assert.Equal(TagErrorCode.NoError, First(h => r.ResultHandlerASyncBlockEraseAnyASync = (_, _, _, l) => h(l), () => r.ASyncBlockEraseAny(0, TagMemoryBank.USR, 0, 3)).TagErrorCode);
        Assert.Equal([0, 0, 0, 4], tag.Banks[StandInTag.User][..4]);
    }

    [Fact]
    public void AWrongPasswordIsDeniedAndAReadPastTheBankOverruns()
    {
        using var session = new ReaderSession(Tag("30001111AAAA", accessPassword: 0x11112222));
        var r = session.Reader;

        // 0x0BAD does not match the tag's password, so the tag answers AccessDenied. With the
        // right password, reading 2 words from word 15 passes the 16-word bank and gives
        // MemoryOverrun.
        Assert.Equal(TagErrorCode.AccessDenied, Only(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncReadDataAny = (_, _, _, l) => h(l), () => r.SyncReadDataAny(0x0BAD, TagMemoryBank.USR, 0, 1))).TagErrorCode);
        Assert.Equal(TagErrorCode.MemoryOverrun, Only(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncReadDataAny = (_, _, _, l) => h(l), () => r.SyncReadDataAny(0x11112222, TagMemoryBank.USR, 15, 2))).TagErrorCode);
    }

    [Fact]
    public void ASpecificCommandActsOnTheNamedTagAlone()
    {
        var (one, two) = (Tag("30001111AAAA"), Tag("30002222BBBB"));
        using var session = new ReaderSession(one, two);
        var r = session.Reader;

        // The write names tag two's EPC. Only tag two answers, and tag one's word 0 keeps its
        // initial 1.
        var answered = Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncWriteDataSpecific = (_, _, _, l) => h(l), () => r.SyncWriteDataSpecific(EpcOf(two.Epc), 0, TagMemoryBank.USR, 0, [0xBEEF]));

        Assert.Equal(EpcOf(two.Epc), Only(answered).EPC);
        Assert.Equal((ushort)1, one.Banks[StandInTag.User][0]);
        Assert.Equal((ushort)0xBEEF, two.Banks[StandInTag.User][0]);
    }
}
