using System.Collections.Concurrent;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using BraviLio;
using ReaderStandIn;

namespace BraviLio.Tests;

/// <summary>
/// Discovery broadcasts on every interface that is up, so these tests run only where loopback is
/// the one interface: inside the private network namespace of the README's test command.
/// </summary>
public sealed class DiscoveryTests : IDisposable
{
    private readonly List<StandInReader> _standIns = [];
    private readonly BlockingCollection<FoundReader> _found = [];

    public DiscoveryTests()
    {
        // Searches broadcast on every interface that is up, so any up interface besides loopback
        // stops the test here.
        Assert.True(NetworkInterface.GetAllNetworkInterfaces().All(i => i.NetworkInterfaceType == NetworkInterfaceType.Loopback || i.OperationalStatus != OperationalStatus.Up),
            "discovery tests broadcast: run them inside the private network namespace (see README)");
        // The handler is static and shared by every test; Dispose clears it so a later search
        // cannot add to this instance's collection.
        ELVINOR.ResultHandlerFoundReader = _found.Add;
    }

    private StandInReader StandIn(string name, byte lastMacByte)
    {
        var standIn = new StandInReader(IPAddress.Loopback, 0) { NetworkName = name, Mac = [0x00, 0x0E, 0x5A, 0x10, 0x20, lastMacByte] };
        standIn.StartDiscovery();
        _standIns.Add(standIn);
        return standIn;
    }

    private FoundReader Search()
    {
        Assert.Equal(ReaderErrorCode.NoError, ELVINOR.StartSearchReaderIP());
        // Only the first reply is taken; a second reader's reply stays in _found for the caller.
        Assert.True(_found.TryTake(out var found, ReaderSession.ReplyTimeout), "no reader found");
        return found;
    }

    private static void WaitFor(Func<bool> condition)
    {
        var deadline = DateTime.UtcNow + ReaderSession.ReplyTimeout;
        // Polls every 20 ms and returns quietly at the deadline, so callers must assert
        // afterwards.
        while (!condition() && DateTime.UtcNow < deadline)
            Thread.Sleep(20);
    }

    public void Dispose()
    {
        ELVINOR.StopSearchReaderIP();
        ELVINOR.ResultHandlerFoundReader = null!;
        ELVINOR.ResultHandlerSendFactoryDefaultBroadcast = null!;
        foreach (var standIn in _standIns)
            standIn.Dispose();
    }

    [Fact]
    public void ASearchFindsTheReaderWithItsSettingsAndEndsWhenStopped()
    {
        var standIn = StandIn("dock-door-1", 0x30);

        var found = Search();

        Assert.Equal(("dock-door-1", "SN-0001", "127.0.0.1"), (found.NetworkName, found.SerialNumber, found.Interface));
        Assert.Equal(standIn.Mac, found.MACAddress);
        Assert.False(found.IPv4.DHCP);
        Assert.Equal([standIn.IPv4.Address, standIn.IPv4.Mask, standIn.IPv4.Gateway], [found.IPv4.IPAddress, found.IPv4.SubnetMask, found.IPv4.Gateway]);
        Assert.Equal([standIn.IPv6[0].Prefix, standIn.IPv6[1].Prefix], [found.IPv6_1.SubnetPrefixLength, found.IPv6_2.SubnetPrefixLength]);
        Assert.Equal([standIn.IPv6[0].Address, standIn.IPv6[0].Gateway, standIn.IPv6[1].Address], [found.IPv6_1.IPAddress, found.IPv6_1.Gateway, found.IPv6_2.IPAddress]);

        ELVINOR.StopSearchReaderIP();
        // After the stop, a discovery packet from another client must not produce a found reader.
        using var other = new UdpClient { EnableBroadcast = true };
        other.Send([0xAA, 0xBB, 0x0A, 0x01, 0xAA, 0xCC], new IPEndPoint(IPAddress.Broadcast, StandInReader.DiscoveryPort));
        Assert.False(_found.TryTake(out _, TimeSpan.FromMilliseconds(500)));
    }

    [Fact]
    public void TwoReadersWithDifferentNamesAreBothFound()
    {
        StandIn("gate-a", 0x01);
        StandIn("gate-b", 0x02);

        // Reply order is not fixed, so the names are sorted; Take throws if the second reply
        // misses the timeout.
        var names = new[] { Search(), _found.Take(new CancellationTokenSource(ReaderSession.ReplyTimeout).Token) }.Select(f => f.NetworkName).Order();

        Assert.Equal(["gate-a", "gate-b"], names);
    }

    [Fact]
    public void AReaderBeepsAndBlinksForItsOwnMac()
    {
        var standIn = StandIn("dock-door-1", 0x30);
        var mac = Search().MACAddress;

        // The MAC is passed by ref and overwritten with its scrambled form, so each call gets its
        // own copy.
        var beepMac = mac.ToArray();
        Assert.Equal(ReaderErrorCode.NoError, ELVINOR.SendBeepBroadcast(ref beepMac, 500));
        var blinkMac = mac.ToArray();
        Assert.Equal(ReaderErrorCode.NoError, ELVINOR.SendBlinkBroadcast(ref blinkMac, 3));

        // Signals are recorded as the broadcasts arrive, so the assertion waits for both.
        WaitFor(() => standIn.Signals.Count == 2);
        Assert.Equal([("beep", 500), ("blink", 3)], standIn.Signals);
        Assert.Equal(StandInReader.Scrambled(mac), beepMac);
    }

    [Fact]
    public void AFactoryDefaultRestoresTheReadersDefaultIPSettingsAndIsAnswered()
    {
        var standIn = StandIn("dock-door-1", 0x30);
        var mac = Search().MACAddress;
        var answer = new TaskCompletionSource<(byte, byte[], string)>();
        ELVINOR.ResultHandlerSendFactoryDefaultBroadcast = (code, scrambled, message) => answer.TrySetResult((code, scrambled, message));

        Assert.Equal(ReaderErrorCode.NoError, ELVINOR.SendFactoryDefaultBroadcast(ref mac));

        Assert.True(answer.Task.Wait(ReaderSession.ReplyTimeout));
        Assert.Equal((byte)0, answer.Task.Result.Item1);
        Assert.Equal(mac, answer.Task.Result.Item2);
        Assert.NotEmpty(answer.Task.Result.Item3);
        Assert.Equal(standIn.DefaultIPv4, standIn.IPv4);
    }

    [Fact]
    public void RequestsForAnotherMacChangeNothingAndAMacOfTheWrongLengthIsRefused()
    {
        var standIn = StandIn("dock-door-1", 0x30);
        var before = standIn.IPv4;
        byte[] otherMac = [0x00, 0x0E, 0x5A, 0x10, 0x20, 0x31];
        byte[] shortMac = [0x00, 0x0E, 0x5A];

        ELVINOR.SendBeepBroadcast(ref otherMac, 500);
        // The beep call replaced otherMac with its scrambled form, so it is set again before the
        // next request.
        otherMac = [0x00, 0x0E, 0x5A, 0x10, 0x20, 0x31];
        ELVINOR.SendFactoryDefaultBroadcast(ref otherMac);
        Search();

        Assert.Empty(standIn.Signals);
        Assert.Equal(before, standIn.IPv4);
        // A three-byte MAC throws instead of being sent.
        Assert.Throws<ArgumentOutOfRangeException>(() => ELVINOR.SendBlinkBroadcast(ref shortMac, 1));
    }
}
