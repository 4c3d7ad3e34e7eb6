/*
 * Handles the command that creates the application database login only when it is missing. The
 * host and port come from the stored PostgreSQL configuration through IPostgreConfigService, not
 * from command options; only the user name is read from the command. ILoginDatabaseService first
 * checks whether the login exists and, only if not, creates it. A help request short-circuits
 * everything and prints usage instead.
 */
using System;
using System.Threading.Tasks;
using Belvevik.DataTools.Common.Dtos.Services;
using Belvevik.DataTools.Common.Services;
using Belvevik.DataTools.PgBelvevik.Handlers.Interfaces;
using Belvevik.DataTools.PostgreSQL.Common;
using Belvevik.DataTools.PostgreSQL.Gap.Interfaces;

namespace Belvevik.DataTools.PgBelvevik.Handlers;

internal class CriarUsuarioAplicacaoSeNaoExistirHandler : HandlerBase, ICriarUsuarioAplicacaoSeNaoExistirHandler
{
    public const string Descricao = "Cria o usuário da aplicação Belvevik se não existir";

    public const string Nome = "criar_usuario_aplicacao_se_nao_existir";

    private readonly ILoginDatabaseService _loginDatabaseService;

    private readonly IPostgreConfigService _postgreConfigService;

    protected override string NomeComando => Nome;

    public CriarUsuarioAplicacaoSeNaoExistirHandler(ComandoParser comandoParser,
        ILoginDatabaseService loginDatabaseService,
        IPostgreConfigService postgreConfigService) : base(comandoParser)
    {
        _loginDatabaseService = loginDatabaseService ??
                                throw new ArgumentNullException(nameof(loginDatabaseService));
        _postgreConfigService = postgreConfigService ??
                                throw new ArgumentNullException(nameof(postgreConfigService));
    }

    public override async Task Executar(Dtos.Comando comando)
    {
        if (_comandoParser.SolicitouAjuda(comando))
        {
            ExibirAjuda();

            return;
        }

        var result = _postgreConfigService.TryGetHostInfo();

        // A failed lookup stops the command with the service's error text appended, before the
        // user option is read, so a missing configuration is reported even when --usuario is
        // absent.
        if (!result.Sucesso)
            throw new Common.CustomException.BelvevikDataToolsException("Não foi possível obter configuração do PostgreSQL: " +
                                                                result.Erro);

        var usuario = _comandoParser.LerValorOpcao<string>(Constantes.OpcaoUsuario, comando.Opcoes, true);
        var hostInfo = new Common.Dtos.Connection.HostInfo(result.Data.Host, result.Data.Port);
        var options = new UsuarioAplicacaoServiceOptions(hostInfo, usuario);

        // When the login already exists the method returns before
        // CriarOuAtualizarUsuarioAplicacao, so this command never updates an existing user.
        if (await _loginDatabaseService.Existe(options.HostInfo, options.Usuario))
        {
            Console.WriteLine("Usuário da aplicação já existe.");
            return;
        }

        await _loginDatabaseService.CriarOuAtualizarUsuarioAplicacao(options);

        Console.WriteLine("Usuário da aplicação criado com sucesso.");
    }

    /// <summary>
    /// Prints the one command-specific option, --usuario, padded to Help.LarguraTextoParametro
    /// columns, between the shared server and installer parameter blocks.
    /// </summary>
    private static void ExibirAjuda()
    {
        Help.MostrarUso(Nome, Descricao);
        Help.MostrarParametrosServidor();
        Console.WriteLine(
            $"--{Constantes.OpcaoUsuario,-Help.LarguraTextoParametro} O nome do usuário da aplicacao, que será criado se não existir.");
        Help.MostrarParametroInstalador();
        Help.MostrarExemploUso($"{Nome} --{Constantes.OpcaoUsuario} {Shared.UserNameBelvevikApp}");
    }
}
