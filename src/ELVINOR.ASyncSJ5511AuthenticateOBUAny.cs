using System;
using System.Collections.Generic;
using System.Linq;

namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// This custom command formats an air interface command to authenticate the OBU. The TransparencyControl 
    /// bit indicates whether the truck will transmit just the AES data received or 128 bits of zeros (only the 
    /// AES data), or the AES data only. In normal authentication mode 0x00 both the EPC and AES data will be
    /// receive, in transparency control mode the first 96 bits will be all zeros, the second 128 bits will be 
    /// the AES data. Also, there is a choice of returning the encoded random values, or the raw data from the 
    /// OBU. The user will need to review the use of the di-bit and assure they are not using the client manager
    /// to control transparency. The user can use the client manager password to authenticate with transparency
    /// on and set the password to a different password and plug that into the straight authentication command.
    /// That will keep the truck transparent and the interrogator in normal mode.
    /// </summary>
    /// <param name="password">Reserved for FedM use.</param>
    /// <param name="tc">0x00 for disabled, 0xff enabled</param>
    /// <param name="rfu">RFU Always 0</param>
    /// <param name="r96">Encrypted random value to send to the OBU.</param>
    /// <returns>
    ///     <see cref="ReaderErrorCode.NoError"/>: No error.
    ///     <see cref="ReaderErrorCode.CommunicationError"/>: Communication error - Error communicating with the reader, connection lost
    /// </returns>
    public ReaderErrorCode ASyncSJ5511AuthenticateOBUAny(uint password, bool tc, byte rfu, IEnumerable<byte> r96)
    {
        // The random value must be exactly 12 bytes, checked after copying to an array so the
        // length is known.
        ArgumentNullException.ThrowIfNull(r96);
        byte[] r96Array = r96 as byte[] ?? r96.ToArray();
        ArgumentOutOfRangeException.ThrowIfNotEqual(r96Array.Length, 12, nameof(r96));

        var pos = 0;

        // Twenty bytes: command code, password, tc byte, rfu byte and the 12 bytes of r96.
        Span<byte> sendBuffer = stackalloc byte[7+1+12];

        pos += InsertCommand(sendBuffer[pos..], HostCommCommand.ASyncSJ5511AuthenticateOBUAny);
        pos += InsertUInt32(sendBuffer[pos..], password);
        // The bool is sent as 0xff when enabled and 0x00 when disabled, matching the tc parameter
        // description.
        pos += InsertUInt8(sendBuffer[pos..], tc ? (byte)0xff : (byte)0x00);
        pos += InsertUInt8(sendBuffer[pos..], rfu);
        // All 12 random bytes are copied in the given order.
        pos += InsertUInt8s(sendBuffer[pos..], r96Array, r96Array.Length, false, false);

        if (!_port.SendData(sendBuffer, pos))
        {
            return ReaderErrorCode.CommunicationError;
        }

        return ReaderErrorCode.NoError;
    }

    public delegate void ResultHandlerASyncSJ5511AuthenticateOBUAnySyncDelegate(ELVINOR elvinor, ResultFlag resultFlag, StartStopHeartbeatFlag startStopHeartbeatFlag);
    public ResultHandlerASyncSJ5511AuthenticateOBUAnySyncDelegate ResultHandlerASyncSJ5511AuthenticateOBUAnySync { get; set; }

    public delegate void ResultHandlerASyncSJ5511AuthenticateOBUAnyASyncDelegate(ELVINOR elvinor, ComingGoingFlag enComingGoingFlag, ExtendedResultFlagMask extendedResultFlagMask, IReadOnlyCollection<EPCListEntry> tagList);
    public ResultHandlerASyncSJ5511AuthenticateOBUAnyASyncDelegate ResultHandlerASyncSJ5511AuthenticateOBUAnyASync { get; set; }

    #endregion
}
