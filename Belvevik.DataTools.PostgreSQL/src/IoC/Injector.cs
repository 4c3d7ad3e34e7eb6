using PasswordGenerator;
using Belvevik.DataTools.Common.Builders;
using Belvevik.DataTools.Common.Repositories;
using Belvevik.DataTools.PostgreSQL.Client;
using Belvevik.DataTools.PostgreSQL.Client.Contracts.Interfaces;
using Belvevik.DataTools.PostgreSQL.Client.Repositories;
using Belvevik.DataTools.PostgreSQL.Client.Services;
using Belvevik.DataTools.PostgreSQL.Gap.Interfaces;
using Belvevik.DataTools.PostgreSQL.Gap.Services;
using Belvevik.DataTools.PostgreSQL.Repositories;
using Belvevik.DataTools.PostgreSQL.Repositories.Interfaces;
using Belvevik.Security.Contracts.Hash;
using Belvevik.Security.Contracts.Symmetric;
using Belvevik.Security.Contracts.Wrappers;
using Belvevik.Security.Hash;
using Belvevik.Security.Symmetric;
using Belvevik.Security.Wrappers;
using SimpleInjector;
using System.Diagnostics.CodeAnalysis;

namespace Belvevik.DataTools.PostgreSQL.IoC;

[ExcludeFromCodeCoverage]
public static class Injector
{
    private const string ConfigNameConnectionStringComMarcadores = "ConnectionStringComMarcadores";

    /// <summary>
    /// Registra o IConnectionInfoService com o ciclo de vida informado.
    /// </summary>
    /// <param name="container">O contêiner de injeção de dependência.</param>
    /// <param name="lifestyle">O ciclo de vida do registro.</param>
    /// <returns>O contêiner de injeção de dependência configurado.</returns>
    public static Container RegistrarConnectionInfoService(this Container container, Lifestyle lifestyle)
    {
        // The factory sets up its own instance, so this registration does not depend on the other
        // services registered in this class.
        container.Register<IConnectionInfoService>(
            () => ConnectionInfoServiceFactory.Criar(),
            lifestyle
        );
        return container;
    }

    /// <summary>
    /// Registra o IConnectionInfoService como Singleton por padrão.
    /// </summary>
    /// <param name="container">O contêiner de injeção de dependência.</param>
    /// <returns>O contêiner de injeção de dependência configurado.</returns>
    public static Container RegistrarConnectionInfoService(this Container container)
    {
        return container.RegistrarConnectionInfoService(Lifestyle.Singleton);
    }

    /// <summary>
    /// Registra os serviços do componente com as opções informadas.
    /// </summary>
    /// <param name="container">O contêiner de injeção de dependência.</param>
    /// <param name="options">As opções de configuração e ciclo de vida.</param>
    /// <returns>O contêiner de injeção de dependência configurado.</returns>
    public static Container RegisterDependenciesPostgreSQLComponent(this Container container, InjectorOptions options)
    {
        // Config is called with the key; a null or empty result falls back to the default
        // template, so leaving the setting unset is allowed.
        string connectionStringComMarcadores = options.Config.Invoke(ConfigNameConnectionStringComMarcadores);
        if (string.IsNullOrEmpty(connectionStringComMarcadores))
        {
            connectionStringComMarcadores = Common.Shared.DefaultConnectionStringComMarcadores;
        }

        container.Register<ISymmetricEncryption, AesService>(options.Lifestyle);
        container.Register<IFileSystemWrapper, FileSystemWrapper>(options.Lifestyle);
        container.Register<IHash256Service, Hash256Service>(options.Lifestyle);
        // A factory is used so that Password is built with its parameterless constructor, whatever
        // other constructors it has.
        container.Register<IPassword>(() =>
        {
            return new Password();
        }, options.Lifestyle);

        // The template is read once at registration, so a later change in configuration needs a
        // new container.
        container.Register<IConnectionStringBuilder>(() =>
        {
            return new ConnectionStringBuilder(
                connectionStringComMarcadores
            );
        }, options.Lifestyle);

        container.Register<IDynamicDataSourceManager, DynamicDataSourceManager>(options.Lifestyle);

        // Repositories and UnitOfWork see the same connection and transaction only if this
        // lifestyle gives one DbSession per scope; with Transient each would get its own session.
        container.Register<IDbSession, DbSession>(options.Lifestyle);

        container.Register<IUnitOfWork, UnitOfWork>(options.Lifestyle);

        container.Register<ILoginDatabaseRepository, LoginDatabaseRepository>(options.Lifestyle);

        container.Register<IDatabaseRepository, DatabaseRepository>(options.Lifestyle);

        container.Register<IDiretorioService, DiretorioService>(options.Lifestyle);
        container.Register<Gap.Interfaces.IPostgreConfigService, PostgreConfigService>(options.Lifestyle);

        container.Register<ILoginFileSystemRepository, LoginFileSystemRepository>(options.Lifestyle);
        container.Register<ILoginFileSystemService, LoginFileSystemService>(options.Lifestyle);

        // This registers IConnectionInfoService again. Calling RegistrarConnectionInfoService on
        // the same container as well registers it twice, which SimpleInjector rejects unless
        // overriding is allowed.
        container.Register<IConnectionInfoService, ConnectionInfoService>(options.Lifestyle);
        container.Register<DataTools.Common.Services.ILoginDatabaseService, Services.LoginDatabaseService>(options.Lifestyle);
        container.Register<DataTools.Common.Services.IDatabaseService, Services.DatabaseService>(options.Lifestyle);

        return container;
    }
}
