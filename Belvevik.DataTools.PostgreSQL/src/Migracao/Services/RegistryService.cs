using Microsoft.Win32;
using Belvevik.DataTools.PostgreSQL.Migracao.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace Belvevik.DataTools.PostgreSQL.Migracao.Services;

/// <summary>
/// Writes under HKLM\SOFTWARE\Belvevik\Installations\PgBelvevik in the 32-bit view, which a 64-bit
/// Windows shows under WOW6432Node.
/// </summary>
[ExcludeFromCodeCoverage]
public class RegistryService : IRegistryService
{
    private const string Chave = @"SOFTWARE\Belvevik\Installations\PgBelvevik";

    public void SalvarValor(string nome, string valor)
    {
        using RegistryKey hklm32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
        using RegistryKey registros = hklm32.CreateSubKey(Chave);

        registros.SetValue(nome, valor, RegistryValueKind.String);
    }
}
