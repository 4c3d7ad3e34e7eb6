/*
 * Exposes only the read side of the login repository. Both Obter overloads forward their arguments
 * unchanged, so a user with no file still yields null rather than an exception.
 */
using Belvevik.DataTools.PostgreSQL.Client.Contracts.Interfaces;
using Belvevik.DataTools.PostgreSQL.Client.Contracts.Models;
using System;

namespace Belvevik.DataTools.PostgreSQL.Client.Services;

public class LoginFileSystemService(ILoginFileSystemRepository loginFileSystemRepository) : ILoginFileSystemService
{
    private readonly ILoginFileSystemRepository _loginFileSystemRepository = loginFileSystemRepository ?? throw new ArgumentNullException(nameof(loginFileSystemRepository));

    public LoginResult Obter(string usuario) => _loginFileSystemRepository.Obter(usuario);

    public LoginResult Obter(string usuario, string baseSecret) => _loginFileSystemRepository.Obter(usuario, baseSecret);
}
