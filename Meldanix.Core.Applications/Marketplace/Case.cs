/*
 * A case is loaded by ID from the repository's RiApp type. It finds its bids with a query on
 * appNum, and GetAllHistory passes itself to HistoryRetrieval.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Reinsurance;
using Meldanix.Core.Applications.Marketplace.History;
using Meldanix.Entity;

namespace Meldanix.Core.Applications.Marketplace
{
    public class Case : MarketplaceEntityItem
    {
        public Case(Session session) : base(session)
        { }
        /// <summary>
        /// Default constructor
        /// </summary>
        public Case() { }

        public static Case FromId(Session session, long ID)
        {
            TypeRepository repo = TypeRepository.GetRepository(session);

            EntityType type = repo.GetType(DataConstants.Entity.RiApp.TypeName);

            // The loaded item's values are copied into a new case, whatever item class the
            // repository returns for the type.
            Case c = new Case(session);
            repo.GetItem(session, type, ID).Copy(c);
            c.Session = session;

            return c;
        }

        /// <summary>
        /// Bids are matched where their appNum equals this case's appNum. The cast uses "as", so
        /// any result that is not a Bid instance appears as null in the sequence.
        /// </summary>
        public IEnumerable<Bid> GetBids()
        {
            Query query = Repository.CreateQuery(Session, Repository.GetType(DataConstants.Entity.Bid.TypeName));
            query.AddConstraint(DataConstants.Entity.Bid.appNum, GetLongValue(DataConstants.Entity.RiApp.appNum));

            return query.Execute().Select(r => r as Bid);
        }

        public HistoryEntryList GetAllHistory()
        {
            return HistoryRetrieval.GetHistory(this);
        }
    }
}
