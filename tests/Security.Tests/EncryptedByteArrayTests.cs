/*
 * Tests the byte path: round trip and length, element writes, conversion of encrypted bytes to a
 * SecureString, and failure after disposal. HeldBytes is an EncryptedArrayBase whose Protect does
 * nothing and whose UnProtect returns its stored array. This lets the base class and the
 * SecureString extension be checked without real encryption.
 */
using System;
using System.Text;

using EncryptedArray;
using SecureArrays;
using Xunit;

namespace Security.Tests
{
    public class EncryptedByteArrayTests
    {
        [Fact]
        public void ProtectedBytesComeBackAndTheInputIsZeroed()
        {
            SecureArray<byte> plainText = NewPlainText("my secret");
            // The buffer reference is kept so that zeroing can be checked after ToSecureBytes has
            // taken plainText.
            byte[] inputBuffer = plainText.Buffer;

            using (CrossPlatformEncryptedByteArray encrypted = plainText.ToSecureBytes())
            using (SecureArray<byte> readBack = encrypted.ToSecureArray())
            {
                // "my secret" is 9 UTF-8 bytes, so both properties are expected to report 9.
                Assert.Equal(9, encrypted.Length);
                Assert.Equal(9, encrypted.UnencryptedDatalength);
                Assert.Equal("my secret", Encoding.UTF8.GetString(readBack.Buffer));
                Assert.All(inputBuffer, b => Assert.Equal(0, b));
            }

            // The cast selects the SecureArray<byte> overload, whose null check throws before
            // construction.
            Assert.Throws<ArgumentNullException>(() => ((SecureArray<byte>)null).ToSecureBytes());
        }

        [Fact]
        public void SettingElementsChangesOnlyThem()
        {
            using (IEncryptedArray<byte> encrypted = NewPlainText("my secret").ToSecureBytes())
            {
                // Index 0 is the first and 8 the last of the 9 bytes, so only 'm' and 't' change,
                // giving "*y secre!".
                encrypted[0] = (byte)'*';
                encrypted[8] = (byte)'!';

                Assert.Equal(9, encrypted.Length);
                Assert.Equal("*y secre!", Encoding.UTF8.GetString(encrypted.ToSecureArray().Buffer));
            }
        }

        [Fact]
        public void EncryptedBytesGiveASecureString()
        {
            using (IEncryptedByteArray encrypted = NewPlainText("my secret").ToSecureBytes())
            {
                Assert.Equal("my secret", encrypted.ToSecureString().ToPlainTextString());
            }

            // HeldBytes hands out its own Decrypted array, and the SecureArray<byte> overload
            // disposes it, so the captured buffer should read all zeros afterwards.
            using (HeldBytes held = new HeldBytes(NewPlainText("my secret")))
            {
                byte[] decrypted = held.Decrypted.Buffer;

                Assert.Equal("my secret", held.ToSecureString().ToPlainTextString());
                Assert.All(decrypted, b => Assert.Equal(0, b));
            }
        }

        [Fact]
        public void ReadingAfterDisposeFails()
        {
            CrossPlatformEncryptedByteArray encrypted = NewPlainText("my secret").ToSecureBytes();

            encrypted.Dispose();

            // After disposal, decryption is expected to throw InvalidOperationException rather
            // than return data.
            Assert.Throws<InvalidOperationException>(() => encrypted.ToSecureArray());
        }

        private static SecureArray<byte> NewPlainText(string text)
        {
            return SecureStringTests.NewSecureArray(Encoding.UTF8.GetBytes(text));
        }

        private sealed class HeldBytes : EncryptedArrayBase<byte>, IEncryptedByteArray
        {
            public HeldBytes(SecureArray<byte> decrypted)
                : base(decrypted.Length)
            {
                this.Decrypted = decrypted;
            }

            public SecureArray<byte> Decrypted { get; }

            /// <summary>
            /// Protect can stay empty because UnProtect returns the stored array itself, so indexer
            /// writes already land in Decrypted.
            /// </summary>
            protected override void Protect(SecureArray<byte> plainTextData)
            {
            }

            protected override SecureArray<byte> UnProtect()
            {
                return this.Decrypted;
            }
        }
    }
}
