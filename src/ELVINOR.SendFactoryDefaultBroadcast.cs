using System;
using System.Linq;


namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// Callback for return data.
    /// </summary>
    /// <param name="errorCode">Error code when scan failed (0: No Error)</param>
    /// <param name="scrambledMAC">Scrambled MAC address found.</param>
    /// <param name="message">Results from the query.</param>
    public delegate void ResultHandlerSendFactoryDefaultBroadcastDelegate(byte errorCode, byte[] scrambledMAC, string message);
    public static ResultHandlerSendFactoryDefaultBroadcastDelegate ResultHandlerSendFactoryDefaultBroadcast { get; set; }

    /// <summary>
    /// The function sends a factory default query packet to a specific hardware MAC address to
    /// restore the factory default IP address. The function can specify the specific MAC of the
    /// specific client to restore to factory default IP address or to set the IP address of all
    /// interrogators behind the router to 192.168.2.65.
    /// </summary>
    /// <param name="mac">The hardware MAC address to be restored to factory default IP address.</param> 
    /// <returns>
    ///     <see cref="ReaderErrorCode.NoError"/>: No error.
    ///     <see cref="ReaderErrorCode.CommunicationError"/>: Communication error - Error communicating with the reader, connection lost
    /// </returns>
    public static ReaderErrorCode SendFactoryDefaultBroadcast(ref byte[] mac)
    {
        // The MAC must be exactly 6 bytes.
        ArgumentNullException.ThrowIfNull(mac);
        ArgumentOutOfRangeException.ThrowIfNotEqual(mac.Length, 6);

        // The span refers to the caller's array, so scrambling changes the passed MAC in place,
        // which is why it is taken by ref.
        var data = mac
            .AsSpan();

        // Scrambling happens before sending, so the searcher receives the scrambled bytes, not the
        // plain MAC.
        Scramble(ref data, 1);

        lock (_searchReaderLock)
        {
            _searchReaderIP ??= new SearchReader();

            // Each call replaces the forwarder, which reads the static handler at callback time.
            _searchReaderIP.ResultHandlerSendFactoryDefaultBroadcast = (byte errorCode, byte[] scrambledMAC, string message) =>
            {
                ResultHandlerSendFactoryDefaultBroadcast?.Invoke(errorCode, scrambledMAC, message);
            };

            _searchReaderIP.SendFactoryDefaultBroadcast(mac);
        }

        return ReaderErrorCode.NoError;
    }

    #endregion
}
