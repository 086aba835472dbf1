using System;
using Schema = FenteLor;

namespace Meldanix.Core.Records
{
	/// <summary>
	/// Represents an FolderEventHist in the data source.
	/// </summary>
	public class FolderEventHist : CoreDataObjectContainerSessionBased<Schema.foldereventhist>
	{
		#region Properties

		/// <summary>
		/// Gets or sets the folder number.
		/// </summary>
		/// <value>The folder number.</value>
		public long FolderNum
		{
			// Every property maps directly to a foldereventhist column, with no validation.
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
		/// Gets or sets the event executed.
		/// </summary>
		/// <value>The event executed.</value>
		public DateTime EventExecuted
		{
			// Time the event was actually carried out, kept apart from EventDate and
			// EventEffectDate.
			get
			{
				return dataObject.eventexecuted;
			}
			set
			{
				dataObject.eventexecuted = value;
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
			get
			{
				return dataObject.newfolderstatus;
			}
			set
			{
				dataObject.newfolderstatus = value;
			}
		}

		#endregion
	}
}
