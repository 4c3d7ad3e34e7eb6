/*
 * An empty marker over IHandler, with no members beyond those it inherits.
 */
namespace Belvevik.DataTools.PgBelvevik.Handlers.Interfaces;

internal interface IImportarDadosAutenticadorHandler : IHandler
{
}
