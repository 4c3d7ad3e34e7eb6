/*
 * Service contract for creating or updating administrator, application and support users, and for
 * checking whether a user exists on a host. Each operation has an overload that takes an extra
 * baseSecret string. Creating or updating a support user returns the resulting Login.
 */
using System;
using System.Threading.Tasks;

using Belvevik.DataTools.Common.Dtos.Connection;
using Belvevik.DataTools.Common.Dtos.Services;
using Belvevik.DataTools.Common.Events;

namespace Belvevik.DataTools.Common.Services;

public interface ILoginDatabaseService : IDisposable
{
    /// <summary>
    /// Subscribers receive the affected Login inside a LoginArgs.
    /// </summary>
    event EventHandler<LoginArgs> OnPersist;
    // CRIAR USUARIO ADMINISTRADOR
    Task CriarOuAtualizarUsuarioAdministrador(UsuarioAdministradorServiceOptions options);
    Task CriarOuAtualizarUsuarioAdministrador(UsuarioAdministradorServiceOptions options, string baseSecret);

    // CRIAR USUARIO APLICACAO
    Task CriarOuAtualizarUsuarioAplicacao(UsuarioAplicacaoServiceOptions options);
    Task CriarOuAtualizarUsuarioAplicacao(UsuarioAplicacaoServiceOptions options, string baseSecret);

    // CRIAR USUARIO SUPORTE
    Task<Login> CriarOuAtualizarUsuarioSuporte(UsuarioSuporteServiceOptions options);
    Task<Login> CriarOuAtualizarUsuarioSuporte(UsuarioSuporteServiceOptions options, string baseSecret);
    Task<bool> Existe(HostInfo hostInfo, string usuario);
    Task<bool> Existe(HostInfo hostInfo, string usuario, string baseSecret);
}
