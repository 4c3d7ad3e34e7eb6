namespace Belvevik.Security.Contracts.Asymmetric {
    /// <summary>
    /// Encrypt takes the public key string and Decrypt the private key string from the same secret
    /// pair.
    /// </summary>
    public interface IAsymmetricEncryption {
        /// <summary>
        /// Gera a chave de encriptação da criptografia assimétrica
        /// </summary>
        ASymmetricSecret GenerateAsymmetricSecret();
        /// <summary>
        /// Encripta a menssagem com a chave pública
        /// </summary>
        /// <param name="plainText">
        /// Texto que será encriptado
        /// </param>
        byte[] Encrypt(string plainText, string key);
        /// <summary>
        /// Decriptografa a mensagem com a chave privada
        /// </summary>
        string Decrypt(byte[] cipherText, string key);
    }
}
