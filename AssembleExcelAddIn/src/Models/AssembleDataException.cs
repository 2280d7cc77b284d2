/*
 * Custom exception whose constructors only forward to Exception, so it carries a message and an
 * optional inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace AssembleExcelAddIn.Models
{
    [Serializable]
    internal class AssembleDataException : Exception
    {
        public AssembleDataException()
        {
        }

        public AssembleDataException(string message) : base(message)
        {
        }

        public AssembleDataException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data, as the Serializable attribute requires.
        /// </summary>
        protected AssembleDataException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
