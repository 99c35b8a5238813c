// Part of the stand-in reader (see StandInReader.cs), which stands in for the RFID reader device.
using BraviLio;

namespace ReaderStandIn;

/// <summary>
/// Digital inputs and outputs, action lists, LEDs and the antenna subsystem's (KRAI) ports, kept
/// as plain state.
/// </summary>
public partial class StandInReader
{
    public const int IOCardCount = 2;

    /// <summary>The digital inputs of each I/O card, one bit an input; a test or a device sets them.</summary>
    public ushort[] Inputs { get; } = new ushort[IOCardCount];

    /// <summary>The antenna subsystem's devices at each initialised port: device ID and antenna count.</summary>
    public Dictionary<byte, (ushort Device, byte Antennas)> KraiDevices { get; } = new() { [0] = (0x0272, 4), [1] = (0x0272, 2) };

    public (ushort Major, ushort Minor, ushort Build, uint Revision) KraiSoftwareVersion { get; set; } = (2, 1, 3, 377);

    private readonly ushort[] _outputs = new ushort[IOCardCount];
    private readonly Dictionary<byte, List<byte[]>> _actionLists = [];
    private readonly Dictionary<(byte IOCard, byte Input, byte Edge), byte> _inputAssignments = [];
    private readonly HashSet<byte> _kraiInitialised = [];
    private byte[] _queryXY = [];

    private Reply? AnswerGpio(HostCommCommand command, Request request)
    {
        var reply = new Reply(Answer(command));
        switch (command)
        {
            case HostCommCommand.GPIOGetIOData:
                {
                    byte ioCard = request.U8();
                    if (ioCard >= IOCardCount)
                        return reply.Flag(ResultFlag.OutOfRange);
                    ushort inputs = Inputs[ioCard], outputs = _outputs[ioCard];
                    return reply.Flag(ResultFlag.NoError).U8(ioCard).U16(inputs).U16(inputs).U16(inputs).U16(outputs).U16(outputs);
                }
            case HostCommCommand.GPIOSetOutput:
                {
                    // the output byte is the mask of the outputs that are on; a time turns them
                    // off again after that many milliseconds
                    byte ioCard = request.U8(), output = request.U8();
                    ushort time = request.U16();
                    if (ioCard >= IOCardCount)
                        return reply.Flag(ResultFlag.OutOfRange).U8(ioCard).U8(output);
                    _outputs[ioCard] = output;
                    if (time > 0)
                        _ = Task.Delay(time).ContinueWith(_ => { lock (_lock) if (_outputs[ioCard] == output) _outputs[ioCard] = 0; });
                    return reply.Flag(ResultFlag.NoError).U8(ioCard).U8(output);
                }
            case HostCommCommand.GPIOAddActionToActionlist:
                {
                    byte actionList = request.U8();
                    ActionList(actionList).Add(request.Bytes((int)request.U32()));
                    return reply.Flag(ResultFlag.NoError).U8(actionList);
                }
            case HostCommCommand.GPIOSetActionlist:
                {
                    byte actionList = request.U8();
                    var actions = ActionList(actionList);
                    actions.Clear();
                    while (request.Left >= 4)
                        actions.Add(request.Bytes((int)request.U32()));
                    return reply.Flag(ResultFlag.NoError).U8(actionList);
                }
            case HostCommCommand.GPIOClearActionlist:
                {
                    byte actionList = request.U8();
                    ActionList(actionList).Clear();
                    return reply.Flag(ResultFlag.NoError).U8(actionList);
                }
            case HostCommCommand.GPIOGetActionlist:
                {
                    byte actionList = request.U8();
                    reply.Flag(ResultFlag.NoError).U8(actionList);
                    foreach (var action in ActionList(actionList))
                        reply.U32((uint)action.Length).Bytes(action);
                    return reply;
                }
            case HostCommCommand.GPIOAssignInputToActionlist:
                {
                    byte ioCard = request.U8(), input = request.U8(), edge = request.U8();
                    _inputAssignments[(ioCard, input, edge)] = request.U8();
                    return reply.Flag(ioCard < IOCardCount ? ResultFlag.NoError : ResultFlag.OutOfRange).U8(ioCard).U8(input).U8(edge);
                }
            case HostCommCommand.SetLED:
                {
                    byte unused = request.U8(), led = request.U8();
                    // Only logs the request; no LED state is kept, where a device lights the LED.
                    Print($"LED {led} on for {request.U16()} ms");
                    return reply.Flag(ResultFlag.NoError).U8(unused).U8(led);
                }
            case HostCommCommand.KRAIInitializePort:
                {
                    byte port = request.U8();
                    if (!KraiDevices.ContainsKey(port))
                        return reply.Flag(ResultFlag.AntennaError).U8(port);
                    _kraiInitialised.Add(port);
                    return reply.Flag(ResultFlag.NoError).U8(port);
                }
            case HostCommCommand.KRAIGetPortInfo:
                {
                    byte port = request.U8();
                    if (!_kraiInitialised.Contains(port))
                        return reply.Flag(ResultFlag.AntennaError).U8(port);
                    return reply.Flag(ResultFlag.NoError).U8(port).U16(KraiDevices[port].Device).U8(KraiDevices[port].Antennas);
                }
            case HostCommCommand.KRAISetLED:
                {
                    byte port = request.U8(), led = request.U8();
                    ushort time = request.U16();
                    if (!_kraiInitialised.Contains(port))
                        return reply.Flag(ResultFlag.AntennaError).U8(port).U8(led);
                    // Only logs the request; no LED state is kept, where a device lights the
                    // port's LED.
                    Print($"antenna subsystem port {port} LED {led} on for {time} ms");
                    return reply.Flag(ResultFlag.NoError).U8(port).U8(led);
                }
            case HostCommCommand.KRAIGetSwVersion:
                var (major, minor, build, revision) = KraiSoftwareVersion;
                return reply.Flag(ResultFlag.NoError).U16(major).U16(minor).U16(build).U32(revision);
            case HostCommCommand.GetQueryXY: return reply.Flag(ResultFlag.NoError).Bytes(_queryXY);
            case HostCommCommand.SetQueryXY:
                // the entries in the layout that GetQueryXY answers them
                _queryXY = request.Rest();
                return reply.Flag(ResultFlag.NoError);
            default: return null;
        }
    }

    private List<byte[]> ActionList(byte actionList)
    {
        if (!_actionLists.TryGetValue(actionList, out var actions))
            _actionLists[actionList] = actions = [];
        return actions;
    }
}
