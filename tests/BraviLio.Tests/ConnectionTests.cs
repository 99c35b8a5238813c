using BraviLio;

namespace BraviLio.Tests;

public class ConnectionTests
{
    [Fact]
    public void SettingsSetAreReadBackAndADisconnectedReaderRefusesCalls()
    {
        using var session = new ReaderSession();
        var reader = session.Reader;

        Assert.Equal(ResultFlag.NoError, ReaderSession.Await<ResultFlag>(h => reader.ResultHandlerSetMode = (_, rf) => h(rf), () => reader.SetMode(CommandFunctionMode.Direct)));
        Assert.Equal(CommandFunctionMode.Direct, ReaderSession.Await<CommandFunctionMode>(h => reader.ResultHandlerGetMode = (_, mode) => h(mode), reader.GetMode));

        Assert.Equal(ResultFlag.NoError, ReaderSession.Await<ResultFlag>(h => reader.ResultHandlerSetERPPower = (_, rf, _) => h(rf), () => reader.SetERPPower(2, 97)));
        var (flag, port, power) = ReaderSession.Await<(ResultFlag, byte, byte)>(h => reader.ResultHandlerGetERPPower = (_, rf, p, erp) => h((rf, p, erp)), () => reader.GetERPPower(2));
        Assert.Equal((ResultFlag.NoError, (byte)2, (byte)97), (flag, port, power));

        Assert.Equal(ReaderErrorCode.NoError, reader.DisconnectReader());
        Assert.Equal(ReaderErrorCode.CommunicationError, reader.GetMode());
    }

    [Fact]
    public void AReaderThatDropsTheConnectionIsReportedLost()
    {
        using var session = new ReaderSession();
        ReaderSession.Await<CommandFunctionMode>(h => session.Reader.ResultHandlerGetMode = (_, mode) => h(mode), session.Reader.GetMode);
        var lost = new TaskCompletionSource<InternalError>();
        session.Reader.ResultHandlerInternalError = (_, error) => lost.TrySetResult(error);

        session.StandIn.DropConnections();

        Assert.True(lost.Task.Wait(ReaderSession.ReplyTimeout));
        Assert.Equal(InternalError.CommunicationLost, lost.Task.Result);
    }
}
