/*
 * Exception type for report errors in the add-in, with the standard message, inner-exception and
 * serialization constructors, each forwarding to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace AssembleExcelAddIn
{
    internal class AssembleReportException : Exception
    {
        public AssembleReportException()
        {
        }

        public AssembleReportException(string message) : base(message)
        {
        }

        public AssembleReportException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data.
        /// </summary>
        protected AssembleReportException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
