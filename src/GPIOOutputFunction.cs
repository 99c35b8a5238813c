/*
 * Int-backed codes 0 to 10 choosing an output's function.
 */
namespace BraviLio
{
    public enum GPIOOutputFunction : int
    {
        Off = 0,
        On = 1,
#pragma warning disable CA1708
        /// <summary>
        /// Codes 2 to 5 double the frequency each step: 1, 2, 4, 8 Hz.
        /// </summary>
        Frequency1Hz = 2,
        Frequency2Hz = 3,
        Frequency4Hz = 4,
#pragma warning restore CA1708
        Frequency8Hz = 5,
        RFOn = 6,
        AntennaError = 7,
        TagFound = 8,
        TagOperationSuccess = 9,
        ProtocolAccess = 10,
    }
}
