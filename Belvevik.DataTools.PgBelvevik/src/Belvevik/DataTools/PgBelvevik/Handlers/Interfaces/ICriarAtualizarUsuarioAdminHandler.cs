/*
 * Declares no members of its own; the type alone marks this handler.
 */
namespace Belvevik.DataTools.PgBelvevik.Handlers.Interfaces;

internal interface ICriarAtualizarUsuarioAdminHandler : IHandler
{
}
