using System;
using System.IO;
using System.Security.Cryptography;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;

namespace Meldanix.Common.Core.MedicalRecords.IHE.Model
{
    /// <summary>
    /// The hash and size of a document's content as XDS metadata carries them: the SHA-1 of the
    /// bytes as lower case hexadecimal, and the number of bytes.
    /// </summary>
    public class IHEDocHashSizeModel : IHashSize
    {
        public IHEDocHashSizeModel(string hash, long size)
        {
            Hash = hash;
            Size = size;
        }

        /// <summary>
        /// Reads the stream from its current position to its end.
        /// </summary>
        public IHEDocHashSizeModel(Stream stream)
        {
            long start = stream.Position;
            using (var sha1 = SHA1.Create())
            {
                byte[] hash = sha1.ComputeHash(stream);
                Hash = BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
            }
            Size = stream.Position - start;
        }

        public string Hash { get; private set; }

        public long Size { get; private set; }
    }
}
