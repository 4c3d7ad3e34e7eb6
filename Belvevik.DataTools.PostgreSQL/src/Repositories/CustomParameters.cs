using Dapper;
using Npgsql;
using System.Collections.Generic;
using System.Data;

namespace Belvevik.DataTools.PostgreSQL.Repositories;

/// <summary>
/// Hands typed NpgsqlParameters to Dapper as they are, so NpgsqlDbType reaches the command.
/// </summary>
internal class CustomParameters : SqlMapper.IDynamicParameters
{
    private readonly List<NpgsqlParameter> _parameters = [];

    public void Add(params NpgsqlParameter[] parameters) => _parameters.AddRange(parameters);

    public void AddParameters(IDbCommand command, SqlMapper.Identity identity)
    {
        foreach (var parameter in _parameters)
            command.Parameters.Add(parameter);
    }
}
