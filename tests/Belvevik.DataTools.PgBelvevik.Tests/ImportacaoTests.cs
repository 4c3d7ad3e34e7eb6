/*
 * Checks importar_dados_autenticador, which rebuilds the Gap config and logins from the
 * Autenticador files in the install folder. The first test creates data with the regular commands
 * and deletes the Gap folder. It expects the import to restore the host, the admin login and the
 * exact application password, with both registry statuses set to Sucesso. The second test removes
 * the Autenticador folder and expects exit 0, with both statuses starting with Falha.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Belvevik.DataTools.PgBelvevik.Tests;

/// <summary>
/// importar_dados_autenticador, with the earlier solution's files that the other commands write.
/// </summary>
public class ImportacaoTests
{
    [Fact]
    public void ImportaHostELoginsDaSolucaoAnterior()
    {
        Ambiente.Preparar();
        Assert.Equal(0, Ambiente.Executar($"criar_ou_atualizar_usuario_aplicacao --host 127.0.0.1 --port {Ambiente.Porta} --usuario belvevik_app").Codigo);
        var senhaApp = Ambiente.SenhaArmazenada("belvevik_app");
        // Only Gap is removed; the Autenticador copies written by the earlier commands remain as
        // the import's source.
        Directory.Delete(Path.Combine(Ambiente.Instalacao, "Gap"), true);

        Assert.Equal(0, Ambiente.Executar("importar_dados_autenticador").Codigo);

        Assert.Equal(Environment.MachineName, XDocument.Load(Ambiente.CaminhoConfiguracao("Gap")).Root.Element("Host").Value);
        Assert.NotNull(Ambiente.SenhaArmazenada("belvevik_admin"));
        Assert.Equal(senhaApp, Ambiente.SenhaArmazenada("belvevik_app"));
        Assert.True(Ambiente.Conecta("belvevik_app", senhaApp));
        Assert.Equal("Sucesso", Status("StatusImportacaoPostgreConfig"));
        Assert.Equal("Sucesso", Status("StatusImportacaoUsuarios"));
    }

    [Fact]
    public void SemDadosAnterioresOsStatusContamAFalha()
    {
        var anterior = Path.Combine(Ambiente.Instalacao, "Autenticador");
        if (Directory.Exists(anterior))
            Directory.Delete(anterior, true);

        // Missing source data does not fail the command: the exit code stays 0 and the failures
        // are recorded only in the two status values.
        Assert.Equal(0, Ambiente.Executar("importar_dados_autenticador --instalador").Codigo);

        Assert.StartsWith("Falha: ", Status("StatusImportacaoPostgreConfig"));
        Assert.StartsWith("Falha: ", Status("StatusImportacaoUsuarios"));
    }

    /// <summary>
    /// Read from Mono's registry file: a registry key read in this process would not see what the
    /// exe writes afterwards.
    /// </summary>
    private static string Status(string nome)
        => XDocument.Load(Path.Combine(Ambiente.Registro, "LocalMachine", "software", "belvevik", "installations", "pgbelvevik", "values.xml"))
            .Root.Elements("value").Single(v => (string)v.Attribute("name") == nome).Value;
}
