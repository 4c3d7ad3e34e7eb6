/*
 * Holds a PostgreSQL host and port as strings, read-only from outside; the constructor rejects
 * null or empty values, so every instance has both set.
 */
using System;

namespace Belvevik.DataTools.PostgreSQL.Gap.Dtos
{
    public class HostInfo
    {
        public HostInfo(string host, string port)
        {
            if (string.IsNullOrEmpty(host))
            {
                throw new ArgumentNullException(nameof(host));
            }

            if (string.IsNullOrEmpty(port))
            {
                throw new ArgumentNullException(nameof(port));
            }

            Host = host;
            Port = port;
        }

        public string Host { get; private set; }
        public string Port { get; private set; }
    }
}
