using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using BraviLio;

namespace BraviLio.Tests;

public class ConnectionTests
{
    [Fact]
    public void SettingsSetAreReadBackAndADisconnectedReaderRefusesCalls()
    {
        using var session = new ReaderSession();
        var reader = session.Reader;

        // The first lambda points the reply handler at the waiter and the second sends the
        // command, so each assertion checks what the reader returned, not the call's own result.
        Assert.Equal(ResultFlag.NoError, ReaderSession.Await<ResultFlag>(h => reader.ResultHandlerSetMode = (_, rf) => h(rf), () => reader.SetMode(CommandFunctionMode.Direct)));
        Assert.Equal(CommandFunctionMode.Direct, ReaderSession.Await<CommandFunctionMode>(h => reader.ResultHandlerGetMode = (_, mode) => h(mode), reader.GetMode));

        Assert.Equal(ResultFlag.NoError, ReaderSession.Await<ResultFlag>(h => reader.ResultHandlerSetERPPower = (_, rf, _) => h(rf), () => reader.SetERPPower(2, 97)));
        var (flag, port, power) = ReaderSession.Await<(ResultFlag, byte, byte)>(h => reader.ResultHandlerGetERPPower = (_, rf, p, erp) => h((rf, p, erp)), () => reader.GetERPPower(2));
        Assert.Equal((ResultFlag.NoError, (byte)2, (byte)97), (flag, port, power));

        Assert.Equal(ReaderErrorCode.NoError, reader.DisconnectReader());
        // Once disconnected, a command returns CommunicationError straight from the call instead
        // of being sent.
        Assert.Equal(ReaderErrorCode.CommunicationError, reader.GetMode());
    }

    [Fact]
    public void OnlyAConnectionThatTheReaderDropsIsReportedLost()
    {
        using var session = new ReaderSession();
        var reader = session.Reader;
        var errors = new BlockingCollection<InternalError>();
        reader.ResultHandlerInternalError = (_, error) => errors.Add(error);
        // A GetMode round trip confirms the connection is live before it is closed.
        ReaderSession.Await<CommandFunctionMode>(h => reader.ResultHandlerGetMode = (_, mode) => h(mode), reader.GetMode);

        Assert.Equal(ReaderErrorCode.NoError, reader.DisconnectReader());
        // A disconnect the caller asked for must raise no internal error; 500 ms gives a wrongly
        // raised one time to arrive.
        Assert.False(errors.TryTake(out var early, 500), $"a caller's disconnect was reported: {early}");
        Assert.Equal(ReaderErrorCode.NoError, reader.ConnectReader(ReaderSession.Config(session.StandIn.Port)));
        ReaderSession.Await<CommandFunctionMode>(h => reader.ResultHandlerGetMode = (_, mode) => h(mode), reader.GetMode);

        session.StandIn.DropConnections();

        Assert.True(errors.TryTake(out var lost, ReaderSession.ReplyTimeout));
        Assert.Equal(InternalError.CommunicationLost, lost);
    }

    [Fact]
    public void RepliesSplitAcrossReadsOrAfterNoiseAreReassembled()
    {
        using var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        using var reader = new ELVINOR();
        var modes = new BlockingCollection<CommandFunctionMode>();
        reader.ResultHandlerGetMode = (_, mode) => modes.Add(mode);
        Assert.Equal(ReaderErrorCode.NoError, reader.ConnectReader(ReaderSession.Config(((IPEndPoint)listener.LocalEndpoint).Port)));
        using var device = listener.AcceptSocket();

        // The reply is sent as two noise bytes plus the first four frame bytes, then the rest of
        // the frame with a full second copy behind it; each copy must yield exactly one GetMode
        // result.
        byte[] frame = [(byte)'Z', (byte)'P', 3, 0, 0, 0, 0x01, 0x80, (byte)CommandFunctionMode.Direct, 0xA5];
        device.Send([0x00, 0x13, .. frame[..4]]);
        // The pause makes the two sends arrive as separate reads.
        Thread.Sleep(100);
        device.Send([.. frame[4..], .. frame]);

        Assert.True(modes.TryTake(out var first, ReaderSession.ReplyTimeout));
        Assert.True(modes.TryTake(out var second, ReaderSession.ReplyTimeout));
        Assert.Equal((CommandFunctionMode.Direct, CommandFunctionMode.Direct), (first, second));
    }
}
