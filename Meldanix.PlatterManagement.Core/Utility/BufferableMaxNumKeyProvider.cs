using FenteLor;

namespace Meldanix.PlatterManagement.Core.Utility
{
    /// <summary>
    /// Hands out numbers of one legacy key counter. With BufferKeys on, a block of consecutive
    /// numbers is reserved at once and handed out one by one before the next block is reserved;
    /// otherwise each call reserves one number. Not thread-safe: callers lock around it.
    /// </summary>
    internal class BufferableMaxNumKeyProvider
    {
        /// <summary>
        /// How many numbers one reservation takes while buffering.
        /// </summary>
        private const int BufferSize = 100;

        private readonly IPMSessionContext _context;
        private readonly LegacyKeys _keyType;
        private long _nextKey;
        private long _keysLeft;

        internal BufferableMaxNumKeyProvider(IPMSessionContext context, LegacyKeys keyType, bool bufferKeys)
        {
            _context = context;
            _keyType = keyType;
            BufferKeys = bufferKeys;
        }

        internal bool BufferKeys { get; set; }

        internal long GetKey()
        {
            if (!BufferKeys)
            {
                return _context.Factory.GetMaxNumKeyProvider().GetKey(_keyType, 1);
            }

            if (_keysLeft == 0)
            {
                _nextKey = _context.Factory.GetMaxNumKeyProvider().GetKey(_keyType, BufferSize);
                _keysLeft = BufferSize;
            }

            _keysLeft--;
            return _nextKey++;
        }
    }
}
