/*
 * Supplies overlay bitmaps and their bitmap info for a session, and decides for a rendition
 * whether an overlay applies and which one. The three public getters clamp the requested page with
 * getOverlayPageNumber. setupOverlay then finds or builds a CachedOverlay in a per-data-source
 * CacheMap keyed by overlay ID and page, so each overlay page is loaded from the document store
 * once per data source. Clamping stores each overlay's last page index in a static dictionary
 * shared by all sessions. GetOverlayProperties works separately: it reads the document's
 * OverlayItem and uses shouldForceOverlayForPrinting and shouldAllowOverlay to pick the overlay ID
 * and margins.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Drawing;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    public static class OverlayCache
    {
        /// <summary>
        /// Maps data source name and overlay document ID to its zero-based last page index, so two
        /// data sources with the same overlay ID keep separate entries.
        /// </summary>
        private static ConcurrentDictionary<Tuple<string, long>, long> overlayMaxPages;

        static OverlayCache()
        {
            // Entries are only added, through TryAdd in getOverlayPageNumber, and nothing in this
            // class removes or replaces them, so the first value stored for a key stays.
            overlayMaxPages = new ConcurrentDictionary<Tuple<string, long>, long>();
        }

        /// <summary>
        /// Formats the CacheMap key as overlay ID, then page; for example, overlay 42 page 3 gives
        /// "42-3". CachedOverlay.ID uses the same format.
        /// </summary>
        private const string overlayIDFormat = "{0}-{1}";

        /// <summary>
        /// Obtain BitMapInfoHeader of the overlay
        /// </summary>
        /// <param name="session"></param>
        /// <param name="overlayID"></param>
        /// <returns></returns>
        public static BITMAPINFOHEADER GetOverlayHeader(Session session, long overlayID, long page)
        {
            // Clamping here and again inside setupOverlay gives the same index, since an already
            // clamped page passes through the clamp unchanged.
            long overlayPageNumber = getOverlayPageNumber(session, overlayID, page);
            // The header comes from the cached overlay and no copy of the image is made.
            return setupOverlay(session, overlayID, overlayPageNumber).getBitmapInfoHeader();
        }

        /// <summary>
        /// Obtain a Copy of the Overlay Image
        /// </summary>
        /// <param name="session"></param>
        /// <param name="overlayID"></param>
        /// <returns></returns>
        public static IImage GetOverlayImage(Session session, long overlayID, long page)
        {
            long overlayPageNumber = getOverlayPageNumber(session, overlayID, page);
            // getImage hands back a copy, so the caller may dispose it without affecting the image
            // kept in the cache.
            return setupOverlay(session, overlayID, overlayPageNumber).getImage();
        }

        /// <summary>
        /// Obtain BitMapInfo of the overlay
        /// </summary>
        /// <param name="session"></param>
        /// <param name="overlayID"></param>
        /// <returns></returns>
        public static BITMAPINFO GetOverlayInfo(Session session, long overlayID, long page)
        {
            long overlayPageNumber = getOverlayPageNumber(session, overlayID, page);
            // Returns the BITMAPINFO captured once when the cached overlay was built.
            return setupOverlay(session, overlayID, overlayPageNumber).getBitmapInfo();
        }

        /// <summary>
        /// Get Overlay Properties
        /// </summary>
        /// <param name="rendition"></param>
        /// <param name="properties"></param>
        /// <returns></returns>
        public static Meldanix.Drawing.OverlayProperties GetOverlayProperties(Rendition rendition, IGetPageProperties properties)
        {
            // Returned as is when no overlay applies, so every caller gets a new object whatever
            // the outcome.
            Meldanix.Drawing.OverlayProperties prp = new Meldanix.Drawing.OverlayProperties();
            //don't allow overlay if disposition pending, only do this here because GetOverlayProperties is the only calling
            //method at this point that has access to the rendition object
            OverlayItem item = null;
            // A document destroyed by records management or retention gets no OverlayItem, which
            // leaves item null and skips every overlay setting below.
            if (!rendition.Document.IsDestroyedByRecordsManagement && !rendition.Document.IsDestroyedByDocumentRetention)
            {
                item = rendition.Document.GetOverlayItem();
            }


            if (item != null)
            {
                // An overlay applies when the request turns it on explicitly, or when printing
                // under the system default setting and the item's print or fax flags default it on
                // or require it.
                if (properties.OverlayProperties.OverlaySettings == OverlaySetting.OverlayOn
                    || shouldForceOverlayForPrinting(rendition, properties, item))
                {
                    long overlayID = 0;      // default OverlayID to 0 (None)
                    // None and View both take the view overlay; any enum value not listed leaves
                    // overlayID at 0 and so yields no overlay ID.
                    switch (properties.OverlayProperties.OverlayType)
                    {
                        case OverlayType.None:
                        case OverlayType.View:
                            overlayID = item.OverlayIDView;
                            break;
                        case OverlayType.Print:
                            overlayID = item.OverlayIDPrint;
                            break;
                        case OverlayType.FaxCompatible:
                            overlayID = item.OverlayIDFax;
                            break;
                    }

                    // AllowOverlay and OverlayID are set only for a nonzero ID, so an item with no
                    // overlay for the chosen type leaves them unset, while margins can still be
                    // filled below.
                    if (overlayID != 0)
                    {
                        prp.AllowOverlay = shouldAllowOverlay(rendition, properties, item);
                        prp.OverlayID = overlayID;
                    }

                    // Margins are copied only for display types other than Image: View takes the
                    // view margins, FaxCompatible the fax margins, and every other type, None and
                    // Print included, the print margins.
                    if (rendition.FileType.DisplayType != Meldanix.DisplayType.Image)
                    {
                        if (properties.OverlayProperties.OverlayType == OverlayType.View)
                        {
                            prp.TopMargin = item.TopMarginView;
                            prp.BottomMargin = item.BottomMarginView;
                            prp.LeftMargin = item.LeftMarginView;
                            prp.RightMargin = item.RightMarginView;
                        }
                        else if (properties.OverlayProperties.OverlayType == OverlayType.FaxCompatible)
                        {
                            prp.TopMargin = item.TopMarginFax;
                            prp.BottomMargin = item.BottomMarginFax;
                            prp.LeftMargin = item.LeftMarginFax;
                            prp.RightMargin = item.RightMarginFax;
                        }
                        else
                        {
                            prp.TopMargin = item.TopMarginPrint;
                            prp.BottomMargin = item.BottomMarginPrint;
                            prp.LeftMargin = item.LeftMarginPrint;
                            prp.RightMargin = item.RightMarginPrint;
                        }
                    }
                }
            }
            return prp;
        }

        // Retrieves the page number to pull overlay appropriate overlay. Clamps the requested page to the page count, caching this value,
        // if necessary to avoid repeat queries.
        private static long getOverlayPageNumber(Session session, long overlayID, long requestedPage)
        {
            // The key includes the data source as well as the overlay ID, because the same ID can
            // name different documents in different data sources.
            Tuple<string, long> maxPageKey = Tuple.Create(session.DataSourceName, overlayID);
            if (overlayMaxPages.ContainsKey(maxPageKey))
            {
                // Once an entry is stored, the result is the smaller of the request and the stored
                // last index; with 2 stored, a request of 5 gives 2 and a request of 1 gives 1.
                return Math.Min(requestedPage, overlayMaxPages[maxPageKey]);
            }

            Document overlayDocument = null;
            // Query security is suspended only for the FromID call, so the overlay document loads
            // even when the session could not otherwise query it.
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                overlayDocument = Document.FromID(session, overlayID);
            }
            
            DocumentProperties properties;
            // The rendering properties of the latest revision's default rendition supply the page
            // count; they are read with the BaseOverride and Overlay privileges overridden for
            // this call only.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.BaseOverride, DocumentPrivilege.Overlay }))
            {
                properties = DocumentProperties.GetDocumentProperties(
                    session: session,
                    rend: overlayDocument.DefaultRenditionOfLatestRevision,
                    flags: DocumentProperties.QueryFlags.Rendering,
                    queryParameters: null);
            }

            // Page numbers on the Rendition object are 1-based, so we need to decrement the page
            // count.
            long overlayMaxPage = properties.RenderingInfo.PageCount - 1;
            // Example: a PageCount of 3 makes overlayMaxPage 2, so a request of 5 becomes 2 and a
            // request of -1 becomes 0. With a PageCount of 0 the maximum is -1 and the result is
            // 0.
            long overlayPageNumber = Math.Max(0, Math.Min(requestedPage, overlayMaxPage));

            // If another thread stored a value for this key in the meantime, TryAdd keeps that
            // first value; either way this call returns its own clamped page.
            overlayMaxPages.TryAdd(maxPageKey, overlayMaxPage);
            return overlayPageNumber;
        }

        /// <summary>
        /// Loads one overlay page as a TIFF image for the CachedOverlay constructor. The page is
        /// clamped again here, so callers may pass an unclamped request.
        /// </summary>
        private static IImage getOverlayImage(Session session, long overlayID, long requestedPage, out long overlayPageCount)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
                     

            overlayPageCount = 0;
            DocumentDataProvider dataProvider = new DocumentDataProvider(session);

            Document overlayDocument = null;
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                overlayDocument = Document.FromID(session, overlayID);
            }

            long overlayPageNumber = getOverlayPageNumber(session, overlayID, requestedPage);

            // The request asks for TIFF content at the clamped page, and the same page number is
            // also passed to GetImage directly.
            GetPageProperties overlayPageProperties = new GetPageProperties();
            overlayPageProperties.GeneralProperties.ContentType = ContentType.TiffImage;
            overlayPageProperties.GeneralProperties.PageNumber = overlayPageNumber;

            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.BaseOverride, DocumentPrivilege.Overlay }))
            {
                // Returning from inside the using block still disposes the privilege override
                // after GetImage completes.
                return dataProvider.GetImage(overlayDocument.DefaultRenditionOfLatestRevision, overlayPageNumber, overlayPageProperties, false);
            }
        }

        /// <summary>
        /// Set up the overlay cache map
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <returns></returns>
        private static CacheMap setupCacheMap(string dataSourceName)
        {            
            CacheMap cache;
            // When the data source cache holds no CacheMap, TryAddItem gets a factory for an empty
            // one, and its out value becomes the returned map.
            if (!DataSource.GetCache(dataSourceName).TryGetItem<CacheMap>(CacheKey.OverlayCacheMap, out cache))
            {
                DataSource.GetCache(dataSourceName).TryAddItem<CacheMap>(CacheKey.OverlayCacheMap, () => new CacheMap(), out cache);
            }
            return cache;
        }

        /// <summary>
        /// setup overlay cached object
        /// </summary>
        /// <param name="session"></param>
        /// <param name="overlayID"></param>
        private static CachedOverlay setupOverlay(Session session, long overlayID, long page)
        {
            // Overlays live in the data source's own cache, so separate data sources never share
            // CachedOverlay objects, even for equal IDs.
            CacheMap cache = setupCacheMap(session.DataSourceName);

            long overlayPageNumber = getOverlayPageNumber(session, overlayID, page);

            // generate cache id
            string id = string.Format(overlayIDFormat, overlayID, overlayPageNumber);

            // check to see if key already on map
            CachedOverlay overlay;
            // Lookup, then create: a miss loads the image through the CachedOverlay constructor
            // and stores it under the "ID-page" key, so later calls for the same overlay page
            // reuse it.
            if (!cache.TryGetValue<CachedOverlay>(id, out overlay))
            {
                overlay = new CachedOverlay(session, overlayID, overlayPageNumber);
                cache.TryAdd(id, overlay);
            }
            return overlay;
        }

        /// <summary>
        /// Only a print request with an OverlayItem can force an overlay; viewing requests return
        /// false at the first check.
        /// </summary>
        private static bool shouldForceOverlayForPrinting(Rendition rendition, IGetPageProperties properties, OverlayItem overlayItem)
        {
            // we want to turn the flag on if we have an overlay item AND we're printing
            if (overlayItem == null || !properties.GeneralProperties.ForPrinting) {
                return false;
            }

            // Forcing needs the SystemDefault setting; the caller has already accepted an explicit
            // OverlayOn before calling this method, thanks to the short-circuit ||.
            bool useOverlay = false;
            if (properties != null)
            {
                //Always use the overlay if the user forced it
                if (properties.OverlayProperties.OverlaySettings == OverlaySetting.SystemDefault)
                {
                    // Only Print and FaxCompatible can be forced; View and None fall through to
                    // false even under SystemDefault.
                    if (properties.OverlayProperties.OverlayType == OverlayType.Print
                        || properties.OverlayProperties.OverlayType == OverlayType.FaxCompatible)
                    {
                        // Print requests test the item's print flags and fax requests test its fax
                        // flags.
                        OverlayItem.Flags overlayFlags =
                            properties.OverlayProperties.OverlayType == OverlayType.Print ? overlayItem.PrintFlags :
                                overlayItem.FaxFlags;

                        OverlayItem.Flags defaultOnFlag = OverlayItem.Flags.None;
                        OverlayItem.Flags requiredFlag = OverlayItem.Flags.None;
                        bool supportedDisplayType = true;

                        // Text uses the text flags, while the image, audio, video, Text_Extract
                        // and Archive types use the image flags; any other display type cannot be
                        // forced.
                        switch (rendition.FileType.DisplayType)
                        {
                            case Meldanix.DisplayType.Text:
                                defaultOnFlag = OverlayItem.Flags.TextDefaultOn;
                                requiredFlag = OverlayItem.Flags.TextRequired;
                                break;
                            case Meldanix.DisplayType.Image:
                            case Meldanix.DisplayType.ImageD:
                            case Meldanix.DisplayType.ImageG:
                            case Meldanix.DisplayType.Audio:
                            case Meldanix.DisplayType.AudioWAV:
                            case Meldanix.DisplayType.AudioVOX:
                            case Meldanix.DisplayType.Video:
                            case Meldanix.DisplayType.Video_MP4:
                            case Meldanix.DisplayType.Text_Extract:
                            case Meldanix.DisplayType.Archive:
                                defaultOnFlag = OverlayItem.Flags.ImageDefaultOn;
                                requiredFlag = OverlayItem.Flags.ImageRequired;
                                break;
                            default:
                                supportedDisplayType = false;
                                break;
                        }

                        // Either flag is enough: for example, TextRequired alone on a Text
                        // rendition forces the overlay.
                        if (supportedDisplayType)
                        {
                            // The overlay is used when the required or default-on flag is set.
                            if (Meldanix.Common.FlagUtility.IsFlagSet(overlayFlags, requiredFlag)
                                || Meldanix.Common.FlagUtility.IsFlagSet(overlayFlags, defaultOnFlag))
                            {
                                useOverlay = true;
                            }
                        }
                    }
                }
            }
            return useOverlay;
        }

        /// <summary>
        /// Decides AllowOverlay for GetOverlayProperties. The display type must be in the listed
        /// set, the first-page-only option can veto later pages, and a NotAvailable flag in the
        /// active flag set can veto Image or Text renditions.
        /// </summary>
        private static bool shouldAllowOverlay(Rendition rendition, IGetPageProperties properties, OverlayItem overlayItem)
        {
            if (overlayItem == null)
            {
                return false;
            }

            // Without properties the check runs as viewing with type None, so the view flags are
            // used.
            bool forPrinting = false;
            OverlayType overlayType = OverlayType.None;
            if (properties != null)
            {
                forPrinting = properties.GeneralProperties.ForPrinting;
                overlayType = properties.OverlayProperties.OverlayType;
            }

            Meldanix.DisplayType myDisplayType = rendition.FileType.DisplayType;
            bool useOverlay = true;

            // The same supported set as the forcing check, plus Text; any other display type
            // disallows the overlay outright.
            if (myDisplayType != Meldanix.DisplayType.Text
                    && myDisplayType != Meldanix.DisplayType.Text_Extract
                    && myDisplayType != Meldanix.DisplayType.Image
                    && myDisplayType != Meldanix.DisplayType.ImageD
                    && myDisplayType != Meldanix.DisplayType.ImageG
                    && myDisplayType != Meldanix.DisplayType.Archive
                    && myDisplayType != Meldanix.DisplayType.Audio  
                    && myDisplayType != Meldanix.DisplayType.AudioWAV
                    && myDisplayType != Meldanix.DisplayType.AudioVOX
                    && myDisplayType != Meldanix.DisplayType.Video 
                    && myDisplayType != Meldanix.DisplayType.Video_MP4
                )
            {
                useOverlay = false;
            }
            else if (rendition.Document.DocumentType.Options.AutoDisplayOverlayOnFirstPageOnly)
            {
                // Page numbers above 0 are not the first page and follow OverlayAllPages; a null
                // page number or page 0 keeps the overlay.
                if (properties.GeneralProperties.PageNumber != null)
                {
                    //Interested in first page being overlaid only
                    if (properties.GeneralProperties.PageNumber.Value > 0)
                    {
                        useOverlay = properties.OverlayProperties.OverlayAllPages;
                    }
                }
            }

            if (useOverlay)
            {
                // Viewing reads the view flags; printing reads the fax flags for FaxCompatible and
                // the print flags for every other type.
                OverlayItem.Flags oiLocalFlag = overlayItem.ViewFlags;
                if (forPrinting)
                {
                    if (overlayType == OverlayType.FaxCompatible)
                    {
                        oiLocalFlag = overlayItem.FaxFlags;
                    }
                    else
                    {
                        oiLocalFlag = overlayItem.PrintFlags;
                    }
                }

                // && binds tighter than ||, so this reads as ImageNotAvailable on an Image
                // rendition or TextNotAvailable on a Text rendition; ImageD, ImageG and the other
                // types ignore these flags.
                if (Meldanix.Common.FlagUtility.IsFlagSet(oiLocalFlag, OverlayItem.Flags.ImageNotAvailable) 
                        && myDisplayType == Meldanix.DisplayType.Image
                    || Meldanix.Common.FlagUtility.IsFlagSet(oiLocalFlag, OverlayItem.Flags.TextNotAvailable) 
                        && myDisplayType == Meldanix.DisplayType.Text
                   )
                {
                    useOverlay = false;
                }
            }

            return useOverlay;
        }

        /// <summary>
        /// Holds one decoded overlay page with its BITMAPINFO and header, both read once at
        /// construction so later lookups return them without touching the image again.
        /// </summary>
        private sealed class CachedOverlay : IDisposable
        {
            public string ID
            {
                get
                {
                    return string.Format(overlayIDFormat, mOverlayID, mOverlayPage);
                }
            }

            private bool _disposed = false;
            internal IImage mOverlayImage;
            internal GetPageProperties mPageProperties;
            internal BITMAPINFO mBitmapInfo;
            internal BITMAPINFOHEADER mBitmapInfoHeader;

            #region Constructor and Destructor
            /// <summary>
            /// constructor
            /// </summary>
            /// <param name="session"></param>
            /// <param name="overlayID"></param>
            public CachedOverlay(Session session, long newOverlayID, long newOverlayPage)
            {
                // All loading happens in the constructor, so a failure throws before setupOverlay
                // stores anything in the CacheMap.
                this.mOverlayImage = getOverlayImage(session, newOverlayID, newOverlayPage, out this.mOverlayPage);
                this.mBitmapInfo = this.mOverlayImage.GetInfo();
                this.mBitmapInfoHeader = this.mOverlayImage.GetBitmapInfoHeader();
            }
            /// <summary>
            /// Dispose
            /// </summary>
            public void Dispose()
            {

                // Repeated Dispose calls release the image only once.
                if (!_disposed)
                {
                    if (this.mOverlayImage != null)
                    {
                        this.mOverlayImage.Dispose();
                        this.mOverlayImage = null;
                    }
                    _disposed = true;
                }
            }

            #endregion

            #region public methods

            /// <summary>
            /// get BitmapInfo
            /// </summary>
            /// <returns></returns>
            public BITMAPINFO getBitmapInfo()
            {
                return this.mBitmapInfo;
            }

            /// <summary>
            /// get BitmapInfoheader
            /// </summary>
            /// <returns></returns>
            public BITMAPINFOHEADER getBitmapInfoHeader()
            {
                return this.mBitmapInfoHeader;
            }

            /// <summary>
            /// Return a copy of the Overlay Image
            /// </summary>
            /// <returns></returns>
            public IImage getImage()
            {
                // CreateCopy keeps the cached image unshared, so disposing or changing the
                // returned copy leaves the cache intact.
                return this.mOverlayImage.CreateCopy();
            }
            #endregion
            internal long mOverlayID = -1;
            internal long mOverlayPage = -1;
            internal long mOverlayMaxPage = -1;
        }
    }
}
