/*
 * Adds an extension that wraps a SecureArray<byte> in a CrossPlatformEncryptedByteArray, throwing
 * ArgumentNullException for null before anything is built.
 */
namespace System
{
    public static partial class Extensions
    {
        public static EncryptedArray.CrossPlatformEncryptedByteArray ToSecureBytes(this SecureArrays.SecureArray<byte> secureArray)
        {
            if (secureArray == null)
            {
                throw new ArgumentNullException(nameof(secureArray));
            }

            return new EncryptedArray.CrossPlatformEncryptedByteArray(secureArray);
        }
    }
}
