using System;
using Schema = FenteLor;

namespace Meldanix.Core.Records
{
	/// <summary>
	/// Represents an FolderEvent in the data source.
	/// </summary>
	public class FolderEvent : CoreDataObjectContainerSessionBased<Schema.folderevent>
	{
		#region Enumerations

		/// <summary>
		/// The folder events provided out of the box by the system
		/// </summary>
		internal enum PredefinedNewFolderStatuses : long
		{
			/// <summary>
			/// Zero marks a new folder status that has not been set.
			/// </summary>
			Unknown = 0,
		}

		/// <summary>
		/// Rim Event numbers for events which system raises
		/// </summary>
		internal enum SystemFolderEvents : long
		{
			/// <summary>
			/// Event number the system records itself when a folder's keywords cause its retention
			/// plan to change.
			/// </summary>
			FolderKeywordsTriggersRetentionPlanChange = 2
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the folder number.
		/// </summary>
		/// <value>The folder number.</value>
		public long FolderNum
		{
			// Each property reads and writes straight through to the wrapped schema row, with no
			// checks or conversion.
			get
			{
				return dataObject.foldernum;
			}
			set
			{
				dataObject.foldernum = value;
			}
		}

		/// <summary>
		/// Gets or sets the usernum.
		/// </summary>
		/// <value>The usernum.</value>
		public long Usernum
		{
			get
			{
				return dataObject.usernum;
			}
			set
			{
				dataObject.usernum = value;
			}
		}

		/// <summary>
		/// Gets or sets the event date.
		/// </summary>
		/// <value>The event date.</value>
		public DateTime EventDate
		{
			get
			{
				return dataObject.eventdate;
			}
			set
			{
				dataObject.eventdate = value;
			}
		}

		/// <summary>
		/// Gets or sets the rim event number.
		/// </summary>
		/// <value>The rim event number.</value>
		public long RIMEventNum
		{
			// Refers to a rim event definition by number; the system-raised ones are listed in
			// SystemFolderEvents.
			get
			{
				return dataObject.rimeventnum;
			}
			set
			{
				dataObject.rimeventnum = value;
			}
		}

		/// <summary>
		/// Gets or sets the event effect date.
		/// </summary>
		/// <value>The event effect date.</value>
		public DateTime EventEffectDate
		{
			get
			{
				return dataObject.eventeffectdate;
			}
			set
			{
				dataObject.eventeffectdate = value;
			}
		}

		/// <summary>
		/// Gets or sets the new folder status.
		/// </summary>
		/// <value>The new folder status.</value>
		public long NewFolderStatus
		{
			// Zero corresponds to PredefinedNewFolderStatuses.Unknown.
			get
			{
				return dataObject.newfolderstatus;
			}
			set
			{
				dataObject.newfolderstatus = value;
			}
		}

		/// <summary>
		/// Gets or sets the folder event num.
		/// </summary>
		/// <value>The folder event num.</value>
		public long FolderEventNum
		{
			get
			{
				// Set by DataAccess.InsertFolderEvent just before insert, so any value given
				// earlier is overwritten.
				return dataObject.foldereventnum;
			}
			set
			{
				dataObject.foldereventnum = value;
			}
		}

		#endregion
	}
}
