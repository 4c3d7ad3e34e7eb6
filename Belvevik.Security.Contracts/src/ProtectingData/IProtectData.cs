/*
 * Turns text into protected bytes and back, with caller-supplied entropy bytes.
 */
namespace Belvevik.Security.Contracts.ProtectingData {
    public interface IProtectData {
        byte[] Protect(string plainText, byte[] entropy);
        string Unprotect(byte[] cipherText, byte[] entropy);
    }
}
