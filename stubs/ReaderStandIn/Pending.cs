using BraviLio;
namespace ReaderStandIn;
public partial class StandInReader
{
    private Reply? AnswerGen2(HostCommCommand command, Request request) => null;
    private void StopDiscovery() { }
}
