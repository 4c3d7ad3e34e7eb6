using Npgsql;
using Belvevik.DataTools.Common.Builders;
using Belvevik.DataTools.Common.Dtos.Connection;
using Belvevik.DataTools.Common.Repositories;
using Belvevik.DataTools.Common.Services;
using Belvevik.DataTools.PostgreSQL.Common;
using System;
using System.Data;
using System.Threading.Tasks;

namespace Belvevik.DataTools.PostgreSQL.Services;

internal class DatabaseService(IDbSession session,
    IDatabaseRepository databaseRepository,
    IConnectionStringBuilder connectionStringBuilder) : IDatabaseService
{
    private readonly IDbSession _session = session ?? throw new ArgumentNullException(nameof(session));
    private readonly IDatabaseRepository _databaseRepository = databaseRepository ?? throw new ArgumentNullException(nameof(databaseRepository));
    private readonly IConnectionStringBuilder _connectionStringBuilder = connectionStringBuilder ?? throw new ArgumentNullException(nameof(connectionStringBuilder));

    /// <summary>
    /// Creates Shared.BelvevikDb over the given connection, then connects to it to create the
    /// gerenciamento schema.
    /// </summary>
    public async Task InicializarBelvevikDb(ConnectionInfo connectionInfo)
    {
        AbrirConexao(connectionInfo);
        await _databaseRepository.CriarBelvevikDb().ConfigureAwait(false);

        AbrirConexao(new ConnectionInfo(connectionInfo.HostInfo, connectionInfo.Login, Shared.BelvevikDb));
        await _databaseRepository.InicializarBelvevikDb().ConfigureAwait(false);
        _session.CloseConnection();
    }

    /// <summary>
    /// A server that can't be reached gives false; an error the server answers with, such as a
    /// wrong password (28P01), reaches the caller as PostgresException.
    /// </summary>
    public Task<bool> TestarConexao(ConnectionInfo connectionInfo)
    {
        try
        {
            AbrirConexao(connectionInfo);
            return Task.FromResult(_session.Connection.State == ConnectionState.Open);
        }
        catch (NpgsqlException e) when (e is not PostgresException)
        {
            return Task.FromResult(false);
        }
        finally
        {
            _session.CloseConnection();
        }
    }

    /// <summary>
    /// Compares server_version_num with both bounds, which are included.
    /// </summary>
    public async Task<bool> ValidarVersao(ConnectionInfo connectionInfo, string versaoMinima, string versaoMaxima)
    {
        AbrirConexao(connectionInfo);
        var versao = int.Parse(await _databaseRepository.ObterVersaoServidor().ConfigureAwait(false));
        _session.CloseConnection();

        return versao >= int.Parse(versaoMinima) && versao <= int.Parse(versaoMaxima);
    }

    public void Dispose() => _session.CloseConnection();

    private void AbrirConexao(ConnectionInfo connectionInfo)
    {
        _connectionStringBuilder.SetPlaceHoldersValues(connectionInfo);
        _session.OpenConnection(_connectionStringBuilder.Build());
    }
}
