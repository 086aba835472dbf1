using Datalogics.PDFL;
using System;
using System.Collections.Generic;


namespace Meldanix.PDF
{
    /// <summary>
    /// Holds overlays whose text needs the packet page total, keyed by zero-based packet page,
    /// until that total is known.
    /// </summary>
    public class DeferredTextOverlayList : IDisposable
    {
        public Dictionary<Int32, List<DeferredTextOverlay>> MapPageToOverlays = new Dictionary<Int32, List<DeferredTextOverlay>>();

        /// <summary>
        /// Stores the context by value, but its _pageRect is shared by reference and is disposed
        /// with this list.
        /// </summary>
        public void Add(TextOverlay.Context context, TextOverlay overlay)
        {
            try
            {
                // Keyed by the packet page, so several overlays for one page keep the order in
                // which they were added.
                var pageNumber = context._nCurPacketPage;
                List<DeferredTextOverlay> overlayList;
                if (MapPageToOverlays.ContainsKey(pageNumber))
                {
                    overlayList = MapPageToOverlays[pageNumber];
                }
                else
                {
                    overlayList = new List<DeferredTextOverlay>();
                    MapPageToOverlays[pageNumber] = overlayList;
                }

                var obj = new DeferredTextOverlay
                {
                    Context = context,
                    Overlay = overlay
                };
                overlayList.Add(obj);
            }
            catch (Datalogics.PDFL.LibraryException ex)
            {
                Meldanix.Logging.ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }
        }

        public Boolean HasItems()
        {
            return EnumerableUtils.HasItems(MapPageToOverlays);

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
                    foreach (var entry in MapPageToOverlays)
                    {
                        // Each deferred entry disposes its overlay. The same overlay can appear
                        // under many pages, so it is disposed more than once; Dispose on the
                        // overlay ignores repeat calls.
                        foreach (var item in entry.Value)
                        {
                            // Page rects are disposed here, so callers must hand over a rect that
                            // is not used anywhere else.
                            item.Context._pageRect.Dispose();
                            item.Overlay.Dispose();
                        }

                        entry.Value.Clear();
                    }

                    MapPageToOverlays.Clear();
                }

                this._isDisposed = true;
            }
        }

        #endregion

        private Boolean _isDisposed;
        //
        // End PATTERN 3
        //
    }


    // Enough information to write out a deferred overlay
    public class DeferredTextOverlay
    {
        public TextOverlay.Context Context;
        public TextOverlay Overlay;
    }
}
