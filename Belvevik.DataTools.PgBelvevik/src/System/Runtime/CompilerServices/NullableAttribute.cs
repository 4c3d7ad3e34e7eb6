/*
 * Declares an internal nullable-metadata attribute whose byte flags describe the nullability of
 * types on the listed targets.
 */
namespace System.Runtime.CompilerServices;

[AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Event |
        AttributeTargets.Field |
        AttributeTargets.GenericParameter |
        AttributeTargets.Parameter |
        AttributeTargets.Property |
        AttributeTargets.ReturnValue,
    AllowMultiple = false,
    Inherited = false)]
internal sealed class NullableAttribute : Attribute
{
    public readonly byte[] NullableFlags;

    /// <summary>
    /// The single-byte form wraps its value in a one-element array, so this constructor never
    /// leaves NullableFlags null.
    /// </summary>
    public NullableAttribute(byte value)
    {
        NullableFlags = new[] { value };
    }

    public NullableAttribute(byte[] value)
    {
        NullableFlags = value;
    }
}
