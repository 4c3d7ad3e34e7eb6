/*
 * Database-side operations for creating and altering administrator, application and support
 * logins, creating a DbOwners role and adding users to it. RoleExiste checks a role by name.
 * AlterarUsuario takes an optional validity in minutes.
 */
using System.Threading.Tasks;

using Belvevik.DataTools.Common.Dtos.Connection;
using Belvevik.DataTools.Common.Dtos.Repositories;

namespace Belvevik.DataTools.Common.Repositories
{
    public interface ILoginDatabaseRepository
    {
        Task CriarUsuarioAdministrador(Login login);
        Task CriarUsuarioAplicacao(Login login);
        Task CriarUsuarioSuporte(UsuarioSuporteRepositoryOptions usuarioSuporteRepositoryOptions);
        Task CriarRoleDbOwners();
        Task AdicionarUsuarioAdministradorNaRoleDbOwners();
        Task AdicionarUsuarioSuporteNaRoleDbOwners();
        Task<bool> RoleExiste(string roleName);
        Task AlterarUsuario(Login login, int? validoPorEmMinutos = null);
    }
}
