/*
 * Integration tests for the exe's database commands. Each runs a command through
 * Ambiente.Executar, then checks the effect directly in PostgreSQL or in the stored logins and
 * config files. Most tests call Ambiente.Preparar first, rerunning the setup commands so they do
 * not depend on test order; the rest need only the superuser. The exit codes checked are 0 for
 * success and 2 when the stored admin login is gone. They are 3 for a refused password and 4 for
 * an unreachable server or a version out of range.
 */
using System;
using System.Xml.Linq;
using Npgsql;
using Xunit;

namespace Belvevik.DataTools.PgBelvevik.Tests;

/// <summary>
/// The database commands, run through the exe and checked in the database itself.
/// </summary>
public class BancoTests
{
    [Fact]
    public void InicializarCriaODatabaseEAsFuncoesEGravaOHostNasDuasConfiguracoes()
    {
        var (saida, codigo) = Ambiente.Executar("inicializar_belvevik_admin_db --instalador " + Ambiente.OpcoesSuperUsuario);

        Assert.Equal(0, codigo);
        Assert.Contains("Database inicializada com sucesso.", saida);
        // Counts functions in schema gerenciamento with prosecdef set, that is, declared SECURITY
        // DEFINER; exactly four must exist.
        Assert.Equal(4L, Ambiente.Consultar<long>("SELECT count(*) FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace WHERE n.nspname = 'gerenciamento' AND p.prosecdef"));

        foreach (var solucao in new[] { "Gap", "Autenticador" })
        {
            var config = XDocument.Load(Ambiente.CaminhoConfiguracao(solucao)).Root;
            // Without Preparar, the host stays as inicializar stored it, the machine name, in both
            // the Gap and the Autenticador config.
            Assert.Equal(Environment.MachineName, config.Element("Host").Value);
            Assert.Equal(Ambiente.Porta, config.Element("Port").Value);
        }
    }

    [Fact]
    public void UsuarioAdminLogaComASenhaArmazenadaQueMudaACadaExecucao()
    {
        Ambiente.Preparar();
        var primeira = Ambiente.SenhaArmazenada("belvevik_admin");

        Assert.Equal(0, Ambiente.Executar("criar_ou_atualizar_usuario_admin " + Ambiente.OpcoesSuperUsuario).Codigo);
        var segunda = Ambiente.SenhaArmazenada("belvevik_admin");

        Assert.NotEqual(primeira, segunda);
        // The old password must be refused by the server, showing the command changes the role's
        // password and not only the stored file.
        Assert.False(Ambiente.Conecta("belvevik_admin", primeira));
        Assert.True(Ambiente.Conecta("belvevik_admin", segunda));
        Assert.True(Ambiente.Consultar<bool>("SELECT pg_has_role('belvevik_admin', 'db_owners', 'MEMBER')"));
    }

    [Fact]
    public void UsuarioAplicacaoLogaComASenhaArmazenada()
    {
        Ambiente.Preparar();

        // No superuser options are given, so the command connects with the stored admin login and
        // the host Preparar set.
        var (saida, codigo) = Ambiente.Executar($"criar_ou_atualizar_usuario_aplicacao --host 127.0.0.1 --port {Ambiente.Porta} --usuario belvevik_app");

        Assert.Equal(0, codigo);
        Assert.Contains("Usuário da aplicação criado ou atualizado com sucesso.", saida);
        Assert.True(Ambiente.Conecta("belvevik_app", Ambiente.SenhaArmazenada("belvevik_app")));
    }

    [Fact]
    public void UsuarioSuporteLogaComASenhaImpressaEExpira()
    {
        Ambiente.Preparar();

        var (saida, codigo) = Ambiente.Executar($"criar_ou_atualizar_usuario_suporte --host 127.0.0.1 --port {Ambiente.Porta} --validadeemminutos 60");

        Assert.Equal(0, codigo);
        // The password is the trimmed text after the first "Senha: "; 7 is that label's length.
        var senha = saida.Substring(saida.IndexOf("Senha: ") + 7).Trim();
        Assert.Contains("Usuário: belvevik_suporte", saida);
        Assert.True(Ambiente.Conecta("belvevik_suporte", senha));
        // rolvaliduntil minus now, in minutes, must fall within 55 to 61 for a 60 minute validity,
        // leaving room for the time the command and query take.
        Assert.InRange(Ambiente.Consultar<double>("SELECT extract(epoch FROM rolvaliduntil - now())::float8 / 60 FROM pg_roles WHERE rolname = 'belvevik_suporte'"), 55, 61);
        Assert.True(Ambiente.Consultar<bool>("SELECT pg_has_role('belvevik_suporte', 'db_owners', 'MEMBER')"));
    }

    [Fact]
    public void FuncoesDoGerenciamentoNaoServemAOutrosNemContraSuperUsuario()
    {
        Ambiente.Preparar();
        Assert.Equal(0, Ambiente.Executar($"criar_ou_atualizar_usuario_aplicacao --host 127.0.0.1 --port {Ambiente.Porta} --usuario belvevik_app").Codigo);
        const string alterarPostgres = "SELECT gerenciamento.alterar_usuario('postgres', 'tomada', NULL)";

        var app = Assert.Throws<PostgresException>(() => Ambiente.Consultar<object>(alterarPostgres, "belvevik_app", Ambiente.SenhaArmazenada("belvevik_app")));
        // SQLSTATE 42501 is insufficient_privilege: belvevik_app may not call the function at all.
        Assert.Equal("42501", app.SqlState);
        var admin = Assert.Throws<PostgresException>(() => Ambiente.Consultar<object>(alterarPostgres, "belvevik_admin", Ambiente.SenhaArmazenada("belvevik_admin")));
        // SQLSTATE P0001 is raise_exception: the admin may call the function, but its body refuses
        // to act on postgres.
        Assert.Equal("P0001", admin.SqlState);
    }

    [Fact]
    public void UsuarioAplicacaoSemLoginDoAdminSaiComCodigo2()
    {
        Ambiente.Preparar();
        // Deleting Gap's Logins folder removes the stored admin login the command needs to
        // connect.
        System.IO.Directory.Delete(System.IO.Path.Combine(Ambiente.Instalacao, "Gap", "PostgreSQL", "Logins"), true);

        Assert.Equal(2, Ambiente.Executar($"criar_ou_atualizar_usuario_aplicacao --host 127.0.0.1 --port {Ambiente.Porta} --usuario belvevik_app --instalador").Codigo);
    }

    [Fact]
    public void CriarSeNaoExistirCriaUmaVezEDepoisMantemASenha()
    {
        Ambiente.Preparar();

        var (saida, codigo) = Ambiente.Executar("criar_usuario_aplicacao_se_nao_existir --usuario app_se_nao_existir");
        Assert.Equal(0, codigo);
        Assert.Contains("Usuário da aplicação criado com sucesso.", saida);
        var senha = Ambiente.SenhaArmazenada("app_se_nao_existir");

        // The second run must detect the existing user and leave the stored and server password as
        // they were.
        saida = Ambiente.Executar("criar_usuario_aplicacao_se_nao_existir --usuario app_se_nao_existir").Saida;
        Assert.Contains("Usuário da aplicação já existe.", saida);
        Assert.Equal(senha, Ambiente.SenhaArmazenada("app_se_nao_existir"));
        Assert.True(Ambiente.Conecta("app_se_nao_existir", senha));
    }

    [Fact]
    public void TestarConexaoDaCodigoPorResultado()
    {
        Assert.Equal(0, Ambiente.Executar("testar_conexao --instalador " + Ambiente.OpcoesSuperUsuario).Codigo);
        // Wrong password: the server is reached but refuses the login, giving code 3.
        Assert.Equal(3, Ambiente.Executar($"testar_conexao --host 127.0.0.1 --port {Ambiente.Porta} --superusuario postgres --senha errada --instalador").Codigo);

        // Port 1 has no server, so the connection itself fails, giving code 4 and the failure
        // message.
        var (saida, codigo) = Ambiente.Executar("testar_conexao --host 127.0.0.1 --port 1 --superusuario postgres --senha errada --instalador");
        Assert.Contains("Conexão falhou.", saida);
        Assert.Equal(4, codigo);
    }

    [Fact]
    public void ValidarVersaoIncluiOsLimites()
    {
        var versao = Ambiente.Consultar<string>("SHOW server_version_num");

        // Minimum and maximum both equal the server's own server_version_num, so passing shows
        // both limits are inclusive.
        Assert.Equal(0, Ambiente.Executar($"validar_versao_servidor {Ambiente.OpcoesSuperUsuario} --versaominima {versao} --versaomaxima {versao} --instalador").Codigo);
        // A minimum one above the server's number must fail with code 4.
        Assert.Equal(4, Ambiente.Executar($"validar_versao_servidor {Ambiente.OpcoesSuperUsuario} --versaominima {int.Parse(versao) + 1} --versaomaxima 999999 --instalador").Codigo);
    }
}
