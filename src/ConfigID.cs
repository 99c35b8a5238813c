namespace BraviLio
{
    /// <summary>
    /// Each value packs its own description into 32 bits: bit 31 sign, bits 28-30 data type, bits
    /// 22-27 size, bits 16-21 unit, bits 12-15 group and bits 0-11 the number within the group. The
    /// masks in ConfigIDGroupType split a value into these fields, so a new ID must be built from
    /// those fields and not picked freely.
    /// </summary>
    public enum ConfigID : uint
    {
        /// <summary>
        /// Worked decode of 0x10400000: data type field 1 is byte, size field 1 is one byte, unit 0
        /// is none, group 0 is global, number 0. The trailing comment calls it boolean, so the
        /// comment and the bits do not always agree on type.
        /// </summary>
        GlobalDefaultParameterSet = 0x10400000, // boolean
        GlobalTCPMinDelayACKTime = 0x10440001, // 0.1 ms
        GlobalTCPMaxDelayACKTime = 0x10440002, // 0.1 ms
        /// <summary>
        /// Worked decode of 0x10411000: byte type, size 1, unit 1, group 1 (RF interface), number
        /// 0. The ERP unit is not in the bits here, so the unit in the comment cannot be read back
        /// from the code.
        /// </summary>
        RFInterfaceERPPower1 = 0x10411000, // 0.25 dBm ERP
        RFInterfaceERPPower2 = 0x10411001, // 0.25 dBm ERP
        RFInterfaceERPPower3 = 0x10411002, // 0.25 dBm ERP
        RFInterfaceERPPower4 = 0x10411003, // 0.25 dBm ERP
        RFInterfaceERPPower5 = 0x10411004, // 0.25 dBm ERP
        RFInterfaceERPPower6 = 0x10411005, // 0.25 dBm ERP
        RFInterfaceERPPower7 = 0x10411006, // 0.25 dBm ERP
        RFInterfaceERPPower8 = 0x10411007, // 0.25 dBm ERP
#pragma warning disable CS0618
        /// <summary>
        /// The data type field here is 0 (bool) but the top byte is 0x00, so the size field is 1
        /// and the group is 1; the leading 0x00 holds for every boolean entry in this enum.
        /// </summary>
        RFInterfaceActivateSelfJammerCancelation = 0x00401017, // boolean, obsolete in ELVINOR 5
        RFInterfaceActivateTunableMatchingNetwork = 0x00401018, // boolean, obsolete in ELVINOR 5
        /// <summary>
        /// 0x20841019 decodes as word type, size 2, unit 4 (milliseconds) and group 1. The comment
        /// gives 0.1 ms steps, so the step size is not carried in the unit field.
        /// </summary>
        RFInterfaceScanIntervalSelfJammerCancelation = 0x20841019, // 0.1 ms, obsolete in ELVINOR 5
        RFInterfaceActivateAutomaticIsolationControl = 0x0040101A, // boolean, obsolete in ELVINOR 5
        RFInterfaceMultiplexingAntennaPort1 = 0x1040101E, // number
        RFInterfaceMultiplexingAntennaPort2 = 0x1040101F, // number
        RFInterfaceMultiplexingAntennaPort3 = 0x10401020, // number
        RFInterfaceMultiplexingAntennaPort4 = 0x10401021, // number
        RFInterfaceMultiplexingAntennaPort5 = 0x10401022, // number
        RFInterfaceMultiplexingAntennaPort6 = 0x10401023, // number
        RFInterfaceMultiplexingAntennaPort7 = 0x10401024, // number
        RFInterfaceMultiplexingAntennaPort8 = 0x10401025, // number
        RFInterfaceMultiplexingExposureTime1 = 0x20841032, // 0.1 ms
        RFInterfaceMultiplexingExposureTime2 = 0x20841033, // 0.1 ms
        RFInterfaceMultiplexingExposureTime3 = 0x20841034, // 0.1 ms
        RFInterfaceMultiplexingExposureTime4 = 0x20841035, // 0.1 ms
        RFInterfaceMultiplexingExposureTime5 = 0x20841036, // 0.1 ms
        RFInterfaceMultiplexingExposureTime6 = 0x20841037, // 0.1 ms
        RFInterfaceMultiplexingExposureTime7 = 0x20841038, // 0.1 ms
        RFInterfaceMultiplexingExposureTime8 = 0x20841039, // 0.1 ms
        RFInterfaceCableLoss1 = 0x10421046, // 0.25 dB
        RFInterfaceCableLoss2 = 0x10421047, // 0.25 dB
        RFInterfaceCableLoss3 = 0x10421048, // 0.25 dB
        RFInterfaceCableLoss4 = 0x10421049, // 0.25 dB
        RFInterfaceCableLoss5 = 0x1042104A, // 0.25 dB
        RFInterfaceCableLoss6 = 0x1042104B, // 0.25 dB
        RFInterfaceCableLoss7 = 0x1042104C, // 0.25 dB
        RFInterfaceCableLoss8 = 0x1042104D, // 0.25 dB
        /// <summary>
        /// Bit 31 is set in 0x9043105A, which marks it as signed; the unit field is 3 (0.25 dBi).
        /// Antenna gain is the only family here with the sign bit set.
        /// </summary>
        RFInterfaceAntennaGain1 = 0x9043105A, // 0.25 dBi C
        RFInterfaceAntennaGain2 = 0x9043105B, // 0.25 dBi C
        RFInterfaceAntennaGain3 = 0x9043105C, // 0.25 dBi C
        RFInterfaceAntennaGain4 = 0x9043105D, // 0.25 dBi C
        RFInterfaceAntennaGain5 = 0x9043105E, // 0.25 dBi C
        RFInterfaceAntennaGain6 = 0x9043105F, // 0.25 dBi C
        RFInterfaceAntennaGain7 = 0x90431060, // 0.25 dBi C
        RFInterfaceAntennaGain8 = 0x90431061, // 0.25 dBi C
        RFInterfaceRSSIThreshold1 = 0x1040106E, // 0.25 dBm
        RFInterfaceRSSIThreshold2 = 0x1040106F, // 0.25 dBm
        RFInterfaceRSSIThreshold3 = 0x10401070, // 0.25 dBm
        RFInterfaceRSSIThreshold4 = 0x10401071, // 0.25 dBm
        RFInterfaceRSSIThreshold5 = 0x10401072, // 0.25 dBm
        RFInterfaceRSSIThreshold6 = 0x10401073, // 0.25 dBm
        RFInterfaceRSSIThreshold7 = 0x10401074, // 0.25 dBm
        RFInterfaceRSSIThreshold8 = 0x10401075, // 0.25 dBm
        RFInterfaceEnableRSSIThresholdAtSpecificCmds = 0x004010AA, // boolean
        RFInterfaceFlashWriteAdditionalPower = 0x104210AB, // 0.25 dBm
        RFInterfaceFlashReadAdditionalPower = 0x104210AC, // 0.25 dBm
        RFInterfaceRxBypassEnable = 0x0040110E, // boolean
        RFInterfaceRxPreampEnable = 0x0040110F, // boolean
        /// <summary>
        /// 0xA0811110 is signed, word type, size 2, unit 1 and group 1, so a negative attenuation
        /// value is possible and must be handled as a signed 16-bit number.
        /// </summary>
        RFInterfaceRxAttenuationValue = 0xA0811110, // 0.25 dB
        TagCommUsePilotTone = 0x00402000, // boolean, obsolete and non functional in ELVINOR 5
        TagCommInitialQ = 0x10402001, // number
        TagCommSession = 0x10402002, // number
        TagCommMaxErrors = 0x10402003, // number
        TagCommCommunicationProfile = 0x10402004, // number
        TagCommCommunicationStandard = 0x10402005, // number
        TagCommIntelligentWrite = 0x00402006, // boolean
        TagCommVerifyWrite = 0x00402007, // boolean
        TagCommQueryTarget = 0x10402008, // number
        TagCommQuerySel = 0x10402009, // number
        TagCommTransmitGetEPCsPreSelect = 0x0040200B, // boolean, obsolete in ELVINOR 5
        TagCommTransmitSelectIfNoFilterIsOn = 0x0040200C, // boolean
        TagCommUseBlockWrite = 0x0040200E, // boolean
        TagCommDisableReceivingNXPReadProtectedTags = 0x0040200F, // boolean
        TagCommDisableTemporaryTagListOnTagPasswordAccess = 0x00402012, // boolean
        /// <summary>
        /// The size field here is 2 but the unit field is 9 (microseconds), not the 0.1 ms the
        /// comment gives.
        /// </summary>
        TagCommExtendCarrierSettlingTime = 0x20892013, // 0.1 ms
        TagCommExtendT4TimeAfterSelect = 0x20892014, // 0.1 ms
        /// <summary>
        /// These are unit 4 (milliseconds) with word size, so the largest value that fits is 65535.
        /// </summary>
        TagCommInventoryCutoffTime1 = 0x2084201E, // ms
        TagCommInventoryCutoffTime2 = 0x2084201F, // ms
        TagCommInventoryCutoffTime3 = 0x20842020, // ms
        TagCommInventoryCutoffTime4 = 0x20842021, // ms
        TagCommInventoryCutoffTime5 = 0x20842022, // ms
        TagCommInventoryCutoffTime6 = 0x20842023, // ms
        TagCommInventoryCutoffTime7 = 0x20842024, // ms
        TagCommInventoryCutoffTime8 = 0x20842025, // ms
        TagCommExtendT4TimeAfterChallenge = 0x20892026, // 0.1 ms
        TagCommCommunicationProfileSRM1 = 0x10402027, // number
        TagCommCommunicationProfileSRM2 = 0x10402028, // number
        TagCommCommunicationAutoQ = 0x00402029, // boolean
        ObservedListObservedThresholdCount = 0x10403001, // number
        ObservedListObservedTimeoutCount = 0x10403002, // number
        ObservedListMaxNumberOfCommandAttempts = 0x10403004, // number
        HostCommExtendedResultFlag = 0x10404000, // number
        HostCommAntennaIndependentOperation = 0x00404001, // boolean
        /// <summary>
        /// The unit field of 0x10404002 is 0, so the 0.25 dB step of the comment is not carried in
        /// the ID.
        /// </summary>
        HostCommASyncAdditionalRSSIDataDeliveryDelta = 0x10404002, // 0.25 dB
        HostCommUseMillisecondsAsTimestamp = 0x00404003, // boolean
        HostCommASyncHeartbeatInterval = 0x20804004, // seconds
        HostCommUseMultipleCommandQueues = 0x00404005, // boolean
#pragma warning restore CS0618
        /// <summary>
        /// Group field 5 (ETSI), the only entry in that group. It sits outside the CS0618
        /// suppression, so it is the one entry here that still reports obsolete use.
        /// </summary>
        ETSIActiveChannels = 0x20805098, // number, obsolete but still available in ELVINOR 5
#pragma warning disable CS0618
        /// <summary>
        /// 0x31076000 has data type 3 (dword) and size 4; a frequency in Hz needs all 32 bits. The
        /// unit field is 7 (kHz) even though the value is in Hz.
        /// </summary>
        CommStandardCenterFreqCH0 = 0x31076000, // Hz
        CommStandardChannelWidth = 0x20876001, // kHZ
        CommStandardMaxChannelTime = 0x20846002, // ms
        CommStandardMinChannelWaitTime = 0x20846003, // ms
        CommStandardFirstChannel = 0x10406004, // number
        CommStandardLastChannel = 0x10406005, // number
        CommStandardUseLBT = 0x00406006, // boolean
        /// <summary>
        /// Signed word with unit 1 (0.25 dBm), so the LBT threshold may be negative.
        /// </summary>
        CommStandardLBTThreshold = 0xA0816007, // 0.25 dBm
        CommStandardVietnamActiveChannels = 0x10406008, // number, obsolete but still available in ELVINOR 5
        /// <summary>
        /// Group field 7 (KRAI). The port entries are spaced so that each port's LED block starts
        /// 0x1E numbers after the one before, with a gap between the function and the switch-off
        /// entries.
        /// </summary>
        KRAIAntennaPropertyAntennaPort1 = 0x10407000, // number
        KRAIAntennaPropertyAntennaPort2 = 0x10407001, // number
        KRAIAntennaPropertyAntennaPort3 = 0x10407002, // number
        KRAIAntennaPropertyAntennaPort4 = 0x10407003, // number
        KRAIAntennaPropertyAntennaPort5 = 0x10407004, // number
        KRAIAntennaPropertyAntennaPort6 = 0x10407005, // number
        KRAIAntennaPropertyAntennaPort7 = 0x10407006, // number
        KRAIAntennaPropertyAntennaPort8 = 0x10407007, // number
        KRAIJumpercableCableLossAntennaPort1 = 0x10427014, // 0.25 dB
        KRAIJumpercableCableLossAntennaPort2 = 0x10427015, // 0.25 dB
        KRAIJumpercableCableLossAntennaPort3 = 0x10427016, // 0.25 dB
        KRAIJumpercableCableLossAntennaPort4 = 0x10427017, // 0.25 dB
        KRAIJumpercableCableLossAntennaPort5 = 0x10427018, // 0.25 dB
        KRAIJumpercableCableLossAntennaPort6 = 0x10427019, // 0.25 dB
        KRAIJumpercableCableLossAntennaPort7 = 0x1042701A, // 0.25 dB
        KRAIJumpercableCableLossAntennaPort8 = 0x1042701B, // 0.25 dB
        KRAILED1OutputFunctionAntennaPort1 = 0x10407028, // number
        KRAILED2OutputFunctionAntennaPort1 = 0x10407029, // number
        KRAILED3OutputFunctionAntennaPort1 = 0x1040702A, // number
        KRAILED4OutputFunctionAntennaPort1 = 0x1040702B, // number
        KRAILED5OutputFunctionAntennaPort1 = 0x1040702C, // number
        KRAILED6OutputFunctionAntennaPort1 = 0x1040702D, // number
        KRAILED7OutputFunctionAntennaPort1 = 0x1040702E, // number
        KRAILED8OutputFunctionAntennaPort1 = 0x1040702F, // number
        KRAILED1TimeToSwitchOffAntennaPort1 = 0x20847032, // 0.1 sec
        KRAILED2TimeToSwitchOffAntennaPort1 = 0x20847033, // 0.1 sec
        KRAILED3TimeToSwitchOffAntennaPort1 = 0x20847034, // 0.1 sec
        KRAILED4TimeToSwitchOffAntennaPort1 = 0x20847035, // 0.1 sec
        KRAILED5TimeToSwitchOffAntennaPort1 = 0x20847036, // 0.1 sec
        KRAILED6TimeToSwitchOffAntennaPort1 = 0x20847037, // 0.1 sec
        KRAILED7TimeToSwitchOffAntennaPort1 = 0x20847038, // 0.1 sec
        KRAILED8TimeToSwitchOffAntennaPort1 = 0x20847039, // 0.1 sec
        KRAILED1OutputFunctionAntennaPort2 = 0x10407046, // number
        KRAILED2OutputFunctionAntennaPort2 = 0x10407047, // number
        KRAILED3OutputFunctionAntennaPort2 = 0x10407048, // number
        KRAILED4OutputFunctionAntennaPort2 = 0x10407049, // number
        KRAILED5OutputFunctionAntennaPort2 = 0x1040704A, // number
        KRAILED6OutputFunctionAntennaPort2 = 0x1040704B, // number
        KRAILED7OutputFunctionAntennaPort2 = 0x1040704C, // number
        KRAILED8OutputFunctionAntennaPort2 = 0x1040704D, // number
        KRAILED1TimeToSwitchOffAntennaPort2 = 0x20847050, // 0.1 sec
        KRAILED2TimeToSwitchOffAntennaPort2 = 0x20847051, // 0.1 sec
        KRAILED3TimeToSwitchOffAntennaPort2 = 0x20847052, // 0.1 sec
        KRAILED4TimeToSwitchOffAntennaPort2 = 0x20847053, // 0.1 sec
        KRAILED5TimeToSwitchOffAntennaPort2 = 0x20847054, // 0.1 sec
        KRAILED6TimeToSwitchOffAntennaPort2 = 0x20847055, // 0.1 sec
        KRAILED7TimeToSwitchOffAntennaPort2 = 0x20847056, // 0.1 sec
        KRAILED8TimeToSwitchOffAntennaPort2 = 0x20847057, // 0.1 sec
        KRAILED1OutputFunctionAntennaPort3 = 0x10407064, // number
        KRAILED2OutputFunctionAntennaPort3 = 0x10407065, // number
        KRAILED3OutputFunctionAntennaPort3 = 0x10407066, // number
        KRAILED4OutputFunctionAntennaPort3 = 0x10407067, // number
        KRAILED5OutputFunctionAntennaPort3 = 0x10407068, // number
        KRAILED6OutputFunctionAntennaPort3 = 0x10407069, // number
        KRAILED7OutputFunctionAntennaPort3 = 0x1040706A, // number
        KRAILED8OutputFunctionAntennaPort3 = 0x1040706B, // number
        KRAILED1TimeToSwitchOffAntennaPort3 = 0x2084706E, // 0.1 sec
        KRAILED2TimeToSwitchOffAntennaPort3 = 0x2084706F, // 0.1 sec
        KRAILED3TimeToSwitchOffAntennaPort3 = 0x20847070, // 0.1 sec
        KRAILED4TimeToSwitchOffAntennaPort3 = 0x20847071, // 0.1 sec
        KRAILED5TimeToSwitchOffAntennaPort3 = 0x20847072, // 0.1 sec
        KRAILED6TimeToSwitchOffAntennaPort3 = 0x20847073, // 0.1 sec
        KRAILED7TimeToSwitchOffAntennaPort3 = 0x20847074, // 0.1 sec
        KRAILED8TimeToSwitchOffAntennaPort3 = 0x20847075, // 0.1 sec
        KRAILED1OutputFunctionAntennaPort4 = 0x10407082, // number
        KRAILED2OutputFunctionAntennaPort4 = 0x10407083, // number
        KRAILED3OutputFunctionAntennaPort4 = 0x10407084, // number
        KRAILED4OutputFunctionAntennaPort4 = 0x10407085, // number
        KRAILED5OutputFunctionAntennaPort4 = 0x10407086, // number
        KRAILED6OutputFunctionAntennaPort4 = 0x10407087, // number
        KRAILED7OutputFunctionAntennaPort4 = 0x10407088, // number
        KRAILED8OutputFunctionAntennaPort4 = 0x10407089, // number
        KRAILED1TimeToSwitchOffAntennaPort4 = 0x2084708C, // 0.1 sec
        KRAILED2TimeToSwitchOffAntennaPort4 = 0x2084708D, // 0.1 sec
        KRAILED3TimeToSwitchOffAntennaPort4 = 0x2084708E, // 0.1 sec
        KRAILED4TimeToSwitchOffAntennaPort4 = 0x2084708F, // 0.1 sec
        KRAILED5TimeToSwitchOffAntennaPort4 = 0x20847090, // 0.1 sec
        KRAILED6TimeToSwitchOffAntennaPort4 = 0x20847091, // 0.1 sec
        KRAILED7TimeToSwitchOffAntennaPort4 = 0x20847092, // 0.1 sec
        KRAILED8TimeToSwitchOffAntennaPort4 = 0x20847093, // 0.1 sec
        KRAILED1OutputFunctionAntennaPort5 = 0x104070A0, // number
        KRAILED2OutputFunctionAntennaPort5 = 0x104070A1, // number
        KRAILED3OutputFunctionAntennaPort5 = 0x104070A2, // number
        KRAILED4OutputFunctionAntennaPort5 = 0x104070A3, // number
        KRAILED5OutputFunctionAntennaPort5 = 0x104070A4, // number
        KRAILED6OutputFunctionAntennaPort5 = 0x104070A5, // number
        KRAILED7OutputFunctionAntennaPort5 = 0x104070A6, // number
        KRAILED8OutputFunctionAntennaPort5 = 0x104070A7, // number
        KRAILED1TimeToSwitchOffAntennaPort5 = 0x208470AA, // 0.1 sec
        KRAILED2TimeToSwitchOffAntennaPort5 = 0x208470AB, // 0.1 sec
        KRAILED3TimeToSwitchOffAntennaPort5 = 0x208470AC, // 0.1 sec
        KRAILED4TimeToSwitchOffAntennaPort5 = 0x208470AD, // 0.1 sec
        KRAILED5TimeToSwitchOffAntennaPort5 = 0x208470AE, // 0.1 sec
        KRAILED6TimeToSwitchOffAntennaPort5 = 0x208470AF, // 0.1 sec
        KRAILED7TimeToSwitchOffAntennaPort5 = 0x208470B0, // 0.1 sec
        KRAILED8TimeToSwitchOffAntennaPort5 = 0x208470B1, // 0.1 sec
        KRAILED1OutputFunctionAntennaPort6 = 0x104070BE, // number
        KRAILED2OutputFunctionAntennaPort6 = 0x104070BF, // number
        KRAILED3OutputFunctionAntennaPort6 = 0x104070C0, // number
        KRAILED4OutputFunctionAntennaPort6 = 0x104070C1, // number
        KRAILED5OutputFunctionAntennaPort6 = 0x104070C2, // number
        KRAILED6OutputFunctionAntennaPort6 = 0x104070C3, // number
        KRAILED7OutputFunctionAntennaPort6 = 0x104070C4, // number
        KRAILED8OutputFunctionAntennaPort6 = 0x104070C5, // number
        KRAILED1TimeToSwitchOffAntennaPort6 = 0x208470C8, // 0.1 sec
        KRAILED2TimeToSwitchOffAntennaPort6 = 0x208470C9, // 0.1 sec
        KRAILED3TimeToSwitchOffAntennaPort6 = 0x208470CA, // 0.1 sec
        KRAILED4TimeToSwitchOffAntennaPort6 = 0x208470CB, // 0.1 sec
        KRAILED5TimeToSwitchOffAntennaPort6 = 0x208470CC, // 0.1 sec
        KRAILED6TimeToSwitchOffAntennaPort6 = 0x208470CD, // 0.1 sec
        KRAILED7TimeToSwitchOffAntennaPort6 = 0x208470CE, // 0.1 sec
        KRAILED8TimeToSwitchOffAntennaPort6 = 0x208470CF, // 0.1 sec
        KRAILED1OutputFunctionAntennaPort7 = 0x104070DC, // number
        KRAILED2OutputFunctionAntennaPort7 = 0x104070DD, // number
        KRAILED3OutputFunctionAntennaPort7 = 0x104070DE, // number
        KRAILED4OutputFunctionAntennaPort7 = 0x104070DF, // number
        KRAILED5OutputFunctionAntennaPort7 = 0x104070E0, // number
        KRAILED6OutputFunctionAntennaPort7 = 0x104070E1, // number
        KRAILED7OutputFunctionAntennaPort7 = 0x104070E2, // number
        KRAILED8OutputFunctionAntennaPort7 = 0x104070E3, // number
        KRAILED1TimeToSwitchOffAntennaPort7 = 0x208470E6, // 0.1 sec
        KRAILED2TimeToSwitchOffAntennaPort7 = 0x208470E7, // 0.1 sec
        KRAILED3TimeToSwitchOffAntennaPort7 = 0x208470E8, // 0.1 sec
        KRAILED4TimeToSwitchOffAntennaPort7 = 0x208470E9, // 0.1 sec
        KRAILED5TimeToSwitchOffAntennaPort7 = 0x208470EA, // 0.1 sec
        KRAILED6TimeToSwitchOffAntennaPort7 = 0x208470EB, // 0.1 sec
        KRAILED7TimeToSwitchOffAntennaPort7 = 0x208470EC, // 0.1 sec
        KRAILED8TimeToSwitchOffAntennaPort7 = 0x208470ED, // 0.1 sec
        KRAILED1OutputFunctionAntennaPort8 = 0x104070FA, // number
        KRAILED2OutputFunctionAntennaPort8 = 0x104070FB, // number
        KRAILED3OutputFunctionAntennaPort8 = 0x104070FC, // number
        KRAILED4OutputFunctionAntennaPort8 = 0x104070FD, // number
        KRAILED5OutputFunctionAntennaPort8 = 0x104070FE, // number
        KRAILED6OutputFunctionAntennaPort8 = 0x104070FF, // number
        /// <summary>
        /// The number field runs past 0xFF here (0x100) and stays inside the 12-bit range, so these
        /// later port 8 entries are in the same group as the ones above.
        /// </summary>
        KRAILED7OutputFunctionAntennaPort8 = 0x10407100, // number
        KRAILED8OutputFunctionAntennaPort8 = 0x10407101, // number
        KRAILED1TimeToSwitchOffAntennaPort8 = 0x20847104, // 0.1 sec
        KRAILED2TimeToSwitchOffAntennaPort8 = 0x20847105, // 0.1 sec
        KRAILED3TimeToSwitchOffAntennaPort8 = 0x20847106, // 0.1 sec
        KRAILED4TimeToSwitchOffAntennaPort8 = 0x20847107, // 0.1 sec
        KRAILED5TimeToSwitchOffAntennaPort8 = 0x20847108, // 0.1 sec
        KRAILED6TimeToSwitchOffAntennaPort8 = 0x20847109, // 0.1 sec
        KRAILED7TimeToSwitchOffAntennaPort8 = 0x2084710A, // 0.1 sec
        KRAILED8TimeToSwitchOffAntennaPort8 = 0x2084710B, // 0.1 sec
        /// <summary>
        /// GPIO group 8. Each output uses the same index in the invert, function, first port, last
        /// port and switch-off families, with a fixed offset between families.
        /// </summary>
        GPIOInvertInput1 = 0x00408000, // boolean
        GPIOInvertInput2 = 0x00408001, // boolean
        GPIOInvertInput3 = 0x00408002, // boolean
        GPIOInvertInput4 = 0x00408003, // boolean
        GPIOInvertInput5 = 0x00408004, // boolean
        GPIOInvertInput6 = 0x00408005, // boolean
        GPIOInvertInput7 = 0x00408006, // boolean
        GPIOInvertInput8 = 0x00408007, // boolean
        GPIODebounceTimeInput1 = 0x20848014, // mSec
        GPIODebounceTimeInput2 = 0x20848015, // mSec
        GPIODebounceTimeInput3 = 0x20848016, // mSec
        GPIODebounceTimeInput4 = 0x20848017, // mSec
        GPIODebounceTimeInput5 = 0x20848018, // mSec
        GPIODebounceTimeInput6 = 0x20848019, // mSec
        GPIODebounceTimeInput7 = 0x2084801A, // mSec
        GPIODebounceTimeInput8 = 0x2084801B, // mSec
        GPIOInvertOutput1 = 0x00408028, // boolean
        GPIOInvertOutput2 = 0x00408029, // boolean
        GPIOInvertOutput3 = 0x0040802A, // boolean
        GPIOInvertOutput4 = 0x0040802B, // boolean
        GPIOInvertOutput5 = 0x0040802C, // boolean
        GPIOInvertOutput6 = 0x0040802D, // boolean
        GPIOInvertOutput7 = 0x0040802E, // boolean
        GPIOInvertOutput8 = 0x0040802F, // boolean
        GPIOFunctionOutput1 = 0x1040803C, // number(enum)
        GPIOFunctionOutput2 = 0x1040803D, // number(enum)
        GPIOFunctionOutput3 = 0x1040803E, // number(enum)
        GPIOFunctionOutput4 = 0x1040803F, // number(enum)
        GPIOFunctionOutput5 = 0x10408040, // number(enum)
        GPIOFunctionOutput6 = 0x10408041, // number(enum)
        GPIOFunctionOutput7 = 0x10408042, // number(enum)
        GPIOFunctionOutput8 = 0x10408043, // number(enum)
        GPIOFunctionFirstAntennaPortOutput1 = 0x10408050, // number
        GPIOFunctionFirstAntennaPortOutput2 = 0x10408051, // number
        GPIOFunctionFirstAntennaPortOutput3 = 0x10408052, // number
        GPIOFunctionFirstAntennaPortOutput4 = 0x10408053, // number
        GPIOFunctionFirstAntennaPortOutput5 = 0x10408054, // number
        GPIOFunctionFirstAntennaPortOutput6 = 0x10408055, // number
        GPIOFunctionFirstAntennaPortOutput7 = 0x10408056, // number
        GPIOFunctionFirstAntennaPortOutput8 = 0x10408057, // number
        GPIOFunctionLastAntennaPortOutput1 = 0x10408064, // number
        GPIOFunctionLastAntennaPortOutput2 = 0x10408065, // number
        GPIOFunctionLastAntennaPortOutput3 = 0x10408066, // number
        GPIOFunctionLastAntennaPortOutput4 = 0x10408067, // number
        GPIOFunctionLastAntennaPortOutput5 = 0x10408068, // number
        GPIOFunctionLastAntennaPortOutput6 = 0x10408069, // number
        GPIOFunctionLastAntennaPortOutput7 = 0x1040806A, // number
        GPIOFunctionLastAntennaPortOutput8 = 0x1040806B, // number
        GPIOFunctionTimeToSwitchOffOutput1 = 0x20848078, // 0.1 sec
        GPIOFunctionTimeToSwitchOffOutput2 = 0x20848079, // 0.1 sec
        GPIOFunctionTimeToSwitchOffOutput3 = 0x2084807A, // 0.1 sec
        GPIOFunctionTimeToSwitchOffOutput4 = 0x2084807B, // 0.1 sec
        GPIOFunctionTimeToSwitchOffOutput5 = 0x2084807C, // 0.1 sec
        GPIOFunctionTimeToSwitchOffOutput6 = 0x2084807D, // 0.1 sec
        GPIOFunctionTimeToSwitchOffOutput7 = 0x2084807E, // 0.1 sec
        GPIOFunctionTimeToSwitchOffOutput8 = 0x2084807F, // 0.1 sec
        /// <summary>
        /// Dword type, size 4 and group 9 (LED); the full 32 bits hold the RGB colour.
        /// </summary>
        LEDColourLED1 = 0x31009000, // Value: RGB (Default: ELVINOR-LED-Black)
        LEDColourLED2 = 0x31009001, // Value: RGB (Default: ELVINOR-LED-Black)
        LEDColourLED3 = 0x31009002, // Value: RGB (Default: ELVINOR-LED-Black)
        LEDColourLED4 = 0x31009003, // Value: RGB (Default: ELVINOR-LED-Black)
        LEDColourLED5 = 0x31009004, // Value: RGB (Default: ELVINOR-LED-Black)
        LEDColourLED6 = 0x31009005, // Value: RGB (Default: ELVINOR-LED-Black)
        LEDColourLED7 = 0x31009006, // Value: RGB (Default: ELVINOR-LED-Black)
        LEDColourLED8 = 0x31009007, // Value: RGB (Default: ELVINOR-LED-Black)
        LEDColourLED9 = 0x31009008, // Value: RGB (Default: ELVINOR-LED-Black)
        LEDColourLED10 = 0x31009009, // Value: RGB (Default: ELVINOR-LED-Black)
        LEDColourLED11 = 0x3100900A, // Value: RGB (Default: ELVINOR-LED-Black)
        LEDColourLED12 = 0x3100900B, // Value: RGB (Default: ELVINOR-LED-Black)
        LEDFunctionLED1 = 0x10409014, // number(enum)
        LEDFunctionLED2 = 0x10409015, // number(enum)
        LEDFunctionLED3 = 0x10409016, // number(enum)
        LEDFunctionLED4 = 0x10409017, // number(enum)
        LEDFunctionLED5 = 0x10409018, // number(enum)
        LEDFunctionLED6 = 0x10409019, // number(enum)
        LEDFunctionLED7 = 0x1040901A, // number(enum)
        LEDFunctionLED8 = 0x1040901B, // number(enum)
        LEDFunctionLED9 = 0x1040901C, // number(enum)
        LEDFunctionLED10 = 0x1040901D, // number(enum)
        LEDFunctionLED11 = 0x1040901E, // number(enum)
        LEDFunctionLED12 = 0x1040901F, // number(enum)
        LEDFunctionFirstAntennaPortLED1 = 0x10409028, // number
        LEDFunctionFirstAntennaPortLED2 = 0x10409029, // number
        LEDFunctionFirstAntennaPortLED3 = 0x1040902A, // number
        LEDFunctionFirstAntennaPortLED4 = 0x1040902B, // number
        LEDFunctionFirstAntennaPortLED5 = 0x1040902C, // number
        LEDFunctionFirstAntennaPortLED6 = 0x1040902D, // number
        LEDFunctionFirstAntennaPortLED7 = 0x1040902E, // number
        LEDFunctionFirstAntennaPortLED8 = 0x1040902F, // number
        LEDFunctionFirstAntennaPortLED9 = 0x10409030, // number
        LEDFunctionFirstAntennaPortLED10 = 0x10409031, // number
        LEDFunctionFirstAntennaPortLED11 = 0x10409032, // number
        LEDFunctionFirstAntennaPortLED12 = 0x10409033, // number
        LEDFunctionLastAntennaPortLED1 = 0x1040903C, // number
        LEDFunctionLastAntennaPortLED2 = 0x1040903D, // number
        LEDFunctionLastAntennaPortLED3 = 0x1040903E, // number
        LEDFunctionLastAntennaPortLED4 = 0x1040903F, // number
        LEDFunctionLastAntennaPortLED5 = 0x10409040, // number
        LEDFunctionLastAntennaPortLED6 = 0x10409041, // number
        LEDFunctionLastAntennaPortLED7 = 0x10409042, // number
        LEDFunctionLastAntennaPortLED8 = 0x10409043, // number
        LEDFunctionLastAntennaPortLED9 = 0x10409044, // number
        LEDFunctionLastAntennaPortLED10 = 0x10409045, // number
        LEDFunctionLastAntennaPortLED11 = 0x10409046, // number
        LEDFunctionLastAntennaPortLED12 = 0x10409047, // number
        LEDFunctionTimeToSwitchOffLED1 = 0x20849050, // 0.1 sec
        LEDFunctionTimeToSwitchOffLED2 = 0x20849051, // 0.1 sec
        LEDFunctionTimeToSwitchOffLED3 = 0x20849052, // 0.1 sec
        LEDFunctionTimeToSwitchOffLED4 = 0x20849053, // 0.1 sec
        LEDFunctionTimeToSwitchOffLED5 = 0x20849054, // 0.1 sec
        LEDFunctionTimeToSwitchOffLED6 = 0x20849055, // 0.1 sec
        LEDFunctionTimeToSwitchOffLED7 = 0x20849056, // 0.1 sec
        LEDFunctionTimeToSwitchOffLED8 = 0x20849057, // 0.1 sec
        LEDFunctionTimeToSwitchOffLED9 = 0x20849058, // 0.1 sec
        LEDFunctionTimeToSwitchOffLED10 = 0x20849059, // 0.1 sec
        LEDFunctionTimeToSwitchOffLED11 = 0x2084905A, // 0.1 sec
        LEDFunctionTimeToSwitchOffLED12 = 0x2084905B, // 0.1 sec
        /// <summary>
        /// Word data type and size field 2 (0x20889064): a range of 0 to 1000 does not fit a byte,
        /// so it takes two bytes, as every other two-byte ID does.
        /// </summary>
        LEDBrightness = 0x20889064, // Value: 0..1000

#pragma warning restore CS0618
    }

    /// <summary>
    /// Holds the field masks and shift amounts for the ConfigID bit layout. The decimal literals
    /// are the expansions written in the trailing comments.
    /// </summary>
    static class ConfigIDGroupType
    {
        internal const uint CFGID_SIGN_SHIFT = 31;     //  0x80000000L
        internal const uint CFGID_SIGN_MASK = 2147483648;     //  (0x1 << CFGID_SIGN_SHIFT)
        internal const uint CFGID_SIGN_UNSIGNED = 0;     //  (0x0UL << CFGID_SIGN_SHIFT)
        internal const uint CFGID_SIGN_SIGNED = 2147483648;     //  (0x1UL << CFGID_SIGN_SHIFT)

        internal const uint CFGID_DATATYPE_SHIFT = 28;     //  0x70000000
        internal const uint CFGID_DATATYPE_MASK = 1879048192;     //  (0x7 << CFGID_DATATYPE_SHIFT)
        internal const uint CFGID_DATATYPE_BOOL = 0;     //  (0x0UL << CFGID_DATATYPE_SHIFT)
        internal const uint CFGID_DATATYPE_BYTE = 268435456;     //  (0x1UL << CFGID_DATATYPE_SHIFT)
        internal const uint CFGID_DATATYPE_WORD = 536870912;     //  (0x2UL << CFGID_DATATYPE_SHIFT)
        internal const uint CFGID_DATATYPE_DWORD = 805306368;     //  (0x3UL << CFGID_DATATYPE_SHIFT)
        internal const uint CFGID_DATATYPE_VARIANT = 1879048192;     //  (0x7UL << CFGID_DATATYPE_SHIFT)

        internal const uint CFGID_TYPESIZE_SHIFT = 22;     //  0x0FC00000
        /// <summary>
        /// 264241152 is 0x0FC00000, six bits from bit 22.
        /// </summary>
        internal const uint CFGID_TYPESIZE_MASK = 264241152;     //    (((CFGTYPE_BOOLSIZE) | \
                                                                 //    (CFGTYPE_BYTESIZE) | \
                                                                 //    (CFGTYPE_WORDSIZE) | \
                                                                 //    (CFGTYPE_DWORDSIZE))<< CFGID_TYPESIZE_SHIFT)
        internal const uint CFGID_TYPESIZE_BOOL = 4194304;     //  (0x01UL << CFGID_TYPESIZE_SHIFT)
        /// <summary>
        /// The bool and byte size codes are the same value, so the size field alone cannot tell
        /// bool from byte; the data type field has to be checked as well.
        /// </summary>
        internal const uint CFGID_TYPESIZE_BYTE = 4194304;     //  (0x01UL << CFGID_TYPESIZE_SHIFT)
        internal const uint CFGID_TYPESIZE_WORD = 8388608;     //  (0x02UL << CFGID_TYPESIZE_SHIFT)
        internal const uint CFGID_TYPESIZE_DWORD = 16777216;     //  (0x04UL << CFGID_TYPESIZE_SHIFT)

        internal const uint CFGID_UNIT_SHIFT = 16;     //  0x003F0000
        /// <summary>
        /// 4128768 is 0x003F0000, six bits. Units 7 to 9 also fit, although the expression in the
        /// comment stops at unit 6.
        /// </summary>
        internal const uint CFGID_UNIT_MASK = 4128768;     //  ((CFGUNT_NONE|CFGUNT_025DBM|CFGUNT_025DB|CFGUNT_025DBIC|CFGUNT_MSECOND|CFGUNT_SECOND|CFGUNT_025DBMERP) << CFGID_UNIT_SHIFT)
        internal const uint CFGID_UNIT_NONE = 0;     //  (0x00UL << CFGID_UNIT_SHIFT)
        internal const uint CFGID_UNIT_025DBM = 65536;     //  (0x01UL << CFGID_UNIT_SHIFT)
        internal const uint CFGID_UNIT_025DB = 131072;     //  (0x02UL << CFGID_UNIT_SHIFT)
        internal const uint CFGID_UNIT_025DBIC = 196608;     //  (0x03UL << CFGID_UNIT_SHIFT)
        internal const uint CFGID_UNIT_MSECOND = 262144;     //  (0x04UL << CFGID_UNIT_SHIFT)
        internal const uint CFGID_UNIT_SECOND = 327680;     //  (0x05UL << CFGID_UNIT_SHIFT)
        internal const uint CFGID_UNIT_025DBMERP = 393216;     //  (0x06UL << CFGID_UNIT_SHIFT)
        internal const uint CFGID_UNIT_KHZ = 458752;     //  (0x07UL << CFGID_UNIT_SHIFT)
        internal const uint CFGID_UNIT_PERCENT = 524288;     //  (0x08UL << CFGID_UNIT_SHIFT)
        internal const uint CFGID_UNIT_USECOND = 589824;     //  (0x09UL << CFGID_UNIT_SHIFT)

        internal const uint CFGID_GROUP_SHIFT = 12;     //  0x000FF000
        /// <summary>
        /// 61440 is 0xF000, four bits, so at most 16 groups fit; 0x0F is reserved.
        /// </summary>
        internal const uint CFGID_GROUP_MASK = 61440;     //  ((CFGGROUP_GLOBAL|CFGGROUP_RFINTERFACE|CFGGROUP_TAGCOMM|CFGGROUP_OBSERVEDLIST|CFGGROUP_HOSTCOMM|CFGGROUP_ETSI|CFGGROUP_COMMSTANDARD|CFGGROUP_RANGING|CFGGROUP_KRAI|CFGGROUP_GPIO|CFGGROUP_LED) << CFGID_GROUP_SHIFT)
        internal const uint CFGID_GROUP_GLOBAL = 0;     //  (0x00UL<<CFGID_GROUP_SHIFT)
        internal const uint CFGID_GROUP_RFINTERFACE = 4096;     //  (0x01UL<<CFGID_GROUP_SHIFT)
        internal const uint CFGID_GROUP_TAGCOMM = 8192;     //  (0x02UL<<CFGID_GROUP_SHIFT)
        internal const uint CFGID_GROUP_OBSERVEDLIST = 12288;     //  (0x03UL<<CFGID_GROUP_SHIFT)
        internal const uint CFGID_GROUP_HOSTCOMM = 16384;     //  (0x04UL<<CFGID_GROUP_SHIFT)
        internal const uint CFGID_GROUP_ETSI = 20480;     //  (0x05UL<<CFGID_GROUP_SHIFT)
        internal const uint CFGID_GROUP_COMMSTANDARD = 24576;     //  (0x06UL<<CFGID_GROUP_SHIFT)
        internal const uint CFGID_GROUP_KRAI = 28672;     //  (0x07UL<<CFGID_GROUP_SHIFT)
        internal const uint CFGID_GROUP_GPIO = 32768;     //  (0x08UL<<CFGID_GROUP_SHIFT)
        internal const uint CFGID_GROUP_LED = 36864;     //  (0x09UL<<CFGID_GROUP_SHIFT)
        /// <summary>
        /// Ranging is group 0x0A, listed after LED, and no ConfigID uses it.
        /// </summary>
        internal const uint CFGID_GROUP_RANGING = 40960;     //  (0x0AUL<<CFGID_GROUP_SHIFT)
        internal const uint CFGID_GROUP_RESERVED = 61440;     //  (0x0FUL<<CFGID_GROUP_SHIFT)

        internal const uint CFGID_NMBR_SHIFT = 0;     //  0x00000FFF
        internal const uint CFGID_NMBR_MASK = 4095;     //  (0xFFF << CFGID_NMBR_SHIFT)

        /// <summary>
        /// Combined type and size patterns: compare a masked ID with these to check both fields at
        /// once. For example, 0x10400000 &amp; 0x7FC00000 equals 0x10400000, the byte pattern.
        /// </summary>
        internal const uint CFGID_DATATYPEANDSIZE_BOOL = 4194304;     //  CFGID_DATATYPE_BOOL | CFGID_TYPESIZE_BOOL
        internal const uint CFGID_DATATYPEANDSIZE_BYTE = 272629760;     //  CFGID_DATATYPE_BYTE | CFGID_TYPESIZE_BYTE
        internal const uint CFGID_DATATYPEANDSIZE_WORD = 545259520;     //  CFGID_DATATYPE_WORD | CFGID_TYPESIZE_WORD
        internal const uint CFGID_DATATYPEANDSIZE_DWORD = 822083584;     //  CFGID_DATATYPE_DWORD | CFGID_TYPESIZE_DWORD
    }
}
