/*
 * Encrypts with AES in two layers. The raw methods take a caller-supplied key and IV and use the
 * Aes defaults (CBC, PKCS7 padding). The password methods derive the key with PBKDF2 from a fresh
 * random salt, take a random IV, and prepend both to the ciphertext. Password Encrypt ends in raw
 * Encrypt, and password Decrypt splits the header off and ends in raw Decrypt.
 * GenerateSymmetricSecret supplies key and IV pairs for the raw methods.
 */
using Belvevik.Security.Contracts.Symmetric;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Belvevik.Security.Symmetric
{
    public class AesService : ISymmetricEncryption
    {
        // Configurações de segurança centralizadas
        private const int DefaultIterations = 100000;
        /// <summary>
        /// Used only by DeriveKey; the raw methods accept any key length Aes accepts (16, 24 or 32
        /// bytes).
        /// </summary>
        private const int KeySize = 32; // 256 bits para AES-256
        /// <summary>
        /// Also the header offset of the ciphertext, so it must match the IV length produced by
        /// Aes.Create.
        /// </summary>
        private const int IVSize = 16;  // 128 bits (tamanho fixo do AES)
        /// <summary>
        /// Together with IVSize this fixes the 32-byte header that Decrypt(byte[], string) parses.
        /// </summary>
        private const int SaltSize = 16; // 128 bits para salt

        /// <summary>
        /// Aes.Create produces a random 256-bit key and 16-byte IV by default, so each call returns
        /// a new pair.
        /// </summary>
        public SymmetricSecret GenerateSymmetricSecret()
        {
            using Aes aes = Aes.Create();
            return new()
            {
                InitializationVector = aes.IV,
                Key = aes.Key
            };
        }

        /// <summary>
        /// An invalid key or IV length throws when assigned to the Aes properties below.
        /// </summary>
        public byte[] Encrypt(string plainText, byte[] key, byte[] IV)
        {
            if (string.IsNullOrEmpty(plainText))
                throw new ArgumentNullException(nameof(plainText));

            if (key == null || key.Length == 0)
                throw new ArgumentNullException(nameof(key));

            if (IV == null || IV.Length == 0)
                throw new ArgumentNullException(nameof(IV));

            byte[] cipherText;

            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                aes.IV = IV;

                ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

                using (var memoryStream = new MemoryStream())
                using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    // Disposing the writer closes the crypto stream, which writes the final padded
                    // block; ToArray must come after, or that block is lost. Example: 3 ASCII
                    // characters pad to 16 bytes, and exactly 16 characters become 32 bytes, since
                    // a full extra padding block is added.
                    using (var streamWriter = new StreamWriter(cryptoStream))
                    {
                        streamWriter.Write(plainText);
                    }
                    cipherText = memoryStream.ToArray();
                }
            }

            return cipherText;
        }

        /// <summary>
        /// A different key or IV than at encryption does not give back the original text.
        /// </summary>
        public string Decrypt(byte[] cipherText, byte[] key, byte[] IV)
        {
            if (cipherText == null || cipherText.Length == 0)
                throw new ArgumentNullException(nameof(cipherText));

            if (key == null || key.Length == 0)
                throw new ArgumentNullException(nameof(key));

            if (IV == null || IV.Length == 0)
                throw new ArgumentNullException(nameof(IV));

            string plainText = null!;

            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                aes.IV = IV;

                ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                using (var memoryStream = new MemoryStream(cipherText))
                using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                using (var streamReader = new StreamReader(cryptoStream))
                {
                    // StreamReader reads UTF-8 by default, matching the StreamWriter used in
                    // Encrypt.
                    plainText = streamReader.ReadToEnd();
                }
            }

            return plainText;
        }

        /// <summary>
        /// Output layout is salt (16) + IV (16) + ciphertext, e.g. 3 ASCII characters give 16 + 16
        /// + 16 = 48 bytes; each call draws new salt and IV, so equal inputs give different
        /// outputs.
        /// </summary>
        public byte[] Encrypt(string plainText, string secret)
        {
            if (string.IsNullOrEmpty(plainText))
                throw new ArgumentNullException(nameof(plainText));

            if (string.IsNullOrWhiteSpace(secret))
                throw new ArgumentException("Segredo não pode ser nulo, vazio ou conter apenas espaços em branco", nameof(secret));

            // Gera salt aleatório
            byte[] salt = new byte[SaltSize];

            // Usa statement using para RandomNumberGenerator
            using (var rng = RandomNumberGenerator.Create())
            {
                // A new salt per call makes each call derive its own key even when the secret is
                // the same.
                rng.GetBytes(salt);
            }

            // Deriva a chave usando PBKDF2
            byte[] key = DeriveKey(secret, salt);

            // Gera IV aleatório
            byte[] vetorInicializacao;

            // The IV is only taken from a fresh Aes instance; this instance is not used for
            // encryption.
            using (Aes aes = Aes.Create())
            {
                vetorInicializacao = aes.IV;
            }

            // Criptografa
            byte[] cipherText = Encrypt(plainText, key, vetorInicializacao);

            // Combina: salt (16) + IV (16) + CipherText  
            byte[] resultado = new byte[SaltSize + IVSize + cipherText.Length];

            // Salt at offset 0, IV at 16, ciphertext from 32.
            Buffer.BlockCopy(salt, 0, resultado, 0, SaltSize);
            Buffer.BlockCopy(vetorInicializacao, 0, resultado, SaltSize, IVSize);
            Buffer.BlockCopy(cipherText, 0, resultado, SaltSize + IVSize, cipherText.Length);

            return resultado;
        }

        public string Decrypt(byte[] encrypted, string secret)
        {
            if (encrypted == null)
                throw new ArgumentException("Dados criptografados não podem ser nulos", nameof(encrypted));

            // Rejects anything shorter than 33 bytes: 32 header bytes plus at least one ciphertext
            // byte.
            if (encrypted.Length < SaltSize + IVSize + 1) // salt + IV + pelo menos 1 byte do ciphertext
                throw new ArgumentException($"Dados criptografados devem ter pelo menos {SaltSize + IVSize + 1} bytes (salt + IV + ciphertext)", nameof(encrypted));

            if (string.IsNullOrWhiteSpace(secret))
                throw new ArgumentException("Segredo não pode ser nulo, vazio ou conter apenas espaços em branco", nameof(secret));

            // Extrai: salt (16) + IV (16) + cipherText
            byte[] salt = new byte[SaltSize];

            Buffer.BlockCopy(encrypted, 0, salt, 0, SaltSize);

            byte[] vetorInicializacao = new byte[IVSize];

            Buffer.BlockCopy(encrypted, SaltSize, vetorInicializacao, 0, IVSize);

            // The ciphertext starts after the salt-plus-IV header.
            int cipherTextStart = SaltSize + IVSize;
            // For a 48-byte input this is 48 - 32 = 16 bytes.
            byte[] cipherText = new byte[encrypted.Length - cipherTextStart];

            Buffer.BlockCopy(encrypted, cipherTextStart, cipherText, 0, cipherText.Length);

            // Deriva a chave usando o mesmo salt
            byte[] key = DeriveKey(secret, salt);

            // Descriptografa
            return Decrypt(cipherText, key, vetorInicializacao);
        }

        // Método auxiliar para derivar chave de forma consistente
        private byte[] DeriveKey(string secret, byte[] salt)
        {
            // This constructor uses HMAC-SHA1 for PBKDF2; the 100000 iterations are paid on every
            // Encrypt and Decrypt, and both must use the same count to get the same key.
            using var rfc2898 = new Rfc2898DeriveBytes(secret, salt, DefaultIterations);
            // 32 bytes makes the derived key AES-256.
            return rfc2898.GetBytes(KeySize);
        }
    }
}
