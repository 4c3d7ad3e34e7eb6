/*
 * Stores one string value under the name the caller supplies.
 */
namespace Belvevik.DataTools.PostgreSQL.Migracao.Interfaces;

public interface IRegistryService
{
    void SalvarValor(string nome, string valor);
}
