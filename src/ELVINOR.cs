/*
 * Decodes reply and event frames from a device into typed values and passes them to per-command
 * callback delegates. Each frame starts with a two-byte little-endian command code, and the
 * payload layout that follows depends on that code. HandleFrame reads the payload through a span
 * that it slices forward after every field, so each field is read from index zero of what remains.
 * When the payload is short, optional trailing fields fall back to defaults: zero, an empty string
 * or an empty list. Several codes share one decoder and then choose their handler by comparing the
 * code again; tag records are taken out by ExtractTagFromData, and any code without a case goes to
 * the custom-command handler together with its raw payload.
 */
using System.Buffers.Binary;
using System.Text;

namespace BraviLio
{
    public partial class ELVINOR : IDisposable
    {
        /// <summary>
        /// Decodes one complete frame and calls at most one handler, or two for the power and
        /// software-version replies, which each serve two handlers. Most cases check how many bytes
        /// remain before they read a field, so a short frame either skips its handler or gives
        /// default values. Handlers run on the calling thread before this method returns. The span
        /// cannot be stored beyond this call, so every list handed to a handler is a copy built
        /// here. A handler that throws will interrupt the decoding of the rest of the frame, but
        /// the frame has already been fully read by then.
        /// </summary>
        private void HandleFrame(ReadOnlySpan<byte> buffer)
        {
            // A frame needs at least two bytes to hold a whole command code. An empty frame or a
            // one-byte frame is dropped, and no handler is called, not even the custom-command
            // fallback.
            if (buffer.Length > 1) {
                // The code is read little-endian, so the bytes 0x34 0x12 give command 0x1234.
                // After the slice below, buffer holds only the payload.
                ushort command = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
                // From here on, each case reads its fields at offsets from the current start of
                // buffer. It then reassigns buffer past those fields, and this keeps a single
                // forward cursor with no separate index variable.
                buffer = buffer.Slice(2);

                // Each case body is its own block, so local names such as result, resultFlag,
                // portNumber or epclist can be declared again in other cases without clashing.
                // Several groups of case labels share one body and pick their handler by comparing
                // command again inside.
                switch (command) {
                    case Constants.CMD_GET_MODE_VALUE:
                        {
                            // The mode reply has no result flag, and its first byte is the mode
                            // itself. An empty payload skips the handler rather than reporting a
                            // default mode.
                            if (buffer.Length >= 1) {
                                // Casting a byte to an enum does not check it against the defined
                                // members. A mode value the enum does not name reaches the handler
                                // as a plain number, and handlers that switch on it need a default
                                // branch.
                                CommandFunctionMode functionMode = (CommandFunctionMode)buffer[0];
                                buffer = buffer.Slice(1);

                                // The delegate field is copied into a local before the null check,
                                // so the check and the call use the same instance even if another
                                // thread unsubscribes in between. The ?.Invoke calls in other
                                // cases give the same guarantee.
                                ResultHandlerGetModeDelegate? tmpResultHandlerGetMode = ResultHandlerGetMode;
                                if (tmpResultHandlerGetMode != null)
                                    tmpResultHandlerGetMode(this, functionMode);
                            }
                        }
                        break;
                    // Set replies like this one carry only a one-byte result flag. Any further
                    // bytes are skipped over or left unread, and none of them reach the handler.
                    case Constants.CMD_SET_MODE_VALUE:
                        {
                            // An empty payload means no handler call at all, so a subscriber
                            // waiting for this reply sees nothing rather than a default result.
                            if (buffer.Length >= 1) {
                                ResultFlag resultFlag = (ResultFlag)buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerSetModeDelegate? tmpResultHandlerSetMode = ResultHandlerSetMode;
                                if (tmpResultHandlerSetMode != null)
                                    tmpResultHandlerSetMode(this, resultFlag);
                            }
                        }
                        break;
                    // Same shape as the mode query: the communication standard is the first
                    // payload byte, and no result flag comes before it.
                    case Constants.CMD_GET_COMMUNICATION_STANDARD_VALUE:
                        {
                            if (buffer.Length >= 1) {
                                // As with the mode, an undefined standard code passes through the
                                // cast unchanged.
                                CommunicationStandard communicationStandard = (CommunicationStandard)buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerGetCommunicationStandardDelegate? tmpResultHandlerGetCommunicationStandard = ResultHandlerGetCommunicationStandard;
                                if (tmpResultHandlerGetCommunicationStandard != null)
                                    tmpResultHandlerGetCommunicationStandard(this, communicationStandard);
                            }
                        }
                        break;
                    // A result-only acknowledgement for changing the communication standard. Only
                    // the first payload byte is decoded.
                    case Constants.CMD_SET_COMMUNICATION_STANDARD_VALUE:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag resultFlag = (ResultFlag)buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerSetCommunicationStandardDelegate? tmpResultHandlerSetCommunicationStandard = ResultHandlerSetCommunicationStandard;
                                if (tmpResultHandlerSetCommunicationStandard != null)
                                    tmpResultHandlerSetCommunicationStandard(this, resultFlag);
                            }
                        }
                        break;
                    // Layout: result flag, port number, then an optional power byte. The result
                    // and the port are both required, and power defaults to 0 when the device
                    // sends only two bytes, as it may when the result is an error.
                    case Constants.CMD_GET_PORT_POWER_VALUE:
                        {
                            // Fewer than two bytes means that neither the port handler nor the ERP
                            // handler is called.
                            if (buffer.Length >= 2) {
                                ResultFlag resultFlag = (ResultFlag)buffer[0];
                                byte portNumber = buffer[1];
                                buffer = buffer.Slice(2);

                                byte power = 0;
                                // The power byte is read only if it is there, so a reply with just
                                // a result and a port still reaches both handlers, with power set
                                // to 0.
                                if (buffer.Length > 0) {
                                    power = buffer[0];
                                    buffer = buffer.Slice(1);
                                }

                                // Both power handlers get exactly the same arguments, and the
                                // GetPortPower handler runs first. Code that subscribes to both
                                // will see each reply twice.
                                ResultHandlerGetPortPower?.Invoke(this, resultFlag, portNumber, power);

                                ResultHandlerGetERPPowerDelegate? tmpResultHandlerGetERPPower = ResultHandlerGetERPPower;
                                if (tmpResultHandlerGetERPPower != null)
                                    tmpResultHandlerGetERPPower(this, resultFlag, portNumber, power);
                            }
                        }
                        break;
                    // In the set reply the second byte is the power value, not a port number as it
                    // is in the get reply, so the handler receives no port.
                    case Constants.CMD_SET_PORT_POWER_VALUE:
                        {
                            // Both bytes are required, and a one-byte reply skips both handlers.
                            if (buffer.Length >= 2) {
                                ResultFlag resultFlag = (ResultFlag)buffer[0];
                                byte power = buffer[1];
                                buffer = buffer.Slice(2);

                                // As with the get reply, two handlers are served from one decode,
                                // and the SetPortPower handler is invoked before the ERP one.
                                ResultHandlerSetPortPower?.Invoke(this, resultFlag, power);

                                ResultHandlerSetERPPowerDelegate? tmpResultHandlerSetERPPower = ResultHandlerSetERPPower;
                                if (tmpResultHandlerSetERPPower != null)
                                    tmpResultHandlerSetERPPower(this, resultFlag, power);
                            }
                        }
                        break;
                    // This reply has no result flag and no count. The payload is a run of
                    // fixed-size entries, and the handler fires even for an empty payload,
                    // receiving an empty list.
                    case Constants.CMD_GET_PORT_MULTIPLEX_SEQUENCE_AND_EXPOSURE_TIMES_VALUE:
                        {
                            List<PortMultiplexAndExposureTimeListEntry> portMultiplexAndExposureTimes = new List<PortMultiplexAndExposureTimeListEntry>();
                            // Each pass needs three bytes: a port byte followed by a little-endian
                            // 16-bit exposure time. With 7 bytes there are two entries and the
                            // last byte is ignored; with 2 bytes there are none.
                            while (buffer.Length > 2) {
                                // The time is read from offset 1 of the entry. The bytes 05 E8 03
                                // give port 5 with time 0x03E8, and the slice below then moves to
                                // the next entry.
                                portMultiplexAndExposureTimes.Add(new PortMultiplexAndExposureTimeListEntry(buffer[0], BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(1))));
                                buffer = buffer.Slice(3);
                            }

                            ResultHandlerGetPortMultiplexSequenceAndExposureTimeDelegate? tmpResultHandlerGetPortMultiplexSequenceAndExposureTime = ResultHandlerGetPortMultiplexSequenceAndExposureTime;
                            if (tmpResultHandlerGetPortMultiplexSequenceAndExposureTime != null)
                                tmpResultHandlerGetPortMultiplexSequenceAndExposureTime(this, portMultiplexAndExposureTimes);
                        }
                        break;
                    // A result-only acknowledgement after the multiplex sequence and exposure
                    // times are written.
                    case Constants.CMD_SET_PORT_MULTIPLEX_SEQUENCE_AND_EXPOSURE_TIMES_VALUE:
                        {
                            // A missing result byte skips the handler here too.
                            if (buffer.Length >= 1) {
                                ResultFlag resultFlag = (ResultFlag)buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerSetPortMultiplexSequenceAndExposureTimeDelegate? tmpResultHandlerSetPortMultiplexSequenceAndExposureTime = ResultHandlerSetPortMultiplexSequenceAndExposureTime;
                                if (tmpResultHandlerSetPortMultiplexSequenceAndExposureTime != null)
                                    tmpResultHandlerSetPortMultiplexSequenceAndExposureTime(this, resultFlag);
                            }
                        }
                        break;
                    // Layout: result, port, then an optional pair holding cable loss and antenna
                    // gain. The pair is missing when only the result and the port are sent.
                    case Constants.CMD_CABLE_LOSS_AND_ANTENNA_GAIN_VALUE:
                        {
                            // The result and the port are required before any handler is called.
                            if (buffer.Length >= 2) {
                                ResultFlag resultFlag = (ResultFlag)buffer[0];
                                byte portNumber = buffer[1];
                                buffer = buffer.Slice(2);

                                byte cableLoss = 0;
                                sbyte antennaGain = 0;
                                // The two values are read together. With exactly one byte after
                                // the port, neither is read, and both stay 0.
                                if (buffer.Length > 1) {
                                    cableLoss = buffer[0];
                                    // The gain byte is read as signed, so 0xFE becomes -2 and a
                                    // negative gain survives. Cable loss stays unsigned, from 0 to
                                    // 255.
                                    antennaGain = (sbyte)buffer[1];
                                    buffer = buffer.Slice(2);
                                }

                                ResultHandlerGetCableLossAndAntennaGainDelegate? tmpResultHandlerGetCableLossAndAntennaGain = ResultHandlerGetCableLossAndAntennaGain;
                                if (tmpResultHandlerGetCableLossAndAntennaGain != null)
                                    tmpResultHandlerGetCableLossAndAntennaGain(this, resultFlag, portNumber, cableLoss, antennaGain);
                            }
                        }
                        break;
                    // The set reply echoes the port number after the result flag, so the caller
                    // can match the acknowledgement to the port it changed.
                    case Constants.CMD_SET_CABLE_LOSS_AND_ANTENNA_GAIN_VALUE:
                        {
                            // Both bytes are required; the handler is not called with a default
                            // port.
                            if (buffer.Length >= 2) {
                                ResultFlag resultFlag = (ResultFlag)buffer[0];
                                byte portNumber = buffer[1];
                                buffer = buffer.Slice(2);

                                ResultHandlerSetCableLossAndAntennaGainDelegate? tmpResultHandlerSetCableLossAndAntennaGain = ResultHandlerSetCableLossAndAntennaGain;
                                if (tmpResultHandlerSetCableLossAndAntennaGain != null)
                                    tmpResultHandlerSetCableLossAndAntennaGain(this, resultFlag, portNumber);
                            }
                        }
                        break;
                    // After the result and the port, every remaining byte is one channel entry.
                    // There is no count field, so the number of channels is the payload length
                    // minus two, and it may be zero.
                    case Constants.CMD_ETSI_GET_PORT_CHANNEL_LIST:
                        {
                            // A reply of fewer than two bytes skips the handler instead of
                            // reporting an empty channel list.
                            if (buffer.Length >= 2) {
                                ResultFlag resultFlag = (ResultFlag)buffer[0];
                                byte portNumber = buffer[1];
                                List<byte> channels = new List<byte>();
                                buffer = buffer.Slice(2);
                                // AddRange copies the bytes out of the span. This is needed
                                // because the span cannot outlive this call, while the handler may
                                // keep the list.
                                channels.AddRange(buffer);
                                // channels.Count is exactly the number of bytes left, so this
                                // slice leaves buffer empty.
                                buffer = buffer.Slice(channels.Count);

                                ResultHandlerGetETSIPortChannelListDelegate? tmpResultHandlerGetETSIPortChannelList = ResultHandlerGetETSIPortChannelList;
                                if (tmpResultHandlerGetETSIPortChannelList != null)
                                    tmpResultHandlerGetETSIPortChannelList(this, resultFlag, portNumber, channels);
                            }
                        }
                        break;
                    // The set reply echoes the port after the result, the same as the cable-loss
                    // acknowledgement.
                    case Constants.CMD_ETSI_SET_PORT_CHANNEL_LIST:
                        {
                            if (buffer.Length >= 2) {
                                ResultFlag resultFlag = (ResultFlag)buffer[0];
                                byte portNumber = buffer[1];
                                buffer = buffer.Slice(2);

                                ResultHandlerSetETSIPortChannelListDelegate? tmpResultHandlerSetETSIPortChannelList = ResultHandlerSetETSIPortChannelList;
                                if (tmpResultHandlerSetETSIPortChannelList != null)
                                    tmpResultHandlerSetETSIPortChannelList(this, resultFlag, portNumber);
                            }
                        }
                        break;
                    // The payload is a sequence of records, each a one-byte profile ID followed by
                    // an ASCII name. The name ends at a zero byte or at the end of the frame, and
                    // there is no result flag or count.
                    case Constants.CMD_GET_PROFILE_LIST:
                        {
                            // The handler is called even when no records are found, with an empty
                            // list.
                            List<ProfileListEntry> profiles = new List<ProfileListEntry>();
                            // A record needs an ID and at least one more byte, so a lone trailing
                            // byte is ignored. For example, 01 'A' 00 02 'B' gives (1, "A") and
                            // (2, "B"), where the last name has no terminator.
                            while (buffer.Length > 1) {
                                byte profileID = buffer[0];
                                buffer = buffer.Slice(1);
                                // IndexOf searches from the start of the name, so the index it
                                // returns is also the length of the name.
                                int profileNameEndIndex = buffer.IndexOf((byte) 0);
                                // With no terminator the name runs to the end of the payload, and
                                // the loop stops after this record.
                                if (profileNameEndIndex == -1) {
                                    profileNameEndIndex = buffer.Length;
                                }
                                // An ID followed directly by a zero byte gives an empty name.
                                // Non-ASCII bytes are decoded by Encoding.ASCII as '?'.
                                string profileName = Encoding.ASCII.GetString(buffer.Slice(0, profileNameEndIndex));
                                // The name is removed first and then the terminator if there is
                                // one. The two steps work whether or not a zero byte was found,
                                // and they never slice past the end.
                                buffer = buffer.Slice(profileNameEndIndex);
                                if (buffer.Length > 0) {
                                    buffer = buffer.Slice(1);
                                }

                                ProfileListEntry newProfile = new ProfileListEntry(profileID, profileName);
                                profiles.Add(newProfile);
                            }

                            // The list holds records in the order the device sent them, with
                            // duplicate IDs kept as they are.
                            ResultHandlerGetProfileListDelegate? tmpResultHandlerGetProfileList = ResultHandlerGetProfileList;
                            if (tmpResultHandlerGetProfileList != null)
                                tmpResultHandlerGetProfileList(this, profiles);
                        }
                        break;
                    // Returns the active profile ID directly, with no result flag in front of it.
                    case Constants.CMD_GET_PROFILE:
                        {
                            // An empty payload skips the handler.
                            if (buffer.Length >= 1) {
                                byte profileID = buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerGetProfileDelegate? tmpResultHandlerGetProfile = ResultHandlerGetProfile;
                                if (tmpResultHandlerGetProfile != null)
                                    tmpResultHandlerGetProfile(this, profileID);
                            }

                        }
                        break;
                    // A result-only reply to selecting a profile.
                    case Constants.CMD_SET_PROFILE:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag)buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerSetProfileDelegate? tmpResultHandlerSetProfile = ResultHandlerSetProfile;
                                if (tmpResultHandlerSetProfile != null)
                                    tmpResultHandlerSetProfile(this, result);
                            }
                        }
                        break;
                    // The reply is the flag mask itself, with no result flag. Because the cast
                    // does not check its value, bits that have no named member are kept.
                    case Constants.CMD_GET_EXTENDED_RESULT_FLAGS:
                        {
                            if (buffer.Length >= 1) {
                                ExtendedResultFlagMask erf = (ExtendedResultFlagMask) buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerGetExtendedResultFlagDelegate? tmpResultHandlerGetExtendedResultFlag = ResultHandlerGetExtendedResultFlag;
                                if (tmpResultHandlerGetExtendedResultFlag != null)
                                    tmpResultHandlerGetExtendedResultFlag(this, erf);
                            }
                        }
                        break;
                    // A result-only acknowledgement after the extended result flags are changed.
                    case Constants.CMD_SET_EXTENDED_RESULT_FLAGS:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag resultFlag = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerSetExtendedResultFlagDelegate? tmpResultHandlerSetExtendedResultFlag = ResultHandlerSetExtendedResultFlag;
                                if (tmpResultHandlerSetExtendedResultFlag != null)
                                    tmpResultHandlerSetExtendedResultFlag(this, resultFlag);
                            }
                        }
                        break;
                    // The error status is a four-byte little-endian word with no result flag. With
                    // fewer than four bytes the handler is skipped instead of reporting 0.
                    case Constants.CMD_GET_ERROR_STATUS:
                        {
                            if (buffer.Length >= 4) {
                                // The four bytes 01 00 00 80 give 0x80000001; each bit's meaning
                                // is left to the handler.
                                UInt32 errorStatus = BinaryPrimitives.ReadUInt32LittleEndian(buffer);
                                buffer = buffer.Slice(4);

                                ResultHandlerGetErrorStatusDelegate? tmpResultHandlerGetErrorStatus = ResultHandlerGetErrorStatus;
                                if (tmpResultHandlerGetErrorStatus != null)
                                    tmpResultHandlerGetErrorStatus(this, errorStatus);
                            }
                        }
                        break;
                    // A result-only reply to clearing the error status.
                    case Constants.CMD_CLEAR_ERROR_STATUS:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerClearErrorStatusDelegate? tmpResultHandlerClearErrorStatus = ResultHandlerClearErrorStatus;
                                if (tmpResultHandlerClearErrorStatus != null)
                                    tmpResultHandlerClearErrorStatus(this, result);
                            }
                        }
                        break;
                    // Returns the default parameter set number as a raw byte, with no result flag.
                    case Constants.CMD_GET_DEFAULT_PARAMETER_SET:
                        {
                            if (buffer.Length >= 1) {
                                byte defaultParameterSetNumber = buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerGetDefaultParameterSetDelegate? tmpResultHandlerGetDefaultParameterSet = ResultHandlerGetDefaultParameterSet;
                                if (tmpResultHandlerGetDefaultParameterSet != null)
                                    tmpResultHandlerGetDefaultParameterSet(this, defaultParameterSetNumber);
                            }
                        }
                        break;
                    // A result-only reply after the default parameter set is chosen.
                    case Constants.CMD_SET_DEFAULT_PARAMETER_SET:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag)buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerSetDefaultParameterSetDelegate? tmpResultHandlerSetDefaultParameterSet = ResultHandlerSetDefaultParameterSet;
                                if (tmpResultHandlerSetDefaultParameterSet != null)
                                    tmpResultHandlerSetDefaultParameterSet(this, result);
                            }
                        }
                        break;
                    // Returns the number of the active parameter set; the layout matches the
                    // default-set query.
                    case Constants.CMD_GET_ACTIVE_PARAMETER_SET:
                        {
                            if (buffer.Length >= 1) {
                                byte activeParameterSet = buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerGetActiveParameterSetDelegate? tmpResultHandlerGetActiveParameterSet = ResultHandlerGetActiveParameterSet;
                                if (tmpResultHandlerGetActiveParameterSet != null)
                                    tmpResultHandlerGetActiveParameterSet(this, activeParameterSet);
                            }
                        }
                        break;
                    // A result-only reply after another parameter set is activated.
                    case Constants.CMD_SET_ACTIVE_PARAMETER_SET:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag)buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerSetActiveParameterSetDelegate? tmpResultHandlerSetActiveParameterSet = ResultHandlerSetActiveParameterSet;
                                if (tmpResultHandlerSetActiveParameterSet != null)
                                    tmpResultHandlerSetActiveParameterSet(this, result);
                            }
                        }
                        break;
                    // A result-only reply to saving the active set. It is decoded the same way as
                    // the other set acknowledgements.
                    case Constants.CMD_SAVE_ACTIVE_PARAMETER_SET:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag)buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerSaveActiveParameterSetDelegate? tmpResultHandlerSaveActiveParameterSet = ResultHandlerSaveActiveParameterSet;
                                if (tmpResultHandlerSaveActiveParameterSet != null)
                                    tmpResultHandlerSaveActiveParameterSet(this, result);
                            }
                        }
                        break;
                    // Layout: result flag, four-byte config ID, then a value. The value's width is
                    // not sent separately; it is taken from data-type bits inside the ID itself.
                    case Constants.CMD_GET_PARAMETER_LEGACY:
                        {
                            // The result and the full ID are required. The value may be missing,
                            // and then it is reported as 0.
                            if (buffer.Length >= 5) {
                                ResultFlag result = (ResultFlag)buffer[0];
                                // The ID is kept as a raw uint so that its data-type bits can be
                                // masked below, and it is also cast to ConfigID for the handler.
                                uint idAsUInt32 = BinaryPrimitives.ReadUInt32LittleEndian(buffer.Slice(1));
                                ConfigID configID = (ConfigID)idAsUInt32;
                                buffer = buffer.Slice(5);

                                uint value = 0;
                                // Masking keeps only the data-type field of the ID. The switch
                                // below then decides how many payload bytes make up the value.
                                uint valueFormat = ConfigIDGroupType.CFGID_DATATYPE_MASK & idAsUInt32;
                                switch (valueFormat) {
                                    // A 32-bit value needs four bytes. If fewer are left, value
                                    // stays 0, and the handler is still called with the ID.
                                    case ConfigIDGroupType.CFGID_DATATYPE_DWORD:
                                        if (buffer.Length > 3) {
                                            value = BinaryPrimitives.ReadUInt32LittleEndian(buffer);
                                            buffer = buffer.Slice(4);
                                        }
                                        break;
                                    // A 16-bit value is zero-extended into the uint, so 0xFFFF
                                    // arrives as 65535, not -1.
                                    case ConfigIDGroupType.CFGID_DATATYPE_WORD:
                                        if (buffer.Length > 1) {
                                            value = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
                                            buffer = buffer.Slice(2);
                                        }
                                        break;
                                    // Bool and byte both use one byte of storage. A bool arrives
                                    // as its raw byte, which is 0 or non-zero, without any
                                    // conversion.
                                    case ConfigIDGroupType.CFGID_DATATYPE_BOOL:
                                    case ConfigIDGroupType.CFGID_DATATYPE_BYTE:
                                        if (buffer.Length > 0) {
                                            value = buffer[0];
                                            buffer = buffer.Slice(1);
                                        }
                                        break;
                                    // For any other data type, value stays 0 and no payload bytes
                                    // are used.
                                    default:
                                        break;
                                }

                                // The handler always gets a uint, whatever the width was, and the
                                // ConfigID tells it how to read the value.
                                ResultHandlerGetParameterByConfigIDDelegate? tmpResultHandlerGetParameterByConfigID = ResultHandlerGetParameterByConfigID;
                                if (tmpResultHandlerGetParameterByConfigID != null)
                                    tmpResultHandlerGetParameterByConfigID(this, result, configID, value);
                            }
                        }
                        break;
                    // The set reply echoes the config ID after the result flag but carries no
                    // value. Both parts are required, five bytes in all.
                    case Constants.CMD_SET_PARAMETER_LEGACY:
                        {
                            if (buffer.Length >= 5) {
                                ResultFlag result = (ResultFlag)buffer[0];
                                ConfigID configID = (ConfigID)BinaryPrimitives.ReadUInt32LittleEndian(buffer.Slice(1));
                                buffer = buffer.Slice(5);

                                ResultHandlerSetParameterByConfigIDDelegate? tmpResultHandlerSetParameterByConfigID = ResultHandlerSetParameterByConfigID;
                                if (tmpResultHandlerSetParameterByConfigID != null)
                                    tmpResultHandlerSetParameterByConfigID(this, result, configID);
                            }
                        }
                        break;
                    // The time is a signed 32-bit little-endian integer, with no result flag in
                    // front of it.
                    case Constants.CMD_GET_TIME:
                        {
                            if (buffer.Length >= 4) {
                                int time = BinaryPrimitives.ReadInt32LittleEndian(buffer);
                                buffer = buffer.Slice(4);

                                ResultHandlerGetTimeDelegate? tmpResultHandlerGetTime = ResultHandlerGetTime;
                                if (tmpResultHandlerGetTime != null)
                                    tmpResultHandlerGetTime(this, time);
                            }
                        }
                        break;
                    // A result-only reply to setting the time.
                    case Constants.CMD_SET_TIME:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag)buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerSetTimeDelegate? tmpResultHandlerSetTime = ResultHandlerSetTime;
                                if (tmpResultHandlerSetTime != null)
                                    tmpResultHandlerSetTime(this, result);
                            }
                        }
                        break;
                    // The temperature is a signed 16-bit value, so readings below zero come
                    // through as negative numbers. Its unit and scale are not applied here.
                    case Constants.CMD_GET_TEMPERATURE:
                        {
                            if (buffer.Length >= 2) {
                                Int16 temp = BinaryPrimitives.ReadInt16LittleEndian(buffer);
                                buffer = buffer.Slice(2);

                                ResultHandlerGetTemperatureDelegate? tmpResultHandlerGetTemperature = ResultHandlerGetTemperature;
                                if (tmpResultHandlerGetTemperature != null)
                                    tmpResultHandlerGetTemperature(this, temp);
                            }
                        }
                        break;
                    // The fixed part is ten bytes: major, minor and build as 16-bit values at
                    // offsets 0, 2 and 4, and a 32-bit revision at offset 6. An ASCII custom
                    // suffix may follow.
                    case Constants.CMD_GET_SW_VERSION:
                        {
                            // With fewer than ten bytes neither version handler is called.
                            if (buffer.Length >= 10) {
                                // custom stays empty when the frame ends right after the fixed
                                // part.
                                string custom = String.Empty;
                                UInt16 maj = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
                                UInt16 min = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(2));
                                UInt16 bld = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(4));
                                UInt32 rev = BinaryPrimitives.ReadUInt32LittleEndian(buffer.Slice(6));
                                buffer = buffer.Slice(10);
                                // The suffix ends at a zero byte or at the end of the frame, the
                                // same as the other strings in this method.
                                if (buffer.Length > 0) {
                                    int customEndIndex = buffer.IndexOf((byte) 0);
                                    if (customEndIndex == -1) {
                                        customEndIndex = buffer.Length;
                                    }
                                    custom = Encoding.ASCII.GetString(buffer.Slice(0, customEndIndex));
                                    buffer = buffer.Slice(customEndIndex);
                                    if (buffer.Length > 0) {
                                        buffer = buffer.Slice(1);
                                    }
                                }

                                // Two handlers are served from one reply: the plain one gets the
                                // revision, and the Ex one gets the custom string instead of it.
                                // The plain handler is called first.
                                ResultHandlerGetSwVersion?.Invoke(this, maj, min, bld, rev);

                                ResultHandlerGetSwVersionExDelegate? tmpResultHandlerGetSwVersionEx = ResultHandlerGetSwVersionEx;
                                if (tmpResultHandlerGetSwVersionEx != null)
                                    tmpResultHandlerGetSwVersionEx(this, maj, min, bld, custom);
                            }
                        }
                        break;
                    // Three kinds of zero-separated ASCII strings: module type, product type, and
                    // then any number of further strings, which are collected into the list. Every
                    // part is optional, so an empty payload gives two empty strings and an empty
                    // list, and the handler still fires.
                    case Constants.CMD_GET_HW_VERSION:
                        {
                            string moduleTypeNumber = string.Empty;
                            string productTypeNumber = string.Empty;
                            List<string> numberOfAntennaPorts = new List<string>();

                            // Each string section runs to the next zero byte or to the end of the
                            // frame, and then drops the terminator if one is there.
                            if (buffer.Length > 0) {
                                int moduleTypeNumberEndIndex = buffer.IndexOf((byte) 0);
                                if (moduleTypeNumberEndIndex == -1) {
                                    moduleTypeNumberEndIndex = buffer.Length;
                                }
                                moduleTypeNumber = Encoding.ASCII.GetString(buffer.Slice(0, moduleTypeNumberEndIndex));
                                buffer = buffer.Slice(moduleTypeNumberEndIndex);
                                if (buffer.Length > 0) {
                                    buffer = buffer.Slice(1);
                                }
                            }

                            // The product type is read only if bytes remain after the module type.
                            // Otherwise it stays empty.
                            if (buffer.Length > 0) {
                                int productTypeNumberEndIndex = buffer.IndexOf((byte) 0);
                                if (productTypeNumberEndIndex == -1) {
                                    productTypeNumberEndIndex = buffer.Length;
                                }
                                productTypeNumber = Encoding.ASCII.GetString(buffer.Slice(0, productTypeNumberEndIndex));
                                buffer = buffer.Slice(productTypeNumberEndIndex);
                                if (buffer.Length > 0) {
                                    buffer = buffer.Slice(1);
                                }
                            }

                            // The remaining strings are read until the payload runs out. A 00 B 00
                            // C 00 D gives module A, product B and the list [C, D]. Two zero bytes
                            // in a row add an empty string to the list.
                            while (buffer.Length > 0) {
                                int numberOfPortsEndIndex = buffer.IndexOf((byte) 0);
                                if (numberOfPortsEndIndex == -1) {
                                    numberOfPortsEndIndex = buffer.Length;
                                }
                                numberOfAntennaPorts.Add(Encoding.ASCII.GetString(buffer.Slice(0, numberOfPortsEndIndex)));
                                buffer = buffer.Slice(numberOfPortsEndIndex);

                                // The terminator is dropped only when there is one, so a final
                                // string without a terminator ends the loop cleanly.
                                if (buffer.Length > 0) {
                                    buffer = buffer.Slice(1);
                                }
                            }

                            // The list holds strings, not numbers; any numeric parsing is left to
                            // the handler.
                            ResultHandlerGetHwVersionDelegate? tmpResultHandlerGetHwVersion = ResultHandlerGetHwVersion;
                            if (tmpResultHandlerGetHwVersion != null)
                                tmpResultHandlerGetHwVersion(this, moduleTypeNumber, productTypeNumber, numberOfAntennaPorts);
                        }
                        break;
                    // The key is the payload up to the first zero byte, or the whole payload if
                    // there is none. An empty payload gives an empty string, and the handler is
                    // still called.
                    case Constants.CMD_GET_LICENSE_KEY:
                        {
                            string licenseKey = string.Empty;
                            if (buffer.Length > 0) {
                                int licenseKeyEndIndex = buffer.IndexOf((byte) 0);
                                if (licenseKeyEndIndex == -1) {
                                    licenseKeyEndIndex = buffer.Length;
                                }
                                licenseKey = Encoding.ASCII.GetString(buffer.Slice(0, licenseKeyEndIndex));
                                buffer = buffer.Slice(licenseKeyEndIndex);
                                if (buffer.Length > 0) {
                                    buffer = buffer.Slice(1);
                                }
                            }

                            ResultHandlerGetLicenseKeyDelegate? tmpResultHandlerGetLicenseKey = ResultHandlerGetLicenseKey;
                            if (tmpResultHandlerGetLicenseKey != null)
                                tmpResultHandlerGetLicenseKey(this, licenseKey);
                        }
                        break;
                    // A result-only reply to writing the license key.
                    case Constants.CMD_SET_LICENSE_KEY:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag)buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerSetLicenseKeyDelegate? tmpResultHandlerSetLicenseKey = ResultHandlerSetLicenseKey;
                                if (tmpResultHandlerSetLicenseKey != null)
                                    tmpResultHandlerSetLicenseKey(this, result);
                            }
                        }
                        break;
                    // Layout: result, regulatory mode, then three power limits that are present
                    // only as a group.
                    case Constants.CMD_GET_MAX_POWER_LIMITS:
                        {
                            // The result and the regulatory mode are required; the limits are
                            // optional.
                            if (buffer.Length >= 2) {
                                ResultFlag result = (ResultFlag)buffer[0];
                                byte regulatoryMode = buffer[1];
                                buffer = buffer.Slice(2);

                                byte maxERPPower = 0;
                                byte maxTxPower = 0;
                                byte maxEPCWritePower = 0;
                                // All three limit bytes must be present. With only one or two
                                // extra bytes none is read, and all three stay 0.
                                if (buffer.Length > 2) {
                                    maxERPPower = buffer[0];
                                    maxTxPower = buffer[1];
                                    maxEPCWritePower = buffer[2];
                                    buffer = buffer.Slice(3);
                                }

                                ResultHandlerGetMaxPowerLimitsDelegate? tmpResultHandlerGetMaxPowerLimits = ResultHandlerGetMaxPowerLimits;
                                if (tmpResultHandlerGetMaxPowerLimits != null)
                                    tmpResultHandlerGetMaxPowerLimits(this, result, regulatoryMode, maxERPPower, maxTxPower, maxEPCWritePower);
                            }
                        }
                        break;
                    // A result-only reply to setting the configuration password.
                    case Constants.CMD_SET_CONFIG_PASSWORD:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag)buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerSetConfigPasswordDelegate? tmpResultHandlerSetConfigPassword = ResultHandlerSetConfigPassword;
                                if (tmpResultHandlerSetConfigPassword != null)
                                    tmpResultHandlerSetConfigPassword(this, result);
                            }
                        }
                        break;
                    // A result-only reply to entering the configuration password. As with the
                    // other result-only replies, the handler is called only if that one byte is
                    // present.
                    case Constants.CMD_ENTER_CONFIG_PASSWORD:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag)buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerEnterConfigPasswordDelegate? tmpResultHandlerEnterConfigPassword = ResultHandlerEnterConfigPassword;
                                if (tmpResultHandlerEnterConfigPassword != null)
                                    tmpResultHandlerEnterConfigPassword(this, result);
                            }
                        }
                        break;
                    // A result-only reply to loading factory defaults.
                    case Constants.CMD_LOAD_FACTORY_DEFAULTS:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag)buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerLoadFactoryDefaultsDelegate? tmpResultHandlerLoadFactoryDefaults = ResultHandlerLoadFactoryDefaults;
                                if (tmpResultHandlerLoadFactoryDefaults != null)
                                    tmpResultHandlerLoadFactoryDefaults(this, result);
                            }
                        }
                        break;
                    // The first of three firmware-update replies (prepare, transmit, flash). Each
                    // is decoded the same way as a single result byte, and each has its own
                    // handler.
                    case Constants.CMD_FIRMWARE_UPDATE_PREPARE:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag)buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerFirmwareUpdatePrepareDelegate? tmpResultHandlerFirmwareUpdatePrepare = ResultHandlerFirmwareUpdatePrepare;
                                if (tmpResultHandlerFirmwareUpdatePrepare != null)
                                    tmpResultHandlerFirmwareUpdatePrepare(this, result);
                            }
                        }
                        break;
                    // The result byte for one transmitted block of firmware data. The handler does
                    // not get the block index or the size.
                    case Constants.CMD_FIRMWARE_UPDATE_TRANSMIT:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag)buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerFirmwareUpdateTransmitDataDelegate? tmpResultHandlerFirmwareUpdateTransmitData = ResultHandlerFirmwareUpdateTransmitData;
                                if (tmpResultHandlerFirmwareUpdateTransmitData != null)
                                    tmpResultHandlerFirmwareUpdateTransmitData(this, result);
                            }
                        }
                        break;
                    // The result byte for the flash step of the firmware update.
                    case Constants.CMD_FIRMWARE_UPDATE_FLASH:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag)buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerFirmwareUpdateFlashDelegate? tmpResultHandlerFirmwareUpdateFlash = ResultHandlerFirmwareUpdateFlash;
                                if (tmpResultHandlerFirmwareUpdateFlash != null)
                                    tmpResultHandlerFirmwareUpdateFlash(this, result);
                            }
                        }
                        break;
                    // A result-only reply to the reboot request.
                    case Constants.CMD_REBOOT_SYSTEM:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerRebootSystemDelegate? tmpResultHandlerRebootSystem = ResultHandlerRebootSystem;
                                if (tmpResultHandlerRebootSystem != null)
                                    tmpResultHandlerRebootSystem(this, result);
                            }
                        }
                        break;
                    // A result-only reply to activating the buzzer.
                    case Constants.CMD_ACTIVATE_BUZZER:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag)buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerActivateBuzzerDelegate? tmpResultHandlerActivateBuzzer = ResultHandlerActivateBuzzer;
                                if (tmpResultHandlerActivateBuzzer != null)
                                    tmpResultHandlerActivateBuzzer(this, result);
                            }
                        }
                        break;
                    // A result flag followed by two optional zero-terminated ASCII strings, the
                    // reader serial and then the radio module serial. If the first string has no
                    // terminator it takes the rest of the frame, and the second stays empty.
                    case Constants.CMD_GET_DEVICE_SERIAL_NUMBER:
                        {
                            // Only the result byte is required; both serial numbers default to
                            // empty strings.
                            if (buffer.Length > 0) {
                                string readerSerialNumber = string.Empty;
                                string radioModuleSerialNumber = string.Empty;

                                ResultFlag result = (ResultFlag)buffer[0];
                                buffer = buffer.Slice(1);
                                // The reader serial is read only if bytes follow the result.
                                if (buffer.Length > 0) {
                                    int readerSerialNumberEndIndex = buffer.IndexOf((byte) 0);
                                    if (readerSerialNumberEndIndex == -1) {
                                        readerSerialNumberEndIndex = buffer.Length;
                                    }
                                    readerSerialNumber = Encoding.ASCII.GetString(buffer.Slice(0, readerSerialNumberEndIndex));
                                    buffer = buffer.Slice(readerSerialNumberEndIndex);
                                    if (buffer.Length > 0) {
                                        buffer = buffer.Slice(1);
                                    }
                                }
                                // The radio module serial is read from whatever is left after the
                                // reader serial and its terminator.
                                if (buffer.Length > 0) {
                                    int radioModuleSerialNumberEndIndex = buffer.IndexOf((byte) 0);
                                    if (radioModuleSerialNumberEndIndex == -1) {
                                        radioModuleSerialNumberEndIndex = buffer.Length;
                                    }
                                    radioModuleSerialNumber = Encoding.ASCII.GetString(buffer.Slice(0, radioModuleSerialNumberEndIndex));
                                    buffer = buffer.Slice(radioModuleSerialNumberEndIndex);
                                    if (buffer.Length > 0) {
                                        buffer = buffer.Slice(1);
                                    }
                                }

                                ResultHandlerGetDeviceSerialNumberDelegate? tmpResultHandlerGetDeviceSerialNumber = ResultHandlerGetDeviceSerialNumber;
                                if (tmpResultHandlerGetDeviceSerialNumber != null)
                                    tmpResultHandlerGetDeviceSerialNumber(this, result, readerSerialNumber, radioModuleSerialNumber);
                            }
                        }
                        break;
                    // A result flag followed by an optional zero-terminated type string. The
                    // handler gets an empty string if nothing follows the result.
                    case Constants.CMD_GET_DEVICE_TYPE_NUMBER:
                        {
                            if (buffer.Length > 0) {
                                string deviceTypeNumber = string.Empty;

                                ResultFlag result = (ResultFlag)buffer[0];
                                buffer = buffer.Slice(1);
                                if (buffer.Length > 0) {
                                    int typeNumberEndIndex = buffer.IndexOf((byte) 0);
                                    if (typeNumberEndIndex == -1) {
                                        typeNumberEndIndex = buffer.Length;
                                    }
                                    deviceTypeNumber = Encoding.ASCII.GetString(buffer.Slice(0, typeNumberEndIndex));
                                    buffer = buffer.Slice(typeNumberEndIndex);
                                    if (buffer.Length > 0) {
                                        buffer = buffer.Slice(1);
                                    }
                                }

                                ResultHandlerGetDeviceTypeNumberDelegate? tmpResultHandlerGetDeviceTypeNumber = ResultHandlerGetDeviceTypeNumber;
                                if (tmpResultHandlerGetDeviceTypeNumber != null)
                                    tmpResultHandlerGetDeviceTypeNumber(this, result, deviceTypeNumber);
                            }
                        }
                        break;
                    // Both the result and the mode byte must be present. Unlike the serial-number
                    // replies, there is no default for a missing mode, and a one-byte reply skips
                    // the handler.
                    case Constants.CMD_GET_LED_MODE:
                        {
                            if (buffer.Length >= 2) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                LEDMode mode = (LEDMode) buffer[1];
                                buffer = buffer.Slice(2);

                                ResultHandlerGetLEDModeDelegate? tmpResultHandlerGetLEDMode = ResultHandlerGetLEDMode;
                                if (tmpResultHandlerGetLEDMode != null)
                                    tmpResultHandlerGetLEDMode(this, result, mode);
                            }
                        }
                        break;
                    // A result-only reply to setting the LED mode.
                    case Constants.CMD_SET_LED_MODE:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerSetLEDModeDelegate? tmpResultHandlerSetLEDMode = ResultHandlerSetLEDMode;
                                if (tmpResultHandlerSetLEDMode != null)
                                    tmpResultHandlerSetLEDMode(this, result);
                            }
                        }
                        break;
                    // Uptime in milliseconds as an unsigned 32-bit value, with no result flag. The
                    // counter wraps after 2^32 ms.
                    case Constants.CMD_GET_UPTIME_MS:
                        {
                            if (buffer.Length >= 4) {
                                UInt32 uptime = BinaryPrimitives.ReadUInt32LittleEndian(buffer);
                                buffer = buffer.Slice(4);

                                ResultHandlerGetUptimeInMillisecondsDelegate? tmpResultHandlerGetUptimeInMilliseconds = ResultHandlerGetUptimeInMilliseconds;
                                if (tmpResultHandlerGetUptimeInMilliseconds != null)
                                    tmpResultHandlerGetUptimeInMilliseconds(this, uptime);
                            }
                        }
                        break;
                    // The same four-byte layout as the millisecond reply. Only the handler
                    // differs, so the unit is fixed by the command code, not by the payload.
                    case Constants.CMD_GET_UPTIME_S:
                        {
                            if (buffer.Length >= 4) {
                                UInt32 uptime = BinaryPrimitives.ReadUInt32LittleEndian(buffer);
                                buffer = buffer.Slice(4);

                                ResultHandlerGetUptimeInSecondsDelegate? tmpResultHandlerGetUptimeInSeconds = ResultHandlerGetUptimeInSeconds;
                                if (tmpResultHandlerGetUptimeInSeconds != null)
                                    tmpResultHandlerGetUptimeInSeconds(this, uptime);
                            }
                        }
                        break;
                    // Three one-byte enum fields in a fixed order. With fewer than three bytes the
                    // handler is skipped entirely rather than given defaults.
                    case Constants.CMD_GET_SEL_SESSION_TARGET_VALUE:
                        {
                            if (buffer.Length >= 3) {
                                Sel sel = (Sel) buffer[0];
                                Session session = (Session) buffer[1];
                                Target target = (Target) buffer[2];
                                buffer = buffer.Slice(3);

                                ResultHandlerGetSelSessionAndTargetDelegate? tmpResultHandlerGetSelSessionAndTarget = ResultHandlerGetSelSessionAndTarget;
                                if (tmpResultHandlerGetSelSessionAndTarget != null)
                                    tmpResultHandlerGetSelSessionAndTarget(this, sel, session, target);
                            }
                        }
                        break;
                    // A result-only reply to setting the select, session and target values.
                    case Constants.CMD_SET_SEL_SESSION_TARGET_VALUE:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag)buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerSetSelSessionAndTargetDelegate? tmpResultHandlerSetSelSessionAndTarget = ResultHandlerSetSelSessionAndTarget;
                                if (tmpResultHandlerSetSelSessionAndTarget != null)
                                    tmpResultHandlerSetSelSessionAndTarget(this, result);
                            }
                        }
                        break;
                    // The starting Q value is the only payload byte, with no result flag.
                    case Constants.CMD_GET_INITIAL_Q:
                        {
                            if (buffer.Length >= 1) {
                                byte qStart = buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerGetInitialQDelegate? tmpResultHandlerGetInitialQ = ResultHandlerGetInitialQ;
                                if (tmpResultHandlerGetInitialQ != null)
                                    tmpResultHandlerGetInitialQ(this, qStart);
                            }
                        }
                        break;
                    // A result-only reply to setting the initial Q.
                    case Constants.CMD_SET_INITIAL_Q:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerSetInitialQDelegate? tmpResultHandlerSetInitialQ = ResultHandlerSetInitialQ;
                                if (tmpResultHandlerSetInitialQ != null)
                                    tmpResultHandlerSetInitialQ(this, result);
                            }
                        }
                        break;
                    // The maximum number of air communication errors, as a single raw byte.
                    case Constants.CMD_GET_MAX_AIR_COMM_ERRORS:
                        {
                            if (buffer.Length >= 1) {
                                byte airCommErrors = buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerGetMaxAirCommErrorsDelegate? tmpResultHandlerGetMaxAirCommErrors = ResultHandlerGetMaxAirCommErrors;
                                if (tmpResultHandlerGetMaxAirCommErrors != null)
                                    tmpResultHandlerGetMaxAirCommErrors(this, airCommErrors);
                            }
                        }
                        break;
                    // A result-only reply to setting the maximum air communication errors.
                    case Constants.CMD_SET_MAX_AIR_COMM_ERRORS:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerSetMaxAirCommErrorsDelegate? tmpResultHandlerSetMaxAirCommErrors = ResultHandlerSetMaxAirCommErrors;
                                if (tmpResultHandlerSetMaxAirCommErrors != null)
                                    tmpResultHandlerSetMaxAirCommErrors(this, result);
                            }
                        }
                        break;
                    // Three count bytes in the order glimpsed timeout, observed threshold,
                    // observed timeout. All three are required.
                    case Constants.CMD_GET_ASYNC_OBSERVED_LIST_PARAMETERS:
                        {
                            if (buffer.Length >= 3) {
                                byte glimpsedTimeoutCount = buffer[0];
                                byte observedThresholdCount = buffer[1];
                                byte observedTimeoutCount = buffer[2];
                                buffer = buffer.Slice(3);

                                ResultHandlerGetASyncObservedListParametersDelegate? tmpResultHandlerGetASyncObservedListParameters = ResultHandlerGetASyncObservedListParameters;
                                if (tmpResultHandlerGetASyncObservedListParameters != null)
                                    tmpResultHandlerGetASyncObservedListParameters(this, glimpsedTimeoutCount, observedThresholdCount, observedTimeoutCount);
                            }
                        }
                        break;
                    // A result-only reply to setting the observed-list parameters.
                    case Constants.CMD_SET_ASYNC_OBSERVED_LIST_PARAMETERS:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerSetASyncObservedListParametersDelegate? tmpResultHandlerSetASyncObservedListParameters = ResultHandlerSetASyncObservedListParameters;
                                if (tmpResultHandlerSetASyncObservedListParameters != null)
                                    tmpResultHandlerSetASyncObservedListParameters(this, result);
                            }
                        }
                        break;
                    // The result, the filter index and its on/off flag, in that order. All three
                    // bytes are required.
                    case Constants.CMD_GET_SELECT_FILTER_ON_OFF:
                        {
                            if (buffer.Length >= 3) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                byte filter = buffer[1];
                                OnOffFlag selectFilterOnOff = (OnOffFlag) buffer[2];
                                buffer = buffer.Slice(3);

                                ResultHandlerGetSelectFilterOnOffDelegate? tmpResultHandlerGetSelectFilterOnOff = ResultHandlerGetSelectFilterOnOff;
                                if (tmpResultHandlerGetSelectFilterOnOff != null)
                                    tmpResultHandlerGetSelectFilterOnOff(this, result, filter, selectFilterOnOff);
                            }
                        }
                        break;
                    // The set reply echoes the filter index after the result flag.
                    case Constants.CMD_SET_SELECT_FILTER_ON_OFF:
                        {
                            if (buffer.Length >= 2) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                byte filter = buffer[1];
                                buffer = buffer.Slice(2);

                                ResultHandlerSetSelectFilterOnOffDelegate? tmpResultHandlerSetSelectFilterOnOff = ResultHandlerSetSelectFilterOnOff;
                                if (tmpResultHandlerSetSelectFilterOnOff != null)
                                    tmpResultHandlerSetSelectFilterOnOff(this, result, filter);
                            }
                        }
                        break;
                    // The result and the filter index are required. The filter settings follow
                    // only when at least nine more bytes are present; otherwise the defaults are
                    // reported: Off, RFU bank, zeros, and an empty mask.
                    case Constants.CMD_GET_SELECT_FILTER_DATA:
                        {
                            if (buffer.Length >= 2) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                byte filter = buffer[1];
                                OnOffFlag truncateOnOffFlag = OnOffFlag.Off;
                                byte target = 0;
                                byte action = 0;
                                TagMemoryBank memoryBank = TagMemoryBank.RFU;
                                UInt32 bitPointer = 0;
                                byte maskBitLength = 0;
                                List<byte> maskBytes = new List<byte>();
                                buffer = buffer.Slice(2);
                                // Header offsets: 0 truncate flag, 1 target, 2 action, 3 memory
                                // bank, 4 to 7 the bit pointer (little-endian), 8 the mask length
                                // in bits.
                                if (buffer.Length > 8) {
                                    truncateOnOffFlag = (OnOffFlag) buffer[0];
                                    target = buffer[1];
                                    action = buffer[2];
                                    memoryBank = (TagMemoryBank) buffer[3];
                                    bitPointer = BinaryPrimitives.ReadUInt32LittleEndian(buffer.Slice(4));
                                    maskBitLength = buffer[8];
                                    buffer = buffer.Slice(9);
                                    // Every byte after the nine-byte header becomes mask data. The
                                    // byte count is not worked out from maskBitLength, so the
                                    // handler gets exactly what the device sent.
                                    maskBytes.AddRange(buffer);
                                    buffer = buffer.Slice(maskBytes.Count);
                                }

                                ResultHandlerGetSelectFilterDataDelegate? tmpResultHandlerGetSelectFilterData = ResultHandlerGetSelectFilterData;
                                if (tmpResultHandlerGetSelectFilterData != null)
                                    tmpResultHandlerGetSelectFilterData(this, result, filter, truncateOnOffFlag, target, action, memoryBank, bitPointer, maskBitLength, maskBytes);
                            }
                        }
                        break;
                    // The filter byte after the result is optional and defaults to 0, unlike the
                    // on/off set reply, where it is required.
                    case Constants.CMD_SET_SELECT_FILTER_DATA:
                        {
                            if (buffer.Length >= 1) {
                                byte filter = 0;
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);
                                if (buffer.Length > 0) {
                                    filter = buffer[0];
                                    buffer = buffer.Slice(1);
                                }

                                ResultHandlerSetSelectFilterDataDelegate? tmpResultHandlerSetSelectFilterData = ResultHandlerSetSelectFilterData;
                                if (tmpResultHandlerSetSelectFilterData != null)
                                    tmpResultHandlerSetSelectFilterData(this, result, filter);
                            }
                        }
                        break;
                    // After the result comes an eleven-byte block: an I/O card byte, then five
                    // 16-bit little-endian bitmaps at offsets 1, 3, 5, 7 and 9. With fewer than
                    // eleven bytes, every value is reported as 0.
                    case Constants.CMD_GPIO_GET_IO_DATA:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                byte ioCard = 0;
                                UInt16 physicalInputs = 0, logicalInputs = 0, debouncedInputs = 0, logicalOutputs = 0, physicalOutputs = 0;
                                // The block is read as a whole or not at all, so the handler never
                                // gets a mix of read values and defaults.
                                if (buffer.Length > 10) {
                                    ioCard = buffer[0];
                                    physicalInputs = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(1));
                                    logicalInputs = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(3));
                                    debouncedInputs = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(5));
                                    logicalOutputs = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(7));
                                    physicalOutputs = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(9));
                                    buffer = buffer.Slice(11);
                                }

                                ResultHandlerGPIOGetIODataDelegate? tmpResultHandlerGPIOGetIOData = ResultHandlerGPIOGetIOData;
                                if (tmpResultHandlerGPIOGetIOData != null)
                                    tmpResultHandlerGPIOGetIOData(this, result, ioCard, physicalInputs, logicalInputs, debouncedInputs, logicalOutputs, physicalOutputs);
                            }
                        }
                        break;
                    // The result, the I/O card and the output number are all required, three bytes
                    // in all.
                    case Constants.CMD_GPIO_SET_OUTPUT:
                        {
                            if (buffer.Length >= 3) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                byte ioCard = buffer[1];
                                byte output = buffer[2];
                                buffer = buffer.Slice(3);

                                ResultHandlerGPIOSetOutputDelegate? tmpResultHandlerGPIOSetOutput = ResultHandlerGPIOSetOutput;
                                if (tmpResultHandlerGPIOSetOutput != null)
                                    tmpResultHandlerGPIOSetOutput(this, result, ioCard, output);
                            }
                        }
                        break;
                    // The action number is optional and is reported as 0 if the reply stops after
                    // the result.
                    case Constants.CMD_GPIO_ADD_ACTION_TO_ACTIONLIST:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                byte actionNumber = 0;
                                if (buffer.Length > 0) {
                                    actionNumber = buffer[0];
                                    buffer = buffer.Slice(1);
                                }

                                ResultHandlerGPIOAddActionToActionlistDelegate? tmpResultHandlerGPIOAddActionToActionlist = ResultHandlerGPIOAddActionToActionlist;
                                if (tmpResultHandlerGPIOAddActionToActionlist != null)
                                    tmpResultHandlerGPIOAddActionToActionlist(this, result, actionNumber);
                            }
                        }
                        break;
                    // Here the action number is required, so a one-byte reply skips the handler.
                    case Constants.CMD_GPIO_CLEAR_ACTIONLIST:
                        {
                            if (buffer.Length >= 2) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                byte actionNumber = buffer[1];
                                buffer = buffer.Slice(2);

                                ResultHandlerGPIOClearActionlistDelegate? tmpResultHandlerGPIOClearActionlist = ResultHandlerGPIOClearActionlist;
                                if (tmpResultHandlerGPIOClearActionlist != null)
                                    tmpResultHandlerGPIOClearActionlist(this, result, actionNumber);
                            }
                        }
                        break;
                    // The result, card, input and edge bytes are all required; the edge is passed
                    // on as a raw byte.
                    case Constants.CMD_GPIO_ASSIGN_INPUT_TO_ACTIONLIST:
                        {
                            if (buffer.Length >= 4) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                byte ioCard = buffer[1];
                                byte input = buffer[2];
                                byte edge = buffer[3];
                                buffer = buffer.Slice(4);

                                ResultHandlerGPIOAssignInputToActionlistDelegate? tmpResultHandlerGPIOAssignInputToActionlist = ResultHandlerGPIOAssignInputToActionlist;
                                if (tmpResultHandlerGPIOAssignInputToActionlist != null)
                                    tmpResultHandlerGPIOAssignInputToActionlist(this, result, ioCard, input, edge);
                            }
                        }
                        break;
                    // After the result and the action number, the payload holds length-prefixed
                    // action blobs: a four-byte little-endian length followed by that many bytes.
                    case Constants.CMD_GPIO_GET_ACTIONLIST:
                        {
                            if (buffer.Length >= 2) {
                                // Each blob becomes its own inner list, so the outer list has one
                                // entry per action in the order received.
                                List<List<byte>> actionstorage = new List<List<byte>>();

                                ResultFlag result = (ResultFlag) buffer[0];
                                byte actionNumber = buffer[1];
                                buffer = buffer.Slice(2);

                                // A length prefix needs at least four bytes. One to three trailing
                                // bytes end the loop without being read.
                                while (buffer.Length > 3) {
                                    UInt32 actionLength = BinaryPrimitives.ReadUInt32LittleEndian(buffer);
                                    buffer = buffer.Slice(4);
                                    // The uint length is compared with the int span length after
                                    // both are widened. A length larger than what remains, such as
                                    // 5 with 3 bytes left, takes the else branch before the int
                                    // cast below.
                                    if (buffer.Length >= actionLength) {
                                        List<byte> source = new List<byte>();
                                        // Each blob is copied into a new list because the span
                                        // cannot be kept beyond this call.
                                        source.AddRange(buffer.Slice(0, (int) actionLength));
                                        // A zero length adds an empty blob and moves past only the
                                        // prefix.
                                        buffer = buffer.Slice((int) actionLength);
                                        actionstorage.Add(source);
                                    }
                                    else {
                                        // Emptying the buffer ends the loop. Blobs collected
                                        // before the short one are kept and reported.
                                        buffer = buffer.Slice(buffer.Length);
                                    }
                                }

                                ResultHandlerGPIOGetActionlistDelegate? tmpResultHandlerGPIOGetActionlist = ResultHandlerGPIOGetActionlist;
                                if (tmpResultHandlerGPIOGetActionlist != null)
                                    tmpResultHandlerGPIOGetActionlist(this, result, actionNumber, actionstorage);
                            }
                        }
                        break;
                    // The set reply echoes the action number after the result flag.
                    case Constants.CMD_GPIO_SET_ACTIONLIST:
                        {
                            if (buffer.Length >= 2) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                byte actionNumber = buffer[1];
                                buffer = buffer.Slice(2);

                                ResultHandlerGPIOSetActionlistDelegate? tmpResultHandlerGPIOSetActionlist = ResultHandlerGPIOSetActionlist;
                                if (tmpResultHandlerGPIOSetActionlist != null)
                                    tmpResultHandlerGPIOSetActionlist(this, result, actionNumber);
                            }
                        }
                        break;
                    // The LED number comes from the third byte. The second byte is passed over
                    // without being stored, and all three bytes must be present.
                    case Constants.CMD_SET_LED:
                        {
                            if (buffer.Length >= 3) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                byte ledNumber = buffer[2];
                                buffer = buffer.Slice(3);

                                ResultHandlerSetLEDDelegate? tmpResultHandlerSetLED = ResultHandlerSetLED;
                                if (tmpResultHandlerSetLED != null)
                                    tmpResultHandlerSetLED(this, result, ledNumber);
                            }
                        }
                        break;
                    // The result and the bus address of the initialised port, both required.
                    case Constants.CMD_KRAI_INITIALIZE_PORT:
                        {
                            if (buffer.Length >= 2) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                byte busAddress = buffer[1];
                                buffer = buffer.Slice(2);

                                ResultHandlerKRAIInitializePortDelegate? tmpResultHandlerKRAIInitializePort = ResultHandlerKRAIInitializePort;
                                if (tmpResultHandlerKRAIInitializePort != null)
                                    tmpResultHandlerKRAIInitializePort(this, result, busAddress);
                            }
                        }
                        break;
                    // After the result and the bus address, an antenna ID (16-bit) and a port
                    // count follow as an optional three-byte group. Either both are read or both
                    // stay 0.
                    case Constants.CMD_KRAI_GET_PORT_INFO:
                        {
                            if (buffer.Length >= 2) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                byte busAddress = buffer[1];
                                buffer = buffer.Slice(2);

                                UInt16 antennaID = 0;
                                byte portCount = 0;
                                if (buffer.Length > 2) {
                                    antennaID = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
                                    portCount = buffer[2];
                                    buffer = buffer.Slice(3);
                                }

                                ResultHandlerKRAIGetPortInfoDelegate? tmpResultHandlerKRAIGetPortInfo = ResultHandlerKRAIGetPortInfo;
                                if (tmpResultHandlerKRAIGetPortInfo != null)
                                    tmpResultHandlerKRAIGetPortInfo(this, result, busAddress, antennaID, portCount);
                            }
                        }
                        break;
                    // The result, bus address and LED number, all required.
                    case Constants.CMD_KRAI_SET_LED:
                        {
                            if (buffer.Length >= 3) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                byte busAddress = buffer[1];
                                byte ledNumber = buffer[2];
                                buffer = buffer.Slice(3);

                                ResultHandlerKRAISetLEDDelegate? tmpResultHandlerKRAISetLED = ResultHandlerKRAISetLED;
                                if (tmpResultHandlerKRAISetLED != null)
                                    tmpResultHandlerKRAISetLED(this, result, busAddress, ledNumber);
                            }
                        }
                        break;
                    // The same ten-byte version layout as the device's own version reply, but
                    // behind a result flag and with no custom suffix. All fields default to 0 when
                    // fewer than ten bytes follow.
                    case Constants.CMD_KRAI_GET_SW_VERSION:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                UInt16 maj = 0, min = 0, bld = 0;
                                UInt32 rev = 0;
                                if (buffer.Length > 9) {
                                    maj = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
                                    min = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(2));
                                    bld = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(4));
                                    rev = BinaryPrimitives.ReadUInt32LittleEndian(buffer.Slice(6));
                                    buffer = buffer.Slice(10);
                                }

                                ResultHandlerKRAIGetSwVersionDelegate? tmpResultHandlerKRAIGetSwVersion = ResultHandlerKRAIGetSwVersion;
                                if (tmpResultHandlerKRAIGetSwVersion != null)
                                    tmpResultHandlerKRAIGetSwVersion(this, result, maj, min, bld, rev);
                            }
                        }
                        break;
                    // After the result flag, the payload holds variable-length records, one per
                    // query. Their length depends on a device count inside each record.
                    case Constants.CMD_KRAI_GET_QUERY_XY:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);
                                List<QueryXY> querylist = new List<QueryXY>();

                                while (buffer.Length > 13) { // 11 bytes header + minimal count info + minimal CRC16
                                    // Record offsets: 0 reader address, 1 bus address, 2 to 3
                                    // query command, 4 status, 5 port, 6 transmit power, 7 to 10
                                    // frequency, 11 device count, then the device bitmap, a CRC
                                    // status byte and a final CRC byte.
                                    byte readerAddress = buffer[0];
                                    byte busAddress = buffer[1];
                                    UInt16 queryCommand = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(2));
                                    // Any non-zero status byte counts as true.
                                    bool commandStatus = buffer[4] > 0;
                                    byte portNumber = buffer[5];
                                    byte transmitPower = buffer[6];
                                    UInt32 frequency = BinaryPrimitives.ReadUInt32LittleEndian(buffer.Slice(7));
                                    byte deviceCount = buffer[11];
                                    // One bit per device, rounded up to whole bytes: 10 devices
                                    // give (10+7)/8 = 2 bytes, 8 give 1, and 0 give 0.
                                    int deviceLength = (deviceCount + 7) / 8;
                                    // A full record is 14 + deviceLength bytes, and this check
                                    // asks for exactly that; deviceLength 2 needs 16 bytes. If the
                                    // record is incomplete the loop stops, and records parsed so
                                    // far are still reported.
                                    if (buffer.Length > 13 + deviceLength) {
                                        List<byte> deviceStatus = new List<byte>();
                                        // The slice starts at offset 12 and, because the end
                                        // expression cancels to deviceLength, takes exactly the
                                        // bitmap bytes.
                                        deviceStatus.AddRange(buffer.Slice(12, 12 + deviceLength - 12));
                                        // The CRC status sits right after the bitmap, so its
                                        // offset moves with the device count.
                                        bool crcStatus = buffer[12 + deviceLength] > 0;
                                        // The value after the CRC status is taken as a single byte
                                        // and passed on as the record's crc16 field.
                                        byte crc16 = buffer[13+ deviceLength];
                                        querylist.Add(new QueryXY(readerAddress, busAddress, queryCommand, commandStatus, portNumber, transmitPower, frequency, deviceCount, deviceStatus, crcStatus, crc16));
                                        // Moving ahead by 14 + deviceLength positions the cursor
                                        // at the next record.
                                        buffer = buffer.Slice(14 + deviceLength);
                                    }
                                    else
                                        break;
                                }

                                ResultHandlerGetQueryXYDelegate? tmpResultHandlerGetQueryXY = ResultHandlerGetQueryXY;
                                if (tmpResultHandlerGetQueryXY != null)
                                    tmpResultHandlerGetQueryXY(this, result, querylist);
                            }
                        }
                        break;
                    // A result-only reply to setting the query parameters.
                    case Constants.CMD_KRAI_SET_QUERY_XY:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerSetQueryXYDelegate? tmpResultHandlerSetQueryXY = ResultHandlerSetQueryXY;
                                if (tmpResultHandlerSetQueryXY != null)
                                    tmpResultHandlerSetQueryXY(this, result);
                            }
                        }
                        break;
                    // Every byte after the result flag is one standard code, in the order sent. An
                    // empty tail gives an empty list, and the handler is still called.
                    case Constants.CMD_KRAI_GET_COMMUNICATION_STANDARD_LIST:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                List<CommunicationStandard> standards = new List<CommunicationStandard>();
                                while (buffer.Length > 0) {
                                    standards.Add((CommunicationStandard)buffer[0]);
                                    buffer = buffer.Slice(1);
                                }

                                ResultHandlerGetCommunicationStandardListDelegate? tmpResultHandlerGetCommunicationStandardList = ResultHandlerGetCommunicationStandardList;
                                if (tmpResultHandlerGetCommunicationStandardList != null)
                                    tmpResultHandlerGetCommunicationStandardList(this, result, standards);
                            }
                        }
                        break;
                    // A single port-mask byte, with no result flag; each bit's meaning is left to
                    // the handler.
                    case Constants.CMD_GET_ANTENNA_LIST:
                        {
                            if (buffer.Length >= 1) {
                                byte portMask = buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerGetAntennaListDelegate? tmpResultHandlerGetAntennaList = ResultHandlerGetAntennaList;
                                if (tmpResultHandlerGetAntennaList != null)
                                    tmpResultHandlerGetAntennaList(this, portMask);
                            }
                        }
                        break;
                    // A result-only reply to selecting an antenna.
                    case Constants.CMD_SET_ANTENNA:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerSetAntennaDelegate? tmpResultHandlerSetAntenna = ResultHandlerSetAntenna;
                                if (tmpResultHandlerSetAntenna != null)
                                    tmpResultHandlerSetAntenna(this, result);
                            }
                        }
                        break;
                    // A result-only reply to setting the frequency.
                    case Constants.CMD_SET_FREQUENCY:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerSetFrequencyDelegate? tmpResultHandlerSetFrequency = ResultHandlerSetFrequency;
                                if (tmpResultHandlerSetFrequency != null)
                                    tmpResultHandlerSetFrequency(this, result);
                            }
                        }
                        break;
                    // The noise fields are read only when the result is NoError and at least three
                    // bytes follow: a one-byte value and a signed 16-bit level at offset 1.
                    // Otherwise both are reported as 0.
                    case Constants.CMD_GET_NOISE_VALUE:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                byte noiseValue = 0;
                                Int16 noiseLevel = 0;
                                if (result == ResultFlag.NoError && buffer.Length > 2) {
                                    noiseValue = buffer[0];
                                    noiseLevel = BinaryPrimitives.ReadInt16LittleEndian(buffer.Slice(1));
                                    buffer = buffer.Slice(3);
                                }

                                ResultHandlerGetNoiseValueDelegate? tmpResultHandlerGetNoiseValue = ResultHandlerGetNoiseValue;
                                if (tmpResultHandlerGetNoiseValue != null)
                                    tmpResultHandlerGetNoiseValue(this, result, noiseValue, noiseLevel);
                            }
                        }
                        break;
                    // A result-only reply to switching the carrier on or off.
                    case Constants.CMD_CARRIER_ON_OFF:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerCarrierOnOffDelegate? tmpResultHandlerCarrierOnOff = ResultHandlerCarrierOnOff;
                                if (tmpResultHandlerCarrierOnOff != null)
                                    tmpResultHandlerCarrierOnOff(this, result);
                            }
                        }
                        break;
                    // The measurement is the whole payload read as a little-endian
                    // single-precision float. No result flag comes before it.
                    case Constants.CMD_KRAI_MEASURE_TX_POWER:
                        {
                            if (buffer.Length >= 4) {
                                float power = BinaryPrimitives.ReadSingleLittleEndian(buffer);
                                buffer = buffer.Slice(4);

                                ResultHandlerMeasureTxPowerDelegate? tmpResultHandlerMeasureTxPower = ResultHandlerMeasureTxPower;
                                if (tmpResultHandlerMeasureTxPower != null)
                                    tmpResultHandlerMeasureTxPower(this, power);
                            }
                        }
                        break;
                    // The same four-byte float layout as the transmit-power measurement.
                    case Constants.CMD_KRAI_MEASURE_RX_POWER:
                        {
                            if (buffer.Length >= 4) {
                                float power = BinaryPrimitives.ReadSingleLittleEndian(buffer);
                                buffer = buffer.Slice(4);

                                ResultHandlerMeasureRxPowerDelegate? tmpResultHandlerMeasureRxPower = ResultHandlerMeasureRxPower;
                                if (tmpResultHandlerMeasureRxPower != null)
                                    tmpResultHandlerMeasureRxPower(this, power);
                            }
                        }
                        break;
                    // The VSWR is again a four-byte little-endian float. Fewer bytes skip the
                    // handler.
                    case Constants.CMD_KRAI_MEASURE_VSWR:
                        {
                            if (buffer.Length >= 4) {
                                float vswr = BinaryPrimitives.ReadSingleLittleEndian(buffer);
                                buffer = buffer.Slice(4);

                                ResultHandlerMeasureVSWRDelegate? tmpResultHandlerMeasureVSWR = ResultHandlerMeasureVSWR;
                                if (tmpResultHandlerMeasureVSWR != null)
                                    tmpResultHandlerMeasureVSWR(this, vswr);
                            }
                        }
                        break;
                    // Two commands share this decoder and differ only in which handler gets the
                    // result, chosen after the tag is decoded.
                    case Constants.CMD_OPEN_NON_INVENTORIED_TAG:
                    case Constants.CMD_OPEN_SPECIFIC_TAG:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                ExtendedResultFlagMask extResultFlags = ExtendedResultFlagMask.None;
                                List<EPCListEntry> epclist = new List<EPCListEntry>();
                                // Tag data is expected only for NoError or NoHandle. Any other
                                // result is reported with no flags and an empty list.
                                if (result == ResultFlag.NoError || result == ResultFlag.NoHandle) {
                                    if (buffer.Length > 0) {
                                        // The extended flags byte is read first and passed to
                                        // ExtractTagFromData, which decodes the tag record after
                                        // it.
                                        extResultFlags = (ExtendedResultFlagMask) buffer[0];
                                        buffer = buffer.Slice(1);
                                        if (buffer.Length > 0) {
                                            EPCListEntry tagEntry;
                                            // ExtractTagFromData moves buffer forward through the
                                            // ref parameter and reports success. At most one tag
                                            // is taken here, unlike the looping decoders further
                                            // down.
                                            if (ExtractTagFromData(command, ComingGoingFlag.Coming, extResultFlags, ref buffer, out tagEntry)) {
                                                epclist.Add(tagEntry);
                                            }
                                            else {
                                                // On a decode failure the list is replaced by an
                                                // empty one and the result is changed to
                                                // Nonspecific, so the handler does not see a success
                                                // code without a tag.
                                                epclist = new List<EPCListEntry>();
                                                result = ResultFlag.Nonspecific;
                                            }
                                        }
                                    }
                                }

                                // The code is compared again because the two case labels share one
                                // body.
                                if (command == Constants.CMD_OPEN_NON_INVENTORIED_TAG) {
                                    ResultHandlerOpenNonInventoriedTagDelegate? tmpResultHandlerOpenNonInventoriedTag = ResultHandlerOpenNonInventoriedTag;
                                    if (tmpResultHandlerOpenNonInventoriedTag != null)
                                        tmpResultHandlerOpenNonInventoriedTag(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_OPEN_SPECIFIC_TAG) {
                                    ResultHandlerOpenSpecificTagDelegate? tmpResultHandlerOpenSpecificTag = ResultHandlerOpenSpecificTag;
                                    if (tmpResultHandlerOpenSpecificTag != null)
                                        tmpResultHandlerOpenSpecificTag(this, result, extResultFlags, epclist);
                                }
                            }
                        }
                        break;
                    // A result-only reply to starting an inventory. The tags found are not part of
                    // this frame.
                    case Constants.CMD_STARTINVENTORY:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerStartInventoryDelegate? tmpResultHandlerStartInventory = ResultHandlerStartInventory;
                                if (tmpResultHandlerStartInventory != null)
                                    tmpResultHandlerStartInventory(this, result);
                            }
                        }
                        break;
                    // The same tag decoding as the open commands above, except that the extended
                    // flags and the tag are parsed for any result value, not only NoError or
                    // NoHandle.
                    case Constants.CMD_OPEN_NON_INVENTORIED_TAG_SJ5511_AUTHENTICATE_OBU:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                ExtendedResultFlagMask extResultFlags = ExtendedResultFlagMask.None;
                                List<EPCListEntry> epclist = new List<EPCListEntry>();
                                if (buffer.Length > 0) {
                                    extResultFlags = (ExtendedResultFlagMask) buffer[0];
                                    buffer = buffer.Slice(1);
                                    if (buffer.Length > 0) {
                                        EPCListEntry tagEntry;
                                        if (ExtractTagFromData(command, ComingGoingFlag.Coming, extResultFlags, ref buffer, out tagEntry)) {
                                            epclist.Add(tagEntry);
                                        }
                                        else {
                                            epclist = new List<EPCListEntry>();
                                            // As in the open commands, a failed tag decode empties
                                            // the list and turns the result into Nonspecific.
                                            result = ResultFlag.Nonspecific;
                                        }
                                    }
                                }

                                ResultHandlerOpenNonInventoriedTagAndSJ5511AuthenticateOBUDelegate? tmpResultHandlerOpenNonInventoriedTagAndSJ5511AuthenticateOBU = ResultHandlerOpenNonInventoriedTagAndSJ5511AuthenticateOBU;
                                if (tmpResultHandlerOpenNonInventoriedTagAndSJ5511AuthenticateOBU != null)
                                    tmpResultHandlerOpenNonInventoriedTagAndSJ5511AuthenticateOBU(this, result, extResultFlags, epclist);
                            }
                        }
                        break;
                    // A result-only reply to the select command.
                    case Constants.CMD_TXGEN2COMMAND_SELECT:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerTxGen2CommandSelectDelegate? tmpResultHandlerTxGen2CommandSelect = ResultHandlerTxGen2CommandSelect;
                                if (tmpResultHandlerTxGen2CommandSelect != null)
                                    tmpResultHandlerTxGen2CommandSelect(this, result);
                            }
                        }
                        break;
                    // On NoError or CRCError, the reply holds one to three protocol-control words,
                    // an EPC length in words, and the EPC words. Other results report an empty
                    // word list and a null EPC.
                    case Constants.CMD_TXGEN2COMMAND_ACK:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                List<UInt16> pcWords = new List<UInt16>();
                                EPC? tagEPC = null;
                                if (result == ResultFlag.NoError || result == ResultFlag.CRCError) {
                                    // The first word is read only when more than two bytes remain,
                                    // so at least one byte is left after it for the EPC length.
                                    if (buffer.Length > 2) {
                                        pcWords = new List<UInt16> { BinaryPrimitives.ReadUInt16LittleEndian(buffer) };
                                        buffer = buffer.Slice(2);
                                        // Bit 0x0200 of the first word means a second word
                                        // follows, and bit 0x8000 of the second means a third.
                                        // Each extra word also needs two bytes to be present.
                                        if ((pcWords[0] & 0x0200) != 0 && buffer.Length > 1) {
                                            pcWords.Add(BinaryPrimitives.ReadUInt16LittleEndian(buffer));
                                            buffer = buffer.Slice(2);
                                            if ((pcWords[1] & 0x8000) != 0 && buffer.Length > 1) {
                                                pcWords.Add(BinaryPrimitives.ReadUInt16LittleEndian(buffer));
                                                buffer = buffer.Slice(2);
                                            }
                                        }
                                        if (buffer.Length > 0) {
                                            // epcLength counts 16-bit words, not bytes.
                                            byte epcLength = buffer[0];
                                            buffer = buffer.Slice(1);
                                            // The byte requirement is epcLength shifted left by
                                            // one, so 6 words need 12 bytes. With only 10 left the
                                            // EPC stays null, while the PC words are still
                                            // reported.
                                            if (buffer.Length >= epcLength << 1) {
                                                // The words are read one at a time, little-endian,
                                                // and wrapped in an EPC. A length of 0 gives an EPC
                                                // with no words rather than null.
                                                UInt16[] epcWords = new UInt16[epcLength];
                                                for (int i = 0; i < epcLength; i++) {
                                                    epcWords[i] = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
                                                    buffer = buffer.Slice(2);
                                                }
                                                tagEPC = new EPC(epcWords);
                                            }
                                        }
                                    }
                                }

                                ResultHandlerTxGen2CommandACKDelegate? tmpResultHandlerTxGen2CommandACK = ResultHandlerTxGen2CommandACK;
                                if (tmpResultHandlerTxGen2CommandACK != null)
                                    tmpResultHandlerTxGen2CommandACK(this, result, pcWords, tagEPC);
                            }
                        }
                        break;
                    // A result-only reply to the NAK command.
                    case Constants.CMD_TXGEN2COMMAND_NAK:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerTxGen2CommandNAKDelegate? tmpResultHandlerTxGen2CommandNAK = ResultHandlerTxGen2CommandNAK;
                                if (tmpResultHandlerTxGen2CommandNAK != null)
                                    tmpResultHandlerTxGen2CommandNAK(this, result);
                            }
                        }
                        break;
                    // The 16-bit random number after the result is optional and is reported as 0
                    // when it is missing.
                    case Constants.CMD_TXGEN2COMMAND_REQRN:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                UInt16 rn16 = 0;
                                if (buffer.Length > 1) {
                                    rn16 = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
                                    buffer = buffer.Slice(2);
                                }

                                ResultHandlerTxGen2CommandReqRNDelegate? tmpResultHandlerTxGen2CommandReqRN = ResultHandlerTxGen2CommandReqRN;
                                if (tmpResultHandlerTxGen2CommandReqRN != null)
                                    tmpResultHandlerTxGen2CommandReqRN(this, result, rn16);
                            }
                        }
                        break;
                    // The access reply may carry a 16-bit handle after the result; it defaults to
                    // 0.
                    case Constants.CMD_TXGEN2COMMAND_ACCESS:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                UInt16 handle = 0;
                                if (buffer.Length > 1) {
                                    handle = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
                                    buffer = buffer.Slice(2);
                                }

                                ResultHandlerTxGen2CommandAccessDelegate? tmpResultHandlerTxGen2CommandAccess = ResultHandlerTxGen2CommandAccess;
                                if (tmpResultHandlerTxGen2CommandAccess != null)
                                    tmpResultHandlerTxGen2CommandAccess(this, result, handle);
                            }
                        }
                        break;
                    // After the result comes a tag error code. On NoError the data words follow
                    // and the last two bytes are a backscattered value; on other codes only that
                    // backscattered value follows.
                    case Constants.CMD_TXGEN2COMMAND_READ:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                // The default is NonSpecific, so a reply that stops after the
                                // result flag still reports a tag error.
                                TagErrorCode error = TagErrorCode.NonSpecific;
                                UInt16 backscattered = 0;
                                List<UInt16> words = new List<UInt16>();
                                if (buffer.Length > 0) {
                                    error = (TagErrorCode) buffer[0];
                                    buffer = buffer.Slice(1);
                                    if (error == TagErrorCode.NoError) {
                                        // The loop stops while two bytes are still left, so they
                                        // can become the backscattered value. 6 bytes give two
                                        // data words and a backscattered word. 5 bytes give two
                                        // data words, and backscattered stays 0 because only one
                                        // byte remains.
                                        while (buffer.Length > 2) {
                                            words.Add(BinaryPrimitives.ReadUInt16LittleEndian(buffer));
                                            buffer = buffer.Slice(2);
                                        }

                                        if (buffer.Length > 1) {
                                            backscattered = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
                                            buffer = buffer.Slice(2);
                                        }
                                    }
                                    else {
                                        // Without a data section, the backscattered value directly
                                        // follows the error code.
                                        if (buffer.Length > 1) {
                                            backscattered = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
                                            buffer = buffer.Slice(2);
                                        }
                                    }
                                }

                                ResultHandlerTxGen2CommandReadDelegate? tmpResultHandlerTxGen2CommandRead = ResultHandlerTxGen2CommandRead;
                                if (tmpResultHandlerTxGen2CommandRead != null)
                                    tmpResultHandlerTxGen2CommandRead(this, result, error, backscattered, words);
                            }
                        }
                        break;
                    // Five commands share one reply layout: the result, an optional tag error
                    // code, and an optional 16-bit backscattered value.
                    case Constants.CMD_TXGEN2COMMAND_WRITE:
                    case Constants.CMD_TXGEN2COMMAND_KILL:
                    case Constants.CMD_TXGEN2COMMAND_LOCK:
                    case Constants.CMD_TXGEN2COMMAND_BLOCKWRITE:
                    case Constants.CMD_TXGEN2COMMAND_BLOCKERASE:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                TagErrorCode error = TagErrorCode.NonSpecific;
                                UInt16 backscattered = 0;
                                if (buffer.Length > 0) {
                                    error = (TagErrorCode) buffer[0];
                                    buffer = buffer.Slice(1);
                                    if (buffer.Length > 1) {
                                        backscattered = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
                                        buffer = buffer.Slice(2);
                                    }
                                }

                                // The code is compared again to pick among the five handlers; all
                                // of them get the same three values.
                                if (command == Constants.CMD_TXGEN2COMMAND_WRITE) {
                                    ResultHandlerTxGen2CommandWriteDelegate? tmpResultHandlerTxGen2CommandWrite = ResultHandlerTxGen2CommandWrite;
                                    if (tmpResultHandlerTxGen2CommandWrite != null)
                                        tmpResultHandlerTxGen2CommandWrite(this, result, error, backscattered);
                                }
                                else if (command == Constants.CMD_TXGEN2COMMAND_KILL) {
                                    ResultHandlerTxGen2CommandKillDelegate? tmpResultHandlerTxGen2CommandKill = ResultHandlerTxGen2CommandKill;
                                    if (tmpResultHandlerTxGen2CommandKill != null)
                                        tmpResultHandlerTxGen2CommandKill(this, result, error, backscattered);
                                }
                                else if (command == Constants.CMD_TXGEN2COMMAND_LOCK) {
                                    ResultHandlerTxGen2CommandLockDelegate? tmpResultHandlerTxGen2CommandLock = ResultHandlerTxGen2CommandLock;
                                    if (tmpResultHandlerTxGen2CommandLock != null)
                                        tmpResultHandlerTxGen2CommandLock(this, result, error, backscattered);
                                }
                                else if (command == Constants.CMD_TXGEN2COMMAND_BLOCKWRITE) {
                                    ResultHandlerTxGen2CommandBlockWriteDelegate? tmpResultHandlerTxGen2CommandBlockWrite = ResultHandlerTxGen2CommandBlockWrite;
                                    if (tmpResultHandlerTxGen2CommandBlockWrite != null)
                                        tmpResultHandlerTxGen2CommandBlockWrite(this, result, error, backscattered);
                                }
                                else if (command == Constants.CMD_TXGEN2COMMAND_BLOCKERASE) {
                                    ResultHandlerTxGen2CommandBlockEraseDelegate? tmpResultHandlerTxGen2CommandBlockErase = ResultHandlerTxGen2CommandBlockErase;
                                    if (tmpResultHandlerTxGen2CommandBlockErase != null)
                                        tmpResultHandlerTxGen2CommandBlockErase(this, result, error, backscattered);
                                }
                            }
                        }
                        break;
                    // Three query commands share this decoder. The backscattered word is read only
                    // on NoError; other results report 0.
                    case Constants.CMD_TXGEN2COMMAND_QUERY:
                    case Constants.CMD_TXGEN2COMMAND_QUERYADJUST:
                    case Constants.CMD_TXGEN2COMMAND_QUERYREP:
                        {
                            if (buffer.Length >= 1) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                UInt16 backscattered = 0;
                                if (result == ResultFlag.NoError && buffer.Length > 1) {
                                    backscattered = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
                                    buffer = buffer.Slice(2);
                                }

                                if (command == Constants.CMD_TXGEN2COMMAND_QUERY) {
                                    ResultHandlerTxGen2CommandQueryDelegate? tmpResultHandlerTxGen2CommandQuery = ResultHandlerTxGen2CommandQuery;
                                    if (tmpResultHandlerTxGen2CommandQuery != null)
                                        tmpResultHandlerTxGen2CommandQuery(this, result, backscattered);
                                }
                                else if (command == Constants.CMD_TXGEN2COMMAND_QUERYADJUST) {
                                    ResultHandlerTxGen2CommandQueryAdjustDelegate? tmpResultHandlerTxGen2CommandQueryAdjust = ResultHandlerTxGen2CommandQueryAdjust;
                                    if (tmpResultHandlerTxGen2CommandQueryAdjust != null)
                                        tmpResultHandlerTxGen2CommandQueryAdjust(this, result, backscattered);
                                }
                                else if (command == Constants.CMD_TXGEN2COMMAND_QUERYREP) {
                                    ResultHandlerTxGen2CommandQueryRepDelegate? tmpResultHandlerTxGen2CommandQueryRep = ResultHandlerTxGen2CommandQueryRep;
                                    if (tmpResultHandlerTxGen2CommandQueryRep != null)
                                        tmpResultHandlerTxGen2CommandQueryRep(this, result, backscattered);
                                }
                            }
                        }
                        break;
                    // Layout: result, tag error code, a 16-bit response length in bits, then the
                    // response bytes.
                    case Constants.CMD_TXGEN2_AUTHENTICATE:
                        {
                            if (buffer.Length > 0) {
                                TagErrorCode error = TagErrorCode.NonSpecific;
                                UInt16 dataLength = 0;
                                List<byte> response = new List<byte>();

                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                if (buffer.Length > 0) {
                                    error = (TagErrorCode) buffer[0];
                                    buffer = buffer.Slice(1);
                                    if (buffer.Length > 1) {
                                        dataLength = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
                                        // Bits are rounded up to whole bytes: 100 bits give
                                        // (100+7)/8 = 13 bytes, and 0 bits give 0.
                                        var byteCount = (dataLength + 7) / 8;
                                        buffer = buffer.Slice(2);
                                        // If fewer bytes remain than that count, the response list
                                        // stays empty, but dataLength is still reported as sent.
                                        if (buffer.Length >= byteCount) {
                                            response.AddRange(buffer.Slice(0, byteCount));
                                            buffer = buffer.Slice(byteCount);
                                        }
                                    }
                                }

                                ResultHandlerTxGen2CommandAuthenticateDelegate? tmpResultHandlerTxGen2CommandAuthenticate = ResultHandlerTxGen2CommandAuthenticate;
                                if (tmpResultHandlerTxGen2CommandAuthenticate != null) 
                                    tmpResultHandlerTxGen2CommandAuthenticate(this, result, error, dataLength, response);

                            }
                        }
                        break;
                    // Layout: result, tag error code, a warning byte, then a fixed 32-byte
                    // response.
                    case Constants.CMD_TXSJ5511AUTHENTICATEOBU:
                        {
                            if (buffer.Length > 0) {
                                TagErrorCode error = TagErrorCode.NonSpecific;
                                bool warning = false;
                                List<byte> response = new List<byte>();

                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                if (buffer.Length > 0) {
                                    error = (TagErrorCode) buffer[0];
                                    buffer = buffer.Slice(1);
                                    // The warning byte is read only when at least two bytes
                                    // remain, so a reply that ends right after the warning byte
                                    // reports warning as false.
                                    if (buffer.Length > 1) {
                                        warning = buffer[0] > 0;
                                        buffer = buffer.Slice(1);
                                        // The response is taken only if all 32 bytes are present;
                                        // a shorter tail leaves it empty.
                                        if (buffer.Length >= 32) {
                                            response.AddRange(buffer.Slice(0, 32));
                                            buffer = buffer.Slice(32);
                                        }
                                    }
                                }

                                ResultHandlerTxSJ5511AuthenticateOBUDelegate? tmpResultHandlerTxSJ5511AuthenticateOBU = ResultHandlerTxSJ5511AuthenticateOBU;
                                if (tmpResultHandlerTxSJ5511AuthenticateOBU != null) 
                                    tmpResultHandlerTxSJ5511AuthenticateOBU(this, result, error, warning, response);

                            }
                        }
                        break;
                    // Every byte after the result flag is returned unchanged as the response.
                    // There is no length field.
                    case Constants.CMD_TXGEN2COMMAND_CUSTOM_COMMAND:
                        {
                            if (buffer.Length > 0) {
                                List<byte> customCommandResponse = new List<byte>();
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                customCommandResponse.AddRange(buffer);
                                buffer = buffer.Slice(customCommandResponse.Count);

                                ResultHandlerTxGen2CommandCustomCommandDelegate? tmpResultHandlerTxGen2CommandCustomCommand = ResultHandlerTxGen2CommandCustomCommand;
                                if (tmpResultHandlerTxGen2CommandCustomCommand != null) 
                                    tmpResultHandlerTxGen2CommandCustomCommand(this, result, customCommandResponse);

                            }
                        }
                        break;
                    // An optional five-byte block follows the result: a 24-bit frequency in bytes
                    // 0 to 2 and a 16-bit channel time in bytes 3 to 4.
                    case Constants.CMD_SELECT_FREQUENCY_AND_SWITCH_CARRIER_ON:
                        {
                            if (buffer.Length > 0) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                UInt32 frequency = 0;
                                UInt16 channelTime = 0;
                                if (buffer.Length > 4) {
                                    // Four bytes are read and the top byte is masked off to get
                                    // the 24-bit value. For example, bytes 01 02 03 04 05 give
                                    // frequency 0x030201 and channel time 0x0504.
                                    frequency = BinaryPrimitives.ReadUInt32LittleEndian(buffer) & 0x00FFFFFFu;
                                    channelTime = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(3));
                                    buffer = buffer.Slice(5);
                                }

                                ResultHandlerSelectFrequencyAndSwitchCarrierOnDelegate? tmpResultHandlerSelectFrequencyAndSwitchCarrierOn = ResultHandlerSelectFrequencyAndSwitchCarrierOn;
                                if (tmpResultHandlerSelectFrequencyAndSwitchCarrierOn != null) 
                                    tmpResultHandlerSelectFrequencyAndSwitchCarrierOn(this, result, frequency, channelTime);

                            }
                        }
                        break;
                    // The result and an optional tag error code, which defaults to NonSpecific
                    // when missing.
                    case Constants.CMD_EXECUTE_ACCESS_SEQUENCE:
                        {
                            if (buffer.Length > 0) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                TagErrorCode error = TagErrorCode.NonSpecific;
                                if (buffer.Length > 0) {
                                    error = (TagErrorCode) buffer[0];
                                    buffer = buffer.Slice(1);
                                }

                                ResultHandlerExecuteAccessSequenceDelegate? tmpResultHandlerExecuteAccessSequence = ResultHandlerExecuteAccessSequence;
                                if (tmpResultHandlerExecuteAccessSequence != null) 
                                    tmpResultHandlerExecuteAccessSequence(this, result, error);

                            }
                        }
                        break;
                    // The same two-byte layout as the access-sequence reply.
                    case Constants.CMD_EXECUTE_KILL_SEQUENCE:
                        {
                            if (buffer.Length > 0) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                TagErrorCode error = TagErrorCode.NonSpecific;
                                if (buffer.Length > 0) {
                                    error = (TagErrorCode) buffer[0];
                                    buffer = buffer.Slice(1);
                                }

                                ResultHandlerExecuteKillSequenceDelegate? tmpResultHandlerExecuteKillSequence = ResultHandlerExecuteKillSequence;
                                if (tmpResultHandlerExecuteKillSequence != null) 
                                    tmpResultHandlerExecuteKillSequence(this, result, error);

                            }
                        }
                        break;
                    // The same layout again. The three sequence replies differ only in their
                    // handlers.
                    case Constants.CMD_EXECUTE_WRITE_SEQUENCE:
                        {
                            if (buffer.Length > 0) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                TagErrorCode error = TagErrorCode.NonSpecific;
                                if (buffer.Length > 0) {
                                    error = (TagErrorCode) buffer[0];
                                    buffer = buffer.Slice(1);
                                }

                                ResultHandlerExecuteWriteSequenceDelegate? tmpResultHandlerExecuteWriteSequence = ResultHandlerExecuteWriteSequence;
                                if (tmpResultHandlerExecuteWriteSequence != null) 
                                    tmpResultHandlerExecuteWriteSequence(this, result, error);

                            }
                        }
                        break;
                    // All these synchronous tag commands reply in one format: a result flag, then
                    // on NoError an extended-flags byte and zero or more tag records until the
                    // payload ends.
                    case Constants.CMD_SYNC_GET_EPCS:
                    case Constants.CMD_SYNC_BULK_GET_EPCS:
                    case Constants.CMD_SYNC_READ_DATA_ANY:
                    case Constants.CMD_SYNC_READ_DATA_SPECIFIC:
                    case Constants.CMD_SYNC_READ_DATA_UNTIL_END_OF_BANK_ANY:
                    case Constants.CMD_SYNC_READ_DATA_UNTIL_END_OF_BANK_SPECIFIC:
                    case Constants.CMD_SYNC_READ_VAR_ANY:
                    case Constants.CMD_SYNC_READ_VAR_SPECIFIC:
                    case Constants.CMD_SYNC_WRITE_DATA_ANY:
                    case Constants.CMD_SYNC_WRITE_DATA_SPECIFIC:
                    case Constants.CMD_SYNC_WRITE_MASKED_DATA_ANY:
                    case Constants.CMD_SYNC_WRITE_MASKED_DATA_SPECIFIC:
                    case Constants.CMD_SYNC_BLOCK_ERASE_ANY:
                    case Constants.CMD_SYNC_BLOCK_ERASE_SPECIFIC:
                    case Constants.CMD_SYNC_LOCK_ANY:
                    case Constants.CMD_SYNC_LOCK_SPECIFIC:
                    case Constants.CMD_SYNC_KILL_ANY:
                    case Constants.CMD_SYNC_KILL_SPECIFIC:
                    case Constants.CMD_SYNC_BLOCK_PERMALOCK_ANY:
                    case Constants.CMD_SYNC_BLOCK_PERMALOCK_SPECIFIC:
                    case Constants.CMD_SYNC_AUTHENTICATE_ANY:
                    case Constants.CMD_SYNC_AUTHENTICATE_SPECIFIC:
                    case Constants.CMD_SYNC_UNTRACEABLE_ANY:
                    case Constants.CMD_SYNC_UNTRACEABLE_SPECIFIC:
                    case Constants.CMD_SYNC_WRITE_EPC_SPECIFIC:
                    case Constants.CMD_SYNC_WRITE_EPC_TO_SINGLE_TAG:
                    case Constants.CMD_SYNC_READ_BUFFER_ANY:
                    case Constants.CMD_SYNC_READ_BUFFER_SPECIFIC:
                    case Constants.CMD_SYNC_READ_AFTER_WRITE_ANY:
                    case Constants.CMD_SYNC_READ_AFTER_WRITE_SPECIFIC:
                    case Constants.CMD_SYNC_SJ5511_ACTIVATE_SECURE_MODE_ANY:
                    case Constants.CMD_SYNC_SJ5511_ACTIVATE_SECURE_MODE_SPECIFIC:
                    case Constants.CMD_SYNC_SJ5511_AUTHENTICATE_OBU_ANY:
                    case Constants.CMD_SYNC_SJ5511_AUTHENTICATE_OBU_SPECIFIC:
                    case Constants.CMD_SYNC_MULTI_READ_DATA_ANY:
                    case Constants.CMD_SYNC_MULTI_READ_DATA_SPECIFIC:
                    case Constants.CMD_SYNC_READ_AND_AUTHENTICATE_ANY:
                    case Constants.CMD_SYNC_READ_AND_AUTHENTICATE_SPECIFIC:
                    case Constants.CMD_SYNC_RSSI_LEDBAR_SPECIFIC:
                    case Constants.CMD_DIRECT_BULK_GET_EPCS:
                    case Constants.CMD_SYNC_SEND_CHALLENGE_AND_GET_RESPONSE_ANY:
                        {
                            if (buffer.Length > 0) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                ExtendedResultFlagMask extResultFlags = ExtendedResultFlagMask.None;
                                List<EPCListEntry> epclist = new List<EPCListEntry>();

                                // Tag records are parsed only on NoError. Any other result reaches
                                // its handler with no flags and an empty list.
                                if (result == ResultFlag.NoError && buffer.Length > 0) {
                                    extResultFlags = (ExtendedResultFlagMask) buffer[0];
                                    buffer = buffer.Slice(1);
                                    // Each ExtractTagFromData call has to consume bytes through
                                    // the ref buffer, or this loop would not move forward.
                                    while (buffer.Length > 0) {
                                        EPCListEntry tagEntry;
                                        // Every record here is marked as Coming, because
                                        // synchronous replies carry no coming/going byte.
                                        if (ExtractTagFromData(command, ComingGoingFlag.Coming, extResultFlags, ref buffer, out tagEntry)) {
                                            epclist.Add(tagEntry);
                                        }
                                        else {
                                            // A failed record throws away every tag from this
                                            // frame, and emptying the buffer ends the loop. Unlike
                                            // the open-tag case, the result flag is left as
                                            // NoError.
                                            epclist = new List<EPCListEntry>();
                                            buffer = buffer.Slice(buffer.Length);
                                        }
                                    }
                                }

                                // The code picks which per-command handler gets the shared
                                // decoding. A code added to the case labels also needs a branch
                                // here, or its reply is decoded and then reaches no handler.
                                if (command == Constants.CMD_SYNC_GET_EPCS) {
                                    ResultHandlerSyncGetEPCsDelegate? tmpResultHandlerSyncGetEPCs = ResultHandlerSyncGetEPCs;
                                    if (tmpResultHandlerSyncGetEPCs != null) 
                                        tmpResultHandlerSyncGetEPCs(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_BULK_GET_EPCS) {
                                    // Bulk replies use the same record format as single gets, so
                                    // the list may hold many tags.
                                    ResultHandlerSyncBulkGetEPCsDelegate? tmpResultHandlerSyncBulkGetEPCs = ResultHandlerSyncBulkGetEPCs;
                                    if (tmpResultHandlerSyncBulkGetEPCs != null) 
                                        tmpResultHandlerSyncBulkGetEPCs(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_READ_DATA_ANY) {
                                    ResultHandlerSyncReadDataAnyDelegate? tmpResultHandlerSyncReadDataAny = ResultHandlerSyncReadDataAny;
                                    if (tmpResultHandlerSyncReadDataAny != null) 
                                        tmpResultHandlerSyncReadDataAny(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_READ_DATA_SPECIFIC) {
                                    ResultHandlerSyncReadDataSpecificDelegate? tmpResultHandlerSyncReadDataSpecific = ResultHandlerSyncReadDataSpecific;
                                    if (tmpResultHandlerSyncReadDataSpecific != null) 
                                        tmpResultHandlerSyncReadDataSpecific(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_READ_DATA_UNTIL_END_OF_BANK_ANY) {
                                    ResultHandlerSyncReadDataUntilEndOfBankAnyDelegate? tmpResultHandlerSyncReadDataUntilEndOfBankAny = ResultHandlerSyncReadDataUntilEndOfBankAny;
                                    if (tmpResultHandlerSyncReadDataUntilEndOfBankAny != null) 
                                        tmpResultHandlerSyncReadDataUntilEndOfBankAny(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_READ_DATA_UNTIL_END_OF_BANK_SPECIFIC) {
                                    ResultHandlerSyncReadDataUntilEndOfBankSpecificDelegate? tmpResultHandlerSyncReadDataUntilEndOfBankSpecific = ResultHandlerSyncReadDataUntilEndOfBankSpecific;
                                    if (tmpResultHandlerSyncReadDataUntilEndOfBankSpecific != null) 
                                        tmpResultHandlerSyncReadDataUntilEndOfBankSpecific(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_READ_VAR_ANY) {
                                    ResultHandlerSyncReadVarAnyDelegate? tmpResultHandlerSyncReadVarAny = ResultHandlerSyncReadVarAny;
                                    if (tmpResultHandlerSyncReadVarAny != null) 
                                        tmpResultHandlerSyncReadVarAny(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_READ_VAR_SPECIFIC) {
                                    ResultHandlerSyncReadVarSpecificDelegate? tmpResultHandlerSyncReadVarSpecific = ResultHandlerSyncReadVarSpecific;
                                    if (tmpResultHandlerSyncReadVarSpecific != null) 
                                        tmpResultHandlerSyncReadVarSpecific(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_WRITE_DATA_ANY) {
                                    ResultHandlerSyncWriteDataAnyDelegate? tmpResultHandlerSyncWriteDataAny = ResultHandlerSyncWriteDataAny;
                                    if (tmpResultHandlerSyncWriteDataAny != null) 
                                        tmpResultHandlerSyncWriteDataAny(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_WRITE_DATA_SPECIFIC) {
                                    ResultHandlerSyncWriteDataSpecificDelegate? tmpResultHandlerSyncWriteDataSpecific = ResultHandlerSyncWriteDataSpecific;
                                    if (tmpResultHandlerSyncWriteDataSpecific != null) 
                                        tmpResultHandlerSyncWriteDataSpecific(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_WRITE_MASKED_DATA_ANY) {
                                    ResultHandlerSyncWriteMaskedDataAnyDelegate? tmpResultHandlerSyncWriteMaskedDataAny = ResultHandlerSyncWriteMaskedDataAny;
                                    if (tmpResultHandlerSyncWriteMaskedDataAny != null) 
                                        tmpResultHandlerSyncWriteMaskedDataAny(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_WRITE_MASKED_DATA_SPECIFIC) {
                                    ResultHandlerSyncWriteMaskedDataSpecificDelegate? tmpResultHandlerSyncWriteMaskedDataSpecific = ResultHandlerSyncWriteMaskedDataSpecific;
                                    if (tmpResultHandlerSyncWriteMaskedDataSpecific != null) 
                                        tmpResultHandlerSyncWriteMaskedDataSpecific(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_BLOCK_ERASE_ANY) {
                                    ResultHandlerSyncBlockEraseAnyDelegate? tmpResultHandlerSyncBlockEraseAny = ResultHandlerSyncBlockEraseAny;
                                    if (tmpResultHandlerSyncBlockEraseAny != null) 
                                        tmpResultHandlerSyncBlockEraseAny(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_BLOCK_ERASE_SPECIFIC) {
                                    ResultHandlerSyncBlockEraseSpecificDelegate? tmpResultHandlerSyncBlockEraseSpecific = ResultHandlerSyncBlockEraseSpecific;
                                    if (tmpResultHandlerSyncBlockEraseSpecific != null) 
                                        tmpResultHandlerSyncBlockEraseSpecific(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_LOCK_ANY) {
                                    ResultHandlerSyncLockAnyDelegate? tmpResultHandlerSyncLockAny = ResultHandlerSyncLockAny;
                                    if (tmpResultHandlerSyncLockAny != null) 
                                        tmpResultHandlerSyncLockAny(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_LOCK_SPECIFIC) {
                                    ResultHandlerSyncLockSpecificDelegate? tmpResultHandlerSyncLockSpecific = ResultHandlerSyncLockSpecific;
                                    if (tmpResultHandlerSyncLockSpecific != null) 
                                        tmpResultHandlerSyncLockSpecific(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_KILL_ANY) {
                                    ResultHandlerSyncKillAnyDelegate? tmpResultHandlerSyncKillAny = ResultHandlerSyncKillAny;
                                    if (tmpResultHandlerSyncKillAny != null) 
                                        tmpResultHandlerSyncKillAny(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_KILL_SPECIFIC) {
                                    ResultHandlerSyncKillSpecificDelegate? tmpResultHandlerSyncKillSpecific = ResultHandlerSyncKillSpecific;
                                    if (tmpResultHandlerSyncKillSpecific != null) 
                                        tmpResultHandlerSyncKillSpecific(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_BLOCK_PERMALOCK_ANY) {
                                    ResultHandlerSyncBlockPermalockAnyDelegate? tmpResultHandlerSyncBlockPermalockAny = ResultHandlerSyncBlockPermalockAny;
                                    if (tmpResultHandlerSyncBlockPermalockAny != null) 
                                        tmpResultHandlerSyncBlockPermalockAny(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_BLOCK_PERMALOCK_SPECIFIC) {
                                    ResultHandlerSyncBlockPermalockSpecificDelegate? tmpResultHandlerSyncBlockPermalockSpecific = ResultHandlerSyncBlockPermalockSpecific;
                                    if (tmpResultHandlerSyncBlockPermalockSpecific != null) 
                                        tmpResultHandlerSyncBlockPermalockSpecific(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_AUTHENTICATE_ANY) {
                                    ResultHandlerSyncAuthenticateAnyDelegate? tmpResultHandlerSyncAuthenticateAny = ResultHandlerSyncAuthenticateAny;
                                    if (tmpResultHandlerSyncAuthenticateAny != null) 
                                        tmpResultHandlerSyncAuthenticateAny(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_AUTHENTICATE_SPECIFIC) {
                                    ResultHandlerSyncAuthenticateSpecificDelegate? tmpResultHandlerSyncAuthenticateSpecific = ResultHandlerSyncAuthenticateSpecific;
                                    if (tmpResultHandlerSyncAuthenticateSpecific != null) 
                                        tmpResultHandlerSyncAuthenticateSpecific(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_UNTRACEABLE_ANY) {
                                    ResultHandlerSyncUntraceableAnyDelegate? tmpResultHandlerSyncUntraceableAny = ResultHandlerSyncUntraceableAny;
                                    if (tmpResultHandlerSyncUntraceableAny != null) 
                                        tmpResultHandlerSyncUntraceableAny(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_UNTRACEABLE_SPECIFIC) {
                                    ResultHandlerSyncUntraceableSpecificDelegate? tmpResultHandlerSyncUntraceableSpecific = ResultHandlerSyncUntraceableSpecific;
                                    if (tmpResultHandlerSyncUntraceableSpecific != null) 
                                        tmpResultHandlerSyncUntraceableSpecific(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_WRITE_EPC_SPECIFIC) {
                                    ResultHandlerSyncWriteEPCSpecificDelegate? tmpResultHandlerSyncWriteEPCSpecific = ResultHandlerSyncWriteEPCSpecific;
                                    if (tmpResultHandlerSyncWriteEPCSpecific != null) 
                                        tmpResultHandlerSyncWriteEPCSpecific(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_WRITE_EPC_TO_SINGLE_TAG) {
                                    ResultHandlerSyncWriteEPCToSingleTagDelegate? tmpResultHandlerSyncWriteEPCToSingleTag = ResultHandlerSyncWriteEPCToSingleTag;
                                    if (tmpResultHandlerSyncWriteEPCToSingleTag != null) 
                                        tmpResultHandlerSyncWriteEPCToSingleTag(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_READ_BUFFER_ANY) {
                                    ResultHandlerSyncReadBufferAnyDelegate? tmpResultHandlerSyncReadBufferAny = ResultHandlerSyncReadBufferAny;
                                    if (tmpResultHandlerSyncReadBufferAny != null) 
                                        tmpResultHandlerSyncReadBufferAny(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_READ_BUFFER_SPECIFIC) {
                                    ResultHandlerSyncReadBufferSpecificDelegate? tmpResultHandlerSyncReadBufferSpecific = ResultHandlerSyncReadBufferSpecific;
                                    if (tmpResultHandlerSyncReadBufferSpecific != null) 
                                        tmpResultHandlerSyncReadBufferSpecific(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_READ_AFTER_WRITE_ANY) {
                                    ResultHandlerSyncReadAfterWriteAnyDelegate? tmpResultHandlerSyncReadAfterWriteAny = ResultHandlerSyncReadAfterWriteAny;
                                    if (tmpResultHandlerSyncReadAfterWriteAny != null) 
                                        tmpResultHandlerSyncReadAfterWriteAny(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_READ_AFTER_WRITE_SPECIFIC) {
                                    ResultHandlerSyncReadAfterWriteSpecificDelegate? tmpResultHandlerSyncReadAfterWriteSpecific = ResultHandlerSyncReadAfterWriteSpecific;
                                    if (tmpResultHandlerSyncReadAfterWriteSpecific != null) 
                                        tmpResultHandlerSyncReadAfterWriteSpecific(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_SJ5511_ACTIVATE_SECURE_MODE_ANY) {
                                    ResultHandlerSyncSJ5511ActivateSecureModeAnyDelegate? tmpResultHandlerSyncSJ5511ActivateSecureModeAny = ResultHandlerSyncSJ5511ActivateSecureModeAny;
                                    if (tmpResultHandlerSyncSJ5511ActivateSecureModeAny != null) 
                                        tmpResultHandlerSyncSJ5511ActivateSecureModeAny(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_SJ5511_ACTIVATE_SECURE_MODE_SPECIFIC) {
                                    ResultHandlerSyncSJ5511ActivateSecureModeSpecificDelegate? tmpResultHandlerSyncSJ5511ActivateSecureModeSpecific = ResultHandlerSyncSJ5511ActivateSecureModeSpecific;
                                    if (tmpResultHandlerSyncSJ5511ActivateSecureModeSpecific != null) 
                                        tmpResultHandlerSyncSJ5511ActivateSecureModeSpecific(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_SJ5511_AUTHENTICATE_OBU_ANY) {
                                    ResultHandlerSyncSJ5511AuthenticateOBUAnyDelegate? tmpResultHandlerSyncSJ5511AuthenticateOBUAny = ResultHandlerSyncSJ5511AuthenticateOBUAny;
                                    if (tmpResultHandlerSyncSJ5511AuthenticateOBUAny != null) 
                                        tmpResultHandlerSyncSJ5511AuthenticateOBUAny(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_SJ5511_AUTHENTICATE_OBU_SPECIFIC) {
                                    ResultHandlerSyncSJ5511AuthenticateOBUSpecificDelegate? tmpResultHandlerSyncSJ5511AuthenticateOBUSpecific = ResultHandlerSyncSJ5511AuthenticateOBUSpecific;
                                    if (tmpResultHandlerSyncSJ5511AuthenticateOBUSpecific != null) 
                                        tmpResultHandlerSyncSJ5511AuthenticateOBUSpecific(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_MULTI_READ_DATA_ANY) {
                                    ResultHandlerSyncMultiReadDataAnyDelegate? tmpResultHandlerSyncMultiReadDataAny = ResultHandlerSyncMultiReadDataAny;
                                    if (tmpResultHandlerSyncMultiReadDataAny != null) 
                                        tmpResultHandlerSyncMultiReadDataAny(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_MULTI_READ_DATA_SPECIFIC) {
                                    ResultHandlerSyncMultiReadDataSpecificDelegate? tmpResultHandlerSyncMultiReadDataSpecific = ResultHandlerSyncMultiReadDataSpecific;
                                    if (tmpResultHandlerSyncMultiReadDataSpecific != null) 
                                        tmpResultHandlerSyncMultiReadDataSpecific(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_READ_AND_AUTHENTICATE_ANY) {
                                    ResultHandlerSyncReadAndAuthenticateAnyDelegate? tmpResultHandlerSyncReadAndAuthenticateAny = ResultHandlerSyncReadAndAuthenticateAny;
                                    if (tmpResultHandlerSyncReadAndAuthenticateAny != null) 
                                        tmpResultHandlerSyncReadAndAuthenticateAny(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_READ_AND_AUTHENTICATE_SPECIFIC) {
                                    ResultHandlerSyncReadAndAuthenticateSpecificDelegate? tmpResultHandlerSyncReadAndAuthenticateSpecific = ResultHandlerSyncReadAndAuthenticateSpecific;
                                    if (tmpResultHandlerSyncReadAndAuthenticateSpecific != null) 
                                        tmpResultHandlerSyncReadAndAuthenticateSpecific(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_RSSI_LEDBAR_SPECIFIC) {
                                    ResultHandlerSyncRSSILedBarSpecificDelegate? tmpResultHandlerSyncRSSILedBarSpecific = ResultHandlerSyncRSSILedBarSpecific;
                                    if (tmpResultHandlerSyncRSSILedBarSpecific != null) 
                                        tmpResultHandlerSyncRSSILedBarSpecific(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_DIRECT_BULK_GET_EPCS) {
                                    // The direct bulk reply goes through the same synchronous
                                    // decoding and has its own handler.
                                    ResultHandlerDirectBulkGetEPCsDelegate? tmpResultHandlerDirectBulkGetEPCs = ResultHandlerDirectBulkGetEPCs;
                                    if (tmpResultHandlerDirectBulkGetEPCs != null) 
                                        tmpResultHandlerDirectBulkGetEPCs(this, result, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_SYNC_SEND_CHALLENGE_AND_GET_RESPONSE_ANY) {
                                    ResultHandlerSyncSendChallengeAndGetResponseAnyDelegate? tmpResultHandlerSyncSendChallengeAndGetResponseAny = ResultHandlerSyncSendChallengeAndGetResponseAny;
                                    if (tmpResultHandlerSyncSendChallengeAndGetResponseAny != null) 
                                        tmpResultHandlerSyncSendChallengeAndGetResponseAny(this, result, extResultFlags, epclist);
                                }
                            }
                        }
                        break;
                    // A result-only reply to stopping an asynchronous command.
                    case Constants.CMD_ASYNC_STOP_COMMAND:
                        {
                            if (buffer.Length > 0) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerASyncStopCommandDelegate? tmpResultHandlerASyncStopCommand = ResultHandlerASyncStopCommand;
                                if (tmpResultHandlerASyncStopCommand != null) 
                                    tmpResultHandlerASyncStopCommand(this, result);

                            }
                        }
                        break;
                    // Needs the result plus a 16-bit rate at offset 1, three bytes in all, or the
                    // handler is skipped.
                    case Constants.CMD_ASYNC_GET_TAG_RATE:
                        {
                            if (buffer.Length > 2) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                UInt16 rate = BinaryPrimitives.ReadUInt16LittleEndian(buffer.Slice(1));
                                buffer = buffer.Slice(3);

                                ResultHandlerASyncGetTagRateDelegate? tmpResultHandlerASyncGetTagRate = ResultHandlerASyncGetTagRate;
                                if (tmpResultHandlerASyncGetTagRate != null) 
                                    tmpResultHandlerASyncGetTagRate(this, result, rate);

                            }
                        }
                        break;
                    // These replies acknowledge the start or stop of an asynchronous command: a
                    // result flag and an optional start/stop/heartbeat byte. No tag data is in
                    // them.
                    case Constants.CMD_ASYNC_GET_RAW_EPCS_SYNC:
                    case Constants.CMD_ASYNC_GET_EPCS_SYNC:
                    case Constants.CMD_ASYNC_READ_DATA_ANY_SYNC:
                    case Constants.CMD_ASYNC_READ_DATA_UNTIL_END_OF_BANK_ANY_SYNC:
                    case Constants.CMD_ASYNC_READ_VAR_ANY_SYNC:
                    case Constants.CMD_ASYNC_WRITE_DATA_ANY_SYNC:
                    case Constants.CMD_ASYNC_WRITE_MASKED_DATA_ANY_SYNC:
                    case Constants.CMD_ASYNC_BLOCK_ERASE_ANY_SYNC:
                    case Constants.CMD_ASYNC_LOCK_ANY_SYNC:
                    case Constants.CMD_ASYNC_KILL_ANY_SYNC:
                    case Constants.CMD_ASYNC_BLOCK_PERMALOCK_ANY_SYNC:
                    case Constants.CMD_ASYNC_AUTHENTICATE_ANY_SYNC:
                    case Constants.CMD_ASYNC_UNTRACEABLE_ANY_SYNC:
                    case Constants.CMD_ASYNC_READ_BUFFER_ANY_SYNC:
                    case Constants.CMD_ASYNC_READ_AFTER_WRITE_ANY_SYNC:
                    case Constants.CMD_ASYNC_READ_DATA_RAW_SYNC:
                    case Constants.CMD_ASYNC_SJ5511_ACTIVATE_SECURE_MODE_ANY_SYNC:
                    case Constants.CMD_ASYNC_SJ5511_AUTHENTICATE_OBU_ANY_SYNC:
                    case Constants.CMD_ASYNC_MULTI_READ_DATA_ANY_SYNC:
                    case Constants.CMD_ASYNC_READ_AND_AUTHENTICATE_ANY_SYNC:
                        {
                            if (buffer.Length > 0) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                // Start is the default when the reply carries only the result
                                // flag.
                                StartStopHeartbeatFlag startStop = StartStopHeartbeatFlag.Start;
                                if (buffer.Length > 0) {
                                    startStop = (StartStopHeartbeatFlag) buffer[0];
                                    buffer = buffer.Slice(1);
                                }

                                // As in the other shared decoders, the command code selects one of
                                // the handlers after the common fields are read.
                                if (command == Constants.CMD_ASYNC_GET_RAW_EPCS_SYNC) {
                                    ResultHandlerASyncGetRawEPCsSyncDelegate? tmpResultHandlerASyncGetRawEPCsSync = ResultHandlerASyncGetRawEPCsSync;
                                    if (tmpResultHandlerASyncGetRawEPCsSync != null) 
                                        tmpResultHandlerASyncGetRawEPCsSync(this, result, startStop);
                                }
                                else if (command == Constants.CMD_ASYNC_GET_EPCS_SYNC) {
                                    ResultHandlerASyncGetEPCsSyncDelegate? tmpResultHandlerASyncGetEPCsSync = ResultHandlerASyncGetEPCsSync;
                                    if (tmpResultHandlerASyncGetEPCsSync != null) 
                                        tmpResultHandlerASyncGetEPCsSync(this, result, startStop);
                                }
                                else if (command == Constants.CMD_ASYNC_READ_DATA_ANY_SYNC) {
                                    ResultHandlerASyncReadDataAnySyncDelegate? tmpResultHandlerASyncReadDataAnySync = ResultHandlerASyncReadDataAnySync;
                                    if (tmpResultHandlerASyncReadDataAnySync != null) 
                                        tmpResultHandlerASyncReadDataAnySync(this, result, startStop);
                                }
                                else if (command == Constants.CMD_ASYNC_READ_DATA_UNTIL_END_OF_BANK_ANY_SYNC) {
                                    ResultHandlerASyncReadDataUntilEndOfBankAnySyncDelegate? tmpResultHandlerASyncReadDataUntilEndOfBankAnySync = ResultHandlerASyncReadDataUntilEndOfBankAnySync;
                                    if (tmpResultHandlerASyncReadDataUntilEndOfBankAnySync != null) 
                                        tmpResultHandlerASyncReadDataUntilEndOfBankAnySync(this, result, startStop);
                                }
                                else if (command == Constants.CMD_ASYNC_READ_VAR_ANY_SYNC) {
                                    ResultHandlerASyncReadVarAnySyncDelegate? tmpResultHandlerASyncReadVarAnySync = ResultHandlerASyncReadVarAnySync;
                                    if (tmpResultHandlerASyncReadVarAnySync != null) 
                                        tmpResultHandlerASyncReadVarAnySync(this, result, startStop);
                                }
                                else if (command == Constants.CMD_ASYNC_WRITE_DATA_ANY_SYNC) {
                                    ResultHandlerASyncWriteDataAnySyncDelegate? tmpResultHandlerASyncWriteDataAnySync = ResultHandlerASyncWriteDataAnySync;
                                    if (tmpResultHandlerASyncWriteDataAnySync != null) 
                                        tmpResultHandlerASyncWriteDataAnySync(this, result, startStop);
                                }
                                else if (command == Constants.CMD_ASYNC_WRITE_MASKED_DATA_ANY_SYNC) {
                                    ResultHandlerASyncWriteMaskedDataAnySyncDelegate? tmpResultHandlerASyncWriteMaskedDataAnySync = ResultHandlerASyncWriteMaskedDataAnySync;
                                    if (tmpResultHandlerASyncWriteMaskedDataAnySync != null) 
                                        tmpResultHandlerASyncWriteMaskedDataAnySync(this, result, startStop);
                                }
                                else if (command == Constants.CMD_ASYNC_BLOCK_ERASE_ANY_SYNC) {
                                    ResultHandlerASyncBlockEraseAnySyncDelegate? tmpResultHandlerASyncBlockEraseAnySync = ResultHandlerASyncBlockEraseAnySync;
                                    if (tmpResultHandlerASyncBlockEraseAnySync != null) 
                                        tmpResultHandlerASyncBlockEraseAnySync(this, result, startStop);
                                }
                                else if (command == Constants.CMD_ASYNC_LOCK_ANY_SYNC) {
                                    ResultHandlerASyncLockAnySyncDelegate? tmpResultHandlerASyncLockAnySync = ResultHandlerASyncLockAnySync;
                                    if (tmpResultHandlerASyncLockAnySync != null) 
                                        tmpResultHandlerASyncLockAnySync(this, result, startStop);
                                }
                                else if (command == Constants.CMD_ASYNC_KILL_ANY_SYNC) {
                                    ResultHandlerASyncKillAnySyncDelegate? tmpResultHandlerASyncKillAnySync = ResultHandlerASyncKillAnySync;
                                    if (tmpResultHandlerASyncKillAnySync != null) 
                                        tmpResultHandlerASyncKillAnySync(this, result, startStop);
                                }
                                else if (command == Constants.CMD_ASYNC_BLOCK_PERMALOCK_ANY_SYNC) {
                                    ResultHandlerASyncBlockPermalockAnySyncDelegate? tmpResultHandlerASyncBlockPermalockAnySync = ResultHandlerASyncBlockPermalockAnySync;
                                    if (tmpResultHandlerASyncBlockPermalockAnySync != null) 
                                        tmpResultHandlerASyncBlockPermalockAnySync(this, result, startStop);
                                }
                                else if (command == Constants.CMD_ASYNC_AUTHENTICATE_ANY_SYNC) {
                                    ResultHandlerASyncAuthenticateAnySyncDelegate? tmpResultHandlerASyncAuthenticateAnySync = ResultHandlerASyncAuthenticateAnySync;
                                    if (tmpResultHandlerASyncAuthenticateAnySync != null) 
                                        tmpResultHandlerASyncAuthenticateAnySync(this, result, startStop);
                                }
                                else if (command == Constants.CMD_ASYNC_UNTRACEABLE_ANY_SYNC) {
                                    ResultHandlerASyncUntraceableAnySyncDelegate? tmpResultHandlerASyncUntraceableAnySync = ResultHandlerASyncUntraceableAnySync;
                                    if (tmpResultHandlerASyncUntraceableAnySync != null) 
                                        tmpResultHandlerASyncUntraceableAnySync(this, result, startStop);
                                }
                                else if (command == Constants.CMD_ASYNC_READ_BUFFER_ANY_SYNC) {
                                    ResultHandlerASyncReadBufferAnySyncDelegate? tmpResultHandlerASyncReadBufferAnySync = ResultHandlerASyncReadBufferAnySync;
                                    if (tmpResultHandlerASyncReadBufferAnySync != null) 
                                        tmpResultHandlerASyncReadBufferAnySync(this, result, startStop);
                                }
                                else if (command == Constants.CMD_ASYNC_READ_AFTER_WRITE_ANY_SYNC) {
                                    ResultHandlerASyncReadAfterWriteAnySyncDelegate? tmpResultHandlerASyncReadAfterWriteAnySync = ResultHandlerASyncReadAfterWriteAnySync;
                                    if (tmpResultHandlerASyncReadAfterWriteAnySync != null) 
                                        tmpResultHandlerASyncReadAfterWriteAnySync(this, result, startStop);
                                }
                                else if (command == Constants.CMD_ASYNC_READ_DATA_RAW_SYNC) {
                                    ResultHandlerASyncReadDataRawSyncDelegate? tmpResultHandlerASyncReadDataRawSync = ResultHandlerASyncReadDataRawSync;
                                    if (tmpResultHandlerASyncReadDataRawSync != null)
                                        tmpResultHandlerASyncReadDataRawSync(this, result, startStop);
                                }
                                else if (command == Constants.CMD_ASYNC_SJ5511_ACTIVATE_SECURE_MODE_ANY_SYNC) {
                                    ResultHandlerASyncSJ5511ActivateSecureModeAnySyncDelegate? tmpResultHandlerASyncSJ5511ActivateSecureModeAnySync = ResultHandlerASyncSJ5511ActivateSecureModeAnySync;
                                    if (tmpResultHandlerASyncSJ5511ActivateSecureModeAnySync != null) 
                                        tmpResultHandlerASyncSJ5511ActivateSecureModeAnySync(this, result, startStop);
                                }
                                else if (command == Constants.CMD_ASYNC_SJ5511_AUTHENTICATE_OBU_ANY_SYNC) {
                                    ResultHandlerASyncSJ5511AuthenticateOBUAnySyncDelegate? tmpResultHandlerASyncSJ5511AuthenticateOBUAnySync = ResultHandlerASyncSJ5511AuthenticateOBUAnySync;
                                    if (tmpResultHandlerASyncSJ5511AuthenticateOBUAnySync != null) 
                                        tmpResultHandlerASyncSJ5511AuthenticateOBUAnySync(this, result, startStop);
                                }
                                else if (command == Constants.CMD_ASYNC_MULTI_READ_DATA_ANY_SYNC) {
                                    ResultHandlerASyncMultiReadDataAnySyncDelegate? tmpResultHandlerASyncMultiReadDataAnySync = ResultHandlerASyncMultiReadDataAnySync;
                                    if (tmpResultHandlerASyncMultiReadDataAnySync != null) 
                                        tmpResultHandlerASyncMultiReadDataAnySync(this, result, startStop);
                                }
                                else if (command == Constants.CMD_ASYNC_READ_AND_AUTHENTICATE_ANY_SYNC) {
                                    ResultHandlerASyncReadAndAuthenticateAnySyncDelegate? tmpResultHandlerASyncReadAndAuthenticateAnySync = ResultHandlerASyncReadAndAuthenticateAnySync;
                                    if (tmpResultHandlerASyncReadAndAuthenticateAnySync != null) 
                                        tmpResultHandlerASyncReadAndAuthenticateAnySync(this, result, startStop);
                                }
                            }
                        }
                        break;
                    // Asynchronous raw EPC events have no result flag. The first byte is the
                    // extended flags and tag records fill the rest. An empty payload skips the
                    // handler.
                    case Constants.CMD_ASYNC_GET_RAW_EPCS_ASYNC:
                        {
                            List<EPCListEntry> epclist = new List<EPCListEntry>();
                            if (buffer.Length > 0) {
                                ExtendedResultFlagMask extResultFlags = (ExtendedResultFlagMask) buffer[0];
                                buffer = buffer.Slice(1);
                                while (buffer.Length > 0) {
                                    EPCListEntry tagEntry;
                                    // Raw events are decoded with ComingGoingFlag.Coming, since
                                    // this frame has no coming/going byte of its own.
                                    if (ExtractTagFromData(command, ComingGoingFlag.Coming, extResultFlags, ref buffer, out tagEntry)) {
                                        epclist.Add(tagEntry);
                                    }
                                    else {
                                        // A bad record clears the list and ends the loop, the same
                                        // as the synchronous decoder.
                                        epclist = new List<EPCListEntry>();
                                        buffer = buffer.Slice(buffer.Length);
                                    }
                                }

                                ResultHandlerASyncGetRawEPCsASyncDelegate? tmpResultHandlerASyncGetRawEPCsASync = ResultHandlerASyncGetRawEPCsASync;
                                if (tmpResultHandlerASyncGetRawEPCsASync != null) 
                                    tmpResultHandlerASyncGetRawEPCsASync(this, extResultFlags, epclist);
                            }
                        }
                        break;
                    // Raw read-data events use the same layout and failure rule as the raw EPC
                    // events above.
                    case Constants.CMD_ASYNC_READ_DATA_RAW_ASYNC:
                        {
                            List<EPCListEntry> epclist = new List<EPCListEntry>();
                            if (buffer.Length > 0) {
                                ExtendedResultFlagMask extResultFlags = (ExtendedResultFlagMask) buffer[0];
                                buffer = buffer.Slice(1);
                                while (buffer.Length > 0) {
                                    EPCListEntry tagEntry;
                                    // ExtractTagFromData gets this command code, so it can tell
                                    // raw read-data records apart from raw EPC records.
                                    if (ExtractTagFromData(command, ComingGoingFlag.Coming, extResultFlags, ref buffer, out tagEntry)) {
                                        epclist.Add(tagEntry);
                                    }
                                    else {
                                        epclist = new List<EPCListEntry>();
                                        buffer = buffer.Slice(buffer.Length);
                                    }
                                }

                                ResultHandlerASyncReadDataRawASyncDelegate? tmpResultHandlerASyncReadDataRawASync = ResultHandlerASyncReadDataRawASync;
                                if (tmpResultHandlerASyncReadDataRawASync != null) 
                                    tmpResultHandlerASyncReadDataRawASync(this, extResultFlags, epclist);
                            }
                        }
                        break;
                    // Event frames of asynchronous tag commands: a coming/going byte and an
                    // extended-flags byte, both required, then tag records.
                    case Constants.CMD_ASYNC_GET_EPCS_ASYNC:
                    case Constants.CMD_ASYNC_READ_DATA_ANY_ASYNC:
                    case Constants.CMD_ASYNC_READ_DATA_UNTIL_END_OF_BANK_ANY_ASYNC:
                    case Constants.CMD_ASYNC_READ_VAR_ANY_ASYNC:
                    case Constants.CMD_ASYNC_WRITE_DATA_ANY_ASYNC:
                    case Constants.CMD_ASYNC_WRITE_MASKED_DATA_ANY_ASYNC:
                    case Constants.CMD_ASYNC_BLOCK_ERASE_ANY_ASYNC:
                    case Constants.CMD_ASYNC_LOCK_ANY_ASYNC:
                    case Constants.CMD_ASYNC_KILL_ANY_ASYNC:
                    case Constants.CMD_ASYNC_BLOCK_PERMALOCK_ANY_ASYNC:
                    case Constants.CMD_ASYNC_AUTHENTICATE_ANY_ASYNC:
                    case Constants.CMD_ASYNC_UNTRACEABLE_ANY_ASYNC:
                    case Constants.CMD_ASYNC_READ_BUFFER_ANY_ASYNC:
                    case Constants.CMD_ASYNC_READ_AFTER_WRITE_ANY_ASYNC:
                    case Constants.CMD_ASYNC_SJ5511_ACTIVATE_SECURE_MODE_ANY_ASYNC:
                    case Constants.CMD_ASYNC_SJ5511_AUTHENTICATE_OBU_ANY_ASYNC:
                    case Constants.CMD_ASYNC_MULTI_READ_DATA_ANY_ASYNC:
                    case Constants.CMD_ASYNC_READ_AND_AUTHENTICATE_ANY_ASYNC:
                        {
                            if (buffer.Length > 1) {
                                ComingGoingFlag comingGoingFlag = (ComingGoingFlag) buffer[0];
                                ExtendedResultFlagMask extResultFlags = (ExtendedResultFlagMask) buffer[1];
                                buffer = buffer.Slice(2);

                                List<EPCListEntry> epclist = new List<EPCListEntry>();
                                while (buffer.Length > 0) {
                                    EPCListEntry tagEntry;
                                    // Unlike the synchronous decoder, the coming/going value read
                                    // from the frame is passed to ExtractTagFromData for every
                                    // record.
                                    if (ExtractTagFromData(command, comingGoingFlag, extResultFlags, ref buffer, out tagEntry)) {
                                        epclist.Add(tagEntry);
                                    }
                                    else {
                                        // A failed record throws away all tags from this event and
                                        // ends the loop. The handler is still called, with an
                                        // empty list.
                                        epclist = new List<EPCListEntry>();
                                        buffer = buffer.Slice(buffer.Length);
                                    }
                                }

                                // The coming/going flag is also passed to each handler, so callers
                                // can tell arriving tags from departing ones.
                                if (command == Constants.CMD_ASYNC_GET_EPCS_ASYNC) {
                                    ResultHandlerASyncGetEPCsASyncDelegate? tmpResultHandlerASyncGetEPCsASync = ResultHandlerASyncGetEPCsASync;
                                    if (tmpResultHandlerASyncGetEPCsASync != null) 
                                        tmpResultHandlerASyncGetEPCsASync(this, comingGoingFlag, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_ASYNC_READ_DATA_ANY_ASYNC) {
                                    ResultHandlerASyncReadDataAnyASyncDelegate? tmpResultHandlerASyncReadDataAnyASync = ResultHandlerASyncReadDataAnyASync;
                                    if (tmpResultHandlerASyncReadDataAnyASync != null) 
                                        tmpResultHandlerASyncReadDataAnyASync(this, comingGoingFlag, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_ASYNC_READ_DATA_UNTIL_END_OF_BANK_ANY_ASYNC) {
                                    ResultHandlerASyncReadDataUntilEndOfBankAnyASyncDelegate? tmpResultHandlerASyncReadDataUntilEndOfBankAnyASync = ResultHandlerASyncReadDataUntilEndOfBankAnyASync;
                                    if (tmpResultHandlerASyncReadDataUntilEndOfBankAnyASync != null) 
                                        tmpResultHandlerASyncReadDataUntilEndOfBankAnyASync(this, comingGoingFlag, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_ASYNC_READ_VAR_ANY_ASYNC) {
                                    ResultHandlerASyncReadVarAnyASyncDelegate? tmpResultHandlerASyncReadVarAnyASync = ResultHandlerASyncReadVarAnyASync;
                                    if (tmpResultHandlerASyncReadVarAnyASync != null) 
                                        tmpResultHandlerASyncReadVarAnyASync(this, comingGoingFlag, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_ASYNC_WRITE_DATA_ANY_ASYNC) {
                                    ResultHandlerASyncWriteDataAnyASyncDelegate? tmpResultHandlerASyncWriteDataAnyASync = ResultHandlerASyncWriteDataAnyASync;
                                    if (tmpResultHandlerASyncWriteDataAnyASync != null) 
                                        tmpResultHandlerASyncWriteDataAnyASync(this, comingGoingFlag, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_ASYNC_WRITE_MASKED_DATA_ANY_ASYNC) {
                                    ResultHandlerASyncWriteMaskedDataAnyASyncDelegate? tmpResultHandlerASyncWriteMaskedDataAnyASync = ResultHandlerASyncWriteMaskedDataAnyASync;
                                    if (tmpResultHandlerASyncWriteMaskedDataAnyASync != null) 
                                        tmpResultHandlerASyncWriteMaskedDataAnyASync(this, comingGoingFlag, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_ASYNC_BLOCK_ERASE_ANY_ASYNC) {
                                    ResultHandlerASyncBlockEraseAnyASyncDelegate? tmpResultHandlerASyncBlockEraseAnyASync = ResultHandlerASyncBlockEraseAnyASync;
                                    if (tmpResultHandlerASyncBlockEraseAnyASync != null) 
                                        tmpResultHandlerASyncBlockEraseAnyASync(this, comingGoingFlag, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_ASYNC_LOCK_ANY_ASYNC) {
                                    ResultHandlerASyncLockAnyASyncDelegate? tmpResultHandlerASyncLockAnyASync = ResultHandlerASyncLockAnyASync;
                                    if (tmpResultHandlerASyncLockAnyASync != null) 
                                        tmpResultHandlerASyncLockAnyASync(this, comingGoingFlag, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_ASYNC_KILL_ANY_ASYNC) {
                                    ResultHandlerASyncKillAnyASyncDelegate? tmpResultHandlerASyncKillAnyASync = ResultHandlerASyncKillAnyASync;
                                    if (tmpResultHandlerASyncKillAnyASync != null) 
                                        tmpResultHandlerASyncKillAnyASync(this, comingGoingFlag, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_ASYNC_BLOCK_PERMALOCK_ANY_ASYNC) {
                                    ResultHandlerASyncBlockPermalockAnyASyncDelegate? tmpResultHandlerASyncBlockPermalockAnyASync = ResultHandlerASyncBlockPermalockAnyASync;
                                    if (tmpResultHandlerASyncBlockPermalockAnyASync != null) 
                                        tmpResultHandlerASyncBlockPermalockAnyASync(this, comingGoingFlag, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_ASYNC_AUTHENTICATE_ANY_ASYNC) {
                                    ResultHandlerASyncAuthenticateAnyASyncDelegate? tmpResultHandlerASyncAuthenticateAnyASync = ResultHandlerASyncAuthenticateAnyASync;
                                    if (tmpResultHandlerASyncAuthenticateAnyASync != null) 
                                        tmpResultHandlerASyncAuthenticateAnyASync(this, comingGoingFlag, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_ASYNC_UNTRACEABLE_ANY_ASYNC) {
                                    ResultHandlerASyncUntraceableAnyASyncDelegate? tmpResultHandlerASyncUntraceableAnyASync = ResultHandlerASyncUntraceableAnyASync;
                                    if (tmpResultHandlerASyncUntraceableAnyASync != null) 
                                        tmpResultHandlerASyncUntraceableAnyASync(this, comingGoingFlag, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_ASYNC_READ_BUFFER_ANY_ASYNC) {
                                    ResultHandlerASyncReadBufferAnyASyncDelegate? tmpResultHandlerASyncReadBufferAnyASync = ResultHandlerASyncReadBufferAnyASync;
                                    if (tmpResultHandlerASyncReadBufferAnyASync != null) 
                                        tmpResultHandlerASyncReadBufferAnyASync(this, comingGoingFlag, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_ASYNC_READ_AFTER_WRITE_ANY_ASYNC) {
                                    ResultHandlerASyncReadAfterWriteAnyASyncDelegate? tmpResultHandlerASyncReadAfterWriteAnyASync = ResultHandlerASyncReadAfterWriteAnyASync;
                                    if (tmpResultHandlerASyncReadAfterWriteAnyASync != null) 
                                        tmpResultHandlerASyncReadAfterWriteAnyASync(this, comingGoingFlag, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_ASYNC_SJ5511_ACTIVATE_SECURE_MODE_ANY_ASYNC) {
                                    ResultHandlerASyncSJ5511ActivateSecureModeAnyASyncDelegate? tmpResultHandlerASyncSJ5511ActivateSecureModeAnyASync = ResultHandlerASyncSJ5511ActivateSecureModeAnyASync;
                                    if (tmpResultHandlerASyncSJ5511ActivateSecureModeAnyASync != null) 
                                        tmpResultHandlerASyncSJ5511ActivateSecureModeAnyASync(this, comingGoingFlag, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_ASYNC_SJ5511_AUTHENTICATE_OBU_ANY_ASYNC) {
                                    ResultHandlerASyncSJ5511AuthenticateOBUAnyASyncDelegate? tmpResultHandlerASyncSJ5511AuthenticateOBUAnyASync = ResultHandlerASyncSJ5511AuthenticateOBUAnyASync;
                                    if (tmpResultHandlerASyncSJ5511AuthenticateOBUAnyASync != null) 
                                        tmpResultHandlerASyncSJ5511AuthenticateOBUAnyASync(this, comingGoingFlag, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_ASYNC_MULTI_READ_DATA_ANY_ASYNC) {
                                    ResultHandlerASyncMultiReadDataAnyASyncDelegate? tmpResultHandlerASyncMultiReadDataAnyASync = ResultHandlerASyncMultiReadDataAnyASync;
                                    if (tmpResultHandlerASyncMultiReadDataAnyASync != null) 
                                        tmpResultHandlerASyncMultiReadDataAnyASync(this, comingGoingFlag, extResultFlags, epclist);
                                }
                                else if (command == Constants.CMD_ASYNC_READ_AND_AUTHENTICATE_ANY_ASYNC) {
                                    ResultHandlerASyncReadAndAuthenticateAnyASyncDelegate? tmpResultHandlerASyncReadAndAuthenticateAnyASync = ResultHandlerASyncReadAndAuthenticateAnyASync;
                                    if (tmpResultHandlerASyncReadAndAuthenticateAnyASync != null) 
                                        tmpResultHandlerASyncReadAndAuthenticateAnyASync(this, comingGoingFlag, extResultFlags, epclist);
                                }
                            }
                        }
                        break;
                    // Layout: result, a four-byte little-endian byte count, then that many bytes.
                    // The data is taken only when the full count is present; otherwise the handler
                    // gets an empty list.
                    case Constants.CMD_HSM_ENCRYPT:
                        {
                            if (buffer.Length > 0) {
                                List<byte> encryptedData = new List<byte>();
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                if (buffer.Length > 3) {
                                    UInt32 byteCount = BinaryPrimitives.ReadUInt32LittleEndian(buffer);
                                    buffer = buffer.Slice(4);
                                    // The uint count is compared after widening, so a count larger
                                    // than what remains is turned down before the int cast below.
                                    // A count of 16 with 12 bytes left gives an empty list.
                                    if (buffer.Length >= byteCount) {
                                        encryptedData.AddRange(buffer.Slice(0, (int) byteCount));
                                        buffer = buffer.Slice((int) byteCount);
                                    }
                                }

                                ResultHandlerHSMEncryptDelegate? tmpResultHandlerHSMEncrypt = ResultHandlerHSMEncrypt;
                                if (tmpResultHandlerHSMEncrypt != null) 
                                    tmpResultHandlerHSMEncrypt(this, result, encryptedData);

                            }
                        }
                        break;
                    // The same count-prefixed layout as the encrypt reply, but for decrypted data.
                    case Constants.CMD_HSM_DECRYPT:
                        {
                            if (buffer.Length > 0) {
                                List<byte> decryptedData = new List<byte>();
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                if (buffer.Length > 3) {
                                    UInt32 byteCount = BinaryPrimitives.ReadUInt32LittleEndian(buffer);
                                    buffer = buffer.Slice(4);
                                    if (buffer.Length >= byteCount) {
                                        decryptedData.AddRange(buffer.Slice(0, (int) byteCount));
                                        buffer = buffer.Slice((int) byteCount);
                                    }
                                }

                                ResultHandlerHSMDecryptDelegate? tmpResultHandlerHSMDecrypt = ResultHandlerHSMDecrypt;
                                if (tmpResultHandlerHSMDecrypt != null) 
                                    tmpResultHandlerHSMDecrypt(this, result, decryptedData);

                            }
                        }
                        break;
                    // Random bytes use the same count-prefixed layout; a count of 0 gives an empty
                    // list.
                    case Constants.CMD_HSM_RAND:
                        {
                            if (buffer.Length > 0) {
                                List<byte> randomData = new List<byte>();
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                if (buffer.Length > 3) {
                                    UInt32 byteCount = BinaryPrimitives.ReadUInt32LittleEndian(buffer);
                                    buffer = buffer.Slice(4);
                                    if (buffer.Length >= byteCount) {
                                        randomData.AddRange(buffer.Slice(0, (int) byteCount));
                                        buffer = buffer.Slice((int) byteCount);
                                    }
                                }

                                ResultHandlerHSMGetRandomDataDelegate? tmpResultHandlerHSMGetRandomData = ResultHandlerHSMGetRandomData;
                                if (tmpResultHandlerHSMGetRandomData != null) 
                                    tmpResultHandlerHSMGetRandomData(this, result, randomData);

                            }
                        }
                        break;
                    // The challenge also uses the count-prefixed layout, and any bytes after the
                    // counted ones are ignored.
                    case Constants.CMD_HSM_GET_CHALLENGE:
                        {
                            if (buffer.Length > 0) {
                                List<byte> challenge = new List<byte>();
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                if (buffer.Length > 3) {
                                    UInt32 byteCount = BinaryPrimitives.ReadUInt32LittleEndian(buffer);
                                    buffer = buffer.Slice(4);
                                    if (buffer.Length >= byteCount) {
                                        challenge.AddRange(buffer.Slice(0, (int) byteCount));
                                        buffer = buffer.Slice((int) byteCount);
                                    }
                                }

                                ResultHandlerHSMGetChallengeDelegate? tmpResultHandlerHSMGetChallenge = ResultHandlerHSMGetChallenge;
                                if (tmpResultHandlerHSMGetChallenge != null) 
                                    tmpResultHandlerHSMGetChallenge(this, result, challenge);

                            }
                        }
                        break;
                    // A result-only reply to authentication.
                    case Constants.CMD_HSM_AUTHENTICATE:
                        {
                            if (buffer.Length > 0) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerHSMAuthenticateDelegate? tmpResultHandlerHSMAuthenticate = ResultHandlerHSMAuthenticate;
                                if (tmpResultHandlerHSMAuthenticate != null) 
                                    tmpResultHandlerHSMAuthenticate(this, result);

                            }
                        }
                        break;
                    // A result-only reply to storing the public certificate.
                    case Constants.CMD_HSM_SET_PUBLIC_CERTIFICATE:
                        {
                            if (buffer.Length > 0) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerHSMSetPublicCertificateDelegate? tmpResultHandlerHSMSetPublicCertificate = ResultHandlerHSMSetPublicCertificate;
                                if (tmpResultHandlerHSMSetPublicCertificate != null) 
                                    tmpResultHandlerHSMSetPublicCertificate(this, result);

                            }
                        }
                        break;
                    // A result-only reply to setting the wrapping key.
                    case Constants.CMD_HSM_SET_WRAPPING_KEY:
                        {
                            if (buffer.Length > 0) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerHSMSetWrappingKeyDelegate? tmpResultHandlerHSMSetWrappingKey = ResultHandlerHSMSetWrappingKey;
                                if (tmpResultHandlerHSMSetWrappingKey != null) 
                                    tmpResultHandlerHSMSetWrappingKey(this, result);

                            }
                        }
                        break;
                    // A result-only reply to setting the AES key.
                    case Constants.CMD_HSM_SET_AES_KEY:
                        {
                            if (buffer.Length > 0) {
                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                ResultHandlerHSMSetAESKeyDelegate? tmpResultHandlerHSMSetAESKey = ResultHandlerHSMSetAESKey;
                                if (tmpResultHandlerHSMSetAESKey != null) 
                                    tmpResultHandlerHSMSetAESKey(this, result);

                            }
                        }
                        break;
                    // dataLength is reported as sent, but the data list takes every byte after it,
                    // whatever that value is.
                    case Constants.CMD_KBRPT_INTER_PROC_COMM:
                        {
                            if (buffer.Length > 0) {
                                UInt16 dataLength = 0;
                                List<byte> data = new List<byte>();

                                ResultFlag result = (ResultFlag) buffer[0];
                                buffer = buffer.Slice(1);

                                if (buffer.Length > 1) {
                                    dataLength = BinaryPrimitives.ReadUInt16LittleEndian(buffer);
                                    buffer = buffer.Slice(2);
                                    data.AddRange(buffer);
                                    buffer = buffer.Slice(data.Count);
                                }

                                ResultHandlerKBRPTInterProcCommDelegate? tmpResultHandlerKBRPTInterProcComm = ResultHandlerKBRPTInterProcComm;
                                if (tmpResultHandlerKBRPTInterProcComm != null) 
                                    tmpResultHandlerKBRPTInterProcComm(this, result, dataLength, data);

                            }
                        }
                        break;
                    // An unsolicited device message: a 32-bit time code, then severity, message ID
                    // and coming/going flag, seven bytes in all. Shorter frames skip the handler.
                    case Constants.CMD_MESSAGE_FROM_ELVINOR:
                        {
                            if (buffer.Length > 6) {
                                UInt32 timeCode = BinaryPrimitives.ReadUInt32LittleEndian(buffer);
                                byte severity = buffer[4];
                                ErrorMessageID id = (ErrorMessageID) buffer[5];
                                ComingGoingFlag comingGoingFlag = (ComingGoingFlag) buffer[6];
                                buffer = buffer.Slice(7);

                                ResultHandlerMessageDelegate? tmpResultHandlerMessage = ResultHandlerMessage;
                                if (tmpResultHandlerMessage != null) 
                                    tmpResultHandlerMessage(this, timeCode, severity, id, comingGoingFlag);

                            }
                        }
                        break;
                    // Codes without a case are not dropped. The code and a copy of the remaining
                    // payload go to the custom-command handler.
                    default:
                        {
                            List<byte> response = new List<byte>();
                            // An empty payload still reaches the handler, as an empty list.
                            if (buffer.Length > 0) {
                                response.AddRange(buffer);
                                buffer = buffer.Slice(response.Count);
                            }

                            ResultHandlerReaderCustomCommand?.Invoke(this, command, response);
                        }
                        break;
                }
            }
        }
    }
}
