/*
 * Runs PostgreSQL statements that create roles, grant role membership, change users and check
 * whether a role exists, all over the connection exposed by the injected IDbSession. User creation
 * and alteration call functions in the gerenciamento schema, passing typed Npgsql parameters by
 * name. Role creation and grants instead build the statement text from names in Shared. Those
 * names depend on Shared.TestePrefixoObjetos at the moment of each call.
 */
using Dapper;
using Npgsql;
using NpgsqlTypes;
using Belvevik.DataTools.Common.Dtos.Connection;
using Belvevik.DataTools.Common.Repositories;
using Belvevik.DataTools.PostgreSQL.Common;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Threading.Tasks;

namespace Belvevik.DataTools.PostgreSQL.Repositories;

[ExcludeFromCodeCoverage]
internal class LoginDatabaseRepository(IDbSession session) : ILoginDatabaseRepository
{
    /// <summary>
    /// A null session fails here at construction instead of on the first query.
    /// </summary>
    private readonly IDbSession _session = session ?? throw new ArgumentNullException(nameof(session));

    public async Task CriarUsuarioAdministrador(Login login)
    {
        StringBuilder sql = new();
        // The := named-argument syntax binds each value to the function argument by name, so the
        // order of arguments is not significant.
        sql.AppendLine("SELECT gerenciamento.criar_usuario_administrador(p_usuario:= @usuario, p_senha:= @senha, p_schema_gerenciamento:= @schema_gerenciamento);");
        var parameters = new CustomParameters();
        // The user name is sent as PostgreSQL type name and the password as text. The schema
        // constant is also sent as a name value rather than being written into the SQL.
        parameters.Add(
            new NpgsqlParameter()
            {
                ParameterName = "@usuario",
                NpgsqlDbType = NpgsqlDbType.Name,
                Value = login.Usuario
            },
            new NpgsqlParameter()
            {
                ParameterName = "@senha",
                NpgsqlDbType = NpgsqlDbType.Text,
                Value = login.Senha
            },
            new NpgsqlParameter()
            {
                ParameterName = "@schema_gerenciamento",
                NpgsqlDbType = NpgsqlDbType.Name,
                Value = Shared.SchemaGerenciamento
            }
        );
        // ExecuteAsync runs the SELECT only for its effect, and any value the function returns is
        // discarded.
        await _session.Connection.ExecuteAsync(
            sql.ToString(),
            parameters
        ).ConfigureAwait(false);
    }

    public async Task CriarUsuarioAplicacao(Login login)
    {
        StringBuilder sql = new();
        // Same pattern as the administrator call, without a schema argument.
        sql.AppendLine("SELECT gerenciamento.criar_usuario_aplicacao(p_usuario:= @usuario, p_senha:= @senha);");
        var parameters = new CustomParameters();
        parameters.Add(
            new NpgsqlParameter()
            {
                ParameterName = "@usuario",
                NpgsqlDbType = NpgsqlDbType.Name,
                Value = login.Usuario
            },
            new NpgsqlParameter()
            {
                ParameterName = "@senha",
                NpgsqlDbType = NpgsqlDbType.Text,
                Value = login.Senha
            }
        );
        await _session.Connection.ExecuteAsync(
            sql.ToString(),
            parameters
        ).ConfigureAwait(false);
    }

    public async Task CriarUsuarioSuporte(DataTools.Common.Dtos.Repositories.UsuarioSuporteRepositoryOptions usuarioSuporteRepositoryOptions)
    {
        StringBuilder sql = new();
        sql.AppendLine("SELECT gerenciamento.criar_usuario_suporte(p_usuario:= @usuario, p_senha:= @senha, p_valido_ate:= @valido_ate);");
        var parameters = new CustomParameters();
        // Example: ValidoPorEmMinutos = 30 at local time 14:00 sends 14:30 as a timestamp without
        // time zone. A negative value gives a time already past.
        parameters.Add(
            new NpgsqlParameter()
            {
                ParameterName = "@usuario",
                NpgsqlDbType = NpgsqlDbType.Name,
                Value = usuarioSuporteRepositoryOptions.NovoUsuario.Usuario
            },
            new NpgsqlParameter()
            {
                ParameterName = "@senha",
                NpgsqlDbType = NpgsqlDbType.Text,
                Value = usuarioSuporteRepositoryOptions.NovoUsuario.Senha
            },
            new NpgsqlParameter()
            {
                ParameterName = "@valido_ate",
                NpgsqlDbType = NpgsqlDbType.Timestamp,
                Value = DateTime.Now.AddMinutes(usuarioSuporteRepositoryOptions.ValidoPorEmMinutos)
            }
        );
        await _session.Connection.ExecuteAsync(
            sql.ToString(),
            parameters
        ).ConfigureAwait(false);
    }

    public async Task CriarRoleDbOwners()
    {
        StringBuilder sql = new();
        // Identifiers cannot be bound as parameters, so the name is interpolated. With prefix "t1"
        // this runs CREATE ROLE t1_db_owners. PostgreSQL raises an error if the role already
        // exists, which RoleExiste can check beforehand.
        sql.AppendLine($"CREATE ROLE {Shared.RoleDb_Owners} WITH NOLOGIN NOSUPERUSER NOCREATEDB NOCREATEROLE INHERIT;");
        await _session.Connection.ExecuteAsync(
            sql.ToString()
        ).ConfigureAwait(false);
    }

    public async Task AdicionarUsuarioAdministradorNaRoleDbOwners()
    {
        StringBuilder sql = new();
        // PostgreSQL requires both the db_owners role and the administrator user to exist before
        // this grant can succeed.
        sql.AppendLine($"GRANT {Shared.RoleDb_Owners} TO {Shared.UserNameBelvevikAdmin};");
        await _session.Connection.ExecuteAsync(
            sql.ToString()
        ).ConfigureAwait(false);
    }

    public async Task AdicionarUsuarioSuporteNaRoleDbOwners()
    {
        StringBuilder sql = new();
        // Same as the administrator grant, but for the support user. That role must also already
        // exist.
        sql.AppendLine($"GRANT {Shared.RoleDb_Owners} TO {Shared.UserNameBelvevikSuporte};");
        await _session.Connection.ExecuteAsync(
            sql.ToString()
        ).ConfigureAwait(false);
    }

    public async Task<bool> RoleExiste(string roleName)
    {
        StringBuilder sql = new();
        // Here the name is compared as a value, so it can be bound as a parameter. The match
        // against rolname is exact and case-sensitive.
        sql.AppendLine($"SELECT exists (select null FROM pg_roles WHERE rolname = @usuario);");

        // EXISTS always yields one boolean row, which Dapper maps directly to bool.
        return await _session.Connection.ExecuteScalarAsync<bool>(
            sql.ToString(),
            new
            {
                usuario = roleName
            }
        ).ConfigureAwait(false);
    }

    public async Task AlterarUsuario(Login login, int? validoPorEmMinutos = null)
    {
        StringBuilder sql = new();
        sql.AppendLine("SELECT gerenciamento.alterar_usuario(p_usuario:= @usuario, p_senha:= @senha, p_valido_ate:= @valido_ate);");
        var parameters = new CustomParameters();
        parameters.Add(
            new NpgsqlParameter()
            {
                ParameterName = "@usuario",
                NpgsqlDbType = NpgsqlDbType.Name,
                Value = login.Usuario
            },
            new NpgsqlParameter()
            {
                ParameterName = "@senha",
                NpgsqlDbType = NpgsqlDbType.Text,
                Value = login.Senha
            }
        );
        // Both branches add @valido_ate, so the function always receives three arguments. Example:
        // 60 sends local now plus one hour, while null sends SQL NULL.
        if (validoPorEmMinutos is not null)
        {
            parameters.Add(
                new NpgsqlParameter()
                {
                    ParameterName = "@valido_ate",
                    NpgsqlDbType = NpgsqlDbType.Timestamp,
                    Value = DateTime.Now.AddMinutes(validoPorEmMinutos.Value)
                }
            );
        }
        else
        {
            parameters.Add(
                new NpgsqlParameter()
                {
                    ParameterName = "@valido_ate",
                    NpgsqlDbType = NpgsqlDbType.Timestamp,
                    Value = DBNull.Value
                }
            );
        }
        await _session.Connection.ExecuteAsync(
            sql.ToString(),
            parameters
        ).ConfigureAwait(false);
    }
}
