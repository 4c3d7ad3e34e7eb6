/*
 * Carries one parsed command: its name, which HandlerBase.Confere matches per handler, and its
 * options keyed by the Constantes option names.
 */
using System;
using System.Collections.Generic;

namespace Belvevik.DataTools.PgBelvevik.Dtos;

public class Comando
{
    public Comando(string nome, Dictionary<string, string> opcoes)
    {
        Nome = nome;
        Opcoes = opcoes ?? throw new ArgumentNullException(nameof(opcoes));
    }

    public string Nome { get; private set; }

    public Dictionary<string, string> Opcoes { get; private set; }
}
