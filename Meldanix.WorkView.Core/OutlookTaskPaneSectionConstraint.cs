using Schema = FenteLor;
using Meldanix.Common;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;

namespace Meldanix.WorkView.Core
{
	/// <summary>
	/// Object sets OutlookTaskPaneSectionConstraint values and structure in the database. 
	/// </summary>
	public class OutlookTaskPaneSectionConstraint : BasicDataObjectContainer<Schema.rmotpsectionconstraint>, IOutlookTaskPaneSectionConstraint
	{
		/// <summary>
		/// used to construct other objects when needed from constructor 
		/// </summary>
		private IDataObjectHelper _dataObjectHelper;

		/// <summary>
		/// Object Constructor to create OutlookTaskPaneSectionConstraint object
		/// </summary>
		/// <param name="dataSourceName"></param>
		/// <param name="dataObject"></param>
		/// <param name="dataObjectHelper"></param>
        public OutlookTaskPaneSectionConstraint(string dataSourceName, Schema.rmotpsectionconstraint dataObject, IDataObjectHelper dataObjectHelper)
            : base(dataObject)
		{
			// The data source name and the helper are both required. NamedDottedAddress depends on
			// them to resolve names.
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
		/// Gets or sets the section constraint identifier.
		/// </summary>
		/// <value>
		/// The section constraint identifier.
		/// </value>
		public long ID
		{
			get
			{
				return DataObject.sectionconstraintid;
			}
			set
			{
				DataObject.sectionconstraintid = value;
			}
			
		}//end property

		/// <summary>
		/// Gets or sets the section identifier.
		/// </summary>
		/// <value>
		/// The section identifier.
		/// </value>
		public long SectionId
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
		/// Gets or sets the dotted address.
		/// </summary>
		/// <value>
		/// The dotted address.
		/// </value>
		public string DottedAddress
		{
			get
			{
				return DataObject.dataaddress;
			}
			set
			{
				// Only numeric dotted addresses may be stored. Assigning a named address throws,
				// so callers must convert a named address before assigning it.
				if (WorkViewUtility.IsNamedDotAddress(value))
				{
					throw new System.InvalidOperationException(
										@"The dotted address stored to the database must be a numeric dotted address.");
				}
				// The getter returns the stored value as it is, which means it is always the
				// numeric form when it was written through this setter.
				DataObject.dataaddress = value;
			}
		}//end property
		
		/// <summary>
		/// Gets the named dotted address.
		/// </summary>
		/// <value>
		/// The named dotted address.
		/// </value>
		public string NamedDottedAddress
		{
			get
			{
				// The named form is built from the numeric address on each read and is never
				// stored, so it follows any renames made in the data source.
				return WorkViewUtility.ConvertToNamedDottedAddress(_dataObjectHelper.ProviderAccess, DataSourceName, DottedAddress);
			}
			
		}//end property
		
        /// <summary>
        /// Gets or sets the type of the mapping.
        /// </summary>
        /// <value>
        /// The type of the mapping.
        /// </value>
        public OutlookTaskPaneSectionMappingType MappingType
		{
			get
			{
                // The raw matchtype value is cast directly to the enum. An unknown stored number
                // is passed through without any check.
                return (OutlookTaskPaneSectionMappingType)DataObject.matchtype;
			}
			set
			{
                DataObject.matchtype = (long)value;
			}
			
		}//end property
		
		/// <summary>
		/// Gets or sets the operator.
		/// </summary>
		/// <value>
		/// The operator.
		/// </value>
		public wvOperator Operator
		{
			get
			{
				return (wvOperator)DataObject.rmoperator;
			}
			set
			{
				// Operator, Connector and Grouping each store the enum's numeric value as a 64-bit
				// integer and cast it back when read.
				DataObject.rmoperator = System.Convert.ToInt64(value);
			}
			
		}//end property
		
		/// <summary>
		/// Gets or sets the connector.
		/// </summary>
		/// <value>
		/// The connector.
		/// </value>
		public wvConnector Connector
		{
			get
			{
				// The column is named connectorflags, but it is exposed here as a single
				// wvConnector value cast from the stored number.
				return (wvConnector)DataObject.connectorflags;
			}
			set
			{
				DataObject.connectorflags = System.Convert.ToInt64(value);
			}
			
		}//end property
		
		/// <summary>
		/// Gets or sets the grouping.
		/// </summary>
		/// <value>
		/// The grouping.
		/// </value>
		public wvGrouping Grouping
		{
			get
			{
				return (wvGrouping)DataObject.groupingflags;
			}
			set
			{
				DataObject.groupingflags = System.Convert.ToInt64(value);
			}
			
		}//end property
		
	} //end class
}
