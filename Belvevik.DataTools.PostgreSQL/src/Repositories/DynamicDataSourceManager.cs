/*
 * Keeps one NpgsqlDataSource per distinct connection string for the life of the manager, so
 * sessions that reuse a string share its pool. A change of password or host produces a new entry.
 * Each source logs through the injected logger factory.
 */
using Belvevik.DataTools.PostgreSQL.Repositories.Interfaces;
using Microsoft.Extensions.Logging;
using Npgsql;
using System;
using System.Collections.Concurrent;

namespace Belvevik.DataTools.PostgreSQL.Repositories;

internal class DynamicDataSourceManager(ILoggerFactory loggerFactory) : IDynamicDataSourceManager
{
    private readonly ILoggerFactory _loggerFactory = loggerFactory ?? throw new ArgumentNullException(nameof(loggerFactory));

    private readonly ConcurrentDictionary<string, NpgsqlDataSource> _dataSources = new();

    public NpgsqlDataSource GetOrCreateDataSource(string connectionString)
        => _dataSources.GetOrAdd(connectionString, chave => new NpgsqlDataSourceBuilder(chave)
            .UseLoggerFactory(_loggerFactory)
            .Build());
}
