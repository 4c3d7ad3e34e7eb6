/*
 * Manages a single transaction stored on the shared IDbSession. BeginTransaction starts it on an
 * already-open connection, and Commit or Rollback ends it. Both dispose the transaction and clear
 * the session's reference even when the database call throws. Because the state lives on the
 * session, every object sharing that session sees the same transaction.
 */
using Belvevik.DataTools.Common.Repositories;
using System;
using System.Data;

namespace Belvevik.DataTools.PostgreSQL.Repositories;

public class UnitOfWork(IDbSession session) : IUnitOfWork
{
    private bool _disposed;
    private readonly IDbSession _session = session ?? throw new ArgumentNullException(nameof(session));

    public void BeginTransaction()
    {
        if (_session.Connection == null || _session.Connection.State != ConnectionState.Open)
            throw new InvalidOperationException("Não é possível iniciar a transação. A conexão com o banco de dados não está aberta. Certifique-se de chamar _session.OpenConnection(connectionString) antes de iniciar o UnitOfWork.");

        // A second call while a transaction exists keeps the first one, so there is no nesting.
        if (_session.Transaction == null)
            _session.Transaction = _session.Connection.BeginTransaction();
    }

    /// <summary>
    /// Verifica se existe uma transação em andamento.
    /// </summary>
    /// <returns>True se houver uma transação, caso contrário, False.</returns>
    public bool HasTransaction()
    {
        return _session.Transaction != null;
    }

    /// <summary>
    /// When no transaction exists, this does nothing and does not throw.
    /// </summary>
    public void Commit()
    {
        try
        {
            _session.Transaction?.Commit();
        }
        finally
        {
            _session.Transaction?.Dispose();
            _session.Transaction = null;
        }
    }

    public void Rollback()
    {
        try
        {
            _session.Transaction?.Rollback();
        }
        finally
        {
            _session.Transaction?.Dispose();
            _session.Transaction = null;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Disposes any pending transaction without committing it. The session and its connection are
    /// left untouched.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!_disposed)
        {
            if (disposing)
            {
                _session.Transaction?.Dispose();
                _session.Transaction = null;
            }
            _disposed = true;
        }
    }
}
