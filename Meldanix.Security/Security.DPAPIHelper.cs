/*
 * Wraps strings and byte buffers with the Windows Data Protection API into a versioned token, and
 * unwraps them again. A string is encoded, padded with random bytes to a multiple of 16, and kept
 * under ProtectedMemory within this process. ToProtectBytes lifts that protection only briefly, to
 * put the real length in front and encrypt with ProtectedData using fresh random entropy.
 * FromProtectedBytes checks the token header and decrypts. It hands back the padded buffer, again
 * under ProtectedMemory, with the real length, which the string overload uses to drop the padding.
 * Scope defaults to CurrentUser, so a token is expected to be opened by the same user.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Meldanix.Types;

// Data Protection API

namespace Meldanix.Security
{
    public static class DPAPI
    {
        /// <summary>
        /// Sets both the size of the random entropy stored in the token and the block size the
        /// padded buffer is rounded up to; ProtectedMemory needs lengths in multiples of 16.
        /// </summary>
        const int ENTROPY_LEN = 16;

        /// <summary>
        /// Converts the specified string into a protected string.  All characters protected are UTF8.
        /// </summary>
        /// <param name="value">protects the specified string.</param>
        /// <returns>The protected string.</returns>
        public static string ToProtectedString(string value)
        {
            return ToProtectedString(value, Encoding.UTF8);
        }

        /// <summary>
        /// Converts the specified string into a protected string.
        /// </summary>
        /// <param name="value">protects the specified string.</param>
        /// <param name="encoding">The specified encoding</param>
        /// <returns>The protected string.</returns>
        public static string ToProtectedString(string value, Encoding encoding)
        {
            Guard.StringIsNotNullOrEmpty(value, "value");
            Guard.VerifyArgumentNotNull(encoding, "encoding");

            byte[] plainTextBytes = encoding.GetBytes(value);
            int length = plainTextBytes.Length;

            // Rounds up to the next multiple of ENTROPY_LEN: 3 bytes gives 3 + 16 - 3 = 16, 16
            // stays 16, and 17 gives 32.
            byte[] bytes = length % ENTROPY_LEN == 0 ? new byte[length] : new byte[length + ENTROPY_LEN - (length % ENTROPY_LEN)];
            RandomNumberGenerator rnd = RandomNumberGenerator.Create();
            // The whole buffer is filled with random bytes before the text is copied in, so the
            // padding after the text is random rather than zero.
            rnd.GetBytes(bytes);

            Buffer.BlockCopy(plainTextBytes, 0, bytes, 0, length);
            Array.Clear(plainTextBytes, 0, length);

            // From here the buffer is in the in-memory protected form that ToProtectBytes expects,
            // while length keeps the unpadded count.
            ProtectedMemory.Protect(bytes, MemoryProtectionScope.SameProcess);

            return ToProtectedString(bytes, length);
        }

        public static string ToProtectedString(byte[] bytes, int length)
        {
            return ToProtectedString(bytes, length, DataProtectionScope.CurrentUser);
        }
        public static string ToProtectedString(byte[] bytes, int length, DataProtectionScope scope)
        {
            return Convert.ToBase64String(ToProtectBytes(bytes, length, scope));
        }

        public static byte[] ToProtectBytes(byte[] bytes, int length)
        {
            return ToProtectBytes(bytes, length, DataProtectionScope.CurrentUser);
        }
        public static byte[] ToProtectBytes(byte[] bytes, int length, DataProtectionScope scope)
        {
            byte[] entropy = new byte[ENTROPY_LEN];
            RandomNumberGenerator rnd = RandomNumberGenerator.Create();
            rnd.GetBytes(entropy);

            // The length prefix is 4 bytes in BitConverter's machine byte order, and
            // FromProtectedBytes reads it back the same way.
            byte[] lengthBytes = BitConverter.GetBytes(length);
            byte[] dataToProtect = new byte[4 + bytes.Length];

            Buffer.BlockCopy(lengthBytes, 0, dataToProtect, 0, 4);
            // The caller's buffer must already be protected with SameProcess scope; it is
            // unprotected only long enough to copy it, then protected again in place.
            ProtectedMemory.Unprotect(bytes, MemoryProtectionScope.SameProcess);

            Buffer.BlockCopy(bytes, 0, dataToProtect, 4, bytes.Length);
            ProtectedMemory.Protect(bytes, MemoryProtectionScope.SameProcess);

            byte[] encryptedData = ProtectedData.Protect(dataToProtect, entropy, scope);

            // Overwrites the plaintext copy with random bytes once it has been encrypted.
            rnd.GetBytes(dataToProtect); // Clear the buffer

            byte[] encryptedLengthBytes = BitConverter.GetBytes(encryptedData.Length);
            // The header is 21 bytes: version at 0, ciphertext length at 1..4, entropy at 5..20,
            // and ciphertext from 21 on. A 200-byte ciphertext gives a 221-byte token.
            byte[] result = new byte[21 + encryptedData.Length];
            result[0] = 1; // Version 1
            Buffer.BlockCopy(encryptedLengthBytes, 0, result, 1, 4);
            Buffer.BlockCopy(entropy, 0, result, 1 + 4, ENTROPY_LEN);
            Buffer.BlockCopy(encryptedData, 0, result, 1 + 4 + ENTROPY_LEN, encryptedData.Length);

            return result;
        }

        public static void FromProtectedString(string token, out byte[] bytes, out int length)
        {
            FromProtectedString(token, DataProtectionScope.CurrentUser, out bytes, out length);
        }
        public static void FromProtectedString(string token, DataProtectionScope scope, out byte[] bytes, out int length)
        {
            Guard.StringIsNotNullOrEmpty(token, "token");
            FromProtectedBytes(Convert.FromBase64String(token), scope, out bytes, out length);
        }
        public static void FromProtectedBytes(byte[] tokenBytes, out byte[] bytes, out int length)
        {
            FromProtectedBytes(tokenBytes, DataProtectionScope.CurrentUser, out bytes, out length);
        }
        public static void FromProtectedBytes(byte[] tokenBytes, DataProtectionScope scope, out byte[] bytes, out int length)
        {
            Guard.VerifyArgumentNotNull(tokenBytes, "tokenBytes");

            if (tokenBytes.Length < 21)
            {
                throw new ArgumentException("The token is smaller than expected", "tokenBytes");
            }

            if (tokenBytes[0] != 1)
            {
                throw new ArgumentException("Expected version 1 but found version " + tokenBytes[0], "tokenBytes");
            }

            int encBufferLength = BitConverter.ToInt32(tokenBytes, 1);

            // The stored length must match exactly, so truncated or extended tokens are rejected
            // before decryption.
            if (tokenBytes.Length != (21 + encBufferLength))
            {
                throw new ArgumentException("The token is of invalid length", "tokenBytes");
            }

            byte[] entropy = new byte[ENTROPY_LEN];
            Buffer.BlockCopy(tokenBytes, 5, entropy, 0, ENTROPY_LEN);

            byte[] encBuffer = new byte[encBufferLength];
            Buffer.BlockCopy(tokenBytes, 1 + 4 + ENTROPY_LEN, encBuffer, 0, encBufferLength);

            // Decryption needs the same entropy and scope that were used to protect; otherwise
            // ProtectedData throws.
            byte[] decryptedBuffer = ProtectedData.Unprotect(encBuffer, entropy, scope);

            length = BitConverter.ToInt32(decryptedBuffer, 0);

            // The returned bytes keep the padding; only length tells how many of them are real
            // data.
            bytes = new byte[decryptedBuffer.Length - 4];
            Buffer.BlockCopy(decryptedBuffer, 4, bytes, 0, bytes.Length);

            RandomNumberGenerator rnd = RandomNumberGenerator.Create();
            rnd.GetBytes(decryptedBuffer); // Clear the buffer
            // The returned buffer is under ProtectedMemory, so callers must Unprotect it before
            // reading, as the string overload below does.
            ProtectedMemory.Protect(bytes, MemoryProtectionScope.SameProcess);
        }

        public static string FromProtectedString(string encryptedPassword)
        {
            return FromProtectedString(encryptedPassword, Encoding.UTF8);
        }

        public static string FromProtectedString(string encryptedPassword, Encoding encoding)
        {
            byte[] bytes;
            int length;
            FromProtectedString(encryptedPassword, out bytes, out length);
            ProtectedMemory.Unprotect(bytes, MemoryProtectionScope.SameProcess);
            // Decodes only the first length bytes, which drops the random padding.
            return encoding.GetString(bytes, 0, length);
        }
    }
}
