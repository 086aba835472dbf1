/*
 * Wraps a stored bid record as an entity item and lazily loads the records it points to. FromID
 * loads the record through the type repository and copies its values into a new Bid, which gets
 * its session and type from the private constructor. Case and ProspectName each load once and then
 * serve later reads from a field. LogOfferAttached records an event against this bid's type and
 * ID.
 */
using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Reinsurance;
using Meldanix.Entity;

namespace Meldanix.Core.Applications.Marketplace
{
    /// <summary>
    /// Entity representation of a Bid
    /// </summary>
    public class Bid : MarketplaceEntityItem
    {
        private Case _case;
        private string _prospectName;

        /// <summary>
        /// Create new Bid
        /// </summary>
        public Bid() {}

        /// <summary>
        /// Only reachable from FromID; the base constructor sets _repository, so the bid type can
        /// be looked up from it here.
        /// </summary>
        private Bid(Session session) : base(session)
        {
            Type = _repository.GetType(DataConstants.Entity.Bid.TypeName);
        }

        /// <summary>
        /// Gets a bid from its bidnum
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="BidNum">Bidnum</param>
        /// <returns>Returns Bid</returns>
        public static Bid FromID(Session session, Int64 BidNum)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentGreaterThanZero(BidNum, "BidNum");

            TypeRepository trepo = TypeRepository.GetRepository(session);

            EntityType etype = trepo.GetType(DataConstants.Entity.Bid.TypeName);

            Bid res = new Bid(session);

            // The repository's loaded item is copied into the Bid, so its values end up on an
            // object of this class.
            trepo.GetItem(session, etype, BidNum).Copy(res);

            return res;
        }

        /// <summary>
        /// Related Case
        /// </summary>
        public Case Case
        {
            get
            {
                // Cached after the first read, so later reads skip the repository lookup.
                if (_case != null)
                    return _case;

                EntityType type = this.Repository.GetType(DataConstants.Entity.RiApp.TypeName);
                // The case is found by the bid's appNum value; Convert.ToInt64 of a null value
                // gives 0.
                EntityItem ei = Repository.GetItem(Session, type, Convert.ToInt64(GetValue(DataConstants.Entity.Bid.appNum)));

                _case = new Case(Session);
                ei.Copy(_case);

                return _case;
            }
        }

        /// <summary>
        /// Related ProspectName
        /// </summary>
        public string ProspectName
        {
            get
            {
                // A null check decides caching, so a prospect whose name is null is looked up
                // again on every read.
                if (_prospectName == null)
                {
                    // Follows the bid's insurerNum reference to the insurer record.
                    var entity = GetRelatedItem(Session, DataConstants.Entity.Bid.insurerNum);
                    _prospectName = entity.GetStringValue(DataConstants.Entity.Insurer.InsurerName);
                }

                return _prospectName;
            }
        }

        protected override void OnBeforeFieldHistoryLogged(EntityItem historyItem)
        {
            base.OnBeforeFieldHistoryLogged(historyItem);
        }

        public void LogOfferAttached(long DocumentId)
        {
            // The message joins a fixed prefix and the document ID with a comma, e.g. DocumentId
            // 42 gives "Offer Added,42".
            this.Repository.WriteToEventLog(this.Session, 6, this.Type.ID, this.ID, string.Format("Offer Added,{0}", DocumentId));
        }
    }
}
