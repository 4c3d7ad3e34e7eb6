/*
 * Contract for filling a placeholder connection-string template: supply values from a
 * ConnectionInfo or a dictionary, then call Build to get the finished string.
 */
using System.Collections.Generic;

using Belvevik.DataTools.Common.Dtos.Connection;

namespace Belvevik.DataTools.Common.Builders
{
    public interface IConnectionStringBuilder
    {
        string ConnectionStringWithPlaceHolders { get; }
        void SetPlaceHoldersValues(ConnectionInfo connectionInfo);
        void SetPlaceHoldersValues(Dictionary<string, string> placeHoldersValues);
        IReadOnlyDictionary<string, string> GetPlaceHoldersValues();
        string Build();
    }
}
