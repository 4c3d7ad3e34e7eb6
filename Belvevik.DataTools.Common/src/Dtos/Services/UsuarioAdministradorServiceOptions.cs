using System;

using Belvevik.DataTools.Common.Dtos.Connection;

namespace Belvevik.DataTools.Common.Dtos.Services;

/// <summary>
/// Wraps the ConnectionInfo used for administrator-user operations and rejects null when the object
/// is constructed.
/// </summary>
public class UsuarioAdministradorServiceOptions(ConnectionInfo connectionInfo)
{
    public ConnectionInfo ConnectionInfo { get; } = connectionInfo ?? throw new ArgumentNullException(nameof(connectionInfo));
}
