/*
 * Builds and sends request frames that configure or query a reader's settings and system
 * functions, such as RF power, antenna port cycling, ETSI channels, profiles, parameter sets,
 * clock, versions, license key, passwords, firmware update, reboot, buzzer and LEDs. Each request
 * method writes a command code into a byte buffer with the Insert helpers, appends its arguments
 * while advancing an offset, and hands the written prefix to _port.SendData. Each request is
 * paired with a nullable ResultHandler property whose delegate type is named for it, and the
 * request methods never read those properties. _port is the only instance state used here, and
 * ConvertErrorStatusToEnum is static and stands alone.
 */
namespace BraviLio
{
    using System;
    using System.Collections.Generic;

    public partial class ELVINOR : IDisposable
    {
        /// <summary>
        /// The frame is the command followed by the port byte and the power byte. The 4-byte buffer
        /// holds 2 bytes for the command plus one byte per argument, the same sizing rule every
        /// fixed-length request below follows.
        /// </summary>
        public ReaderErrorCode SetERPPower(byte port, 
                                   byte erpPower)
        {
            // Each Insert helper returns how many bytes it wrote, so offset always points at the
            // next free byte. After the last insert it equals the frame length, and that length is
            // what SendData receives. The same pattern repeats in every request method in this
            // class.
            int offset = 0;
            // The frame length is fixed and tiny, so it lives on the stack. Methods whose length
            // depends on caller input allocate a heap array instead.
            Span<byte> data = stackalloc byte[4];

            offset += InsertCommand(data[offset..], HostCommCommand.SetPortPower);
            offset += InsertUInt8(data[offset..], port);
            offset += InsertUInt8(data[offset..], erpPower);

            // Only the first offset bytes of the buffer are sent. NoError means only that SendData
            // accepted the frame; nothing here waits for or reads the reader's answer.
            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Caller-set callback slot paired with the request below. Sending the request neither
        /// reads nor requires it, so it may stay null while requests are sent.
        /// </summary>
        public ResultHandlerGetPortMultiplexSequenceAndExposureTimeDelegate? ResultHandlerGetPortMultiplexSequenceAndExposureTime { get; set; }

        /// <summary>
        /// A query with no arguments, so the frame is the 2-byte command alone.
        /// </summary>
        public ReaderErrorCode GetPortMultiplexSequenceAndExposureTime()
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[2];

            offset += InsertCommand(data[offset..], HostCommCommand.GetPortMultiplexSequenceAndExposureTime);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerSetPortMultiplexSequenceAndExposureTimeDelegate? ResultHandlerSetPortMultiplexSequenceAndExposureTime { get; set; }

        /// <summary>
        /// Sends the sequence in the layout that GetPortMultiplexSequenceAndExposureTime returns it:
        /// each entry's port byte followed by its 2-byte exposure time.
        /// </summary>
        public ReaderErrorCode SetPortMultiplexSequenceAndExposureTime(IEnumerable<PortMultiplexAndExposureTimeListEntry> portMultiplexAndExposureTimeList)
        {
            ArgumentNullException.ThrowIfNull(portMultiplexAndExposureTimeList);
            // An array passed in is used as is, without a copy. Any other sequence is enumerated
            // exactly once into an array, so the count used to size the buffer matches the entries
            // actually written.
            var entries = portMultiplexAndExposureTimeList as PortMultiplexAndExposureTimeListEntry[] ?? portMultiplexAndExposureTimeList.ToArray();
            int offset = 0;
            // Each entry takes 3 bytes after the 2-byte command. For example, 3 entries give 2 + 9
            // = 11 bytes, and an empty sequence gives a 2-byte frame carrying only the command.
            // The length depends on the input, so this is a heap array rather than stackalloc.
            Span<byte> data = new byte[2 + 3 * entries.Length];

            offset += InsertCommand(data[offset..], HostCommCommand.SetPortMultiplexSequenceAndExposureTime);
            // Entries go out in the order the sequence yields them, so the caller's order is the
            // order sent.
            foreach (var entry in entries)
            {
                offset += InsertUInt8(data[offset..], entry.Port);
                offset += InsertUInt16(data[offset..], entry.ExposureTime);
            }

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerGetCableLossAndAntennaGainDelegate? ResultHandlerGetCableLossAndAntennaGain { get; set; }

        /// <summary>
        /// The frame is the command plus one port byte, 3 bytes in all.
        /// </summary>
        public ReaderErrorCode GetCableLossAndAntennaGain(byte port)
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[3];

            offset += InsertCommand(data[offset..], HostCommCommand.GetCableLossAndAntennaGain);
            offset += InsertUInt8(data[offset..], port);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerSetCableLossAndAntennaGainDelegate? ResultHandlerSetCableLossAndAntennaGain { get; set; }

        /// <summary>
        /// The frame is 5 bytes: the command, then port, cable loss and antenna gain, one byte
        /// each.
        /// </summary>
        public ReaderErrorCode SetCableLossAndAntennaGain(byte port, 
                                                  byte cableLoss, 
                                                  sbyte antennaGain)
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[5];

            offset += InsertCommand(data[offset..], HostCommCommand.SetCableLossAndAntennaGain);
            offset += InsertUInt8(data[offset..], port);
            offset += InsertUInt8(data[offset..], cableLoss);
            // The cast keeps the two's-complement bit pattern. A gain of -3 goes out as 253
            // (0xFD), while 0 to 127 are unchanged, so the receiver must read this byte as signed.
            offset += InsertUInt8(data[offset..], (byte)antennaGain);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerGetETSIPortChannelListDelegate? ResultHandlerGetETSIPortChannelList { get; set; }

        /// <summary>
        /// Asks for one port's channel list; the frame is the command and the port byte.
        /// </summary>
        public ReaderErrorCode GetETSIPortChannelList(byte port)
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[3];

            offset += InsertCommand(data[offset..], HostCommCommand.GetETSIPortChannelList);
            offset += InsertUInt8(data[offset..], port);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerSetETSIPortChannelListDelegate? ResultHandlerSetETSIPortChannelList { get; set; }

        /// <summary>
        /// The port byte follows the command, then the port's channels, one byte each, as
        /// GetETSIPortChannelList returns them.
        /// </summary>
        public ReaderErrorCode SetETSIPortChannelList(byte port, IEnumerable<byte> channelList)
        {
            ArgumentNullException.ThrowIfNull(channelList);
            // As with the multiplex list, an array is used without a copy and any other sequence
            // is enumerated once, so the length and the contents agree.
            var channels = channelList as byte[] ?? channelList.ToArray();
            int offset = 0;
            // The buffer has room for the 2-byte command, the port byte and one byte per channel.
            // For example, 4 channels give 2 + 1 + 4 = 7 bytes.
            Span<byte> data = new byte[3 + channels.Length];

            offset += InsertCommand(data[offset..], HostCommCommand.SetETSIPortChannelList);
            offset += InsertUInt8(data[offset..], port);
            // The last flag is false here and the buffer has no spare bytes beyond the channels.
            // FirmwareUpdateTransmitData instead passes true and sizes its buffer 4 bytes larger.
            offset += InsertUInt8s(data[offset..], channels, channels.Length, false, false);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerGetProfileListDelegate? ResultHandlerGetProfileList { get; set; }

        /// <summary>
        /// A query with no arguments; the frame is the command alone.
        /// </summary>
        public ReaderErrorCode GetProfileList()
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[2];

            offset += InsertCommand(data[offset..], HostCommCommand.GetProfileList);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerGetProfileDelegate? ResultHandlerGetProfile { get; set; }

        public ReaderErrorCode GetProfile()
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[2];

            offset += InsertCommand(data[offset..], HostCommCommand.GetProfile);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerSetProfileDelegate? ResultHandlerSetProfile { get; set; }

        /// <summary>
        /// The profile byte is not range-checked here, so any value from 0 to 255 is sent as given.
        /// </summary>
        public ReaderErrorCode SetProfile(byte profile)
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[3];

            offset += InsertCommand(data[offset..], HostCommCommand.SetProfile);
            offset += InsertUInt8(data[offset..], profile);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerGetExtendedResultFlagDelegate? ResultHandlerGetExtendedResultFlag { get; set; }

        public ReaderErrorCode GetExtendedResultFlag()
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[2];

            offset += InsertCommand(data[offset..], HostCommCommand.GetExtendedResultFlag);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerSetExtendedResultFlagDelegate? ResultHandlerSetExtendedResultFlag { get; set; }

        /// <summary>
        /// The flag mask goes out as a single byte after the command, 3 bytes in all.
        /// </summary>
        public ReaderErrorCode SetExtendedResultFlag(ExtendedResultFlagMask extendedResultFlag)
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[3];

            offset += InsertCommand(data[offset..], HostCommCommand.SetExtendedResultFlag);
            // The explicit byte cast is unchecked, so if the enum's underlying type is wider than
            // a byte, only its low 8 bits are sent.
            offset += InsertUInt8(data[offset..], (byte)extendedResultFlag);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerGetErrorStatusDelegate? ResultHandlerGetErrorStatus { get; set; }

        /// <summary>
        /// Requests the error status; the frame is the command alone.
        /// </summary>
        public ReaderErrorCode GetErrorStatus()
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[2];

            offset += InsertCommand(data[offset..], HostCommCommand.GetErrorStatus);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }
        public ResultHandlerClearErrorStatusDelegate? ResultHandlerClearErrorStatus { get; set; }

        /// <summary>
        /// The clear request carries no argument saying which errors to clear; the frame is just
        /// the command.
        /// </summary>
        public ReaderErrorCode ClearErrorStatus()
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[2];

            offset += InsertCommand(data[offset..], HostCommCommand.ClearErrorStatus);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        // Converts the 32-bit error status into its error message IDs
        public static IReadOnlyCollection<ErrorMessageID> ConvertErrorStatusToEnum(uint errorStatus)
        {
            // IDs are added in ascending bit order, so the result lists the lowest set bit first.
            var errorCodes = new List<ErrorMessageID>();

            // Each of the 32 bits is tested on its own. For example, 0x00000005 has bits 0 and 2
            // set and yields IDs 0 and 2, while 0 yields an empty collection, never null.
            for (int i = 0; i < 32; i++)
            {
                // 1 << 31 is negative as an int. A uint and an int combine as long, which
                // sign-extends it, so the AND still leaves bit 31 as a positive value and the > 0
                // test holds for the top bit too.
                if ((errorStatus & (1 << i)) > 0)
                {
                    // Casting to the enum does not check that a member with that value exists. A
                    // set bit with no named member still appears as its bare numeric ID.
                    errorCodes.Add((ErrorMessageID)i);
                }
            }

            // The List is returned through a read-only interface. Each call builds a new list, so
            // callers never share one.
            return errorCodes;
        }

        public ResultHandlerGetDefaultParameterSetDelegate? ResultHandlerGetDefaultParameterSet { get; set; }

        public ReaderErrorCode GetDefaultParameterSet()
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[2];

            offset += InsertCommand(data[offset..], HostCommCommand.GetDefaultParameterSet);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerSetDefaultParameterSetDelegate? ResultHandlerSetDefaultParameterSet { get; set; }

        /// <summary>
        /// The parameter set number is one unchecked byte after the command.
        /// </summary>
        public ReaderErrorCode SetDefaultParameterSet(byte defaultParameterSet)
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[3];

            offset += InsertCommand(data[offset..], HostCommCommand.SetDefaultParameterSet);
            offset += InsertUInt8(data[offset..], defaultParameterSet);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerGetActiveParameterSetDelegate? ResultHandlerGetActiveParameterSet { get; set; }

        public ReaderErrorCode GetActiveParameterSet()
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[2];

            offset += InsertCommand(data[offset..], HostCommCommand.GetActiveParameterSet);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerSetActiveParameterSetDelegate? ResultHandlerSetActiveParameterSet { get; set; }

        /// <summary>
        /// Same layout as SetDefaultParameterSet, but with its own command code.
        /// </summary>
        public ReaderErrorCode SetActiveParameterSet(byte activeParameterSet)
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[3];

            offset += InsertCommand(data[offset..], HostCommCommand.SetActiveParameterSet);
            offset += InsertUInt8(data[offset..], activeParameterSet);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerSaveActiveParameterSetDelegate? ResultHandlerSaveActiveParameterSet { get; set; }

        /// <summary>
        /// The frame carries no set number, only the command.
        /// </summary>
        public ReaderErrorCode SaveActiveParameterSet()
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[2];

            offset += InsertCommand(data[offset..], HostCommCommand.SaveActiveParameterSet);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerGetParameterByConfigIDDelegate? ResultHandlerGetParameterByConfigID { get; set; }

        /// <summary>
        /// The ID is cast to uint and written as 4 bytes, giving 2 + 4 = 6 bytes in all.
        /// </summary>
        public ReaderErrorCode GetParameterByConfigID(ConfigID configID)
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[6];

            offset += InsertCommand(data[offset..], HostCommCommand.GetParameterByConfigID);
            offset += InsertUInt32(data[offset..], (uint)configID, 4);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerSetParameterByConfigIDDelegate? ResultHandlerSetParameterByConfigID { get; set; }

        public ReaderErrorCode SetParameterByConfigID(ConfigID configID, 
                                              uint value)
        {
            int offset = 0;
            // 10 bytes = 2 for the command + 4 for the ID + 4 for the value, with the ID written
            // before the value.
            Span<byte> data = stackalloc byte[10];

            offset += InsertCommand(data[offset..], HostCommCommand.SetParameterByConfigID);
            offset += InsertUInt32(data[offset..], (uint)configID, 4);
            offset += InsertUInt32(data[offset..], value, 4);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerGetTimeDelegate? ResultHandlerGetTime { get; set; }

        public ReaderErrorCode GetTime()
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[2];

            offset += InsertCommand(data[offset..], HostCommCommand.GetTime);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerSetTimeDelegate? ResultHandlerSetTime { get; set; }

        /// <summary>
        /// The signed seconds value is written through InsertInt32 into the 4 bytes after the
        /// command, and negative values are passed through unchanged.
        /// </summary>
        public ReaderErrorCode SetTime(int seconds)
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[6];

            offset += InsertCommand(data[offset..], HostCommCommand.SetTime);
            offset += InsertInt32(data[offset..], seconds);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerGetTemperatureDelegate? ResultHandlerGetTemperature { get; set; }

        /// <summary>
        /// A query with no arguments; the frame is the command alone.
        /// </summary>
        public ReaderErrorCode GetTemperature()
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[2];

            offset += InsertCommand(data[offset..], HostCommCommand.GetTemperature);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerGetSwVersionDelegate? ResultHandlerGetSwVersion { get; set; }

        public ReaderErrorCode GetSwVersion()
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[2];

            offset += InsertCommand(data[offset..], HostCommCommand.GetSwVersion);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerGetSwVersionExDelegate? ResultHandlerGetSwVersionEx { get; set; }

        /// <summary>
        /// Sends the very same GetSwVersion frame, so the reader gets an identical request from
        /// either method.
        /// </summary>
        public ReaderErrorCode GetSwVersionEx()
        {
            return GetSwVersion();
        }

        public ResultHandlerGetHwVersionDelegate? ResultHandlerGetHwVersion { get; set; }

        public ReaderErrorCode GetHwVersion()
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[2];

            offset += InsertCommand(data[offset..], HostCommCommand.GetHwVersion);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerGetLicenseKeyDelegate? ResultHandlerGetLicenseKey { get; set; }

        /// <summary>
        /// A query with no arguments; the frame is the command alone.
        /// </summary>
        public ReaderErrorCode GetLicenseKey()
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[2];

            offset += InsertCommand(data[offset..], HostCommCommand.GetLicenseKey);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerSetLicenseKeyDelegate? ResultHandlerSetLicenseKey { get; set; }

        /// <summary>
        /// The key goes out as ASCII with a closing 0 byte. Whether the reader accepts it comes
        /// back through ResultHandlerSetLicenseKey.
        /// </summary>
        public ReaderErrorCode SetLicenseKey(string licenseKey)
        {
            // A null key throws ArgumentNullException inside SendString before anything is sent.
            return SendString(HostCommCommand.SetLicenseKey, licenseKey);
        }

        public ResultHandlerGetMaxPowerLimitsDelegate? ResultHandlerGetMaxPowerLimits { get; set; }

        public ReaderErrorCode GetMaxPowerLimits(byte port)
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[3];

            offset += InsertCommand(data[offset..], HostCommCommand.GetMaxPowerLimits);
            offset += InsertUInt8(data[offset..], port);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerSetConfigPasswordDelegate? ResultHandlerSetConfigPassword { get; set; }

        public ResultHandlerEnterConfigPasswordDelegate? ResultHandlerEnterConfigPassword { get; set; }

        /// <summary>
        /// The 32-bit password fills 4 bytes after the command; the reader refuses 0.
        /// </summary>
        public ReaderErrorCode SetConfigPassword(uint configPassword)
        {
            // SetConfigPassword and EnterConfigPassword build identical frames that differ only in
            // the command code.
            return SendUInt32(HostCommCommand.SetConfigPassword, configPassword);
        }

        /// <summary>
        /// The 32-bit password fills 4 bytes after the command; a wrong one is refused in
        /// ResultHandlerEnterConfigPassword's result flag.
        /// </summary>
        public ReaderErrorCode EnterConfigPassword(uint configPassword)
        {
            return SendUInt32(HostCommCommand.EnterConfigPassword, configPassword);
        }

        /// <summary>
        /// Sends the command followed by the value in 4 bytes.
        /// </summary>
        private ReaderErrorCode SendUInt32(HostCommCommand hostCommCommand, uint value)
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[6];

            offset += InsertCommand(data[offset..], hostCommCommand);
            // This InsertUInt32 overload takes no width argument, unlike the explicit 4 in the
            // ConfigID methods. The 6-byte buffer leaves room for at most 4 value bytes.
            offset += InsertUInt32(data[offset..], value);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        /// <summary>
        /// Sends the command followed by the text as ASCII with a closing 0 byte.
        /// </summary>
        private ReaderErrorCode SendString(HostCommCommand hostCommCommand, string text)
        {
            // A null text throws here, before any encoding or sending.
            ArgumentNullException.ThrowIfNull(text);
            // ASCII encoding turns every character outside 0 to 127 into '?', so a non-ASCII
            // character arrives as '?' instead of raising an error. Because each character becomes
            // exactly one byte, textBytes.Length equals text.Length.
            byte[] textBytes = System.Text.Encoding.ASCII.GetBytes(text);
            int offset = 0;
            // The buffer is the 2-byte command, the text bytes and one closing byte. For example,
            // "AB" gives 2 + 2 + 1 = 5 bytes.
            Span<byte> data = new byte[3 + textBytes.Length];

            offset += InsertCommand(data[offset..], hostCommCommand);
            offset += InsertUInt8s(data[offset..], textBytes, textBytes.Length, false, false);
            // The terminator is written after the text bytes; a 0 inside the text itself would go
            // out unchanged ahead of it.
            offset += InsertUInt8(data[offset..], 0);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerLoadFactoryDefaultsDelegate? ResultHandlerLoadFactoryDefaults { get; set; }

        /// <summary>
        /// parameterSet is used only when loadAllParameterSetsToFactoryDefault is false; otherwise
        /// it is ignored.
        /// </summary>
        public ReaderErrorCode LoadFactoryDefaults(bool loadAllParameterSetsToFactoryDefault, 
                                           byte parameterSet)
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[3];

            offset += InsertCommand(data[offset..], HostCommCommand.LoadFactoryDefaults);
            // For example, (false, 2) sends the command followed by 0x02, while (true, any value)
            // sends the command alone, which is how the two cases are told apart.
            if (!loadAllParameterSetsToFactoryDefault)
            {
                offset += InsertUInt8(data[offset..], parameterSet);
            }

            // When all sets are reset, offset is 2, so the unused third byte of the buffer is not
            // sent.
            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerFirmwareUpdatePrepareDelegate? ResultHandlerFirmwareUpdatePrepare { get; set; }

        /// <summary>
        /// 8 bytes = 2 for the command + 4 for the image length + 2 for the CRC, with the length
        /// written before the CRC.
        /// </summary>
        public ReaderErrorCode FirmwareUpdatePrepare(uint dataLength, 
                                             ushort dataCRC16)
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[8];

            offset += InsertCommand(data[offset..], HostCommCommand.FirmwareUpdatePrepare);
            offset += InsertUInt32(data[offset..], dataLength, 4);
            offset += InsertUInt16(data[offset..], dataCRC16);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerFirmwareUpdateTransmitDataDelegate? ResultHandlerFirmwareUpdateTransmitData { get; set; }

        /// <summary>
        /// Sends one chunk of the firmware image announced by FirmwareUpdatePrepare: its length as
        /// 4 bytes, then its bytes. The image goes out in as many chunks, in order, as the caller
        /// splits it into.
        /// </summary>
        public ReaderErrorCode FirmwareUpdateTransmitData(IEnumerable<byte> firmwareData)
        {
            ArgumentNullException.ThrowIfNull(firmwareData);
            // The chunk is materialised once, so its length and contents agree when the buffer is
            // sized and filled.
            var chunk = firmwareData as byte[] ?? firmwareData.ToArray();
            int offset = 0;
            // The buffer is the command, 4 extra bytes used by the helper when its last flag is
            // true, and the chunk. For example, a 256-byte chunk needs 262 bytes.
            Span<byte> data = new byte[6 + chunk.Length];

            offset += InsertCommand(data[offset..], HostCommCommand.FirmwareUpdateTransmitData);
            offset += InsertUInt8s(data[offset..], chunk, chunk.Length, false, true);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerFirmwareUpdateFlashDelegate? ResultHandlerFirmwareUpdateFlash { get; set; }

        /// <summary>
        /// No firmware progress is kept in this class, so the order of Prepare, TransmitData and
        /// Flash calls is up to the caller; this method sends only the command.
        /// </summary>
        public ReaderErrorCode FirmwareUpdateFlash()
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[2];

            offset += InsertCommand(data[offset..], HostCommCommand.FirmwareUpdateFlash);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerRebootSystemDelegate? ResultHandlerRebootSystem { get; set; }

        /// <summary>
        /// The 16-bit parameter fills 2 bytes after the command, 4 bytes in all, and no value is
        /// rejected here.
        /// </summary>
        public ReaderErrorCode RebootSystem(ushort parameter)
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[4];

            offset += InsertCommand(data[offset..], HostCommCommand.RebootSystem);
            offset += InsertUInt16(data[offset..], parameter);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerActivateBuzzerDelegate? ResultHandlerActivateBuzzer { get; set; }

        /// <summary>
        /// The 16-bit time fills 2 bytes after the command. Any value, 0 included, is sent without
        /// a check.
        /// </summary>
        public ReaderErrorCode ActivateBuzzer(ushort time)
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[4];

            offset += InsertCommand(data[offset..], HostCommCommand.ActivateBuzzer);
            offset += InsertUInt16(data[offset..], time);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerGetDeviceSerialNumberDelegate? ResultHandlerGetDeviceSerialNumber { get; set; }

        /// <summary>
        /// A query with no arguments; the frame is the command alone.
        /// </summary>
        public ReaderErrorCode GetDeviceSerialNumber()
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[2];

            offset += InsertCommand(data[offset..], HostCommCommand.GetDeviceSerialNumber);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerGetDeviceTypeNumberDelegate? ResultHandlerGetDeviceTypeNumber { get; set; }

        /// <summary>
        /// A query with no arguments; the frame is the command alone.
        /// </summary>
        public ReaderErrorCode GetDeviceTypeNumber()
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[2];

            offset += InsertCommand(data[offset..], HostCommCommand.GetDeviceTypeNumber);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerGetLEDModeDelegate? ResultHandlerGetLEDMode { get; set; }

        public ReaderErrorCode GetLEDMode()
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[2];

            offset += InsertCommand(data[offset..], HostCommCommand.GetLEDMode);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerSetLEDModeDelegate? ResultHandlerSetLEDMode { get; set; }

        /// <summary>
        /// Like the extended result flag, the mode goes out through an unchecked byte cast.
        /// </summary>
        public ReaderErrorCode SetLEDMode(LEDMode ledMode)
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[3];

            offset += InsertCommand(data[offset..], HostCommCommand.SetLEDMode);
            offset += InsertUInt8(data[offset..], (byte)ledMode);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerGetUptimeInMillisecondsDelegate? ResultHandlerGetUptimeInMilliseconds { get; set; }

        /// <summary>
        /// Milliseconds and seconds uptime are separate commands, each with its own handler
        /// property.
        /// </summary>
        public ReaderErrorCode GetUptimeInMilliseconds()
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[2];

            offset += InsertCommand(data[offset..], HostCommCommand.GetUptimeInMilliseconds);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerGetUptimeInSecondsDelegate? ResultHandlerGetUptimeInSeconds { get; set; }

        public ReaderErrorCode GetUptimeInSeconds()
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[2];

            offset += InsertCommand(data[offset..], HostCommCommand.GetUptimeInSeconds);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerGetSelSessionAndTargetDelegate? ResultHandlerGetSelSessionAndTarget { get; set; }

        /// <summary>
        /// A query with no arguments; the frame is the command alone.
        /// </summary>
        public ReaderErrorCode GetSelSessionAndTarget()
        {
            int offset = 0;
            Span<byte> data = stackalloc byte[2];

            offset += InsertCommand(data[offset..], HostCommCommand.GetSelSessionAndTarget);

            if (!_port.SendData(data, offset))
            {
                return ReaderErrorCode.CommunicationError;
            }

            return ReaderErrorCode.NoError;
        }

        public ResultHandlerSetSelSessionAndTargetDelegate? ResultHandlerSetSelSessionAndTarget { get; set; }
    }
}
