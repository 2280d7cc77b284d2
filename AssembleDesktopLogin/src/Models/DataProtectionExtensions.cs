/*
 * Extension methods that turn a string into Base64 text of its Windows DPAPI-protected UTF-8
 * bytes, and back again. Unprotect recovers the text only when given the same entropy and scope
 * that Protect used, and, for the default CurrentUser scope, only for the same Windows user. A
 * decryption failure surfaces as AssembleLoginException with the original error kept inside.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Assemble.Desktop.Login.Models
{
    public static class DataProtectionExtensions
    {
        public static string Protect(this string password, string optionalEntropy = null, DataProtectionScope scope = DataProtectionScope.CurrentUser)
        {
            if (password == null)
            {
                throw new ArgumentNullException("Password");
            }

            var passwordBytes = Encoding.UTF8.GetBytes(password);
            // An empty entropy string counts as no entropy, just like null, so the two can be
            // mixed between Protect and Unprotect.
            var entropyBytes = string.IsNullOrEmpty(optionalEntropy) ? null :
                Encoding.UTF8.GetBytes(optionalEntropy);
            var encrypted = ProtectedData.Protect(passwordBytes, entropyBytes, scope);
            return Convert.ToBase64String(encrypted);
        }

        public static string Unprotect(this string encryptedPassword, string optionalEntropy = null, DataProtectionScope scope = DataProtectionScope.CurrentUser)
        {
            if (encryptedPassword == null)
            {
                throw new ArgumentNullException("Encrypted Password");
            }

            // Text that is not valid Base64 throws FormatException here, before the try, so that
            // error is not rewrapped.
            var encryptedPasswordBytes = Convert.FromBase64String(encryptedPassword);
            var entropyBytes = string.IsNullOrEmpty(optionalEntropy) ? null :
                Encoding.UTF8.GetBytes(optionalEntropy);

            try
            {
                var unprotectedPasswordBytes = ProtectedData.Unprotect(encryptedPasswordBytes, entropyBytes, scope);
                return Encoding.UTF8.GetString(unprotectedPasswordBytes);
            }
            catch (CryptographicException ex)
            {
                throw new AssembleLoginException("Unable to decrypt Assemble Connection password. Please reconfigure connection.", ex);
            }
        }
    }
}
