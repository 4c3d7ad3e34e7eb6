namespace Belvevik.Security.Contracts.Symmetric {
    /// <summary>
    /// The key/IV overloads and the string-secret overloads are separate paths. Decrypt must use
    /// the same overload family as the matching Encrypt.
    /// </summary>
    public interface ISymmetricEncryption {
        /// <summary>
        /// Gera o segredo da criptografia, composto por uma chave
        /// e um vetor de incialização
        /// </summary>
        SymmetricSecret GenerateSymmetricSecret();
        /// <summary>
        /// Criptografa um dado
        /// </summary>
        /// <param name="plainText">
        /// Texto que será criptografado
        /// </param>
        /// <param name="key">
        /// Chave utilizada pela crpitografia
        /// </param>
        /// <param name="IV">
        /// Vetor de incialização da criptografia
        /// </param>
        byte[] Encrypt(string plainText, byte[] key, byte[] IV);
        /// <summary>
        /// Decriptografa um dado
        /// </summary>
        /// <param name="cipherText">
        /// Dado criptografado que será decriptografado
        /// </param>
        /// <param name="key">
        /// Chave utilizada pela crpitografia
        /// </param>
        /// <param name="IV">
        /// Vetor de incialização da criptografia
        /// </param>
        string Decrypt(byte[] cipherText, byte[] key, byte[] IV);
        /// <summary>
        /// Criptografa um texto com um segredo na forma de string
        /// </summary>
        /// <param name="plainText">
        /// Texto a ser criptografado
        /// </param>
        /// <param name="secret">
        /// Segredo na forma de string
        /// </param>
        byte[] Encrypt(string plainText, string secret);

        /// <summary>
        /// Decriptografa um dado na forma de array com um segredo
        /// </summary>
        /// <param name="encrypted">
        /// Dado criptografado a ser decriptografado
        /// </param>
        /// <param name="secret">
        /// Segredo na forma de string
        /// </param>
        string Decrypt(byte[] encrypted, string secret);
    }
}
