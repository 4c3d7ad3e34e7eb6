namespace Belvevik.DataTools.PostgreSQL.Migracao.Interfaces;

/// <summary>
/// Where the earlier solution, the one with the authenticator service, keeps its files.
/// </summary>
public interface IDiretorioLegadoService
{
    string ObterOldCaminhoCompletoPostgreConfig();
    string ObterOldDiretorioLogins();
}
