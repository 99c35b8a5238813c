// Part of the stand-in reader (see StandInReader.cs), which stands in for the RFID reader device.
using System.Security.Cryptography;

namespace ReaderStandIn;

/// <summary>
/// One tag of the stand-in's population: its four memory banks (0 reserved: kill and access
/// password; 1 EPC: CRC, PC, EPC words; 2 TID; 3 user), lock and permalock state, and what it was
/// told to hide.
/// </summary>
public sealed class StandInTag
{
    public const int Reserved = 0, EpcBank = 1, Tid = 2, User = 3;

    public StandInTag(ushort[] epc, uint accessPassword = 0, uint killPassword = 0, int userWords = 16)
    {
        Banks[Reserved] = [(ushort)(killPassword >> 16), (ushort)killPassword, (ushort)(accessPassword >> 16), (ushort)accessPassword];
        Banks[EpcBank] = new ushort[2 + epc.Length];
        SetEpc(epc);
        Banks[Tid] = [0xE280, 0x1160, (ushort)(epc.Length > 0 ? epc[^1] : 0), 0x5A5A];
        Banks[User] = new ushort[userWords];
        Key = SHA256.HashData(Banks[Tid].SelectMany(BitConverter.GetBytes).ToArray())[..16];
    }

    public ushort[][] Banks { get; } = new ushort[4][];
    public byte Rssi { get; set; } = 180;
    public short RssiDbm { get; set; } = -52;
    public ushort XPC1 { get; set; }
    public ushort XPC2 { get; set; }

    /// <summary>The tag's secret for authentication and the OBU commands.</summary>
    public byte[] Key { get; set; }

    /// <summary>Out of the field when false; a killed tag never answers again.</summary>
    public bool InField { get; set; } = true;
    public bool Killed { get; set; }

    /// <summary>Password-write (or for the passwords, read/write) locks of the five lock areas:
    /// kill password, access password, EPC, TID, user.</summary>
    public bool[] Locked { get; } = new bool[5];

    /// <summary>Permalocked blocks (one word each) by bank.</summary>
    public HashSet<(int Bank, int Block)> Permalocked { get; } = [];

    /// <summary>What an untraceable command told the tag to hide.</summary>
    public int? ShownEpcWords { get; set; }
    public bool HideTid { get; set; }
    public bool HideUser { get; set; }

    /// <summary>The response buffer that an authentication fills and ReadBuffer reads.</summary>
    public byte[] ResponseBuffer { get; set; } = [];

    public bool SecureMode { get; set; }

    public uint KillPassword => (uint)(Banks[Reserved][0] << 16 | Banks[Reserved][1]);
    public uint AccessPassword => (uint)(Banks[Reserved][2] << 16 | Banks[Reserved][3]);
    public ushort PC => Banks[EpcBank][1];
    public ushort[] Epc => Banks[EpcBank][2..(2 + (PC >> 11))];

    /// <summary>The EPC as an inventory reports it, shortened when it is to be hidden.</summary>
    public ushort[] VisibleEpc => ShownEpcWords is int shown && shown < Epc.Length ? Epc[..shown] : Epc;

    /// <summary>Writes a new EPC and its length into the PC.</summary>
    public void SetEpc(ushort[] epc)
    {
        var bank = new ushort[2 + epc.Length];
        Array.Copy(Banks[EpcBank], bank, Math.Min(2, Banks[EpcBank].Length));
        epc.CopyTo(bank, 2);
        bank[1] = (ushort)((bank[1] & 0x07FF) | epc.Length << 11);
        Banks[EpcBank] = bank;
    }

    /// <summary>The tag's answer to a message: the first 16 bytes of an HMAC over it with its key.</summary>
    public byte[] Respond(IEnumerable<byte> message) => HMACSHA256.HashData(Key, message.ToArray())[..16];

    /// <summary>A tag from its EPC in hex, for example "3000E2001122".</summary>
    public static StandInTag FromHex(string hex)
    {
        var bytes = Convert.FromHexString(hex);
        return new StandInTag(Enumerable.Range(0, bytes.Length / 2).Select(i => (ushort)(bytes[2 * i] << 8 | bytes[2 * i + 1])).ToArray());
    }
}
