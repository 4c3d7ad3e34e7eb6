/*
 * Fetches asymmetric key pairs addressed by a path plus a file name; SecretExists reports whether
 * one is present at that location.
 */
namespace Belvevik.Security.Contracts.Asymmetric {
    public interface IAsymmetricKeyManager {
        bool SecretExists(string path, string fileName);
        ASymmetricSecret GetSecretCreateIfNotExists(
            string path,
            string fileName
        );
        ASymmetricSecret GetSecret(string path, string fileName);
    }
}
