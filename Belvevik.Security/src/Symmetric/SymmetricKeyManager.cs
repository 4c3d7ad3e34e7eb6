/*
 * Keeps one AES key and IV pair per file, following the same scheme as the RSA key manager:
 * generate if missing, serialize to JSON, protect, write, and read back through GetSecret. Its
 * static lock is separate from the asymmetric manager's, so the two managers do not block each
 * other. JSON serialization stores the byte-array key and IV as Base64 strings.
 */
using Belvevik.Security.Contracts.ProtectingData;
using Belvevik.Security.Contracts.Symmetric;
using Belvevik.Security.Contracts.Wrappers;
using System;
using System.IO;
using System.Text.Json;

namespace Belvevik.Security.Symmetric
{
    public class SymmetricKeyManager : ISymmetricKeyManager
    {
        /// <summary>
        /// Only GenerateSymmetricSecret is used here; the stored pair is meant for the raw Encrypt
        /// and Decrypt overloads.
        /// </summary>
        private readonly ISymmetricEncryption _aesService;
        private readonly IProtectData _protectData;
        private readonly IFileSystemWrapper _fileSystemWrapper;

        /// <summary>
        /// Shared by all instances of this class, whatever path they use.
        /// </summary>
        private readonly static object lockObject = new();

        public SymmetricKeyManager(ISymmetricEncryption aesService,
                                   IProtectData protectData,
                                   IFileSystemWrapper fileSystemWrapper)
        {
            _aesService = aesService ?? throw new ArgumentNullException(nameof(aesService));
            _protectData = protectData ?? throw new ArgumentNullException(nameof(protectData));
            _fileSystemWrapper = fileSystemWrapper ?? throw new ArgumentNullException(nameof(fileSystemWrapper));
        }

        /// <summary>
        /// Protect and Unprotect must get the same entropy, so changing it makes existing key files
        /// unreadable.
        /// </summary>
        private readonly byte[] _entropy =
        [
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
        ];

        public bool SecretExists(string path, string fileName)
            => _fileSystemWrapper.FileExists(GetSecretFullName(path, fileName));

        /// <summary>
        /// The fast path reads under the same lock, so it never reads a file that another caller is
        /// still writing. Under the lock, existence is checked again so that concurrent callers do
        /// not each generate and save a different key.
        /// </summary>
        public SymmetricSecret GetSecretCreateIfNotExists(string path, string fileName)
        {
            lock (lockObject)
            {
                if (SecretExists(path, fileName))
                {
                    return GetSecret(path, fileName);
                }
            }

            // A caller that passed the first check may find the file already written by the time
            // it holds this lock.
            lock (lockObject)
            {
                // Verifica novamente após obter o lock (double-checked locking)
                if (!SecretExists(path, fileName))
                {
                    SaveSecret(_aesService.GenerateSymmetricSecret(), path, fileName);
                }

                // Reading back returns what is on disk, so every caller gets the same key and IV.
                return GetSecret(path, fileName);
            }
        }

        public SymmetricSecret GetSecret(string path, string fileName)
        {
            string file = GetSecretFullName(path, fileName);

            // A missing file throws here; an empty file fails in Unprotect.
            byte[] criptografados = _fileSystemWrapper.ReadAllBytes(file);

            return JsonSerializer.Deserialize<SymmetricSecret>(
                _protectData.Unprotect(criptografados, _entropy)
                )!;
        }

        private void SaveSecret(SymmetricSecret symmetricSecret, string path, string fileName)
        {
            DirectoryInfo baseDirectory = _fileSystemWrapper.GetDirectoryInfoCreateIfNotExists(path);

            // Built from FullName, so a relative path resolves against the current directory.
            string file = GetSecretFullName(baseDirectory.FullName, fileName);

            string symmetricSecretText = JsonSerializer.Serialize(symmetricSecret);

            byte[] criptografado = _protectData.Protect(symmetricSecretText, _entropy);

            _fileSystemWrapper.SaveAllBytes(file, criptografado);
        }

        private string GetSecretFullName(string path, string fileName)
            => Path.Combine(path, fileName);
    }
}
