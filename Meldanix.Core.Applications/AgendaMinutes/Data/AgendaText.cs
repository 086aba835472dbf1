/*
 * Wraps one amagendatext row, which holds a text, text type, sequence and flags for an agenda
 * item, and adds a description that is kept outside the row. The two-argument constructor copies
 * that description from the matching text type row. Instances become Element objects for output
 * and can be cloned without sharing the row with the original. The static methods load, add or
 * delete text rows through a data-access object built from the session on each call. The
 * long-title methods use the unity-forms data access and are keyed only by item id.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Data.Legacy;
using Meldanix.Public;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
	/// <summary>
	/// The attribute ties a string column named agendatextdesc, size 100, to the private
	/// _description field rather than to the wrapped amagendatext row, so the description travels
	/// with this object and not with the row.
	/// </summary>
	[VirtualColumn("agendatextdesc", Meldanix.Data.DataType.STRING, 100, Property = "_description")]
	public class AgendaText : DataObjectContainer<amagendatext>, System.ICloneable
	{
		private string _description;

		public AgendaText ()
		{
		}

		public AgendaText(amagendatext agendaTextDataObject)
		{
			dataObject = agendaTextDataObject;
		}

		/// <summary>
		/// Reads agendatextdesc from the text type row, so a null type row throws
		/// NullReferenceException after dataObject has already been assigned.
		/// </summary>
		public AgendaText(amagendatext agendaTextDataObject, amagendatexttype agendaTextTypeDataObject)
		{
			dataObject = agendaTextDataObject;
			_description = agendaTextTypeDataObject.agendatextdesc;
		}

		public long ID
		{
			get { return dataObject.agendatextnum; }
			set { dataObject.agendatextnum = value; }
		}

		public long AgendaItemID
		{
			get { return dataObject.agendaitemnum; }
			set { dataObject.agendaitemnum = value; }
		}

		public long TextTypeID
		{
			get { return dataObject.texttypenum; }
			set { dataObject.texttypenum = value; }
		}

		public long Flags
		{
			get { return dataObject.flags; }
			set { dataObject.flags = value; }
		}

		public long Sequence
		{
			get { return dataObject.seqnum; }
			set { dataObject.seqnum = value; }
		}

		public string Text
		{
			get { return dataObject.agendaitemtext; }
			set { dataObject.agendaitemtext = value; }
		}

		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		/// <summary>
		/// Emits the six row columns under their amagendatext.Columns names plus "Description" from
		/// the field; AgendaTextList.ToElementList collects these into one list.
		/// </summary>
		public Element ToElement()
		{
			Element element = new Element("AgendaText");
			element.Properties.Add(amagendatext.Columns.AGENDATEXTNUM, dataObject.agendatextnum);
			element.Properties.Add(amagendatext.Columns.AGENDAITEMNUM, dataObject.agendaitemnum);
			element.Properties.Add(amagendatext.Columns.AGENDAITEMTEXT, dataObject.agendaitemtext);
			element.Properties.Add(amagendatext.Columns.TEXTTYPENUM, dataObject.texttypenum);
			element.Properties.Add(amagendatext.Columns.SEQNUM, dataObject.seqnum);
			element.Properties.Add(amagendatext.Columns.FLAGS, dataObject.flags);
			element.Properties.Add("Description", Description);

			return element;
		}

		/// <summary>
		/// Clones the AgendaText instance
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// MemberwiseClone copies only the dataObject reference, so without the next line the
			// copy and the original would share one row object and edits through either would show
			// in both.
			AgendaText newAgendaText = (AgendaText)MemberwiseClone();
			newAgendaText.dataObject = (amagendatext)dataObject.Clone();
            return newAgendaText;
		}

		public static AgendaTextList GetTextListByItemID(Session session, long itemID)
		{
			MinutesDataAccess db = new MinutesDataAccess(session);
			return db.GetAgendaTextListByItemID(itemID);
		}

		public static AgendaTextList GetTextListByOutlineID(Session session, long outlineID)
		{
			MinutesDataAccess db = new MinutesDataAccess(session);
			return db.GetAgendaTextListByOutlineID(outlineID);
		}

        /// <summary>
        /// Gets all the agendatext's that an item has in a particular outline.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="meetingID">Meeting id.</param>
        /// <param name="outlineType">Outline type, Agenda/Minutes only.</param>
        /// <returns></returns>
        public static AgendaTextList GetAgendaTextListByMeetingIdAndOutlineType(Session session,
            long meetingID, OutlineType outlineType)
        {
            // Uses DataAccess, while the other loaders and writers in this class use
            // MinutesDataAccess.
            DataAccess dataAccess = new DataAccess(session);
            return dataAccess.GetAgendaTextListByMeetingIdAndOutlineType(meetingID, outlineType);
        }

        /// <summary>
        /// Returns whatever value AddAgendaText reports.
        /// </summary>
        public static long Add(Session session, AgendaText agendaText)
		{
			MinutesDataAccess db = new MinutesDataAccess(session);
            return db.AddAgendaText(agendaText);
		}

		/// <summary>
		/// Takes an agenda item id, not an AgendaText ID.
		/// </summary>
		public static void DeleteByItemID(Session session, long itemID)
		{
			MinutesDataAccess db = new MinutesDataAccess(session);
			db.DeleteAgendaText(itemID);
		}

        /// <summary>
        /// Neither long-title method reads or changes an AgendaText instance; both pass the item id
        /// to AgendaUnityFormsDataAccess, and this one returns its bool and out value unchanged.
        /// </summary>
        public static bool TryGetUnityFormLongTitle(Session session, long itemId, out string longTitle)
        {
            Meldanix.Core.Applications.AgendaMinutes.UnityForms.AgendaUnityFormsDataAccess unityFormsDataAccess =
                new Meldanix.Core.Applications.AgendaMinutes.UnityForms.AgendaUnityFormsDataAccess(session);

            return unityFormsDataAccess.TryGetUnityFormLongTitle(itemId, out longTitle);
        }

        public static void AddOrUpdateUnityFormLongTitle(Session session, long itemId, string longTitle)
        {
            Meldanix.Core.Applications.AgendaMinutes.UnityForms.AgendaUnityFormsDataAccess unityFormsDataAccess = 
                new Meldanix.Core.Applications.AgendaMinutes.UnityForms.AgendaUnityFormsDataAccess(session);

            unityFormsDataAccess.CreateOrUpdateLongTitle(itemId, longTitle);
        }
	}
}
