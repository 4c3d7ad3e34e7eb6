/*
 * Pairs a public and a private key, each held as a string.
 */
namespace Belvevik.Security.Contracts.Asymmetric
{
    public class ASymmetricSecret
    {
        public string PublicKey { get; set; }
        public string PrivateKey { get; set; }
    }
}
