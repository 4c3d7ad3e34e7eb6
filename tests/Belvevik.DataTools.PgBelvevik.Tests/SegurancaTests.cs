/*
 * Tests the security library behind the stored logins in process, without the exe or the database.
 * They round-trip a fixed text through AES, with a generated key and IV and with a password, and
 * through RSA with a generated key pair. They check that a wrong AES password does not return the
 * text, and they compare SHA-256 output for "abc" in hex and Base64. They also check that the key
 * managers create a key in a folder once and read the same key back afterwards.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Belvevik.Security.Asymmetric;
using Belvevik.Security.Hash;
using Belvevik.Security.ProtectingData;
using Belvevik.Security.Symmetric;
using Belvevik.Security.Wrappers;
using Xunit;

namespace Belvevik.DataTools.PgBelvevik.Tests;

public class SegurancaTests
{
    private const string Texto = "senha da aplicação";

    [Fact]
    public void AesComChaveEComSenhaDevolveOTexto()
    {
        var aes = new AesService();
        var secret = aes.GenerateSymmetricSecret();

        Assert.Equal(Texto, aes.Decrypt(aes.Encrypt(Texto, secret.Key, secret.InitializationVector), secret.Key, secret.InitializationVector));
        // The password form takes only the text and a secret string, so the same string must
        // decrypt it.
        Assert.Equal(Texto, aes.Decrypt(aes.Encrypt(Texto, "segredo"), "segredo"));
    }

    [Fact]
    public void AesComSenhaErradaNaoDevolveOTexto()
    {
        var aes = new AesService();
        var cifrado = aes.Encrypt(Texto, "segredo");

        // A wrong password may either throw or yield other text; null stands for the throw, so one
        // assertion covers both outcomes.
        string decifrado;
        try
        {
            decifrado = aes.Decrypt(cifrado, "outro segredo");
        }
        catch (CryptographicException)
        {
            decifrado = null;
        }

        Assert.NotEqual(Texto, decifrado);
    }

    [Fact]
    public void RsaDevolveOTexto()
    {
        var rsa = new RsaService();
        var secret = rsa.GenerateAsymmetricSecret();

        Assert.Equal(Texto, rsa.Decrypt(rsa.Encrypt(Texto, secret.PublicKey), secret.PrivateKey));
    }

    [Fact]
    public void Hash256DeEntradaConhecida()
    {
        var hash = new Hash256Service();

        // Checks both output formats for the same input against fixed expected values.
        Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", hash.GetHashAsHexadecimal("abc"));
        Assert.Equal("ungWv48Bz+pBQUDeXa4iI7ADYaOWF3qctBD/YfIAFa0=", hash.GetHashAsBase64("abc"));
    }

    [Fact]
    public void GerenciadoresDeChaveCriamUmaVezELeemAMesma()
    {
        // A fresh folder per run guarantees no key exists yet, so the first SecretExists must be
        // false.
        var pasta = Path.Combine(Path.GetTempPath(), "pgbelvevik-chaves-" + Guid.NewGuid().ToString("N"));
        var simetrico = new SymmetricKeyManager(new AesService(), new ProtectData(), new FileSystemWrapper());
        var assimetrico = new AsymmetricKeyManager(new RsaService(), new ProtectData(), new FileSystemWrapper());

        Assert.False(simetrico.SecretExists(pasta, "aes"));
        var chave = simetrico.GetSecretCreateIfNotExists(pasta, "aes");
        Assert.True(simetrico.SecretExists(pasta, "aes"));
        // A second GetSecretCreateIfNotExists must read the saved key rather than make a new one,
        // and GetSecret reads it without creating.
        Assert.Equal(chave.Key, simetrico.GetSecretCreateIfNotExists(pasta, "aes").Key);
        Assert.Equal(chave.InitializationVector, simetrico.GetSecret(pasta, "aes").InitializationVector);

        var par = assimetrico.GetSecretCreateIfNotExists(pasta, "rsa");
        // Same create-once check for the RSA pair, stored under another name in the same folder.
        Assert.Equal(par.PrivateKey, assimetrico.GetSecretCreateIfNotExists(pasta, "rsa").PrivateKey);
        Assert.Equal(par.PublicKey, assimetrico.GetSecret(pasta, "rsa").PublicKey);
    }
}
