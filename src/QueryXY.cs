/*
 * Immutable set of query parameters: action, selection type, a 16-bit fast mask, a group of Flx
 * values and an ACK data byte, all read-only after construction.
 */
namespace BraviLio;

public class QueryXY
{
    /// <summary>
    /// Every value is stored unchanged; only a null FlxMask throws, and FlxLength isn't compared
    /// with the mask's byte count.
    /// </summary>
    public QueryXY(byte action, byte selType, ushort fastMask, bool flx, byte flxComp, byte flxMemBank, uint flxPointer,
        byte flxLength, IEnumerable<byte> flxMask, bool flxTruncate, byte ackData)
    {
        Action = action;
        SelType = selType;
        FastMask = fastMask;
        Flx = flx;
        FlxComp = flxComp;
        FlxMemBank = flxMemBank;
        FlxPointer = flxPointer;
        FlxLength = flxLength;
        FlxMask = flxMask ?? throw new ArgumentNullException(nameof(flxMask));
        FlxTruncate = flxTruncate;
        ACKData = ackData;
    }

    public byte Action { get; }
    public byte SelType { get; }
    public ushort FastMask { get; }
    public bool Flx { get; }
    public byte FlxComp { get; }
    public byte FlxMemBank { get; }
    public uint FlxPointer { get; }
    public byte FlxLength { get; }
    public IEnumerable<byte> FlxMask { get; }
    public bool FlxTruncate { get; }
    public byte ACKData { get; }
}
