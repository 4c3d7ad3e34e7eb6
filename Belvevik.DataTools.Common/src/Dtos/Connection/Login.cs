/*
 * Holds a user name and password. The constructor rejects null or empty values, though
 * whitespace-only strings are accepted, and neither property can be set from outside.
 */
using System;

namespace Belvevik.DataTools.Common.Dtos.Connection;

public class Login
{
    public Login(string usuario, string senha)
    {
        if (string.IsNullOrEmpty(usuario))
            throw new ArgumentNullException(nameof(usuario));

        if (string.IsNullOrEmpty(senha))
            throw new ArgumentNullException(nameof(senha));

        Usuario = usuario;
        Senha = senha;
    }

    public string Usuario { get; private set; }

    public string Senha { get; private set; }
}
