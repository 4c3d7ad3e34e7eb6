/*
 * Keeps one RSA key pair per file: a missing file gets a new pair, which is serialized to JSON,
 * protected, and written through the file-system wrapper. GetSecret reverses those steps: it reads
 * the bytes, unprotects them and deserializes the JSON. GetSecretCreateIfNotExists joins the two
 * under a static lock shared by every instance in the process, so that within one process a pair
 * is generated once and all callers read the stored copy. The lock does not reach other processes.
 * SecretExists and GetSecret take no lock of their own.
 */
using Belvevik.Security.Contracts.Asymmetric;
using Belvevik.Security.Contracts.ProtectingData;
using Belvevik.Security.Contracts.Wrappers;
using System;
using System.IO;
using System.Text.Json;

namespace Belvevik.Security.Asymmetric
{
    public class AsymmetricKeyManager : IAsymmetricKeyManager
    {
        /// <summary>
        /// Only GenerateAsymmetricSecret is called on this service; encryption with the stored keys
        /// happens elsewhere.
        /// </summary>
        private readonly IAsymmetricEncryption _rsaService;
        private readonly IProtectData _protectData;
        private readonly IFileSystemWrapper _fileSystemWrapper;

        /// <summary>
        /// Static, so every AsymmetricKeyManager instance serializes on this one object, whatever
        /// path it uses.
        /// </summary>
        private readonly static object lockObject = new();

        public AsymmetricKeyManager(IAsymmetricEncryption rsaService,
                                    IProtectData protectData,
                                    IFileSystemWrapper fileSystemWrapper)
        {
            _rsaService = rsaService ?? throw new ArgumentNullException(nameof(rsaService));
            _protectData = protectData ?? throw new ArgumentNullException(nameof(protectData));
            _fileSystemWrapper = fileSystemWrapper ?? throw new ArgumentNullException(nameof(fileSystemWrapper));
        }

        /// <summary>
        /// Must be the same value at save and at read, since unprotect fails with a different
        /// entropy; changing it leaves existing key files unreadable.
        /// </summary>
        private readonly byte[] _entropy =
        [
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
        ];

        /// <summary>
        /// Only tests that the file is present; an empty or corrupt file still counts as existing
        /// and fails later in GetSecret.
        /// </summary>
        public bool SecretExists(string path, string fileName)
            => _fileSystemWrapper.FileExists(GetSecretFullName(path, fileName));

        /// <summary>
        /// The fast path reads under the same lock, so it never reads a file that another caller is
        /// still writing. Existence is checked a second time under the lock, so concurrent first
        /// calls save only one key pair and all callers read the same file.
        /// </summary>
        public ASymmetricSecret GetSecretCreateIfNotExists(string path, string fileName)
        {
            lock (lockObject)
            {
                if (SecretExists(path, fileName))
                {
                    return GetSecret(path, fileName);
                }
            }

            // Between the two locks another caller may have created the file, so the check below
            // cannot be skipped.
            lock (lockObject)
            {
                // Verifica novamente após obter o lock (double-checked locking)
                if (!SecretExists(path, fileName))
                {
                    SaveSecret(_rsaService.GenerateAsymmetricSecret(), path, fileName);
                }

                // Returns the pair as read back from disk, not the generated object, so the first
                // caller gets exactly what later callers will read.
                return GetSecret(path, fileName);
            }
        }

        /// <summary>
        /// A missing file throws from ReadAllBytes. An empty file is rejected by Unprotect with
        /// ArgumentNullException.
        /// </summary>
        public ASymmetricSecret GetSecret(string path, string fileName)
        {
            string file = GetSecretFullName(path, fileName);

            byte[] criptografados = _fileSystemWrapper.ReadAllBytes(file);

            return JsonSerializer.Deserialize<ASymmetricSecret>(
                _protectData.Unprotect(criptografados, _entropy)
                )!;
        }

        private void SaveSecret(ASymmetricSecret aSymmetricSecret, string path, string fileName)
        {
            // Creates the directory if needed; the file path is then built from its FullName, so a
            // relative path resolves against the current directory.
            DirectoryInfo baseDirectory = _fileSystemWrapper.GetDirectoryInfoCreateIfNotExists(path);

            string file = GetSecretFullName(baseDirectory.FullName, fileName);

            string aSymmetricSecretText = JsonSerializer.Serialize(aSymmetricSecret);

            byte[] criptografado = _protectData.Protect(aSymmetricSecretText, _entropy);

            _fileSystemWrapper.SaveAllBytes(file, criptografado);
        }

        /// <summary>
        /// Path.Combine ignores path when fileName is rooted, so an absolute fileName points
        /// outside the given directory.
        /// </summary>
        private string GetSecretFullName(string path, string fileName)
            => Path.Combine(path, fileName);
    }
}
