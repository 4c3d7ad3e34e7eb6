/*
 * Carries the login to create and its validity in minutes to the repository layer. The login must
 * not be null, while the minutes are stored as given without any range check.
 */
using System;

using Belvevik.DataTools.Common.Dtos.Connection;

namespace Belvevik.DataTools.Common.Dtos.Repositories;

public class UsuarioSuporteRepositoryOptions
{
    public UsuarioSuporteRepositoryOptions(Login novoUsuario, int validoPorEmMinutos)
    {
        NovoUsuario = novoUsuario ?? throw new ArgumentNullException(nameof(novoUsuario));
        ValidoPorEmMinutos = validoPorEmMinutos;
    }

    public Login NovoUsuario { get; private set; }
    public int ValidoPorEmMinutos { get; private set; }
}
