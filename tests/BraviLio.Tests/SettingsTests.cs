using BraviLio;
using static BraviLio.Tests.ReaderSession;

namespace BraviLio.Tests;

public class SettingsTests
{
    [Fact]
    public void RadioAndAirInterfaceSettingsSetAreTheSettingsRead()
    {
        using var session = new ReaderSession();
        var r = session.Reader;

        // FCC must then also be in the list of standards the reader offers.
        Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerSetCommunicationStandard = (_, rf) => h(rf), () => r.SetCommunicationStandard(CommunicationStandard.FCC)));
        Assert.Equal(CommunicationStandard.FCC, Await<CommunicationStandard>(h => r.ResultHandlerGetCommunicationStandard = (_, c) => h(c), r.GetCommunicationStandard));
        Assert.Contains(CommunicationStandard.FCC, Await<IReadOnlyCollection<CommunicationStandard>>(h => r.ResultHandlerGetCommunicationStandardList = (_, _, list) => h(list), r.GetCommunicationStandardList));

        // The sequence lists (port, exposure time) pairs, and they must come back in the order
        // given.
        Await<ResultFlag>(h => r.ResultHandlerSetPortMultiplexSequenceAndExposureTime = (_, rf) => h(rf), () => r.SetPortMultiplexSequenceAndExposureTime([new(1, 250), new(3, 500)]));
        var sequence = Await<IReadOnlyCollection<PortMultiplexAndExposureTimeListEntry>>(h => r.ResultHandlerGetPortMultiplexSequenceAndExposureTime = (_, list) => h(list), r.GetPortMultiplexSequenceAndExposureTime);
        Assert.Equal([(1, 250), (3, 500)], sequence.Select(e => ((int)e.Port, (int)e.ExposureTime)));

        // Loss and gain are set and read for port 1; the gain is signed, -2 here.
        Await<ResultFlag>(h => r.ResultHandlerSetCableLossAndAntennaGain = (_, rf, _) => h(rf), () => r.SetCableLossAndAntennaGain(1, 3, -2));
        Assert.Equal((ResultFlag.NoError, (byte)3, (sbyte)-2), Await<(ResultFlag, byte, sbyte)>(h => r.ResultHandlerGetCableLossAndAntennaGain = (_, rf, _, loss, gain) => h((rf, loss, gain)), () => r.GetCableLossAndAntennaGain(1)));

        // The channel list belongs to port 2 and must come back in the same order.
        Await<ResultFlag>(h => r.ResultHandlerSetETSIPortChannelList = (_, rf, _) => h(rf), () => r.SetETSIPortChannelList(2, [1, 5, 9]));
        Assert.Equal([1, 5, 9], Await<IReadOnlyCollection<byte>>(h => r.ResultHandlerGetETSIPortChannelList = (_, _, _, list) => h(list), () => r.GetETSIPortChannelList(2)));

        var profiles = Await<IReadOnlyCollection<ProfileListEntry>>(h => r.ResultHandlerGetProfileList = (_, list) => h(list), r.GetProfileList);
        // Profile 3 must be in the list with its description before it is set as the active
        // profile.
        Assert.Contains(profiles, p => p.Profile == 3 && p.Description == "Long Range");
        Await<ResultFlag>(h => r.ResultHandlerSetProfile = (_, rf) => h(rf), () => r.SetProfile(3));
        Assert.Equal(3, Await<byte>(h => r.ResultHandlerGetProfile = (_, p) => h(p), r.GetProfile));

        // Two flags are ORed together, and the combined mask must come back, not just one of them.
        Await<ResultFlag>(h => r.ResultHandlerSetExtendedResultFlag = (_, rf) => h(rf), () => r.SetExtendedResultFlag(ExtendedResultFlagMask.RSSI | ExtendedResultFlagMask.Antenna));
        Assert.Equal(ExtendedResultFlagMask.RSSI | ExtendedResultFlagMask.Antenna, Await<ExtendedResultFlagMask>(h => r.ResultHandlerGetExtendedResultFlag = (_, f) => h(f), r.GetExtendedResultFlag));

        Await<ResultFlag>(h => r.ResultHandlerSetSelSessionAndTarget = (_, rf) => h(rf), () => r.SetSelSessionAndTarget(Sel.SL, Session.Session2, Target.B));
        Assert.Equal((Sel.SL, Session.Session2, Target.B), Await<(Sel, Session, Target)>(h => r.ResultHandlerGetSelSessionAndTarget = (_, s, n, t) => h((s, n, t)), r.GetSelSessionAndTarget));

        Await<ResultFlag>(h => r.ResultHandlerSetInitialQ = (_, rf) => h(rf), () => r.SetInitialQ(7));
        Assert.Equal(7, Await<byte>(h => r.ResultHandlerGetInitialQ = (_, q) => h(q), r.GetInitialQ));
        Await<ResultFlag>(h => r.ResultHandlerSetMaxAirCommErrors = (_, rf) => h(rf), () => r.SetMaxAirCommErrors(9));
        Assert.Equal(9, Await<byte>(h => r.ResultHandlerGetMaxAirCommErrors = (_, n) => h(n), r.GetMaxAirCommErrors));
        // The three observed-list parameters come back in the order passed.
        Await<ResultFlag>(h => r.ResultHandlerSetASyncObservedListParameters = (_, rf) => h(rf), () => r.SetASyncObservedListParameters(2, 3, 4));
        Assert.Equal((2, 3, 4), Await<(int, int, int)>(h => r.ResultHandlerGetASyncObservedListParameters = (_, a, b, c) => h((a, b, c)), r.GetASyncObservedListParameters));

        Await<ResultFlag>(h => r.ResultHandlerSetSelectFilterOnOff = (_, rf, _) => h(rf), () => r.SetSelectFilterOnOff(1, OnOffFlag.On));
        Assert.Equal(OnOffFlag.On, Await<OnOffFlag>(h => r.ResultHandlerGetSelectFilterOnOff = (_, _, _, onOff) => h(onOff), () => r.GetSelectFilterOnOff(1)));
        // The mask is 12 bits starting at bit 32 of the EPC bank, held in two bytes; both bytes
        // come back as sent, including the low bits of the second byte that lie past the length.
        Await<ResultFlag>(h => r.ResultHandlerSetSelectFilterData = (_, rf, _) => h(rf), () => r.SetSelectFilterData(1, OnOffFlag.On, 4, 2, TagMemoryBank.EPC, 32, 12, [0xAB, 0xC0]));
        // The Get handler passes many values; only bank, pointer, bit count and mask are kept, and
        // the mask is copied to an array for comparison.
        var filter = Await<(TagMemoryBank, uint, byte, byte[])>(h => r.ResultHandlerGetSelectFilterData = (_, _, _, _, _, _, bank, pointer, bits, mask) => h((bank, pointer, bits, mask.ToArray())), () => r.GetSelectFilterData(1));
        Assert.Equal((TagMemoryBank.EPC, 32u, (byte)12), (filter.Item1, filter.Item2, filter.Item3));
        Assert.Equal([0xAB, 0xC0], filter.Item4);
    }

    [Fact]
    public void TheParameterStoreKeepsSavedSetsAndReturnsToFactoryDefaults()
    {
        using var session = new ReaderSession();
        var r = session.Reader;

        // ERP power 88 is read back with its result flag; the full factory reset later must bring
        // it back to 0.
        Await<ResultFlag>(h => r.ResultHandlerSetParameterByConfigID = (_, rf, _) => h(rf), () => r.SetParameterByConfigID(ConfigID.RFInterfaceERPPower2, 88));
        Assert.Equal((ResultFlag.NoError, 88u), Await<(ResultFlag, uint)>(h => r.ResultHandlerGetParameterByConfigID = (_, rf, _, v) => h((rf, v)), () => r.GetParameterByConfigID(ConfigID.RFInterfaceERPPower2)));
        // LED brightness runs from 0 to 1000, so it travels in two bytes
        Await<ResultFlag>(h => r.ResultHandlerSetParameterByConfigID = (_, rf, _) => h(rf), () => r.SetParameterByConfigID(ConfigID.LEDBrightness, 1000));
        Assert.Equal(1000u, Await<uint>(h => r.ResultHandlerGetParameterByConfigID = (_, _, _, v) => h(v), () => r.GetParameterByConfigID(ConfigID.LEDBrightness)));

        // Set 2 becomes the default set; the active set is chosen separately below.
        Await<ResultFlag>(h => r.ResultHandlerSetDefaultParameterSet = (_, rf) => h(rf), () => r.SetDefaultParameterSet(2));
        Assert.Equal(2, Await<byte>(h => r.ResultHandlerGetDefaultParameterSet = (_, s) => h(s), r.GetDefaultParameterSet));

        // set 1 is saved with initial Q 9; set 2 is loaded and changed; going back to set 1 brings the saved Q back
        Await<ResultFlag>(h => r.ResultHandlerSetActiveParameterSet = (_, rf) => h(rf), () => r.SetActiveParameterSet(1));
        Await<ResultFlag>(h => r.ResultHandlerSetInitialQ = (_, rf) => h(rf), () => r.SetInitialQ(9));
        Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerSaveActiveParameterSet = (_, rf) => h(rf), r.SaveActiveParameterSet));
        Await<ResultFlag>(h => r.ResultHandlerSetActiveParameterSet = (_, rf) => h(rf), () => r.SetActiveParameterSet(2));
        // The change to Q 2 is made in set 2, and set 2 is never saved.
        Await<ResultFlag>(h => r.ResultHandlerSetInitialQ = (_, rf) => h(rf), () => r.SetInitialQ(2));
        Await<ResultFlag>(h => r.ResultHandlerSetActiveParameterSet = (_, rf) => h(rf), () => r.SetActiveParameterSet(1));
        Assert.Equal(1, Await<byte>(h => r.ResultHandlerGetActiveParameterSet = (_, s) => h(s), r.GetActiveParameterSet));
        Assert.Equal(9, Await<byte>(h => r.ResultHandlerGetInitialQ = (_, q) => h(q), r.GetInitialQ));

        Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerSetConfigPassword = (_, rf) => h(rf), () => r.SetConfigPassword(0x1234ABCD)));
        Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerEnterConfigPassword = (_, rf) => h(rf), () => r.EnterConfigPassword(0x1234ABCD)));

        // resetting set 2 alone leaves the active set 1 as it is; resetting all sets brings the defaults back
        Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerLoadFactoryDefaults = (_, rf) => h(rf), () => r.LoadFactoryDefaults(false, 2)));
        Assert.Equal(9, Await<byte>(h => r.ResultHandlerGetInitialQ = (_, q) => h(q), r.GetInitialQ));
        Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerLoadFactoryDefaults = (_, rf) => h(rf), () => r.LoadFactoryDefaults(true, 0)));
        // After the full reset, initial Q is 4 and ERP power is 0, the factory values, even though
        // set 1 had been saved with Q 9.
        Assert.Equal(4, Await<byte>(h => r.ResultHandlerGetInitialQ = (_, q) => h(q), r.GetInitialQ));
        Assert.Equal(0u, Await<uint>(h => r.ResultHandlerGetParameterByConfigID = (_, _, _, v) => h(v), () => r.GetParameterByConfigID(ConfigID.RFInterfaceERPPower2)));
    }

    [Fact]
    public void AWrongConfigPasswordAndAZeroPasswordAreRefused()
    {
        using var session = new ReaderSession();
        var r = session.Reader;
        Await<ResultFlag>(h => r.ResultHandlerSetConfigPassword = (_, rf) => h(rf), () => r.SetConfigPassword(0x1234ABCD));

        // 0x1234ABCE differs from the set password only in its lowest bit and is refused with
        // AccessDenied.
        Assert.Equal(ResultFlag.AccessDenied, Await<ResultFlag>(h => r.ResultHandlerEnterConfigPassword = (_, rf) => h(rf), () => r.EnterConfigPassword(0x1234ABCE)));
        // Zero is refused as a new password with ParameterError rather than AccessDenied. Neither
        // refusal replaces the old password, so the right one is still accepted after the wrong
        // try.
        Assert.Equal(ResultFlag.ParameterError, Await<ResultFlag>(h => r.ResultHandlerSetConfigPassword = (_, rf) => h(rf), () => r.SetConfigPassword(0)));
        Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerEnterConfigPassword = (_, rf) => h(rf), () => r.EnterConfigPassword(0x1234ABCD)));
    }

    [Fact]
    public void NoLicenceKeyIsInstalledAndNoneIsAccepted()
    {
        using var session = new ReaderSession();
        var r = session.Reader;

        // A refused key is not kept: GetLicenseKey afterwards still gives no key.
        Assert.Equal(ResultFlag.WrongLicenseKey, Await<ResultFlag>(h => r.ResultHandlerSetLicenseKey = (_, rf) => h(rf), () => r.SetLicenseKey("AAAA-BBBB-CCCC")));
        Assert.Equal("", Await<string>(h => r.ResultHandlerGetLicenseKey = (_, key) => h(key), r.GetLicenseKey));
    }

    /// <summary>
    /// Each value fills every byte of its width: 0xA5 one byte, 0xBEEF two and 0xDEADBEEF four. A
    /// value cut short, or one with its bytes reversed, would not compare equal.
    /// </summary>
    [Theory]
    [InlineData(ConfigID.RFInterfaceActivateTunableMatchingNetwork, 0xA5u)]
    [InlineData(ConfigID.RFInterfaceMultiplexingExposureTime1, 0xBEEFu)]
    [InlineData(ConfigID.CommStandardCenterFreqCH0, 0xDEADBEEFu)]
    public void AConfigIDValueComesBackWholeInTheWidthOfItsType(ConfigID id, uint value)
    {
        using var session = new ReaderSession();
        var r = session.Reader;
        Await<ResultFlag>(h => r.ResultHandlerSetParameterByConfigID = (_, rf, _) => h(rf), () => r.SetParameterByConfigID(id, value));

        // The ConfigID that the handler gets is checked too, so the reply is matched to the
        // requested ID.
        Assert.Equal((id, value), Await<(ConfigID, uint)>(h => r.ResultHandlerGetParameterByConfigID = (_, _, i, v) => h((i, v)), () => r.GetParameterByConfigID(id)));
    }
}
