namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// Sends a message block to the reader's inter-process communication: its length as 2 bytes,
    /// then its bytes. The answer's length and data come back through
    /// ResultHandlerKBRPTInterProcComm.
    /// </summary>
    /// <param name="data">The message block, at most 65535 bytes.</param>
    /// <returns>
    ///     <see cref="ReaderErrorCode.NoError"/>: No error.
    ///     <see cref="ReaderErrorCode.CommunicationError"/>: Communication error - Error communicating with the reader, connection lost
    /// </returns>
    public ReaderErrorCode KBRPTInterProcComm(IEnumerable<byte> data)
    {
        ArgumentNullException.ThrowIfNull(data);
        var dataArray = data as byte[] ?? data.ToArray();
        ArgumentOutOfRangeException.ThrowIfGreaterThan(dataArray.Length, ushort.MaxValue, nameof(data));
        var sendBuffer = new byte[2 + 2 + dataArray.Length];
        var pos = 0;

        pos += InsertCommand(sendBuffer.AsSpan(pos), HostCommCommand.KBRPTInterProcComm);
        pos += InsertUInt16(sendBuffer.AsSpan(pos), (ushort)dataArray.Length);
        pos += InsertUInt8s(sendBuffer.AsSpan(pos), dataArray, dataArray.Length, false, false);

        if (!_port.SendData(sendBuffer, pos))
        {
            return ReaderErrorCode.CommunicationError;
        }

        return ReaderErrorCode.NoError;
    }

    public ResultHandlerKBRPTInterProcCommDelegate ResultHandlerKBRPTInterProcComm { get; set; }

    #endregion
}
