using System.Security.Cryptography;

namespace Meldanix.Security.Cryptography
{
    /// <summary>
    /// A hash algorithm of the framework under the <see cref="IHashProvider"/> interface; callers
    /// may also use it as the <see cref="HashAlgorithm"/> it is.
    /// </summary>
    public sealed class HashProvider : HashAlgorithm, IHashProvider
    {
        private readonly HashAlgorithm _algorithm;

        internal HashProvider(HashAlgorithm algorithm)
        {
            _algorithm = algorithm;
            HashSizeValue = algorithm.HashSize;
        }

        public override void Initialize()
        {
            _algorithm.Initialize();
        }

        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            _algorithm.TransformBlock(array, ibStart, cbSize, null, 0);
        }

        protected override byte[] HashFinal()
        {
            _algorithm.TransformFinalBlock(new byte[0], 0, 0);
            byte[] hash = _algorithm.Hash;
            // The inner algorithm starts over for the next hash, as this one does.
            _algorithm.Initialize();
            return hash;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _algorithm.Dispose();
            base.Dispose(disposing);
        }
    }
}
