/*
 * Handler contract: Confere decides whether a command is accepted; Executar runs it.
 */
using System.Threading.Tasks;
using Belvevik.DataTools.PgBelvevik.Dtos;

namespace Belvevik.DataTools.PgBelvevik.Handlers.Interfaces;

internal interface IHandler
{
    Task Executar(Comando comando);

    bool Confere(Comando comando);
}
