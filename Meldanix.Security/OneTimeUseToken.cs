using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Meldanix.Security
{
    /// <summary>
    /// A password equivalent for one login: a random nonce and a UTC time stamp, with a checksum
    /// of the user's hashed password over both. The server builds the same token from the hashed
    /// password it holds and the client's nonce and time stamp, and compares the two; the string
    /// form is Base64 of nonce, time stamp and checksum.
    /// </summary>
    public sealed class OneTimeUseToken : IEquatable<OneTimeUseToken>
    {
        private const int NONCE_LENGTH = 16;
        private const int TIMESTAMP_LENGTH = 8;
        private const int CHECKSUM_LENGTH = 32;

        private readonly byte[] _checksum;

        public OneTimeUseToken(string hashedPassword, byte[] nonce, byte[] timeStampBytes)
        {
            if (nonce == null || nonce.Length != NONCE_LENGTH)
            {
                throw new ArgumentException("The nonce must be " + NONCE_LENGTH + " bytes.", "nonce");
            }
            if (timeStampBytes == null || timeStampBytes.Length != TIMESTAMP_LENGTH)
            {
                throw new ArgumentException("The time stamp must be " + TIMESTAMP_LENGTH + " bytes.", "timeStampBytes");
            }
            Nonce = (byte[])nonce.Clone();
            TimeStampBytes = (byte[])timeStampBytes.Clone();
            _checksum = ComputeChecksum(hashedPassword ?? String.Empty, Nonce, TimeStampBytes);
        }

        private OneTimeUseToken(byte[] nonce, byte[] timeStampBytes, byte[] checksum)
        {
            Nonce = nonce;
            TimeStampBytes = timeStampBytes;
            _checksum = checksum;
        }

        /// <summary>
        /// Makes a token for the hashed password with a new random nonce and the given time.
        /// </summary>
        public static OneTimeUseToken Create(string hashedPassword, DateTime utcNow)
        {
            byte[] nonce = new byte[NONCE_LENGTH];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(nonce);
            }
            return new OneTimeUseToken(hashedPassword, nonce, BitConverter.GetBytes(utcNow.ToUniversalTime().Ticks));
        }

        /// <summary>
        /// Reads a token from its string form; throws FormatException when the string is not one.
        /// </summary>
        public static OneTimeUseToken FromString(string value)
        {
            byte[] bytes = Convert.FromBase64String(value ?? String.Empty);
            if (bytes.Length != NONCE_LENGTH + TIMESTAMP_LENGTH + CHECKSUM_LENGTH)
            {
                throw new FormatException("The string is not a one-time use token.");
            }
            byte[] nonce = new byte[NONCE_LENGTH];
            byte[] timeStamp = new byte[TIMESTAMP_LENGTH];
            byte[] checksum = new byte[CHECKSUM_LENGTH];
            Buffer.BlockCopy(bytes, 0, nonce, 0, NONCE_LENGTH);
            Buffer.BlockCopy(bytes, NONCE_LENGTH, timeStamp, 0, TIMESTAMP_LENGTH);
            Buffer.BlockCopy(bytes, NONCE_LENGTH + TIMESTAMP_LENGTH, checksum, 0, CHECKSUM_LENGTH);
            return new OneTimeUseToken(nonce, timeStamp, checksum);
        }

        public byte[] Nonce { get; }

        public byte[] TimeStampBytes { get; }

        /// <summary>
        /// The UTC time the token was made at.
        /// </summary>
        public DateTime TimeStamp
        {
            get { return new DateTime(BitConverter.ToInt64(TimeStampBytes, 0), DateTimeKind.Utc); }
        }

        public override string ToString()
        {
            byte[] bytes = new byte[NONCE_LENGTH + TIMESTAMP_LENGTH + CHECKSUM_LENGTH];
            Buffer.BlockCopy(Nonce, 0, bytes, 0, NONCE_LENGTH);
            Buffer.BlockCopy(TimeStampBytes, 0, bytes, NONCE_LENGTH, TIMESTAMP_LENGTH);
            Buffer.BlockCopy(_checksum, 0, bytes, NONCE_LENGTH + TIMESTAMP_LENGTH, CHECKSUM_LENGTH);
            return Convert.ToBase64String(bytes);
        }

        public bool Equals(OneTimeUseToken other)
        {
            return other != null
                && Nonce.SequenceEqual(other.Nonce)
                && TimeStampBytes.SequenceEqual(other.TimeStampBytes)
                && _checksum.SequenceEqual(other._checksum);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as OneTimeUseToken);
        }

        public override int GetHashCode()
        {
            return BitConverter.ToInt32(_checksum, 0);
        }

        private static byte[] ComputeChecksum(string hashedPassword, byte[] nonce, byte[] timeStampBytes)
        {
            byte[] password = Encoding.UTF8.GetBytes(hashedPassword);
            byte[] data = new byte[password.Length + nonce.Length + timeStampBytes.Length];
            Buffer.BlockCopy(password, 0, data, 0, password.Length);
            Buffer.BlockCopy(nonce, 0, data, password.Length, nonce.Length);
            Buffer.BlockCopy(timeStampBytes, 0, data, password.Length + nonce.Length, timeStampBytes.Length);
            using (SHA256 sha = SHA256.Create())
            {
                return sha.ComputeHash(data);
            }
        }
    }
}
