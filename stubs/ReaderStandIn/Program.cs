// Starts the stand-in reader (see StandInReader.cs) from the command line:
//   dotnet run --project stubs/ReaderStandIn -- [--address 127.0.0.1] [--port 4007] [--tag EPC-hex]... [--discovery]
// --discovery also answers the UDP discovery broadcasts on port 4007; use it only inside a private
// network namespace.
using System.Net;
using ReaderStandIn;

var address = IPAddress.Loopback;
int port = 4007;
var tags = new List<string>();
bool discovery = args.Contains("--discovery");
args = args.Where(arg => arg != "--discovery").ToArray();
for (int index = 0; index + 1 < args.Length; index += 2)
{
    switch (args[index])
    {
        case "--address": address = IPAddress.Parse(args[index + 1]); break;
        case "--port": port = int.Parse(args[index + 1]); break;
        case "--tag": tags.Add(args[index + 1]); break;
        default: Console.Error.WriteLine($"unknown option {args[index]}"); return 2;
    }
}

using var reader = new StandInReader(address, port);
foreach (var tag in tags)
    reader.AddTag(StandInTag.FromHex(tag));
reader.Start();
if (discovery)
    reader.StartDiscovery();
Console.WriteLine($"stand-in reader listening on {address}:{reader.Port}");
using var exit = new ManualResetEventSlim();
Console.CancelKeyPress += (_, e) => { e.Cancel = true; exit.Set(); };
AppDomain.CurrentDomain.ProcessExit += (_, _) => exit.Set();
exit.Wait();
return 0;
