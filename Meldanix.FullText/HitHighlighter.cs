/*
 * Produces search-hit highlighted views of a stored document rendition. Execute resolves the
 * request's full-text UID to an index object, an index and a rendition, then branches. Paginated
 * files are served one page at a time: pageFinder picks the target page from the list of hit
 * pages, the page is rendered as JPEG with hit rectangles marked, and the result is cached in the
 * session's highlighter cache map under "UID,page". Other files are highlighted whole by the
 * engine into a temporary file that is returned as TIFF bytes. After an original request,
 * QueueSurroundingPages evicts distant cached pages and starts rendering the neighbouring hit
 * pages.
 */
using Meldanix.Common.Core.IDOL;
using Meldanix.Core;
using Meldanix.Drawing;
using Meldanix.FullText.Models;
using Meldanix.Rendering;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace Meldanix.FullText
{
    /// <summary>
    /// Class handles compatibility highlighting requests from GetDocumentView api.
    /// </summary>
    internal class HitHighlighter
    {
        /// <summary>
        /// Supplies the full-text index for a catalog ID; Execute and GetPagesWithHits both fail
        /// with an exception when it returns null.
        /// </summary>
        private IFullTextRepository _indexRepository;
        /// <summary>
        /// Finds hit pages, hit rectangles on one page, and whole-file highlights for non-paginated
        /// content.
        /// </summary>
        private IFullTextEngine _engine;
        /// <summary>
        /// Session of the latest Execute call; the rendition lookup and the render helpers read it,
        /// so it holds a value only after Execute has assigned it.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Internal constructor to allow this to be created within the agent host project
        /// but not accessible for other libraries.
        /// </summary>
        /// <param name="indexRepository"></param>
        /// <param name="engine"></param>
        internal HitHighlighter(IFullTextRepository indexRepository, IFullTextEngine engine)
        {
            _indexRepository = indexRepository;
            _engine = engine;
        }

        /// <summary>
        /// Executes the CompatibilityHighlightRequest
        /// </summary>
        /// <param name="session"></param>
        /// <param name="request"></param>
        /// <returns></returns>
        public CompatibilityHighlightResult Execute(Session session, CompatibilityHighlightRequest request)
        {
            var retVal = new CompatibilityHighlightResult();
            // The UID is parsed into document ID, revision, file type and identifier type, and
            // every lookup below depends on these parts.
            var contentIdentifier = request.FullTextUID.ToIdentifier();
            var dataAccess = new DataAccess(session.DataSourceName);
            // The row found here supplies CatalogID, which selects the index, and FtObjectID,
            // which names the document inside that index.
            var result = dataAccess.GetFullTextObjectID(contentIdentifier.ID, contentIdentifier.RevisionID, contentIdentifier.FileTypeID);
            // Assigned before the rendition lookup and the helper calls that read the field.
            _session = session;
            if (result == null)
            {
                throw new InvalidOperationException("Unable to locate the associated object ID within the index.");
            }

            var index = _indexRepository.GetIndex(session, result.CatalogID);
            if (index == null)
            {
                throw new ApplicationException($"Unable to locate index for type ID {contentIdentifier.TypeID}.");
            }

            // The cast gives null when the rendition entry is not a Rendition, and the next check
            // turns that into an exception.
            var rendition = Document.FromID(_session, contentIdentifier.ID).Revisions[contentIdentifier.RevisionID].Renditions[contentIdentifier.FileTypeID] as Rendition;
            if (rendition == null)
            {
                throw new ApplicationException("Unable to view this rendition.");
            }

            // Paginated files take the per-page path with navigation and caching; every other
            // identifier type is highlighted as a whole file.
            switch (contentIdentifier.IdentifierType)
            {
                case ContentIndexIdentifier.ContentIndexIdentifierType.PaginatedFile:
                    // pageFinder reads this list as sorted ascending, taking its first element as
                    // the first hit page and its last element as the last hit page.
                    var pagesWithHits = GetPagesWithHits(_session, request);
                    // When no page has a hit, the first, last and total fields keep their
                    // defaults.
                    if (pagesWithHits.Count > 0)
                    {
                        retVal.FirstPageWithHit = pagesWithHits.First();
                        retVal.LastPageWithHit = pagesWithHits.Last();
                        retVal.TotalPagesWithHits = pagesWithHits.Count;
                    }
                    // Every navigation except NoNavigation moves relative to a current page, so
                    // that page must be supplied.
                    if ((request.Navigation != HighlightNavigation.NoNavigation) && (request.CurrentPage == null))
                    {
                        throw new ApplicationException("Only the 'Initial' call can request a highlight without providing the 'CurrentPage'.");
                    }
                    // For NoNavigation the current page defaults to 0 and pageFinder jumps to the
                    // first hit. With hits [3,7,9], NextPage from 7 gives page 9 with a hit, and
                    // NextPage from 9 stays on 9 with HasHit false.
                    var navigation = pageFinder(pagesWithHits, request.CurrentPage.GetValueOrDefault(), request.Navigation);
                    // The initial call clears the whole highlighter map, so no page cached for an
                    // earlier search can be served for this one.
                    if (request.Navigation == HighlightNavigation.NoNavigation)
                    {
                        //["If nothing passed in"]["Cache map attribute is not passed in"]
                        session.Cache.RemoveItem(CacheKey.HighlighterCache, true);
                        Log.WriteDebug("Rendering highlights for document {0}", request.FullTextUID);
                    }
                    CachedHighlight cachedData;
                    // Entries are keyed "UID,page", for example "uid,7". The same format is used
                    // when storing here and when evicting in QueueSurroundingPages.
                    bool locatedInCache = session.Cache.TryGetValueFromCacheMap(
                        CacheKey.HighlighterCache,
                        $"{request.FullTextUID},{navigation.Page}",
                        out cachedData);
                    // Only original requests reuse a cached page. Other requests render the page
                    // again and replace the cache entry.
                    if (request.IsOriginal && locatedInCache && cachedData != null)
                    {
                        // GetResults returns a task, and .Result blocks until the cached rendering
                        // has finished.
                        retVal = (CompatibilityHighlightResult)cachedData.GetResults(session).Result;
                        //["If page is located in cache"]
                        //Queue the surrounding pages while we process this request
                        QueueSurroundingPages(session, pagesWithHits, (int)navigation.Page, request.FullTextUID, request.FullTextSearchString);
                        return retVal;
                    }
                    //["If nothing passed in"]["Cache map attribute is not passed in"]["Page is not in cache"] 
                    //OR ["If nothing passed in"]["Cache map attribute is passed in"]
                    List<IImageModification> highlights = new List<IImageModification>();
                    // A page without a hit is still rendered, but its highlight list stays empty,
                    // so renderHighlights takes the plain-image path.
                    if (navigation.HasHit)
                    {
                        // The engine returns the rectangles on this page that match the search
                        // string, and each one becomes a markup highlight.
                        List<System.Drawing.Rectangle> matchingCoordinates = _engine.GetMatchingPaginatedCoordinates(index, result.FtObjectID, navigation.Page, request.FullTextSearchString, contentIdentifier);
                        if (matchingCoordinates.Count > 0)
                        {
                            foreach (var b in matchingCoordinates)
                            {
                                highlights.Add(b.GetMarkupHighlight());
                            }
                        }
                    }
                    //Render the document page.
                    renderPaginatedDocument(rendition, request, navigation, highlights, retVal);
                    //Finally, since we've gone through the trouble of rendering out the page, cache it.
                    session.Cache.AddOrReplaceInCacheMap(
                        CacheKey.HighlighterCache,
                        $"{request.FullTextUID},{navigation.Page}",
                        new CachedHighlight(this, request.FullTextUID, (int)navigation.Page, request.FullTextSearchString) { Results = retVal });
                    //Finaly queue surrounding pages if we just returned one of the original pages.
                    if (request.IsOriginal)
                    {
                        // This runs after the current page is cached. Eviction keeps the current
                        // page number, so the entry just stored survives.
                        QueueSurroundingPages(session, pagesWithHits, (int)navigation.Page, request.FullTextUID, request.FullTextSearchString);
                    }
                    break;
                default:
                    // The document stream is disposed once the engine has written its highlighted
                    // copy to a temporary path.
                    using (var documentStream = Utilities.GetDocumentStream(_session, rendition))
                    {
                        var highlightPath = _engine.HighlightStandard(index, result.FtObjectID, request.FullTextSearchString, documentStream);
                        // The temporary file is read fully into memory before it is deleted.
                        // RenderedPage is set to 0 for whole-file results.
                        retVal.RenderedFile = File.ReadAllBytes(highlightPath);
                        retVal.DisplayType = DisplayType.FileTypeTIFF;
                        retVal.RenderedPage = 0;
                        Utilities.CleanupTempFile(highlightPath);
                    }
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Works out the first, next, previous and last hit pages around page. It drops cached
        /// entries for any other page, then creates entries for those neighbours and starts
        /// rendering them. With hits [2,5,8,11] and page 5, pages 2, 5, 8 and 11 are kept and all
        /// others are evicted.
        /// </summary>
        private void QueueSurroundingPages(Session session, List<int> pagesWithHits, int page, string identifier, string searchString)
        {
            var firstPage = pageFinder(pagesWithHits, page, HighlightNavigation.FirstPage);
            var nextPage = pageFinder(pagesWithHits, page, HighlightNavigation.NextPage);
            var prevPage = pageFinder(pagesWithHits, page, HighlightNavigation.PrevPage);
            var lastPage = pageFinder(pagesWithHits, page, HighlightNavigation.LastPage);

            // The map is fetched so that its entries can be scanned for eviction.
            session.Cache.TryGetCacheMap(CacheKey.HighlighterCache, out var cache, true);

            //Go through cached pages, evict anything that isn't close to the current page
            foreach (var key in cache.Keys)
            {
                var item = cache[key] as CachedHighlight;
                // A neighbour without a hit keeps the current page as its Page, so comparing page
                // numbers alone still keeps the right set.
                if (item != null && item.PageNumber != firstPage.Page && item.PageNumber != nextPage.Page
                    && item.PageNumber != prevPage.Page && item.PageNumber != lastPage.Page
                    && item.PageNumber != page)
                {
                    // The removal key is rebuilt from the entry's own identifier and page number,
                    // in the same "UID,page" format used when storing.
                    session.Cache.TryRemoveFromCacheMap(CacheKey.HighlighterCache, $"{item.DocumentIdentifier},{item.PageNumber}");
                }
            }
            // A neighbour is queued only when pageFinder reports a hit. The factory builds a new
            // CachedHighlight for the key, and rendering starts only when the call returns true
            // with the entry in item1.
            if ((firstPage.HasHit) && session.Cache.GetOrReplaceIfTypeDifferentInCacheMap(
                CacheKey.HighlighterCache,
                $"{identifier},{firstPage.Page}",
                (k, ck) => new CachedHighlight(this, identifier, (int)firstPage.Page, searchString),
                out var item1))
            {
                // The returned task is not awaited, so rendering carries on after this method
                // returns; the same holds for the three calls below.
                item1.RenderPage(session).ConfigureAwait(false);
            }
            if ((nextPage.HasHit) && session.Cache.GetOrReplaceIfTypeDifferentInCacheMap(
                CacheKey.HighlighterCache,
                $"{identifier},{nextPage.Page}",
                (k, ck) => new CachedHighlight(this, identifier, (int)nextPage.Page, searchString),
                out var item2))
            {
                item2.RenderPage(session).ConfigureAwait(false);
            }
            if ((prevPage.HasHit) && session.Cache.GetOrReplaceIfTypeDifferentInCacheMap(
                CacheKey.HighlighterCache,
                $"{identifier},{prevPage.Page}",
                (k, ck) => new CachedHighlight(this, identifier, (int)prevPage.Page, searchString),
                out var item3))
            {
                item3.RenderPage(session).ConfigureAwait(false);
            }
            if ((lastPage.HasHit) && session.Cache.GetOrReplaceIfTypeDifferentInCacheMap(
                CacheKey.HighlighterCache,
                $"{identifier},{lastPage.Page}",
                (k, ck) => new CachedHighlight(this, identifier, (int)lastPage.Page, searchString),
                out var item4))
            {
                item4.RenderPage(session).ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Repeats Execute's object, index and rendition lookups using the session passed in rather
        /// than the field, then asks the engine which pages contain the search string.
        /// </summary>
        public List<int> GetPagesWithHits(Session session, CompatibilityHighlightRequest request)
        {
            var contentIdentifier = request.FullTextUID.ToIdentifier();
            var dataAccess = new DataAccess(session.DataSourceName);
            var result = dataAccess.GetFullTextObjectID(contentIdentifier.ID, contentIdentifier.RevisionID, contentIdentifier.FileTypeID);
            if (result == null)
            {
                throw new InvalidOperationException("Unable to locate the associated object ID within the index.");
            }

            var index = _indexRepository.GetIndex(session, result.CatalogID);
            if (index == null)
            {
                throw new ApplicationException($"Unable to locate index for type ID {contentIdentifier.TypeID}.");
            }
            var rendition = Document.FromID(session, contentIdentifier.ID).Revisions[contentIdentifier.RevisionID].Renditions[contentIdentifier.FileTypeID] as Rendition;
            if (rendition == null)
            {
                throw new ApplicationException("Unable to view this rendition.");
            }
            // Here the engine receives the index location, whereas the highlighting calls receive
            // the index object.
            return _engine.GetPagesWithHits(index.Location, result.FtObjectID, request.FullTextSearchString, contentIdentifier);
        }

        /// <summary>
        /// Maps a navigation command to a target page. Page starts as currentPage, so a miss leaves
        /// the caller on the same page, and with no hits at all every command returns HasHit false.
        /// </summary>
        private PageFinderResult pageFinder(List<int> pagesWithHits, int currentPage, HighlightNavigation navigation)
        {
            var retVal = new PageFinderResult();
            retVal.Page = currentPage;
            if (pagesWithHits.Count == 0)
            {
                retVal.HasHit = false;
                return retVal;
            }
            switch (navigation)
            {
                case HighlightNavigation.CurrentPage:
                    // Stays on the given page and reports whether it has a hit; with hits [3,7],
                    // current page 4 gives false.
                    retVal.HasHit = pagesWithHits.Contains(currentPage);
                    break;
                // NoNavigation is handled exactly like FirstPage.
                case HighlightNavigation.NoNavigation:
                case HighlightNavigation.FirstPage:
                    retVal.HasHit = true;
                    retVal.Page = pagesWithHits[0];
                    break;
                case HighlightNavigation.LastPage:
                    retVal.HasHit = true;
                    retVal.Page = pagesWithHits[pagesWithHits.Count - 1];
                    break;
                case HighlightNavigation.PrevPage:
                    // Takes the last hit below the current page. With hits [3,7,9], current 8
                    // gives 7, while current 3 finds nothing (-1) and stays on 3.
                    var prevIndex = pagesWithHits.FindLastIndex(p => p < currentPage);
                    if (prevIndex == -1)
                    {
                        retVal.HasHit = false;
                        retVal.Page = currentPage;
                        break;
                    }
                    retVal.HasHit = true;
                    retVal.Page = pagesWithHits[prevIndex];
                    break;
                case HighlightNavigation.NextPage:
                    // Takes the first hit above the current page. With hits [3,7,9], current 4
                    // gives 7, while current 9 finds nothing and stays on 9.
                    var nextIndex = pagesWithHits.FindIndex(p => p > currentPage);
                    if (nextIndex == -1)
                    {
                        retVal.HasHit = false;
                        retVal.Page = currentPage;
                        break;
                    }
                    retVal.HasHit = true;
                    retVal.Page = pagesWithHits[nextIndex];
                    break;
            }
            // A navigation value with no case leaves Page as currentPage and HasHit as
            // constructed.
            return retVal;
        }

        /// <summary>
        /// Render a page of a paginated document
        /// </summary>
        /// <param name="rendition"></param>
        /// <param name="request"></param>
        /// <param name="page"></param>
        /// <param name="highlights"></param>
        /// <param name="result"></param>
        private void renderPaginatedDocument(Rendition rendition, CompatibilityHighlightRequest request, PageFinderResult page, List<IImageModification> highlights, CompatibilityHighlightResult result)
        {
            // The page is requested as TIFF. Compression quality is set only when the caller
            // supplied one.
            var pageProperties = new GetPageProperties();
            pageProperties.GeneralProperties.PageNumber = page.Page;
            if (request.Compression.HasValue)
            {
                pageProperties.ImageProperties.CompressionQuality = (long)request.Compression.Value;
            }
            pageProperties.GeneralProperties.ContentType = ContentType.TIFF;
            // The page data is disposed after renderHighlights has copied the image bytes into
            // result.
            using (var pageData = new DocumentDataProvider(_session).GetPage(rendition, page.Page, pageProperties))
            {
                renderHighlights(pageData, highlights, result);
            }


            var queryParameters = new DocumentProperties.QueryParameters();
            // XLS and PPT renditions need this flag for the rendering info to include their page
            // count.
            if (rendition.FileType.FileTypeID == FileTypes.XLS ||
               rendition.FileType.FileTypeID == FileTypes.PPT)
            {
                queryParameters.GetPageCountForOLE = true;
            }
            var docProps = DocumentProperties.GetDocumentProperties(_session, rendition, DocumentProperties.QueryFlags.GetRenderingInfo, queryParameters);
            // TotalPages comes from the rendition's rendering info, not from the hit list.
            result.TotalPages = (int)docProps.RenderingInfo.PageCount;
            result.DisplayType = DisplayType.CompatibilityDownconvert;
            result.RenderedPage = (int)page.Page;
        }
        /// <summary>
        /// Both paths store JPEG bytes in result.RenderedFile, although the page was requested as
        /// TIFF.
        /// </summary>
        private void renderHighlights(PageData pageData, List<IImageModification> highlights, CompatibilityHighlightResult result)
        {
            if (highlights.Count > 0)
            {
                using (var redaction = RenderEngine.GetRedactionRenderer())
                {
                    redaction.SaveFormat = ImageFileType.JPEG;
                    redaction.SaveFormatExtension = "jpg";
                    // Markup entries are built for the page stream. Only the first entry's
                    // modified stream is read, after ProcessRedactions has drawn the highlights
                    // into it.
                    var markupList = pageData.Stream.GetMarkupList(highlights);
                    redaction.ProcessRedactions(markupList, true, false, false);
                    // The modified stream is disposed once it has been copied into a byte array.
                    using (markupList[0].StreamToBeModified)
                    {
                        result.RenderedFile = StreamUtils.CopyStreamToByteArray(markupList[0].StreamToBeModified);
                    }
                }
            }
            else
            {
                // Without highlights the page is decoded and re-encoded as JPEG, so both paths
                // return the same format.
                using (var highlightedImage = RenderEngine.Image.FromStream(pageData.Stream))
                {
                    var saveProps = new ImageSaveProps() { FileType = ImageFileType.JPEG };
                    result.RenderedFile = highlightedImage.SaveToMemory(saveProps);
                }
            }
        }
    }
}
