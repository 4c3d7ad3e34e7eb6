/*
 * Holds a server host and port as strings. The constructor rejects null or empty values, though
 * whitespace-only values pass, and the properties can't be set from outside.
 */
using System;

namespace Belvevik.DataTools.Common.Dtos.Connection;

public class HostInfo
{
    public HostInfo(string host, string port)
    {
        if (string.IsNullOrEmpty(host))
            throw new ArgumentNullException(nameof(host));

        if (string.IsNullOrEmpty(port))
            throw new ArgumentNullException(nameof(port));

        Host = host;
        Port = port;
    }

    public string Host { get; private set; }

    public string Port { get; private set; }
}
