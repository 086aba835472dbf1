/*
 * Wraps one amaispeaker row in typed properties that read and write straight through to the
 * wrapped row, and offers static calls that load or persist such rows. Each static method builds a
 * new MinutesDataAccess on the caller's Session and makes one call, so this class keeps no
 * data-access object between calls. ToElement turns one speaker into an Element keyed by the row's
 * column names. ItemSpeakerList.ToElementList does the same for a whole list.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.Public;
using Meldanix.Common.Core.Minutes.Data;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
	/// <summary>
	/// The wrapped row lives in the inherited dataObject field, and the column properties below
	/// only read and write it. The static Add and Update methods are what hand an instance on to
	/// the data layer.
	/// </summary>
	public class ItemSpeaker :
	    CoreDataObjectContainerSessionBased<amaispeaker>
	{
		public ItemSpeaker()
		{

		}

		/// <summary>
		/// Wraps an existing row instead of starting from a new one, so the property setters then
		/// write into that same object.
		/// </summary>
		public ItemSpeaker(amaispeaker dataObject)
		{
			base.dataObject = dataObject;
		}

		#region Database Columns

		public long ItemSpeakerId
		{
			get { return dataObject.amaispeakernum; }
			set { dataObject.amaispeakernum = value; }
		}

		public long ConstituentId
		{
			get { return dataObject.amspeakernum; }
			set { dataObject.amspeakernum = value; }
		}

		public long ItemId
		{
			get { return dataObject.agendaitemnum; }
			set { dataObject.agendaitemnum = value; }
		}

		public long MemberId
		{
			get { return dataObject.ammemberrnum; }
			set { dataObject.ammemberrnum = value; }
		}

		public long RemainingTime
		{
			get { return dataObject.amremainingtime; }
			set { dataObject.amremainingtime = value; }
		}

		public long ElapsedTime
		{
			get { return dataObject.amelapsedtime; }
			set { dataObject.amelapsedtime = value; }
		}

		public long OriginalTime
		{
			get { return dataObject.amoriginaltime; }
			set { dataObject.amoriginaltime = value; }
		}

		public DateTime StartTime
		{
			get { return dataObject.amstarttime; }
			set { dataObject.amstarttime = value; }
		}

        public DateTime Datecreated
        {
            get { return dataObject.datecreated; }
            set { dataObject.datecreated = value; }
        }

		public long SequenceNum
		{
			get { return dataObject.seqnum; }
			set { dataObject.seqnum = value; }
		}

		public long Position
		{
			get { return dataObject.amspeakerposition; }
			set { dataObject.amspeakerposition = value; }
		}

		/// <summary>
		/// Both directions run through StringUtility.InsertMissingCarriageReturnCharacters. Text
		/// stored by the setter and text read by the getter are therefore normalized the same way,
		/// even when the column was filled by some other path.
		/// </summary>
		public string Notes
		{
			get { return StringUtility.InsertMissingCarriageReturnCharacters(dataObject.amspeakernotes); }
			set { dataObject.amspeakernotes = StringUtility.InsertMissingCarriageReturnCharacters(value); }
		}

		public long Flags
		{
			get 
            { 
                return dataObject.flags; 
            }
			set 
            { 
                dataObject.flags = value; 
            }
		}

		#endregion

        /// <summary>
        /// Writes twelve column values keyed by their amaispeaker column names. Notes goes through
        /// its getter, so the element holds the normalized text. Flags is not among the values
        /// written.
        /// </summary>
        public Element ToElement()
        {
            Element element = new Element("ItemSpeaker");

            element.Properties.Add(amaispeaker.Columns.AMAISPEAKERNUM, ItemSpeakerId);
            element.Properties.Add(amaispeaker.Columns.AMSPEAKERNUM, ConstituentId);
            element.Properties.Add(amaispeaker.Columns.AGENDAITEMNUM, ItemId);
            element.Properties.Add(amaispeaker.Columns.AMMEMBERRNUM, MemberId);
            element.Properties.Add(amaispeaker.Columns.AMREMAININGTIME, RemainingTime);
            element.Properties.Add(amaispeaker.Columns.AMELAPSEDTIME, ElapsedTime);
            element.Properties.Add(amaispeaker.Columns.AMORIGINALTIME, OriginalTime);
            element.Properties.Add(amaispeaker.Columns.AMSTARTTIME, StartTime);
            element.Properties.Add(amaispeaker.Columns.DATECREATED, Datecreated);
            element.Properties.Add(amaispeaker.Columns.SEQNUM, SequenceNum);
            element.Properties.Add(amaispeaker.Columns.AMSPEAKERPOSITION, Position);
            element.Properties.Add(amaispeaker.Columns.AMSPEAKERNOTES, Notes);

            return element;
        }

		/// <summary>
		/// Returns whatever list MinutesDataAccess builds for the given meeting id; no filtering
		/// happens here.
		/// </summary>
		public static ItemSpeakerList GetMeetingItemSpeakers(Session session, long meetingID)
		{
			MinutesDataAccess minutesData = new MinutesDataAccess(session);
			return minutesData.GetMeetingItemSpeakers(meetingID);
		}

        /// <summary>
        /// Add and the object-taking Update variants all receive the whole speaker, and
        /// MinutesDataAccess settles which columns each one writes. Check it there before choosing
        /// a variant after changing only some properties.
        /// </summary>
        public static void Add(Session session, ItemSpeaker speaker)
        {
            MinutesDataAccess minutesData = new MinutesDataAccess(session);
            minutesData.AddItemSpeaker(speaker);
        }

		public static void Update(Session session, ItemSpeaker speaker)
		{
			MinutesDataAccess minutesData = new MinutesDataAccess(session);
			minutesData.UpdateItemSpeaker(speaker);
		}

        public static void UpdateInfo(Session session, ItemSpeaker speaker)
        {
            MinutesDataAccess minutesData = new MinutesDataAccess(session);
            minutesData.UpdateItemSpeakerInfo(speaker);
        }

        public static void UpdatePosition(Session session, ItemSpeaker speaker)
        {
            MinutesDataAccess minutesData = new MinutesDataAccess(session);
            minutesData.UpdateItemSpeakerPosition(speaker);
        }

        public static void UpdateTimeAndNotes(Session session, ItemSpeaker speaker)
        {
            MinutesDataAccess minutesData = new MinutesDataAccess(session);
            minutesData.UpdateItemSpeakerTimeAndNotes(speaker);
        }

		public static void UpdateNotes(Session session, ItemSpeaker speaker)
		{
			MinutesDataAccess minutesData = new MinutesDataAccess(session);
			minutesData.UpdateItemSpeakerNotes(speaker);
		}

		/// <summary>
		/// UpdateFlags and UpdateFlagsAndSequence take the row id and raw values rather than an
		/// ItemSpeaker, so they can be called without loading the speaker first.
		/// </summary>
		public static void UpdateFlags(Session session, long itemSpeakerId, long flags)
		{
			MinutesDataAccess minutesData = new MinutesDataAccess(session);
			minutesData.UpdateItemSpeakerFlags(itemSpeakerId, flags);
		}

		public static void UpdateFlagsAndSequence(Session session, long itemSpeakerId, long flags, long sequence)
		{
			MinutesDataAccess minutesData = new MinutesDataAccess(session);
			minutesData.UpdateItemSpeakerFlagsAndSequence(itemSpeakerId, flags, sequence);
		}

        /// <summary>
        /// Unlike a value set through the Notes property, the text here is handed on unchanged,
        /// without carriage-return normalization.
        /// </summary>
        public static void UpdateNotes(Session session, long itemSpeakerId, string notes)
        {
            MinutesDataAccess minutesData = new MinutesDataAccess(session);
            minutesData.UpdateItemSpeakerNotes(itemSpeakerId, notes);
        }

		/// <summary>
		/// The start and stop calls work by row id. Start passes a start time and an elapsed time;
		/// stop passes notes and an elapsed time, and those notes are also not normalized here.
		/// </summary>
		public static void UpdateMemberSpeakerOnStart(Session session, long itemSpeakerId, DateTime startTime, long elapsedTime)
		{
			MinutesDataAccess minutesData = new MinutesDataAccess(session);
			minutesData.UpdateMemberSpeakerOnStart(itemSpeakerId, startTime, elapsedTime);
		}

		public static void UpdateMemberSpeakerOnStop(Session session, long itemSpeakerId, string notes, long elapsedTime)
		{
			MinutesDataAccess minutesData = new MinutesDataAccess(session);
			minutesData.UpdateMemberSpeakerOnStop(itemSpeakerId, notes, elapsedTime);
		}

        public static void Delete(Session session, long ItemSpeakerID)
        {
            MinutesDataAccess minutesData = new MinutesDataAccess(session);
            minutesData.DeleteItemSpeaker(ItemSpeakerID);
        }
     
        /// <summary>
        /// Loads one speaker by its own row id, as opposed to GetMeetingItemSpeakers, which loads
        /// by meeting id.
        /// </summary>
        public static ItemSpeaker GetItemSpeaker(Session session, long itemSpeakerID)
        {
            MinutesDataAccess minutesData = new MinutesDataAccess(session);
            return minutesData.GetItemSpeaker(itemSpeakerID);
        }
     }

	/// <summary>
	/// ToElementList keeps the list's enumeration order and names the list "ItemSpeaker", the same
	/// name each element carries.
	/// </summary>
	public class ItemSpeakerList : DataObjectList<ItemSpeaker>
	{
        public ElementList ToElementList()
        {
            ElementList elementList = new ElementList("ItemSpeaker");

            foreach (ItemSpeaker speaker in this)
            {
                elementList.Add(speaker.ToElement());
            }

            return elementList;
        }
	}
}
