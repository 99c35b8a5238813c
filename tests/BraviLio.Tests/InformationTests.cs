using BraviLio;
using ReaderStandIn;
using static BraviLio.Tests.ReaderSession;

namespace BraviLio.Tests;

public class InformationTests
{
    [Fact]
    public void ReaderInformationIsTheReadersOwn()
    {
        using var session = new ReaderSession();
        var r = session.Reader;

        var extended = new TaskCompletionSource<string>();
        // GetSwVersion must also fire the extended handler, so a separate completion source
        // catches it.
        r.ResultHandlerGetSwVersionEx = (_, _, _, _, custom) => extended.TrySetResult(custom);
        Assert.Equal((3, 2, 7, 1042u), Await<(int, int, int, uint)>(h => r.ResultHandlerGetSwVersion = (_, a, b, c, d) => h((a, b, c, d)), r.GetSwVersion));
        Assert.True(extended.Task.Wait(ReplyTimeout));
        Assert.Equal("standin", extended.Task.Result);
        Assert.Equal("standin", Await<string>(h => r.ResultHandlerGetSwVersionEx = (_, _, _, _, custom) => h(custom), r.GetSwVersionEx));

        var hardware = Await<(string, string, string[])>(h => r.ResultHandlerGetHwVersion = (_, module, product, ports) => h((module, product, ports.ToArray())), r.GetHwVersion);
        Assert.Equal(("RM-1", "Reader Stand-in", 4), (hardware.Item1, hardware.Item2, hardware.Item3.Length));
        Assert.Equal(("SN-0001", "RM-0001"), Await<(string, string)>(h => r.ResultHandlerGetDeviceSerialNumber = (_, _, reader, radio) => h((reader, radio)), r.GetDeviceSerialNumber));
        Assert.Equal("STANDIN-4", Await<string>(h => r.ResultHandlerGetDeviceTypeNumber = (_, _, type) => h(type), r.GetDeviceTypeNumber));
        // A negative value checks that the temperature arrives signed.
        session.StandIn.Temperature = -12;
        Assert.Equal(-12, Await<short>(h => r.ResultHandlerGetTemperature = (_, t) => h(t), r.GetTemperature));
        Assert.Equal((132, 120, 100), Await<(int, int, int)>(h => r.ResultHandlerGetMaxPowerLimits = (_, _, _, erp, tx, write) => h((erp, tx, write)), () => r.GetMaxPowerLimits(1)));

        // Sleeping past a second sets the lower bounds: at least 1100 ms and at least 1 s of
        // uptime.
        Thread.Sleep(1100);
        Assert.InRange(Await<uint>(h => r.ResultHandlerGetUptimeInMilliseconds = (_, ms) => h(ms), r.GetUptimeInMilliseconds), 1100u, 60_000u);
        Assert.InRange(Await<uint>(h => r.ResultHandlerGetUptimeInSeconds = (_, s) => h(s), r.GetUptimeInSeconds), 1u, 60u);
    }

    [Fact]
    public void HousekeepingClearsErrorsKeepsTimeAndSwitchesTheLedMode()
    {
        using var session = new ReaderSession();
        var r = session.Reader;

        // A coming Antenna3 message sets the error status bit that ConvertErrorStatusToEnum maps
        // back.
        session.StandIn.SendMessage(0, 2, ErrorMessageID.Antenna3, ComingGoingFlag.Coming);
        Assert.Equal([ErrorMessageID.Antenna3], ELVINOR.ConvertErrorStatusToEnum(Await<uint>(h => r.ResultHandlerGetErrorStatus = (_, status) => h(status), r.GetErrorStatus)));
        Await<ResultFlag>(h => r.ResultHandlerClearErrorStatus = (_, rf) => h(rf), r.ClearErrorStatus);
        Assert.Equal(0u, Await<uint>(h => r.ResultHandlerGetErrorStatus = (_, status) => h(status), r.GetErrorStatus));

        Await<ResultFlag>(h => r.ResultHandlerSetTime = (_, rf) => h(rf), () => r.SetTime(1_000_000));
        // The range allows for seconds passing between set and get.
        Assert.InRange(Await<int>(h => r.ResultHandlerGetTime = (_, seconds) => h(seconds), r.GetTime), 1_000_000, 1_000_005);

        Await<ResultFlag>(h => r.ResultHandlerSetLEDMode = (_, rf) => h(rf), () => r.SetLEDMode(LEDMode.Orange));
        Assert.Equal(LEDMode.Orange, Await<LEDMode>(h => r.ResultHandlerGetLEDMode = (_, _, mode) => h(mode), r.GetLEDMode));

        Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerActivateBuzzer = (_, rf) => h(rf), () => r.ActivateBuzzer(300)));
        Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerRebootSystem = (_, rf) => h(rf), () => r.RebootSystem(1)));
        Assert.Contains("buzzer on for 300 ms", session.StandIn.Log);
        Assert.Contains("reboot (1)", session.StandIn.Log);
    }

    [Fact]
    public void RfDiagnosticsMeasureOnTheChosenAntennaAndFrequency()
    {
        using var session = new ReaderSession();
        var r = session.Reader;

        Assert.Equal(StandInReader.AntennaCount, Await<byte>(h => r.ResultHandlerGetAntennaList = (_, count) => h(count), r.GetAntennaList));
        Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerSetAntenna = (_, rf) => h(rf), () => r.SetAntenna(2)));
        Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerSetFrequency = (_, rf) => h(rf), () => r.SetFrequency(866_300)));
        // With the carrier off the measured power is 0; it reads 27.5 once the carrier is on.
        Assert.Equal(0f, Await<float>(h => r.ResultHandlerMeasureTxPower = (_, p) => h(p), r.MeasureTxPower));
        Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerCarrierOnOff = (_, rf) => h(rf), () => r.CarrierOnOff(OnOffFlag.On)));
        // The log shows the carrier uses the antenna and frequency set just before.
        Assert.Contains("carrier on at 866300 kHz on port 2", session.StandIn.Log);
        Assert.Equal(27.5f, Await<float>(h => r.ResultHandlerMeasureTxPower = (_, p) => h(p), r.MeasureTxPower));
        Assert.Equal(-48.25f, Await<float>(h => r.ResultHandlerMeasureRxPower = (_, p) => h(p), r.MeasureRxPower));
        Assert.Equal(1.25f, Await<float>(h => r.ResultHandlerMeasureVSWR = (_, v) => h(v), r.MeasureVSWR));
        Assert.Equal((7, -72), Await<(int, int)>(h => r.ResultHandlerGetNoiseValue = (_, _, channel, level) => h((channel, level)), r.GetNoiseValue));
        Assert.Equal((600u, (ushort)4), Await<(uint, ushort)>(h => r.ResultHandlerSelectFrequencyAndSwitchCarrierOn = (_, _, space, channels) => h((space, channels)), r.SelectFrequencyAndSwitchCarrierOn));
    }

    /// <summary>
    /// Length and CRC are announced first, then the data goes in 1000-byte chunks (2500 bytes make
    /// 1000, 1000, 500); only the flash result shows whether the CRC matched.
    /// </summary>
    private static ResultFlag UpdateFirmware(ELVINOR r, byte[] image, ushort announcedCrc)
    {
        Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerFirmwareUpdatePrepare = (_, rf) => h(rf), () => r.FirmwareUpdatePrepare((uint)image.Length, announcedCrc)));
        foreach (var chunk in image.Chunk(1000))
            Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerFirmwareUpdateTransmitData = (_, rf) => h(rf), () => r.FirmwareUpdateTransmitData(chunk)));
        return Await<ResultFlag>(h => r.ResultHandlerFirmwareUpdateFlash = (_, rf) => h(rf), r.FirmwareUpdateFlash);
    }

    /// <summary>CRC-16, polynomial 0x1021, MSB first, starting at 0.</summary>
    private static ushort Crc16(byte[] data)
    {
        // Starts at 0 with no final XOR: when the top CRC bit differs from the next data bit, the
        // shifted value is XORed with 0x1021.
        ushort crc = 0;
        foreach (byte b in data)
            for (int bit = 7; bit >= 0; bit--)
                crc = (ushort)((((crc >> 15) ^ (b >> bit)) & 1) != 0 ? (crc << 1) ^ 0x1021 : crc << 1);
        return crc;
    }

    [Fact]
    public void AFirmwareImageSentInChunksIsFlashed()
    {
        using var session = new ReaderSession();
        // i * 7 wraps at 256, so the image is a repeating non-constant pattern.
        var image = Enumerable.Range(0, 2500).Select(i => (byte)(i * 7)).ToArray();

        Assert.Equal(ResultFlag.NoError, UpdateFirmware(session.Reader, image, Crc16(image)));
        Assert.Contains("firmware of 2500 bytes flashed", session.StandIn.Log);
    }

    [Fact]
    public void AFirmwareImageWhoseCrcDoesNotMatchIsRefusedAtFlash()
    {
        using var session = new ReaderSession();
        var image = Enumerable.Range(0, 2500).Select(i => (byte)(i * 7)).ToArray();

        // Flipping the lowest CRC bit leaves Prepare and every chunk accepted; only Flash answers
        // FirmwareRejected.
        Assert.Equal(ResultFlag.FirmwareRejected, UpdateFirmware(session.Reader, image, (ushort)(Crc16(image) ^ 1)));
    }

    [Fact]
    public void WhatTheReaderSaysUnaskedReachesItsHandlers()
    {
        using var session = new ReaderSession();
        var r = session.Reader;

        // The reader echoes the five bytes back with their length.
        var echoed = Await<(ResultFlag, ushort, byte[])>(h => r.ResultHandlerKBRPTInterProcComm = (_, rf, length, data) => h((rf, length, data.ToArray())), () => r.KBRPTInterProcComm([1, 2, 3, 4, 5]));
        Assert.Equal((ResultFlag.NoError, (ushort)5), (echoed.Item1, echoed.Item2));
        Assert.Equal([1, 2, 3, 4, 5], echoed.Item3);

        var message = Await<(uint, byte, ErrorMessageID, ComingGoingFlag)>(h => r.ResultHandlerMessage = (_, time, severity, id, cg) => h((time, severity, id, cg)),
            () => { session.StandIn.SendMessage(4242, 2, ErrorMessageID.Antenna3, ComingGoingFlag.Coming); return ReaderErrorCode.NoError; });
        Assert.Equal((4242u, (byte)2, ErrorMessageID.Antenna3, ComingGoingFlag.Coming), message);

        var custom = Await<(ushort, byte[])>(h => r.ResultHandlerReaderCustomCommand = (_, code, data) => h((code, data.ToArray())),
            () => { session.StandIn.SendUnasked([0x77, 0x87, 9, 8]); return ReaderErrorCode.NoError; });
        Assert.Equal((ushort)0x8777, custom.Item1);
        Assert.Equal([9, 8], custom.Item2);
    }
}
