/*
 * Serves pages, cross references, document properties and text search for dynamic documents whose
 * rendition holds a single page record. Every operation builds a new CoreDynamicDocument from that
 * first page and the session, then asks it for the data it needs: a file path per requested page,
 * a cross reference URL for a point, the page count, or a series of text hits. Pages come back as
 * read-only TIFF file streams. Search hits are gathered into DynamicDocTextSearchResults, a list
 * with a movable cursor that also serves as its own enumerator.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Text;
using Meldanix.Drawing;
using Meldanix.Types;

namespace Meldanix.Core
{
    public sealed partial class DocumentDataProvider
    {
        private class DynamicDocPageHandler : PageHandler
        {
            public const int MAX_PATH = 260;
            public const int MAX_BUFFER = 256;

            /// <summary>
            /// Initializes a new instance of the <see cref="DynamicDocPageHandler"/> class.
            /// </summary>
            public DynamicDocPageHandler(ISessionContext sessionContext, IRenditionContext renditionContext)
                : base(sessionContext, renditionContext, ContentType.TiffImage)
            {
            }

            /// <inheritdoc/>
            public override PageHandlerResults GetPage(IGetPageProperties properties)
            {
                String fileUrl = default(String);

                // in this dynamic doc there is only 1 page in the document object for the dynamic doc, use this page to reference the page array
                DocumentPage curPage = _renditionContext.Rendition.Pages[0];

                CoreDynamicDocument dynamicDocument = new CoreDynamicDocument(curPage, _sessionContext.Session);
                // The requested page number is read through Value, so a request without a page
                // number throws; the first page's offset locates the dynamic document. A failed
                // lookup or an empty path yields empty results, which mark the page as not there.
                if (!dynamicDocument.GetPageData((int)curPage.Offset, (int)properties.GeneralProperties.PageNumber.Value, out fileUrl) ||
                    StringUtils.IsNullOrEmpty(fileUrl))
                {
                    return new PageHandlerResults();
                }

                // The file is opened for reading with read sharing and handed to PageData, which
                // then holds the stream; the result is tagged as TIFF with the requested page
                // number.
                return new PageHandlerResults(new PageData(new System.IO.FileStream(fileUrl, System.IO.FileMode.Open,
                                                    System.IO.FileAccess.Read, System.IO.FileShare.Read, 4096, System.IO.FileOptions.None), ExtensionString.tiff)
                                                    {GeneralProperties = {PageNumber = (int)properties.GeneralProperties.PageNumber.Value,
                                                                          ContentType = "image/tiff"}});
            }

            /// <inheritdoc/>
            public override CrossReferenceResults CrossReference(CrossReferenceProperties properties)
            {
                // The URL starts empty and is filled by reference; it stays empty when the point
                // has no cross reference.
                string xrefurl = string.Empty;
                DocumentPage curPage = _renditionContext.Rendition.Pages[0];
                CoreDynamicDocument dynamicDocument = new CoreDynamicDocument(curPage, _sessionContext.Session);
                dynamicDocument.GetCrossReference((int)properties.XOffset, (int)properties.YOffset, curPage.Offset, properties.PageNumber, ref xrefurl);
                // Only a non-empty URL runs a text cross reference; otherwise an empty result is
                // returned.
                if (!StringUtils.IsNullOrEmpty(xrefurl))
                {
                    return Meldanix.Core.CrossReference.ExecuteTextCrossReference(_renditionContext.Rendition.Document, xrefurl, 0);
                }
                return new CrossReferenceResults();
            }

            /// <inheritdoc/>
            public override void GetDocumentProperties(DocumentProperties properties, DocumentProperties.QueryParameters queryParameters)
            {
                // Dynamic documents never offer their native format. The page count comes from the
                // dynamic document rather than from the rendition, which holds only one page
                // record.
                if (FlagUtility.IsFlagSet(properties.Flags, DocumentProperties.QueryFlags.Rendering))
                {
                    properties.RenderingInfo.AllowNativeFormat = false;

                    DocumentPage curPage = _renditionContext.Rendition.Pages[0];
                    CoreDynamicDocument dynamicDocument = new CoreDynamicDocument(curPage, _sessionContext.Session);
                    properties.RenderingInfo.PageCount = dynamicDocument.GetPageCount(curPage.Offset);
                }

                if (FlagUtility.IsFlagSet(properties.Flags, DocumentProperties.QueryFlags.Display))
                {
                    // Text search is always advertised when display information is requested.
                    properties.DisplayInfo.TextSearch = true;
                }
            }

            /// <inheritdoc/>
            public override ITextSearchResults TextSearch(TextSearchProperties properties)
            {
                List<TextSearchItem> results = new List<TextSearchItem>();
                
                int dynHits = 0;
                RECT hitbounds = new RECT();
                Rectangle hitBoundsRect;
                // The search call takes a state code: the first call starts the search and later
                // calls continue it.
                const int BEGIN_SEARCH = 1;
                const int NEXT_SEARCH = 2;

                int state = BEGIN_SEARCH;

                // In this dynamic doc there is only 1 page in the document object for the dynamic doc, use this page to reference the page array
                DocumentPage curPage = _renditionContext.Rendition.Pages[0];

                CoreDynamicDocument dynamicDocument = new CoreDynamicDocument(curPage, _sessionContext.Session);
                String searchString = properties.SearchString;
                bool caseSensitive = properties.CaseSensitive;
                // The loop runs while the call returns 0. Each pass turns the edge-based hit
                // bounds into a rectangle, so Left 10, Top 20, Right 110, Bottom 45 becomes a 100
                // by 25 box at (10, 20).
                while (dynamicDocument.GetTextSearchHits(searchString, caseSensitive, state, ref dynHits, ref hitbounds) == 0)
                {
                    hitBoundsRect = new Rectangle( hitbounds.Left,
                                    hitbounds.Top,
                                    hitbounds.Right - hitbounds.Left,
                                    hitbounds.Bottom - hitbounds.Top );
                    // The hit counter filled by the search call becomes the item's first argument,
                    // and the box gives its position and size.
                    TextSearchItem tsi = new TextSearchItem( dynHits, 0, 0, 0, searchString, hitBoundsRect.Left, hitBoundsRect.Top, new Size(hitBoundsRect.Width, hitBoundsRect.Height));
                    results.Add(tsi);
                    // After the first hit, every further call continues the same search.
                    state = NEXT_SEARCH;
                }

                return new DynamicDocTextSearchResults(results);
            }

            private System.IO.FileStream getFileStream()
            {
                var loc = Core.PlatterManagement.Factory.GetRetrieval(_sessionContext.Session).ResolveUrl(_renditionContext.Rendition.Pages[0]);
                return loc.GetLocalFileStream();
            }

            /// <summary>
            /// Holds the hits in order, with a cursor that starts before the first item.
            /// GetNextHit, GetPreviousHit and the generic enumerator all move the same index, so
            /// mixing them shifts each other's position.
            /// </summary>
            internal class DynamicDocTextSearchResults : ITextSearchResults, IEnumerable<ITextSearchItem>, IEnumerator<ITextSearchItem>
            {
                private List<TextSearchItem> _hits;
                private int _currentIndex;

                internal DynamicDocTextSearchResults(List<TextSearchItem> hits)
                {
                    _hits = hits;
                    _currentIndex = -1;
                }

                /// <inheritdoc/>
                public ITextSearchItem GetNextHit()
                {
                    // Stepping past the last hit returns null and leaves the cursor on the last
                    // hit, with no wrap-around; with two hits, calls return hit 0, hit 1, then
                    // null.
                    if (_currentIndex + 1 == _hits.Count)
                    {
                        return null;
                    }

                    _currentIndex++;

                    return ((IEnumerator<ITextSearchItem>)this).Current;
                }

                /// <inheritdoc/>
                public ITextSearchItem GetPreviousHit()
                {
                    // The cursor never moves below 0, so right after the first GetNextHit a
                    // previous call returns null.
                    if (_currentIndex - 1 < 0)
                    {
                        return null;
                    }

                    _currentIndex--;

                    return ((IEnumerator<ITextSearchItem>)this).Current;
                }

                #region IEnumerable Members

                /// <inheritdoc/>
                public IEnumerator<ITextSearchItem> GetEnumerator()
                {
                    // The enumerator is this object, so enumeration continues from wherever the
                    // cursor currently is unless Reset is called first.
                    return this;
                }

                /// <inheritdoc/>
                IEnumerator IEnumerable.GetEnumerator()
                {
                    throw new System.Exception("The method or operation is not implemented.");
                }

                #endregion IEnumerable Members

                #region IEnumerator Members

                /// <inheritdoc/>
                ITextSearchItem IEnumerator<ITextSearchItem>.Current
                {
                    get
                    {
                        // Read before MoveNext or after Reset, the index is -1 and the list
                        // indexer throws ArgumentOutOfRangeException.
                        return _hits[_currentIndex];
                    }
                }

                /// <inheritdoc/>
                public void Dispose()
                {
                    Dispose(isDisposing: true);
                    GC.SuppressFinalize(this);
                }

                /// <summary>
                ///Releases unmanaged and - optionally - managed resources
                /// </summary>
                /// <param name="isDisposing" ><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
                protected virtual void Dispose(bool isDisposing)
                {
                }

                /// <inheritdoc/>
                bool IEnumerator.MoveNext()
                {
                    // Advances only while another hit exists; once at the last hit it stays there
                    // and returns false.
                    if (_currentIndex + 1 < _hits.Count)
                    {
                        _currentIndex++;
                        return true;
                    }

                    return false;
                }

                /// <inheritdoc/>
                void IEnumerator.Reset()
                {
                    // Puts the cursor back before the first hit, which also affects what
                    // GetNextHit returns next.
                    _currentIndex = -1;
                }

                /// <inheritdoc/>
                object IEnumerator.Current
                {
                    get { throw new System.Exception("The method or operation is not implemented."); }
                }

                #endregion IEnumerator Members

                /// <inheritdoc/>
                public long? ReportDocumentID
                {
                    // These results are never tied to a report document.
                    get { return null; }
                }
            }
        }
    }

}
