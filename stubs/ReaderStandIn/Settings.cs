// Part of the stand-in reader (see StandInReader.cs), which stands in for the RFID reader device.
using BraviLio;

namespace ReaderStandIn;

/// <summary>
/// The reader's settings: radio and air-interface settings, the parameter store, the config
/// password and the licence key. A Set stores what the request carries and the matching Get
/// returns it; LoadFactoryDefaults puts the defaults back.
/// </summary>
public partial class StandInReader
{
    public const int AntennaCount = 4;

    /// <summary>The profiles the reader offers, by number.</summary>
    public Dictionary<byte, string> Profiles { get; } = new() { [1] = "Dense Reader", [2] = "Fast Inventory", [3] = "Long Range" };

    /// <summary>The communication standards the reader offers.</summary>
    public List<CommunicationStandard> CommunicationStandards { get; } = [CommunicationStandard.ETSI_EN302208, CommunicationStandard.FCC, CommunicationStandard.Japan];

    private sealed class SettingValues
    {
        public CommandFunctionMode Mode = CommandFunctionMode.Normal;
        public CommunicationStandard Standard = CommunicationStandard.ETSI_EN302208;
        public byte[] ErpPower = [120, 120, 120, 120];
        public List<(byte Port, ushort ExposureTime)> Multiplex = [(0, 100)];
        public (byte CableLoss, sbyte AntennaGain)[] CableLossAndGain = new (byte, sbyte)[AntennaCount];
        public Dictionary<byte, byte[]> EtsiChannels = new() { [0] = [4, 7, 10, 13] };
        public byte Profile = 1;
        public ExtendedResultFlagMask ExtendedResultFlag = ExtendedResultFlagMask.None;
        public byte Sel, Session, Target, InitialQ = 4, MaxAirCommErrors = 3;
        public byte GlimpsedTimeoutCount = 1, ObservedThresholdCount = 1, ObservedTimeoutCount = 3;
        public byte[] FilterOnOff = new byte[8];
        public byte[]?[] FilterData = new byte[8][];
        public Dictionary<uint, uint> ConfigValues = [];
        public byte LedMode;

        public SettingValues Copy()
        {
            var copy = (SettingValues)MemberwiseClone();
            copy.ErpPower = (byte[])ErpPower.Clone();
            copy.Multiplex = [.. Multiplex];
            copy.CableLossAndGain = ((byte, sbyte)[])CableLossAndGain.Clone();
            copy.EtsiChannels = new(EtsiChannels);
            copy.FilterOnOff = (byte[])FilterOnOff.Clone();
            copy.FilterData = (byte[]?[])FilterData.Clone();
            copy.ConfigValues = new(ConfigValues);
            return copy;
        }
    }

    private SettingValues _settings = new();
    private readonly Dictionary<byte, SettingValues> _savedParameterSets = [];
    private byte _defaultParameterSet, _activeParameterSet;
    private uint? _configPassword;

    private void ResetSettings()
    {
        _settings = new SettingValues();
        _savedParameterSets.Clear();
        _defaultParameterSet = _activeParameterSet = 0;
        _configPassword = null;
    }

    private Reply? AnswerSettings(HostCommCommand command, Request request)
    {
        var s = _settings;
        var reply = new Reply(Answer(command));
        switch (command)
        {
            case HostCommCommand.GetMode: return reply.U8((byte)s.Mode);
            case HostCommCommand.SetMode: s.Mode = (CommandFunctionMode)request.U8(); return reply.Flag(ResultFlag.NoError);
            case HostCommCommand.GetCommunicationStandard: return reply.U8((byte)s.Standard);
            case HostCommCommand.SetCommunicationStandard:
                var standard = (CommunicationStandard)request.U8();
                if (!CommunicationStandards.Contains(standard))
                    return reply.Flag(ResultFlag.NoStandard);
                s.Standard = standard;
                return reply.Flag(ResultFlag.NoError);
            case HostCommCommand.GetCommunicationStandardList:
                return reply.Flag(ResultFlag.NoError).Bytes(CommunicationStandards.Select(c => (byte)c));
            case HostCommCommand.GetERPPower:
                {
                    byte port = request.U8();
                    return port < AntennaCount ? reply.Flag(ResultFlag.NoError).U8(port).U8(s.ErpPower[port]) : reply.Flag(ResultFlag.OutOfRange).U8(port);
                }
            case HostCommCommand.SetERPPower:
                {
                    byte port = request.U8(), power = request.U8();
                    if (port >= AntennaCount)
                        return reply.Flag(ResultFlag.OutOfRange).U8(power);
                    s.ErpPower[port] = power;
                    return reply.Flag(ResultFlag.NoError).U8(power);
                }
            case HostCommCommand.GetPortMultiplexSequenceAndExposureTime:
                foreach (var (port, exposureTime) in s.Multiplex)
                    reply.U8(port).U16(exposureTime);
                return reply;
            case HostCommCommand.SetPortMultiplexSequenceAndExposureTime:
                s.Multiplex = [];
                while (request.Left >= 3)
                    s.Multiplex.Add((request.U8(), request.U16()));
                return reply.Flag(ResultFlag.NoError);
            case HostCommCommand.GetCableLossAndAntennaGain:
                {
                    byte port = request.U8();
                    if (port >= AntennaCount)
                        return reply.Flag(ResultFlag.OutOfRange).U8(port);
                    return reply.Flag(ResultFlag.NoError).U8(port).U8(s.CableLossAndGain[port].CableLoss).U8((byte)s.CableLossAndGain[port].AntennaGain);
                }
            case HostCommCommand.SetCableLossAndAntennaGain:
                {
                    byte port = request.U8(), cableLoss = request.U8();
                    sbyte antennaGain = (sbyte)request.U8();
                    if (port >= AntennaCount)
                        return reply.Flag(ResultFlag.OutOfRange).U8(port);
                    s.CableLossAndGain[port] = (cableLoss, antennaGain);
                    return reply.Flag(ResultFlag.NoError).U8(port);
                }
            case HostCommCommand.GetETSIPortChannelList:
                {
                    byte port = request.U8();
                    return reply.Flag(ResultFlag.NoError).U8(port).Bytes(s.EtsiChannels.GetValueOrDefault(port, []));
                }
            case HostCommCommand.SetETSIPortChannelList:
                {
                    byte port = request.U8();
                    s.EtsiChannels[port] = request.Rest();
                    return reply.Flag(ResultFlag.NoError).U8(port);
                }
            case HostCommCommand.GetProfileList:
                foreach (var (id, name) in Profiles)
                    reply.U8(id).Str(name);
                return reply;
            case HostCommCommand.GetProfile: return reply.U8(s.Profile);
            case HostCommCommand.SetProfile:
                {
                    byte profile = request.U8();
                    if (!Profiles.ContainsKey(profile))
                        return reply.Flag(ResultFlag.NoProfile);
                    s.Profile = profile;
                    return reply.Flag(ResultFlag.NoError);
                }
            case HostCommCommand.GetExtendedResultFlag: return reply.U8((byte)s.ExtendedResultFlag);
            case HostCommCommand.SetExtendedResultFlag: s.ExtendedResultFlag = (ExtendedResultFlagMask)request.U8(); return reply.Flag(ResultFlag.NoError);
            case HostCommCommand.GetSelSessionAndTarget: return reply.U8(s.Sel).U8(s.Session).U8(s.Target);
            case HostCommCommand.SetSelSessionAndTarget:
                (s.Sel, s.Session, s.Target) = (request.U8(), request.U8(), request.U8());
                return reply.Flag(ResultFlag.NoError);
            case HostCommCommand.GetInitialQ: return reply.U8(s.InitialQ);
            case HostCommCommand.SetInitialQ:
                {
                    byte initialQ = request.U8();
                    if (initialQ > 15)
                        return reply.Flag(ResultFlag.OutOfRange);
                    s.InitialQ = initialQ;
                    return reply.Flag(ResultFlag.NoError);
                }
            case HostCommCommand.GetMaxAirCommErrors: return reply.U8(s.MaxAirCommErrors);
            case HostCommCommand.SetMaxAirCommErrors: s.MaxAirCommErrors = request.U8(); return reply.Flag(ResultFlag.NoError);
            case HostCommCommand.GetASyncObservedListParameters:
                return reply.U8(s.GlimpsedTimeoutCount).U8(s.ObservedThresholdCount).U8(s.ObservedTimeoutCount);
            case HostCommCommand.SetASyncObservedListParameters:
                (s.GlimpsedTimeoutCount, s.ObservedThresholdCount, s.ObservedTimeoutCount) = (request.U8(), request.U8(), request.U8());
                return reply.Flag(ResultFlag.NoError);
            case HostCommCommand.GetSelectFilterOnOff:
                {
                    byte filter = request.U8();
                    if (filter >= s.FilterOnOff.Length)
                        return reply.Flag(ResultFlag.OutOfRange).U8(filter).U8(0);
                    return reply.Flag(ResultFlag.NoError).U8(filter).U8(s.FilterOnOff[filter]);
                }
            case HostCommCommand.SetSelectFilterOnOff:
                {
                    byte filter = request.U8(), onOff = request.U8();
                    if (filter >= s.FilterOnOff.Length)
                        return reply.Flag(ResultFlag.OutOfRange).U8(filter);
                    s.FilterOnOff[filter] = onOff;
                    return reply.Flag(ResultFlag.NoError).U8(filter);
                }
            case HostCommCommand.GetSelectFilterData:
                {
                    byte filter = request.U8();
                    if (filter >= s.FilterData.Length)
                        return reply.Flag(ResultFlag.OutOfRange).U8(filter);
                    return reply.Flag(s.FilterData[filter] == null ? ResultFlag.NoData : ResultFlag.NoError).U8(filter).Bytes(s.FilterData[filter] ?? []);
                }
            case HostCommCommand.SetSelectFilterData:
                {
                    byte filter = request.U8();
                    if (filter >= s.FilterData.Length)
                        return reply.Flag(ResultFlag.OutOfRange).U8(filter);
                    // the same fields in the same order as GetSelectFilterData answers them
                    s.FilterData[filter] = request.Rest();
                    return reply.Flag(ResultFlag.NoError).U8(filter);
                }
            case HostCommCommand.GetParameterByConfigID:
                {
                    uint id = request.U32();
                    if (!Enum.IsDefined((ConfigID)id))
                        return reply.Flag(ResultFlag.ParameterError).U32(id);
                    uint value = s.ConfigValues.GetValueOrDefault(id);
                    reply.Flag(ResultFlag.NoError).U32(id);
                    return ((id >> 28) & 7) switch
                    {
                        2 => reply.U16((ushort)value),
                        3 => reply.U32(value),
                        _ => reply.U8((byte)value),
                    };
                }
            case HostCommCommand.SetParameterByConfigID:
                {
                    uint id = request.U32(), value = request.U32();
                    if (!Enum.IsDefined((ConfigID)id))
                        return reply.Flag(ResultFlag.ParameterError).U32(id);
                    s.ConfigValues[id] = value;
                    return reply.Flag(ResultFlag.NoError).U32(id);
                }
            case HostCommCommand.GetDefaultParameterSet: return reply.U8(_defaultParameterSet);
            case HostCommCommand.SetDefaultParameterSet: _defaultParameterSet = request.U8(); return reply.Flag(ResultFlag.NoError);
            case HostCommCommand.GetActiveParameterSet: return reply.U8(_activeParameterSet);
            case HostCommCommand.SetActiveParameterSet:
                _activeParameterSet = request.U8();
                if (_savedParameterSets.TryGetValue(_activeParameterSet, out var saved))
                    _settings = saved.Copy();
                return reply.Flag(ResultFlag.NoError);
            case HostCommCommand.SaveActiveParameterSet:
                _savedParameterSets[_activeParameterSet] = s.Copy();
                return reply.Flag(ResultFlag.NoError);
            case HostCommCommand.LoadFactoryDefaults:
                // a parameter set byte names the one set to reset; without it all are reset
                if (request.Left > 0)
                {
                    byte set = request.U8();
                    _savedParameterSets.Remove(set);
                    if (set == _activeParameterSet)
                        _settings = new SettingValues();
                }
                else
                    ResetSettings();
                return reply.Flag(ResultFlag.NoError);
            case HostCommCommand.SetConfigPassword:
                {
                    uint password = request.U32();
                    if (password == 0)
                        return reply.Flag(ResultFlag.ParameterError);
                    _configPassword = password;
                    return reply.Flag(ResultFlag.NoError);
                }
            case HostCommCommand.EnterConfigPassword:
                return reply.Flag(request.U32() == _configPassword ? ResultFlag.NoError : ResultFlag.AccessDenied);
            case HostCommCommand.GetLicenseKey:
                // no licence key is installed
                return reply;
            case HostCommCommand.SetLicenseKey:
                // the stand-in accepts no licence key
                return reply.Flag(ResultFlag.WrongLicenseKey);
            case HostCommCommand.GetLEDMode: return reply.Flag(ResultFlag.NoError).U8(s.LedMode);
            case HostCommCommand.SetLEDMode: s.LedMode = request.U8(); return reply.Flag(ResultFlag.NoError);
            default: return null;
        }
    }
}
