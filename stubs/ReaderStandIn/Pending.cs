using BraviLio;
namespace ReaderStandIn;
public partial class StandInReader
{
    private void StopDiscovery() { }
}
