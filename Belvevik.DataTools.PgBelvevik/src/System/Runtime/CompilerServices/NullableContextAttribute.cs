/*
 * Declares an internal attribute holding one byte, Flag, giving the default nullability inside a
 * class, interface, method, struct or delegate.
 */
namespace System.Runtime.CompilerServices;

[AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Delegate |
        AttributeTargets.Interface |
        AttributeTargets.Method |
        AttributeTargets.Struct,
    AllowMultiple = false,
    Inherited = false)]
internal sealed class NullableContextAttribute : Attribute
{ 
    public readonly byte Flag;

    public NullableContextAttribute(byte value)
    {
        Flag = value;
    }
}
