namespace EncryptedArray
{
    /// <summary>
    /// Represents a byte array where the data is encrypted.
    /// </summary>
    public interface IEncryptedByteArray : IEncryptedArray<byte>
    {
    }
}
