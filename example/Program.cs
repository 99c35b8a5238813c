// Uses the library as a caller would:
//   dotnet run --project example -- ADDRESS PORT   prints the reader's software version and the tags in its field
//   dotnet run --project example -- --search       prints each reader that answers a search for a few seconds
using System.Net;
using BraviLio;

if (args is ["--search"])
{
    ELVINOR.ResultHandlerFoundReader = reader =>
        Console.WriteLine($"found {reader.NetworkName} (serial {reader.SerialNumber}) MAC {Convert.ToHexString(reader.MACAddress)} at {new IPAddress(reader.IPv4.IPAddress)} via {reader.Interface}");
    ELVINOR.StartSearchReaderIP();
    Thread.Sleep(3000);
    ELVINOR.StopSearchReaderIP();
    return 0;
}
if (args.Length != 2)
{
    Console.Error.WriteLine("usage: Example ADDRESS PORT | --search");
    return 2;
}

using var elvinor = new ELVINOR();
var config = new CommunicationConfigData { CommunicationType = CommunicationType.EthernetGen3 };
config.Ethernet.IsIPAddress = true;
config.Ethernet.IPAddressType = IPAddressType.IPv4;
config.Ethernet.IPv4Address = IPAddress.Parse(args[0]).GetAddressBytes();
config.Ethernet.Port = ushort.Parse(args[1]);
if (elvinor.ConnectReader(config) != ReaderErrorCode.NoError)
{
    Console.Error.WriteLine($"cannot connect to {args[0]}:{args[1]}");
    return 1;
}

using var replied = new SemaphoreSlim(0);
elvinor.ResultHandlerGetSwVersion = (_, major, minor, build, revision) =>
{
    Console.WriteLine($"software version {major}.{minor}.{build} (revision {revision})");
    replied.Release();
};
elvinor.ResultHandlerSyncGetEPCs = (_, resultFlag, _, tags) =>
{
    Console.WriteLine($"inventory: {resultFlag}, {tags.Count} tag(s)");
    foreach (var tag in tags)
        Console.WriteLine($"  EPC {tag.EPC}");
    replied.Release();
};
elvinor.GetSwVersion();
replied.Wait(TimeSpan.FromSeconds(5));
elvinor.SyncGetEPCs();
replied.Wait(TimeSpan.FromSeconds(5));
elvinor.DisconnectReader();
return 0;
