using Belvevik.DataTools.PostgreSQL.Client.Contracts.Models;

namespace Belvevik.DataTools.PostgreSQL.Client.Contracts.Interfaces
{
    /// <summary>
    /// Interface para o serviço que acessa o repositório de arquivos de informações de login 
    /// </summary>
    public interface ILoginFileSystemRepository
    {
        /// <summary>
        /// Obter o resultado do login para um determinado usuario
        /// </summary>
        /// <param name="usuario">Usuario.</param>
        LoginResult Obter(string usuario);

        /// <summary>
        /// Obter informações do login para o usuario informado, passando uma secret para o parametro <paramref name="baseSecret"/>
        /// </summary>
        /// <returns>The obter.</returns>
        /// <param name="usuario">Usuario.</param>
        /// <param name="baseSecret">Base secret.</param>
        LoginResult Obter(string usuario, string baseSecret);

        /// <summary>
        /// Salvar o login de um determinado usuario
        /// </summary>
        /// <param name="usuario">Usuario.</param>
        /// <param name="senha">Senha.</param>
        void Salvar(string usuario, string senha);

        /// <summary>
        /// Salvar o login de um determinado usuario com a chave de senha informada
        /// </summary>
        /// <param name="usuario">Usuario.</param>
        /// <param name="senha">Senha.</param>
        /// <param name="baseSecret">Base secret.</param>
        void Salvar(string usuario, string senha, string baseSecret);

        /// <summary>
        /// Verifica se o determinado usuario existe
        /// </summary>
        /// <returns><c>true</c>, if ed exists was checked, <c>false</c> otherwise.</returns>
        /// <param name="usuario">usuario.</param>
        bool Existe(string usuario);
    }
}
