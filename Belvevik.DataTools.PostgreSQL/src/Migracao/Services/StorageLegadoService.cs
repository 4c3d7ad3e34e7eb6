/*
 * Reads and writes the earlier solution's logins. Each password is encrypted with a key and IV
 * that the key manager keeps in a file named chave inside the legacy logins folder, and it is
 * saved in a file named after the user. SalvarLogin creates that key if it is missing. ObterLogin
 * never creates a key and returns null when either the user file or the key is absent.
 */
using Belvevik.DataTools.Common.Dtos.Connection;
using Belvevik.DataTools.PostgreSQL.Migracao.Interfaces;
using Belvevik.Security.Contracts.Symmetric;
using Belvevik.Security.Contracts.Wrappers;
using System;
using System.IO;

namespace Belvevik.DataTools.PostgreSQL.Migracao.Services;

/// <summary>
/// One file per user, named by the user, holding the password encrypted with the key and IV that
/// the key manager keeps in the same folder.
/// </summary>
public class StorageLegadoService(IDiretorioLegadoService diretorioLegadoService,
    ISymmetricEncryption symmetricEncryption,
    ISymmetricKeyManager symmetricKeyManager,
    IFileSystemWrapper fileSystemWrapper) : IStorageLegadoService
{
    private const string NomeArquivoChave = "chave";

    private readonly IDiretorioLegadoService _diretorioLegadoService = diretorioLegadoService ?? throw new ArgumentNullException(nameof(diretorioLegadoService));
    private readonly ISymmetricEncryption _symmetricEncryption = symmetricEncryption ?? throw new ArgumentNullException(nameof(symmetricEncryption));
    private readonly ISymmetricKeyManager _symmetricKeyManager = symmetricKeyManager ?? throw new ArgumentNullException(nameof(symmetricKeyManager));
    private readonly IFileSystemWrapper _fileSystemWrapper = fileSystemWrapper ?? throw new ArgumentNullException(nameof(fileSystemWrapper));

    public void SalvarLogin(Login login)
    {
        var diretorio = _diretorioLegadoService.ObterOldDiretorioLogins();
        // The key is obtained, or created on the first save, before encrypting, so every user file
        // in the folder shares the same key and IV.
        var chave = _symmetricKeyManager.GetSecretCreateIfNotExists(diretorio, NomeArquivoChave);

        // The user name is used as the file name exactly as given, with no hashing.
        _fileSystemWrapper.SaveAllBytes(Path.Combine(diretorio, login.Usuario),
            _symmetricEncryption.Encrypt(login.Senha, chave.Key, chave.InitializationVector));
    }

    public Login ObterLogin(string usuario)
    {
        var diretorio = _diretorioLegadoService.ObterOldDiretorioLogins();
        var arquivo = Path.Combine(diretorio, usuario);

        // Both the user file and the key must exist before GetSecret is called; if either is
        // missing the result is null, not an exception.
        if (!_fileSystemWrapper.FileExists(arquivo) || !_symmetricKeyManager.SecretExists(diretorio, NomeArquivoChave))
            return null;

        var chave = _symmetricKeyManager.GetSecret(diretorio, NomeArquivoChave);

        return new Login(usuario, _symmetricEncryption.Decrypt(_fileSystemWrapper.ReadAllBytes(arquivo), chave.Key, chave.InitializationVector));
    }
}
