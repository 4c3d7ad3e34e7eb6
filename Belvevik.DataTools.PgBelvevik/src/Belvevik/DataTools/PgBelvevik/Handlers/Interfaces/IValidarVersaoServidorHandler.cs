/*
 * Declares no members; it tells this IHandler apart by type alone.
 */
namespace Belvevik.DataTools.PgBelvevik.Handlers.Interfaces;

internal interface IValidarVersaoServidorHandler : IHandler
{
}
