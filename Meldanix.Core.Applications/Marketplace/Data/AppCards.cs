/*
 * Builds the marketplace app cards. It loads active apps, optionally narrowed to the current
 * user's apps matching a search term, then loads each app's bids and each bid's document links.
 * Packets and offers are counted per bid and summed per app, and the matching insurer is attached
 * to each bid as its prospect. Insurers are loaded once and matched in memory, while bids and
 * links take one query per app and one query per bid. The app elements from the first query are
 * annotated in place and returned in a new "appcards" list.
 */
using System;
using System.Linq;
using Meldanix.Common.Core.Reinsurance;
using Meldanix.Core.Applications;
using Meldanix.Entity;
using Meldanix.Entity.Common;
using Meldanix.Types;
using Meldanix.Unity;

namespace Meldanix.Core.Applications.Marketplace.Data
{
    public class AppCards : MarketplaceEntityItem
    {
        public AppCards(Session session) : base(session)
        {

        }

        public ElementList GetAppCards(string searchTerm)
        {
            // Caps each query's result list. At most 1000 apps, 1000 insurers, 1000 bids per app
            // and 1000 links per bid are considered.
            const int maxResults = 1000;

            Query query = _repository.CreateQuery(Session, _repository.GetType(DataConstants.Entity.RiApp.TypeName));
            query.AddAllColumnsForType();
            query.AddConstraint(DataConstants.Entity.RiApp.appStatus, "1");
            // With a null term, neither the owner filter nor the text filters are added, so every
            // active app is listed.
            if (searchTerm != null)
            {
                query.AddConstraint(DataConstants.Entity.RiApp.Owner, Session.User.ID);
                // The term is wrapped in % on both sides, so a field matches when it contains the
                // term anywhere.
                query.AddConstraint(DataConstants.Entity.RiApp.account, "%" + searchTerm + "%", QueryOperator.Like, QueryConnector.Or, 1, 0);
                query.AddConstraint(DataConstants.Entity.RiApp.Insured, "%" + searchTerm + "%", QueryOperator.Like, QueryConnector.Or, 0, 0);
                query.AddConstraint(DataConstants.Entity.RiApp.policy, "%" + searchTerm + "%", QueryOperator.Like, QueryConnector.Or, 0, 0);
                query.AddConstraint(DataConstants.Entity.RiApp.externalID, "%" + searchTerm + "%", QueryOperator.Like, QueryConnector.Or, 0, 1);
            }
            ElementList fullappsList = query.Execute().ToElementList(maxResults);

            Query queryInsurer = _repository.CreateQuery(Session, _repository.GetType(DataConstants.Entity.Insurer.TypeName));
            queryInsurer.AddAllColumnsForType();
            ElementList insurerList = queryInsurer.Execute().ToElementList(maxResults);


            ElementList appcards = new Meldanix.Types.ElementList("appcards");

            
            

            foreach (Element elem in fullappsList)
            {
                long packetCount = 0, offerCount = 0;
                Query queryBid = _repository.CreateQuery(Session, _repository.GetType(DataConstants.Entity.Bid.TypeName));
                queryBid.AddAllColumnsForType();
                queryBid.AddConstraint(DataConstants.Entity.Bid.appNum, elem.GetProperty(DataConstants.Entity.RiApp.appNum).ToString());
                ElementList bidList = queryBid.Execute().ToElementList(maxResults);
                elem.SetProperty("bids", bidList);

                foreach (var bid in bidList)
                {
                    Query queryBidxDoc = _repository.CreateQuery(Session, _repository.GetType(DataConstants.Entity.BidxDoc.TypeName));
                    queryBidxDoc.AddAllColumnsForType();
                    queryBidxDoc.AddConstraint(DataConstants.Entity.BidxDoc.BidNum, bid.GetProperty(DataConstants.Entity.Bid.bidNum).ToString());
                    ElementList bidxDocList = queryBidxDoc.Execute().ToElementList(maxResults);

                    // Link type "1" counts as a packet and "2" as an offer, and any other type is
                    // ignored. For example, links of types 1, 1, 2 and 3 give pc = 2 and oc = 1.
                    int pc = bidxDocList.Count(x => x.GetProperty(DataConstants.Entity.BidxDoc.Type).ToString() == "1");
                    packetCount += pc;
                    int oc = bidxDocList.Count(x => x.GetProperty(DataConstants.Entity.BidxDoc.Type).ToString() == "2");
                    offerCount += oc;

                    bid.SetProperty("packetcount", pc);
                    bid.SetProperty("offercount", oc);
                    // First throws if no loaded insurer has the bid's insurer number, and that
                    // fails the whole call.
                    bid.SetProperty("prospect", (insurerList.First(insurer => Convert.ToInt64(insurer.GetProperty(DataConstants.Entity.Insurer.InsurerNum)) == Convert.ToInt64(bid.GetProperty(DataConstants.Entity.Bid.insurerNum)))));
                }
                elem.SetProperty("packetcount", packetCount);
                elem.SetProperty("offercount", offerCount);
                appcards.Add(elem);
            }
            return appcards;
        }
        
    }
}
