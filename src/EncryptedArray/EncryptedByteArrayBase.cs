namespace EncryptedArray
{
    /// <summary>
    /// <see cref="EncryptedByteArrayBase"/> is an encrypted byte array allowing symetric custom block
    /// encryption and decryption. Inheritors need to decide about the byte array encryption method by passing
    /// encrypted data to the <see cref="EncryptedArrayBase{T}.Protected"/> proeprty.
    /// </summary>   
    public abstract class EncryptedByteArrayBase : EncryptedArrayBase<byte>, IEncryptedByteArray
    {
        /// <inheritdoc />
        protected EncryptedByteArrayBase(int unencryptedDataLength)
            : base(unencryptedDataLength)
        {
        }
    }
}
