/*
 * Holds the host and user name for application-user operations. The name must not be null, empty
 * or whitespace, and the host must not be null. HostInfo stays publicly settable, while Usuario is
 * fixed.
 */
using System;

using Belvevik.DataTools.Common.Dtos.Connection;

namespace Belvevik.DataTools.Common.Dtos.Services;

public class UsuarioAplicacaoServiceOptions
{
    public UsuarioAplicacaoServiceOptions(HostInfo hostInfo, string usuario)
    {
        if (string.IsNullOrWhiteSpace(usuario)) throw new ArgumentNullException(nameof(usuario));

        HostInfo = hostInfo ?? throw new ArgumentNullException(nameof(hostInfo));
        Usuario = usuario;
    }

    public HostInfo HostInfo { get; set; }
    public string Usuario { get; private set; }
}
