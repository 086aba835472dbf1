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
		/// Gets or sets the hold reason num.
		/// </summary>
		/// <value>The hold reason num.</value>
		public long HoldReasonNum
		{
			get
			{
				return dataObject.holdreasonnum;
			}
			set
			{
				dataObject.holdreasonnum = value;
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
				return dataObject.holdtime;
			}
			set
			{
				dataObject.holdtime = value;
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
				return dataObject.additionaldesc;
			}
			set
			{
				dataObject.additionaldesc = value;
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
				return dataObject.holdreleasedate;
			}
			set
			{
				dataObject.holdreleasedate = value;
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
				return dataObject.releaseusernum;
			}
			set
			{
				dataObject.releaseusernum = value;
			}
		}

		#endregion
	}
}
