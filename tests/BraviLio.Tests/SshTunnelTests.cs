using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using BraviLio;
using ReaderStandIn;
using static BraviLio.Tests.ReaderSession;

namespace BraviLio.Tests;

/// <summary>
/// A real sshd (Debian's openssh-server) on 127.0.0.1:22 and a stand-in reader on 127.0.0.1:14210,
/// both inside the private network namespace of the README's test command, with RSA keys made for
/// the test in a temporary folder (an RSA key can sign only while its key file is not disposed, so
/// the library must keep it until it has connected). The reader's port is not the default 4007,
/// so the tunnel must go to the configured one.
/// </summary>
public sealed class SshTunnelTests : IDisposable
{
    private readonly string _folder = Directory.CreateTempSubdirectory("bravilio-ssh").FullName;
    private readonly Process _sshd;
    private readonly StandInReader _standIn = new(IPAddress.Loopback, 14210);

    public SshTunnelTests()
    {
        Assert.True(NetworkInterface.GetAllNetworkInterfaces().All(i => i.NetworkInterfaceType == NetworkInterfaceType.Loopback || i.OperationalStatus != OperationalStatus.Up),
            "the SSH test listens on port 22: run it inside the private network namespace (see README)");
        foreach (var key in new[] { "host_key", "client_key", "stranger_key" })
            Run("ssh-keygen", $"-q -t rsa -N \"\" -f {Path.Combine(_folder, key)}");
        File.Copy(Path.Combine(_folder, "client_key.pub"), Path.Combine(_folder, "authorized_keys"));
        File.WriteAllLines(Path.Combine(_folder, "sshd_config"),
        [
            "ListenAddress 127.0.0.1", "Port 22", $"HostKey {_folder}/host_key", $"AuthorizedKeysFile {_folder}/authorized_keys",
            "PermitRootLogin prohibit-password", "PasswordAuthentication no", "KbdInteractiveAuthentication no", "UsePAM no",
            "StrictModes no", "AllowTcpForwarding yes", $"PidFile {_folder}/sshd.pid",
        ]);
        // the privilege separation folder that the openssh-server service would make
        Directory.CreateDirectory("/run/sshd");
        _sshd = Process.Start(new ProcessStartInfo("/usr/sbin/sshd", $"-D -e -f {_folder}/sshd_config") { RedirectStandardError = true })!;
        _sshd.ErrorDataReceived += (_, _) => { };
        _sshd.BeginErrorReadLine();
        WaitForPort(22);
        _standIn.Start();
    }

    private static void Run(string program, string arguments)
    {
        using var process = Process.Start(new ProcessStartInfo(program, arguments) { RedirectStandardOutput = true })!;
        process.WaitForExit();
        Assert.Equal(0, process.ExitCode);
    }

    private static void WaitForPort(int port)
    {
        var deadline = DateTime.UtcNow + ReplyTimeout;
        while (true)
        {
            try
            {
                using var probe = new TcpClient();
                probe.Connect(IPAddress.Loopback, port);
                return;
            }
            catch (SocketException) when (DateTime.UtcNow < deadline)
            {
                Thread.Sleep(50);
            }
        }
    }

    private CommunicationConfigData Through(string key)
    {
        var config = Config(_standIn.Port);
        config.Ethernet.SSHAuth = Path.Combine(_folder, key);
        config.Ethernet.SSHUser = Environment.UserName;
        return config;
    }

    public void Dispose()
    {
        _standIn.Dispose();
        _sshd.Kill();
        _sshd.WaitForExit();
        Directory.Delete(_folder, recursive: true);
    }

    [Fact]
    public void CommandsAndRepliesPassThroughTheTunnel()
    {
        using var reader = new ELVINOR();

        Assert.Equal(ReaderErrorCode.NoError, reader.ConnectReader(Through("client_key")));
        Await<ResultFlag>(h => reader.ResultHandlerSetInitialQ = (_, rf) => h(rf), () => reader.SetInitialQ(11));
        Assert.Equal(11, Await<byte>(h => reader.ResultHandlerGetInitialQ = (_, q) => h(q), reader.GetInitialQ));

        Assert.Equal(ReaderErrorCode.NoError, reader.DisconnectReader());
        Assert.Equal(ReaderErrorCode.CommunicationError, reader.GetInitialQ());
    }

    [Fact]
    public void AKeyThatSshdDoesNotAcceptIsACommunicationError()
    {
        using var reader = new ELVINOR();

        Assert.Equal(ReaderErrorCode.CommunicationError, reader.ConnectReader(Through("stranger_key")));
    }
}
