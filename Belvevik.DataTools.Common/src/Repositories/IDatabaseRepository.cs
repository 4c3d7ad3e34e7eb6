using System.Threading.Tasks;

namespace Belvevik.DataTools.Common.Repositories;

public interface IDatabaseRepository
{
    /// <summary>
    /// Cria o banco de dados.
    /// </summary>
    /// <returns>True caso o banco de dados seja criado, false caso contrário</returns>
    Task<bool> CriarBelvevikDb();

    /// <summary>
    /// Inicializa o banco de dados.
    /// </summary>
    Task InicializarBelvevikDb();

    /// <summary>
    /// Returns the server version as text, for comparison against version bounds.
    /// </summary>
    Task<string> ObterVersaoServidor();
}
