/*
 * Groups the host, login and optional database name used to reach a server. Host and login are
 * required. Database defaults to an empty string, is left out of JSON serialization, and can be
 * changed afterwards only by passing a non-blank name to AlterarDatabase.
 */
using System;
using System.Text.Json.Serialization;

namespace Belvevik.DataTools.Common.Dtos.Connection;

public class ConnectionInfo
{
    public ConnectionInfo(HostInfo hostInfo, Login login, string database = "")
    {
        HostInfo = hostInfo ?? throw new ArgumentNullException(nameof(hostInfo));
        Login = login ?? throw new ArgumentNullException(nameof(login));
        Database = database;
    }

    public HostInfo HostInfo { get; private set; }

    public Login Login { get; private set; }

    [JsonIgnore]
    public string Database { get; private set; }

    public void AlterarDatabase(string database)
    {
        if (string.IsNullOrWhiteSpace(database))
            throw new ArgumentNullException(nameof(database));

        Database = database;
    }
}
