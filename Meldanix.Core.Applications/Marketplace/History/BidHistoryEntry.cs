/*
 * Wraps one aggregate history row as a bid entry and pulls out its bid and prospect parts when
 * constructed. GetAllEntries builds one entry per row into a list.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Reinsurance;
using Meldanix.Data.StaticQuery;
using Meldanix.Entity;
using FenteLor;

namespace Meldanix.Core.Applications.Marketplace.History
{
    internal class BidHistoryEntry : HistoryEntryBase
    {
        mkplbid _bid;
        mkplprospect _prospect;

        [Obsolete("Do Not Use")]
        public BidHistoryEntry() { }

        /// <summary>
        /// Both parts are extracted once here, so ProspectName reads the stored prospect object.
        /// </summary>
        internal BidHistoryEntry(Session session, AggregateDataObject ado) : base(session, ado)
        {
            _bid = ado.GetDataObject<mkplbid>();
            _prospect = ado.GetDataObject<mkplprospect>();
        }

        public string ProspectName { get { return _prospect.mkplprospectname; } }

        /// <summary>
        /// The list is filled right away, so every row is wrapped before the method returns, in
        /// input order.
        /// </summary>
        public static IEnumerable<BidHistoryEntry> GetAllEntries(Session session, IEnumerable<AggregateDataObject> adoList)
        {
            var items = new List<BidHistoryEntry>();

            foreach (var ado in adoList)
            {
                items.Add(new BidHistoryEntry(session, ado));
            }

            return items;
        }
    }
}
