using System;
using Schema = FenteLor;

namespace Meldanix.Core.Records
{
	/// <summary>
	/// Represents an FolderHoldHist in the data source.
	/// </summary>
	public class FolderHoldHist : CoreDataObjectContainerSessionBased<Schema.folderholdhist>
	{
		#region Properties

		/// <summary>
		/// Gets or sets the folder number.
		/// </summary>
		/// <value>The folder number.</value>
		public long FolderNum
		{
			// Every property maps directly to a folderholdhist column, with no validation.
			get
			{
				return DataObject.foldernum;
			}
			set
			{
				DataObject.foldernum = value;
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
				return DataObject.usernum;
			}
			set
			{
				DataObject.usernum = value;
			}
		}

		/// <summary>
		/// Gets or sets the hold reason num.
		/// </summary>
		/// <value>The hold reason num.</value>
		public long HoldReasonNum
		{
			get
			{
				return DataObject.holdreasonnum;
			}
			set
			{
				DataObject.holdreasonnum = value;
			}
		}

		/// <summary>
		/// Gets or sets the hold time.
		/// </summary>
		/// <value>The hold time.</value>
		public DateTime HoldTime
		{
			get
			{
				return DataObject.holdtime;
			}
			set
			{
				DataObject.holdtime = value;
			}
		}

		/// <summary>
		/// Gets or sets the additional desc.
		/// </summary>
		/// <value>The additional desc.</value>
		public string AdditionalDesc
		{
			get
			{
				return DataObject.additionaldesc;
			}
			set
			{
				DataObject.additionaldesc = value;
			}
		}

		/// <summary>
		/// Gets or sets the hold release date.
		/// </summary>
		/// <value>The hold release date.</value>
		public DateTime HoldReleaseDate
		{
			get
			{
				return DataObject.holdreleasedate;
			}
			set
			{
				DataObject.holdreleasedate = value;
			}
		}

		/// <summary>
		/// Gets or sets the release usernum.
		/// </summary>
		/// <value>The release usernum.</value>
		public long ReleaseUsernum
		{
			// User who released the hold, distinct from Usernum, the user recorded with the hold.
			get
			{
				return DataObject.releaseusernum;
			}
			set
			{
				DataObject.releaseusernum = value;
			}
		}

		#endregion
	}
}
