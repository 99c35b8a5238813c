using System;

namespace BraviLio;
/// <summary>
/// This enum defines KRAI directions without four way switchable KBR272 positions
/// </summary>

[Flags]
public enum KRAIDirection
{
    Left = 0x01,
    Center = 0x02,
    Right = 0x04
}

/// <summary>
/// This enum defines KRAI directions including four way switchable KBR272 positions
/// </summary>

[Flags]
public enum KRAIDirection4Way
{
    Direction1 = 0x01,
    Direction2 = 0x02,
    Direction3 = 0x04,
    Direction4 = 0x08
}

/// <summary>
/// This enum defines which polarization is assigned to an antenna for the KRAI subsystem (starting with KBRC 2.0)
/// </summary>

[Flags]
public enum KRAIPolarization
{
    RightHandCircular = 0x01,
    LeftHandCircular = 0x02,
    Horizontal = 0x04,
    Vertical = 0x08
}

/// <summary>
/// This enum defines the KRAI output functions
/// </summary>
public enum KRAIOutputFunction : byte
{
    Off = 0x00,
    On = 0x01,
    RFOn = 0x02,
    AntennaError = 0x03,
    TagFound = 0x04,
    TagOperationSuccess = 0x05,
    ProtocolAccess = 0x06,
    /// <summary>
    /// Last marks the end of the list rather than a real function; valid functions lie below 0x07.
    /// </summary>
    Last = 0x07
}

/// <summary>
/// Start, Do and Stop describe the steps of a sequence of SyncRSSILedBarSpecific calls.
/// </summary>
public enum RSSILedBarControlFlag : byte
{
    Start = 0x00,
    Do = 0x01,
    Stop = 0x02
}
