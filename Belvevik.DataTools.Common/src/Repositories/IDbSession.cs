/*
 * Holds one database connection and its current transaction. The connection string is given to
 * OpenConnection, and disposal is part of the contract.
 */
using System;
using System.Data;

namespace Belvevik.DataTools.Common.Repositories;


public interface IDbSession : IDisposable
{
    IDbConnection Connection { get; }
    IDbTransaction Transaction { get; set; }
    void OpenConnection(string connectionString);
    void CloseConnection();
}
