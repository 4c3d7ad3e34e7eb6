/*
 * Exception thrown by DiretorioService when its registry key is missing; it only forwards the
 * standard Exception constructors to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace Belvevik.DataTools.PostgreSQL.Gap.Exceptions
{
    [Serializable]
    public class TelemetriaException : Exception
    {
        public TelemetriaException()
        {
        }

        public TelemetriaException(string message)
            : base(message)
        {
        }

        public TelemetriaException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor used by the Serializable pattern.
        /// </summary>
        protected TelemetriaException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
