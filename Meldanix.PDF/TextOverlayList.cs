using System;
using Datalogics.PDFL;
using System.Collections.Generic;


namespace Meldanix.PDF
{
    /// <summary>
    /// Subclasses define what first and last page mean, at packet, fragment or item level, for the
    /// Occurrence filter.
    /// </summary>
    public abstract class TextOverlayList : List<TextOverlay>, IDisposable
    {
        public TextOverlayList(TextOverlayList src)
            : base(src)
        {
        }

        public TextOverlayList()
            : base()
        {
        }

        /// <summary>
        /// Returns true only if text was actually drawn. Overlays that were deferred do not count.
        /// </summary>
        public Boolean ApplyToPage(Page page, TextOverlay.Context ctx)
        {
            try
            {
                Boolean textPresent = false;

                // Overlays can be restricted to first/last page of doc and/or fragment
                foreach (var overlay in this)
                {
                    if (overlay.Occurrence == TextOverlay.TextOccurrence.EveryPage ||
                        (overlay.Occurrence == TextOverlay.TextOccurrence.FirstPage && IsFirstPage(ctx)) ||
                        (overlay.Occurrence == TextOverlay.TextOccurrence.LastPage && IsLastPage(ctx)) ||
                        (overlay.Occurrence == TextOverlay.TextOccurrence.AllButFirstPage && !IsFirstPage(ctx)))
                    {
                        if (overlay.ContainsTotalPacketPagesVariable())
                        {
                            // Must defer this text build to PacketCreator
                            ctx._deferredOverlays.Add(ctx, overlay);
                        }
                        else
                        {
                            using (var text = overlay.BuildPDFText(ctx))
                            {
                                page.Content.AddElement(text);
                                textPresent = true;
                            }
                        }
                    }
                }

                return textPresent;
            }
            catch (LibraryException ex)
            {
                Meldanix.Logging.ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        /// <summary>
        /// Used once the packet total is known. Every matching overlay is drawn directly and none
        /// is deferred.
        /// </summary>
        public Boolean ApplyToPage(Page page, TextOverlay.Context ctx, Int32 totalPages)
        {
            try
            {
                Boolean textPresent = false;

                // Overlays can be restricted to first/last page of doc and/or fragment
                foreach (var overlay in this)
                {
                    if (overlay.Occurrence == TextOverlay.TextOccurrence.EveryPage ||
                        (overlay.Occurrence == TextOverlay.TextOccurrence.FirstPage && IsFirstPage(ctx)) ||
                        (overlay.Occurrence == TextOverlay.TextOccurrence.LastPage && IsLastPage(ctx)) ||
                        (overlay.Occurrence == TextOverlay.TextOccurrence.AllButFirstPage && !IsFirstPage(ctx)))
                    {
                        using (var text = overlay.BuildPDFText(ctx, totalPages))
                        {
                            page.Content.AddElement(text);
                            textPresent = true;
                        }
                    }
                }

                return textPresent;
            }
            catch (LibraryException ex)
            {
                Meldanix.Logging.ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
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

                    // All Overlays must be disposable to be in the list.
                    foreach (var item in this)
                    {
                        item.Dispose();
                    }
                }
            }
        }

        #endregion

        protected abstract Boolean IsFirstPage(TextOverlay.Context ctx); // inspect overlay requirements to determine if page in fragment or item is first
        protected abstract Boolean IsLastPage(TextOverlay.Context ctx);  // inspect overlay requirements to determine if page in fragment or item is last

        private Boolean _isDisposed;
        //
        // End PATTERN 3
        //
    }


    public class GlobalTextOverlayList : TextOverlayList
    {
        protected override Boolean IsFirstPage(TextOverlay.Context ctx)
        {
            return ctx._nCurPacketPage == 0; // simply first page in packet
        }

        /// <summary>
        /// Packet-level overlays never match LastPage, because the packet length is unknown while
        /// pages are being applied.
        /// </summary>
        protected override Boolean IsLastPage(TextOverlay.Context ctx)
        {
            return false;
        }
    }


    public class FragmentTextOverlayList : TextOverlayList
    {
        protected override Boolean IsFirstPage(TextOverlay.Context ctx)
        {
            return ctx._nCurFragmentPage == 0; // current page is zero (first) page in fragment
        }

        protected override Boolean IsLastPage(TextOverlay.Context ctx)
        {
            // The page is last when its one-based number equals the total. A total of 0 never
            // matches.
            return ctx._nCurFragmentPage + 1 == ctx._nCurFragmentTotalPages; // last page in fragment
        }
    }


    public class ItemTextOverlayList : TextOverlayList
    {
        protected override Boolean IsFirstPage(TextOverlay.Context ctx)
        {
            return ctx._nCurItemPage == 0; // first page of doc/item
        }

        protected override Boolean IsLastPage(TextOverlay.Context ctx)
        {
            return ctx._nCurItemPage + 1 == ctx._nCurItemTotalPages; // last page of doc/item
        }
    }
}
