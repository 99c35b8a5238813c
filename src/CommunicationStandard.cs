namespace BraviLio;

/// <summary>
/// Enum standardu komunikacyjnego
/// </summary>
public enum CommunicationStandard : byte
{
    /// <summary>
    /// None
    /// </summary>
    None = 0,
    
    /// <summary>
    /// Auto Detect
    /// </summary>
    AutoDetect = 1,
    
    /// <summary>
    /// ETSI EN302 208
    /// </summary>
    ETSI_EN302208 = 2,
    
    /// <summary>
    /// ETSI EN302 208 UB
    /// </summary>
    ETSI_EN302208_UB = 3,
    
    /// <summary>
    /// FCC
    /// </summary>
    FCC = 4,
        
    /// <summary>
    /// Special Area
    /// </summary>
    Special = 5,

    /// <summary>
    /// China
    /// </summary>
    China = 6,

    /// <summary>
    /// Thailand
    /// </summary>
    Thailand = 7,

    /// <summary>
    /// Brazil
    /// </summary>
    Brazil = 8,

    /// <summary>
    /// South Korea
    /// </summary>
    SouthKorea = 9,

    /// <summary>
    /// Peru
    /// </summary>
    Peru = 10,

    /// <summary>
    /// Singapore_High
    /// </summary>
    Singapore_High = 11,

    /// <summary>
    /// Australia
    /// </summary>
    Australia = 12,

    /// <summary>
    /// Japan
    /// </summary>
    Japan = 13,

    /// <summary>
    /// Malaysia
    /// </summary>
    Malaysia = 14,

    /// <summary>
    /// Indonesia
    /// </summary>
    Indonesia = 15,

    /// <summary>
    /// Guatemala_Low
    /// </summary>
    Guatemala_Low = 16,

    /// <summary>
    /// Guatemala_High
    /// </summary>
    Guatemala_High = 17,

    /// <summary>
    /// Singapore_Low
    /// </summary>
    Singapore_Low = 18,

    /// <summary>
    /// Vietnam
    /// </summary>
    Vietnam = 19,

    /// <summary>
    /// Philippines
    /// </summary>
    Philippines = 20,

    /// <summary>
    /// El Salvador
    /// </summary>
    ElSalvador = 21,

    /// <summary>
    /// Paraguay
    /// </summary>
    Paraguay = 22,

    /// <summary>
    /// Hong Kong
    /// </summary>
    HongKong = 23,
    /// <summary>
    /// Indonesia_LowPower
    /// </summary>
    Indonesia_LowPower = 24,
    /// <summary>
    /// SouthAfrica
    /// </summary>
    SouthAfrica = 25,
    /// <summary>
    /// Morocco_LowPower
    /// </summary>
    Morocco_LowPower = 26,
    /// <summary>
    /// Morocco_HighPower
    /// </summary>
    Morocco_HighPower= 27,
    /// <summary>
    /// India
    /// </summary>
    India = 28,
    /// <summary>
    /// Argentina
    /// </summary>
    Argentina = 29,
    /// <summary>
    /// Colombia
    /// </summary>
    Colombia = 30,
    /// <summary>
    /// VietnamTolling
    /// </summary>
    VietnamTolling = 31,
}
