/*
 * Computes SHA-256 over the UTF-8 bytes of a string and returns the 32-byte digest raw, as
 * hexadecimal, or as Base64.
 */
using Belvevik.Security.Contracts.Hash;
using System;
using System.Security.Cryptography;
using System.Text;

namespace Belvevik.Security.Hash
{
    public class Hash256Service : IHash256Service
    {
        public byte[] GetHash(string data)
        {
            using SHA256 sha256Hash = SHA256.Create();

            // A null string throws ArgumentNullException from GetBytes.
            return sha256Hash.ComputeHash(Encoding.UTF8.GetBytes(data));
        }

        public string GetHashAsHexadecimal(string data)
        {
            byte[] bytes = GetHash(data);

            var builder = new StringBuilder();

            // "x2" gives two lowercase digits per byte, 0x0A becoming "0a", so the 32 bytes yield
            // 64 characters.
            for (int i = 0; i < bytes.Length; i++)
                builder.Append(bytes[i].ToString("x2"));

            return builder.ToString();
        }

        /// <summary>
        /// 32 bytes encode to 44 Base64 characters ending in one '='.
        /// </summary>
        public string GetHashAsBase64(string data)
            => Convert.ToBase64String(GetHash(data));
    }
}
