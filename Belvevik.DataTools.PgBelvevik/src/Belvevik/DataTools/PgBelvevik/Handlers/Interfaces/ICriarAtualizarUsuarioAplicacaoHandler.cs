/*
 * Adds nothing to IHandler, so only the type tells this handler apart.
 */
namespace Belvevik.DataTools.PgBelvevik.Handlers.Interfaces;

internal interface ICriarAtualizarUsuarioAplicacaoHandler : IHandler
{
}
