/*
 * Creates 2048-bit RSA key pairs as XML strings, and encrypts and decrypts UTF-8 text with a key
 * imported from that XML on each call. Encrypt works with either the public or the full XML;
 * Decrypt needs the PrivateKey XML.
 */
using Belvevik.Security.Contracts.Asymmetric;
using System;
using System.Security.Cryptography;
using System.Text;

namespace Belvevik.Security.Asymmetric
{
    public class RsaService : IAsymmetricEncryption
    {
        public ASymmetricSecret GenerateAsymmetricSecret()
        {
            // ToXmlString(true) includes the private parameters; ToXmlString(false) holds only
            // modulus and exponent.
            using var rsa = new RSACryptoServiceProvider(2048);

            return new ASymmetricSecret
            {
                PrivateKey = rsa.ToXmlString(true),
                PublicKey = rsa.ToXmlString(false),
            };
        }

        /// <summary>
        /// With OAEP under RSACryptoServiceProvider (SHA-1), a 2048-bit key takes at most 256 -
        /// 2*20 - 2 = 214 bytes of UTF-8 input; longer text throws CryptographicException.
        /// </summary>
        public byte[] Encrypt(string plainText, string key)
        {
            if (string.IsNullOrEmpty(plainText))
                throw new ArgumentNullException(nameof(plainText));

            if (key == null || key.Length <= 0)
                throw new ArgumentNullException(nameof(key));

            byte[] data = Encoding.UTF8.GetBytes(plainText);

            // The 2048 here is replaced by the size of whatever key FromXmlString imports.
            using var rsa = new RSACryptoServiceProvider(2048);

            rsa.FromXmlString(key);

            var encrypted = rsa.Encrypt(data, true);

            rsa.Clear();

            return encrypted;
        }

        public string Decrypt(byte[] cipherText, string key)
        {
            if (cipherText == null || cipherText.Length == 0)
                throw new ArgumentNullException(nameof(cipherText));

            if (key == null || key.Length <= 0)
                throw new ArgumentNullException(nameof(key));

            using var rsa = new RSACryptoServiceProvider(2048);

            rsa.FromXmlString(key);

            // true selects OAEP, matching Encrypt; ciphertext made with other padding or another
            // key does not decrypt.
            var decrypted = rsa.Decrypt(cipherText, true);

            rsa.Clear();

            return Encoding.UTF8.GetString(decrypted);
        }
    }
}
