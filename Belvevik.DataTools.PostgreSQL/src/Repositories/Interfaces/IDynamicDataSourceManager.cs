/*
 * Contract that returns an Npgsql data source for a connection string.
 */
namespace Belvevik.DataTools.PostgreSQL.Repositories.Interfaces;

internal interface IDynamicDataSourceManager
{
    Npgsql.NpgsqlDataSource GetOrCreateDataSource(string connectionString);
}
