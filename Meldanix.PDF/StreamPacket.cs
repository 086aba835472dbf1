using Datalogics.PDFL;
using System;
using System.Collections.Generic;
using System.IO;


namespace Meldanix.PDF
{
    // A class which abstracts a content source, whether file or stream.  Also provides input for overlay handling.
    //
    public class PacketItem : IDisposable
    {
        public delegate void PDFExceptionHandler(String exceptionInformation);
        private PDFExceptionHandler _pdfExceptionHandler = null;

        public PDFExceptionHandler PdfEexceptionHandler
        {
            get { return _pdfExceptionHandler; }
            set { _pdfExceptionHandler = value; }
        }

        public String Bookmark { get; set; }

        public void AddOverlay(TextOverlay overlay)
        {
            this._overlays.Add(overlay);
        }


        public TextOverlayList Overlays
        {
            get { return this._overlays; }
        }


        /// <summary>
        /// Reading this may load the document from its temp file.
        /// </summary>
        public Int32 PageCount
        {
            get { return Document.NumPages; }
        }


        public PDFDocument.PDFPermissionsFlags Permissions
        {
            get
            {
                return (PDFDocument.PDFPermissionsFlags)Document.PermissionFlags;
            }
        }


        // returns non-owning Document object
        public Document Document
        {
            get
            {
                if (_document == null && !String.IsNullOrEmpty(_tempFile))
                {
                    try
                    {
                        _document = new Document(_tempFile);
                    }
                    catch (LibraryException ex)
                    {
                        Meldanix.Logging.ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                        throw;
                    }
                }
                return _document;
            }

            // gives up ownership of the current Document
            protected set
            {
                // Replacing the document disposes it and deletes any backing temp file, so it
                // cannot be loaded again.
                if (_document != null && _document != value)
                {
                    try
                    {
                        _document.Dispose();
                        DeleteBackingFile();
                    }
                    catch (LibraryException ex)
                    {
                        Meldanix.Logging.ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                        throw;
                    }
                }

                _document = value;
            }
        }


        /// <summary>
        /// Saves pending changes to the temp file before releasing the document, so the next
        /// Document access reloads the current state. Items with no temp file are never unloaded.
        /// </summary>
        public void UnloadFromMemory()
        {
            try
            {
                if (_document != null && !String.IsNullOrEmpty(_tempFile))
                {
                    if (_document.NeedsSave)
                    {
                        _document.Save(SaveFlags.Full, _tempFile);
                    }

                    _document.Dispose();

                    _document = null;
                }
            }
            catch (LibraryException ex)
            {
                Meldanix.Logging.ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }


        // Remove range of pages from document (inclusive)
        public void DeleteDocumentPages(Int32 firstPage, Int32 lastPage)
        {
            try
            {
                // Page indexes are those of the underlying library, and the range includes both
                // ends.
                Document.DeletePages(firstPage, lastPage);
            }
            catch (LibraryException ex)
            {
                Meldanix.Logging.ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }


        #region Resource Management

        //
        // PATTERN 5
        //
        // Mixed disposable and unmanaged members.
        //

        private Boolean _isDisposed;

        // Propagate disposal of disposable members.
        public void Dispose()
        {
            // Call our helper method.
            // Specifying true for the first argument indicates that we are disposing of outstanding members.
            //
            Dispose(true);

            // Tell the CLR that the Finalize method doesn't have to be called.
            GC.SuppressFinalize(this);
        }

        // Helper method that propagates the Dispose to member variables.
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this._isDisposed)
            {
                // If disposing equals true, dispose all managed and unmanaged resources.
                if (disposing)
                {
                    // Dispose managed resources.
                    if (_document != null)
                    {
                        _document.Dispose();
                        
                    }

                    if (_overlays != null)
                    {
                        // Only cleanup Overlays if they have not been added to another list.
                        // Assume ownership of _overlays list.
                        foreach (var overlay in _overlays)
                        {
                            overlay.Dispose();
                        }

                        // Overlays are disposed here and then again by the list's own Dispose.
                        // That second disposal relies on TextOverlay ignoring repeat calls.
                        _overlays.Dispose();
                    }

                    //This call will error if _tempFile is null or is an invalid string.
                    //The DeleteBackingFile function handles this.
                    DeleteBackingFile();
                }
            }
        }

        #endregion
        

        // Delete any backing temporary file
        private void DeleteBackingFile()
        {
            if (!String.IsNullOrEmpty(_tempFile))
            {
                System.IO.File.Delete(_tempFile);
                _tempFile = null;
            }
        }

        //
        // End PATTERN 5
        //

        private TextOverlayList _overlays = new ItemTextOverlayList();

        private Document _document = null;

        // Temporary file used for memory relief
        protected String _tempFile = null;

        /// <returns>returns whether or not the exception has an associated exception handler. Caller should take action when no handler exists.</returns>
        public Boolean HandlePdfLibraryException(Datalogics.PDFL.LibraryException exception)
        {
            Boolean hasHandler = false;
            if (PdfEexceptionHandler != null)
            {
                // Create the generic exception information string to put into the queue
                String exceptionDetails = PDFLibraryExceptionParser.GetFormattedExceptionInformation(exception);
                PdfEexceptionHandler(exceptionDetails);
                hasHandler = true;
            }

            return hasHandler;
        }
    }

    public class PDFFilePacketItem : PacketItem
    {
        public PDFFilePacketItem(String szFilePath)
        {
            Document = new Document(szFilePath);
        }
    }


    public class PDFStreamPacketItem : PacketItem
    {
        public PDFStreamPacketItem(Stream stream, Boolean demandLoad = false)
        {
            try
            {
                if (demandLoad)
                {
                    // Demand load copies the stream to a temp file and opens the document only on
                    // the first Document access. This keeps unused items out of memory.
                    _tempFile = System.IO.Path.GetTempFileName();

                    using (var fileStream = new FileStream(_tempFile, FileMode.Create, FileAccess.Write, FileShare.None, 4096))
                    {
                        StreamUtils.CopyStreamToStream(stream, fileStream);
                    }
                }
                else
                {
                    Document = new Document(stream);
                }
            }
            catch (LibraryException ex)
            {
                Meldanix.Logging.ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }
    }


    public class BlankPagePacketItem : PacketItem
    {
        public BlankPagePacketItem()
        {
            try
            {
                Document = new Document();
                // Every blank page is a fixed 576 by 828 points.
                using (var rect = new Datalogics.PDFL.Rect(0, 0, 576, 828))
                {
                    // -1 inserts the page before the first page of the new, empty document.
                    Document.CreatePage(-1, rect);
                }
            }
            catch (LibraryException ex)
            {
                Meldanix.Logging.ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }
    }


    // A packet is a simple rep of a logical grouping of stuff in a document as a list of source packet items
    //
    public class PacketFragment : List<PacketItem>, IDisposable
    {

        public PacketFragment(PacketFragment src)
            : base(src)
        {
        }

        public PacketFragment()
            : base()
        {
        }

        public void AddOverlay(TextOverlay overlay)
        {
            this._overlays.Add(overlay);
        }


        public TextOverlayList Overlays
        {
            get { return this._overlays; }
        }


        public Int32 NumPages()
        {
            Int32 nPages = 0;
            foreach (var p in this)
            {
                nPages += p.Document.NumPages;
            }

            return nPages;
        }


        /// <summary>
        /// Items whose document fails to load or count are skipped, so this can be lower than
        /// NumPages, which would throw instead.
        /// </summary>
        public Int32 NumValidPages()
        {
            Int32 nPages = 0;
            foreach (var p in this)
            {
                try
                {
                    nPages += p.Document.NumPages;
                }
                catch
                {
                    // Other code will need to display a message to the user once for all cases
                }
            }

            return nPages;
        }

        #region Resource Management

        //
        // PATTERN 3
        //
        // Batch disposable members must all be IDisposable.
        //

        // Propagate disposal of disposable members.
        public void Dispose()
        {
            // Call our helper method.
            // Specifying true for the first argument indicates that we are disposing of outstanding members.
            //
            Dispose(true);

            // Tell the CLR that the Finalize method doesn't have to be called.
            GC.SuppressFinalize(this);
        }

        // Helper method that propagates the Dispose to member variables.
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this._isDisposed)
            {
                // If disposing equals true, dispose all managed and unmanaged resources.
                if (disposing)
                {
                    // Dispose managed resources.
                    
                    // All PacketItems must be disposable to be in the list.
                    foreach (var item in this)
                    {
                        item.Dispose();
                    }

                    if (_overlays != null)
                    {
                        // Only cleanup Overlays if they have not been added to another list.
                        // Assume ownership of _overlays list.
                        foreach (var overlay in _overlays)
                        {
                            overlay.Dispose();
                        }

                        _overlays.Dispose();
                    }
                }
            }
        }

        #endregion

        private Boolean _isDisposed;
        //
        // End PATTERN 3
        //

        private TextOverlayList _overlays = new FragmentTextOverlayList();
    }

}
