/*
 * Base for command handlers: holds the shared ComandoParser and decides whether a command belongs
 * to a handler by matching its name against NomeComando.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Belvevik.DataTools.PgBelvevik.Dtos;
using Belvevik.DataTools.PgBelvevik.Handlers.Interfaces;

namespace Belvevik.DataTools.PgBelvevik.Handlers;

internal abstract class HandlerBase : IHandler
{
    protected readonly ComandoParser _comandoParser;

    protected HandlerBase(ComandoParser comandoParser)
    {
        _comandoParser = comandoParser ?? throw new ArgumentNullException(nameof(comandoParser));
    }

    protected abstract string NomeComando { get; }

    public abstract Task Executar(Comando comando);

    public bool Confere(Comando comando)
    {
        // NomeComando is used as a case-insensitive regex pattern, e.g. "Testar_Conexao" matches
        // "testar_conexao"; a match taking over 200 ms throws RegexMatchTimeoutException.
        return Regex.IsMatch(comando.Nome, NomeComando, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(200));
    }
}
