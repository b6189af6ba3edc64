using System;

using SecureArrays;

namespace EncryptedArray
{
    /// <summary>
    /// Represents an array where the data is encrypted.
    /// </summary>
    public interface IEncryptedArray<T> : IDisposable
    {
        /// <summary>
        /// Sets the value at the specified array index.
        /// </summary>
        T this[int i] { set; }

        /// <summary>
        /// Gets the number of navigable values. <see cref="Length"/> can be smaller than
        /// <see cref="IEncryptedArray{T}.UnencryptedDatalength"/>.
        /// </summary>
        int Length { get; }

        /// <summary>
        /// Gets the length of the encrypted data for the array. The value returned does not
        /// necessarily equate to the size of the navigable array. For exmaple, within a
        /// <see cref="IEncryptedArray{T}.Length"/> value of 10, padded trailing bytes may be encrypted
        /// but would not be accessible via the array indexer. Inverisely, <see cref="IEncryptedArray{T}.Length"/> 
        /// can be less than <see cref="IEncryptedArray{T}.UnencryptedDatalength"/> because a pinned array of size N 
        /// will generate a buffer of size roundUpToPageSize(N).
        /// </summary>
        int UnencryptedDatalength { get; }

        /// <summary>
        /// Converts the class to <see cref="SecureArray{T}"/>. Only array values specified by <see cref="IEncryptedArray{T}.Length"/>
        /// are returned in the resulting <see cref="SecureArray{T}"/> .
        /// </summary>
        /// <returns>The <see cref="SecureArray{T}"/></returns>
        SecureArray<T> ToSecureArray();
    }
}
