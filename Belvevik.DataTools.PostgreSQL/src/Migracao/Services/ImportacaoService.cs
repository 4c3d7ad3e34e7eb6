/*
 * Migrates the earlier solution's host configuration and its admin and application logins into the
 * current stores. Executar runs the two steps in order through Importar, which turns each one into
 * a status string: Sucesso, or the Falha prefix followed by the exception message. Each status is
 * written under its own registry value, and a failed first step does not stop the second. The user
 * step re-saves each legacy password through the current login repository under its default
 * secret.
 */
using Belvevik.DataTools.Common.CustomException;
using Belvevik.DataTools.PostgreSQL.Client.Contracts.Interfaces;
using Belvevik.DataTools.PostgreSQL.Common;
using Belvevik.DataTools.PostgreSQL.Gap.Interfaces;
using Belvevik.DataTools.PostgreSQL.Migracao.Interfaces;
using System;

namespace Belvevik.DataTools.PostgreSQL.Migracao.Services;

/// <summary>
/// Brings the host and the admin and application logins of the earlier solution into this one.
/// Each part's outcome, a failure's message included, goes to the registry.
/// </summary>
public class ImportacaoService(IDiretorioLegadoService diretorioLegadoService,
    IStorageLegadoService storageLegadoService,
    IPostgreConfigService postgreConfigService,
    ILoginFileSystemRepository loginFileSystemRepository,
    IRegistryService registryService) : IImportacaoService
{
    private const string StatusImportacaoPostgreConfig = "StatusImportacaoPostgreConfig";
    private const string StatusImportacaoUsuarios = "StatusImportacaoUsuarios";
    private const string Sucesso = "Sucesso";
    private const string Falha = "Falha: ";

    private readonly IDiretorioLegadoService _diretorioLegadoService = diretorioLegadoService ?? throw new ArgumentNullException(nameof(diretorioLegadoService));
    private readonly IStorageLegadoService _storageLegadoService = storageLegadoService ?? throw new ArgumentNullException(nameof(storageLegadoService));
    private readonly IPostgreConfigService _postgreConfigService = postgreConfigService ?? throw new ArgumentNullException(nameof(postgreConfigService));
    private readonly ILoginFileSystemRepository _loginFileSystemRepository = loginFileSystemRepository ?? throw new ArgumentNullException(nameof(loginFileSystemRepository));
    private readonly IRegistryService _registryService = registryService ?? throw new ArgumentNullException(nameof(registryService));

    public void Executar()
    {
        _registryService.SalvarValor(StatusImportacaoPostgreConfig, Importar(ImportarPostgreConfig));
        _registryService.SalvarValor(StatusImportacaoUsuarios, Importar(ImportarUsuarios));
    }

    /// <summary>
    /// Every exception is caught, so a failing step becomes a recorded string rather than ending
    /// Executar. For example, an exception with the message "x" is recorded as "Falha: x".
    /// </summary>
    private static string Importar(Action importacao)
    {
        try
        {
            importacao();
            return Sucesso;
        }
        catch (Exception e)
        {
            return Falha + e.Message;
        }
    }

    private void ImportarPostgreConfig()
    {
        // Reads the host from the legacy path and then writes it through SetHostConfig to the
        // current location. Each failed result is turned into an exception so that Importar
        // records its Erro text.
        var hostInfo = _postgreConfigService.TryGetHostInfo(_diretorioLegadoService.ObterOldCaminhoCompletoPostgreConfig());

        if (!hostInfo.Sucesso)
            throw new BelvevikDataToolsException(hostInfo.Erro);

        var gravado = _postgreConfigService.SetHostConfig(hostInfo.Data);

        if (!gravado.Sucesso)
            throw new BelvevikDataToolsException(gravado.Erro);
    }

    private void ImportarUsuarios()
    {
        // The admin login is handled before the application login. If the admin login is found and
        // saved but the application login is missing, the admin file stays written while the
        // status records a failure.
        foreach (var usuario in new[] { Shared.UserNameBelvevikAdmin, Shared.UserNameBelvevikApp })
        {
            var login = _storageLegadoService.ObterLogin(usuario)
                ?? throw new BelvevikDataToolsException($"Login do usuário {usuario} não encontrado.");

            _loginFileSystemRepository.Salvar(login.Usuario, login.Senha);
        }
    }
}
