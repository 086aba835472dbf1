using System;
using System.IO;

namespace Meldanix.Core.PlatterManagement
{
    /// <summary>
    /// Checksums of stored files for a session: the hash of a stream or of a page's stored file,
    /// as a Base64 string.
    /// </summary>
    public class FileUtilities
    {
        private readonly Session _session;

        public FileUtilities(Session session)
        {
            _session = session ?? throw new ArgumentNullException(nameof(session));
        }

        /// <summary>
        /// The Base64 hash of the stream, read from its current position to its end.
        /// </summary>
        public string CalculateChecksum(Stream stream, OneWayAlgorithm algorithm)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }
            using (HashCryptoProvider provider = new HashCryptoProvider(algorithm))
            {
                return Convert.ToBase64String(provider.Hash(stream));
            }
        }

        /// <summary>
        /// The Base64 hash of the page's stored file, read through platter management.
        /// </summary>
        public string GetChecksum(DocumentPage page, OneWayAlgorithm algorithm)
        {
            if (page == null)
            {
                throw new ArgumentNullException(nameof(page));
            }
            using (Stream stream = Factory.GetRetrieval(_session).GetStream(page))
            {
                return CalculateChecksum(stream, algorithm);
            }
        }
    }
}
