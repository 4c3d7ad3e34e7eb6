/*
 * Maps the Gap host DTO to the common HostInfo by copying host and port.
 */
using Belvevik.DataTools.Common.Dtos.Connection;

namespace Belvevik.DataTools.PostgreSQL.Mappers;

public static class HostInfoExtensions
{
    internal static HostInfo ToCommonHostInfo(this Gap.Dtos.HostInfo hostInfo)
    {
        return new HostInfo(
            hostInfo.Host,
            hostInfo.Port
        );
    }
}
