/*
 * Adds no members to IHandler; the type alone identifies this handler.
 */
namespace Belvevik.DataTools.PgBelvevik.Handlers.Interfaces;

internal interface IInicializarBelvevikDbHandler : IHandler
{
}
