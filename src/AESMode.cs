/*
 * Byte-backed enumeration of two AES cipher modes: ECB128 and CBC128.
 */
namespace BraviLio;

public enum AESMode : byte
{
    ECB128 = 0,
    CBC128 = 1,
}
