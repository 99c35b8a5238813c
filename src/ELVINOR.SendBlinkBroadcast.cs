using System;

namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// Start or stops the LEDs blinking. The command is sent via broadcast in the OS's (Operating System) local area network.
    /// </summary>
    /// <param name="mac">The interrogator’s MAC address (manufacturing ID) can be found on the interrogator. The interrogator will only respond to this command if the MAC address is valid. This value can be found on the side of the unit or on the outside of the packaging.</param> 
    /// <param name="blinkCount">
    /// This byte is defined to control the number of times the LEDs should blink. For Blink count 1-254 Solid LEDs are illuminated.
    /// 0 Search Management off (default). 255 Search Manager is on.
    /// </param>
    /// <returns>
    ///     <see cref="ReaderErrorCode.NoError"/>: No error.
    ///     <see cref="ReaderErrorCode.CommunicationError"/>: Communication error - Error communicating with the reader, connection lost
    /// </returns>
    public static ReaderErrorCode SendBlinkBroadcast(ref byte[] mac, byte blinkCount)
    {
        ArgumentNullException.ThrowIfNull(mac);
        // A MAC of any other length than 6 bytes throws before anything is sent.
        ArgumentOutOfRangeException.ThrowIfNotEqual(mac.Length, 6);

        var data = mac
            .AsSpan();

        // Scrambling works in place on the caller's array, as with beep and factory default.
        Scramble(ref data, 1);

        lock (_searchReaderLock)
        {
            _searchReaderIP ??= new SearchReader();

            // The blink count is sent unchanged; 0 and 255 have the special meanings described
            // above.
            _searchReaderIP.SendBlinkBroadcast(mac, blinkCount);
        }

        return ReaderErrorCode.NoError;
    }

    #endregion
}
