/*
 * Exposes a local Document as an IRevision, sharing that document with every Rendition it hands
 * out.
 */
using System;
using Meldanix.Common;

namespace Meldanix.Disconnected.Core
{
    internal sealed class Revision : IRevision
    {
        public Revision( Document document )
        {
            Guard.VerifyArgumentNotNull( document, nameof( document ) );
            _document = document;
        }

        public IRendition DefaultRendition
        {
            get
            {
                // A new Rendition is built on each read, so its page and note caches are not
                // shared between reads. Callers that need one consistent page list should keep the
                // returned object.
                return new Rendition( _document );
            }
        }

        public IDocument Document
        {
            get
            {
                return _document;
            }
        }

        public long ID
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        IRenditionList IRevision.Renditions
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        private readonly Document _document;
    }
}
