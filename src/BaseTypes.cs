using System;

namespace BraviLio;

/// <summary>
/// Command identifiers sent from host to reader as 16-bit values. The replies in HostCommAnswer and
/// HostCommAnswerAsync are built from these numbers, so changing a value here changes the matching
/// reply codes too. Keep every value below 0x4000 so that setting bit 15 or bits 15 and 14 cannot
/// collide with another command.
/// </summary>
public enum HostCommCommand : ushort
{
    GetMode = 0x0001, /* Retrieve Reader Mode */
    SetMode = 0x0002, /* Set Reader Mode */
    GetCommunicationStandard = 0x0003,     /* Retrieve Communication Standard for Port x */
    SetCommunicationStandard = 0x0004,     /* Set Communication Standard for Port x  */
    /// <summary>
    /// GetPortPower and GetERPPower share 0x0005, so both names map to one wire value. Enum.GetName
    /// or ToString on 0x0005 may return either name, so match on the value, not on the name.
    /// </summary>
    [Obsolete("Use GetERPPower instead")]
    GetPortPower = 0x0005, /* Retrieve Antenna Port Power Level for Port x (Deprecated - Use GetERPPower instead) */
    GetERPPower = 0x0005,      /* Retrieve Antenna Port ERP Power Level for Port x  */
    /// <summary>
    /// SetPortPower and SetERPPower share 0x0006 in the same way as the Get pair above; the
    /// attribute only warns at compile time and the byte on the wire stays the same.
    /// </summary>
    [Obsolete("Use SetERPPower instead")]
    SetPortPower = 0x0006, /* Set Antenna Port Power Level for Port x (Deprecated - Use SetERPPower instead) */
    SetERPPower = 0x0006,      /* Set Antenna Port ERP Power Level for Port x  */
    GetPortMultiplexSequenceAndExposureTime = 0x000B,
    SetPortMultiplexSequenceAndExposureTime = 0x000C,
    GetCableLossAndAntennaGain = 0x000D,   /* Retrieve Cable Loss and Antenna Gain for Port x  */
    SetCableLossAndAntennaGain = 0x000E,   /* Set Cable Loss and Antenna Gain for Port x  */
    GetETSIPortChannelList = 0x000F,       /* Get ETSI Frequency List for Port x Used in LBT Standard  */
    /// <summary>
    /// The values jump from 0x0010 to 0x0013, and from 0x0031 to 0x003E further down. Unlisted
    /// numbers must not be reused casually, because the reader interprets each number on its own.
    /// </summary>
    SetETSIPortChannelList = 0x0010,

    GetProfileList = 0x0013, /* Retrieve list of profile indexes available */
    GetProfile = 0x0014, /* Retrieve current or desired global profile */
    SetProfile = 0x0015, /* Set Global Profile */
    GetExtendedResultFlag = 0x0018,        /* Get Extended Result Flags  */
    SetExtendedResultFlag = 0x0019,        /* Set Extended Result Flags  */
    GetErrorStatus = 0x001A,               /* Returns the internal error status flags */
    GetDefaultParameterSet = 0x001B,       /* Get reader parameters to their factory default condition */
    SetDefaultParameterSet = 0x001C,       /* Set reader parameters to their factory default condition */
    GetActiveParameterSet = 0x001D,        /* Get active reader parameters from reader memory */
    SetActiveParameterSet = 0x001E,        /* Used to load reader parameters to their factory default condition */
    SaveActiveParameterSet = 0x001F,       /* Writes the active reader parameter (Profile dependent parameters) to EEPROM */
    GetParameterByConfigID = 0x0020,       /* Get reader parameters by config ID */
    SetParameterByConfigID = 0x0021,       /* Set reader parameters by profile ID */
    GetTime = 0x0026,    /* Get the realtime clock */
    SetTime = 0x0027,    /* Set the realtime clock */
    GetTemperature = 0x0028,               /* Return the board temperatures */
    GetSwVersion = 0x0029,               /* Return the software version */
    GetHwVersion = 0x002A,               /* Return the hardware version */
    GetLicenseKey = 0x002B,    /* Get the current license key as string */
    SetLicenseKey = 0x002C,    /* Setting a key as string */
    GetMaxPowerLimits = 0x0031,            /* Get the maximum transmitter power for port x  */

    /// <summary>
    /// Per the existing note, zero is rejected as a password value, so callers should check for it
    /// before sending.
    /// </summary>
    SetConfigPassword = 0x003E,            /* Sets a 32 bit password / code generated value. Only values != 0 The value 0 is not valid */
    EnterConfigPassword = 0x003F,          /* Set the 32 bit configuration password / code to enable parameter change functionality */
    LoadFactoryDefaults = 0x0040,          /* Restore default values and clears the EEPROM */
    FirmwareUpdatePrepare = 0x0041,        /* Prepare the firmware update */
    FirmwareUpdateTransmitData = 0x0042,   /* Flash new firmware */
    FirmwareUpdateFlash = 0x0043,          /* Flash new firmware - now includes option for erasing old firmware - default behavior is to always erase old firmware - if there is no room for both, KBRC 3.0 will only use first file */
    RebootSystem = 0x0044,                 /* Reboot the system */
    ActivateBuzzer = 0x0045, /* Activate the buzzer for a defined period of time */
    GetDeviceSerialNumber = 0x0046,     /* Retrieves a unique identifier for each hardware chip */
    GetDeviceTypeNumber = 0x0047,       /* For firmware version 3.2 and later */
    GetLEDMode = 0x0048,               /* Get the status LED mode */
    SetLEDMode = 0x0049,               /* Set the status LED mode */
    GetUptimeInMilliseconds = 0x004A,       /* Get system uptime in milliseconds */
    ClearErrorStatus = 0x004B,             /* Clear all internal error flags */
    GetUptimeInSeconds = 0x004C,            /* Get system uptime in seconds */

    GetSelSessionAndTarget = 0x0080,       /* Get Sel, Session, Target  */
    SetSelSessionAndTarget = 0x0081,       /* Set Sel, Session, Target */
    GetInitialQ = 0x0082,                  /* Get Initial Q */
    SetInitialQ = 0x0083,                  /* Set Initial Q */
    GetMaxAirCommErrors = 0x0084,          /* Get Max Air Communication Errors */
    SetMaxAirCommErrors = 0x0085,          /* Set Max Air Communication Errors */
    GetASyncObservedListParameters = 0x0086,       /* Get Async Observed List Parameters */
    SetASyncObservedListParameters = 0x0087,       /* Set async observed list parameters */
    GetSelectFilterOnOff = 0x0088,         /* Get Select Filter On/Off Status */
    SetSelectFilterOnOff = 0x0089,         /* Set Select Filter On/Off */
    GetSelectFilterData = 0x008A,
    SetSelectFilterData = 0x008B,
    GPIOGetIOData = 0x008C,                /* Get all digital input and output values */
    GPIOSetOutput = 0x008D,                /* Set digital output */
    GPIOAddActionToActionlist = 0x008E,    /* Add a new action to the action list */
    GPIOClearActionlist = 0x008F,          /* Clear the GPIO action list */
    GPIOAssignInputToActionlist = 0x0090,  /* Assign a digital input to an action list */
    GPIOGetActionlist = 0x0097,            /* Get action list */
    GPIOSetActionlist = 0x0098,            /* Set an complete action list */
    SetLED = 0x00A0,                       /* Set LED Apha, Beta */
    KRAIInitializePort = 0x00D0,           /* Initialize antenna port for KRAIs */
    KRAIGetPortInfo = 0x00D1,              /* Get Antenna Port Infos for KRAIs */
    KRAISetLED = 0x00D2,                   /* Set LED for one specific KRAI */
    KRAIGetSwVersion = 0x00D3,             /* Retrieve the KRAI software version */
    GetQueryXY = 0x00D4,                   /* Get Query Parameter X and Y */
    SetQueryXY = 0x00D5,                   /* Set Query Parameter X and Y */
    GetCommunicationStandardList = 0x00D6,

    /// <summary>
    /// The 0x01xx range holds tag operations. "Any" variants act on whichever tag answers, and
    /// "Specific" variants address one chosen tag.
    /// </summary>
    SyncGetEPCs = 0x0101,                  /* Get EPCs */
    SyncBulkGetEPCs = 0x0102,              /* Get multiple EPCs */
    SyncReadDataAny = 0x0103,              /* Read tag data */
    SyncReadDataSpecific = 0x0104,
    SyncWriteDataAny = 0x0105,             /* Write tag data */
    SyncWriteDataSpecific = 0x0106,
    SyncWriteMaskedDataAny = 0x0107,       /* Write masked EPC data to some Tags */
    SyncWriteMaskedDataSpecific = 0x0108,          /* Write masked EPC data to a specific Tag */
    SyncBlockEraseAny = 0x0109,            /* Erasing Parts Of Tag Data */
    SyncBlockEraseSpecific = 0x010A,       /* Erasing Parts Of Tag Data To A Specific Tag */
    SyncLockAny = 0x010B,                  /* Lock Tag */
    SyncLockSpecific = 0x010C,             /* Lock a specific tag with given access password */
    SyncKillAny = 0x010D,                  /* Destroy tag */
    SyncKillSpecific = 0x010E,             /* Kill a specific tag */
    SyncWriteEPCToSingleTag = 0x010F,      /* Write EPC to an arbitrary tag (without knowing the tag password) */
    /// <summary>
    /// Each ASync command here also has an entry in HostCommAnswerAsync, which carries reports from
    /// the reader that arrive without a request. Adding an async command means adding that entry as
    /// well.
    /// </summary>
    ASyncGetRawEPCs = 0x0110,              /* Get multiple EPCs */
    ASyncGetEPCs = 0x0111,                 /* Get EPCs */
    ASyncReadDataAny = 0x0112,             /* Asynchronous read data */
    ASyncWriteDataAny = 0x0113,            /* Asynchronous Write Data */
    ASyncWriteMaskedDataAny = 0x0114,      /* Asynchronous Write Masked Data */
    ASyncBlockEraseAny = 0x0115,           /* Asynchronous Block Erase */
    ASyncLockAny = 0x0116,                 /* Asynchronous lock tag */
    ASyncKillAny = 0x0117,                 /* Asynchronous kill tag */
    ASyncStopCommand = 0x0118,             /* Asynchronous Stop Command */
    ASyncGetTagRate = 0x0119,              /* Asynchronous get tag rate */
    SyncWriteEPCSpecific = 0x011A,         /* Write EPC data to a tag */
    SyncReadDataUntilEndOfBankAny = 0x011B,/* Read a bank's content up to EOB */
    SyncReadDataUntilEndOfBankSpecific = 0x011C,   /* Read up to end of a specific bank */
    ASyncReadDataUntilEndOfBankAny = 0x011D,/* Reading a bank's content up to EOB */
    SyncBlockPermalockAny = 0x0120,        /* Permalock memory in Blocks */
    SyncBlockPermalockSpecific = 0x0121,   /* Permalock a specific tag in blocks */
    ASyncBlockPermalockAny = 0x0122,       /* Permalock memory in Blocks */
    SyncAuthenticateAny = 0x0123,          /* Introduce Authentication as a standard concept */
    SyncAuthenticateSpecific = 0x0124,        /* Allows to address a specific Tag with the authenticate command */
    ASyncAuthenticateAny = 0x0125,         /* Send an Authenticate command without an explicit Tag select */
    SyncUntraceableAny = 0x0126,        /* Adds support for the Untraceable command */
    SyncUntraceableSpecific = 0x0127,   /* Allows to address a specific Tag with the Untraceable command */
    ASyncUntraceableAny = 0x0128,       /* Send an Untraceable command without an explicit Tag select */
    SyncReadBufferAny = 0x0129,        /* Introduce read buffer command */
    SyncReadBufferSpecific = 0x012A,   /* Allows to read the tag's buffer with up to 512 Bits of tag information from a specific Tag */
    ASyncReadBufferAny = 0x012B,       /* Send an read buffer command without an explicit Tag select */
    SyncReadAfterWriteAny = 0x012C,    /* Transmits a ReadAfterWrite command to all tags in the field. */
    SyncReadAfterWriteSpecific = 0x012D, /* Specific Read After Write */
    ASyncReadAfterWriteAny = 0x012E,   /* Read after write */
    SyncReadVarAny = 0x0150,           /* ReadVar command for all visible tags */
    SyncReadVarSpecific = 0x0151,          /* Specific Read VarID */
    ASyncReadVarAny = 0x0152,          /* ReadVar asynchronous */
    /// <summary>
    /// ASyncReadDataRaw sits after 0x0152 in source order but its value is 0x012F, inside the
    /// 0x012x block. Order in this file does not imply numeric order.
    /// </summary>
    ASyncReadDataRaw = 0x012F,

    SyncSJ5511ActivateSecureModeAny = 0x0170,      /* SJ5511 Activate Secure Mode */
    SyncSJ5511ActivateSecureModeSpecific = 0x0171, /* SJ5511 Activate Secure Mode */
    ASyncSJ5511ActivateSecureModeAny = 0x0172,     /* SJ5511 Activate Secure Mode Async */
    SyncSJ5511AuthenticateOBUAny = 0x0173,         /* SJ5511 Authenticate OBU */
    SyncSJ5511AuthenticateOBUSpecific = 0x0174,    /* SJ5511 Authenticate OBU Specific */
    ASyncSJ5511AuthenticateOBUAny = 0x0175,        /* SJ5511 Authenticate OBU Async */

    SyncMultiReadDataAny = 0x018B,        /* Sync Multi Read Data Any */
    SyncMultiReadDataSpecific = 0x018C,   /* Sync Multi Read Data Specific */
    ASyncMultiReadDataAny = 0x018D,       /* Async Multi Read Data Any */
    SyncReadAndAuthenticateAny = 0x018E,       /* Sync Read and Authenticate Any */
    SyncReadAndAuthenticateSpecific = 0x018F,  /* Sync Read and Authenticate Specific */
    ASyncReadAndAuthenticateAny = 0x0190,      /* Async Read and Authenticate Any */
    SyncSendChallengeAndGetResponseAny = 0x0191,      /* Sync Send Challenge and Get Response Any */
    SyncRSSILedBarSpecific = 0x01A0,      /* Sync RSSI LED Bar */

    /// <summary>
    /// The 0x02xx range holds direct and raw Gen2 control commands that operate at air-protocol
    /// level rather than through the sync or async tag operations.
    /// </summary>
    GetAntennaList = 0x0201,     /* Get a list of available Ports */
    SetAntenna = 0x0202,         /* Set antenna port for GEN2 communication */
    SetFrequency = 0x0203,       /* Set frequency and channel for GEN2 communication */
    GetNoiseValue = 0x0204,      /* Retrieve current noise level */
    CarrierOnOff = 0x0206,       /* Switch the carrier on or off (FCC only) */
    MeasureTxPower = 0x0208,     /* Retrieve current transmit power */
    MeasureRxPower = 0x0209,     /* Measure the Rx signal strength (embedded RR2010 only) */
    MeasureVSWR = 0x020A,        /* Measure the SWR value. (optional and embedded RR2000 only) */
    StartInventory = 0x020B,     /* Start continuous inventory */
    OpenNonInventoriedTag = 0x020C,        /* Enables host control on a tag not present in the current inventory; part of the DirectFirmware API */
    OpenSpecificTag = 0x020D,    /* Enables host control on a given, explicitly addressed tag. */
    TxGen2CommandSelect = 0x020E,          /* Issue Gen2 RAW Select command */
    TxGen2CommandACK = 0x020F,             /* Issue Gen2 RAW ACK command */
    TxGen2CommandNAK = 0x0210,             /* Issue Gen2 RAW NAK command */
    TxGen2CommandReqRN = 0x0211,           /* Issue Gen2 RAW ReqRN command */
    TxGen2CommandAccess = 0x0212,          /* Issue Gen2 RAW Access command */
    TxGen2CommandRead = 0x0213,            /* Issue Gen2 RAW Read command */
    TxGen2CommandWrite = 0x0214,           /* Issue Gen2 RAW Write command */
    TxGen2CommandKill = 0x0215,            /* Issue Gen2 RAW Kill command */
    TxGen2CommandLock = 0x0216,            /* Issue Gen2 RAW Lock command */
    TxGen2CommandBlockWrite = 0x0217,      /* Issue Gen2 RAW Block Write command */
    TxGen2CommandBlockErase = 0x0218,      /* Issue Gen2 RAW Block Erase command */
    TxGen2CommandQuery = 0x0219,           /* Issue Gen2 RAW Query command */
    TxGen2CommandQueryAdjust = 0x021A,     /* Issue Gen2 RAW QueryAdjust command */
    TxGen2CommandQueryRep = 0x021B,        /* Issue Gen2 RAW QueryRep command */
    TxGen2CommandCustomCommand = 0x021C,   /* Issue Gen2 RAW custom command */
    /// <summary>
    /// As stated above, a round count of 0xFF means scanning continues until slot turnover instead
    /// of running a fixed number of rounds.
    /// </summary>
    DirectBulkGetEPCs = 0x021E,  /* Very similar to a normal GetEPCs, only that the number of scanned rounds per slot can be set (0xFF scans until slot turnover) and the tagreports contain also the actual number of hit slots within each round, the tag's responsibility area ("NumAnswerRounds") and the maximum number of responsibility ares per EPC ("MaxAnswerRoundsPerEPC") for logging / diagnostic / help generating the "busybee-graphics". Use a CommunicationStandard that only scans the TagList but does not open the Tag Responses (e.g. ProfileNr 100, ProprietaryMode 2). */
    SelectFrequencyAndSwitchCarrierOn = 0x021F,    /* used for internal functions of KBR100. Allows switching carrier and SGPIO output while FW is in Direct mode */
    ExecuteAccessSequence = 0x0220,
    ExecuteKillSequence = 0x0221,
    ExecuteWriteSequence = 0x0222,
    TxGen2CommandAuthenticate = 0x0223,    /* Issue Gen2 RAW Authenticate command (this function has been added to support the new Gen2X standard. However services using the authenticate command have not been defined by EPCGlobal */
    TxSJ5511AuthenticateOBU = 0x0224,      /* This function allows to directly send a SJ5511 "authenticate OBU" command to a tag in the field */
    OpenNonInventoriedTagAndSJ5511AuthenticateOBU = 0x0225,        /* This function combines OpenNonInventoriedTag with subsequent reads */

    /// <summary>
    /// The HSM_ commands start at 0x1000 and stay below 0x4000, so the 0x8000 reply marker remains
    /// distinguishable.
    /// </summary>
    HSM_Encrypt = 0x1000,                  /* Encrypt RF data */
    HSM_Decrypt = 0x1001,                  /* Decrypt RF data */
    HSM_GetRandomData = 0x1002,            /* Returns random data */
    HSM_GetChallenge = 0x1003,             /* One Way authentication */
    HSM_Authenticate = 0x1004,             /* Finish mutual authentication */
    HSM_SetPublicCertificate = 0x1005,     /* Set certificates */
    HSM_SetWrappingKey = 0x1006,           /* Set key */
    HSM_SetAESKey = 0x1007,

    /// <summary>
    /// 0x3FFF is the highest value that leaves bits 15 and 14 clear; any higher command value would
    /// overlap the reply markers.
    /// </summary>
    KBRPTInterProcComm = 0x3fff            /* Inter process communication on KBRPT.  IPC messages can be stored on KBRPT*/
}

/// <summary>
/// Each synchronous reply is its command value with bit 15 set. For example, GetMode 0x0001 gives
/// 0x8001 and SetLED 0x00A0 gives 0x80A0, so clearing bit 15 of a reply recovers the command it
/// answers.
/// </summary>
public enum HostCommAnswer : ushort
{
    GetMode = HostCommCommand.GetMode | 0x8000,   /* to ~ Retrieve Reader Mode */
    SetMode = HostCommCommand.SetMode | 0x8000,   /* to ~ Set Reader Mode */

    GetCommunicationStandard = HostCommCommand.GetCommunicationStandard | 0x8000,  /* to ~ Retrieve Communication Standard for Port x */
    SetCommunicationStandard = HostCommCommand.SetCommunicationStandard | 0x8000,  /* to ~ Set Communication Standard for Port x */
    /// <summary>
    /// Because the two commands share one value, the obsolete and current reply names also both
    /// equal 0x8005; 0x8006 is shared the same way.
    /// </summary>
    [Obsolete("Use GetERPPower instead")]
    GetPortPower = HostCommCommand.GetPortPower | 0x8000,    /* to ~ Get Antenna Port Power Level for Port x (Deprecated - Use GetERPPower instead) */
    GetERPPower = HostCommCommand.GetERPPower | 0x8000,     /* to ~ Retrieve Antenna Port ERP Power Level for Port x */
    [Obsolete("Use SetERPPower instead")]
    SetPortPower = HostCommCommand.SetPortPower | 0x8000,    /* to ~ Set Antenna Port Power Level for Port x (Deprecated - Use SetERPPower instead) */
    SetERPPower = HostCommCommand.SetERPPower | 0x8000,     /* to ~ Set Antenna Port ERP Power Level for Port x */
    GetPortMultiplexSequenceAndExposureTime = HostCommCommand.GetPortMultiplexSequenceAndExposureTime | 0x8000,    /* to ~ Get Multiplexer Sequence and Exposure Time */
    SetPortMultiplexSequenceAndExposureTime = HostCommCommand.SetPortMultiplexSequenceAndExposureTime | 0x8000,    /* to ~ Set Multiplexer Sequence and Exposure Time */
    GetCableLossAndAntennaGain = HostCommCommand.GetCableLossAndAntennaGain | 0x8000, /* to ~ Get Cable Loss and Antenna Gain for Port x] */
    SetCableLossAndAntennaGain = HostCommCommand.SetCableLossAndAntennaGain | 0x8000, /* to ~ Set Cable Loss and Antenna Gain for Port x] */
    GetETSIPortChannelList = HostCommCommand.GetETSIPortChannelList | 0x8000,    /* to ~ Get ETSI Frequency List for Port x Used in LBT Standard] */
    SetETSIPortChannelList = HostCommCommand.SetETSIPortChannelList | 0x8000,    /* to ~Set ETSI Freqency List for Port x Used in  LBT Standard] */

    GetProfileList = HostCommCommand.GetProfileList | 0x8000, /* to ~ Retrieve list of profile indexes available */
    GetProfile = HostCommCommand.GetProfile | 0x8000, /* to ~ Retrieve current or desired global profile */
    SetProfile = HostCommCommand.SetProfile | 0x8000, /* to ~ Set Global Profile */
    GetExtendedResultFlag = HostCommCommand.GetExtendedResultFlag | 0x8000,  /* to ~ Get Extended Result Flags] */
    SetExtendedResultFlag = HostCommCommand.SetExtendedResultFlag | 0x8000,  /* to ~ Set Extended Result Flags] */
    GetErrorStatus = HostCommCommand.GetErrorStatus | 0x8000,     /* to ~ Returns the internal error status flags */
    GetDefaultParameterSet = HostCommCommand.GetDefaultParameterSet | 0x8000, /* to ~ Get reader parameters by profile ID */
    SetDefaultParameterSet = HostCommCommand.SetDefaultParameterSet | 0x8000,     /* to ~ Set reader parameters by profile ID */
    GetActiveParameterSet = HostCommCommand.GetActiveParameterSet | 0x8000,       /* to ~ Get active reader parameters from reader memory */
    SetActiveParameterSet = HostCommCommand.SetActiveParameterSet | 0x8000,       /* to ~ Used to load reader parameters by profile ID */
    SaveActiveParameterSet = HostCommCommand.SaveActiveParameterSet | 0x8000,         /* to ~ Writes the active reader parameter (Profile dependent parameters) to EEPROM */
    GetParameterByConfigID = HostCommCommand.GetParameterByConfigID | 0x8000,       /* to ~ Get reader parameters by config ID */
    SetParameterByConfigID = HostCommCommand.SetParameterByConfigID | 0x8000,       /* to ~ Set reader parameters by config ID */

    GetTime = HostCommCommand.GetTime | 0x8000,  /* to ~Get the realtime clock */
    SetTime = HostCommCommand.SetTime | 0x8000,  /* to ~Set the realtime clock */
    GetTemperature = HostCommCommand.GetTemperature | 0x8000, /* to ~ Return the board temperatures */
    GetSwVersion = HostCommCommand.GetSwVersion | 0x8000,   /* to ~ Return the software version */
    GetHwVersion = HostCommCommand.GetHwVersion | 0x8000,     /* to ~ Return the hardware version */
    GetLicenseKey = HostCommCommand.GetLicenseKey | 0x8000,   /* to ~ Get the current license key as string */
    SetLicenseKey = HostCommCommand.SetLicenseKey | 0x8000,   /* to ~ Setting a key as string */
    GetMaxPowerLimits = HostCommCommand.GetMaxPowerLimits | 0x8000, /* to ~ Get the maximum transmitter power for port x] */
    SetConfigPassword = HostCommCommand.SetConfigPassword | 0x8000, /* to ~ Sets a 32 bit password / code generated value. Only values != 0 The value 0 is not valid */
    EnterConfigPassword = HostCommCommand.EnterConfigPassword | 0x8000, /* to ~ Set the 32 bit configuration password / code to enable parameter change functionality. */
    LoadFactoryDefaults = HostCommCommand.LoadFactoryDefaults | 0x8000, /* to ~ Restore default values and clears the EEPROM. */
    FirmwareUpdatePrepare = HostCommCommand.FirmwareUpdatePrepare | 0x8000,  /* to ~ Prepare the firmware update */
    FirmwareUpdateTransmitData = HostCommCommand.FirmwareUpdateTransmitData | 0x8000,  /* to ~ Flash new firmware */
    FirmwareUpdateFlash = HostCommCommand.FirmwareUpdateFlash | 0x8000,/* to ~ Flash new firmware - now includes option for erasing old firmware - default behavior is to always erase old firmware - if there is no room for both, KBRC 3.0 will only use first file */
    RebootSystem = HostCommCommand.RebootSystem | 0x8000,   /* to ~ Reboot the system */
    ActivateBuzzer = HostCommCommand.ActivateBuzzer | 0x8000, /* to ~ Activate the buzzer for a defined period of time. */
    GetDeviceSerialNumber = HostCommCommand.GetDeviceSerialNumber | 0x8000,   /* to ~ Retrieves a unique identifier for each hardware chip */
    GetDeviceTypeNumber = HostCommCommand.GetDeviceTypeNumber | 0x8000,    /* to ~ For firmware version 3.2 and later */
    GetLEDMode = HostCommCommand.GetLEDMode | 0x8000,     /* to ~ Get the status LED mode */
    SetLEDMode = HostCommCommand.SetLEDMode | 0x8000,     /* to ~ Set the status LED mode */
    GetUptimeInMilliseconds = HostCommCommand.GetUptimeInMilliseconds | 0x8000,    /* to ~ Get system uptime in milliseconds */
    ClearErrorStatus = HostCommCommand.ClearErrorStatus | 0x8000,         /* to ~ Clear all internal error flags */
    GetUptimeInSeconds = HostCommCommand.GetUptimeInSeconds | 0x8000,     /* to ~ Get system uptime in seconds */

    GetSelSessionAndTarget = HostCommCommand.GetSelSessionAndTarget | 0x8000,    /* to ~ Get Sel, Session, Target */
    SetSelSessionAndTarget = HostCommCommand.SetSelSessionAndTarget | 0x8000,    /* to ~ Set Sel, Session, Target */
    GetInitialQ = HostCommCommand.GetInitialQ | 0x8000,      /* to ~ Get Initial Q */
    SetInitialQ = HostCommCommand.SetInitialQ | 0x8000,      /* to ~ Set Initial Q */
    GetMaxAirCommErrors = HostCommCommand.GetMaxAirCommErrors | 0x8000,   /* to ~ Get Max Air Communication Errors */
    SetMaxAirCommErrors = HostCommCommand.SetMaxAirCommErrors | 0x8000,   /* to ~ Set Max Air Communication Errors */
    GetASyncObservedListParameters = HostCommCommand.GetASyncObservedListParameters | 0x8000,  /* to ~ Get Async Observed List Parameters */
    SetASyncObservedListParameters = HostCommCommand.SetASyncObservedListParameters | 0x8000,  /* to ~ Set async observed list parameters */
    GetSelectFilterOnOff = HostCommCommand.GetSelectFilterOnOff | 0x8000,   /* to ~ Get Select Filter On/Off Status */
    SetSelectFilterOnOff = HostCommCommand.SetSelectFilterOnOff | 0x8000,   /* to ~ Set Select Filter On/Off */
    GetSelectFilterData = HostCommCommand.GetSelectFilterData | 0x8000,
    SetSelectFilterData = HostCommCommand.SetSelectFilterData | 0x8000,
    GPIOGetIOData = HostCommCommand.GPIOGetIOData | 0x8000,     /* to ~ Get all digital input and output values */
    GPIOSetOutput = HostCommCommand.GPIOSetOutput | 0x8000,     /* to ~ Set digital output */
    GPIOAddActionToActionlist = HostCommCommand.GPIOAddActionToActionlist | 0x8000,       /* to ~ Add a new action to the action list */
    GPIOClearActionlist = HostCommCommand.GPIOClearActionlist | 0x8000,       /* to ~ Clear the GPIO action list */
    GPIOAssignInputToActionlist = HostCommCommand.GPIOAssignInputToActionlist | 0x8000,       /* to ~ Assign a digital input to an action list */
    GPIOGetActionlist = HostCommCommand.GPIOGetActionlist | 0x8000,       /* to ~ Get action list */
    GPIOSetActionlist = HostCommCommand.GPIOSetActionlist | 0x8000,       /* to ~ Set an complete action list */
    SetLED = HostCommCommand.SetLED | 0x8000,           /* to ~Set LED Apha, Beta */

    KRAIInitializePort = HostCommCommand.KRAIInitializePort | 0x8000,     /* to ~ Initialize antenna port for KRAIs */
    KRAIGetPortInfo = HostCommCommand.KRAIGetPortInfo | 0x8000,     /* to ~ Get Antenna Port Infos for KRAIs */
    KRAISetLED = HostCommCommand.KRAISetLED | 0x8000,        /* to ~ Set LED for one specific KRAI */
    KRAIGetSwVersion = HostCommCommand.KRAIGetSwVersion | 0x8000,      /* to ~ Retrieve the KRAI software version */
    GetQueryXY = HostCommCommand.GetQueryXY | 0x8000,        /* to ~ Get Query Parameter X and Y */
    SetQueryXY = HostCommCommand.SetQueryXY | 0x8000,        /* to ~ Set Query Parameter X and Y */
    GetCommunicationStandardList = HostCommCommand.GetCommunicationStandardList | 0x8000,     /* to ~ Get gen2 session profile communication standard */

    SyncGetEPCs = HostCommCommand.SyncGetEPCs | 0x8000,     /* to ~ Get EPCs */
    SyncBulkGetEPCs = HostCommCommand.SyncBulkGetEPCs | 0x8000,    /* to ~ Get multiple EPCs */
    SyncReadDataAny = HostCommCommand.SyncReadDataAny | 0x8000,    /* to ~ Read tag data */
    SyncReadDataSpecific = HostCommCommand.SyncReadDataSpecific | 0x8000,    /* to ~ Read tag data */
    SyncWriteDataAny = HostCommCommand.SyncWriteDataAny | 0x8000,    /* to ~ Write tag data */
    SyncWriteDataSpecific = HostCommCommand.SyncWriteDataSpecific | 0x8000,    /* to ~ Write tag data */
    SyncWriteMaskedDataAny = HostCommCommand.SyncWriteMaskedDataAny | 0x8000,   /* to ~ Write masked EPC data to some Tags */
    SyncWriteMaskedDataSpecific = HostCommCommand.SyncWriteMaskedDataSpecific | 0x8000,    /* to ~ Write masked EPC data to a specific Tag */
    SyncBlockEraseAny = HostCommCommand.SyncBlockEraseAny | 0x8000,     /* to ~ Erasing Parts Of Tag Data */
    SyncBlockEraseSpecific = HostCommCommand.SyncBlockEraseSpecific | 0x8000,   /* to ~ Erasing Parts Of Tag Data To A Specific Tag */
    SyncLockAny = HostCommCommand.SyncLockAny | 0x8000,       /* to ~ Lock Tag */
    SyncLockSpecific = HostCommCommand.SyncLockSpecific | 0x8000,       /* to ~ Lock a specific tag with given access password */
    SyncKillAny = HostCommCommand.SyncKillAny | 0x8000,       /* to ~ Destroy tag */
    SyncKillSpecific = HostCommCommand.SyncKillSpecific | 0x8000,       /* to ~ Kill a specific tag */
    SyncWriteEPCToSingleTag = HostCommCommand.SyncWriteEPCToSingleTag | 0x8000, /* to ~ Write EPC to an arbitrary tag (without knowing the tag password) */
    ASyncGetRawEPCs = HostCommCommand.ASyncGetRawEPCs | 0x8000, /* to ~ Get multiple EPCs */
    ASyncGetEPCs = HostCommCommand.ASyncGetEPCs | 0x8000, /* to ~ Get EPCs */
    ASyncReadDataAny = HostCommCommand.ASyncReadDataAny | 0x8000, /* to ~ Asynchronous read data */
    ASyncWriteDataAny = HostCommCommand.ASyncWriteDataAny | 0x8000,  /* to ~ Asynchronous Write Data */
    ASyncWriteMaskedDataAny = HostCommCommand.ASyncWriteMaskedDataAny | 0x8000,   /* to ~ Asynchronous Write Masked Data */
    ASyncBlockEraseAny = HostCommCommand.ASyncBlockEraseAny | 0x8000,   /* to ~ Asynchronous Block Erase */
    ASyncLockAny = HostCommCommand.ASyncLockAny | 0x8000,    /* to ~ Asynchronous lock tag */
    ASyncKillAny = HostCommCommand.ASyncKillAny | 0x8000,    /* to ~ Asynchronous kill tag */
    ASyncStopCommand = HostCommCommand.ASyncStopCommand | 0x8000,    /* to ~ Asynchronous Stop Command */
    ASyncGetTagRate = HostCommCommand.ASyncGetTagRate | 0x8000,    /* to ~ Asynchronous get tag rate */
    SyncWriteEPCSpecific = HostCommCommand.SyncWriteEPCSpecific | 0x8000,    /* to ~ Write EPC data to a tag */
    SyncReadDataUntilEndOfBankAny = HostCommCommand.SyncReadDataUntilEndOfBankAny | 0x8000,    /* to ~ Read a bank's content up to EOB */
    SyncReadDataUntilEndOfBankSpecific = HostCommCommand.SyncReadDataUntilEndOfBankSpecific | 0x8000,    /* to ~ Read up to end of a specific bank */

    ASyncReadDataUntilEndOfBankAny = HostCommCommand.ASyncReadDataUntilEndOfBankAny | 0x8000,    /* to ~ Reading a bank's content up to EOB */
    SyncBlockPermalockAny = HostCommCommand.SyncBlockPermalockAny | 0x8000,      /* to ~ Permalock memory in Blocks */
    SyncBlockPermalockSpecific = HostCommCommand.SyncBlockPermalockSpecific | 0x8000,      /* to ~ Permalock a specific tag in blocks */
    ASyncBlockPermalockAny = HostCommCommand.ASyncBlockPermalockAny | 0x8000,      /* to ~ Permalock memory in Blocks */
    SyncAuthenticateAny = HostCommCommand.SyncAuthenticateAny | 0x8000,          /* to ~ Send an Authenticate command */
    SyncAuthenticateSpecific = HostCommCommand.SyncAuthenticateSpecific | 0x8000,          /* to ~ Address a specific Tag with the authenticate command */
    ASyncAuthenticateAny = HostCommCommand.ASyncAuthenticateAny | 0x8000,          /* to ~ Send an Authenticate command without an explicit Tag select */
    SyncUntraceableAny = HostCommCommand.SyncUntraceableAny | 0x8000,       /* to ~ Send an Untraceable command */
    SyncUntraceableSpecific = HostCommCommand.SyncUntraceableSpecific | 0x8000,       /* to ~ Address a specific Tag with the Untraceable command */
    ASyncUntraceableAny = HostCommCommand.ASyncUntraceableAny | 0x8000,       /* to ~ Send an Untraceable command without an explicit Tag select */
    SyncReadBufferAny = HostCommCommand.SyncReadBufferAny | 0x8000,       /* to ~ Send a read buffer command */
    SyncReadBufferSpecific = HostCommCommand.SyncReadBufferSpecific | 0x8000,       /* to ~ Read the buffer of a specific Tag */
    ASyncReadBufferAny = HostCommCommand.ASyncReadBufferAny | 0x8000,       /* to ~ Send an read buffer command without an explicit Tag select */
    SyncReadAfterWriteAny = HostCommCommand.SyncReadAfterWriteAny | 0x8000, /* to ~ Read after write to all tags in the field */
    SyncReadAfterWriteSpecific = HostCommCommand.SyncReadAfterWriteSpecific | 0x8000, /* to ~ Specific Read After Write */
    ASyncReadAfterWriteAny = HostCommCommand.ASyncReadAfterWriteAny | 0x8000, /* to ~ Read after write */
    SyncReadVarAny = HostCommCommand.SyncReadVarAny | 0x8000, /* to ~ ReadVar command for all visible tags */
    SyncReadVarSpecific = HostCommCommand.SyncReadVarSpecific | 0x8000, /* to ~ Specific Read VarID */
    ASyncReadVarAny = HostCommCommand.ASyncReadVarAny | 0x8000, /* to ~ ReadVar asynchronous */
    ASyncReadDataRaw = HostCommCommand.ASyncReadDataRaw | 0x8000, /* to ~ Asynchronous raw read data */

    SyncSJ5511ActivateSecureModeAny = HostCommCommand.SyncSJ5511ActivateSecureModeAny | 0x8000, /* to ~ SJ5511 Activate Secure Mode */
    SyncSJ5511ActivateSecureModeSpecific = HostCommCommand.SyncSJ5511ActivateSecureModeSpecific | 0x8000, /* to ~ SJ5511 Activate Secure Mode */
    ASyncSJ5511ActivateSecureModeAny = HostCommCommand.ASyncSJ5511ActivateSecureModeAny | 0x8000, /* to ~SJ5511 Activate Secure Mode Async */
    SyncSJ5511AuthenticateOBUAny = HostCommCommand.SyncSJ5511AuthenticateOBUAny | 0x8000,   /* to ~ SJ5511 Authenticate OBU */
    SyncSJ5511AuthenticateOBUSpecific = HostCommCommand.SyncSJ5511AuthenticateOBUSpecific | 0x8000,   /* to ~ SJ5511 Authenticate OBU Specific */
    ASyncSJ5511AuthenticateOBUAny = HostCommCommand.ASyncSJ5511AuthenticateOBUAny | 0x8000,   /* to ~ SJ5511 Authenticate OBU Async */

    SyncMultiReadDataAny = HostCommCommand.SyncMultiReadDataAny | 0x8000, /* to ~ Sync Multi Read Data Any */
    SyncMultiReadDataSpecific = HostCommCommand.SyncMultiReadDataSpecific | 0x8000, /* to ~ Sync Multi Read Data Specific */
    ASyncMultiReadDataAny = HostCommCommand.ASyncMultiReadDataAny | 0x8000, /* to ~ Async Multi Read Data Any */
    SyncReadAndAuthenticateAny = HostCommCommand.SyncReadAndAuthenticateAny | 0x8000, /* to ~ Sync Read and Authenticate Any */
    SyncReadAndAuthenticateSpecific = HostCommCommand.SyncReadAndAuthenticateSpecific | 0x8000, /* to ~ Sync Read and Authenticate Specific */
    ASyncReadAndAuthenticateAny = HostCommCommand.ASyncReadAndAuthenticateAny | 0x8000, /* to ~ Async Read and Authenticate Any */
    SyncSendChallengeAndGetResponseAny = HostCommCommand.SyncSendChallengeAndGetResponseAny | 0x8000, /* to ~ Sync Send Challenge and Get Response Any */
    SyncRSSILedBarSpecific = HostCommCommand.SyncRSSILedBarSpecific | 0x8000, /* to ~ Sync RSSI LED Bar */
    GetAntennaList = HostCommCommand.GetAntennaList | 0x8000,     /* to ~ Get a list of available antennas */
    SetAntenna = HostCommCommand.SetAntenna | 0x8000,         /* to ~ Set antenna port for GEN2 communication */
    SetFrequency = HostCommCommand.SetFrequency | 0x8000,       /* to ~ Set the frequency for GEN2 communication */
    GetNoiseValue = HostCommCommand.GetNoiseValue | 0x8000,      /* to ~ Retrieve current noise level */
    CarrierOnOff = HostCommCommand.CarrierOnOff | 0x8000,       /* to ~ Switch the carrier on or off (FCC only) */
    MeasureTxPower = HostCommCommand.MeasureTxPower | 0x8000,     /* to ~ Retrieve current transmit power */
    MeasureRxPower = HostCommCommand.MeasureRxPower | 0x8000,     /* to ~ Measure the Rx signal strength (embedded RR2010 only) */
    MeasureVSWR = HostCommCommand.MeasureVSWR | 0x8000,        /* to ~ Measure the SWR value. (optional and embedded RR2000 only) */
    StartInventory = HostCommCommand.StartInventory | 0x8000,     /* to ~ Start continue inventory */
    OpenNonInventoriedTag = HostCommCommand.OpenNonInventoriedTag | 0x8000,   /* to ~ Enables host control on a tag not present in the current inventory; part of the DirectFirmware API */
    OpenSpecificTag = HostCommCommand.OpenSpecificTag | 0x8000,   /* to ~ Enables host control on a given, explicitly addressed tag. */

    TxGen2CommandSelect = HostCommCommand.TxGen2CommandSelect | 0x8000,          /* to ~ Issue Gen2 RAW Select command */
    TxGen2CommandACK = HostCommCommand.TxGen2CommandACK | 0x8000,             /* to ~ Issue Gen2 RAW ACK command */
    TxGen2CommandNAK = HostCommCommand.TxGen2CommandNAK | 0x8000,             /* to ~ Issue Gen2 RAW NAK command */
    TxGen2CommandReqRN = HostCommCommand.TxGen2CommandReqRN | 0x8000,            /* to ~ Issue Gen2 RAW ReqRN command */
    TxGen2CommandAccess = HostCommCommand.TxGen2CommandAccess | 0x8000,          /* to ~ Issue Gen2 RAW Access command */
    TxGen2CommandRead = HostCommCommand.TxGen2CommandRead | 0x8000,            /* to ~ Issue Gen2 RAW Read command */
    TxGen2CommandWrite = HostCommCommand.TxGen2CommandWrite | 0x8000,           /* to ~ Issue Gen2 RAW Write command */
    TxGen2CommandKill = HostCommCommand.TxGen2CommandKill | 0x8000,            /* to ~ Issue Gen2 RAW Kill command */
    TxGen2CommandLock = HostCommCommand.TxGen2CommandLock | 0x8000,            /* to ~ Issue Gen2 RAW Lock command */
    TxGen2CommandBlockWrite = HostCommCommand.TxGen2CommandBlockWrite | 0x8000,      /* to ~ Issue Gen2 RAW Block Write command */
    TxGen2CommandBlockErase = HostCommCommand.TxGen2CommandBlockErase | 0x8000,      /* to ~ Issue Gen2 RAW Block Erase command */
    TxGen2CommandQuery = HostCommCommand.TxGen2CommandQuery | 0x8000,           /* to ~ Issue Gen2 RAW Query command */
    TxGen2CommandQueryAdjust = HostCommCommand.TxGen2CommandQueryAdjust | 0x8000,     /* to ~ Issue Gen2 RAW QueryAdjust command */
    TxGen2CommandQueryRep = HostCommCommand.TxGen2CommandQueryRep | 0x8000,        /* to ~ Issue Gen2 RAW QueryRep command */
    TxGen2CommandCustomCommand = HostCommCommand.TxGen2CommandCustomCommand | 0x8000,   /* to ~ Issue Gen2 RAW custom command */

    DirectBulkGetEPCs = HostCommCommand.DirectBulkGetEPCs | 0x8000,  /* to ~ Very similar to a normal GetEPCs, only that the number of scanned rounds per slot can be set (0xFF scans until slot turnover) and the tagreports contain also the actual number of hit slots within each round, the tag's responsibility area ("NumAnswerRounds") and the maximum number of responsibility ares per EPC ("MaxAnswerRoundsPerEPC") for logging / diagnostic / help generating the "busybee-graphics". Use a CommunicationStandard that only scans the TagList but does not open the Tag Responses (e.g. ProfileNr 100, ProprietaryMode 2) */
    SelectFrequencyAndSwitchCarrierOn = HostCommCommand.SelectFrequencyAndSwitchCarrierOn | 0x8000,    /* to ~ used for internal functions of KBR100. Allows switching carrier and SGPIO output while FW is in Direct mode */
    ExecuteAccessSequence = HostCommCommand.ExecuteAccessSequence | 0x8000,
    ExecuteKillSequence = HostCommCommand.ExecuteKillSequence | 0x8000,
    ExecuteWriteSequence = HostCommCommand.ExecuteWriteSequence | 0x8000,
    TxGen2CommandAuthenticate = HostCommCommand.TxGen2CommandAuthenticate | 0x8000,    /* to ~ Issue Gen2 RAW Authenticate command (this function has been added to support the new Gen2X standard. However services using the authenticate command have not been defined by EPCGlobal */

    TxSJ5511AuthenticateOBU = HostCommCommand.TxSJ5511AuthenticateOBU | 0x8000, /* to ~ This function allows to directly send a SJ5511 "authenticate OBU" command to a tag in the field */
    OpenNonInventoriedTagAndSJ5511AuthenticateOBU = HostCommCommand.OpenNonInventoriedTagAndSJ5511AuthenticateOBU | 0x8000,  /* to ~ This function combines OpenNonInventoriedTag with subsequent reads */

    HSM_Encrypt = HostCommCommand.HSM_Encrypt | 0x8000,  /* to ~ Encrypt RF data */
    HSM_Decrypt = HostCommCommand.HSM_Decrypt | 0x8000,  /* to ~ Decrypt RF data */
    HSM_GetRandomData = HostCommCommand.HSM_GetRandomData | 0x8000,  /* to ~ Returns random data */
    HSM_GetChallenge = HostCommCommand.HSM_GetChallenge | 0x8000,  /* to ~ One Way authentication */
    HSM_Authenticate = HostCommCommand.HSM_Authenticate | 0x8000,  /* to ~ Finish mutual authentication */
    HSM_SetPublicCertificate = HostCommCommand.HSM_SetPublicCertificate | 0x8000,  /* to ~ Set certificates */
    HSM_SetWrappingKey = HostCommCommand.HSM_SetWrappingKey | 0x8000,  /* to ~ Set key */
    HSM_SetAESKey = HostCommCommand.HSM_SetAESKey | 0x8000,  /* to ~ Set key */

    KBRPTInterProcComm = HostCommCommand.KBRPTInterProcComm | 0x8000       /* to ~ Inter process communication on KBRPT.  IPC messages can be stored on KBRPT */
}

/// <summary>
/// Reports from the reader that arrive without a request set bits 15 and 14. For example,
/// ASyncGetEPCs 0x0111 gives 0xC111, so masking with 0x3FFF recovers the command and these values
/// never equal a 0x8000 reply.
/// </summary>
public enum HostCommAnswerAsync : ushort
{
    ASyncGetRawEPCs = HostCommCommand.ASyncGetRawEPCs | 0xC000, /* to ~ Get multiple EPCs */
    ASyncGetEPCs = HostCommCommand.ASyncGetEPCs | 0xC000, /* to ~ Get EPCs */
    ASyncReadDataAny = HostCommCommand.ASyncReadDataAny | 0xC000, /* to ~ Asynchronous read data */
    ASyncWriteDataAny = HostCommCommand.ASyncWriteDataAny | 0xC000,  /* to ~ Asynchronous Write Data */
    ASyncWriteMaskedDataAny = HostCommCommand.ASyncWriteMaskedDataAny | 0xC000,   /* to ~ Asynchronous Write Masked Data */
    ASyncBlockEraseAny = HostCommCommand.ASyncBlockEraseAny | 0xC000,   /* to ~ Asynchronous Block Erase */
    ASyncLockAny = HostCommCommand.ASyncLockAny | 0xC000,    /* to ~ Asynchronous lock tag */
    ASyncKillAny = HostCommCommand.ASyncKillAny | 0xC000,    /* to ~ Asynchronous kill tag */

    ASyncReadDataUntilEndOfBankAny = HostCommCommand.ASyncReadDataUntilEndOfBankAny | 0xC000,    /* to ~ Reading a bank's content up to EOB */
    ASyncBlockPermalockAny = HostCommCommand.ASyncBlockPermalockAny | 0xC000,      /* to ~ Permalock memory in Blocks */
    ASyncAuthenticateAny = HostCommCommand.ASyncAuthenticateAny | 0xC000,          /* to ~ Send an Authenticate command without an explicit Tag select */
    ASyncUntraceableAny = HostCommCommand.ASyncUntraceableAny | 0xC000,       /* to ~ Send an Untraceable command without an explicit Tag select */
    ASyncReadBufferAny = HostCommCommand.ASyncReadBufferAny | 0xC000,       /* to ~ Send an read buffer command without an explicit Tag select */
    ASyncReadAfterWriteAny = HostCommCommand.ASyncReadAfterWriteAny | 0xC000, /* to ~ Read after write */
    ASyncReadVarAny = HostCommCommand.ASyncReadVarAny | 0xC000, /* to ~ ReadVar asynchronous */
    ASyncReadDataRaw = HostCommCommand.ASyncReadDataRaw | 0xC000, /* to ~ Asynchronous raw read data */

    ASyncSJ5511ActivateSecureModeAny = HostCommCommand.ASyncSJ5511ActivateSecureModeAny | 0xC000, /* to ~SJ5511 Activate Secure Mode Async */
    ASyncSJ5511AuthenticateOBUAny = HostCommCommand.ASyncSJ5511AuthenticateOBUAny | 0xC000,   /* to ~ SJ5511 Authenticate OBU Async */

    ASyncMultiReadDataAny = HostCommCommand.ASyncMultiReadDataAny | 0xC000, /* to ~ Async Multi Read Data Any */
    ASyncReadAndAuthenticateAny = HostCommCommand.ASyncReadAndAuthenticateAny | 0xC000, /* to ~ Async Read and Authenticate Any */

    /// <summary>
    /// ReaderMessage is a fixed 0xC301 rather than being derived from a command, and no command in
    /// this file has the value 0x0301.
    /// </summary>
    ReaderMessage = 0xC301 /* to ~ This command is a spontaneous message from KBR100 to NXP if there is a message available */
}
