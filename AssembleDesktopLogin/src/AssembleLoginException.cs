/*
 * Exception for login failures; the second constructor keeps the underlying cause, as
 * DataProtectionExtensions.Unprotect does on decryption errors.
 */
using System;

namespace Assemble.Desktop.Login
{
    [Serializable]
    public class AssembleLoginException : Exception
    {
        public AssembleLoginException(string message) : base(message)
        {
        }

        public AssembleLoginException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
