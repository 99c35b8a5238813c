// Part of the stand-in reader (see StandInReader.cs), which stands in for the RFID reader device.
using System.Net.Sockets;
using BraviLio;

namespace ReaderStandIn;

/// <summary>
/// The continuous inventory: rounds that run until ASyncStopCommand. A raw command reports every
/// tag read in every round; the others keep an observed list, report a tag that enters the field as
/// Coming (with the command's result for it) and one that has stayed away for the observed timeout
/// as Going, with its read count.
/// </summary>
public partial class StandInReader
{
    private sealed class AsyncInventory
    {
        public required HostCommCommand Command;
        public required TagOperation? Operation;
        public readonly CancellationTokenSource Stop = new();
        public readonly Dictionary<StandInTag, (ushort Reads, int Missed)> Observed = [];
        public readonly Queue<long> Reads = new();
    }

    private AsyncInventory? _async;
    private Socket? _asyncClient;

    private Reply StartAsync(Socket client, HostCommCommand command, TagOperation? operation)
    {
        StopAsync(client);
        var inventory = new AsyncInventory { Command = command, Operation = operation };
        (_async, _asyncClient) = (inventory, client);
        _ = Task.Run(() => RunAsync(client, inventory));
        return Result(command, ResultFlag.NoError).U8((byte)StartStopHeartbeatFlag.Start);
    }

    /// <summary>Ends the running inventory, telling its client with a Stop flag; false when none runs.</summary>
    private bool StopAsync(Socket? client)
    {
        var inventory = _async;
        if (inventory == null)
            return false;
        inventory.Stop.Cancel();
        if (client != null && _asyncClient != null)
            Send(_asyncClient, Result(inventory.Command, ResultFlag.NoError).U8((byte)StartStopHeartbeatFlag.Stop).ToArray());
        (_async, _asyncClient) = (null, null);
        return true;
    }

    private ushort TagRate()
    {
        if (_async == null)
            return 0;
        long now = _clock.ElapsedMilliseconds;
        while (_async.Reads.Count > 0 && _async.Reads.Peek() < now - 1000)
            _async.Reads.Dequeue();
        return (ushort)_async.Reads.Count;
    }

    private async Task RunAsync(Socket client, AsyncInventory inventory)
    {
        ushort reportCode = (ushort)((ushort)inventory.Command | 0xC000);
        bool raw = inventory.Command is HostCommCommand.ASyncGetRawEPCs or HostCommCommand.ASyncReadDataRaw;
        while (!inventory.Stop.IsCancellationRequested)
        {
            try
            {
                await Task.Delay(RoundMilliseconds, inventory.Stop.Token);
            }
            catch (OperationCanceledException)
            {
                return;
            }
            var reports = new List<byte[]>();
            lock (_lock)
            {
                if (inventory.Stop.IsCancellationRequested)
                    return;
                var field = Field.ToList();
                foreach (var _ in field)
                    inventory.Reads.Enqueue(_clock.ElapsedMilliseconds);
                if (raw)
                {
                    if (field.Count > 0)
                    {
                        var report = new Reply(reportCode).U8((byte)_settings.ExtendedResultFlag);
                        foreach (var tag in field)
                        {
                            TagRecord(report, tag);
                            inventory.Operation?.Invoke(tag, report);
                        }
                        reports.Add(report.ToArray());
                    }
                }
                else
                {
                    foreach (var tag in field)
                    {
                        if (inventory.Observed.TryGetValue(tag, out var seen))
                        {
                            inventory.Observed[tag] = ((ushort)(seen.Reads + 1), 0);
                            continue;
                        }
                        inventory.Observed[tag] = (1, 0);
                        var report = new Reply(reportCode).U8((byte)ComingGoingFlag.Coming).U8((byte)_settings.ExtendedResultFlag);
                        TagRecord(report, tag);
                        inventory.Operation?.Invoke(tag, report);
                        reports.Add(report.ToArray());
                    }
                    foreach (var (tag, seen) in inventory.Observed.Where(entry => !field.Contains(entry.Key)).ToList())
                    {
                        if (seen.Missed + 1 < Math.Max((int)_settings.ObservedTimeoutCount, 1))
                        {
                            inventory.Observed[tag] = (seen.Reads, seen.Missed + 1);
                            continue;
                        }
                        inventory.Observed.Remove(tag);
                        var report = new Reply(reportCode).U8((byte)ComingGoingFlag.Going).U8((byte)_settings.ExtendedResultFlag);
                        TagRecord(report, tag, seen.Reads);
                        reports.Add(report.ToArray());
                    }
                }
                // sent under the lock, so that no report follows the answer to a stop
                foreach (var report in reports)
                    Send(client, report);
            }
        }
    }
}
