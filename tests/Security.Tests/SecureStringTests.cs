/*
 * Checks each ToSecureString overload on text and on null or empty input, and the
 * ToPlainTextString round trip. NewSecureArray copies values into a new SecureArray. The tests
 * capture buffers first so they can assert after conversion that the input was zeroed or disposed.
 */
using System;
using System.Linq;
using System.Security;

using SecureArrays;
using Xunit;

namespace Security.Tests
{
    public class SecureStringTests
    {
        [Fact]
        public void PlaintextComesBackReadOnlyAndTheInputIsZeroed()
        {
            char[] chars = "chars".ToCharArray();
            SecureArray<char> secureChars = NewSecureArray("secure chars".ToCharArray());
            SecureArray<byte> secureBytes = NewSecureArray("secure bytes".Select(c => (byte)c).ToArray());
            // Buffers are captured before conversion because the SecureArray overloads dispose
            // their input, leaving only these references to inspect.
            char[] charsBuffer = secureChars.Buffer;
            byte[] bytesBuffer = secureBytes.Buffer;

            // The string overload works on a char copy, so the literal is not cleared and is not
            // checked.
            AssertReadOnly("string", "string".ToSecureString());
            AssertReadOnly("chars", chars.ToSecureString());
            AssertReadOnly("secure chars", secureChars.ToSecureString());
            AssertReadOnly("secure bytes", secureBytes.ToSecureString());

            Assert.All(chars, c => Assert.Equal('\0', c));
            Assert.All(charsBuffer, c => Assert.Equal('\0', c));
            Assert.All(bytesBuffer, b => Assert.Equal(0, b));
        }

        [Fact]
        public void NullOrEmptyGivesAnEmptySecureString()
        {
            Assert.Equal(0, ((string)null).ToSecureString().Length);
            Assert.Equal(0, string.Empty.ToSecureString().Length);
            Assert.Equal(0, ((char[])null).ToSecureString().Length);
            Assert.Equal(0, new char[0].ToSecureString().Length);
            Assert.Equal(0, ((SecureArray<char>)null).ToSecureString().Length);
            // A zero-length SecureArray takes the early return, and the finally block still
            // disposes it.
            Assert.Equal(0, new SecureArray<char>(0).ToSecureString().Length);
            Assert.Equal(string.Empty, ((SecureString)null).ToPlainTextString());
            // A new SecureString has Length 0, so ToPlainTextString returns string.Empty without
            // marshalling.
            Assert.Equal(string.Empty, new SecureString().ToPlainTextString());
        }

        internal static SecureArray<T> NewSecureArray<T>(T[] values)
        {
            SecureArray<T> secureArray = new SecureArray<T>(values.Length);
            Array.Copy(values, secureArray.Buffer, values.Length);
            return secureArray;
        }

        /// <summary>
        /// Only non-empty results come here, since empty inputs return a SecureString that is not
        /// made read-only.
        /// </summary>
        private static void AssertReadOnly(string expected, SecureString secureString)
        {
            Assert.True(secureString.IsReadOnly());
            Assert.Equal(expected, secureString.ToPlainTextString());
        }
    }
}
