/*
 * Entry point of the command-line tool. The static constructor sets up Serilog and the
 * SimpleInjector container; Main opens one async scope, parses the arguments into a Comando and
 * runs the first handler whose Confere accepts it. Each failure path logs and passes its own code
 * to TratarChamadaInstalador: 1 for an invalid command, 2 for BelvevikDataToolsException, 3 for a
 * wrong PostgreSQL password and 4 for anything else. Logins persisted by ILoginDatabaseService are
 * also written to legacy storage.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading.Tasks;
using Npgsql;
using Belvevik.DataTools.Common.CustomException;
using Belvevik.DataTools.Common.Services;
using Belvevik.DataTools.PgBelvevik.Dtos;
using Belvevik.DataTools.PgBelvevik.Extensions;
using Belvevik.DataTools.PgBelvevik.Handlers.Interfaces;
using Belvevik.DataTools.PgBelvevik.IoC;
using Belvevik.DataTools.PostgreSQL.Common;
using Belvevik.DataTools.PostgreSQL.IoC;
using Belvevik.DataTools.PostgreSQL.Migracao.Interfaces;
using Belvevik.DataTools.PostgreSQL.Migracao.Services;
using Serilog;
using SimpleInjector;
using SimpleInjector.Lifestyles;

namespace Belvevik.DataTools.PgBelvevik
{
    [ExcludeFromCodeCoverage]
    public static class Program
    {
        private static readonly Container container;
        /// <summary>
        /// PostgreSQL's SQLSTATE for invalid_password. Main uses it to set a wrong --senha apart
        /// from other server errors.
        /// </summary>
        private const string Invalid_Password_Code = "28P01";

        static Program()
        {
            container = new Container();
            ConfigurarLog();

            // This must be set before RegisterDependenciesPgBelvevik, because ComandoParser and,
            // through InjectorOptions, every other registration use Lifestyle.Scoped.
            container.Options.DefaultScopedLifestyle = new AsyncScopedLifestyle();

            var options = new InjectorOptions(name => System.Configuration.ConfigurationManager.AppSettings[name], Lifestyle.Scoped);
            container.RegisterDependenciesPgBelvevik(options);
           
        }

        private static void ConfigurarLog()
        {
            // Log files go to a Log folder beside the assembly. With RollingInterval.Day, Serilog
            // inserts the date stamp after the trailing '-' and before '.txt'.
            var pastaLog = Path.Combine(ObterDiretorioAtual(), @"Log\Belvevik.DataTools.PgBelvevik-.txt");
 
            // The file sink keeps at most 5 files and starts a new one each day or when a file
            // reaches 5242880 bytes (5 × 1024 × 1024). ReadFrom.AppSettings lets appSettings add
            // configuration on top of the console and file sinks.
            Log.Logger = new LoggerConfiguration()
                .WriteTo.Console()
                .ReadFrom.AppSettings()
                .WriteTo.File(pastaLog, restrictedToMinimumLevel: Serilog.Events.LogEventLevel.Verbose,
                    outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                    fileSizeLimitBytes: 5242880,
                    buffered: false,
                    shared: false,
                    flushToDiskInterval: TimeSpan.FromSeconds(1),
                    rollingInterval: RollingInterval.Day,
                    rollOnFileSizeLimit: true,
                    retainedFileCountLimit: 5)
                .CreateLogger();
        }

        static async Task Main(string[] args)
        {
            // The scope stays open for the whole run, so each scoped service, including
            // ComandoParser and the handlers, is created once and shared within it.
            using (AsyncScopedLifestyle.BeginScope(container))
            {
                var comandoParser = container.GetInstance<ComandoParser>();
                // Parsing happens before the try, so an error from ObterComando, such as the
                // ArgumentException ToDictionary raises for an option given twice, reaches none of
                // the catch blocks below. With no arguments, the command name is empty.
                var comando = comandoParser.ObterComando(args);

                Log.Debug("Executando comando " + comando.Nome);

                try
                {
                    await ExecutarComando(comando);
                }
                catch (BelvevikDataToolsException e)
                {
                    Log.Error("Erro executando comando " + comando.Nome + " - " + e.Message);
                    comando.TratarChamadaInstalador(2);
                }
                catch (PostgresException e)
                {
                    // Only the invalid-password state gets code 3 and a log line without a stack
                    // trace. Every other server error is logged with its exception and gets code
                    // 4.
                    if (e.SqlState == Invalid_Password_Code)
                    {
                        comando.TratarChamadaInstalador(3);
                        // evita imprimir o stack trace de exceção conhecida.
                        Log.Error("Erro executando comando " + comando.Nome + " - " + e.Message);
                    }
                    else
                    {
                        Log.Error(e, "Erro executando comando " + comando.Nome);
                        comando.TratarChamadaInstalador(4);
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "Erro executando comando " + comando.Nome);
                    comando.TratarChamadaInstalador(4);
                }
                finally
                {
                    Log.CloseAndFlush();
                }
            }
        }

        private static async Task ExecutarComando(Comando comando)
        {
            // All handlers are resolved up front even though only one runs, so a registration
            // problem in any of them throws before dispatch and lands in Main's general catch.
            var inicializarBelvevikDbHandler = container.GetInstance<IInicializarBelvevikDbHandler>();
            var criarAtualizarUsuarioAdminHandler = container.GetInstance<ICriarAtualizarUsuarioAdminHandler>();
            var criarAtualizarUsuarioAplicacaoHandler = container.GetInstance<ICriarAtualizarUsuarioAplicacaoHandler>();
            var criarAtualizarUsuarioSuporteHandler = container.GetInstance<ICriarAtualizarUsuarioSuporteHandler>();
            var testarConexaoHandler = container.GetInstance<ITestarConexaoHandler>();
            var validarVersaoServidorHandler = container.GetInstance<IValidarVersaoServidorHandler>();
            var importarDadosAutenticadorHandler = container.GetInstance<IImportarDadosAutenticadorHandler>();
            var criarUsuarioAplicacaoSeNaoExistirHandler = container.GetInstance<ICriarUsuarioAplicacaoSeNaoExistirHandler>();

            var loginService = container.GetInstance<ILoginDatabaseService>();
            // This subscription reaches the handlers only if the container gives them the same
            // ILoginDatabaseService instance, as a scoped registration within Main's single scope
            // does.
            loginService.OnPersist += LoginDatabaseService_OnPersist;

            // The first matching Confere wins and the later checks are skipped, so the order of
            // these branches decides ties.
            if (string.IsNullOrWhiteSpace(comando.Nome))
            {
                Help.ExibirComandosDisponiveis();
            }
            else if (inicializarBelvevikDbHandler.Confere(comando))
            {
                await inicializarBelvevikDbHandler.Executar(comando);
            }
            else if (criarAtualizarUsuarioAdminHandler.Confere(comando))
            {
                await criarAtualizarUsuarioAdminHandler.Executar(comando);
            }
            else if (criarAtualizarUsuarioAplicacaoHandler.Confere(comando))
            {
                await criarAtualizarUsuarioAplicacaoHandler.Executar(comando);
            }
            else if (criarAtualizarUsuarioSuporteHandler.Confere(comando))
            {
                await criarAtualizarUsuarioSuporteHandler.Executar(comando);
            }
            else if (testarConexaoHandler.Confere(comando))
            {
                await testarConexaoHandler.Executar(comando);
            }
            else if (validarVersaoServidorHandler.Confere(comando))
            {
                await validarVersaoServidorHandler.Executar(comando);
            }
            else if (importarDadosAutenticadorHandler.Confere(comando))
            {
                await importarDadosAutenticadorHandler.Executar(comando);
            }
            else if (criarUsuarioAplicacaoSeNaoExistirHandler.Confere(comando))
            {
                await criarUsuarioAplicacaoSeNaoExistirHandler.Executar(comando);
            }
            else
            {
                Console.WriteLine("Comando inválido.");
                // An unknown name throws nothing, so it gets code 1 here rather than through
                // Main's catch blocks.
                comando.TratarChamadaInstalador(1);
            }
        }

        private static string ObterDiretorioAtual() 
        {
            var diretorio = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            if(diretorio == null)
            {
                diretorio = AppDomain.CurrentDomain.BaseDirectory;
            }

            return diretorio;
        }

        private static void LoginDatabaseService_OnPersist(object sender, Belvevik.DataTools.Common.Events.LoginArgs e)
        {
            // Resolved when the event fires, which needs Main's scope to still be open because the
            // registration is scoped.
            var storageLegado = container.GetInstance<IStorageLegadoService>();
            storageLegado.SalvarLogin(e.Login);
        }
    }
}
