/*
 * Turns the first command-line argument into UTF-8 bytes in a SecureArray and zeroes the ordinary
 * copy. It then encrypts the bytes, overwrites the first byte, and prints the result twice.
 */
using System;
using System.Text;

using EncryptedArray;
using SecureArrays;

if (args.Length == 0)
{
    Console.WriteLine("usage: dotnet run --project example -- \"some text\"");
    return 1;
}

byte[] text = Encoding.UTF8.GetBytes(args[0]);
SecureArray<byte> plainText = new SecureArray<byte>(text.Length);
Array.Copy(text, plainText.Buffer, text.Length);
SecureArray.Zero(text);

using (CrossPlatformEncryptedByteArray encrypted = plainText.ToSecureBytes())
{
    Console.WriteLine(encrypted.Length);
    // The first byte is replaced, so both printed strings start with '*'; for "abc" each shows
    // "*bc".
    encrypted[0] = (byte)'*';
    using (SecureArray<byte> readBack = encrypted.ToSecureArray())
    {
        Console.WriteLine(Encoding.UTF8.GetString(readBack.Buffer));
    }

    Console.WriteLine(encrypted.ToSecureString().ToPlainTextString());
}

return 0;
