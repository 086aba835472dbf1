/*
 * Wraps one aggregate history row as a case entry and pulls out its case part when constructed.
 * GetAllEntries builds one entry per row into a list.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Reinsurance;
using Meldanix.Data.StaticQuery;
using Meldanix.Entity;
using FenteLor;

namespace Meldanix.Core.Applications.Marketplace.History
{
    internal class CaseHistoryEntry : HistoryEntryBase
    {
        private mkplcase _case;

        [Obsolete("Do Not Use")]
        public CaseHistoryEntry() { }

        /// <summary>
        /// The case part is extracted once here, and CaseTitle reads it.
        /// </summary>
        internal CaseHistoryEntry(Session session, AggregateDataObject ado) : base(session, ado)
        {
            _case = ado.GetDataObject<mkplcase>();
        }

        public string CaseTitle { get { return _case.casetitle; } }

        /// <summary>
        /// The list is filled right away, so each row is wrapped before returning, in input order.
        /// </summary>
        public static IEnumerable<CaseHistoryEntry> GetAllEntries(Session session, IEnumerable<AggregateDataObject> adoList)
        {
            var items = new List<CaseHistoryEntry>();

            foreach (var ado in adoList)
            {
                items.Add(new CaseHistoryEntry(session, ado));
            }

            return items;
        }
    }
}
