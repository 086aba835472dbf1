/*
 * Builds a list of document ids and decorated display names for search results, checking view
 * rights on each document's type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model.Document;
using Meldanix.Core;
using Meldanix.Core.Canvas;
using Meldanix.Logging;

namespace Meldanix.Canvas.Foundation.Services.Modules
{
    /// <summary>
    /// Module for SearchResults
    /// </summary>
    internal sealed class SearchResultsModule : Meldanix.Core.Canvas.Module
    {
        public SearchResultsModule(Session session) : base(session)
        {
        }

        public ModelListBase<DocumentViewerNameProperties> GetDocumentNamesWithRevisionCount(IEnumerable<long> documentIDs)
        {
            Guard.VerifyArgumentNotNull(documentIDs, nameof(documentIDs));

            // Ids whose lookup returns null are dropped. The query is lazy and runs when the model
            // list is built below.
            var documents = documentIDs.Select(id => Document.FromID(this.Session, id)).Where(doc => doc != null);

            return new ModelListBase<DocumentViewerNameProperties>(
                documents.Select(doc => new DocumentViewerNameProperties()
                {
                    DocumentID = doc.ID,
                    DocumentNameDecorated = this.GetDocumentName(doc),
                }));
        }

        private string GetDocumentName(Document document)
        {
            // One document the user may not view throws and fails the whole list rather than being
            // skipped.
            if (!User.GetDocumentTypePrivileges(this.Session, DocumentPrivilege.ViewDocument, document))
            {
                throw new InvalidOperationException("Current user does not have rights to this document.");
            }

            // The decorated name goes through the auto-name date formatting helper before it is
            // returned.
            return DateTimeFormatUtility.FormatDateInAutoNameString(document.DecoratedName);
        }
    }
}
