/*
 * Reads a server-side stream, identified by a Guid, over the application's service client URL and
 * cookie container, and tracks whether reading has begun so that Length can be refused afterwards.
 */
using System;
using Meldanix.Types;
using Meldanix.Unity.Extensions;

namespace Meldanix.Unity
{
    internal class PageDataStream : FileTransferStream
    {
        private readonly Application _app;
        private bool _hasBeenRead;
        private long? _length;

        public override long Length
        {
            get
            {
                // Checked before the cache, so even a length computed earlier is refused once Read
                // or ReadByte has run.
                if (_hasBeenRead)
                {
                    throw new NotSupportedException("This stream does not support seek operations.");
                }
                if (!_length.HasValue)
                {
                    if (CanSeek)
                    {
                        _length = base.Length;
                    }
                    // A missing or zero length from the base stream falls back to asking the
                    // stream service by ID; the answer is cached in _length.
                    if (!_length.HasValue || _length.Value == 0)
                    {
                        _length = _app.CoreContext.StreamServiceAccess.Length(base.ID);
                    }
                }
                return _length.Value;
            }
        }

        internal PageDataStream(Application app, Guid id)
            : base(((Meldanix.Public.IStandardSoapServiceClient)app.ServiceClient).URL, ((Meldanix.Public.IStandardSoapServiceClient)app.ServiceClient).CookieContainer, id)
        {
            _app = app;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            _hasBeenRead = true;
            return base.Read(buffer, offset, count);
        }

        public override int ReadByte()
        {
            _hasBeenRead = true;
            return base.ReadByte();
        }
    }
}
