/*
 * Resolves a complete connection to Shared.BelvevikDb for a named user. Each public Obter overload
 * reads that user's login from the login store, using either the store's default secret or the
 * given one, and passes it to the private Obter. The private Obter reads the host from the
 * PostgreSQL config service, checks both lookups, fills the placeholders of the injected builder,
 * and builds the string. The result carries host, port, user and password along with the finished
 * connection string.
 */
using Belvevik.DataTools.Common.Builders;
using Belvevik.DataTools.Common.CustomException;
using Belvevik.DataTools.Common.Dtos.Connection;
using Belvevik.DataTools.PostgreSQL.Client.Contracts.Interfaces;
using Belvevik.DataTools.PostgreSQL.Client.Contracts.Models;
using Belvevik.DataTools.PostgreSQL.Common;
using Belvevik.DataTools.PostgreSQL.Gap.Interfaces;
using Belvevik.DataTools.PostgreSQL.Mappers;
using System;

namespace Belvevik.DataTools.PostgreSQL.Client;

/// <summary>
/// Joins the host from PostgreConfig.xml and a login from the login store into the connection to
/// Shared.BelvevikDb.
/// </summary>
public class ConnectionInfoService(IPostgreConfigService postgreConfigService,
    ILoginFileSystemService loginFileSystemService,
    IConnectionStringBuilder connectionStringBuilder) : IConnectionInfoService
{
    private readonly IPostgreConfigService _postgreConfigService = postgreConfigService ?? throw new ArgumentNullException(nameof(postgreConfigService));
    private readonly ILoginFileSystemService _loginFileSystemService = loginFileSystemService ?? throw new ArgumentNullException(nameof(loginFileSystemService));
    private readonly IConnectionStringBuilder _connectionStringBuilder = connectionStringBuilder ?? throw new ArgumentNullException(nameof(connectionStringBuilder));

    public ConnectionInfoResult Obter(string usuario) => Obter(usuario, _loginFileSystemService.Obter(usuario));

    public ConnectionInfoResult Obter(string usuario, string baseSecret) => Obter(usuario, _loginFileSystemService.Obter(usuario, baseSecret));

    /// <summary>
    /// The admin and application shortcuts always use the default secret, so logins saved with a
    /// custom secret can't be read through them.
    /// </summary>
    public ConnectionInfoResult ObterUsuarioAdmin() => Obter(Shared.UserNameBelvevikAdmin);

    public ConnectionInfoResult ObterUsuarioAplicacao() => Obter(Shared.UserNameBelvevikApp);

    private ConnectionInfoResult Obter(string usuario, LoginResult login)
    {
        var config = _postgreConfigService.TryGetHostInfo();

        // The config is checked before the login, so a missing config is reported even when the
        // login is also missing.
        if (!config.Sucesso)
            throw new BelvevikDataToolsException("Não foi possível obter configuração do PostgreSQL: " + config.Erro);

        if (login == null)
            throw new BelvevikDataToolsException($"Login do usuário {usuario} não encontrado.");

        var hostInfo = config.Data.ToCommonHostInfo();
        // The builder's placeholders must be set before the Build call in the initializer below,
        // which reads them.
        _connectionStringBuilder.SetPlaceHoldersValues(new ConnectionInfo(hostInfo, new Login(login.Usuario, login.Senha), Shared.BelvevikDb));

        return new ConnectionInfoResult
        {
            Host = hostInfo.Host,
            Port = hostInfo.Port,
            Usuario = login.Usuario,
            Senha = login.Senha,
            ConnectionString = _connectionStringBuilder.Build()
        };
    }
}
