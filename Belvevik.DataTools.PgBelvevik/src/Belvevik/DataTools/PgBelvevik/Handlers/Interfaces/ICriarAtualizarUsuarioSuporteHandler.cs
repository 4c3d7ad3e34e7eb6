/*
 * An empty IHandler subtype; its name is the only thing that distinguishes it.
 */
namespace Belvevik.DataTools.PgBelvevik.Handlers.Interfaces;

internal interface ICriarAtualizarUsuarioSuporteHandler : IHandler
{
}
