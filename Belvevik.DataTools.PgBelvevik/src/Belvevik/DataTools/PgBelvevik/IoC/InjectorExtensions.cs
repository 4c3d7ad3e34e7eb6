/*
 * Registers everything PgBelvevik resolves from SimpleInjector: the PostgreSQL component's
 * services, a Serilog-backed ILoggerFactory, the command parser, one handler per command
 * interface, the security services and the legacy-migration services. Every registration except
 * ComandoParser uses options.Lifestyle. The method returns the same container so calls can be
 * chained.
 */
using System.Diagnostics.CodeAnalysis;
using Belvevik.DataTools.PgBelvevik.Handlers;
using Belvevik.DataTools.PgBelvevik.Handlers.Interfaces;
using Belvevik.DataTools.PostgreSQL.IoC;
using Belvevik.DataTools.PostgreSQL.Migracao.Interfaces;
using Belvevik.DataTools.PostgreSQL.Migracao.Services;
using Microsoft.Extensions.Logging;
using Belvevik.Security;
using Belvevik.Security.Contracts.ProtectingData;
using Belvevik.Security.Contracts.Symmetric;
using Belvevik.Security.ProtectingData;
using Belvevik.Security.Symmetric;
using Serilog;
using SimpleInjector;

namespace Belvevik.DataTools.PgBelvevik.IoC
{
    [ExcludeFromCodeCoverage]
    public static class InjectorExtensions
    {
        public static Container RegisterDependenciesPgBelvevik(this Container container, InjectorOptions options)
        {
            Injector.RegisterDependenciesPostgreSQLComponent(container, options);

            // The delegate reads the static Log.Logger when an instance is created, so the factory
            // wraps whatever logger Program.ConfigurarLog installed.
            container.Register<ILoggerFactory>(() 
                => new Serilog.Extensions.Logging.SerilogLoggerFactory(Log.Logger),
                options.Lifestyle);
            
            // Scoped is fixed here and not taken from options, so ComandoParser can only be
            // resolved inside an active scope. It also needs the container's
            // DefaultScopedLifestyle, which Program sets before calling this method.
            container.Register<ComandoParser>(Lifestyle.Scoped);

            // Program resolves each handler through these interfaces, so a new command needs its
            // interface registered here and a matching branch in Program.ExecutarComando.
            container.Register<IInicializarBelvevikDbHandler, InicializarBelvevikDbHandler>(options.Lifestyle);
            container.Register<ICriarAtualizarUsuarioAdminHandler, CriarAtualizarUsuarioAdminHandler>(options.Lifestyle);
            container.Register<ICriarAtualizarUsuarioAplicacaoHandler, CriarAtualizarUsuarioAplicacaoHandler>(options.Lifestyle);
            container.Register<ICriarAtualizarUsuarioSuporteHandler, CriarAtualizarUsuarioSuporteHandler>(options.Lifestyle);
            container.Register<ITestarConexaoHandler, TestarConexaoHandler>(options.Lifestyle);
            container.Register<IValidarVersaoServidorHandler, ValidarVersaoServidorHandler>(options.Lifestyle);
            container.Register<IImportarDadosAutenticadorHandler, ImportarDadosAutenticadorHandler>(options.Lifestyle);
            container.Register<ICriarUsuarioAplicacaoSeNaoExistirHandler, CriarUsuarioAplicacaoSeNaoExistirHandler>(options.Lifestyle);
        
            //SecurityPrvContract
            container.Register<IProtectData, ProtectData>(options.Lifestyle);
            container.Register<ISymmetricKeyManager, SymmetricKeyManager>(options.Lifestyle);

            // Migracao
            container.Register<IDiretorioLegadoService, DiretorioLegadoService>(options.Lifestyle);
            // Program resolves IStorageLegadoService when ILoginDatabaseService raises OnPersist,
            // so each persisted login is also saved to legacy storage.
            container.Register<IStorageLegadoService, StorageLegadoService>(options.Lifestyle);
            container.Register<IImportacaoService, ImportacaoService>(options.Lifestyle);
            container.Register<IRegistryService, RegistryService>(options.Lifestyle);

            return container;
        }
    }
}
