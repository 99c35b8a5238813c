namespace BraviLio;


/// <summary>
/// Two-bit field values: Sel, Session and Target are each in the range 0 to 3.
/// </summary>
public enum Sel : byte
{
    All0 = 0x00,
    All1 = 0x01,
    NotSL = 0x02,
    SL = 0x03
}

public enum Session : byte
{
    Session0 = 0x00,
    Session1 = 0x01,
    Session2 = 0x02,
    Session3 = 0x03
}

public enum Target : byte
{
    A = 0x00,
    B = 0x01,
    /// <summary>
    /// The two Dual values select A or B without manipulating the SL flag, unlike A and B.
    /// </summary>
    DualSpecificA = 0x02, /* independent A/B select, no sl flag manipulation */
    DualSpecificB = 0x03
}

/// <summary>
/// Values below 0x80 are reader-side outcomes, and values from 0x80 up are error codes reported by
/// the tag itself. The numbers 0x89, 0x8A and 0x8C to 0x8E are not named here, so casting an
/// unknown byte yields an undefined enum value.
/// </summary>
public enum TagErrorCode : byte
{
    NoError = 0x00, /* No error */
    NoAnswer = 0x01, /* Not tag answer */
    AccessDenied = 0x02, /* Tag access denied, not authenticated */
    VerifyFailed = 0x03,
    Unspecified = 0x04, /* Error ~ unspecified reason */
    Other = 0x80, /* Error ~ VendorSpecificError */
    NotSupported = 0x81, /* Error ~ Command not supported */
    InsufficientPrivileges = 0x82, /* Error ~ InsufficientPrivileges */
    MemoryOverrun = 0x83, /* Error ~ MemoryOverrun */
    MemoryLocked = 0x84, /* Error ~ MemoryLocked */
    CryptoSuiteError = 0x85, /* Error ~ CryptoSuiteError */
    CommandNotEncapsulated = 0x86, /* Error ~ CommandNotEncapsulated */
    ResponseBufferOverflow = 0x87, /* Error ~ ResponseBufferOverflow */
    SecurityTimeout = 0x88, /* Error ~ SecurityTimeout */
    InsufficientPower = 0x8B, /* Error ~ InsufficientPower */
    NonSpecific = 0x8F /* Error ~ NonSpecificErrorCode */
}

/// <summary>
/// The two-bit memory bank number used in read, write and erase commands.
/// </summary>
public enum TagMemoryBank : byte
{
    RFU = 0x00,
    EPC = 0x01,
    TID = 0x02,
    USR = 0x03
}

/// <summary>
/// Fields of the Untraceable command. TID takes two bits where 3 is reserved (RFU); the U, EPC and
/// User fields take one bit each.
/// </summary>
public enum UntraceableTID : byte
{
    HideNone = 0,
    HideSome = 1,
    HideAll = 2,
    RFU = 3
}

public enum UntraceableU : byte
{
    DeassertU = 0,
    AssertU = 1
}

public enum UntraceableEPC : byte
{
    ShowMemoryAboveEPC = 0,
    HideMemoryAboveEPC = 1
}

public enum UntraceableUser : byte
{
    View = 0,  // User bank data is not hidden
    Hide = 1   // User bank data is hidden
}

/// <summary>
/// Range also takes two bits, and 3 is reserved.
/// </summary>
public enum UntraceableRange : byte
{
    Normal = 0,
    ToggleTemporarily = 1, //Temporary reduction
    Reduced = 2,     // Reduced range (permanent reduction)
    RFU = 3
}
