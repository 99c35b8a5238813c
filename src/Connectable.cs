/*
 * Byte-backed three-way value; Unknown is 0, so it is the default.
 */
namespace BraviLio
{
    public enum Connectable : byte
    {
        Unknown = 0,
        Yes = 1,
        No = 2,
    }
}
