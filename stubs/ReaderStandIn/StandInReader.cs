// A stand-in for the RFID reader device, not a reader: it speaks the framed TCP protocol that the
// BraviLio library defines, keeps plain state (settings, a tag population, a security module, GPIO)
// and computes each reply from that state and the request. Tests start it in-process; the program
// in Program.cs starts it from the command line.
using System.Buffers.Binary;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using BraviLio;

namespace ReaderStandIn;

public partial class StandInReader : IDisposable
{
    private const byte FRAME_START = (byte)'Z';
    private const byte FRAME_TYPE = (byte)'P';
    private const byte FRAME_END = 0xA5;

    private readonly TcpListener _listener;
    private readonly List<Socket> _clients = [];
    private readonly object _lock = new();
    private readonly CancellationTokenSource _stop = new();
    private Stopwatch _uptime = Stopwatch.StartNew();

    public StandInReader(IPAddress address, int port)
    {
        _listener = new TcpListener(address, port);
        ResetSettings();
    }

    /// <summary>The TCP port it listens on (the free port chosen when started with port 0).</summary>
    public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

    /// <summary>What the stand-in did that a device would show (buzzer, LEDs, reboot, carrier).</summary>
    public List<string> Log { get; } = [];

    public void Start()
    {
        _listener.Start();
        _ = AcceptLoop();
    }

    /// <summary>Closes every client connection, as a reader that goes away.</summary>
    public void DropConnections()
    {
        lock (_lock)
        {
            foreach (var client in _clients)
            {
                try
                {
                    client.Shutdown(SocketShutdown.Both);
                }
                catch (SocketException)
                {
                    // already closed by the client
                }
                client.Close();
            }
            _clients.Clear();
        }
    }

    /// <summary>Sends a payload (reply code and data) to every client, unasked.</summary>
    public void SendUnasked(byte[] payload)
    {
        lock (_lock)
        {
            foreach (var client in _clients)
                Send(client, payload);
        }
    }

    /// <summary>Sends a reader message (0xC301) to every client and notes its ID in the error status.</summary>
    public void SendMessage(uint timestamp, byte severity, ErrorMessageID id, ComingGoingFlag comingGoing)
    {
        lock (_lock)
            ErrorStatus |= 1u << (int)id;
        SendUnasked(new Reply((ushort)HostCommAnswerAsync.ReaderMessage).U32(timestamp).U8(severity).U8((byte)id).U8((byte)comingGoing).ToArray());
    }

    public void Dispose()
    {
        _stop.Cancel();
        StopAsync(null);
        _listener.Stop();
        DropConnections();
        StopDiscovery();
    }

    private void Print(string text)
    {
        lock (_lock)
            Log.Add(text);
        Console.WriteLine(text);
    }

    private async Task AcceptLoop()
    {
        while (!_stop.IsCancellationRequested)
        {
            Socket client;
            try
            {
                client = await _listener.AcceptSocketAsync(_stop.Token);
            }
            catch (Exception)
            {
                return;
            }
            lock (_lock)
                _clients.Add(client);
            _ = Task.Run(() => ReceiveLoop(client));
        }
    }

    /// <summary>Reads 'Z' 'P' length payload 0xA5 frames and answers each payload.</summary>
    private void ReceiveLoop(Socket client)
    {
        using var stream = new NetworkStream(client, ownsSocket: false);
        try
        {
            while (true)
            {
                int start = stream.ReadByte();
                if (start < 0)
                    break;
                if (start != FRAME_START || stream.ReadByte() != FRAME_TYPE)
                    continue;
                var header = new byte[4];
                stream.ReadExactly(header);
                var payload = new byte[BinaryPrimitives.ReadInt32LittleEndian(header)];
                stream.ReadExactly(payload);
                if (stream.ReadByte() != FRAME_END || payload.Length < 2)
                    continue;

                byte[][] replies;
                lock (_lock)
                    replies = Answer(client, BinaryPrimitives.ReadUInt16LittleEndian(payload), new Request(payload[2..]));
                foreach (var reply in replies)
                    Send(client, reply);
            }
        }
        catch (Exception)
        {
            // the client went away
        }
        lock (_lock)
        {
            _clients.Remove(client);
            if (_asyncClient == client)
                StopAsync(null);
        }
        client.Close();
    }

    private static void Send(Socket client, byte[] payload)
    {
        var frame = new byte[payload.Length + 7];
        frame[0] = FRAME_START;
        frame[1] = FRAME_TYPE;
        BinaryPrimitives.WriteInt32LittleEndian(frame.AsSpan(2), payload.Length);
        payload.CopyTo(frame, 6);
        frame[^1] = FRAME_END;
        try
        {
            lock (client)
                client.Send(frame);
        }
        catch (Exception)
        {
            // the client went away; its receive loop cleans up
        }
    }

    /// <summary>
    /// Answers one command. Most commands have one reply; an asynchronous command may stop the
    /// one before it first.
    /// </summary>
    private byte[][] Answer(Socket client, ushort code, Request request)
    {
        var command = (HostCommCommand)code;
        var replies = new List<byte[]>();
        var reply = AnswerSettings(command, request)
            ?? AnswerInformation(command, request)
            ?? AnswerGpio(command, request)
            ?? AnswerTags(client, command, request, replies)
            ?? AnswerGen2(command, request)
            ?? AnswerSecurityModule(command, request);
        if (reply == null)
        {
            // an unknown command: the reader does not answer
            return [];
        }
        replies.Insert(0, reply.ToArray());
        return replies.ToArray();
    }

    private static ushort Answer(HostCommCommand command) => (ushort)((ushort)command | 0x8000);

    private static Reply Result(HostCommCommand command, ResultFlag flag) => new Reply(Answer(command)).Flag(flag);
}
