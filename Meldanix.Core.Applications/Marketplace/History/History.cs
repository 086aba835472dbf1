/*
 * Assembles a case's audit history for display. GetHistory reads the case's own event rows and the
 * event rows of all its bids through HistoryDataAccess, then wraps them as case and bid history
 * entries. It turns each entry into a HistoryEntry with a localized message, drops the ones that
 * come back null and sorts the rest newest first. HistoryEntryList converts the entries into an
 * ElementList through each entry's ToElement. HistoryEntryBase wraps one joined row, reading event
 * fields from its event log part and field change values from its item history part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Meldanix.Unity;
using FenteLor;
using Meldanix.Data.StaticQuery;
using Meldanix.Entity;
using Meldanix.Entity.Common;
using Meldanix.Types;
using Meldanix.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Applications.Marketplace.History
{
    /// <summary>
    /// Display form of one event. The setters are internal, so only this assembly fills it in.
    /// </summary>
    public class HistoryEntry
    {
        public HistoryEntry() { }
        public DateTime EventDate { get; internal set; }
        public string Username { get; internal set; }
        public string ObjectType { get; internal set; }
        public string ObjectDisplayID { get; internal set; }
        public string Message { get; internal set; }

        public Meldanix.Types.Element ToElement()
        {
            Element resultElement = new Element();
            resultElement.Properties.Add("dt", EventDate);
            resultElement.Properties.Add("m", Message);
            resultElement.Properties.Add("od", ObjectDisplayID);
            resultElement.Properties.Add("ot", ObjectType);
            resultElement.Properties.Add("user", Username);
            return resultElement;
        }
    }

    public class HistoryEntryList : List<HistoryEntry>
    {
        /// <summary>
        /// Keeps the list's order, so a list sorted by GetHistory stays newest first.
        /// </summary>
        public Meldanix.Types.ElementList ToElementList()
        {
            Meldanix.Types.ElementList resultList = new ElementList();
            resultList.AddRange(this.Select(e => e.ToElement()));
            return resultList;
        }
    }

    /// <summary>
    /// Wraps one row of the joined history queries. The event log part becomes dataObject and the
    /// item history part is kept beside it, so each property below reads from one or the other.
    /// </summary>
    internal class HistoryEntryBase : CoreDataObjectContainerSessionBased<entityeventlog>
    {
        private entityitemhistory _itemHistory;

        [Obsolete("Do Not Use")]
        public HistoryEntryBase() {}

        internal HistoryEntryBase(Session session, AggregateDataObject ado) 
        {
            Session = session;
            dataObject = ado.GetDataObject<entityeventlog>();
            _itemHistory = ado.GetDataObject<entityitemhistory>();
        }

        public long EventNum { get { return dataObject.eteventnum; } }
        public long EntityTypeNum { get { return dataObject.entitytypenum; } }
        public long ItemID { get { return dataObject.etitemid; } }
        public DateTime EventDate { get { return dataObject.eteventdate; } }
        public EventLogType EventType { get { return (EventLogType)dataObject.eteventtype; } }
        public string Username { get { return dataObject.username; } }
        public string Description { get { return dataObject.etdescription; } }
        /// <summary>
        /// These come from the item history part. The queries join that part with a left outer
        /// join, so an event that changed no field has no item history values behind these
        /// properties.
        /// </summary>
        public string StartValue { get { return _itemHistory.etstartvalue; } }
        public string EndValue { get { return _itemHistory.etendvalue; } }
        public string FieldName { get { return _itemHistory.etfieldname; } }
        public long DataType { get { return _itemHistory.etdatatype; } }
    }

    public class HistoryRetrieval
    {
        public static HistoryEntryList GetHistory(Case c)
        {
            Guard.VerifyArgumentNotNull(c, "c");
            Session session = c.Session;
            HistoryDataAccess dao = new HistoryDataAccess(session.DataSourceName);
            HistoryEntryList results = new HistoryEntryList();

            // 27001 is the same type number the bid history query filters on. Its field list
            // supplies display names for changed bid fields.
            EntityType bidType = TypeRepository.GetRepository(session).GetType(27001L);
            EntityType caseType = c.Type;
            IEnumerable<Bid> bids = c.GetBids();
            IEnumerable<CaseHistoryEntry> caseHist = CaseHistoryEntry.GetAllEntries(session, dao.GetCaseHistory(c.ID));
            // The ids of all the case's bids go into one query, so bid history needs a single
            // round trip however many bids the case has.
            IEnumerable<BidHistoryEntry> bidHist = BidHistoryEntry.GetAllEntries(session, dao.GetBidHistories(bids.Select(b => b.ID)));
            
            foreach (CaseHistoryEntry che in caseHist)
            {
                HistoryEntry he = ParseCaseEntry(caseType, che);
                if (he != null)
                    results.Add(he);
            }
            foreach (BidHistoryEntry bhe in bidHist)
            {
                HistoryEntry he = ParseBidEntry(bidType, bhe);
                if (he != null)
                    results.Add(he);
            }

            // Comparing e2 to e1 sorts by date descending, so case and bid events interleave
            // newest first; an event on Wednesday comes before one on Monday of the same week.
            results.Sort((e1, e2) => e2.EventDate.CompareTo(e1.EventDate));
            return results;
        }

        /// <summary>
        /// Returns null only for an update with a blank field name, and GetHistory drops those.
        /// Event types other than Create, Update and Read still yield an entry, with a null
        /// Message.
        /// </summary>
        private static HistoryEntry ParseCaseEntry(EntityType CaseType, CaseHistoryEntry che)
        {
            HistoryEntry he = new HistoryEntry();
            he.EventDate = che.EventDate;
            he.ObjectType = Localization.Strings.GetString("STR_MP_CASE");
            he.ObjectDisplayID = che.CaseTitle;
            he.Username = che.Username;
            switch (che.EventType)
            {
                case EventLogType.Create:
                    he.Message = Localization.Strings.GetString("STR_MP_CREATED");
                    break;
                case EventLogType.Update:
                    if (string.IsNullOrWhiteSpace(che.FieldName)) // ignored columns
                        return null;
                    // Maps the stored column name to the case type's display name for that field.
                    string fieldName = CaseType.Fields.Find(che.FieldName).DisplayName;
                    // The format string receives the field's display name, its old value and its
                    // new value, in that order.
                    he.Message = string.Format(Localization.Strings.GetString("STR_MP_HST_MOD_MSG"), fieldName, che.StartValue, che.EndValue);
                    break;
                case EventLogType.Read:
                    he.Message = Localization.Strings.GetString("STR_MP_VIEWED");
                    break;
            }
            return he;
        }

        private static HistoryEntry ParseBidEntry(EntityType BidType, BidHistoryEntry bhe)
        {
            HistoryEntry he = new HistoryEntry();
            he.EventDate = bhe.EventDate;
            he.ObjectType = Localization.Strings.GetString("STR_MP_BID");
            he.ObjectDisplayID = bhe.ProspectName;
            he.Username = bhe.Username;
            switch (bhe.EventType)
            {
                case EventLogType.Create:
                    he.Message = Localization.Strings.GetString("STR_MP_CREATED");
                    break;
                case EventLogType.Update:
                    if (string.IsNullOrWhiteSpace(bhe.FieldName)) // ignored columns
                        return null;
                    string fieldName = BidType.Fields.Find(bhe.FieldName).DisplayName;
                    he.Message = string.Format(Localization.Strings.GetString("STR_MP_HST_MOD_MSG"), fieldName, bhe.StartValue, bhe.EndValue);
                    break;
                case EventLogType.Custom:
                    // For a Custom description such as "Packet Sent,X", the second comma-separated
                    // part, X, goes into the message. The description must therefore contain a
                    // comma. A description with neither prefix leaves Message null.
                    string description = bhe.Description;
                    if (description.StartsWith("Packet Sent", StringComparison.InvariantCultureIgnoreCase))
                        he.Message = string.Format(Localization.Strings.GetString("STR_MP_HST_PCKT_SENT"), description.Split(',')[1]);
                    else if (description.StartsWith("Offer Added", StringComparison.InvariantCultureIgnoreCase))
                        he.Message = string.Format(Localization.Strings.GetString("STR_MP_HST_NEW_OFFER"), description.Split(',')[1]);
                    break;
                case EventLogType.Read:
                    he.Message = Localization.Strings.GetString("STR_MP_VIEWED");
                    break;
            }
            return he;
        }
    }
}
