/*
 * Represents one agenda item by pairing a FenteLor.amagendaitem row with extra values that are not
 * in that row: meeting, section, sequence and item type name, plus a title override held only in
 * memory. Most properties pass straight through to the row, while those extra values live in
 * private fields. The static methods each build a fresh data access object from the session and
 * hand the item or its id to it. MinutesDataAccess, DataAccess and AgendaUnityFormsDataAccess are
 * each used for different operations, so callers pick the method that matches their context.
 */
namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    /// <summary>
    /// These four attributes tie the virtual columns to the private fields named by Property, so
    /// the values loaded with the item travel in _meetingId, _sectionId, _sequence and
    /// _agendaItemTypeName rather than in the amagendaitem row.
    /// </summary>
    [Meldanix.Data.Legacy.VirtualColumnAttribute("ammeetingnum", Meldanix.Data.DataType.Integer, Property = "_meetingId")]
    [Meldanix.Data.Legacy.VirtualColumnAttribute("agendasectionnum", Meldanix.Data.DataType.Integer, Property = "_sectionId")]
    [Meldanix.Data.Legacy.VirtualColumnAttribute("seqnum", Meldanix.Data.DataType.Integer, Property = "_sequence")]
    [Meldanix.Data.Legacy.VirtualColumnAttribute("agendaitemtypname", Meldanix.Data.DataType.StringFixedLength, 255, Property = "_agendaItemTypeName")]
    public class AgendaItem : Meldanix.Data.Legacy.DataObjectContainer<FenteLor.amagendaitem>, System.ICloneable
    {
        private long _meetingId;
        private long _sectionId;
        private long _sequence;
        private string _agendaItemTypeName;
        /// <summary>
        /// _titleOverride has no virtual column and no constructor fills it; it holds a value only
        /// after TitleOverride is set on this instance.
        /// </summary>
        private string _titleOverride;

        public AgendaItem()
        {
        }

        /// <summary>
        /// Takes the item row as the backing object, then copies meeting, section and sequence from
        /// the meeting-to-item link row and the type name from the item type row. A null link or
        /// type row throws NullReferenceException when its field is read.
        /// </summary>
        public AgendaItem(FenteLor.amagendaitem agendaItemDataObject, FenteLor.ammeetxagendaitem meetItemDataObject, FenteLor.amagendaitemtype itemTypeDataObject)
        {
            dataObject = agendaItemDataObject;
            _meetingId = meetItemDataObject.ammeetingnum;
            _sectionId = meetItemDataObject.agendasectionnum;
            _sequence = meetItemDataObject.seqnum;
            _agendaItemTypeName = itemTypeDataObject.agendaitemtypname;
        }

        /// <summary>
        /// Only the row is set, so MeetingID, SectionID, Sequence and AgendaItemTypeName keep their
        /// defaults: 0, or null for the name.
        /// </summary>
        public AgendaItem(FenteLor.amagendaitem agendaItemDataObject)
        {
            dataObject = agendaItemDataObject;
        }

        public long ID
        {
            get { return dataObject.agendaitemnum; }
            set { dataObject.agendaitemnum = value; }
        }

        public string Title
        {
            // The text goes through InsertMissingCarriageReturnCharacters both on write and on
            // read, so a title that reached the row without using this setter is still passed
            // through it when read.
            get { return Meldanix.Common.Core.Minutes.Data.StringUtility.InsertMissingCarriageReturnCharacters(dataObject.agendatitle); }
            set { dataObject.agendatitle = Meldanix.Common.Core.Minutes.Data.StringUtility.InsertMissingCarriageReturnCharacters(value); }
        }

        public string TitleOverride
        {
            // Uses the same read and write handling as Title, but stores the result only in
            // _titleOverride. Changing it leaves the amagendaitem row untouched.
            get { return Meldanix.Common.Core.Minutes.Data.StringUtility.InsertMissingCarriageReturnCharacters(_titleOverride); }
            set { _titleOverride = Meldanix.Common.Core.Minutes.Data.StringUtility.InsertMissingCarriageReturnCharacters(value); }
        }

        public long MeetingTypeID
        {
            get { return dataObject.ammeetingtypenum; }
            set { dataObject.ammeetingtypenum = value; }
        }

        public long AgendaItemTypeID
        {
            get { return dataObject.agendaitemtypenum; }
            set { dataObject.agendaitemtypenum = value; }
        }

        /// <summary>
        /// This is the raw stored number; IsClosedSession below reduces it to true for any non-zero
        /// value.
        /// </summary>
        public long ClosedSession
        {
            get { return dataObject.closedsession; }
            set { dataObject.closedsession = value; }
        }

        public long EFormID
        {
            get { return dataObject.eformnum; }
            set { dataObject.eformnum = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        public long Status
        {
            get { return dataObject.status; }
            set { dataObject.status = value; }
        }

        public long Submitter
        {
            get { return dataObject.submitter; }
            set { dataObject.submitter = value; }
        }

        /// <summary>
        /// MeetingID reads the private field filled from the link row, while MeetingTypeID above
        /// reads the item row. Setting MeetingID does not change the row.
        /// </summary>
        public long MeetingID
        {
            get { return _meetingId; }
            set { _meetingId = value; }
        }

        public long SectionID
        {
            get { return _sectionId; }
            set { _sectionId = value; }
        }

        public long Sequence
        {
            get { return _sequence; }
            set { _sequence = value; }
        }

        public long TargetMeetingId
        {
            get { return dataObject.tgttmeetingnum; }
            set { dataObject.tgttmeetingnum = value; }
        }

        public string Minutes
        {
            get { return dataObject.amminutes; }
            set { dataObject.amminutes = value; }
        }

        public string Number
        {
            get { return dataObject.amnumber; }
            set { dataObject.amnumber = value; }
        }

        public string AgendaItemTypeName
        {
            get { return _agendaItemTypeName; }
            set { _agendaItemTypeName = value; }
        }

        public long UserGroupID
        {
            get { return dataObject.usergroupnum; }
            set { dataObject.usergroupnum = value; }
        }

        public long UnityFormDocumentId
        {
            get { return dataObject.ufformitemnum; }
            set { dataObject.ufformitemnum = value; }
        }

        public System.DateTime EventTime
        {
            get { return dataObject.ameventtime; }
            set { dataObject.ameventtime = value; }
        }

        public long EventPointID
        {
            get { return dataObject.mpeventpointnum; }
            set { dataObject.mpeventpointnum = value; }
        }

        /// <summary>
        /// Writing stores exactly 1 or 0. Reading treats any non-zero value as true, so a stored 2
        /// reads true and is written back as 1.
        /// </summary>
        public bool IsSection
        {
            get { return dataObject.issection != 0L; }
            set { dataObject.issection = value ? 1L : 0L; }
        }

        public bool IsClosedSession
        {
            get { return dataObject.closedsession != 0L; }
        }

        public long SourceAgendaID
        {
            get { return dataObject.sourceagendaitemnum; }
            set { dataObject.sourceagendaitemnum = value; }
        }

        /// <summary>
        /// Any non-zero form document id counts, including a negative one.
        /// </summary>
        public bool IsBackedByUnityForm
        {
            get { return UnityFormDocumentId != 0L; }
        }

        public long CopySourceId
        {
            get { return dataObject.aiparentnum; }
            set { dataObject.aiparentnum = value; }
        }

        /// <summary>
        /// MemberwiseClone copies the private fields, then dataObject is replaced by the result of
        /// DataObject.Clone. After that, the clone and the original no longer share one data object
        /// instance.
        /// </summary>
        public System.Object Clone()
        {
            AgendaItem clone = (AgendaItem)MemberwiseClone();
            clone.dataObject = (FenteLor.amagendaitem)((Meldanix.Data.DataObject)dataObject).Clone();
            return clone;
        }

        public static AgendaItem GetItemByID(Meldanix.Core.Session session, long itemID)
        {
            MinutesDataAccess dataAccess = new MinutesDataAccess(session);
            return dataAccess.GetAgendaItemByID(itemID);
        }

        public static AgendaItem GetItemWithVirtualDataById(Meldanix.Core.Session session, long itemId)
        {
            DataAccess dataAccess = new DataAccess(session);
            return dataAccess.GetAgendaItemWithVirtualData(itemId);
        }

        /// <summary>
        /// When the lookup returns null, the method returns false and the out parameter is null.
        /// </summary>
        public static bool TryGetItemById(Meldanix.Core.Session session, long itemId, out AgendaItem agendaItem)
        {
            agendaItem = GetItemByID(session, itemId);
            return agendaItem != null;
        }

        public static bool TryGetItemWithVirtualDataById(Meldanix.Core.Session session, long itemId, out AgendaItem agendaItem)
        {
            agendaItem = GetItemWithVirtualDataById(session, itemId);
            return agendaItem != null;
        }

        public static AgendaItem GetItemByUnityFormDocumentId(Meldanix.Core.Session session, long unityFormDocumentId)
        {
            DataAccess dataAccess = new DataAccess(session);
            return dataAccess.GetItemByUnityFormDocumentId(unityFormDocumentId);
        }

        public static long Add(Meldanix.Core.Session session, AgendaItem agendaItem)
        {
            MinutesDataAccess dataAccess = new MinutesDataAccess(session);
            return dataAccess.AddAgendaItem(agendaItem);
        }

        public static void Delete(Meldanix.Core.Session session, long itemID)
        {
            MinutesDataAccess dataAccess = new MinutesDataAccess(session);
            dataAccess.DeleteAgendaItem(itemID);
        }

        /// <summary>
        /// Update, UpdateFromMinutes and UpdateFromUnityForm all call UpdateAgendaItem with the
        /// same item, but on DataAccess, MinutesDataAccess and AgendaUnityFormsDataAccess in turn.
        /// </summary>
        public static void Update(Meldanix.Core.Session session, AgendaItem agendaItem)
        {
            DataAccess dataAccess = new DataAccess(session);
            dataAccess.UpdateAgendaItem(agendaItem);
        }

        public static void UpdateFromMinutes(Meldanix.Core.Session session, AgendaItem agendaItem)
        {
            MinutesDataAccess dataAccess = new MinutesDataAccess(session);
            dataAccess.UpdateAgendaItem(agendaItem);
        }

        public static void UpdateFromUnityForm(Meldanix.Core.Session session, AgendaItem agendaItem)
        {
            Meldanix.Core.Applications.AgendaMinutes.UnityForms.AgendaUnityFormsDataAccess dataAccess = new Meldanix.Core.Applications.AgendaMinutes.UnityForms.AgendaUnityFormsDataAccess(session);
            dataAccess.UpdateAgendaItem(agendaItem);
        }

        public static void UpdateTargetMeeting(Meldanix.Core.Session session, AgendaItem agendaItem)
        {
            MinutesDataAccess dataAccess = new MinutesDataAccess(session);
            dataAccess.UpdateAgendaItemTargetMeeting(agendaItem);
        }

        public static void UpdateAgendaItemNumber(Meldanix.Core.Session session, AgendaItem agendaItem)
        {
            DataAccess dataAccess = new DataAccess(session);
            dataAccess.UpdateAgendaItemNumber(agendaItem);
        }

        public static void UpdateAgendaItemEventPoint(Meldanix.Core.Session session, AgendaItem agendaItem)
        {
            MinutesDataAccess dataAccess = new MinutesDataAccess(session);
            dataAccess.UpdateAgendaItemEventPoint(agendaItem);
        }

        public static void UpdateNumberAndTitle(Meldanix.Core.Session session, long itemId, string newNumber, string newTitle)
        {
            MinutesDataAccess dataAccess = new MinutesDataAccess(session);
            dataAccess.UpdateItemNumberAndTitle(itemId, newNumber, newTitle);
        }

        public static void UpdateEformId(Meldanix.Core.Session session, AgendaItem agendaItem)
        {
            DataAccess dataAccess = new DataAccess(session);
            dataAccess.UpdateEformId(agendaItem);
        }

        /// <summary>
        /// The lookup result is used without a null check. An id that GetItemByID cannot resolve to
        /// an item throws NullReferenceException here, unlike TryGetItemById.
        /// </summary>
        public static long GetEventPointIdByItemId(Meldanix.Core.Session session, long itemId)
        {
            return GetItemByID(session, itemId).EventPointID;
        }

        /// <summary>
        /// Builds a short-lived item that carries only the id, event point and event time for the
        /// update. A non-positive id becomes 0, so for example -5 is sent as 0.
        /// </summary>
        public static void ActivateItem(Meldanix.Core.Session session, long itemId, long eventPointId, System.DateTime eventTime)
        {
            AgendaItem agendaItem = new AgendaItem { ID = itemId > 0L ? itemId : 0L, EventPointID = eventPointId, EventTime = eventTime };
            MinutesDataAccess dataAccess = new MinutesDataAccess(session);
            dataAccess.UpdateAgendaItemEventTime(agendaItem);
        }

        /// <summary>
        /// Uses the same id rule as ActivateItem (itemId 0 or below becomes 0) and sets only the
        /// event point. It then calls the same data access method as UpdateAgendaItemEventPoint, so
        /// callers can pass ids instead of an item.
        /// </summary>
        public static void LinkEventPoint(Meldanix.Core.Session session, long itemId, long eventPointId)
        {
            AgendaItem agendaItem = new AgendaItem { ID = itemId > 0L ? itemId : 0L, EventPointID = eventPointId };
            MinutesDataAccess dataAccess = new MinutesDataAccess(session);
            dataAccess.UpdateAgendaItemEventPoint(agendaItem);
        }

        public static long GetNextSupportingDocumentSequenceNumber(Meldanix.Core.Session session, long agendaItemId)
        {
            MinutesDataAccess dataAccess = new MinutesDataAccess(session);
            return dataAccess.GetNextSupportingDocumentSequenceNumber(agendaItemId);
        }

        public static bool SupportingDocumentExistsForAgendaItem(Meldanix.Core.Session session, long agendaItemId, long supportingDocumentId)
        {
            MinutesDataAccess dataAccess = new MinutesDataAccess(session);
            return dataAccess.SupportingDocumentExistsForAgendaItem(agendaItemId, supportingDocumentId);
        }
    }
}
