namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// Receives the result flag and the encrypted bytes.
    /// </summary>
    public delegate void ResultHandlerHSMEncryptDelegate(ELVINOR elvinor, ResultFlag resultFlag, byte[] encryptedData);
    public ResultHandlerHSMEncryptDelegate ResultHandlerHSMEncrypt { get; set; }

    #endregion
}
