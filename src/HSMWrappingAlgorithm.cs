/*
 * Byte-backed codes 0 to 4; None, at 0, is the default.
 */
namespace BraviLio
{
    public enum HSMWrappingAlgorithm : byte
    {
        None = 0,
        AESECB = 1,
        DSMR40 = 2,
        OfflineChange = 3,
        RFC3394 = 4,
    }
}
