/*
 * Adapts a local Document to IRendition. File type, display type, rendition and revision ids and
 * the date are read straight from the document on each access. Pages and notes are wrapped in
 * DocumentPage and Note objects the first time they are read, and those lists are then kept in
 * fields, so FileExtension and PageCount both work from the same cached page list.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text;

namespace Meldanix.Disconnected.Core
{
    internal sealed class Rendition : IRendition
    {
        public Rendition( Document document )
        {
            Guard.VerifyArgumentNotNull( document, nameof( document ) );
            _document = document;
        }

        public string FileExtension
        {
            get
            {
                // Reading Pages here builds the page cache if it is not built yet. A document with
                // no pages has no extension to report, so this throws rather than returning null.
                IDocumentPage page = Pages.FirstOrDefault();
                if( page == null )
                {
                    throw new InvalidOperationException( "Unable to get document page." );
                }

                return page.FileExtension;
            }
        }

        public DisplayType DisplayType
        {
            get
            {
                return _document.FileType.DisplayType;
            }
        }

        public IDocument Document
        {
            get
            {
                return _document;
            }
        }

        public IFileType FileType
        {
            get
            {
                return _document.FileType;
            }
        }

        public long FileTypeID
        {
            get
            {
                // This value is taken from the document's current rendition id.
                return _document.CurrentRenditionID;
            }
        }

        public long RevisionID
        {
            get
            {
                return _document.CurrentRevisionID;
            }
        }

        public long PageCount
        {
            get
            {
                // Counts the cached wrapper list, so the first call creates a DocumentPage for
                // every page of the document.
                return Pages.Count();
            }
        }

        public DateTime Date
        {
            get
            {
                return _document.DocumentDate;
            }
        }

        public IEnumerable<INote> Notes
        {
            get
            {
                // The notes are wrapped once and then reused. Because GetNotes copies them with
                // ToList, notes added to the document later do not show up through this instance.
                return ( _notes = _notes ?? GetNotes() );
            }
        }

        public ICoreObjectList<IDocumentPage> Pages
        {
            get
            {
                // Uses the same lazy caching as Notes, and the list is also fixed once it is
                // built.
                return ( _pages = _pages ?? GetPages() );
            }
        }

        public Encoding TextEncoding
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public bool TextEncodingSet
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public DateTime RevisionDate
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public string Comment
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public long UserID
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        long IRendition.DocumentID
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        private IEnumerable<INote> GetNotes()
        {
            return _document.Notes.Select( n => { return new Note( n ); } ).ToList();
        }

        private ICoreObjectList<IDocumentPage> GetPages()
        {
            // ToList creates each DocumentPage once, so the CoreObjectList can be counted and
            // enumerated repeatedly without wrapping the pages again.
            return new CoreObjectList<IDocumentPage>( _document.Pages.Select( p => { return new DocumentPage( p ); } ).ToList() );
        }

        private readonly Document _document;
        private IEnumerable<INote> _notes;
        private ICoreObjectList<IDocumentPage> _pages;
    }
}
