/*
 * Hashes a string, returning raw bytes, hexadecimal text or Base64 text.
 */
namespace Belvevik.Security.Contracts.Hash {
    public interface IHash256Service {
        byte[] GetHash(string data);
        string GetHashAsHexadecimal(string data);
        string GetHashAsBase64(string data);
    }
}
