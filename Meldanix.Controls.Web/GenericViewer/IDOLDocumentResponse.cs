/*
 * Holds the highlight-navigation state for one document between requests: the list of pages with
 * hits, the current page, and page data already fetched, keyed by page number. The first
 * GetPageResponse call runs Initialize, which sends the page-data and page-list requests in one
 * batched service call. Later calls choose a target page from the hit list according to the
 * navigation value, then reuse stored data or fetch it. RequestNewImageStream refetches a page
 * without consulting or updating the stored data.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.IDOL;
using Meldanix.Public;
using static Meldanix.Applications.Web.MeldanixWebUtility;

namespace Meldanix.Controls.Web.GenericViewer
{
    internal class IDOLDocumentResponse
	{
		private long _documentId { get; set; }
		private long _revisionId { get; set; }
		private long _renditionId { get; set; }

		private string _searchString { get; set; }
        private long _idolFlags { get; set; }

		/// <summary>
		/// Set by GetPageResponse before Initialize runs, which sends it as the starting page.
		/// </summary>
		private long _currentPage = 0;
		private bool _initialized = false;

		private List<long> _pageHits { get; set; }
		
		private Dictionary<long, IDOLDocumentHandler.IDOLPageDataResponse> _pageDataResponses = new Dictionary<long, IDOLDocumentHandler.IDOLPageDataResponse>();

        private static SoaAccessor _soa = SoaAccessor.Instance;


        internal IDOLDocumentResponse(long documentId, long revisionId, long renditionId, string searchPattern, long idolFlags)
        {
            this._documentId = documentId;
            this._revisionId = revisionId;
            this._renditionId = renditionId;

            this._searchString = searchPattern;
            this._idolFlags = idolFlags;
        }

        private IDOLDocumentHandler.IDOLPageDataResponse Initialize(HighlightNavigation navigation)
        {
            IRequestList requestList = _soa.CreateRequestList();
            IDOLDocumentHandler.IDOLPageDataRequest pageDataRequest = new IDOLDocumentHandler.IDOLPageDataRequest(_documentId, _revisionId, _renditionId, _searchString, _currentPage, navigation, _idolFlags);
            IRequest pageRequest = pageDataRequest.GetIRequest();
            // Both requests go in one list so a single ExecuteRequestList call answers them;
            // responses are matched by each request's Guid.
            requestList.Add(pageRequest);

            string autonomyID = string.Format("{0},{1},{2}", _documentId, _revisionId, _renditionId);
			IRequest pageListRequest = _soa.CreateRequest("CANVAS", @"Core\Viewer\GetIDOLPageList");
            pageListRequest.AddParameter("AutonomyID", autonomyID);
            pageListRequest.AddParameter("HighlightTerm", _searchString);
			requestList.Add(pageListRequest);

            IResponseList responseList = _soa.ExecuteRequestList(requestList);


			IResponse pageResponse = responseList.GetResponse(pageRequest.Guid);
			IDOLDocumentHandler.IDOLPageDataResponse idolPageDataResponse = new IDOLDocumentHandler.IDOLPageDataResponse(pageResponse.Parameters);
			// Stored under the page the service returned, which can differ from the requested one.
			_pageDataResponses.Add(idolPageDataResponse.PageID, idolPageDataResponse);

			IResponse pageListResponse = responseList.GetResponse(pageListRequest.Guid);
			object pagesOut = pageListResponse.Parameters.Values["pages"];
			_pageHits = new List<long>();
			if (pagesOut != null)
			{
				string pageString = pagesOut.ToString();
				if (StringUtils.IsNotNullOrEmpty(pageString))
				{
					// A value such as "3,7,12" becomes [3, 7, 12]; a missing or empty value leaves
					// the list empty.
					_pageHits = pageString.Split(',').Select(page => Convert.ToInt64(page)).ToList();
				}
			}
			// Set only after both responses were parsed, so an exception earlier leaves the object
			// uninitialized for the next call.
			_initialized = true;

			return idolPageDataResponse;
        }


        private IDOLDocumentHandler.IDOLPageDataResponse RequestPageData(long pageNumber, HighlightNavigation navigation)
        {
            IDOLDocumentHandler.IDOLPageDataRequest idolPageDataRequest = new IDOLDocumentHandler.IDOLPageDataRequest(_documentId, _revisionId, _renditionId, _searchString, pageNumber, navigation, _idolFlags);
            return idolPageDataRequest.Execute();
        }

		internal IDOLDocumentHandler.IDOLPageDataResponse GetPageResponse(long currentPage, HighlightNavigation navigation)
		{
			_currentPage = currentPage;
			IDOLDocumentHandler.IDOLPageDataResponse result = null;
			if (!_initialized)
			{
				result = Initialize(navigation);
				
			}
			else
			{
				// Stays 1 for any navigation value without a case below.
				long pageToRequest = 1;
				int searchIndex = -1;
				switch (navigation)
				{
					case HighlightNavigation.First:
					case HighlightNavigation.FirstPage:
						// First and Last throw InvalidOperationException when the hit list is
						// empty.
						pageToRequest = _pageHits.First();
						break;
					case HighlightNavigation.Previous:
						// With hits [3, 7, 12] and current page 7, Previous finds 3 and Next finds
						// 12; from page 12, Next finds nothing and stays on 12. Both searches
						// follow list order, so they give the nearest hit only when the list is
						// ascending.
						searchIndex = _pageHits.FindLastIndex(p => p < currentPage);
						if (searchIndex == -1)
						{
							pageToRequest = currentPage;
						}
						else
						{
							pageToRequest = _pageHits[searchIndex];
						}
						break;
					case HighlightNavigation.Next:
						searchIndex = _pageHits.FindIndex(p => p > currentPage);
						if (searchIndex == -1)
						{
							pageToRequest = currentPage;
						}
						else
						{
							pageToRequest = _pageHits[searchIndex];
						}
						break;
					case HighlightNavigation.Reset:
						pageToRequest = currentPage;
						break;
					case HighlightNavigation.Last:
						pageToRequest = _pageHits.Last();
						break;

				}


				 if (!_pageDataResponses.ContainsKey(pageToRequest))
					{
						// The target is already chosen here, so the page is requested with Reset
						// rather than the caller's navigation.
						result = RequestPageData(pageToRequest, HighlightNavigation.Reset);
						_pageDataResponses.Add(pageToRequest, result);
					}

					else
					{
						result = _pageDataResponses[pageToRequest];
					}
			}
			return result;
        }

        /// <summary>
        /// Always sends a new request for the page of the given response; the result is not stored
        /// in the page dictionary.
        /// </summary>
        internal IDOLDocumentHandler.IDOLPageDataResponse RequestNewImageStream(IDOLDocumentHandler.IDOLPageDataResponse response)
        {
            IDOLDocumentHandler.IDOLPageDataResponse newData = null;
            newData = RequestPageData(response.PageID, HighlightNavigation.Reset);

            return newData;
        }
	}
	
}
