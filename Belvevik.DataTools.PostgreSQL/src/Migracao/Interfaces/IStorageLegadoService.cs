using Belvevik.DataTools.Common.Dtos.Connection;

namespace Belvevik.DataTools.PostgreSQL.Migracao.Interfaces;

/// <summary>
/// The earlier solution's store of logins.
/// </summary>
public interface IStorageLegadoService
{
    void SalvarLogin(Login login);

    /// <summary>
    /// Null when the user has no login there.
    /// </summary>
    Login ObterLogin(string usuario);
}
