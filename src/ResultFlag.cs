namespace BraviLio;

/// <summary>
/// Result codes returned by the reader. 0x01 to 0x15 are specific failures; OutOfMemory 0x7F and
/// Nonspecific 0x80 sit apart from that range.
/// </summary>
public enum ResultFlag : byte
{
    NoError = 0x00,   /* to ~ Successful operation, no error */
    NoData = 0x01,   /* to ~ No data for this request */
    CRCError = 0x02,   /* to ~ CRC error */
    NoLicense = 0x03,   /* to ~ Optional grayed function */
    OutOfRange = 0x04,   /* to ~ Parameter out of range */
    NoStandard = 0x05,   /* to ~ No valid communication standard selected */
    NoAntenna = 0x06, /* to ~No antenna selected */
    NoFrequency = 0x07,    /* to ~ No valid frequency selected */
    NoCarrier = 0x08, /* to ~ No carrier is switched on */
    AntennaError = 0x09, /* to ~ Antenna Error - no communication possible */
    NoTag = 0x0A, /* to ~ No tags found for this wish */
    MoreThanOneTagInField = 0x0B, /* to ~ More than 1 tag found for this wish */
    WrongLicenseKey = 0x0C,    /* to ~ license could not be verified with the license key in software. */
    FirmwareRejected = 0x0D,   /* to ~ Firmware could not be verified and was thus rejected */
    WrongCommandFunctionMode = 0x0E,  /* to ~ command is not allowed in this function mode */
    NoHandle = 0x0F,   /* to ~ Reader handle required */
    NoProfile = 0x10,  /* to ~ No Profile selected */
    /// <summary>
    /// This is a reader-level result, distinct from TagErrorCode.AccessDenied 0x02, which is
    /// reported per tag.
    /// </summary>
    AccessDenied = 0x11,       /* to ~Invalid Access password */
    TransmissionTimeExpired = 0x12,    /* to ~Duty cycle expired */
    DatabaseError = 0x13,    /* to ~Database access error */
    ParameterError = 0x14,     /* to ~Generic error if an error in a function was detected */
    SignatureVerificationFailed = 0x15, /* to ~Valid signature check FAILED */
    OutOfMemory = 0x7F, /* to ~ Return value for MALLOC errors */
    Nonspecific = 0x80 /* to ~ Non tag specific error */
}
