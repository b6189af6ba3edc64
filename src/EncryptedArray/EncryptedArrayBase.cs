/*
 * Keeps data encrypted by way of subclass-supplied Protect and UnProtect, remembers the plaintext
 * length, returns decrypted copies under a lock, and zeroes the Protected array on disposal.
 */
using SecureArrays;
using System;
using System.Security.Cryptography;

namespace EncryptedArray
{
    public abstract class EncryptedArrayBase<T> : IEncryptedArray<T> , IDisposable where T : struct
    {
        protected abstract void Protect(SecureArray<T> plainTextData);
        protected abstract SecureArray<T> UnProtect();

        private bool disposedValue;

        protected EncryptedArrayBase(int unencryptedDataLength)
        {
            UnencryptedDatalength = unencryptedDataLength;
        }

        public int Length
        {
            // Reports the plaintext length given to the constructor, not the length of Protected.
            get { return UnencryptedDatalength; }
        }

        public int UnencryptedDatalength { get; private set; }

        public SecureArray<T> ToSecureArray()
        {
            // The lock is static, so one lock is shared by every instance with the same T, and
            // decryptions run one at a time.
            lock (_lock)
            {
                return UnProtect();
            }
        }

        public T this[int i]
        {
            set
            {
                lock (_lock)
                {
                    // Protect takes and disposes the decrypted copy.
                    SecureArray<T> plainTextData = UnProtect();
                    plainTextData.Buffer[i] = value;
                    Protect(plainTextData);
                }
            }
        }

        protected T[] Protected { get; set; }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Protected is zeroed only through Dispose(true), and disposedValue makes any
                // later call do nothing.
                if (disposing)
                {
                    SecureArray.Zero(Protected);
                }
                
                disposedValue = true;
            }
        }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        static readonly object _lock = new object();
    }
}
