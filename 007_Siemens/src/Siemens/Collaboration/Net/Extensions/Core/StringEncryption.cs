/*
 * Converts between plain strings and SecureString. ToSecureString copies each character and then
 * seals the result. ToInsecureString copies the secret to an unmanaged BSTR, reads it into a
 * managed string, and zeroes and frees the BSTR in finally, even when reading fails.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Siemens.Collaboration.Net.Extensions.Core
{
    class StringEncryption
    {
        public static SecureString ToSecureString(string input)
        {
            var secure = new SecureString();
            foreach (var c in input)
            {
                secure.AppendChar(c);
            }
            // After this the result cannot be appended to or changed.
            secure.MakeReadOnly();
            return secure;
        }

        public static string ToInsecureString(SecureString input)
        {
            string returnValue;
            IntPtr ptr = Marshal.SecureStringToBSTR(input);
            try
            {
                returnValue = Marshal.PtrToStringBSTR(ptr);
            }
            finally
            {
                // Clears the unmanaged copy before release, so the secret is not left in freed
                // memory.
                Marshal.ZeroFreeBSTR(ptr);
            }
            return returnValue;
        }
    }
}
