/*
 * Fetches the first page of a document's latest revision as text content. The default rendition is
 * read while document-type privilege checks for rendering and latest-revision retrieval are
 * overridden, and the overlay setting follows the document's auto-display-overlay flag.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Reinsurance;
using Meldanix.Entity;

namespace Meldanix.Core.Applications.Marketplace
{
    public class Retrieval
    {
        public static PageData GetFirstPage(Session session, long itemnum)
        {
            Document doc = Document.FromID(session, itemnum);
            Rendition rend = null;
            var privileges = new List<DocumentPrivilege>();
            privileges.Add(DocumentPrivilege.RENDER);
            privileges.Add(DocumentPrivilege.RETRIEVE_LATEST_REVISION_OF_DOCUMENT);
            // The override lasts only for the using block, so only reading the rendition bypasses
            // those checks.
            using (var d = session.Security.OverrideDocumentTypePrivilegeChecks(privileges))
            {
                rend = doc.DefaultRenditionOfLatestRevision;
            }
            

            DocumentDataProvider ddp = new DocumentDataProvider(session);
            GetPageProperties getPageProperties = new GetPageProperties();
            getPageProperties.GeneralProperties.ContentType = ContentType.Text;

            // With auto display on, the index overlay setting is overridden; otherwise the index
            // overlay is ignored.
            if (DocumentProperties.GetDocumentProperties(session, doc).DisplayInfo.AutoDisplayOverlay)
            {
                getPageProperties.OverlayProperties.OverlaySettings = OverlaySetting.OverrideIndexOverlay;
            }
            else
            {
                getPageProperties.OverlayProperties.OverlaySettings = OverlaySetting.IgnoreIndexOverlay;
            }

            // Pages[0] is the first page of the rendition obtained above.
            return ddp.GetPage(rend, rend.Pages[0], getPageProperties);
        }
    }
}
