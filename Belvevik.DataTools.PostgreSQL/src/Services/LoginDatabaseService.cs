/*
 * Creates or updates the database roles for the admin, application and support users, giving each
 * one a freshly generated password of Shared.ComprimentoSenha characters on every call. The admin
 * path connects with the caller's super-user ConnectionInfo and runs inside one transaction. The
 * application, support and Existe paths first read the admin login from the store and connect as
 * admin to Shared.BelvevikDb, so the admin must already exist. Admin and application logins are
 * saved to the store and announced through OnPersist, while the support login is only returned.
 * The session connection is left open after each call until Dispose or the next open.
 */
using PasswordGenerator;
using Belvevik.DataTools.Common.Builders;
using Belvevik.DataTools.Common.CustomException;
using Belvevik.DataTools.Common.Dtos.Connection;
using Belvevik.DataTools.Common.Dtos.Repositories;
using Belvevik.DataTools.Common.Dtos.Services;
using Belvevik.DataTools.Common.Events;
using Belvevik.DataTools.Common.Repositories;
using Belvevik.DataTools.Common.Services;
using Belvevik.DataTools.PostgreSQL.Client.Contracts.Interfaces;
using Belvevik.DataTools.PostgreSQL.Common;
using System;
using System.Threading.Tasks;

namespace Belvevik.DataTools.PostgreSQL.Services;

/// <summary>
/// Creates or updates the Belvevik users with new passwords and keeps their logins in the login
/// store. The overloads without baseSecret use the store's default secret.
/// </summary>
internal class LoginDatabaseService(IDbSession session,
    IUnitOfWork unitOfWork,
    ILoginDatabaseRepository loginDatabaseRepository,
    ILoginFileSystemRepository loginFileSystemRepository,
    IConnectionStringBuilder connectionStringBuilder,
    IPassword password) : ILoginDatabaseService
{
    private readonly IDbSession _session = session ?? throw new ArgumentNullException(nameof(session));
    private readonly IUnitOfWork _unitOfWork = unitOfWork ?? throw new ArgumentNullException(nameof(unitOfWork));
    private readonly ILoginDatabaseRepository _loginDatabaseRepository = loginDatabaseRepository ?? throw new ArgumentNullException(nameof(loginDatabaseRepository));
    private readonly ILoginFileSystemRepository _loginFileSystemRepository = loginFileSystemRepository ?? throw new ArgumentNullException(nameof(loginFileSystemRepository));
    private readonly IConnectionStringBuilder _connectionStringBuilder = connectionStringBuilder ?? throw new ArgumentNullException(nameof(connectionStringBuilder));
    private readonly IPassword _password = password ?? throw new ArgumentNullException(nameof(password));

    public event EventHandler<LoginArgs> OnPersist;

    public Task CriarOuAtualizarUsuarioAdministrador(UsuarioAdministradorServiceOptions options)
        => CriarOuAtualizarUsuarioAdministrador(options, null);

    /// <summary>
    /// Runs as the super user of options.ConnectionInfo, in one transaction.
    /// </summary>
    public async Task CriarOuAtualizarUsuarioAdministrador(UsuarioAdministradorServiceOptions options, string baseSecret)
    {
        AbrirConexao(options.ConnectionInfo);
        // The password is generated before the transaction begins. If the transaction rolls back,
        // Persistir is never reached, so the store keeps the old password that the database also
        // still holds.
        var login = NovoLogin(Shared.UserNameBelvevikAdmin);

        _unitOfWork.BeginTransaction();
        try
        {
            // The owners role is ensured first, because the admin is added to it at the end of
            // this block.
            if (!await _loginDatabaseRepository.RoleExiste(Shared.RoleDb_Owners).ConfigureAwait(false))
                await _loginDatabaseRepository.CriarRoleDbOwners().ConfigureAwait(false);

            // An existing role with the admin name is altered with the new login; otherwise it is
            // created.
            if (await _loginDatabaseRepository.RoleExiste(login.Usuario).ConfigureAwait(false))
                await _loginDatabaseRepository.AlterarUsuario(login).ConfigureAwait(false);
            else
                await _loginDatabaseRepository.CriarUsuarioAdministrador(login).ConfigureAwait(false);

            await _loginDatabaseRepository.AdicionarUsuarioAdministradorNaRoleDbOwners().ConfigureAwait(false);
            _unitOfWork.Commit();
        }
        catch
        {
            // Rollback, then rethrow: the caller sees the original exception, and the store is
            // left untouched.
            _unitOfWork.Rollback();
            throw;
        }

        // Runs only after Commit, so the store never receives a password from a rolled-back
        // change.
        Persistir(login, baseSecret);
    }

    public Task CriarOuAtualizarUsuarioAplicacao(UsuarioAplicacaoServiceOptions options)
        => CriarOuAtualizarUsuarioAplicacao(options, null);

    public async Task CriarOuAtualizarUsuarioAplicacao(UsuarioAplicacaoServiceOptions options, string baseSecret)
    {
        // The application path runs without a transaction; the role change and the file save are
        // separate steps.
        AbrirConexaoAdministrador(options.HostInfo, baseSecret);
        var login = NovoLogin(options.Usuario);

        // options.Usuario is used as the role name, so any application user name can be created or
        // updated here.
        if (await _loginDatabaseRepository.RoleExiste(login.Usuario).ConfigureAwait(false))
            await _loginDatabaseRepository.AlterarUsuario(login).ConfigureAwait(false);
        else
            await _loginDatabaseRepository.CriarUsuarioAplicacao(login).ConfigureAwait(false);

        Persistir(login, baseSecret);
    }

    public Task<Login> CriarOuAtualizarUsuarioSuporte(UsuarioSuporteServiceOptions options)
        => CriarOuAtualizarUsuarioSuporte(options, null);

    /// <summary>
    /// The support login is only returned, not kept in the login store.
    /// </summary>
    public async Task<Login> CriarOuAtualizarUsuarioSuporte(UsuarioSuporteServiceOptions options, string baseSecret)
    {
        AbrirConexaoAdministrador(options.HostInfo, baseSecret);
        var login = NovoLogin(Shared.UserNameBelvevikSuporte);

        // ValidadeEmMinutos is passed both when altering and when creating, so every call resets
        // the support login's validity.
        if (await _loginDatabaseRepository.RoleExiste(login.Usuario).ConfigureAwait(false))
            await _loginDatabaseRepository.AlterarUsuario(login, options.ValidadeEmMinutos).ConfigureAwait(false);
        else
            await _loginDatabaseRepository.CriarUsuarioSuporte(new UsuarioSuporteRepositoryOptions(login, options.ValidadeEmMinutos)).ConfigureAwait(false);

        // Runs whether the role was created or altered, so the membership is granted in both
        // cases.
        await _loginDatabaseRepository.AdicionarUsuarioSuporteNaRoleDbOwners().ConfigureAwait(false);

        // This is the only place the new support password appears; it is not stored or announced.
        return login;
    }

    public Task<bool> Existe(HostInfo hostInfo, string usuario)
        => Existe(hostInfo, usuario, null);

    /// <summary>
    /// Even a plain existence check connects as admin, so it throws when no admin login is stored.
    /// </summary>
    public Task<bool> Existe(HostInfo hostInfo, string usuario, string baseSecret)
    {
        AbrirConexaoAdministrador(hostInfo, baseSecret);
        return _loginDatabaseRepository.RoleExiste(usuario);
    }

    public void Dispose() => _session.CloseConnection();

    private Login NovoLogin(string usuario) => new(usuario, _password.LengthRequired(Shared.ComprimentoSenha).Next());

    private void AbrirConexao(ConnectionInfo connectionInfo)
    {
        _connectionStringBuilder.SetPlaceHoldersValues(connectionInfo);
        _session.OpenConnection(_connectionStringBuilder.Build());
    }

    /// <summary>
    /// Connects to Shared.BelvevikDb as the admin user, with the password from the login store.
    /// </summary>
    private void AbrirConexaoAdministrador(HostInfo hostInfo, string baseSecret)
    {
        // A null baseSecret selects the default-secret overload. This matches Persistir, so the
        // admin login saved by CriarOuAtualizarUsuarioAdministrador with the same baseSecret is
        // found here.
        var admin = baseSecret == null
            ? _loginFileSystemRepository.Obter(Shared.UserNameBelvevikAdmin)
            : _loginFileSystemRepository.Obter(Shared.UserNameBelvevikAdmin, baseSecret);

        // The message names the admin command the operator must run first.
        if (admin == null)
            throw new BelvevikDataToolsException($"Login do usuário {Shared.UserNameBelvevikAdmin} não encontrado. Execute criar_ou_atualizar_usuario_admin.");

        AbrirConexao(new ConnectionInfo(hostInfo, new Login(admin.Usuario, admin.Senha), Shared.BelvevikDb));
    }

    private void Persistir(Login login, string baseSecret)
    {
        // The same null rule as when reading, so a login written here with null is read back by
        // the overload without a secret.
        if (baseSecret == null)
            _loginFileSystemRepository.Salvar(login.Usuario, login.Senha);
        else
            _loginFileSystemRepository.Salvar(login.Usuario, login.Senha, baseSecret);

        // Raised only after the file save succeeds, and it carries the plain-text login. With no
        // subscribers, nothing happens.
        OnPersist?.Invoke(this, new LoginArgs(login));
    }
}
