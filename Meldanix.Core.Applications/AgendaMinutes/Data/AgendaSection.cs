/*
 * Wraps an amagendasection record as one section of an agenda. It adds text handling for the name,
 * booleans backed by the Flags bits, and a static API that forwards each read or change to a
 * data-access object built from the session. Most static calls go through MinutesDataAccess, while
 * UpdateSectionNumber and GetMeetingId use DataAccess. ToElement writes nine record fields into a
 * "Section" element, and this class has no matching reader. IsParentHideIfEmpty lives only in the
 * wrapper, so it is not written by ToElement, and Clone carries it over through MemberwiseClone.
 */
using System;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Common;
using Meldanix.Common.Core.Minutes.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class AgendaSection : DataObjectContainer<amagendasection>, ICloneable
    {
        #region Private Fields

        /// <summary>
        /// This is not backed by the record, so every new wrapper starts with false and the value
        /// is never persisted by this class.
        /// </summary>
        private bool _isParentHideIfEmpty;

        #endregion

        #region Public Constructors

        public AgendaSection()
        {
        }

        /// <summary>
        /// Adopts the given record as the backing dataObject for every record-backed property.
        /// </summary>
        public AgendaSection(amagendasection agendaSectionDataObject)
        {
            dataObject = agendaSectionDataObject;
        }

        #endregion Public Constructors

        #region Public Properties

        public long ID
        {
            get { return dataObject.agendasectionnum; }

            set { dataObject.agendasectionnum = value; }
        }

        /// <summary>
        /// Both the getter and the setter pass the text through
        /// StringUtility.InsertMissingCarriageReturnCharacters, so a record filled elsewhere is
        /// also returned in processed form.
        /// </summary>
        public string Name
        {
            get
            {
                return StringUtility.InsertMissingCarriageReturnCharacters(dataObject.agendasectionname);
            }

            set
            {
                dataObject.agendasectionname = StringUtility.InsertMissingCarriageReturnCharacters(value);
            }
        }

        public string Minutes
        {
            get { return dataObject.amminutes; }

            set { dataObject.amminutes = value; }
        }

        public long AgendaOutlineID
        {
            get { return dataObject.agendaoutlinenum; }

            set { dataObject.agendaoutlinenum = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }

            set { dataObject.flags = value; }
        }

        public long ParentID
        {
            get { return dataObject.parentsecnum; }

            set { dataObject.parentsecnum = value; }
        }

        public long Sequence
        {
            get { return dataObject.seqnum; }

            set { dataObject.seqnum = value; }
        }

        public string Number
        {
            get { return dataObject.amnumber; }

            set { dataObject.amnumber = value; }
        }

        /// <summary>
        /// This is separate from HideIfEmpty, which reads this section's own flag bit. This value
        /// is only whatever a caller last set.
        /// </summary>
        public bool IsParentHideIfEmpty
        {
            get { return _isParentHideIfEmpty; }
            set { _isParentHideIfEmpty = value; }
        }

        public DateTime StartTime
        {
            get { return dataObject.amstarttime; }

            set { dataObject.amstarttime = value; }
        }

        /// <summary>
        /// Reads and writes the IsClosedSection bit through FlagUtility. The setter stores the
        /// whole result of SetFlag back into Flags, so it changes the record's flags word rather
        /// than a separate field.
        /// </summary>
        public bool IsClosedSession
        {
            get
            {
                return FlagUtility.IsFlagSet(Flags, AgendaSectionFlags.IsClosedSection);
            }

            set
            {
                Flags = FlagUtility.SetFlag(Flags, AgendaSectionFlags.IsClosedSection, value);
            }
        }

        /// <summary>
        /// This is read-only, so the IsHideIfEmpty bit can only be changed by writing Flags.
        /// </summary>
        public bool HideIfEmpty
        {
            get
            {
                return FlagUtility.IsFlagSet(Flags, AgendaSectionFlags.IsHideIfEmpty);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Name is written through its getter, so the element gets the processed text.
        /// IsParentHideIfEmpty is left out.
        /// </summary>
        public Element ToElement()
        {
            var sectionElement = new Element("Section");

            sectionElement.Properties.Add("agendasectionnum", ID);
            sectionElement.Properties.Add("agendaoutlinenum", AgendaOutlineID);
            sectionElement.Properties.Add("agendasectionname", Name);
            sectionElement.Properties.Add("parentsecnum", ParentID);
            sectionElement.Properties.Add("seqnum", Sequence);
            sectionElement.Properties.Add("amminutes", Minutes);
            sectionElement.Properties.Add("flags", Flags);
            sectionElement.Properties.Add("amnumber", Number);
            sectionElement.Properties.Add("amstarttime", StartTime);

            return sectionElement;
        }

        #endregion

        #region Public Static Methods

        public static AgendaSection GetSectionByID(Session session, long sectionID)
        {
            var dal = new MinutesDataAccess(session);
            return dal.GetAgendaSectionByID(sectionID);
        }

        /// <summary>
        /// Finds the section by the id of a hidden item. The lookup itself is done by
        /// MinutesDataAccess.
        /// </summary>
        public static AgendaSection GetSectionByHiddenItemId(Session session, long hiddenItemId)
        {
            var dal = new MinutesDataAccess(session);
            return dal.GetSectionByHiddenItemId(hiddenItemId);
        }

        public static long Add(Session session, AgendaSection section)
        {
            var dal = new MinutesDataAccess(session);
            return dal.AddAgendaSection(section);
        }

        public static void Delete(Session session, long sectionID)
        {
            var dal = new MinutesDataAccess(session);
            dal.DeleteAgendaSection(sectionID);
        }

        public static void Update(Session session, AgendaSection section)
        {
            var dal = new MinutesDataAccess(session);
            dal.UpdateAgendaSection(section);
        }

        /// <summary>
        /// Uses DataAccess, unlike Update just above, which uses MinutesDataAccess.
        /// </summary>
        public static void UpdateSectionNumber(Session session, AgendaSection section)
        {
            var dal = new DataAccess(session);
            dal.UpdateSectionNumber(section);
        }

        /// <summary>
        /// Both sectionId and itemId are passed through unchanged, and the data-access method
        /// decides how they are used together with the new parent and sequence.
        /// </summary>
        public static void UpdateParent(Session session, long sectionId, long itemId, long newParentSectionId, long newSequence)
        {
            var dal = new MinutesDataAccess(session);
            dal.UpdateSectionParent(sectionId, itemId, newParentSectionId, newSequence);
        }

        public static void UpdateSequence(Session session, long sectionId, long itemId, long newSequence)
        {
            var dal = new MinutesDataAccess(session);
            dal.UpdateSectionSequence(sectionId, itemId, newSequence);
        }		
		
        public static void UpdateNumberAndTitle(Session session, long sectionId, string newNumber, string newTitle)
        {
            var dal = new MinutesDataAccess(session);
            dal.UpdateSectionNumberAndTitle(sectionId, newNumber, newTitle);
        }		

        /// <summary>
        /// The next sequence value is computed by MinutesDataAccess, not here.
        /// </summary>
        public static long GetNextChildSequence(Session session, long sectionId)
        {
            var dal = new MinutesDataAccess(session);
            return dal.GetNextSectionChildSequence(sectionId);
        }

        public static long GetMeetingId(Session session, long sectionId)
        {
            var dal = new DataAccess(session);
            return dal.GetMeetingIdForSection(sectionId);
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // MemberwiseClone copies _isParentHideIfEmpty and the record reference, and the next
            // line replaces that reference with dataObject.Clone().
            var clone = (AgendaSection) MemberwiseClone();
            clone.dataObject = (amagendasection) dataObject.Clone();
            return clone;
        }

        #endregion
    }
}
