using Belvevik.DataTools.Common.Repositories;
using Belvevik.DataTools.PostgreSQL.Repositories.Interfaces;
using System;
using System.Data;

namespace Belvevik.DataTools.PostgreSQL.Repositories;

/// <summary>
/// Holds the one connection, and the transaction that UnitOfWork sets, that the repositories of a
/// scope share.
/// </summary>
internal class DbSession(IDynamicDataSourceManager dataSourceManager) : IDbSession
{
    private readonly IDynamicDataSourceManager _dataSourceManager = dataSourceManager ?? throw new ArgumentNullException(nameof(dataSourceManager));

    public IDbConnection Connection { get; private set; }

    public IDbTransaction Transaction { get; set; }

    /// <summary>
    /// Closes any connection already open, so the session always talks to the last connection
    /// string given.
    /// </summary>
    public void OpenConnection(string connectionString)
    {
        CloseConnection();
        Connection = _dataSourceManager.GetOrCreateDataSource(connectionString).OpenConnection();
    }

    public void CloseConnection()
    {
        Transaction?.Dispose();
        Transaction = null;
        Connection?.Dispose();
        Connection = null;
    }

    public void Dispose() => CloseConnection();
}
