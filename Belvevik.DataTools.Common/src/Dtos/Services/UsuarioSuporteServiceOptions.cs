/*
 * Holds the host and a validity period in minutes for support-user operations. The period is
 * checked before the host. An out-of-range period therefore throws ArgumentOutOfRangeException
 * even when hostInfo is null.
 */
using System;

using Belvevik.DataTools.Common.Dtos.Connection;

namespace Belvevik.DataTools.Common.Dtos.Services;

public class UsuarioSuporteServiceOptions
{
    /// <summary>
    /// Both bounds are inclusive: 5 and 480 are accepted, while 4 and 481 throw. 480 minutes is
    /// eight hours.
    /// </summary>
    private const int MinimoValidoPorEmMinutos = 5;
    private const int MaximoValidoPorEmMinutos = 480;

    public UsuarioSuporteServiceOptions(HostInfo hostInfo, int validadeEmMinutos)
    {
        if (validadeEmMinutos < MinimoValidoPorEmMinutos)
            throw new ArgumentOutOfRangeException(nameof(validadeEmMinutos), $"O valor mínimo para o argumento {nameof(validadeEmMinutos)} é {MinimoValidoPorEmMinutos}.");

        if (validadeEmMinutos > MaximoValidoPorEmMinutos)
            throw new ArgumentOutOfRangeException(nameof(validadeEmMinutos), $"O valor máximo para o argumento {nameof(validadeEmMinutos)} é {MaximoValidoPorEmMinutos}.");

        HostInfo = hostInfo ?? throw new ArgumentNullException(nameof(hostInfo));
        ValidadeEmMinutos = validadeEmMinutos;
    }

    public HostInfo HostInfo { get; private set; }
    public int ValidadeEmMinutos { get; private set; }
}
