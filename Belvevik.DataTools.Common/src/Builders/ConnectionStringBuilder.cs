/*
 * Fills a connection-string template by replacing each %Name% placeholder with a value from a
 * dictionary. The values come from a ConnectionInfo, under the keys Host, Port, UserName, Password
 * and Database, or from a dictionary the caller supplies. SetPlaceHoldersValues must run before
 * Build or GetPlaceHoldersValues, because _placeHolders stays null until it is set. Placeholders
 * that have no matching key are left exactly as written.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;

using Belvevik.DataTools.Common.Dtos.Connection;

namespace Belvevik.DataTools.Common.Builders;

public class ConnectionStringBuilder : IConnectionStringBuilder
{
    private Dictionary<string, string> _placeHolders;

    public ConnectionStringBuilder(string connectionStringWithPlaceHolders)
    {
        if (string.IsNullOrWhiteSpace(connectionStringWithPlaceHolders))
            throw new ArgumentNullException(nameof(connectionStringWithPlaceHolders));

        ConnectionStringWithPlaceHolders = connectionStringWithPlaceHolders;
    }

    public string ConnectionStringWithPlaceHolders { get; }

    public void SetPlaceHoldersValues(ConnectionInfo connectionInfo)
    {
        SetPlaceHoldersValues(new Dictionary<string, string>()
        {
            { "Host", connectionInfo.HostInfo.Host},
            { "Port", connectionInfo.HostInfo.Port},
            { "UserName", connectionInfo.Login.Usuario},
            { "Password", connectionInfo.Login.Senha},
            { "Database", connectionInfo.Database}
        });
    }

    /// <summary>
    /// Stores the caller's dictionary itself, not a copy, so later changes to that dictionary show
    /// up in the next Build.
    /// </summary>
    public void SetPlaceHoldersValues(Dictionary<string, string> placeHoldersValues) =>
        _placeHolders = placeHoldersValues ?? throw new ArgumentNullException(nameof(placeHoldersValues));

    public IReadOnlyDictionary<string, string> GetPlaceHoldersValues() =>
        new ReadOnlyDictionary<string, string>(_placeHolders);

    public string Build()
    {
        // Whitespace is allowed inside the percent signs, so "% Host %" captures "Host". For
        // example, "Server=%Host%;Port=%Port%" with Host=db1 and Port=5432 becomes
        // "Server=db1;Port=5432".
        var pattern = "%\\s*(\\w+)\\s*%";

        // If matching runs longer than 500 ms, Regex throws RegexMatchTimeoutException instead of
        // returning.
        return Regex.Replace(ConnectionStringWithPlaceHolders, pattern, match =>
        {
            var value = match.Groups[1].Value;
            // Keys are looked up with the dictionary's own comparer, so with the ConnectionInfo
            // overload "%host%" stays unreplaced.
            return !_placeHolders.ContainsKey(value) ? match.Value : _placeHolders[value];
        },
        RegexOptions.None, TimeSpan.FromMilliseconds(500));
    }
}
