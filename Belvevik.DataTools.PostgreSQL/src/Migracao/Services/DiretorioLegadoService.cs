/*
 * Builds the paths of the earlier solution's files from the same install folder that the current
 * services use. The config path ends in the PostgreConfig.xml file itself. The logins path is a
 * folder, and Path.Combine keeps its trailing separator so that callers can join user file names
 * onto it.
 */
using Belvevik.DataTools.PostgreSQL.Gap.Interfaces;
using Belvevik.DataTools.PostgreSQL.Migracao.Interfaces;
using System;
using System.IO;

namespace Belvevik.DataTools.PostgreSQL.Migracao.Services;

public class DiretorioLegadoService(IDiretorioService diretorioService) : IDiretorioLegadoService
{
    private const string CaminhoRelativoPostgreConfig = @"Autenticador\PostgreSQL\Server\";
    private const string CaminhoRelativoLogins = @"Autenticador\PostgreSQL\Logins\";
    private const string NomeArquivoConfiguracao = "PostgreConfig.xml";

    private readonly IDiretorioService _diretorioService = diretorioService ?? throw new ArgumentNullException(nameof(diretorioService));

    public string ObterOldCaminhoCompletoPostgreConfig()
        => Path.Combine(_diretorioService.ObterBelvevikDiretorio(), CaminhoRelativoPostgreConfig, NomeArquivoConfiguracao);

    public string ObterOldDiretorioLogins()
        => Path.Combine(_diretorioService.ObterBelvevikDiretorio(), CaminhoRelativoLogins);
}
