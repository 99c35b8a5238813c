/*
 * Runs a framed byte protocol over a TCP socket, optionally tunnelled through an SSH local port
 * forward. ConnectReader resolves the host, sets up the tunnel and the socket, then starts
 * ReceiveFromSocket on a background task. That loop passes each received chunk to HandleData,
 * which keeps its parser state in fields so one frame can span several reads, and hands each
 * complete payload to HandleFrame. SendData wraps payloads in the same frame layout.
 * DisconnectReader cancels the loop's token before it closes the socket and tunnel, so the loop
 * ends without raising ConnectionError.
 */
using System.Buffers;
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using Renci.SshNet;

namespace BraviLio;

internal class EthernetPort : Port
{
    private protected const byte FRAME_START = (byte)'Z';
    /// <summary>
    /// Closes each frame after the payload; any other byte in that position makes HandleData drop
    /// the whole frame.
    /// </summary>
    private protected const byte FRAME_END = (byte)'¥';

    private Socket? _socket;
    private SshClient? _sshClient;
    private ForwardedPortLocal? _sshForwardedPortLocal;
    /// <summary>
    /// Each receive loop captures this source's token; DisconnectReader cancels it and stores a
    /// fresh source, so the TryReset call in ConnectReader succeeds.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource = new();

    /// <summary>
    /// Parser state kept between HandleData calls. _byteIndex counts length bytes in the Length
    /// state and payload bytes in the Data state, and _secondLevelBufferLength holds the length
    /// announced by the frame.
    /// </summary>
    private HandleDataState _handleDataState;
    private int _lastDataFromFirstLevelBuffer;
    private HandleDataFrameType _handleDataFrameType;
    private int _byteIndex;
    private byte[]? _secondLevelBuffer;
    private int _secondLevelBufferLength;

    /// <summary>
    /// Reflects only the socket's last known state, not the state of the SSH session or forward.
    /// </summary>
    public override bool IsConnected => _socket?.Connected ?? false;

    /// <summary>
    /// Sends the first dataLength bytes in the frame that HandleData reads: 'Z', 'P', the length
    /// as 4 bytes little-endian, the data and the end byte.
    /// </summary>
    public override bool SendData(ReadOnlySpan<byte> data, int dataLength)
    {
        try
        {
            if (_socket == null || !_socket.Connected)
                return false;

            // Seven bytes of framing: start byte, type byte, four length bytes and end byte. For
            // example, a dataLength of 3 gives a 10-byte frame with the payload at offsets 6 to 8
            // and the end byte at 9.
            var frame = new byte[dataLength + 7];
            frame[0] = FRAME_START;
            frame[1] = (byte)HandleDataFrameType.DataPacket;
            BinaryPrimitives.WriteInt32LittleEndian(frame.AsSpan(2), dataLength);
            data[..dataLength].CopyTo(frame.AsSpan(6));
            frame[^1] = FRAME_END;

            // Serializes senders on the socket so that two frames can't interleave; a send that
            // writes fewer bytes than the frame counts as a failure.
            lock (_socket)
            {
                return _socket.Send(frame) == frame.Length;
            }
        }
        //a lost connection makes the send fail
        catch (Exception)
        {
            return false;
        }
    }

    private async Task ReceiveFromSocket(CancellationToken cancellationToken)
    {
        // One pooled buffer serves the whole loop and goes back to the pool in finally; Rent may
        // return a larger array, and ReceiveAsync may fill all of it.
        var firstLevelBuffer = ArrayPool<byte>.Shared.Rent(UInt16.MaxValue);
        try
        {
            while ((_socket?.Connected ?? false) && !cancellationToken.IsCancellationRequested)
            {
                var length = await _socket.ReceiveAsync(firstLevelBuffer, cancellationToken)
                    .ConfigureAwait(false);
                //the reader closed the connection, unless the caller disconnected
                if (length == 0)
                {
                    if (!cancellationToken.IsCancellationRequested)
                        ConnectionError?.Invoke(this);
                    return;
                }
                // Only the bytes actually received are parsed, and the parsing runs on this loop's
                // thread.
                HandleData(firstLevelBuffer.AsSpan()[..length]);
            }
        }
        //ignore
        catch (OperationCanceledException)
        {
            return;
        }
        //call connection error delegate, unless the caller disconnected
        catch (Exception)
        {
            if (!cancellationToken.IsCancellationRequested)
                ConnectionError?.Invoke(this);
        }
        finally
        {
            ArrayPool<byte>.Shared.Return(firstLevelBuffer);
        }
    }

    private void HandleData(ReadOnlySpan<byte> firstLevelBuffer)
    {
        // A gap of more than 5 seconds since the previous chunk discards any half-read frame; the
        // int subtraction still gives the right difference when TickCount wraps around.
        if (Environment.TickCount - _lastDataFromFirstLevelBuffer > 5000)
        {
            if (_secondLevelBuffer != null)
            {
                ArrayPool<byte>.Shared.Return(_secondLevelBuffer);
                _secondLevelBuffer = null;
            }

            _handleDataState = HandleDataState.None;
        }

        int firstLevelBufferIndex = 0;
        for (int remaining = firstLevelBuffer.Length; remaining > 0; remaining--)
        {
            byte dataByte = firstLevelBuffer[firstLevelBufferIndex];

            // Byte-wise state machine: None waits for the start byte, FrameType accepts only 'P',
            // Length reads four little-endian bytes, Data copies the payload and Footer checks the
            // end byte.
            switch (_handleDataState)
            {
                case HandleDataState.None:
                    if (FRAME_START == dataByte)
                    {
                        _handleDataState = HandleDataState.FrameType;
                    }

                    break;
                case HandleDataState.FrameType:
                    _handleDataFrameType = (HandleDataFrameType)dataByte;
                    if (HandleDataFrameType.DataPacket == _handleDataFrameType)
                    {
                        _secondLevelBufferLength = 0;
                        _byteIndex = 0;
                        _handleDataState = HandleDataState.Length;
                    }
                    else
                    {
                        // Any other type byte drops the frame, and parsing waits for a new start
                        // byte.
                        _handleDataState = HandleDataState.None;
                    }

                    break;
                case HandleDataState.Length:
                    // The shift is 0, 8, 16 and then 24 bits; for example, the bytes 0x10 0x01
                    // 0x00 0x00 give 16 + 256 = 272.
                    _secondLevelBufferLength |= dataByte << (_byteIndex++ << 3);
                    if (4 <= _byteIndex)
                    {
                        // A length of zero, or one with its top bit set and so negative as an int,
                        // drops the frame without reading a payload.
                        if (_secondLevelBufferLength > 0)
                        {
                            // The first rent is capped at 65535 bytes; a longer payload grows the
                            // buffer during the Data state.
                            _secondLevelBuffer =
                                ArrayPool<byte>.Shared.Rent(Math.Min(_secondLevelBufferLength, UInt16.MaxValue));
                            _byteIndex = 0;
                            _handleDataState = HandleDataState.Data;
                        }
                        else
                        {
                            _handleDataState = HandleDataState.None;
                        }
                    }

                    break;
                case HandleDataState.Data:
                    if (_secondLevelBuffer != null)
                    {
                        // A rented array can be larger than requested, so growth happens only when
                        // the write index reaches the array's actual length.
                        if (_byteIndex >= _secondLevelBuffer.Length)
                        {
                            _secondLevelBuffer = GrowSecondLevelBuffer(_secondLevelBuffer, _byteIndex,
                                _secondLevelBufferLength);
                        }

                        _secondLevelBuffer[_byteIndex++] = dataByte;
                    }

                    // Once the announced number of bytes has been copied, the next byte must be
                    // the end byte.
                    if (_secondLevelBufferLength <= _byteIndex)
                    {
                        _handleDataState = HandleDataState.Footer;
                    }

                    break;
                case HandleDataState.Footer:
                    if (FRAME_END == dataByte)
                    {
                        _handleDataState = HandleDataState.DataPresent;
                    }
                    else
                    {
                        if (_secondLevelBuffer != null)
                        {
                            ArrayPool<byte>.Shared.Return(_secondLevelBuffer);
                            _secondLevelBuffer = null;
                        }

                        _handleDataState = HandleDataState.None;
                    }

                    break;
                default:
                    break;
            }

            // The frame is dispatched right after its end byte. The span points into a pooled
            // array that is returned immediately afterwards, so HandleFrame must copy anything it
            // keeps.
            if (HandleDataState.DataPresent == _handleDataState)
            {
                if (HandleDataFrameType.DataPacket == _handleDataFrameType)
                {
                    HandleFrame?.Invoke(_secondLevelBuffer.AsSpan(0, _secondLevelBufferLength));
                }

                if (_secondLevelBuffer != null)
                {
                    ArrayPool<byte>.Shared.Return(_secondLevelBuffer);
                    _secondLevelBuffer = null;
                }

                _handleDataState = HandleDataState.None;
            }

            firstLevelBufferIndex++;
        }
        // Stamped after the whole chunk, so the 5-second gap is measured from the end of the
        // previous read.
        _lastDataFromFirstLevelBuffer = Environment.TickCount;
    }

    private static byte[] GrowSecondLevelBuffer(byte[] buffer, int used, int required)
    {
        // Doubles the size but never past the announced length. For example, a 65536-byte array
        // with 100000 required rents 100000 bytes; the used bytes are copied across and the old
        // array goes back to the pool.
        var larger = ArrayPool<byte>.Shared.Rent((int)Math.Min((long)buffer.Length * 2, required));
        buffer.AsSpan(0, used).CopyTo(larger);
        ArrayPool<byte>.Shared.Return(buffer);
        return larger;
    }

    public override bool ConnectReader(CommunicationConfigData communicationConfigData)
    {
        // Starts from a clean state; this also replaces the cancellation source, which makes the
        // TryReset below succeed.
        DisconnectReader();

        try
        {
            string? host = null;
            ushort port = communicationConfigData.Ethernet.Port;
            int keepAliveDelayMs = (int)communicationConfigData.Ethernet.KeepAliveTime;

            if (communicationConfigData.Ethernet.IsIPAddress)
            {
                switch (communicationConfigData.Ethernet.IPAddressType)
                {
                    case IPAddressType.IPv4:
                        if (communicationConfigData.Ethernet.IPv4Address != null)
                            host = new IPAddress(communicationConfigData.Ethernet.IPv4Address).ToString();
                        break;

                    case IPAddressType.IPv6:
                        if (communicationConfigData.Ethernet.IPv6Address != null)
                            host = new IPAddress(communicationConfigData.Ethernet.IPv6Address).ToString();
                        break;
                }
            }
            else if (communicationConfigData.Ethernet.NetworkName != null)
            {
                // Only the first resolved address is used; an empty result leaves host null, and
                // the method then returns false.
                IPAddress[] ipAddresses = Dns.GetHostAddresses(communicationConfigData.Ethernet.NetworkName);
                if (ipAddresses != null && ipAddresses.Length > 0)
                {
                    host = ipAddresses[0].ToString();
                }
            }

            // A tunnel is built only when auth is set and a host was found; the SSH server is the
            // reader host itself, on port 22.
            if (communicationConfigData.Ethernet.SSHAuth != null && host != null)
            {
                var username = communicationConfigData.Ethernet.SSHUser ?? "root";
                var auth = communicationConfigData.Ethernet.SSHAuth;

                // An existing file path is loaded as a private key; any other value is used as the
                // password.
                if (File.Exists(auth))
                {
                    PrivateKeyFile privateKeyFile = new PrivateKeyFile(auth);
                    _sshClient = new SshClient(host, 22, username, privateKeyFile);
                }
                else
                {
                    _sshClient = new SshClient(host, 22, username, auth);
                }

                _sshClient.Connect();
                if (_sshClient.IsConnected)
                {
                    // Listens on the loopback interface and forwards to the reader's port through
                    // the SSH session; the socket then connects to this listener instead of the
                    // reader.
                    _sshForwardedPortLocal =
                        new ForwardedPortLocal(IPAddress.Loopback.ToString(), host, port);
                    _sshClient.AddForwardedPort(_sshForwardedPortLocal);
                    _sshForwardedPortLocal.Start();
                    if (_sshForwardedPortLocal.IsStarted)
                    {
                        host = IPAddress.Loopback.ToString();
                        port = (ushort)_sshForwardedPortLocal.BoundPort;
                    }
                    else
                    {
                        // A failed forward or SSH connection tears everything down and leaves host
                        // null, so the method returns false.
                        DisconnectReader();
                        host = null;
                    }
                }
                else
                {
                    DisconnectReader();
                    host = null;
                }
            }

            if (host != null)
            {
                // Rounds milliseconds to whole seconds, for example 2600 to 3. The same value sets
                // both the idle time and the probe interval.
                keepAliveDelayMs = (keepAliveDelayMs + 500) / 1000;

                if (_cancellationTokenSource.TryReset())
                {
                    _socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
                    // A nonzero int switches keep-alive on.
                    _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, keepAliveDelayMs);
                    _socket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.TcpKeepAliveInterval, keepAliveDelayMs);
                    _socket.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.TcpKeepAliveTime,
                        keepAliveDelayMs);
                    _socket.Connect(host, port);

                    if (_socket.Connected)
                    {
                        // The token is captured here, so a later DisconnectReader that swaps the
                        // field still cancels this loop.
                        var cancellationToken = _cancellationTokenSource.Token;
                        _ = Task.Run(() => ReceiveFromSocket(cancellationToken));
                        return true;
                    }
                }
            }
        }
        //ignore possible errors
        catch (Exception)
        {
            return false;
        }

        return false;
    }

    public override bool DisconnectReader()
    {
        try
        {
            //ends the receive loop quietly; a cancelled source can't be reset, so the next connect gets a new one
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource = new();

            if (_socket != null)
            {
                // Shutdown and Disconnect run only on a connected socket, while Close and Dispose
                // run in every case.
                if (_socket.Connected)
                {
                    _socket.Shutdown(SocketShutdown.Both);
                    _socket.Disconnect(true);
                }

                _socket.Close();
                _socket.Dispose();
                _socket = null;
            }

            if (_sshClient != null)
            {
                if (_sshForwardedPortLocal != null)
                {
                    // The forward is removed from the client and stopped before the client
                    // disconnects.
                    _sshClient.RemoveForwardedPort(_sshForwardedPortLocal);
                    _sshForwardedPortLocal.Stop();
                    _sshForwardedPortLocal.Dispose();
                    _sshForwardedPortLocal = null;
                }

                if (_sshClient.IsConnected)
                {
                    _sshClient.Disconnect();
                }

                _sshClient.Dispose();
                _sshClient = null;
            }

            // True whenever no step threw, since _socket is always null by this point.
            return _socket == null;
        }
        //ignore possible errors
        catch (Exception)
        {
            return false;
        }
    }
    
    private enum HandleDataFrameType
    {
        /// <summary>
        /// Stored as the 'P' byte that SendData writes as the frame type.
        /// </summary>
        DataPacket = 'P'
    }

    private enum HandleDataState
    {
        None,
        FrameType,
        Length,
        Data,
        Footer,
        /// <summary>
        /// Set after a matching end byte and cleared again in the same loop iteration once the
        /// frame has been dispatched.
        /// </summary>
        DataPresent
    }
}
