namespace BraviLio;

/// <summary>
/// Tryb funkcji komendy odczytu komendy odczytu identyfikatora
/// </summary>
public enum CommandFunctionMode : byte
{
    /// <summary>
    /// Normal
    /// </summary>
    Normal = 0x00,

    /// <summary>
    /// Direct
    /// </summary>
    Direct = 0x01,
}
