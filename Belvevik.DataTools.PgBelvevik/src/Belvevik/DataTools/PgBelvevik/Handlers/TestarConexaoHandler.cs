/*
 * Handles the command that tests a superuser connection built from command options through
 * IDatabaseService. The result is printed, and when the installer option is present the process
 * exits with 4 on failure or 0 on success; without it the method simply returns, so the caller
 * sees no failure code.
 */
using System;
using System.Threading.Tasks;
using Belvevik.DataTools.Common.Services;
using Belvevik.DataTools.PgBelvevik.Extensions;
using Belvevik.DataTools.PgBelvevik.Handlers.Interfaces;

namespace Belvevik.DataTools.PgBelvevik.Handlers;

internal class TestarConexaoHandler : HandlerBase, ITestarConexaoHandler
{
    public const string Descricao = "Verifica se as informações de conexão são válidas";

    public const string Nome = "testar_conexao";

    private readonly IDatabaseService _databaseService;

    protected override string NomeComando => Nome;

    public TestarConexaoHandler(ComandoParser comandoParser, IDatabaseService databaseService) : base(comandoParser)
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

        var conectou = await _databaseService.TestarConexao(conexao);

        // A false result, not an exception, signals failure here; exceptions thrown by
        // TestarConexao propagate without reaching the exit-code handling.
        if (!conectou)
        {
            Console.WriteLine("Conexão falhou.");
            comando.TratarChamadaInstalador(4);
            return;
        }

        Console.WriteLine("Conexão validada com sucesso.");
        comando.TratarChamadaInstalador(0);
    }

    /// <summary>
    /// Help lists server, superuser, connection database and installer options with an example
    /// command.
    /// </summary>
    private static void ExibirAjuda()
    {
        Help.MostrarUso(Nome, Descricao);
        Help.MostrarParametrosServidor();
        Help.MostrarParametrosSuperUsuario();
        Help.MostrarParametroDatabaseConexao();
        Help.MostrarParametroInstalador();
        Help.MostrarExemploUso($"{Nome} --host localhost --port 5432 --superusuario postgres --senha 123456 --databaseconexao postgres");
    }
}
