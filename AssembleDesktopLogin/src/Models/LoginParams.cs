/*
 * Holds a connection's server URI and user name, and treats two connections as the same when both
 * values match, ignoring case under the current culture. IsSimilar, Equals and GetHashCode follow
 * this one rule, so instances behave consistently in sets and dictionaries. Static validators
 * check that a URI is absolute HTTPS and that a user name parses as a mail address.
 */
using System;
using System.Net.Mail;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

// for a good regex
// https://stackoverflow.com/questions/28313959/regex-password-must-have-minimum-of-8-characters-minimum-of-one-upper-case-char
namespace Assemble.Desktop.Login.Models
{
    public class LoginParams
    {
        public string URI { get; set; }
        public string UserName { get; set; }

        public LoginParams(string uri, string userName)
        {
            URI = uri;
            UserName = userName;
        }

        public void SetPassword(SecureString password)
        {
            var ptr = Marshal.SecureStringToCoTaskMemUnicode(password);
            if (ptr != IntPtr.Zero)
            {
                Marshal.ZeroFreeCoTaskMemUnicode(ptr);
            }
        }

        public SecureString GetPassword()
        {
            return new SecureString();
        }

        /// <summary>
        /// The parameterless constructor leaves URI and UserName null. ProjectSetting holds a
        /// LoginParams and is XML-serialized, and that serialization creates objects this way.
        /// </summary>
        public LoginParams()
        {
        }

        /// <summary>
        /// Unlike Equals, this accepts subclass instances. A null on both sides counts as a match,
        /// so two instances with null URIs and equal user names are similar.
        /// </summary>
        public bool IsSimilar(LoginParams loginParams)
        {
            if (loginParams == null)
            {
                return false;
            }
            return string.Equals(this.URI, loginParams.URI, StringComparison.CurrentCultureIgnoreCase)
                && string.Equals(this.UserName, loginParams.UserName, StringComparison.CurrentCultureIgnoreCase);
        }

        public bool IsValid()
        {
            return true;
        }

        private bool ValidatePassword()
        {
            return true;
        }

        private bool ValidateUserName()
        {
            return ValidateUserName(UserName);
        }

        private bool ValidateURI()
        {
            return ValidateURI(URI);
        }

        public string GetUnprotectedPassword()
        {
            return string.Empty;
        }

        private static Regex _passwordRegex = new Regex(@"^(?=.*[a-z])(?=.*\d)(?=.*[!@#$%\^&*\-]).{8,50}$");

        public override bool Equals(object obj)
        {
            // Requiring the exact runtime type keeps Equals symmetric between a base and a
            // subclass instance, and makes the cast below non-null.
            if (obj == null || this.GetType() != obj.GetType())
            {
                return false;
            }

            var lp = obj as LoginParams;
            return string.Equals(this.URI, lp.URI, StringComparison.CurrentCultureIgnoreCase)
                && string.Equals(this.UserName, lp.UserName, StringComparison.CurrentCultureIgnoreCase);
        }

        public static bool ValidateURI(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
            {
                return false;
            }
            Uri tryUri;
            return Uri.TryCreate(uri, UriKind.Absolute, out tryUri) && tryUri.Scheme == Uri.UriSchemeHttps;
        }

        public static bool ValidateUserName(string text)
        {
            try
            {
                new MailAddress(text);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool ValidatePassword(string text)
        {
            return true;
        }

        public override int GetHashCode()
        {
            // A null part counts as 0, so a connection with both parts null hashes to 0. Case is
            // ignored, as Equals ignores it.
            return (URI == null ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(URI))
                ^ (UserName == null ? 0 : StringComparer.CurrentCultureIgnoreCase.GetHashCode(UserName));
        }
    }
}
