/*
 * Runs database-level SQL over the connection held by the shared session, so the caller must first
 * open that session against the right database. CriarBelvevikDb needs any database on the server,
 * and InicializarBelvevikDb needs Shared.BelvevikDb itself. No transaction is used.
 */
using Dapper;
using Belvevik.DataTools.Common.Repositories;
using Belvevik.DataTools.PostgreSQL.Common;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Belvevik.DataTools.PostgreSQL.Repositories;

internal class DatabaseRepository(IDbSession session) : IDatabaseRepository
{
    /// <summary>
    /// Embedded from src\Scripts; creates the gerenciamento schema and its functions, safe to run
    /// again.
    /// </summary>
    private const string ScriptGerenciamento = "Belvevik.DataTools.PostgreSQL.src.Scripts.gerenciamento.sql";

    private readonly IDbSession _session = session ?? throw new ArgumentNullException(nameof(session));

    public async Task<bool> CriarBelvevikDb()
    {
        var existe = await _session.Connection.ExecuteScalarAsync<bool>(
            "SELECT exists (SELECT null FROM pg_database WHERE datname = @database);",
            new
            {
                database = Shared.BelvevikDb
            }
        ).ConfigureAwait(false);

        // Returns false when the database already exists, so repeated runs skip CREATE DATABASE,
        // which PostgreSQL rejects for an existing name.
        if (existe)
            return false;

        // A database name cannot be a bind parameter in DDL; it comes only from Shared.
        await _session.Connection.ExecuteAsync($"CREATE DATABASE {Shared.BelvevikDb};").ConfigureAwait(false);

        return true;
    }

    public async Task InicializarBelvevikDb()
    {
        string sql;

        // The resource name must match the embedded file; a wrong name yields a null stream, and
        // the reader then fails.
        using (var stream = typeof(DatabaseRepository).Assembly.GetManifestResourceStream(ScriptGerenciamento))
        using (var reader = new StreamReader(stream))
        {
            sql = reader.ReadToEnd();
        }

        await _session.Connection.ExecuteAsync(sql).ConfigureAwait(false);
    }

    /// <summary>
    /// server_version_num is numeric text; for example, 16.2 reports "160002", which callers parse
    /// as an int.
    /// </summary>
    public Task<string> ObterVersaoServidor()
        => _session.Connection.ExecuteScalarAsync<string>("SHOW server_version_num;");
}
