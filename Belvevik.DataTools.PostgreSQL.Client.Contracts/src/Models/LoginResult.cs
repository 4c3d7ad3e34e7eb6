namespace Belvevik.DataTools.PostgreSQL.Client.Contracts.Models
{
    /// <summary>
    /// O login result.
    /// </summary>
    public class LoginResult
    {
        /// <summary>
        /// Obtém ou define o/a usuario
        /// </summary>
        /// <value>O/a usuario.</value>
        public string Usuario { get; set; }

        /// <summary>
        /// Obtém ou define a senha
        /// </summary>
        /// <value>A senha.</value>
        public string Senha { get; set; }
    }
}
