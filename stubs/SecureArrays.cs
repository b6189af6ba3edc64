// Stand-in for the SecureArrays library, which no registry serves: it holds only the members that
// Security calls and hands the work on to the package Isopoh.Cryptography.SecureArray.
using System;

namespace SecureArrays
{
    public static class SecureArray
    {
        public static void Zero<T>(T[] array) where T : struct
        {
            if (array != null)
            {
                Isopoh.Cryptography.SecureArray.SecureArray.Zero(array, Isopoh.Cryptography.SecureArray.SecureArray.DefaultCall);
            }
        }
    }

    public sealed class SecureArray<T> : IDisposable
    {
        private readonly Isopoh.Cryptography.SecureArray.SecureArray<T> _array;

        public SecureArray(int length)
        {
            // Pins the buffer, locks it in memory where the machine lets it, and zeroes it on disposal.
            this._array = Isopoh.Cryptography.SecureArray.SecureArray<T>.Best(length, null);
        }

        public T[] Buffer
        {
            get { return this._array.Buffer; }
        }

        public int Length
        {
            get { return this._array.Buffer.Length; }
        }

        public void Dispose()
        {
            this._array.Dispose();
        }
    }
}
