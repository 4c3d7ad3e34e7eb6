/*
 * Supplies the base directory from which PostgreConfigService builds its default file path.
 */
namespace Belvevik.DataTools.PostgreSQL.Gap.Interfaces
{
    public interface IDiretorioService
    {
        string ObterBelvevikDiretorio();
    }
}
