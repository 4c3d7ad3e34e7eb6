/*
 * Lets a handler end the whole process with a given exit code, but only when the command carries
 * the installer option; otherwise the call returns normally.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Belvevik.DataTools.PgBelvevik.Dtos;

namespace Belvevik.DataTools.PgBelvevik.Extensions;

public static class ComandoExtensions
{
    [ExcludeFromCodeCoverage]
    public static void TratarChamadaInstalador(this Comando comando, int exitCode)
    {
        var eDoInstalador = comando.Opcoes.ContainsKey(Constantes.OpcaoInstalador);
        if (eDoInstalador)
            Environment.Exit(exitCode);
    }
}
