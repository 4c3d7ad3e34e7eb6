/*
 * Reads and writes host and port settings in an XML file, either at an explicit path or at a
 * default location.
 */
using Belvevik.DataTools.PostgreSQL.Gap.Dtos;

namespace Belvevik.DataTools.PostgreSQL.Gap.Interfaces
{
    public interface IPostgreConfigService
    {
        Result<string> SetHostConfig(HostInfo hostInfo);
        Result<string> SetHostConfig(HostInfo hostInfo, string fullFileName);
        Result<HostInfo> TryGetHostInfo();
        Result<HostInfo> TryGetHostInfo(string fullFileName);
    }
}
