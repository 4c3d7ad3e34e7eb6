/*
 * Handles the command that checks whether the PostgreSQL server version lies within given bounds.
 * Superuser connection options plus --versaominima and --versaomaxima are read from the command
 * and passed to IDatabaseService.ValidarVersao, which does the comparison. Like the connection
 * test, it exits with 4 or 0 only when the installer option is present.
 */
using System;
using System.Threading.Tasks;
using Belvevik.DataTools.Common.Services;
using Belvevik.DataTools.PgBelvevik.Extensions;
using Belvevik.DataTools.PgBelvevik.Handlers.Interfaces;

namespace Belvevik.DataTools.PgBelvevik.Handlers;

internal class ValidarVersaoServidorHandler : HandlerBase, IValidarVersaoServidorHandler
{
    public const string Descricao = "Verifica se a versão do servidor PostgreSQL atende ao requerimento de versão mínima e máxima";

    public const string Nome = "validar_versao_servidor";

    private readonly IDatabaseService _databaseService;

    protected override string NomeComando => Nome;

    public ValidarVersaoServidorHandler(ComandoParser comandoParser, IDatabaseService databaseService) : base(comandoParser)
    {
        _databaseService = databaseService ?? throw new ArgumentNullException(nameof(databaseService));
    }

    public override async Task Executar(Dtos.Comando comando)
    {
        if (_comandoParser.SolicitouAjuda(comando))
        {
            ExibirAjuda();

            return;
        }

        var conexao = _comandoParser.ObterConnectionInfoSuperUsuario(comando.Opcoes);
        // Both bounds are read as raw strings, e.g. "170000" and "179999" from the help example;
        // any parsing and comparison happen inside ValidarVersao.
        var versaoMinima = _comandoParser.LerValorOpcao<string>(Constantes.OpcaoVersaoMinima, comando.Opcoes, true);
        var versaoMaxima = _comandoParser.LerValorOpcao<string>(Constantes.OpcaoVersaoMaxima, comando.Opcoes, true);

        var versaoValida = await _databaseService.ValidarVersao(conexao, versaoMinima, versaoMaxima);

        // An unsupported version prints a message and, for installer calls, ends the process with
        // code 4; otherwise the method returns normally.
        if (!versaoValida)
        {
            Console.WriteLine("A versão do servidor NÃO suportada.");
            comando.TratarChamadaInstalador(4);
            return;
        }

        Console.WriteLine("Versão do servidor validada com sucesso.");
        comando.TratarChamadaInstalador(0);
    }

    private static void ExibirAjuda()
    {
        Help.MostrarUso(Nome, Descricao);
        Help.MostrarParametrosServidor();
        Help.MostrarParametrosSuperUsuario();
        Help.MostrarParametroDatabaseConexao();
        Help.MostrarParametroVersaoMinima();
        Help.MostrarParametroVersaoMaxima();
        Help.MostrarParametroInstalador();
        Help.MostrarExemploUso($"{Nome} --host localhost --port 5432 --superusuario postgres --senha 123456 --databaseconexao postgres --versaominima 170000 --versaomaxima 179999");
    }
}
