/*
 * An IHandler with nothing added; only its type separates it from others.
 */
namespace Belvevik.DataTools.PgBelvevik.Handlers.Interfaces;

internal interface ITestarConexaoHandler : IHandler
{
}
