/*
 * Project-specific exception with the usual constructor set, including the protected serialization
 * constructor that goes with the Serializable attribute.
 */
using System;
using System.Runtime.Serialization;

namespace Belvevik.DataTools.Common.CustomException;

[Serializable]
public class BelvevikDataToolsException : Exception
{
    public BelvevikDataToolsException()
    {
    }

    public BelvevikDataToolsException(string message) : base(message)
    {
    }

    public BelvevikDataToolsException(string message, Exception innerException) : base(message, innerException)
    {
    }

    protected BelvevikDataToolsException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
