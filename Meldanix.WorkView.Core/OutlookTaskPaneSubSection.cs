using Schema = FenteLor;
using Meldanix.Common;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;

namespace Meldanix.WorkView.Core
{
	/// <summary>
	/// OutlookTaskPaneSubSection gets the definition of OutlookTaskPaneSubSection from the database. 
	/// </summary>
	public class OutlookTaskPaneSubSection: BasicDataObjectContainer<Schema.rmotpsubsection>, IOutlookTaskPaneSubSection
	{
		// used to construct other objects when needed from constructor 
		private readonly IDataObjectHelper _dataObjectHelper;

		/// <summary>
		/// Object Constructor to create OutlookTaskPaneSubSection object
		/// </summary>
		/// <param name="dataSourceName"></param>
		/// <param name="dataObject"></param>
		/// <param name="dataObjectHelper"></param>
		public OutlookTaskPaneSubSection(string dataSourceName, Schema.rmotpsubsection dataObject, 
			IDataObjectHelper dataObjectHelper)
            : base(dataObject)
		{
			// The data source name and the helper are required because TitleLocalized uses both
			// when it looks up the localized title.
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
			DataSourceName = dataSourceName;
			_dataObjectHelper = dataObjectHelper;

		}//end constructor

		/// <summary>
		/// Gets the name of the data source this object belongs to.
		/// </summary>
		public string DataSourceName { get; private set; }

		/// <summary>
		/// Gets or sets the key identifier.
		/// </summary>
		/// <value>
		/// The key identifier.
		/// </value>
		public long KeyID
		{
			get
			{
				return DataObject.keyid;
			}
			set
			{
				DataObject.keyid = value;
			}

		}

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

		}

		/// <summary>
		/// Gets or sets the sequence identifier.
		/// </summary>
		/// <value>
		/// The sequence identifier.
		/// </value>
		public long SequenceID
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
		/// Gets the sub section identifier.
		/// </summary>
		/// <value>
		/// The sub section identifier.
		/// </value>
		public long SubSectionID
		{
			get
			{
				// This is read-only and returns the same column as ID. Use ID to change the value.
				return DataObject.subsectionid;
			}
		}

		/// <summary>
		/// Gets or sets the type of the sub section.
		/// </summary>
		/// <value>
		/// The type of the sub section.
		/// </value>
		public OutlookTaskPaneSubSectionType SubSectionType
		{
			get { return (OutlookTaskPaneSubSectionType)DataObject.subsectiontype; }
			// The enum is stored as its int value. Reading it back casts the stored number without
			// checking it.
			set { DataObject.subsectiontype = (int)value; }
		}

		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>
		/// The title.
		/// </value>
		public string Title
		{

			get
			{
				return DataObject.rmtitle;
			}
			set
			{
				DataObject.rmtitle = value;
			}

		}

		/// <summary>
		/// Gets the title localized.
		/// </summary>
		/// <value>
		/// The title localized.
		/// </value>
		public string TitleLocalized
		{
			get
			{
				// The lookup uses this subsection's ID under the OutlookTaskPaneSection
				// configuration item type.
				ILocalizedConfigItem titleLocalized = _dataObjectHelper.LocalizedConfigItemProvider
																	   .GetLocalizedName(DataSourceName,
					                                                     ConfigurationItemType.OutlookTaskPaneSection,
					                                                     ID);
				// If no translation is found, the stored Title is returned.
				if (titleLocalized == null)
				{
					return Title;
				}
				else
				{
					return titleLocalized.TranslatedValue;
				}

			}
		}

		/// <summary>
		/// Gets or sets the subsection identifier.
		/// </summary>
		/// <value>
		/// The subsection identifier.
		/// </value>
		public long ID
		{
			get
			{
				// ID and SubSectionID both map to subsectionid.
				return DataObject.subsectionid;
			}
			set
			{
				DataObject.subsectionid = value;
			}

		}

	}//end class
}
