/*
 * Wires the connection-info service by hand for callers that use no dependency container. A single
 * DiretorioService instance serves both the config service and the login repository, so both
 * resolve their paths under the same install folder. The builder starts from the shared connection
 * string that holds placeholders.
 */
using Belvevik.DataTools.Common.Builders;
using Belvevik.DataTools.PostgreSQL.Client.Contracts.Interfaces;
using Belvevik.DataTools.PostgreSQL.Client.Repositories;
using Belvevik.DataTools.PostgreSQL.Client.Services;
using Belvevik.DataTools.PostgreSQL.Common;
using Belvevik.DataTools.PostgreSQL.Gap.Services;
using Belvevik.Security.Hash;
using Belvevik.Security.Symmetric;
using Belvevik.Security.Wrappers;

namespace Belvevik.DataTools.PostgreSQL.Client;

/// <summary>
/// Builds a ConnectionInfoService for programs that use no container.
/// </summary>
public static class ConnectionInfoServiceFactory
{
    public static IConnectionInfoService Criar()
    {
        var diretorioService = new DiretorioService();
        var loginFileSystemRepository = new LoginFileSystemRepository(diretorioService, new Hash256Service(), new AesService(), new FileSystemWrapper());

        return new ConnectionInfoService(
            new PostgreConfigService(diretorioService),
            new LoginFileSystemService(loginFileSystemRepository),
            new ConnectionStringBuilder(Shared.DefaultConnectionStringComMarcadores));
    }
}
