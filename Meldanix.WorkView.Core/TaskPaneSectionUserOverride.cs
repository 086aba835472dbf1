using Schema = FenteLor;
using Meldanix.Common;
using Meldanix.WorkView.CoreAbstractions;


namespace Meldanix.WorkView.Core
{
	/// <summary>
	/// TaskPaneSectionUserOverride gets the definition of OutlookTaskPane item from the database. 
	/// </summary>
	public class TaskPaneSectionUserOverride: BasicDataObjectContainer<Schema.rmotpsectionuseroverrides>, ITaskPaneSectionUserOverride
	{
		/// <summary>
		/// Object Constructor to create TaskPaneSectionUserOverride object
		/// </summary>
		/// <param name="dataSourceName"></param>
		/// <param name="dataObject"></param>
        public TaskPaneSectionUserOverride(string dataSourceName, Schema.rmotpsectionuseroverrides dataObject)
            : base(dataObject)
		{
			// Only the data source name is checked. This type makes no provider calls, so it takes
			// no helper.
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			DataSourceName = dataSourceName;
		}

		/// <summary>
		/// Gets the name of the data source this object belongs to.
		/// </summary>
		public string DataSourceName { get; private set; }

		/// <summary>
		/// Gets or sets the override identifier.
		/// </summary>
		/// <value>
		/// The override identifier.
		/// </value>
		public long ID
		{
			get
			{
				return DataObject.overrideid;
			}
			set
			{
				DataObject.overrideid = value;
			}
			
		}//end property

		/// <summary>
		/// Gets or sets the section identifier.
		/// </summary>
		/// <value>
		/// The section identifier.
		/// </value>
		public long SectionID
		{
			get
			{
				return DataObject.sectionid;
			}
			set
			{
				DataObject.sectionid = value;
			}
		}//end property

		/// <summary>
		/// Gets or sets the name of the section.
		/// </summary>
		/// <value>
		/// The name of the section.
		/// </value>
		public string SectionName
		{
			get
			{
				// This may be empty. CreateUserCloneOfGlobalSection treats an empty name as having
				// no name and falls back to the section title.
				return DataObject.sectionname;
			}
			set
			{
				DataObject.sectionname = value;
			}
		}//end property

		/// <summary>
		/// Gets or sets the sequence.
		/// </summary>
		/// <value>
		/// The sequence.
		/// </value>
		public long Sequence
		{
			get
			{
				return DataObject.sequenceid;
			}
			set
			{
				DataObject.sequenceid = value;
			}

		}

		/// <summary>
		/// Gets or sets the usernum.
		/// </summary>
		/// <value>
		/// The usernum.
		/// </value>
		public long Usernum
		{
			get
			{
				// This is the user an override applies to. The section clone picks the override
				// whose Usernum matches the session's user ID.
				return DataObject.usernum;
			}
			set
			{
				DataObject.usernum = value;
			}

		}//end property
		
		/// <summary>
		/// Gets or sets a value indicating whether the overridden section is enabled.
		/// </summary>
		/// <value>
		///    <c>true</c> if enabled; otherwise, <c>false</c>.
		/// </value>
		public bool Enabled
		{
			get
			{
				// Only a stored 1 counts as enabled, which matches how the section's own Enabled
				// flag is read.
				if (DataObject.enabled == 1)
				{
					return true;
				}
				return false;
			}
			set
			{
				DataObject.enabled = value ? 1 : 0;
			}

		}
	} //end class

}
