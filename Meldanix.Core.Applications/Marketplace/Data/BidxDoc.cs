/*
 * Returns the document links of one type for a bid. Each link gets a "docname" property, taken
 * from the linked document or set to the localized deleted label when that document is missing or
 * marked deleted.
 */
using System;
using System.Text;
using Meldanix.Common.Core.Reinsurance;
using Meldanix.Core.Applications;
using Meldanix.Core.Canvas;
using Meldanix.Entity;
using Meldanix.Entity.Common;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Unity;

namespace Meldanix.Core.Applications.Marketplace.Data
{
    public class BidxDoc : MarketplaceEntityItem
    {
        public BidxDoc(Session session) : base(session)
        {

        }

        public ElementList GetBidxDocs(long bidnum, long linktype)
        {
            const long maxResults = 1000;


            // Both numbers must be positive; otherwise no query runs and an empty list is
            // returned.
            if (bidnum > 0 && linktype > 0)
            {
                Query query = _repository.CreateQuery(Session,_repository.GetType(DataConstants.Entity.BidxDoc.TypeName));
                query.AddAllColumnsForType();
                query.AddConstraint(DataConstants.Entity.BidxDoc.BidNum, bidnum);
                query.AddConstraint(DataConstants.Entity.BidxDoc.Type, linktype);
                ElementList bidxDocs = query.Execute().ToElementList(maxResults);

                foreach (Element bidxDocument in bidxDocs)
                {
                    // ItemNum holds the linked document's number, and each link costs one document
                    // lookup.
                    Document doc = DocumentHelper.GetDocument(Session, bidxDocument.GetLongValue(DataConstants.Entity.BidxDoc.ItemNum));
                    if (doc != null && !doc.IsDeleted)
                    {
                        bidxDocument.SetProperty("docname", doc.Name);
                    }
                    else
                    {
                        // A link whose document is deleted or missing stays in the result and only
                        // gets the placeholder name.
                        bidxDocument.SetProperty("docname", Strings.GetString("STR_RC_DELETED"));
                    }
                }
                return bidxDocs;
            }
            return new ElementList();
        }
    }
}
