using Belvevik.DataTools.PostgreSQL.Client.Contracts.Models;

namespace Belvevik.DataTools.PostgreSQL.Client.Contracts.Interfaces
{
    /// <summary>
    /// Interface para o serviço de informações de conexão
    /// </summary>
    public interface IConnectionInfoService
    {
        /// <summary>
        /// Obtém um objeto de informações de conexão baeado no usuario informado.
        /// </summary>
        /// <returns>The obter.</returns>
        /// <param name="usuario">Usuario.</param>
        ConnectionInfoResult Obter(string usuario);

        /// <summary>
        /// Obtém um objeto de informações de conexão baseado no usuario informado. 
        /// </summary>
        /// <returns>The obter.</returns>
        /// <param name="usuario">Usuario.</param>
        /// <param name="baseSecret">Base secret.</param>
        ConnectionInfoResult Obter(string usuario, string baseSecret);

        /// <summary>
        /// Obtém as informações de conexão do usuario ADMIN
        /// </summary>
        /// <returns>The usuario admin.</returns>
        ConnectionInfoResult ObterUsuarioAdmin();

        /// <summary>
        /// Obtém as informações de conexão do usuario da aplicação
        /// </summary>
        /// <returns>The usuario aplicacao.</returns>
        ConnectionInfoResult ObterUsuarioAplicacao();
    }
}
