namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// Receives the result flag and the decrypted bytes, passed in the parameter named
    /// encryptedData.
    /// </summary>
    public delegate void ResultHandlerHSMDecryptDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte[] encryptedData);
    public ResultHandlerHSMDecryptDelegate ResultHandlerHSMDecrypt { get; set; }

    #endregion
}
