using Belvevik.DataTools.PostgreSQL.Client.Contracts.Models;

namespace Belvevik.DataTools.PostgreSQL.Client.Contracts.Interfaces
{
    /// <summary>
    /// Interface para o serviço que manipula os repositórios de login
    /// </summary>
    public interface ILoginFileSystemService
    {
        /// <summary>
        /// Obtém as informações de login do determinado usuario
        /// </summary>
        /// <returns>The obter.</returns>
        /// <param name="usuario">Usuario.</param>
        LoginResult Obter(string usuario);

        /// <summary>
        /// Obtém as informações de login do usuario passando a chave de segurança do parametro <paramref name="baseSecret"/>
        /// </summary>
        /// <returns>The obter.</returns>
        /// <param name="usuario">Usuario.</param>
        /// <param name="baseSecret">Base secret.</param>
        LoginResult Obter(string usuario, string baseSecret);
    }
}
