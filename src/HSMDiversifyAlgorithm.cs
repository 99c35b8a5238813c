/*
 * Its only value is 0, so default is AES128CMAC.
 */
namespace BraviLio
{
    public enum HSMDiversifyAlgorithm : int
    {
        AES128CMAC = 0,
    }
}
