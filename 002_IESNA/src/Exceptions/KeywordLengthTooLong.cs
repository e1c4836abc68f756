/*
 * Exception type with no members of its own. Its four constructors hand a message, an inner
 * exception or serialization data straight to Exception, and [Serializable] lets it be serialized.
 */
using System;
using System.Runtime.Serialization;

namespace IESNA.Exceptions
{
    [Serializable]
    public class KeywordLengthTooLong : Exception
    {
        public KeywordLengthTooLong()
        {
        }

        public KeywordLengthTooLong(string message)
            : base(message)
        {
        }

        public KeywordLengthTooLong(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public KeywordLengthTooLong(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
