using System.Net;
using BraviLio;
using ReaderStandIn;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BraviLio.Tests;

/// <summary>
/// A stand-in reader on a free loopback port and a library instance connected to it, as a caller
/// connects; Await waits for the reply that a result handler hands over.
/// </summary>
public sealed class ReaderSession : IDisposable
{
    public static readonly TimeSpan ReplyTimeout = TimeSpan.FromSeconds(5);

    public StandInReader StandIn { get; } = new(IPAddress.Loopback, 0);
    public ELVINOR Reader { get; } = new();

    public ReaderSession(params StandInTag[] tags)
    {
        foreach (var tag in tags)
            StandIn.AddTag(tag);
        StandIn.Start();
        Assert.Equal(ReaderErrorCode.NoError, Reader.ConnectReader(Config(StandIn.Port)));
    }

    public static CommunicationConfigData Config(int port)
    {
        var config = new CommunicationConfigData { CommunicationType = CommunicationType.EthernetGen3 };
        config.Ethernet.IsIPAddress = true;
        config.Ethernet.IPAddressType = IPAddressType.IPv4;
        config.Ethernet.IPv4Address = IPAddress.Loopback.GetAddressBytes();
        config.Ethernet.Port = (ushort)port;
        return config;
    }

    /// <summary>The EPC that a caller gets for a tag whose EPC bank holds these words.</summary>
    public static EPC EpcOf(ushort[] words) => new(words.Reverse().ToArray());

    /// <summary>Sets a handler through hook, sends the request and returns what the handler got.</summary>
    public static T Await<T>(Action<Action<T>> hook, Func<ReaderErrorCode> request)
    {
        var result = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        hook(value => result.TrySetResult(value));
        Assert.Equal(ReaderErrorCode.NoError, request());
        Assert.True(result.Task.Wait(ReplyTimeout), "no reply in time");
        return result.Task.Result;
    }

    public void Dispose()
    {
        Reader.Dispose();
        StandIn.Dispose();
    }
}
