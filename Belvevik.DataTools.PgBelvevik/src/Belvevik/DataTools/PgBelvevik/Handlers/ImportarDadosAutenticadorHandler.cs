/*
 * Handles the command that runs IImportacaoService to import users and PostgreSQL configuration;
 * besides help it reads no options. After the call it prints where in the Windows registry the two
 * import statuses are recorded, instead of reporting a result itself.
 */
using System;
using System.Threading.Tasks;
using Belvevik.DataTools.PgBelvevik.Handlers.Interfaces;
using Belvevik.DataTools.PostgreSQL.Migracao.Interfaces;

namespace Belvevik.DataTools.PgBelvevik.Handlers;

internal class ImportarDadosAutenticadorHandler : HandlerBase, IImportarDadosAutenticadorHandler
{
    public const string Descricao = "Importa os dados de usuários e configurações do PostgreSQL da solução com serviço autenticador";

    public const string Nome = "importar_dados_autenticador";

    private readonly IImportacaoService _importacaoService;

    protected override string NomeComando => Nome;

    public ImportarDadosAutenticadorHandler(ComandoParser comandoParser,
        IImportacaoService importacaoService) : base(comandoParser)
    {
        _importacaoService = importacaoService ?? throw new ArgumentNullException(nameof(importacaoService));
    }

    public override Task Executar(Dtos.Comando comando)
    {
        if (_comandoParser.SolicitouAjuda(comando))
        {
            ExibirAjuda();
            return Task.CompletedTask;
        }

        // Nothing from this call is checked here, so the finish message prints whenever it returns
        // without throwing; the registry keys are the only status the user is pointed to.
        _importacaoService.Executar();

        Console.WriteLine("Importação finalizada.");
        Console.WriteLine("Para saber o status da importação consulte o registro do windows.");
        Console.WriteLine(@"Computador\HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Belvevik\Installations\PgBelvevik\StatusImportacaoPostgreConfig");
        Console.WriteLine(@"Computador\HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Belvevik\Installations\PgBelvevik\StatusImportacaoUsuarios");

        return Task.CompletedTask;
    }

    private static void ExibirAjuda()
    {
        Help.MostrarUso(Nome, Descricao);
        Help.MostrarParametroInstalador();
        Help.MostrarExemploUso(Nome);
    }
}
