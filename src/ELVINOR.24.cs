namespace BraviLio;

public partial class ELVINOR
{
    #region ASynchronous

    /// <summary>
    /// Receives the air interface flag and three byte arrays for kmuOutput, ppOutput and
    /// encryptedCheckHash.
    /// </summary>
    public delegate void ResultHandlerKBRPTInterProcCommDelegate(ELVINOR elvinor, ResultFlag resultFlag, AirInterfaceFlag airInterfaceFlag, byte[] kmuOutput, byte[] ppOutput, byte[] encryptedCheckHash);
    public ResultHandlerKBRPTInterProcCommDelegate ResultHandlerKBRPTInterProcComm { get; set; }

    #endregion
}
