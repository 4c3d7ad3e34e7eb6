/*
 * Service-level database operations, each taking the ConnectionInfo to use: initialize the
 * database, test connectivity, and check the server version against a minimum and a maximum.
 */
using System;
using System.Threading.Tasks;

using Belvevik.DataTools.Common.Dtos.Connection;

namespace Belvevik.DataTools.Common.Services;

public interface IDatabaseService : IDisposable
{
    Task InicializarBelvevikDb(ConnectionInfo connectionInfo);
    Task<bool> TestarConexao(ConnectionInfo connectionInfo);
    Task<bool> ValidarVersao(ConnectionInfo connectionInfo, string versaoMinima, string versaoMaxima);
}
