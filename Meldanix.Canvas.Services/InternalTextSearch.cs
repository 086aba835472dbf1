/*
 * Exposes a GetHits service method that runs a text search inside one document rendition and
 * reports where the matches lie. The request's IDs select the rendition, the optional flags fill a
 * TextSearchProperties, and a DocumentDataProvider performs the search. Each match becomes a hit
 * Element holding the search string, position, size and page, and the hit list is placed in the
 * response under "hits" whether or not the search succeeded.
 */
using System;
using Meldanix.Services;
using Meldanix.Core;
using Meldanix.Types;
using Meldanix.Core.MedicalRecords;

namespace Meldanix.Canvas.Services
{
    [ServiceClass(typeof(CanvasProvider), "Core\\InternalTextSearch")]
    internal class InternalTextSearch : Meldanix.Services.ServiceClassBase
    {
        [ServiceMethod("GetHits")]
        [ServiceParameter("hits", true, ServiceParameterDirection.Output)]
        [ServiceParameter("docId", true, ServiceParameterDirection.Input)]
        [ServiceParameter("revisionId", false, ServiceParameterDirection.Input)]
        [ServiceParameter("renditionId", false, ServiceParameterDirection.Input)]
        [ServiceParameter("searchString", true, ServiceParameterDirection.Input)]
        [ServiceParameter("columnSearch", false, ServiceParameterDirection.Input)]
        [ServiceParameter("columnSearchStart", false, ServiceParameterDirection.Input)]
        [ServiceParameter("columnSearchEnd", false, ServiceParameterDirection.Input)]
        [ServiceParameter("useColumnIndex", false, ServiceParameterDirection.Input)]
        [ServiceParameter("columnIndexName", false, ServiceParameterDirection.Input)]
        [ServiceParameter("searchType", false, ServiceParameterDirection.Input)]
        [ServiceParameter("caseSensitive", false, ServiceParameterDirection.Input)]
        [ServiceParameter("wildCardSearch", false, ServiceParameterDirection.Input)]
        [ServiceParameter("wholeWordMatch", false, ServiceParameterDirection.Input)]
        private void GetHits()
        {
            // IDs that are not sent default to -1 and are passed on as such to the helper that
            // resolves the rendition.
            long docId = GetRequestProperty("docId", -1L);
            long revisionId = GetRequestProperty("revisionId", -1L);
            long renditionId = GetRequestProperty("renditionId", -1L);
            Rendition docRendition = Meldanix.Core.Canvas.DocumentHelper.GetRenditionFromIds(Session, docId, revisionId, renditionId, false, false);

            bool useColumnSearch = GetRequestProperty("columnSearch", false);
            long columnSearchStart = GetRequestProperty("columnSearchStart", 0L);
            // With no bounds sent, the column range runs from 0 to int.MaxValue, in effect
            // unlimited; the range is copied into the search properties whether or not column
            // search is on.
            long columnSearchEnd = GetRequestProperty("columnSearchEnd", (long)int.MaxValue);
            bool useColumnIndex = GetRequestProperty("useColumnIndex", false);
            string columnIndexName = GetRequestProperty("columnIndexName", "");

            Meldanix.Core.SearchType searchType = default(Meldanix.Core.SearchType);
            // When searchType is absent the enum's default value is used; when present it is
            // parsed case-insensitively, so any casing of a member name is accepted.
            if (SoaRequest["searchType"] != null)
            {
                searchType = (Meldanix.Core.SearchType)Enum.Parse(typeof(Meldanix.Core.SearchType),
                                    SoaRequest["searchType"].ToString(), true);
            }
            bool caseSensitive = GetRequestProperty("caseSensitive", false);
            bool wildCardSearch = GetRequestProperty("wildCardSearch", false);
            bool wholeWordMatch = GetRequestProperty("wholeWordMatch", false);
            string stringToSearch = GetRequestProperty("searchString", string.Empty);

            TextSearchProperties txtSearch = new TextSearchProperties();
            txtSearch.Rendition = docRendition;
            // The search always begins at the first page.
            txtSearch.StartPage = 1;
            txtSearch.SearchString = stringToSearch;
            txtSearch.WildcardSearch = wildCardSearch;
            txtSearch.CaseSensitive = caseSensitive;
            txtSearch.WholeWordMatch = wholeWordMatch;
            txtSearch.ColumnStart = columnSearchStart;
            txtSearch.ColumnEnd = columnSearchEnd;
            txtSearch.SearchType = searchType;

            // The column-index settings are applied only when column search is requested;
            // otherwise useColumnIndex and columnIndexName have no effect.
            if (useColumnSearch)
            {
                txtSearch.UseColumnSearch = useColumnSearch;
                txtSearch.UseColumnIndex = useColumnIndex;
                txtSearch.ColumnIndexName = columnIndexName;
            }

            DocumentDataProvider documentDataProvider = new DocumentDataProvider(Session);
            ITextSearchResults results = null;
            // The list is created before the search so the finally block can return it even when
            // nothing matched or an exception occurred.
            ElementList hits = new ElementList("hits");
            try
            {
                // A null result leaves the hit list empty.
                results = documentDataProvider.TextSearch(txtSearch.Rendition, txtSearch);
                if (results != null)
                {
                    foreach (ITextSearchItem result in results)
                    {
                        Element hit = new Element("hit");
                        // Every hit repeats the request's search string next to the match's box:
                        // XPos and YPos become xpos and ypos, and SizeX and SizeY become width and
                        // height.
                        hit["searchString"] = stringToSearch;
                        hit["xpos"] = result.XPos;
                        hit["ypos"] = result.YPos;
                        hit["width"] = result.SizeX;
                        hit["height"] = result.SizeY;
                        hit["page"] = result.Page;
                        hits.Add(hit);
                    }
                }
            }
            catch (FormatException)
            {
                // we could not get a match of the search on the document
            }
            finally
            {
                // A FormatException is treated as no match and keeps any hits already gathered;
                // other exceptions still propagate after this block has added the hits and
                // disposed of the results.
                SoaResponse.AddParameter("hits", hits);

                // The results are disposed only when they implement IDisposable, and a null result
                // fails this check.
                if (results is IDisposable)
                {
                    ((IDisposable)results).Dispose();
                }
            }
        }
    }
}
