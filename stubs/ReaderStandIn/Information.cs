// Part of the stand-in reader (see StandInReader.cs), which stands in for the RFID reader device.
using BraviLio;

namespace ReaderStandIn;

/// <summary>
/// Reader information, housekeeping, RF diagnostics, the firmware update and inter-process
/// messages. Versions, numbers, temperature, limits and measured values are settings; uptime runs
/// from the start, the clock from the time set.
/// </summary>
public partial class StandInReader
{
    public (ushort Major, ushort Minor, ushort Build, uint Revision, string Custom) SoftwareVersion { get; set; } = (3, 2, 7, 1042, "standin");
    public (string Module, string Product, string[] Ports) HardwareVersion { get; set; } = ("RM-1", "Reader Stand-in", ["Port 0", "Port 1", "Port 2", "Port 3"]);
    public (string Reader, string RadioModule) SerialNumbers { get; set; } = ("SN-0001", "RM-0001");
    public string TypeNumber { get; set; } = "STANDIN-4";
    public short Temperature { get; set; } = 31;
    public (byte MaxERP, byte MaxTx, byte MaxEPCWrite) MaxPowerLimits { get; set; } = (132, 120, 100);
    public (byte Channel, short Level) Noise { get; set; } = (7, -72);
    public float TxPower { get; set; } = 27.5f;
    public float RxPower { get; set; } = -48.25f;
    public float VSWR { get; set; } = 1.25f;
    public (uint Space, ushort Channels) FrequencyPlan { get; set; } = (600, 4);

    /// <summary>Bit n stands for ErrorMessageID n, set by each reader message until cleared.</summary>
    public uint ErrorStatus { get; private set; }
    private long _clockOffsetSeconds;
    private byte _antenna;
    private uint _frequency;
    private bool _carrierOn;
    private (uint Length, ushort Crc)? _firmwareAnnounced;
    private readonly List<byte> _firmwareReceived = [];

    private Reply? AnswerInformation(HostCommCommand command, Request request)
    {
        var reply = new Reply(Answer(command));
        switch (command)
        {
            case HostCommCommand.GetSwVersion:
                var (major, minor, build, revision, custom) = SoftwareVersion;
                return reply.U16(major).U16(minor).U16(build).U32(revision).Str(custom);
            case HostCommCommand.GetHwVersion:
                reply.Str(HardwareVersion.Module).Str(HardwareVersion.Product);
                foreach (var port in HardwareVersion.Ports)
                    reply.Str(port);
                return reply;
            case HostCommCommand.GetDeviceSerialNumber: return reply.Flag(ResultFlag.NoError).Str(SerialNumbers.Reader).Str(SerialNumbers.RadioModule);
            case HostCommCommand.GetDeviceTypeNumber: return reply.Flag(ResultFlag.NoError).Str(TypeNumber);
            case HostCommCommand.GetTemperature: return reply.I16(Temperature);
            case HostCommCommand.GetUptimeInMilliseconds: return reply.U32((uint)_uptime.ElapsedMilliseconds);
            case HostCommCommand.GetUptimeInSeconds: return reply.U32((uint)(_uptime.ElapsedMilliseconds / 1000));
            case HostCommCommand.GetMaxPowerLimits:
                {
                    byte port = request.U8();
                    if (port >= AntennaCount)
                        return reply.Flag(ResultFlag.OutOfRange).U8(port);
                    return reply.Flag(ResultFlag.NoError).U8(port).U8(MaxPowerLimits.MaxERP).U8(MaxPowerLimits.MaxTx).U8(MaxPowerLimits.MaxEPCWrite);
                }
            case HostCommCommand.GetErrorStatus: return reply.U32(ErrorStatus);
            case HostCommCommand.ClearErrorStatus: ErrorStatus = 0; return reply.Flag(ResultFlag.NoError);
            case HostCommCommand.GetTime: return reply.I32((int)(DateTimeOffset.UtcNow.ToUnixTimeSeconds() + _clockOffsetSeconds));
            case HostCommCommand.SetTime:
                _clockOffsetSeconds = request.I32() - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                return reply.Flag(ResultFlag.NoError);
            case HostCommCommand.ActivateBuzzer:
                Print($"buzzer on for {request.U16()} ms");
                return reply.Flag(ResultFlag.NoError);
            // Reboot here only logs and restarts the uptime clock, while a real reader restarts
            // and drops its TCP connections; settings, the clock offset and open connections all
            // stay as they were.
            case HostCommCommand.RebootSystem:
                Print($"reboot ({request.U16()})");
                _uptime = System.Diagnostics.Stopwatch.StartNew();
                return reply.Flag(ResultFlag.NoError);
            case HostCommCommand.GetAntennaList: return reply.U8(AntennaCount);
            case HostCommCommand.SetAntenna:
                {
                    byte port = request.U8();
                    if (port >= AntennaCount)
                        return reply.Flag(ResultFlag.NoAntenna);
                    _antenna = port;
                    return reply.Flag(ResultFlag.NoError);
                }
            case HostCommCommand.SetFrequency:
                _frequency = request.U32();
                return reply.Flag(ResultFlag.NoError);
            case HostCommCommand.CarrierOnOff:
                _carrierOn = request.U8() != 0;
                Print($"carrier {(_carrierOn ? "on" : "off")} at {_frequency} kHz on port {_antenna}");
                return reply.Flag(ResultFlag.NoError);
            case HostCommCommand.SelectFrequencyAndSwitchCarrierOn:
                _carrierOn = true;
                Print("carrier on");
                return reply.Flag(ResultFlag.NoError).U24(FrequencyPlan.Space).U16(FrequencyPlan.Channels);
            case HostCommCommand.GetNoiseValue: return reply.Flag(ResultFlag.NoError).U8(Noise.Channel).I16(Noise.Level);
            case HostCommCommand.MeasureTxPower: return reply.F32(_carrierOn ? TxPower : 0);
            case HostCommCommand.MeasureRxPower: return reply.F32(RxPower);
            case HostCommCommand.MeasureVSWR: return reply.F32(VSWR);
            case HostCommCommand.FirmwareUpdatePrepare:
                _firmwareAnnounced = (request.U32(), request.U16());
                _firmwareReceived.Clear();
                return reply.Flag(ResultFlag.NoError);
            case HostCommCommand.FirmwareUpdateTransmitData:
                {
                    var chunk = request.Bytes((int)request.U32());
                    if (_firmwareAnnounced == null || _firmwareReceived.Count + chunk.Length > _firmwareAnnounced.Value.Length)
                        return reply.Flag(ResultFlag.OutOfRange);
                    _firmwareReceived.AddRange(chunk);
                    return reply.Flag(ResultFlag.NoError);
                }
            // Nothing is installed on flashing, unlike a device, which would take on the new
            // firmware: a complete upload with a matching length and CRC is only logged, and the
            // announcement is cleared either way, so each flash needs a new FirmwareUpdatePrepare.
            case HostCommCommand.FirmwareUpdateFlash:
                {
                    bool whole = _firmwareAnnounced is { } announced && announced.Length == _firmwareReceived.Count
                        && announced.Crc == Crc16.Compute(_firmwareReceived);
                    _firmwareAnnounced = null;
                    if (!whole)
                        return reply.Flag(ResultFlag.FirmwareRejected);
                    Print($"firmware of {_firmwareReceived.Count} bytes flashed");
                    return reply.Flag(ResultFlag.NoError);
                }
            case HostCommCommand.KBRPTInterProcComm:
                {
                    // the message goes back to the client that sent it
                    var message = request.Bytes(request.U16());
                    return reply.Flag(ResultFlag.NoError).U16((ushort)message.Length).Bytes(message);
                }
            default: return null;
        }
    }
}
