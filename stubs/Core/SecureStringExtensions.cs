// Stand-in for the Core library.
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Core
{
    public static class SecureStringExtensions
    {
        public static string SecureStringToString(this SecureString value)
        {
            var pointer = Marshal.SecureStringToGlobalAllocUnicode(value);
            try
            {
                return Marshal.PtrToStringUni(pointer);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(pointer);
            }
        }

        public static SecureString ToSecureString(this string value)
        {
            var result = new SecureString();
            foreach (var c in value ?? string.Empty)
            {
                result.AppendChar(c);
            }

            result.MakeReadOnly();
            return result;
        }
    }
}
