/*
 * Hands out file name numbers from a key provider built on LegacyKeys.FileNameNum, serializing
 * each request. BufferKeys is passed straight through to that provider.
 */
using FenteLor;
using Meldanix.PlatterManagement.Core.Utility;

namespace Meldanix.PlatterManagement.Core.FilePathGeneration
{
    internal class FileNameNumProvider : IFileNameNumProvider
    {
        #region Private Fields
        private BufferableMaxNumKeyProvider _keyProvider;
        private readonly object _lockObject = new object();
        #endregion Private Fields

        #region Constructors

        public FileNameNumProvider(IPMSessionContext context)
        {
            _keyProvider = new BufferableMaxNumKeyProvider(context, LegacyKeys.FileNameNum, false);
        }

        #endregion Constructors

        #region IFileNameNumProvider members

        public bool BufferKeys
        {
            get => _keyProvider.BufferKeys;
            set => _keyProvider.BufferKeys = value;
        }

        public long GetFileNameNum()
        {
            // Single thread this call because this is a process wide integer that needs to be unique across sessions and days.
            lock (_lockObject)
            {
                // The lock object belongs to this instance, so it orders only the callers that
                // share this provider, and only around GetKey.
                return _keyProvider.GetKey();
            }
        }

        #endregion IFileNameNumProvider members
    }
}
