/*
 * Wraps Windows DPAPI in machine scope for strings: text is UTF-8 encoded before protecting and
 * decoded after unprotecting, with the same entropy needed for both. Null or empty input and
 * entropy are rejected with ArgumentNullException. Both key managers rely on this when they store
 * key files.
 */
using Belvevik.Security.Contracts.ProtectingData;
using System;
using System.Security.Cryptography;
using System.Text;

namespace Belvevik.Security.ProtectingData
{
    public class ProtectData : IProtectData
    {
        public byte[] Protect(string plainText, byte[] entropy)
        {
            if (string.IsNullOrEmpty(plainText))
                throw new ArgumentNullException(nameof(plainText));

            if (entropy == null || entropy.Length == 0)
                throw new ArgumentNullException(nameof(entropy));

            // LocalMachine lets any account on the same machine unprotect the bytes, but they
            // cannot be unprotected on another machine.
            return ProtectedData.Protect(
                Encoding.UTF8.GetBytes(plainText),
                entropy,
                DataProtectionScope.LocalMachine);
        }

        public string Unprotect(byte[] cipherText, byte[] entropy)
        {
            if (cipherText == null || cipherText.Length == 0)
                throw new ArgumentNullException(nameof(cipherText));

            if (entropy == null || entropy.Length == 0)
                throw new ArgumentNullException(nameof(entropy));

            // Throws CryptographicException if the entropy differs from the one used to protect,
            // or the bytes were altered.
            byte[] decryptedData = ProtectedData.Unprotect(
                cipherText,
                entropy,
                DataProtectionScope.LocalMachine);

            return Encoding.UTF8.GetString(decryptedData);
        }
    }
}
