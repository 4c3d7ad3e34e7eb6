/*
 * Stores and reads user passwords on disk, one encrypted file per user. The file path is the
 * install folder, then a fixed relative folder, then the hexadecimal SHA-256 hash of the user
 * name, so a lookup needs only the name. Each overload without a secret falls back to
 * SecretPadrao. A file written with one secret has to be read back with that same secret. Obter
 * returns null for a missing file rather than throwing.
 */
using Belvevik.DataTools.PostgreSQL.Client.Contracts.Interfaces;
using Belvevik.DataTools.PostgreSQL.Client.Contracts.Models;
using Belvevik.DataTools.PostgreSQL.Gap.Interfaces;
using Belvevik.Security.Contracts.Hash;
using Belvevik.Security.Contracts.Symmetric;
using Belvevik.Security.Contracts.Wrappers;
using System;
using System.IO;

namespace Belvevik.DataTools.PostgreSQL.Client.Repositories;

/// <summary>
/// One file per user under the install folder, named by the SHA-256 of the user name and holding
/// the password encrypted with the given secret, or with SecretPadrao.
/// </summary>
public class LoginFileSystemRepository(IDiretorioService diretorioService,
    IHash256Service hash256Service,
    ISymmetricEncryption symmetricEncryption,
    IFileSystemWrapper fileSystemWrapper) : ILoginFileSystemRepository
{
    private const string CaminhoRelativo = @"Gap\PostgreSQL\Logins\";
    private const string SecretPadrao = "Belvevik.DataTools.PostgreSQL.Client.Logins";

    private readonly IDiretorioService _diretorioService = diretorioService ?? throw new ArgumentNullException(nameof(diretorioService));
    private readonly IHash256Service _hash256Service = hash256Service ?? throw new ArgumentNullException(nameof(hash256Service));
    private readonly ISymmetricEncryption _symmetricEncryption = symmetricEncryption ?? throw new ArgumentNullException(nameof(symmetricEncryption));
    private readonly IFileSystemWrapper _fileSystemWrapper = fileSystemWrapper ?? throw new ArgumentNullException(nameof(fileSystemWrapper));

    public LoginResult Obter(string usuario) => Obter(usuario, SecretPadrao);

    /// <summary>
    /// Null when the user has no file.
    /// </summary>
    public LoginResult Obter(string usuario, string baseSecret)
    {
        // Existence is checked first, so an unknown user yields null before any read or decryption
        // is attempted.
        if (!Existe(usuario))
            return null;

        var senha = _symmetricEncryption.Decrypt(_fileSystemWrapper.ReadAllBytes(ObterNomeCompletoArquivo(usuario)), baseSecret);

        return new LoginResult { Usuario = usuario, Senha = senha };
    }

    public void Salvar(string usuario, string senha) => Salvar(usuario, senha, SecretPadrao);

    public void Salvar(string usuario, string senha, string baseSecret)
    {
        // The folder is created before the write, so the first save on a fresh install has
        // somewhere to go.
        _fileSystemWrapper.GetDirectoryInfoCreateIfNotExists(ObterDiretorio());
        _fileSystemWrapper.SaveAllBytes(ObterNomeCompletoArquivo(usuario), _symmetricEncryption.Encrypt(senha, baseSecret));
    }

    public bool Existe(string usuario) => _fileSystemWrapper.FileExists(ObterNomeCompletoArquivo(usuario));

    /// <summary>
    /// CaminhoRelativo ends with a separator, which Path.Combine keeps, so the result is a folder
    /// path.
    /// </summary>
    private string ObterDiretorio() => Path.Combine(_diretorioService.ObterBelvevikDiretorio(), CaminhoRelativo);

    /// <summary>
    /// Only the hash of the name forms the file name; the user name itself never appears in the
    /// path.
    /// </summary>
    private string ObterNomeCompletoArquivo(string usuario)
        => Path.Combine(ObterDiretorio(), _hash256Service.GetHashAsHexadecimal(usuario));
}
