using BraviLio;
using ReaderStandIn;
using static BraviLio.Tests.ReaderSession;

namespace BraviLio.Tests;

public class GpioTests
{
    [Fact]
    public void InputsOutputsAndActionListsAreTheReadersState()
    {
        using var session = new ReaderSession();
        var r = session.Reader;
        session.StandIn.Inputs[1] = 0x0005;

        Assert.Equal((ResultFlag.NoError, (byte)1, (byte)0x03), Await<(ResultFlag, byte, byte)>(h => r.ResultHandlerGPIOSetOutput = (_, rf, card, output) => h((rf, card, output)), () => r.GPIOSetOutput(1, 0x03, 0)));
        var io = Await<(byte, ushort, ushort)>(h => r.ResultHandlerGPIOGetIOData = (_, _, card, inputs, _, _, _, outputs) => h((card, inputs, outputs)), () => r.GPIOGetIOData(1));
        Assert.Equal(((byte)1, (ushort)0x0005, (ushort)0x0003), io);

        // Set replaces list 2 with two actions and Add appends a third; Get returns all three in
        // order.
        Await<ResultFlag>(h => r.ResultHandlerGPIOSetActionlist = (_, rf, _) => h(rf), () => r.GPIOSetActionlist(2, [[1, 2], [3]]));
        Assert.Equal((ResultFlag.NoError, (byte)2), Await<(ResultFlag, byte)>(h => r.ResultHandlerGPIOAddActionToActionlist = (_, rf, list) => h((rf, list)), () => r.GPIOAddActionToActionlist(2, [4, 5, 6])));
        var actions = Await<byte[][]>(h => r.ResultHandlerGPIOGetActionlist = (_, _, _, list) => h(list.Select(a => a.ToArray()).ToArray()), () => r.GPIOGetActionlist(2));
        Assert.Equal([[1, 2], [3], [4, 5, 6]], actions);

        Assert.Equal((ResultFlag.NoError, (byte)1, (byte)4), Await<(ResultFlag, byte, byte)>(h => r.ResultHandlerGPIOAssignInputToActionlist = (_, rf, card, input, _) => h((rf, card, input)), () => r.GPIOAssignInputToActionlist(1, 4, 1, 2)));
        Assert.Equal((ResultFlag.NoError, (byte)5), Await<(ResultFlag, byte)>(h => r.ResultHandlerSetLED = (_, rf, led) => h((rf, led)), () => r.SetLED(5, 200)));
        Assert.Contains("LED 5 on for 200 ms", session.StandIn.Log);
    }

    [Fact]
    public void AClearedActionListComesBackEmpty()
    {
        using var session = new ReaderSession();
        var r = session.Reader;
        // List 3 gets one action so the clear has something to remove.
        Await<ResultFlag>(h => r.ResultHandlerGPIOAddActionToActionlist = (_, rf, _) => h(rf), () => r.GPIOAddActionToActionlist(3, [9]));

        Assert.Equal((ResultFlag.NoError, (byte)3), Await<(ResultFlag, byte)>(h => r.ResultHandlerGPIOClearActionlist = (_, rf, list) => h((rf, list)), () => r.GPIOClearActionlist(3, [])));
        Assert.Empty(Await<IReadOnlyCollection<IReadOnlyCollection<byte>>>(h => r.ResultHandlerGPIOGetActionlist = (_, _, _, list) => h(list), () => r.GPIOGetActionlist(3)));
    }

    [Fact]
    public void TheAntennaSubsystemAnswersForItsInitialisedPorts()
    {
        var tag = StandInTag.FromHex("300011112222");
        using var session = new ReaderSession(tag);
        var r = session.Reader;

        // The port is initialised first because only initialised ports answer.
        Assert.Equal((ResultFlag.NoError, (byte)1), Await<(ResultFlag, byte)>(h => r.ResultHandlerKRAIInitializePort = (_, rf, port) => h((rf, port)), () => r.KRAIInitializePort(1)));
        Assert.Equal((ResultFlag.NoError, (byte)1, (ushort)0x0272, (byte)2), Await<(ResultFlag, byte, ushort, byte)>(h => r.ResultHandlerKRAIGetPortInfo = (_, rf, port, id, count) => h((rf, port, id, count)), () => r.KRAIGetPortInfo(1)));
        Assert.Equal((ResultFlag.NoError, (byte)3), Await<(ResultFlag, byte)>(h => r.ResultHandlerKRAISetLED = (_, rf, _, led) => h((rf, led)), () => r.KRAISetLED(1, 3, 100)));
        Assert.Equal((2, 1, 3, 377u), Await<(int, int, int, uint)>(h => r.ResultHandlerKRAIGetSwVersion = (_, _, a, b, c, d) => h((a, b, c, d)), r.KRAIGetSwVersion));

        // A 12-bit FLX mask takes two bytes; the low four bits of 0xC0 are unused.
        var entry = new QueryXY(1, 2, 0x1234, true, 3, 1, 32, 12, [0xAB, 0xC0], false, 7);
        Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerSetQueryXY = (_, rf) => h(rf), () => r.SetQueryXY([entry, entry])));
        var read = Await<IReadOnlyCollection<QueryXY>>(h => r.ResultHandlerGetQueryXY = (_, _, list) => h(list), r.GetQueryXY);
        Assert.Equal(2, read.Count);
        var first = read.First();
        Assert.Equal((1, 2, 0x1234, true, 3, 1, 32u, 12, false, 7), (first.Action, first.SelType, first.FastMask, first.Flx, first.FlxComp, first.FlxMemBank, first.FlxPointer, first.FlxLength, first.FlxTruncate, first.ACKData));
        // The mask is a collection, so it is compared apart from the scalar fields.
        Assert.Equal([0xAB, 0xC0], first.FlxMask);

        // The session holds this tag, so the specific RSSI bar call finds exactly it.
        var tags = Await<IReadOnlyCollection<EPCListEntry>>(h => r.ResultHandlerSyncRSSILedBarSpecific = (_, _, _, list) => h(list), () => r.SyncRSSILedBarSpecific(EpcOf(tag.Epc), RSSILedBarControlFlag.Start, 1));
        Assert.Equal(EpcOf(tag.Epc), Assert.Single(tags).EPC);
    }
}
