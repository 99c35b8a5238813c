using System.Collections.Concurrent;
using BraviLio;
using ReaderStandIn;
using static BraviLio.Tests.ReaderSession;

namespace BraviLio.Tests;

public class InventoryTests
{

    /// <summary>
    /// Sorts the EPC strings so the checks do not depend on the order in which the reader lists
    /// tags; "30001111AAAA" sorts before "30002222BBBBCCCC", which is the order of expected.
    /// </summary>
    private static string[] Epcs(IEnumerable<EPCListEntry> tags) => tags.Select(t => t.EPC.ToString()!).Order().ToArray();

    [Fact]
    public void InventoryOnceFindsEveryTagInTheField()
    {
        // The two EPCs differ in length, three words and four words, so each command must carry
        // EPCs of more than one size.
        using var session = new ReaderSession(StandInTag.FromHex("30001111AAAA"), StandInTag.FromHex("30002222BBBBCCCC"));
        var r = session.Reader;
        string[] expected = ["30001111AAAA", "30002222BBBBCCCC"];

        var found = Await<(ResultFlag, IReadOnlyCollection<EPCListEntry>)>(h => r.ResultHandlerSyncGetEPCs = (_, rf, _, tags) => h((rf, tags)), r.SyncGetEPCs);
        Assert.Equal(ResultFlag.NoError, found.Item1);
        Assert.Equal(expected, Epcs(found.Item2));
        Assert.Equal(expected, Epcs(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncBulkGetEPCs = (_, _, _, tags) => h(tags), () => r.SyncBulkGetEPCs(100))));
        Assert.Equal(expected, Epcs(Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerDirectBulkGetEPCs = (_, _, _, tags) => h(tags), () => r.DirectBulkGetEPCs(100))));
        // StartInventory reports only a result flag, so only NoError is checked.
        Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerStartInventory = (_, rf) => h(rf), r.StartInventory));
    }

    [Fact]
    public void ATagRecordWithEveryExtendedFieldHasEachFieldInPlace()
    {
        var tag = StandInTag.FromHex("3000E2001122");
        tag.Banks[StandInTag.EpcBank][1] |= 0x0200;
        tag.XPC1 = 0x8001;
        tag.XPC2 = 0x1234;
        tag.Rssi = 201;
        tag.RssiDbm = -61;
        using var session = new ReaderSession(tag);
        var r = session.Reader;
        // All extended result flags are switched on, and the antenna, frequency and time are set
        // before the inventory, so each field of the record has a known value to compare.
        Await<ResultFlag>(h => r.ResultHandlerSetExtendedResultFlag = (_, rf) => h(rf), () => r.SetExtendedResultFlag(ExtendedResultFlagMask.All));
        Await<ResultFlag>(h => r.ResultHandlerSetAntenna = (_, rf) => h(rf), () => r.SetAntenna(3));
        Await<ResultFlag>(h => r.ResultHandlerSetFrequency = (_, rf) => h(rf), () => r.SetFrequency(866_900));
        Await<ResultFlag>(h => r.ResultHandlerSetTime = (_, rf) => h(rf), () => r.SetTime(2_000_000));

        var (flags, tags) = Await<(ExtendedResultFlagMask, IReadOnlyCollection<EPCListEntry>)>(h => r.ResultHandlerSyncGetEPCs = (_, _, erf, list) => h((erf, list)), r.SyncGetEPCs);

        Assert.Equal(ExtendedResultFlagMask.All, flags);
        var entry = Assert.Single(tags);
        Assert.Equal((3, 201, (ushort)(tag.PC), (ushort)0x8001, (ushort)0x1234, 866_900u, (short)-61), (entry.Port, entry.RSSI, entry.PC, entry.XPC1, entry.XPC2, entry.Frequency, entry.RSSIdBmValue));
        // The time was set to 2_000_000 and may advance a little before the read, so up to 5 more
        // units are allowed; the UTC value is the same span times 1000, from 2_000_000_000.
        Assert.InRange(entry.Timestamp, 2_000_000u, 2_000_005u);
        Assert.InRange(entry.TimestampUTCMilliseconds, 2_000_000_000ul, 2_000_005_000ul);
        // No phase is set on the tag, so only its range 0 to 4095 is checked.
        Assert.InRange(entry.TagPhase, 0, 4095);
        // EpcOf reverses the order of the EPC bank words, giving the EPC in the form the library
        // hands over.
        Assert.Equal(EpcOf(tag.Epc), entry.EPC);
        // an entry that holds no EPC compares equal to null, one that holds an EPC does not
        Assert.True(default(EPCListEntry).EPC == null);
        Assert.True(entry.EPC != null);
    }

    [Fact]
    public void InventoryWithNoTagInTheFieldGivesAnEmptyListAndTheResultFlag()
    {
        using var session = new ReaderSession();
        var r = session.Reader;

        var (flag, tags) = Await<(ResultFlag, IReadOnlyCollection<EPCListEntry>)>(h => r.ResultHandlerSyncGetEPCs = (_, rf, _, list) => h((rf, list)), r.SyncGetEPCs);

        // With no tag in the field a reply still comes, carrying NoTag rather than NoError, so a
        // caller must check the flag and not only the list.
        Assert.Equal(ResultFlag.NoTag, flag);
        Assert.Empty(tags);
    }

    [Fact]
    public void AContinuousInventoryReportsTagsComingUntilItIsStopped()
    {
        using var session = new ReaderSession(StandInTag.FromHex("30001111AAAA"));
        var r = session.Reader;
        // Handlers deliver reports while the test waits, so they go into blocking queues that the
        // test takes from with a timeout.
        var startStop = new BlockingCollection<StartStopHeartbeatFlag>();
        var reports = new BlockingCollection<(ComingGoingFlag Flag, EPC Epc)>();
        r.ResultHandlerASyncGetEPCsSync = (_, _, flag) => startStop.Add(flag);
        r.ResultHandlerASyncGetEPCsASync = (_, flag, _, tags) => { foreach (var tag in tags) reports.Add((flag, tag.EPC)); };

        Assert.Equal(ReaderErrorCode.NoError, r.ASyncGetEPCs());
        Assert.True(startStop.TryTake(out var started, ReplyTimeout));
        Assert.Equal(StartStopHeartbeatFlag.Start, started);
        Assert.True(reports.TryTake(out var first, ReplyTimeout));
        Assert.Equal(ComingGoingFlag.Coming, first.Flag);

        var newcomer = StandInTag.FromHex("30009999DDDD");
        session.StandIn.AddTag(newcomer);
        Assert.True(reports.TryTake(out var second, ReplyTimeout));
        Assert.Equal((ComingGoingFlag.Coming, EpcOf(newcomer.Epc)), second);
        // The tag rate is read while the inventory is still running and must be above zero.
        Assert.True(Await<ushort>(h => r.ResultHandlerASyncGetTagRate = (_, _, rate) => h(rate), r.ASyncGetTagRate) > 0);

        Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerASyncStopCommand = (_, rf) => h(rf), r.ASyncStopCommand));
        Assert.True(startStop.TryTake(out var stopped, ReplyTimeout));
        Assert.Equal(StartStopHeartbeatFlag.Stop, stopped);
        // After the stop, a tag added to the field must produce no report within 300 ms, so the
        // stop ends reporting.
        session.StandIn.AddTag(StandInTag.FromHex("30008888EEEE"));
        Assert.False(reports.TryTake(out _, TimeSpan.FromMilliseconds(300)));
    }

    [Fact]
    public void ATagThatLeavesTheFieldIsReportedGoingWithItsReadCount()
    {
        var tag = StandInTag.FromHex("30001111AAAA");
        using var session = new ReaderSession(tag);
        var r = session.Reader;
        var reports = new BlockingCollection<(ComingGoingFlag Flag, EPCListEntry Tag)>();
        r.ResultHandlerASyncGetEPCsASync = (_, flag, _, tags) => { foreach (var entry in tags) reports.Add((flag, entry)); };
        r.ASyncGetEPCs();
        Assert.True(reports.TryTake(out var coming, ReplyTimeout));
        // Lets the tag be read for a while before it leaves, so the Going report has a read count
        // to check.
        Thread.Sleep(300);

        tag.InField = false;

        Assert.True(reports.TryTake(out var going, ReplyTimeout));
        Assert.Equal((ComingGoingFlag.Going, EpcOf(tag.Epc)), (going.Flag, going.Tag.EPC));
        // The count depends on how many reads happened during the pause, so only a range is
        // checked.
        Assert.InRange(going.Tag.ReadCount, 1, 1000);
        r.ASyncStopCommand();
    }

    [Fact]
    public void ARawContinuousInventoryReportsEveryRead()
    {
        using var session = new ReaderSession(StandInTag.FromHex("30001111AAAA"));
        var r = session.Reader;
        var startStop = new BlockingCollection<StartStopHeartbeatFlag>();
        var reads = new BlockingCollection<EPC>();
        r.ResultHandlerASyncGetRawEPCsSync = (_, _, flag) => startStop.Add(flag);
        r.ResultHandlerASyncGetRawEPCsASync = (_, _, tags) => { foreach (var tag in tags) reads.Add(tag.EPC); };

        r.ASyncGetRawEPCs();

        Assert.True(startStop.TryTake(out var started, ReplyTimeout));
        Assert.Equal(StartStopHeartbeatFlag.Start, started);
        // The raw command reports each read, so the single tag comes back on three reads in a row
        // and not once, as it does in coming and going reports.
        for (int read = 0; read < 3; read++)
        {
            Assert.True(reads.TryTake(out var epc, ReplyTimeout));
            Assert.Equal(EpcOf(session.StandIn.Tags[0].Epc), epc);
        }
        r.ASyncStopCommand();
        Assert.True(startStop.TryTake(out var stopped, ReplyTimeout));
        Assert.Equal(StartStopHeartbeatFlag.Stop, stopped);
    }
}
