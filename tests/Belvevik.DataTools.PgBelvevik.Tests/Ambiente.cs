/*
 * Shared fixture for the integration tests. On first use, the static constructor finds the
 * solution root and the built exe, and picks a per-process temp folder. It points Mono's registry
 * at that folder and runs the installer registration script once. Tests drive the exe through
 * Executar, which runs it under mono and returns its output and exit code. They inspect results
 * through direct Npgsql queries (Consultar, Conecta) or through the program's own login repository
 * (SenhaArmazenada). The assembly attribute turns off parallel test runs, because every test
 * shares one server, one registry folder and one installation folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Belvevik.DataTools.PgBelvevik.Tests;

/// <summary>
/// What the tests share: the built exe, a file registry and install folder written by the
/// installer stand-in (stubs/installer), and the throwaway PostgreSQL that test.sh starts on
/// 127.0.0.1 (PGBELVEVIK_TEST_PORT, PGBELVEVIK_TEST_SENHA).
/// </summary>
internal static class Ambiente
{
    public static readonly string Raiz;
    public static readonly string Registro;
    public static readonly string Instalacao;
    public static readonly string Porta = Environment.GetEnvironmentVariable("PGBELVEVIK_TEST_PORT") ?? "5432";
    public static readonly string SenhaSuperUsuario = Environment.GetEnvironmentVariable("PGBELVEVIK_TEST_SENHA") ?? "postgres";
    private static readonly string Exe;

    static Ambiente()
    {
        // BaseDirectory ends with a separator; trimming it makes saida the output folder itself.
        // The name of saida's parent is reused to find the exe's folder of the same name under the
        // main project's bin.
        var saida = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
        var raiz = saida;
        // Walks up from the output folder until a folder holding PgBelvevik.slnx appears; that
        // folder roots the exe path and the installer script path.
        while (!File.Exists(Path.Combine(raiz.FullName, "PgBelvevik.slnx")))
            raiz = raiz.Parent;

        Raiz = raiz.FullName;
        Exe = Path.Combine(Raiz, "Belvevik.DataTools.PgBelvevik", "bin", saida.Parent.Name, "net48", "Belvevik.DataTools.PgBelvevik.exe");

        // A new GUID per test process keeps separate runs from sharing registry or installation
        // files.
        var pasta = Path.Combine(Path.GetTempPath(), "pgbelvevik-testes-" + Guid.NewGuid().ToString("N"));
        Registro = Path.Combine(pasta, "registro");
        Instalacao = Path.Combine(pasta, "instalacao");

        // Before the first registry read of this process, which Mono keeps for its lifetime.
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Registro);
        Environment.SetEnvironmentVariable("MONO_IOMAP", "all");
        // The child processes started by Rodar inherit both variables set above. The script must
        // exit with 0, otherwise the static constructor throws and every test touching Ambiente
        // fails.
        Assert.Equal(0, Rodar("bash", Path.Combine(Raiz, "stubs", "installer", "registrar-diretorio.sh"), Instalacao).Codigo);
    }

    public static string OpcoesSuperUsuario => $"--host 127.0.0.1 --port {Porta} --superusuario postgres --senha {SenhaSuperUsuario}";

    public static (string Saida, int Codigo) Executar(string argumentos) => Rodar("mono", Exe, argumentos);

    /// <summary>
    /// Runs the installer's two commands, then points the stored host at 127.0.0.1: inicializar
    /// stores the machine name, which need not be a loopback address.
    /// </summary>
    public static void Preparar()
    {
        Assert.Equal(0, Executar("inicializar_belvevik_admin_db " + OpcoesSuperUsuario).Codigo);
        Assert.Equal(0, Executar("criar_ou_atualizar_usuario_admin " + OpcoesSuperUsuario).Codigo);
        // Writes through the program's own config service rather than editing the XML, keeping
        // Porta as the stored port.
        new PostgreSQL.Gap.Services.PostgreConfigService(new PostgreSQL.Gap.Services.DiretorioService())
            .SetHostConfig(new PostgreSQL.Gap.Dtos.HostInfo("127.0.0.1", Porta));
    }

    public static string CaminhoConfiguracao(string solucao) => Path.Combine(Instalacao, solucao, "PostgreSQL", "Server", "PostgreConfig.xml");

    /// <summary>
    /// Pooling=false makes each Consultar open a new physical connection, so the server checks the
    /// password every time and does not reuse an already authenticated session.
    /// </summary>
    public static string ConnectionString(string usuario, string senha, string database = "belvevik_admin_db")
        => $"Host=127.0.0.1;Port={Porta};Username={usuario};Password={senha};Database={database};Pooling=false";

    public static T Consultar<T>(string sql, string usuario = "postgres", string senha = null)
    {
        // A null senha means the superuser password, which only fits together with the default
        // usuario postgres.
        using var conexao = new NpgsqlConnection(ConnectionString(usuario, senha ?? SenhaSuperUsuario));
        conexao.Open();
        using var comando = new NpgsqlCommand(sql, conexao);
        // ExecuteScalar returns the first column of the first row, and the cast must match the
        // value Npgsql returns. For example, count(*) comes back as a long, hence Consultar<long>.
        return (T)comando.ExecuteScalar();
    }

    public static bool Conecta(string usuario, string senha)
    {
        try
        {
            // A refused login surfaces as PostgresException and becomes false; other exceptions,
            // such as a socket error, still propagate.
            return Consultar<string>("SELECT current_user", usuario, senha) == usuario;
        }
        catch (PostgresException)
        {
            return false;
        }
    }

    /// <summary>
    /// Uses the same services the exe wires up; yields null when Obter finds no login for usuario.
    /// </summary>
    public static string SenhaArmazenada(string usuario)
        => new PostgreSQL.Client.Repositories.LoginFileSystemRepository(
            new PostgreSQL.Gap.Services.DiretorioService(),
            new Security.Hash.Hash256Service(),
            new Security.Symmetric.AesService(),
            new Security.Wrappers.FileSystemWrapper()).Obter(usuario)?.Senha;

    private static (string Saida, int Codigo) Rodar(string programa, params string[] argumentos)
    {
        var info = new ProcessStartInfo(programa, string.Join(" ", argumentos))
        {
            UseShellExecute = false,
            RedirectStandardOutput = true,
            RedirectStandardError = true
        };

        using var processo = Process.Start(info);
        // stderr is read asynchronously while stdout is read to the end. Reading both
        // synchronously one after the other could block if the child fills the unread pipe.
        var erro = processo.StandardError.ReadToEndAsync();
        var saida = processo.StandardOutput.ReadToEnd();
        // Waits at most 120000 ms, two minutes, for the child to exit.
        Assert.True(processo.WaitForExit(120000), "O processo não terminou: " + programa);

        // The result holds stdout followed by stderr, not interleaved, so tests can only check
        // that a message appears somewhere.
        return (saida + erro.Result, processo.ExitCode);
    }
}
