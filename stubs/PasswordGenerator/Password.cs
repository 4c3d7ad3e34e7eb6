// Stand-in for the PasswordGenerator package, which the package registry does not serve here.
// Only the members this project calls.
using System;
using System.Security.Cryptography;

namespace PasswordGenerator
{
    /// <summary>
    /// Passwords drawn from a cryptographic generator. Letters, digits, '-' and '_' only, so a
    /// password can go into a "Key=Value;" connection string unquoted.
    /// </summary>
    public class Password : IPassword
    {
        private const string Caracteres = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789-_";

        private int _comprimento = 16;

        public IPassword LengthRequired(int comprimento)
        {
            if (comprimento <= 0)
                throw new ArgumentOutOfRangeException(nameof(comprimento));

            _comprimento = comprimento;
            return this;
        }

        /// <summary>
        /// 64 characters, so each random byte maps to one without bias (256 is a multiple of 64).
        /// </summary>
        public string Next()
        {
            var bytes = new byte[_comprimento];

            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }

            var senha = new char[_comprimento];

            for (int i = 0; i < senha.Length; i++)
                senha[i] = Caracteres[bytes[i] % Caracteres.Length];

            return new string(senha);
        }
    }
}
