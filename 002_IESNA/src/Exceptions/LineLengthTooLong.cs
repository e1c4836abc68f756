/*
 * Exception type that adds nothing to Exception. Its constructors pass an optional message and
 * inner exception, or SerializationInfo and StreamingContext during deserialization, to the base
 * class.
 */
using System;
using System.Runtime.Serialization;

namespace IESNA.Exceptions
{
    [Serializable]
    public class LineLengthTooLong : Exception
    {
        public LineLengthTooLong()
        {
        }

        public LineLengthTooLong(string message)
            : base(message)
        {
        }

        public LineLengthTooLong(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public LineLengthTooLong(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
