using System;

namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// Start or stop the built-in buzzer for a configurable amount of time. The command is sent via broadcast in the OS's
    /// (Operating System) local area network.
    /// </summary>
    /// <param name="mac">The interrogator’s MAC address (manufacturing ID) can be found on the interrogator. The interrogator will only respond to this command if the MAC address is valid. This value can be found on the side of the unit or on the outside of the packaging.</param> 
    /// <param name="buzzerTime">
    /// The number of milliseconds the buzzer should play (10 to 65535) Default 1000. The buzzer sound is always 1
    /// kHz, regardless of the setting used.If the buzzer is set to operate for less than one second (1000 ms), when
    /// the unit receives this broadcast a word of zero-byte data is sent.
    /// </param>
    /// <returns>
    ///     <see cref="ReaderErrorCode.NoError"/>: No error.
    ///     <see cref="ReaderErrorCode.CommunicationError"/>: Communication error - Error communicating with the reader, connection lost
    /// </returns>
    public static ReaderErrorCode SendBeepBroadcast(ref byte[] mac, ushort buzzerTime)
    {
        ArgumentNullException.ThrowIfNull(mac);
        // The MAC must be exactly 6 bytes; a wrong length throws instead of sending.
        ArgumentOutOfRangeException.ThrowIfNotEqual(mac.Length, 6);

        // The span shares the caller's array, so after the call the caller's MAC holds the
        // scrambled bytes.
        var data = mac
            .AsSpan();

        Scramble(ref data, 1);

        lock (_searchReaderLock)
        {
            // Creates the searcher if needed; no result handler is wired here, so nothing reports
            // back for the beep.
            _searchReaderIP ??= new SearchReader();

            _searchReaderIP.SendBeepBroadcast(mac, buzzerTime);
        }

        return ReaderErrorCode.NoError;
    }

    #endregion
}
