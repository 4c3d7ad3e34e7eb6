/*
 * Holds the key and initialization vector bytes passed together to symmetric encryption.
 */
namespace Belvevik.Security.Contracts.Symmetric
{
    public class SymmetricSecret
    {
        public byte[] Key { get; set; }
        public byte[] InitializationVector { get; set; }
    }
}
