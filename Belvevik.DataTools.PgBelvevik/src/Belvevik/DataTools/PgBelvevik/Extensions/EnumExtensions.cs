/*
 * Reads the Display attribute name of an enum value through reflection, returning null when that
 * member has no such attribute.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Belvevik.DataTools.PgBelvevik.Extensions;

public static class EnumExtensions
{
    public static string? GetDisplayName(this Enum enumValue) 
        => enumValue.GetType()
            .GetMember(enumValue.ToString())[0]
            .GetCustomAttribute<DisplayAttribute>()?
            .Name;
}
