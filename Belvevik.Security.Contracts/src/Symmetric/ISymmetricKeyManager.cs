/*
 * Fetches symmetric key and initialization vector secrets addressed by a path plus a file name, or
 * checks for one.
 */
namespace Belvevik.Security.Contracts.Symmetric {
    public interface ISymmetricKeyManager {
        bool SecretExists(string path, string fileName);
        SymmetricSecret GetSecretCreateIfNotExists(
            string path, string fileName);
        SymmetricSecret GetSecret(string path, string fileName);
    }
}
