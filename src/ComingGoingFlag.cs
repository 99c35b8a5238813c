namespace BraviLio;

/// <summary>
/// Values are byte-sized flags; Going and Coming are the two extremes, with DataChanging between
/// them.
/// </summary>
public enum ComingGoingFlag : byte
{
    /// <summary>
    /// Going – wyjazd
    /// </summary>
    Going = 0x00,
    
    /// <summary>
    /// Data changing
    /// </summary>
    DataChanging = 0x80,
    
    /// <summary>
    /// Coming – przyjazd
    /// </summary>
    Coming = 0xFF,
}
