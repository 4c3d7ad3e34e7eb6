/*
 * Event data carrying a Login. Null is rejected at construction, but the property can be
 * reassigned later without a check.
 */
using System;

using Belvevik.DataTools.Common.Dtos.Connection;

namespace Belvevik.DataTools.Common.Events;

public class LoginArgs(Login login) : EventArgs
{
    public Login Login { get; set; } = login ?? throw new ArgumentNullException(nameof(login));
}
