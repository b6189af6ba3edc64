/*
 * Converts strings, char arrays, SecureArrays and encrypted byte arrays into read-only
 * SecureStrings, and turns a SecureString back into a managed string. The overloads chain: a
 * string becomes a char array, encrypted bytes are decrypted to a SecureArray<byte>, and bytes are
 * widened to chars. Each chain ends in one of two pinned-pointer overloads, which zero or dispose
 * their input in a finally block.
 */
using System;
using System.Linq;
using System.Security;
using System.Runtime.InteropServices;
using SecureArrays;
using EncryptedArray;

namespace System
{
    public static partial class Extensions
    {
        public static SecureString ToSecureString(this string plainString)
        {
            // The empty result is returned without MakeReadOnly, unlike non-empty results; ToArray
            // copies the chars, so the string itself is never cleared.
            if (string.IsNullOrEmpty(plainString)) return new SecureString();

            return plainString.ToArray().ToSecureString();
        }

        public static SecureString ToSecureString(this IEncryptedByteArray encryptedString)
        {
            return encryptedString.ToSecureArray().ToSecureString();
        }

        public static SecureString ToSecureString(this SecureArray<byte> plainString)
        {
            // using disposes the decrypted array once the chars are built. Each byte becomes the
            // char with the same code, so 0x61 becomes 'a' and bytes are not UTF-8 decoded.
            using (plainString)
                return plainString.Buffer.Select(b => (char)b).ToArray().ToSecureString();
        }

        public static SecureString ToSecureString(this char[] plainString)
        {
            try
            {
                // The early return still runs the finally block, and SecureArray.Zero ignores
                // null.
                if (plainString == null || !plainString.Any()) return new SecureString();

                SecureString secureString;
                unsafe
                {
                    // Pinning keeps the array in place while SecureString copies Length chars from
                    // the pointer.
                    fixed (char* chars = plainString)
                    {
                        secureString = new SecureString(chars, plainString.Length);
                        secureString.MakeReadOnly();
                    }
                }

                return secureString;
            }
            finally
            {
                SecureArray.Zero(plainString);
            }
        }

        public static SecureString ToSecureString(this SecureArray<char> plaintext)
        {
            try
            {
                // For null input, the finally block's ?. skips disposal.
                if(plaintext == null || !plaintext.Buffer.Any()) return new SecureString();

                SecureString secureString;
                unsafe
                {
                    fixed (char* chars = plaintext.Buffer)
                    {
                        secureString = new SecureString(chars, plaintext.Length);
                        secureString.MakeReadOnly();
                    }
                }

                return secureString;
            }
            finally
            {
                plaintext?.Dispose();
            }
        }

        public static String ToPlainTextString(this SecureString secureString)
        {
            IntPtr unmanagedString = IntPtr.Zero;
            String returnString;
            if (secureString == null || secureString.Length == 0)
                return string.Empty;

            try
            {
                // The BSTR holds the plaintext in unmanaged memory, so the finally block zeroes
                // and frees it even if copying it out throws.
                unmanagedString = Marshal.SecureStringToBSTR(secureString);
                returnString = Marshal.PtrToStringBSTR(unmanagedString);
            }
            finally
            {
                if (unmanagedString != IntPtr.Zero)
                    Marshal.ZeroFreeBSTR(unmanagedString);
            }
            return returnString;
        }
    }
}
