/*
 * Declares no members; it exists so this handler has its own type.
 */
namespace Belvevik.DataTools.PgBelvevik.Handlers.Interfaces;

internal interface ICriarUsuarioAplicacaoSeNaoExistirHandler : IHandler
{
}
