/*
 * Handles the command that initializes the administration database from superuser connection
 * options, then records the server's host and port in the PostgreSQL configuration. The database
 * is initialized first, so a failure there leaves the configuration unwritten. The same host info
 * is written twice, once to the default configuration and once to the legacy path from
 * IDiretorioLegadoService. Before saving, a loopback host name is replaced with this machine's
 * name.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Belvevik.DataTools.Common.Dtos.Connection;
using Belvevik.DataTools.Common.Services;
using Belvevik.DataTools.PgBelvevik.Handlers.Interfaces;
using Belvevik.DataTools.PostgreSQL.Gap.Interfaces;
using Belvevik.DataTools.PostgreSQL.Migracao.Interfaces;

namespace Belvevik.DataTools.PgBelvevik.Handlers;

internal class InicializarBelvevikDbHandler : HandlerBase, IInicializarBelvevikDbHandler
{
    public const string Descricao = "Inicializa a base de dados de administração do Belvevik (belvevik_admin_db)";

    public const string Nome = "inicializar_belvevik_admin_db";

    private readonly IDatabaseService _databaseService;

    private readonly IPostgreConfigService _postgreConfigService;

    private readonly IDiretorioLegadoService _diretorioLegadoService;

    protected override string NomeComando => Nome;

    public InicializarBelvevikDbHandler(ComandoParser comandoParser,
        IDatabaseService databaseService,
        IPostgreConfigService postgreConfigService,
        IDiretorioLegadoService diretorioLegadoService) : base(comandoParser)
    {
        _databaseService = databaseService ?? throw new ArgumentNullException(nameof(databaseService));
        _postgreConfigService = postgreConfigService ?? throw new ArgumentNullException(nameof(postgreConfigService));
        _diretorioLegadoService =
            diretorioLegadoService ?? throw new ArgumentNullException(nameof(diretorioLegadoService));
    }

    public override async Task Executar(Dtos.Comando comando)
    {
        if (_comandoParser.SolicitouAjuda(comando))
        {
            ExibirAjuda();

            return;
        }

        var conexao = _comandoParser.ObterConnectionInfoSuperUsuario(comando.Opcoes);
        // Converts to the Gap HostInfo type kept in configuration; the connection itself still
        // uses the original host, e.g. localhost.
        var hostInfoGap = SubstituirLocalHostComNomeMaquina(conexao.HostInfo);

        await _databaseService.InicializarBelvevikDb(conexao);

        _postgreConfigService.SetHostConfig(hostInfoGap);

        var postgreConfigOldFile = _diretorioLegadoService.ObterOldCaminhoCompletoPostgreConfig();

        // The second write targets the legacy file path so both configuration locations hold the
        // same host and port.
        _postgreConfigService.SetHostConfig(hostInfoGap, postgreConfigOldFile);

        Console.WriteLine("Database inicializada com sucesso.");
    }

    private static void ExibirAjuda()
    {
        Help.MostrarUso(Nome, Descricao);
        Help.MostrarParametrosServidor();
        Help.MostrarParametrosSuperUsuario();
        Help.MostrarParametroDatabaseConexao();
        Help.MostrarParametroInstalador();
        Help.MostrarExemploUso($"{Nome} --host localhost --port 5432 --superusuario postgres --senha 123456 --databaseconexao postgres");
    }

    private static PostgreSQL.Gap.Dtos.HostInfo SubstituirLocalHostComNomeMaquina(HostInfo hostInfo)
    {
        var ip = new List<string> { "localhost", "127.0.0.1" };
        var host = ip.Contains(hostInfo.Host.ToLower()) ? Environment.MachineName : hostInfo.Host;

        return new PostgreSQL.Gap.Dtos.HostInfo(host, hostInfo.Port);
    }
}
