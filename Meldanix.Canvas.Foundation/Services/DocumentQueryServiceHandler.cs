/*
 * Answers the Core\DocumentQuery request GetDocumentNamesWithRevisionCount by parsing a
 * semicolon-separated list of document IDs and returning the names and revision counts that a
 * SearchResultsModule builds for them.
 */
using System;
using System.Linq;
using Meldanix.Canvas.Foundation.Services.Modules;
using Meldanix.Common.Core.Model.Document;
using Meldanix.Services;

namespace Meldanix.Canvas.Foundation.Services
{
    [ServiceClass(typeof(CanvasFoundationProvider), @"Core\DocumentQuery")]
    public class DocumentQueryServiceHandler : ServiceClassBase
    {
        #region Service Methods

        [ServiceMethod("GetDocumentNamesWithRevisionCount")]
        [ServiceParameter("documentIDs", true)]
        [ServiceParameter("documentNameProperties", true)]
        private void GetDocumentNamesWithRevisionCount()
        {
            var documentIds = GetRequestProperty("documentIDs", string.Empty);
            var searchModule = new SearchResultsModule(Session);
            // For example "12;34" becomes 12 and 34; Select is lazy, so parsing happens when the
            // module enumerates, and an empty entry from an empty string or a trailing semicolon
            // throws FormatException then.
            var docIds = documentIds.Split(';').Select(d => Convert.ToInt64(d));
            SoaResponse.AddParameter("documentNameProperties", searchModule.GetDocumentNamesWithRevisionCount(docIds).BackingElementList);
        }
        #endregion
    }
}
