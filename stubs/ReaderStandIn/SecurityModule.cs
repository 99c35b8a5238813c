// Part of the stand-in reader (see StandInReader.cs), which stands in for the RFID reader device.
using System.Security.Cryptography;
using BraviLio;

namespace ReaderStandIn;

/// <summary>
/// The reader's security module: random data, a challenge it remembers, authentication against that
/// challenge (the response is the challenge encrypted with the AES key in ECB mode), AES encryption
/// and decryption with the key last set, and keys and certificate stored as set. An AES key set
/// after an AES-ECB wrapping key arrives wrapped with it.
/// </summary>
public partial class StandInReader
{
    private byte[]? _aesKey, _challenge, _wrappingKey, _certificate;
    private HSMWrappingAlgorithm _wrappingAlgorithm;
    private HSMDiversifyAlgorithm _diversifyAlgorithm;

    private Reply? AnswerSecurityModule(HostCommCommand command, Request request)
    {
        var reply = new Reply(Answer(command));
        switch (command)
        {
            case HostCommCommand.HSM_GetRandomData:
                {
                    var random = RandomNumberGenerator.GetBytes((int)request.U32());
                    return reply.Flag(ResultFlag.NoError).U32((uint)random.Length).Bytes(random);
                }
            case HostCommCommand.HSM_GetChallenge:
                _challenge = RandomNumberGenerator.GetBytes(16);
                return reply.Flag(ResultFlag.NoError).U32((uint)_challenge.Length).Bytes(_challenge);
            case HostCommCommand.HSM_Authenticate:
                {
                    var response = request.Bytes((int)request.U32());
                    bool verified = _challenge != null && _aesKey != null && Aes(_aesKey, AESMode.ECB128, _challenge, encrypt: true).SequenceEqual(response);
                    _challenge = null;
                    return reply.Flag(verified ? ResultFlag.NoError : ResultFlag.SignatureVerificationFailed);
                }
            case HostCommCommand.HSM_SetPublicCertificate:
                _certificate = request.Bytes((int)request.U32());
                return reply.Flag(ResultFlag.NoError);
            case HostCommCommand.HSM_SetWrappingKey:
                _wrappingAlgorithm = (HSMWrappingAlgorithm)request.U8();
                _wrappingKey = request.Bytes((int)request.U32());
                return reply.Flag(ResultFlag.NoError);
            case HostCommCommand.HSM_SetAESKey:
                {
                    _diversifyAlgorithm = (HSMDiversifyAlgorithm)request.I32();
                    var key = request.Bytes((int)request.U32());
                    if (_wrappingAlgorithm == HSMWrappingAlgorithm.AESECB && _wrappingKey != null && key.Length % 16 == 0)
                        key = Aes(_wrappingKey, AESMode.ECB128, key, encrypt: false);
                    else if (_wrappingAlgorithm != HSMWrappingAlgorithm.None)
                        return reply.Flag(ResultFlag.ParameterError);
                    if (key.Length != 16)
                        return reply.Flag(ResultFlag.ParameterError);
                    _aesKey = key;
                    return reply.Flag(ResultFlag.NoError);
                }
            case HostCommCommand.HSM_Encrypt or HostCommCommand.HSM_Decrypt:
                {
                    var mode = (AESMode)request.U8();
                    var data = request.Bytes((int)request.U32());
                    if (_aesKey == null)
                        return reply.Flag(ResultFlag.NoData);
                    if (data.Length % 16 != 0 || !Enum.IsDefined(mode))
                        return reply.Flag(ResultFlag.ParameterError);
                    var result = Aes(_aesKey, mode, data, command == HostCommCommand.HSM_Encrypt);
                    return reply.Flag(ResultFlag.NoError).U32((uint)result.Length).Bytes(result);
                }
            default: return null;
        }
    }

    /// <summary>AES-128 without padding; CBC starts from a zero initialisation vector.</summary>
    private static byte[] Aes(byte[] key, AESMode mode, byte[] data, bool encrypt)
    {
        using var aes = System.Security.Cryptography.Aes.Create();
        aes.Key = key;
        var iv = new byte[16];
        return (mode, encrypt) switch
        {
            (AESMode.CBC128, true) => aes.EncryptCbc(data, iv, PaddingMode.None),
            (AESMode.CBC128, false) => aes.DecryptCbc(data, iv, PaddingMode.None),
            (_, true) => aes.EncryptEcb(data, PaddingMode.None),
            _ => aes.DecryptEcb(data, PaddingMode.None),
        };
    }
}
