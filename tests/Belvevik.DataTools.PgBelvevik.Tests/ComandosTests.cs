/*
 * Checks the exe's command-line handling without using the database. An empty command line lists
 * the commands, an unknown command exits 1, --help on a command prints its options, and a missing
 * required option exits 2. Each test runs the exe once through Ambiente.Executar and checks its
 * output and exit code.
 */
using Xunit;

namespace Belvevik.DataTools.PgBelvevik.Tests;

/// <summary>
/// The command line without a database: the command list, help, and the exit codes under
/// --instalador.
/// </summary>
public class ComandosTests
{
    [Fact]
    public void SemArgumentosListaOsComandos()
    {
        var (saida, codigo) = Ambiente.Executar("");

        Assert.Equal(0, codigo);
        Assert.Contains("Comandos disponíveis:", saida);
        Assert.Contains("criar_usuario_aplicacao_se_nao_existir", saida);
    }

    [Fact]
    public void ComandoDesconhecidoSaiComCodigo1()
    {
        var (saida, codigo) = Ambiente.Executar("foo --instalador");

        Assert.Contains("Comando inválido.", saida);
        Assert.Equal(1, codigo);
    }

    [Fact]
    public void AjudaDoComandoMostraSuasOpcoes()
    {
        var (saida, codigo) = Ambiente.Executar("testar_conexao --help");

        Assert.Equal(0, codigo);
        Assert.Contains("--databaseconexao", saida);
        Assert.Contains("--superusuario", saida);
    }

    [Fact]
    public void OpcaoObrigatoriaAusenteSaiComCodigo2()
    {
        // testar_conexao given only --host lacks other options it requires, so it stops before
        // connecting and exits with 2.
        Assert.Equal(2, Ambiente.Executar("testar_conexao --host localhost --instalador").Codigo);
    }
}
