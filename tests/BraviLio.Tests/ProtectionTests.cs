using BraviLio;
using ReaderStandIn;
using static BraviLio.Tests.ReaderSession;

namespace BraviLio.Tests;

public class ProtectionTests
{
    internal const uint Access = 0x11112222, KillPassword = 0x33334444;
    /// <summary>
    /// Lock values for the lock commands; the tests show LockUser leaving tag.Locked[4] set and
    /// UnlockUser leaving it clear.
    /// </summary>
    private const uint LockUser = 0x802, UnlockUser = 0x800;

    /// <summary>A tag with the access and kill passwords of these tests.</summary>
    internal static StandInTag Tag(string epc) => new(StandInTag.FromHex(epc).Epc, Access, KillPassword);

    /// <summary>
    /// Asserts that the reply holds exactly one tag record and returns it.
    /// </summary>
    private static EPCListEntry Only(IReadOnlyCollection<EPCListEntry> tags) => Assert.Single(tags);

    /// <summary>
    /// A sync inventory, used to see which EPCs the tags now report and how long they are.
    /// </summary>
    private static IReadOnlyCollection<EPCListEntry> Inventory(ELVINOR r) => Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncGetEPCs = (_, _, _, l) => h(l), r.SyncGetEPCs);

    /// <summary>Starts a continuous command, returns the first tag it reports and stops it.</summary>
    private static EPCListEntry First(ELVINOR r, Action<Action<IReadOnlyCollection<EPCListEntry>>> hook, Func<ReaderErrorCode> start)
    {
        // Await keeps only the first report the handler gets, because later TrySetResult calls are
        // ignored.
        var report = Await(hook, start);
        // The continuous command is stopped, and its stop reply awaited, before returning, so it
        // is no longer running when the next step sends a command.
        Await<ResultFlag>(h => r.ResultHandlerASyncStopCommand = (_, rf) => h(rf), r.ASyncStopCommand);
        return report.First();
    }

    [Fact]
    public void TagsAreLockedPermalockedMadeUntraceableAndKilled()
    {
        var tag = Tag("30001111AAAA");
        using var session = new ReaderSession(tag, Tag("30002222BBBB"), Tag("30003333CCCC"));
        var r = session.Reader;
        var epc = EpcOf(tag.Epc);

        var locked = Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncLockAny = (_, _, _, l) => h(l), () => r.SyncLockAny(Access, LockUser));
        // All three tags are locked, and each reports a three-word EPC because each test EPC has
        // 12 hex digits.
        Assert.Equal(3, locked.Count(t => t.TagErrorCode == TagErrorCode.NoError && t.EPC.GetEPCWordLength() == 3));
        Assert.Equal(TagErrorCode.NoError, Only(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncLockSpecific = (_, _, _, l) => h(l), () => r.SyncLockSpecific(epc, Access, UnlockUser))).TagErrorCode);
        Assert.False(tag.Locked[4]);
        // After the specific unlock the addressed tag's lock is clear; the ASync lock must set it
        // again.
        Assert.Equal(TagErrorCode.NoError, First(r, h => r.ResultHandlerASyncLockAnyASync = (_, _, _, l) => h(l), () => r.ASyncLockAny(Access, LockUser)).TagErrorCode);
        Assert.True(tag.Locked[4]);

        Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncBlockPermalockAny = (_, _, _, l) => h(l), () => r.SyncBlockPermalockAny(Access, 1, TagMemoryBank.USR, 0, [0x8000]));
        Assert.Equal(TagErrorCode.NoError, First(r, h => r.ResultHandlerASyncBlockPermalockAnyASync = (_, _, _, l) => h(l), () => r.ASyncBlockPermalockAny(Access, 1, TagMemoryBank.USR, 0, [0x4000])).TagErrorCode);
        // The specific call returns the permalock bits in Data; they must be the OR of the two
        // masks set above, 0x8000 | 0x4000 = 0xC000.
        var permalocked = Only(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncBlockPermalockSpecific = (_, _, _, l) => h(l), () => r.SyncBlockPermalockSpecific(epc, Access, 0, TagMemoryBank.USR, 0, [0])));
        Assert.Equal([0xC000], permalocked.Data);

        Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncUntraceableAny = (_, _, _, l) => h(l), () => r.SyncUntraceableAny(Access, UntraceableU.AssertU, UntraceableEPC.HideMemoryAboveEPC, 2, UntraceableTID.HideAll, UntraceableUser.Hide, UntraceableRange.Normal));
        // The untraceable setting with EPC length 2 shortens every tag's reported EPC to two
        // words.
        Assert.All(Inventory(r), t => Assert.Equal(2, t.EPC.GetEPCWordLength()));
        // From here the tag answers only to its first two EPC words, so it is addressed with
        // tag.Epc[..2]; its TID is hidden, so reading the TID gives MemoryOverrun.
        var hiddenTid = Only(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncReadDataSpecific = (_, _, _, l) => h(l), () => r.SyncReadDataSpecific(EpcOf(tag.Epc[..2]), 0, TagMemoryBank.TID, 0, 1)));
        Assert.Equal(TagErrorCode.MemoryOverrun, hiddenTid.TagErrorCode);
        // The specific and ASync calls deassert the setting again, and afterwards the full EPC
        // must be back in the inventory.
        Assert.Equal(TagErrorCode.NoError, Only(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncUntraceableSpecific = (_, _, _, l) => h(l), () => r.SyncUntraceableSpecific(EpcOf(tag.Epc[..2]), Access, UntraceableU.DeassertU, UntraceableEPC.ShowMemoryAboveEPC, 0, UntraceableTID.HideNone, UntraceableUser.View, UntraceableRange.Normal))).TagErrorCode);
        Assert.Equal(TagErrorCode.NoError, First(r, h => r.ResultHandlerASyncUntraceableAnyASync = (_, _, _, l) => h(l), () => r.ASyncUntraceableAny(Access, UntraceableU.DeassertU, UntraceableEPC.ShowMemoryAboveEPC, 0, UntraceableTID.HideNone, UntraceableUser.View, UntraceableRange.Normal)).TagErrorCode);
        Assert.Contains(Inventory(r), t => t.EPC == epc);

        // Killing goes first by specific EPC, then through the ASync and sync Any forms, each with
        // the kill password rather than Access; afterwards no tag answers the inventory.
        Assert.Equal(TagErrorCode.NoError, Only(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncKillSpecific = (_, _, _, l) => h(l), () => r.SyncKillSpecific(epc, KillPassword, 0))).TagErrorCode);
        Assert.Equal(TagErrorCode.NoError, First(r, h => r.ResultHandlerASyncKillAnyASync = (_, _, _, l) => h(l), () => r.ASyncKillAny(KillPassword, 0)).TagErrorCode);
        Assert.All(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncKillAny = (_, _, _, l) => h(l), () => r.SyncKillAny(KillPassword, 0)), t => Assert.Equal(TagErrorCode.NoError, t.TagErrorCode));
        Assert.Empty(Inventory(r));
    }

    [Fact]
    public void AWriteToALockedBankFailsWithoutThePasswordAndSucceedsWithIt()
    {
        var tag = Tag("30001111AAAA");
        using var session = new ReaderSession(tag);
        var r = session.Reader;
        Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncLockAny = (_, _, _, l) => h(l), () => r.SyncLockAny(Access, LockUser));

        // Local helper that writes 0x4242 to word 0 of the user bank with the given password and
        // returns the tag's error code.
        TagErrorCode Write(uint password) => Only(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncWriteDataAny = (_, _, _, l) => h(l), () => r.SyncWriteDataAny(password, TagMemoryBank.USR, 0, [0x4242]))).TagErrorCode;

        Assert.Equal(TagErrorCode.MemoryLocked, Write(0));
        Assert.Equal((ushort)0, tag.Banks[StandInTag.User][0]);
        Assert.Equal(TagErrorCode.NoError, Write(Access));
        Assert.Equal((ushort)0x4242, tag.Banks[StandInTag.User][0]);
    }

    [Fact]
    public void AWrongKillPasswordLeavesTheTagAliveAndTheRightOneRemovesItFromTheInventory()
    {
        using var session = new ReaderSession(Tag("30001111AAAA"));
        var r = session.Reader;
        TagErrorCode Kill(uint password) => Only(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncKillAny = (_, _, _, l) => h(l), () => r.SyncKillAny(password, 0))).TagErrorCode;

        // KillPassword ^ 1 is 0x33334445, which differs from the kill password only in its lowest
        // bit; it must be refused, and the tag must still be inventoried.
        Assert.Equal(TagErrorCode.AccessDenied, Kill(KillPassword ^ 1));
        Assert.Single(Inventory(r));
        Assert.Equal(TagErrorCode.NoError, Kill(KillPassword));
        Assert.Empty(Inventory(r));
    }

    [Fact]
    public void TagsAnswerAuthenticationReadBufferAndChallengeMessages()
    {
        var (one, two) = (Tag("30001111AAAA"), Tag("30002222BBBB"));
        using var session = new ReaderSession(one, two);
        var r = session.Reader;
        var epc = EpcOf(one.Epc);
        // The message length is given in bits: 48 bits for the six bytes.
        var message = new Gen2V2Message(48, [1, 2, 3, 4, 5, 6]);
        byte[] Answer(EPCListEntry t) => [.. t.Gen2V2Message.Message];

        var answers = Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncAuthenticateAny = (_, _, _, l) => h(l), () => r.SyncAuthenticateAny(Access, message));
        Assert.All(answers, t => Assert.Equal(128u, t.Gen2V2Message.MessageLength));
        // The two tags must give different answers to the same message.
        Assert.NotEqual(Answer(answers.First()), Answer(answers.Last()));
        // Reading 128 bits from offset 0 of the tag's buffer gives back the answer it just sent.
        var buffer = Only(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncReadBufferSpecific = (_, _, _, l) => h(l), () => r.SyncReadBufferSpecific(epc, Access, 0, 128)));
        Assert.Equal(Answer(answers.First(t => t.EPC == epc)), Answer(buffer));

        var other = Only(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncAuthenticateSpecific = (_, _, _, l) => h(l), () => r.SyncAuthenticateSpecific(epc, Access, new Gen2V2Message(8, [9]))));
        Assert.NotEqual(Answer(buffer), Answer(other));
        // After a new authentication the buffer holds the new answer. Offset 1 with 16 bits gives
        // bytes 2 and 3 of it, so the offset counts 16-bit words.
        Assert.Equal(Answer(other)[2..4], Answer(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncReadBufferAny = (_, _, _, l) => h(l), () => r.SyncReadBufferAny(Access, 1, 16)).First(t => t.EPC == epc)));
        var async = First(r, h => r.ResultHandlerASyncAuthenticateAnyASync = (_, _, _, l) => h(l), () => r.ASyncAuthenticateAny(Access, message));
        // The ASync answer must match the sync answer of the same tag to the same message.
        Assert.Equal(Answer(answers.First(t => t.EPC == async.EPC)), Answer(async));
        Assert.Equal(Answer(async)[..2], Answer(First(r, h => r.ResultHandlerASyncReadBufferAnyASync = (_, _, _, l) => h(l), () => r.ASyncReadBufferAny(Access, 0, 16))));

        var readAndAnswer = Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncReadAndAuthenticateAny = (_, _, _, l) => h(l), () => r.SyncReadAndAuthenticateAny(Access, TagMemoryBank.TID, 0, 2, message));
        // Each record carries two TID words and a 128-bit answer.
        Assert.All(readAndAnswer, t => Assert.Equal((2, 128u), (t.Data.Count(), t.Gen2V2Message.MessageLength)));
        var readAndAnswerSpecific = Only(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncReadAndAuthenticateSpecific = (_, _, _, l) => h(l), () => r.SyncReadAndAuthenticateSpecific(epc, Access, TagMemoryBank.TID, 0, 2, message)));
        Assert.Equal(one.Banks[StandInTag.Tid][..2], readAndAnswerSpecific.Data);
        Assert.Equal(Answer(readAndAnswer.First(t => t.EPC == epc)), Answer(readAndAnswerSpecific));
        Assert.Equal(128u, First(r, h => r.ResultHandlerASyncReadAndAuthenticateAnyASync = (_, _, _, l) => h(l), () => r.ASyncReadAndAuthenticateAny(Access, TagMemoryBank.TID, 0, 2, message)).Gen2V2Message.MessageLength);

        // The challenge is sent without a password, and both tags respond; tag one's response must
        // equal its earlier answer to the same message.
        var responses = Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncSendChallengeAndGetResponseAny = (_, _, _, l) => h(l), () => r.SyncSendChallengeAndGetResponseAny(message));
        Assert.Equal(2, responses.Count);
        Assert.Equal(Answer(answers.First(t => t.EPC == epc)), Answer(responses.First(t => t.EPC == epc)));
    }

    [Fact]
    public void TheObuCommandsHandTheirDataToTheTagRecord()
    {
        var tag = Tag("30001111AAAA");
        using var session = new ReaderSession(tag);
        var r = session.Reader;
        var epc = EpcOf(tag.Epc);
        // Twelve bytes, 1 to 12, passed to each OBU authentication.
        byte[] r96 = [.. Enumerable.Range(1, 12).Select(i => (byte)i)];

        Assert.True(Only(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncSJ5511ActivateSecureModeAny = (_, _, _, l) => h(l), () => r.SyncSJ5511ActivateSecureModeAny(Access, 0))).SJ5511Data.ExecutionStatus);
        Assert.True(Only(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncSJ5511ActivateSecureModeSpecific = (_, _, _, l) => h(l), () => r.SyncSJ5511ActivateSecureModeSpecific(epc, Access, 0))).SJ5511Data.ExecutionStatus);
        Assert.True(First(r, h => r.ResultHandlerASyncSJ5511ActivateSecureModeAnyASync = (_, _, _, l) => h(l), () => r.ASyncSJ5511ActivateSecureModeAny(Access, 0)).SJ5511Data.ExecutionStatus);

        var any = Only(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncSJ5511AuthenticateOBUAny = (_, _, _, l) => h(l), () => r.SyncSJ5511AuthenticateOBUAny(Access, true, 0, r96))).SJ5511Data;
        // TransmissionCounter follows the bool argument, true here and false in the specific call,
        // and the ciphertext is 32 bytes.
        Assert.True(any.TransmissionCounter);
        Assert.Equal(32, any.Ciphertext.Count());
        var specific = Only(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncSJ5511AuthenticateOBUSpecific = (_, _, _, l) => h(l), () => r.SyncSJ5511AuthenticateOBUSpecific(epc, Access, false, 0, r96))).SJ5511Data;
        Assert.False(specific.TransmissionCounter);
        // The specific call differs from the Any call in that bool argument, and its ciphertext
        // must differ; the ASync call repeats the Any arguments and must give the same ciphertext.
        Assert.NotEqual(any.Ciphertext, specific.Ciphertext);
        var async = First(r, h => r.ResultHandlerASyncSJ5511AuthenticateOBUAnyASync = (_, _, _, l) => h(l), () => r.ASyncSJ5511AuthenticateOBUAny(Access, true, 0, r96)).SJ5511Data;
        Assert.Equal(any.Ciphertext, async.Ciphertext);
    }
}
