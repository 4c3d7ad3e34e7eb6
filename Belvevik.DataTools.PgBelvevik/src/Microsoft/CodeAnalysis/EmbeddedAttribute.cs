/*
 * Declares the marker attribute Microsoft.CodeAnalysis.EmbeddedAttribute, memberless and internal
 * to this assembly.
 */
using System;

namespace Microsoft.CodeAnalysis;

internal sealed class EmbeddedAttribute : Attribute
{ }
