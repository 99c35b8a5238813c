namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// Reports the key id, key CRC and new key count after an AES key is set.
    /// </summary>
    public delegate void ResultHandlerHSMSetAESKeyDelegate(ELVINOR elvinor, ResultFlag resultFlag, ushort keyID, ushort keyCRC, byte newKeyCount);
    public ResultHandlerHSMSetAESKeyDelegate ResultHandlerHSMSetAESKey { get; set; }

    #endregion
}
