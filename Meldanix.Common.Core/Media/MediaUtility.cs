using System;
using System.Security.Cryptography;

namespace Meldanix.Common.Core.Media
{
    /// <summary>
    /// Helpers for media items and their access tokens.
    /// </summary>
    public static class MediaUtility
    {
        /// <summary>
        /// A random name of base64 characters, <paramref name="length"/> long (the width of the
        /// column it is stored in): it names a media item or an access token, so it comes from a
        /// cryptographic random source and cannot be guessed from another name.
        /// </summary>
        public static string CreateUniqueBase64Name(int length)
        {
            if (length <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(length), length, "The name length must be positive.");
            }

            byte[] bytes = new byte[(length * 3 / 4) + 3];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }

            return Convert.ToBase64String(bytes).Substring(0, length);
        }
    }
}
