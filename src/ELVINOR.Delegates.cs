/*
 * Declares the callback signatures that ELVINOR uses to hand command results to application code.
 * This part of the partial class holds only nested delegate types, so outside code names them as
 * ELVINOR.ResultHandler…Delegate. Every signature returns void, so a handler cannot pass anything
 * back through a return value. All but the discovery callback receive the ELVINOR instance, which
 * lets one handler method serve several reader objects. Most then take a ResultFlag: tag-access
 * results add an ExtendedResultFlagMask and a read-only EPCListEntry collection, Gen2 and sequence
 * replies add a TagErrorCode, and plain getters pass only the value read.
 */
#region // ELVINOR

using System;
using System.Collections.Generic;

namespace BraviLio
{
    public partial class ELVINOR : IDisposable
    {

        #region // delegates

        /// <summary>
        /// Completion-only shape, where the handler learns just the ResultFlag. Many later types
        /// (CarrierOnOff, ClearErrorStatus, most Set* handlers) have this same two-parameter list
        /// but remain distinct delegate types. A method group converts to any of them, but a
        /// variable of one delegate type cannot be assigned to another without wrapping it.
        /// </summary>
        public delegate void ResultHandlerActivateBuzzerDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        /// <summary>
        /// The raw read carries a StartStopHeartbeatFlag beside the ResultFlag, so a handler has to
        /// look at both values to interpret a call instead of branching on ResultFlag alone.
        /// </summary>
        public delegate void ResultHandlerASyncReadDataRawSyncDelegate(ELVINOR elvinor, ResultFlag resultFlag, StartStopHeartbeatFlag startStopHeartbeatFlag);

        /// <summary>
        /// Asynchronous operations are split over two handler types. This AnyASync form carries a
        /// ComingGoingFlag in place of a ResultFlag, together with the mask and the tag list. The
        /// AnySync form below carries a ResultFlag and a StartStopHeartbeatFlag but no tags. Of the
        /// two, only this one carries an EPCListEntry collection.
        /// </summary>
        public delegate void ResultHandlerASyncReadDataUntilEndOfBankAnyASyncDelegate(ELVINOR elvinor, ComingGoingFlag enComingGoingFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerASyncReadDataUntilEndOfBankAnySyncDelegate(ELVINOR elvinor, ResultFlag resultFlag, StartStopHeartbeatFlag startStopHeartbeatFlag);

        /// <summary>
        /// Same split as the read-until-end-of-bank pair: ComingGoingFlag, mask and tags here;
        /// status and StartStopHeartbeatFlag in the AnySync type that follows.
        /// </summary>
        public delegate void ResultHandlerASyncReadVarAnyASyncDelegate(ELVINOR elvinor, ComingGoingFlag enComingGoingFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerASyncReadVarAnySyncDelegate(ELVINOR elvinor, ResultFlag resultFlag, StartStopHeartbeatFlag startStopHeartbeatFlag);

        /// <summary>
        /// The parameter list matches the other AnyASync types exactly, so only the delegate type
        /// name tells these handlers apart.
        /// </summary>
        public delegate void ResultHandlerASyncSJ5511ActivateSecureModeAnyASyncDelegate(ELVINOR elvinor, ComingGoingFlag enComingGoingFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);





        /// <summary>
        /// Carries only a ResultFlag. Nothing in the signature names the operation being stopped,
        /// so a handler that tracks several running operations must keep that context itself.
        /// </summary>
        public delegate void ResultHandlerASyncStopCommandDelegate(ELVINOR elvinor, ResultFlag resultFlag);



        /// <summary>
        /// Write results follow the same AnyASync/AnySync split as the reads. The tag list here
        /// comes with a ComingGoingFlag rather than a ResultFlag.
        /// </summary>
        public delegate void ResultHandlerASyncWriteDataAnyASyncDelegate(ELVINOR elvinor, ComingGoingFlag enComingGoingFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerASyncWriteDataAnySyncDelegate(ELVINOR elvinor, ResultFlag resultFlag, StartStopHeartbeatFlag startStopHeartbeatFlag);

        public delegate void ResultHandlerASyncWriteMaskedDataAnyASyncDelegate(ELVINOR elvinor, ComingGoingFlag enComingGoingFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerASyncWriteMaskedDataAnySyncDelegate(ELVINOR elvinor, ResultFlag resultFlag, StartStopHeartbeatFlag startStopHeartbeatFlag);

        public delegate void ResultHandlerCarrierOnOffDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        public delegate void ResultHandlerClearErrorStatusDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        /// <summary>
        /// Unlike the AnyASync shape, this tag-list result keeps a ResultFlag, so status, mask and
        /// tags reach the handler in one call.
        /// </summary>
        public delegate void ResultHandlerDirectBulkGetEPCsDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerEnterConfigPasswordDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        /// <summary>
        /// Sequence results carry two separate codes: a ResultFlag for the command and a
        /// TagErrorCode. A handler must check both before treating the sequence as successful. The
        /// kill and write sequences below use the same shape.
        /// </summary>
        public delegate void ResultHandlerExecuteAccessSequenceDelegate(ELVINOR elvinor, ResultFlag resultFlag, TagErrorCode tagErrorCode);

        public delegate void ResultHandlerExecuteKillSequenceDelegate(ELVINOR elvinor, ResultFlag resultFlag, TagErrorCode tagErrorCode);

        public delegate void ResultHandlerExecuteWriteSequenceDelegate(ELVINOR elvinor, ResultFlag resultFlag, TagErrorCode tagErrorCode);


        /// <summary>
        /// Only a ResultFlag comes back. The key is not passed to the handler.
        /// </summary>
        public delegate void ResultHandlerHSMSetAESKeyDelegate(ELVINOR elvinor, ResultFlag resultFlag);



        /// <summary>
        /// Each firmware update step reports through its own delegate type with only a ResultFlag,
        /// so the steps are told apart by which handler runs, not by the arguments.
        /// </summary>
        public delegate void ResultHandlerFirmwareUpdateFlashDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        public delegate void ResultHandlerFirmwareUpdatePrepareDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        public delegate void ResultHandlerFirmwareUpdateTransmitDataDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        /// <summary>
        /// There is no ELVINOR parameter here. Discovery reports a FoundReader that is not yet bound to
        /// a client instance.
        /// </summary>
        public delegate void ResultHandlerFoundReaderDelegate(FoundReader foundReader);

        /// <summary>
        /// The actionList number is passed back with the status. This lets one handler tell which
        /// list a result belongs to when several list commands are pending. Clear and Set below
        /// echo it the same way.
        /// </summary>
        public delegate void ResultHandlerGPIOAddActionToActionlistDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte actionList);

        /// <summary>
        /// The ioCard, input and edge values come back as three separate bytes, each from 0 to 255.
        /// </summary>
        public delegate void ResultHandlerGPIOAssignInputToActionlistDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte ioCard, byte input, byte edge);

        public delegate void ResultHandlerGPIOClearActionlistDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte actionList);

        /// <summary>
        /// Actions arrive as a collection of byte collections, one inner collection per action.
        /// Each inner collection has its own Count, so a handler must not assume every action is
        /// the same length.
        /// </summary>
        public delegate void ResultHandlerGPIOGetActionlistDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte actionList, IReadOnlyCollection<IReadOnlyCollection<byte>> actions);

        /// <summary>
        /// One call delivers five ushort values for a single ioCard. The inputs come physical,
        /// logical, debounced, while the outputs come logical first, then physical, which is the
        /// reverse order. A positional lambda must follow the declared order or it will swap the
        /// two output values.
        /// </summary>
        public delegate void ResultHandlerGPIOGetIODataDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte ioCard, ushort physicalInputs, ushort logicalInputs, ushort debouncedInputs, ushort logicalOutputs, ushort physicalOutputs);

        public delegate void ResultHandlerGPIOSetActionlistDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte actionList);

        public delegate void ResultHandlerGPIOSetOutputDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte ioCard, byte output);

        /// <summary>
        /// The three counts are bytes, so each lies between 0 and 255, and no ResultFlag is
        /// supplied with them.
        /// </summary>
        public delegate void ResultHandlerGetASyncObservedListParametersDelegate(ELVINOR elvinor, byte glimpsedTimeoutCount, byte observedThresholdCount, byte observedTimeoutCount);

        /// <summary>
        /// Plain getters like this one deliver only the value read. With no ResultFlag among the
        /// arguments, the handler cannot learn from them whether the read succeeded.
        /// </summary>
        public delegate void ResultHandlerGetActiveParameterSetDelegate(ELVINOR elvinor, byte activeParameterSet);

        public delegate void ResultHandlerGetAntennaListDelegate(ELVINOR elvinor, byte portMask);

        /// <summary>
        /// cableLoss is an unsigned byte (0 to 255), while antennaGain is an sbyte (−128 to 127),
        /// so the gain may arrive negative. Store it in a signed type to keep that sign.
        /// </summary>
        public delegate void ResultHandlerGetCableLossAndAntennaGainDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte port, byte cableLoss, sbyte antennaGain);

        /// <summary>
        /// The list getter pairs a ResultFlag with a collection of standards. The single-standard
        /// getter below delivers one CommunicationStandard and no status.
        /// </summary>
        public delegate void ResultHandlerGetCommunicationStandardListDelegate(ELVINOR elvinor, ResultFlag resultFlag, IReadOnlyCollection<CommunicationStandard> communicationStandardList);

        public delegate void ResultHandlerGetCommunicationStandardDelegate(ELVINOR elvinor, CommunicationStandard enCommunicationStandard);

        public delegate void ResultHandlerGetDefaultParameterSetDelegate(ELVINOR elvinor, byte defaultParameterSet);

        public delegate void ResultHandlerGetDeviceTypeNumberDelegate(ELVINOR elvinor, ResultFlag resultFlag, string typeNumber);

        /// <summary>
        /// Serial number and revision arrive as two separate strings beside the ResultFlag.
        /// </summary>
        public delegate void ResultHandlerGetDeviceSerialNumberDelegate(ELVINOR elvinor, ResultFlag resultFlag, string serialNumber, string revision);

        /// <summary>
        /// The port comes back with erpPower, both as bytes, so a reply can be matched to the port
        /// it concerns.
        /// </summary>
        public delegate void ResultHandlerGetERPPowerDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte port, byte erpPower);

        public delegate void ResultHandlerGetETSIPortChannelListDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte port, IReadOnlyCollection<byte> channelList);

        /// <summary>
        /// The whole error status arrives as one 32-bit uint, with no ResultFlag.
        /// </summary>
        public delegate void ResultHandlerGetErrorStatusDelegate(ELVINOR elvinor, uint errorStatus);

        public delegate void ResultHandlerGetExtendedResultFlagDelegate(ELVINOR elvinor, ExtendedResultFlagMask extendedResultFlagMask);

        /// <summary>
        /// modules is a read-only string collection whose length can vary, passed next to the two
        /// single description strings.
        /// </summary>
        public delegate void ResultHandlerGetHwVersionDelegate(ELVINOR elvinor, string cpuDescription, string paDescription, IReadOnlyCollection<string> modules);

        public delegate void ResultHandlerGetInitialQDelegate(ELVINOR elvinor, byte initialQ);

        public delegate void ResultHandlerGetLEDModeDelegate(ELVINOR elvinor, ResultFlag resultFlag, LEDMode ledMode);

        public delegate void ResultHandlerGetLicenseKeyDelegate(ELVINOR elvinor, string licenseKey);

        public delegate void ResultHandlerGetMaxAirCommErrorsDelegate(ELVINOR elvinor, byte maxAirCommErrors);

        /// <summary>
        /// Three byte limits come back for the echoed port, so each limit is capped at 255.
        /// </summary>
        public delegate void ResultHandlerGetMaxPowerLimitsDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte port, byte antennaERP, byte antennaConducted, byte portConducted);

        public delegate void ResultHandlerGetModeDelegate(ELVINOR elvinor, CommandFunctionMode commandFunctionMode);

        /// <summary>
        /// The two readings differ in type: noiseValue is an unsigned byte (0 to 255), while
        /// noiseLevel is a signed 16-bit short, so only noiseLevel can go below zero.
        /// </summary>
        public delegate void ResultHandlerGetNoiseValueDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte noiseValue, short noiseLevel);

        /// <summary>
        /// Every parameter read by ConfigID arrives as a UInt32 together with its ConfigID, so one
        /// handler can serve reads of different parameters. It must then convert the value to the
        /// parameter's own type.
        /// </summary>
        public delegate void ResultHandlerGetParameterByConfigIDDelegate(ELVINOR elvinor, ResultFlag resultFlag, ConfigID configID, UInt32 value);

        public delegate void ResultHandlerGetPortMultiplexSequenceAndExposureTimeDelegate(ELVINOR elvinor, IReadOnlyCollection<PortMultiplexAndExposureTimeListEntry> portMultiplexAndExposureTimeList);

        public delegate void ResultHandlerGetProfileListDelegate(ELVINOR elvinor, IReadOnlyCollection<ProfileListEntry> profileList);

        public delegate void ResultHandlerGetProfileDelegate(ELVINOR elvinor, byte profile);

        public delegate void ResultHandlerGetQueryXYDelegate(ELVINOR elvinor, ResultFlag resultFlag, IReadOnlyCollection<QueryXY> queryXY);

        /// <summary>
        /// Sel, Session and Target arrive as three separate enum values without a ResultFlag. The
        /// matching Set handler returns only a status.
        /// </summary>
        public delegate void ResultHandlerGetSelSessionAndTargetDelegate(ELVINOR elvinor, Sel sel, Session session, Target target);

        /// <summary>
        /// maskBitLength is a byte, so it cannot exceed 255, while bitPointer is a 32-bit UInt32.
        /// The mask bytes arrive as their own read-only collection after these scalars.
        /// </summary>
        public delegate void ResultHandlerGetSelectFilterDataDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte filter, OnOffFlag enOnOffFlag, byte target, byte action, TagMemoryBank tagMemoryBank, UInt32 bitPointer, byte maskBitLength,
            IReadOnlyCollection<byte> mask);

        public delegate void ResultHandlerGetSelectFilterOnOffDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte filter, OnOffFlag onOffFlag);

        /// <summary>
        /// Both version handlers begin with the same three UInt16 fields. This one ends in a
        /// numeric UInt32 build; the Ex form ends in a string hash, so only the first three fields
        /// compare the same way across the two.
        /// </summary>
        public delegate void ResultHandlerGetSwVersionDelegate(ELVINOR elvinor, UInt16 high, UInt16 low, UInt16 sub, UInt32 build);

        public delegate void ResultHandlerGetSwVersionExDelegate(ELVINOR elvinor, UInt16 high, UInt16 low, UInt16 sub, string hash);

        /// <summary>
        /// Int16 is signed, so the temperature can be negative, within −32768 to 32767.
        /// </summary>
        public delegate void ResultHandlerGetTemperatureDelegate(ELVINOR elvinor, Int16 temperature);

        /// <summary>
        /// A signed Int32 count of seconds reaches at most 2,147,483,647, roughly 68 years.
        /// </summary>
        public delegate void ResultHandlerGetTimeDelegate(ELVINOR elvinor, Int32 seconds);

        /// <summary>
        /// A UInt32 holds at most 4,294,967,295. In milliseconds that is about 49.7 days of uptime,
        /// whereas the seconds form below spans about 136 years.
        /// </summary>
        public delegate void ResultHandlerGetUptimeInMillisecondsDelegate(ELVINOR elvinor, UInt32 uptimeInMilliseconds);

        public delegate void ResultHandlerGetUptimeInSecondsDelegate(ELVINOR elvinor, UInt32 uptimeInSeconds);



        /// <summary>
        /// The cryptographic handlers here each return their result bytes as a read-only collection
        /// next to the ResultFlag.
        /// </summary>
        public delegate void ResultHandlerHSMDecryptDelegate(ELVINOR elvinor, ResultFlag resultFlag, IReadOnlyCollection<byte> plaintext);

        public delegate void ResultHandlerHSMEncryptDelegate(ELVINOR elvinor, ResultFlag resultFlag, IReadOnlyCollection<byte> ciphertext);

        public delegate void ResultHandlerHSMGetChallengeDelegate(ELVINOR elvinor, ResultFlag resultFlag, IReadOnlyCollection<byte> challenge);

        public delegate void ResultHandlerHSMGetRandomDataDelegate(ELVINOR elvinor, ResultFlag resultFlag, IReadOnlyCollection<byte> randomData);

        /// <summary>
        /// Internal errors carry no ResultFlag; the InternalError value is the only information
        /// passed.
        /// </summary>
        public delegate void ResultHandlerInternalErrorDelegate(ELVINOR elvinor, InternalError internalError);

        /// <summary>
        /// The ushort clientID comes back with the payload bytes, so replies can be routed per
        /// client.
        /// </summary>
        public delegate void ResultHandlerKBRPTInterProcCommDelegate(ELVINOR elvinor, ResultFlag resultFlag, ushort clientID, IReadOnlyCollection<byte> data);

        public delegate void ResultHandlerKRAIGetPortInfoDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte port, ushort antennaID, byte antennaCount);

        /// <summary>
        /// The fields match GetSwVersion, but a ResultFlag comes first, so the two handler types
        /// are not interchangeable.
        /// </summary>
        public delegate void ResultHandlerKRAIGetSwVersionDelegate(ELVINOR elvinor, ResultFlag resultFlag, UInt16 high, UInt16 low, UInt16 sub, UInt32 build);

        public delegate void ResultHandlerKRAIInitializePortDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte port);

        public delegate void ResultHandlerKRAISetLEDDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte port, byte ledNumber);

        public delegate void ResultHandlerLoadFactoryDefaultsDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        /// <summary>
        /// The measurement handlers here deliver a single float and no status.
        /// </summary>
        public delegate void ResultHandlerMeasureRxPowerDelegate(ELVINOR elvinor, float rxPower);

        public delegate void ResultHandlerMeasureTxPowerDelegate(ELVINOR elvinor, float txPower);

        public delegate void ResultHandlerMeasureVSWRDelegate(ELVINOR elvinor, float vswr);

        /// <summary>
        /// ComingGoingFlag also appears in the AnyASync handlers. Here it comes with a UInt32
        /// timestamp, a byte messageType and an ErrorMessageID.
        /// </summary>
        public delegate void ResultHandlerMessageDelegate(ELVINOR elvinor, UInt32 timestamp, byte messageType, ErrorMessageID errorMessageID, ComingGoingFlag comingGoingFlag);

        public delegate void ResultHandlerOpenNonInventoriedTagAndSJ5511AuthenticateOBUDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerOpenNonInventoriedTagDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerOpenSpecificTagDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        /// <summary>
        /// No ResultFlag is supplied; the handler gets only the ushort commandID and the raw reply
        /// bytes.
        /// </summary>
        public delegate void ResultHandlerReaderCustomCommandDelegate(ELVINOR elvinor, ushort commandID, IReadOnlyCollection<byte> data);

        public delegate void ResultHandlerRebootSystemDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        public delegate void ResultHandlerSaveActiveParameterSetDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        /// <summary>
        /// The frequency (uint) and channelTime (ushort) are passed back with the status.
        /// </summary>
        public delegate void ResultHandlerSelectFrequencyAndSwitchCarrierOnDelegate(ELVINOR elvinor, ResultFlag resultFlag, uint frequency, ushort channelTime);


        /// <summary>
        /// The Set* handlers that follow mostly receive only a ResultFlag. Those keyed by port,
        /// filter, LED number or ConfigID also get that key back, so a result can be matched to its
        /// request.
        /// </summary>
        public delegate void ResultHandlerSetASyncObservedListParametersDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        public delegate void ResultHandlerSetActiveParameterSetDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        public delegate void ResultHandlerSetAntennaDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        public delegate void ResultHandlerSetCableLossAndAntennaGainDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte port);

        public delegate void ResultHandlerSetCommunicationStandardDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        public delegate void ResultHandlerSetConfigPasswordDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        public delegate void ResultHandlerSetDefaultParameterSetDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        public delegate void ResultHandlerSetERPPowerDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte port);

        public delegate void ResultHandlerSetETSIPortChannelListDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte port);

        public delegate void ResultHandlerSetExtendedResultFlagDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        public delegate void ResultHandlerSetFrequencyDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        public delegate void ResultHandlerSetInitialQDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        public delegate void ResultHandlerSetLEDDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte ledNumber);

        public delegate void ResultHandlerSetLEDModeDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        public delegate void ResultHandlerSetLicenseKeyDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        public delegate void ResultHandlerSetMaxAirCommErrorsDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        public delegate void ResultHandlerSetModeDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        /// <summary>
        /// The ConfigID is echoed so that one handler can serve writes to several parameters.
        /// </summary>
        public delegate void ResultHandlerSetParameterByConfigIDDelegate(ELVINOR elvinor, ResultFlag resultFlag, ConfigID configID);

        public delegate void ResultHandlerSetPortMultiplexSequenceAndExposureTimeDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        public delegate void ResultHandlerSetProfileDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        public delegate void ResultHandlerSetQueryXYDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        public delegate void ResultHandlerSetSelSessionAndTargetDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        public delegate void ResultHandlerSetSelectFilterDataDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte filter);

        public delegate void ResultHandlerSetSelectFilterOnOffDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte filter);

        public delegate void ResultHandlerSetTimeDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        public delegate void ResultHandlerStartInventoryDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        /// <summary>
        /// Every Sync handler from here through the masked-write pair has the same parameters:
        /// ResultFlag, ExtendedResultFlagMask and a read-only EPCListEntry collection. The Any and
        /// Specific variants differ only by type name.
        /// </summary>
        public delegate void ResultHandlerSyncAuthenticateAnyDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncAuthenticateSpecificDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncBlockEraseAnyDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncBlockEraseSpecificDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncBlockPermalockAnyDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncBlockPermalockSpecificDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncBulkGetEPCsDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncGetEPCsDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncKillAnyDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncKillSpecificDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncLockAnyDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncLockSpecificDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncMultiReadDataAnyDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncMultiReadDataSpecificDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncRSSILedBarSpecificDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncReadAfterWriteAnyDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncReadAfterWriteSpecificDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncReadAndAuthenticateAnyDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncReadAndAuthenticateSpecificDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncReadBufferAnyDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncReadBufferSpecificDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncReadDataAnyDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncReadDataSpecificDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncReadDataUntilEndOfBankAnyDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncReadDataUntilEndOfBankSpecificDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncReadVarAnyDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncReadVarSpecificDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncSJ5511ActivateSecureModeAnyDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncSJ5511ActivateSecureModeSpecificDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncSJ5511AuthenticateOBUAnyDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);


        public delegate void ResultHandlerSyncSJ5511AuthenticateOBUSpecificDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncSendChallengeAndGetResponseAnyDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncUntraceableAnyDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncUntraceableSpecificDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncWriteDataAnyDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncWriteDataSpecificDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncWriteEPCSpecificDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        /// <summary>
        /// Even the single-tag write hands back a collection rather than one entry, so a handler
        /// should check Count instead of assuming exactly one tag.
        /// </summary>
        public delegate void ResultHandlerSyncWriteEPCToSingleTagDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncWriteMaskedDataAnyDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        public delegate void ResultHandlerSyncWriteMaskedDataSpecificDelegate(ELVINOR elvinor, ResultFlag resultFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);

        /// <summary>
        /// pc arrives as a read-only collection of ushort values rather than a single value,
        /// followed by an EPC object.
        /// </summary>
        public delegate void ResultHandlerTxGen2CommandACKDelegate(ELVINOR elvinor, ResultFlag resultFlag, IReadOnlyCollection<ushort> pc, EPC epc);

        public delegate void ResultHandlerTxGen2CommandAccessDelegate(ELVINOR elvinor, ResultFlag resultFlag, ushort rn);

        /// <summary>
        /// Both a ushort dataLength and a byte collection are passed. The signature does not tie
        /// dataLength to the collection's Count, so the two values should not be treated as
        /// interchangeable.
        /// </summary>
        public delegate void ResultHandlerTxGen2CommandAuthenticateDelegate(ELVINOR elvinor, ResultFlag resultFlag, TagErrorCode tagErrorCode, ushort dataLength, IReadOnlyCollection<byte> data);

        /// <summary>
        /// Tag-command replies like this carry ResultFlag, TagErrorCode and a ushort tagHandle.
        /// BlockWrite, Kill and Lock below use the identical list.
        /// </summary>
        public delegate void ResultHandlerTxGen2CommandBlockEraseDelegate(ELVINOR elvinor, ResultFlag resultFlag, TagErrorCode tagErrorCode, ushort tagHandle);

        public delegate void ResultHandlerTxGen2CommandBlockWriteDelegate(ELVINOR elvinor, ResultFlag resultFlag, TagErrorCode tagErrorCode, ushort tagHandle);

        public delegate void ResultHandlerTxGen2CommandCustomCommandDelegate(ELVINOR elvinor, ResultFlag resultFlag, IReadOnlyCollection<byte> data);

        public delegate void ResultHandlerTxGen2CommandKillDelegate(ELVINOR elvinor, ResultFlag resultFlag, TagErrorCode tagErrorCode, ushort tagHandle);

        public delegate void ResultHandlerTxGen2CommandLockDelegate(ELVINOR elvinor, ResultFlag resultFlag, TagErrorCode tagErrorCode, ushort tagHandle);

        public delegate void ResultHandlerTxGen2CommandNAKDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        /// <summary>
        /// Each of the three query replies returns a UInt16 rn16 next to the status.
        /// </summary>
        public delegate void ResultHandlerTxGen2CommandQueryAdjustDelegate(ELVINOR elvinor, ResultFlag resultFlag, UInt16 rn16);

        public delegate void ResultHandlerTxGen2CommandQueryDelegate(ELVINOR elvinor, ResultFlag resultFlag, UInt16 rn16);

        public delegate void ResultHandlerTxGen2CommandQueryRepDelegate(ELVINOR elvinor, ResultFlag resultFlag, UInt16 rn16);

        /// <summary>
        /// Read data arrives as 16-bit words, not bytes. A 4-word read yields a Count of 4 but 8
        /// bytes, so a byte consumer must split each word using a byte order of its choice.
        /// </summary>
        public delegate void ResultHandlerTxGen2CommandReadDelegate(ELVINOR elvinor, ResultFlag resultFlag, TagErrorCode tagErrorCode, UInt16 tagHandle, IReadOnlyCollection<UInt16> data);

        public delegate void ResultHandlerTxGen2CommandReqRNDelegate(ELVINOR elvinor, ResultFlag resultFlag, UInt16 rn);

        public delegate void ResultHandlerTxGen2CommandSelectDelegate(ELVINOR elvinor, ResultFlag resultFlag);

        /// <summary>
        /// UInt16 and ushort name the same type, so this signature matches the BlockErase,
        /// BlockWrite, Kill and Lock handlers exactly.
        /// </summary>
        public delegate void ResultHandlerTxGen2CommandWriteDelegate(ELVINOR elvinor, ResultFlag resultFlag, TagErrorCode tagErrorCode, UInt16 tagHandle);

        /// <summary>
        /// Besides the two error codes, this reply passes a bool and the ciphertext as a read-only
        /// byte collection.
        /// </summary>
        public delegate void ResultHandlerTxSJ5511AuthenticateOBUDelegate(ELVINOR elvinor, ResultFlag resultFlag, TagErrorCode tagErrorCode, bool tc, IReadOnlyCollection<byte> ciphertext);

        #endregion // delegates
        
    }
}

#endregion // ELVINOR
