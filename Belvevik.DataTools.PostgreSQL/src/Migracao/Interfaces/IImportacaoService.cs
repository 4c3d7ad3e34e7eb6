namespace Belvevik.DataTools.PostgreSQL.Migracao.Interfaces;

public interface IImportacaoService
{
    /// <summary>
    /// Records the outcome in the registry instead of throwing.
    /// </summary>
    void Executar();
}
