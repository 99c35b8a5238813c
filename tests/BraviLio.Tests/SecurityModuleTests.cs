/*
 * Tests the reader's security module. Keys are set through SetKey, and data goes through Crypt,
 * which picks the encrypt or decrypt command and returns the bytes its handler gets. Results are
 * checked by round trips, against .NET's Aes with the same key, and by result flags for
 * authentication and random data.
 */
using System.Security.Cryptography;
using BraviLio;
using static BraviLio.Tests.ReaderSession;

namespace BraviLio.Tests;

public class SecurityModuleTests
{
    private static readonly byte[] Key = [.. Enumerable.Range(0, 16).Select(i => (byte)(i * 3))];
    /// <summary>
    /// 32 bytes, two AES blocks, so ECB and CBC need no padding, which matches PaddingMode.None
    /// below.
    /// </summary>
    private static readonly byte[] Plaintext = [.. Enumerable.Range(0, 32).Select(i => (byte)(100 + i))];

    private static ResultFlag SetKey(ELVINOR r, byte[] key) =>
        Await<ResultFlag>(h => r.ResultHandlerHSMSetAESKey = (_, rf) => h(rf), () => r.HSMSetAESKey(HSMDiversifyAlgorithm.AES128CMAC, key));

    private static byte[] Crypt(ELVINOR r, bool encrypt, AESMode mode, byte[] data) => encrypt
        ? [.. Await<IReadOnlyCollection<byte>>(h => r.ResultHandlerHSMEncrypt = (_, _, bytes) => h(bytes), () => r.HSMEncrypt(mode, data))]
        : [.. Await<IReadOnlyCollection<byte>>(h => r.ResultHandlerHSMDecrypt = (_, _, bytes) => h(bytes), () => r.HSMDecrypt(mode, data))];

    [Fact]
    public void TheSecurityModuleEncryptsDecryptsAuthenticatesAndKeepsKeys()
    {
        using var session = new ReaderSession();
        var r = session.Reader;

        Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerHSMSetPublicCertificate = (_, rf) => h(rf), () => r.HSMSetPublicCertificate([0x30, 0x82, 0x01, 0x0A])));
        Assert.Equal(ResultFlag.NoError, SetKey(r, Key));
        foreach (var mode in new[] { AESMode.ECB128, AESMode.CBC128 })
        {
            var ciphertext = Crypt(r, true, mode, Plaintext);
            Assert.NotEqual(Plaintext, ciphertext);
            Assert.Equal(Plaintext, Crypt(r, false, mode, ciphertext));
        }

        var challenge = Await<IReadOnlyCollection<byte>>(h => r.ResultHandlerHSMGetChallenge = (_, _, bytes) => h(bytes), r.HSMGetChallenge).ToArray();
        Assert.Equal(16, challenge.Length);
        // The 16-byte challenge is answered by encrypting it with the module's own key in ECB.
        var response = Crypt(r, true, AESMode.ECB128, challenge);
        Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerHSMAuthenticate = (_, rf) => h(rf), () => r.HSMAuthenticate(response)));
        // The same response sent a second time is refused, so each challenge can be answered only
        // once.
        Assert.Equal(ResultFlag.SignatureVerificationFailed, Await<ResultFlag>(h => r.ResultHandlerHSMAuthenticate = (_, rf) => h(rf), () => r.HSMAuthenticate(response)));

        byte[] wrappingKey = [.. Enumerable.Repeat((byte)0x5A, 16)];
        Assert.Equal(ResultFlag.NoError, Await<ResultFlag>(h => r.ResultHandlerHSMSetWrappingKey = (_, rf) => h(rf), () => r.HSMSetWrappingKey(HSMWrappingAlgorithm.AESECB, wrappingKey)));
        using var aes = Aes.Create();
        aes.Key = wrappingKey;
        // The AES key is sent wrapped, encrypted under the wrapping key with ECB; the module must
        // unwrap it, since its ECB output then equals .NET's AES-ECB under the plain Key.
        Assert.Equal(ResultFlag.NoError, SetKey(r, aes.EncryptEcb(Key, PaddingMode.None)));
        aes.Key = Key;
        Assert.Equal(aes.EncryptEcb(Plaintext, PaddingMode.None), Crypt(r, true, AESMode.ECB128, Plaintext));
    }

    [Fact]
    public void DecryptingWithAnotherKeySetDoesNotGiveTheInputBack()
    {
        using var session = new ReaderSession();
        var r = session.Reader;
        SetKey(r, Key);
        var ciphertext = Crypt(r, true, AESMode.CBC128, Plaintext);

        // Inverting every byte gives a different key.
        SetKey(r, [.. Key.Select(b => (byte)~b)]);

        Assert.NotEqual(Plaintext, Crypt(r, false, AESMode.CBC128, ciphertext));
    }

    [Fact]
    public void RandomDataHasTheAskedLength()
    {
        using var session = new ReaderSession();
        var r = session.Reader;

        var random = Await<(ResultFlag, IReadOnlyCollection<byte>)>(h => r.ResultHandlerHSMGetRandomData = (_, rf, bytes) => h((rf, bytes)), () => r.HSMGetRandomData(37));

        // 37 is not a multiple of 16, and that exact length must still come back.
        Assert.Equal((ResultFlag.NoError, 37), (random.Item1, random.Item2.Count));
    }
}
