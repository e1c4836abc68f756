/*
 * Exception type with the usual four constructors, each forwarding its arguments unchanged to
 * Exception. Being [Serializable] with the serialization constructor, it can be serialized and
 * restored.
 */
using System;
using System.Runtime.Serialization;

namespace IESNA.Exceptions
{
    [Serializable]
    public class NotIESNAFile : Exception
    {
        public NotIESNAFile()
        {
        }

        public NotIESNAFile(string message)
            : base(message)
        {
        }

        public NotIESNAFile(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public NotIESNAFile(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
