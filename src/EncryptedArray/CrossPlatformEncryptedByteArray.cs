/*
 * Keeps a byte buffer only in encrypted form, using ProtectedData with CurrentUser scope and a
 * fixed entropy array. The constructor records the plaintext length in the base class, then
 * encrypts the given SecureArray and disposes it. UnProtect reverses this into a new SecureArray,
 * zeroing the temporary decrypted copy afterwards.
 */
using System;
using System.Security.Cryptography;

using CrossPlatformProtectedData;
using SecureArrays;

namespace EncryptedArray
{
    public sealed class CrossPlatformEncryptedByteArray : EncryptedByteArrayBase
    {
        public CrossPlatformEncryptedByteArray(SecureArray<byte> plainTextData)
            : base(plainTextData.Buffer.Length)
        {
            // Protect disposes plainTextData, so the caller must not use it after construction.
            this.Protect(plainTextData);
        }

        #region Additional Entropy

        /// <summary>
        /// Unprotect succeeds only when given the same entropy bytes that Protect used, so these
        /// must stay unchanged between the two calls.
        /// </summary>
        private readonly byte[] _additionalEntropy = new byte[]
        {
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00,
            0x00
        };

        #endregion

        #region Implementation

        protected override void Protect(SecureArray<byte> plainTextData)
        {
            if (plainTextData == null)
            {
                throw new ArgumentNullException(nameof(plainTextData));
            }

            using (plainTextData)
            {
                try
                {
                    this.Protected = ProtectedData.Protect(plainTextData.Buffer, this._additionalEntropy, DataProtectionScope.CurrentUser);
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException("failed to create protected data", ex);
                }
            }
        }

        protected override SecureArray<byte> UnProtect()
        {
            byte[] plainText = null;
            try
            {
                plainText = ProtectedData.Unprotect(this.Protected, this._additionalEntropy, DataProtectionScope.CurrentUser);
                SecureArray<byte> plainTextData = new SecureArray<byte>(this.UnencryptedDatalength);
                // Only the recorded plaintext length is copied into the new SecureArray.
                Array.Copy(plainText, plainTextData.Buffer, this.UnencryptedDatalength);
                return plainTextData;
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("failed to unprotect data", ex);
            }
            finally
            {
                // Runs on both success and failure, so the decrypted byte array does not stay in
                // memory after the method returns.
                SecureArray.Zero(plainText);
            }
        }

        #endregion
    }
}
