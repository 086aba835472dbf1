/*
 * Marks a property as the encrypted stored form of a value, recording its storage key and the
 * longest plaintext allowed; Envelope pairs it with its Name and CreatedBy columns.
 */
using System;
using System.Diagnostics;

namespace Meldanix.Disconnected.Core
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    [DebuggerDisplay("Property = {Storage} Unencrypted Length = {MaxUnencryptedLength}")]
    public sealed class EncryptedStorageAttribute : Attribute
    {
        private readonly string _storage;
        private readonly int _maxUnencryptedLength;

        public EncryptedStorageAttribute(string storage, int maxUnencryptedLength)
        {
            _storage = storage;
            _maxUnencryptedLength = maxUnencryptedLength;
        }

        public string Storage { get { return _storage; } }

        public int MaxUnencryptedLength { get { return _maxUnencryptedLength; } }
    }
}
