namespace Belvevik.DataTools.PostgreSQL.Client.Contracts.Models
{
    /// <summary>
    /// O resultado das informações de conexão.
    /// </summary>
    public class ConnectionInfoResult
    {
        /// <summary>
        /// Obtém ou define o host
        /// </summary>
        /// <value>O host.</value>
        public string Host { get; set; }

        /// <summary>
        /// Obtém ou define a porta
        /// </summary>
        /// <value>A porta.</value>
        public string Port { get; set; }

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

        /// <summary>
        /// Obtém ou define a connection string
        /// </summary>
        /// <value>A connection string.</value>
        public string ConnectionString { get; set; }
    }
}
