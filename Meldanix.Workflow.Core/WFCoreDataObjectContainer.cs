using Meldanix.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core
{
	/// <summary>
	/// Base for wrappers over one stored row. The data object and the data source name are fixed at
	/// construction and can never be replaced.
	/// </summary>
	public class WFCoreDataObjectContainer<Tdataobject> where Tdataobject : DataObject, new()
	{
		/// <summary>
		/// Container of the dataObject tdataobject TDataObject defined by the generic class..
		/// It is protected in order to prevent a direct access the database information contained in dataObject, which would
		/// avoid setters restrictions defined in the class hierarchy. Access dataObject trough getters  and setters to allow
		/// for additional checks Setters should validate if the modification is appropriate,particularly for those who manage
		/// the connection with database.
		/// </summary>
		protected readonly Tdataobject dataObject;

		/// <summary>
		/// Datasource name
		/// </summary>
		readonly string _dataSourceName;

		public WFCoreDataObjectContainer( string dataSourceName, Tdataobject dataObjectIn )
		{
			// A whitespace-only name is rejected as well as null or empty.
			Guard.StringIsNotNullOrWhitespace( dataSourceName, "dataSourceName" );
			Guard.VerifyArgumentNotNull( dataObjectIn, "dataObjectIn" );

			this._dataSourceName = dataSourceName;
			this.dataObject = dataObjectIn;
		}

		#region properties
		/// <summary>
		/// Gets the current datasource being used.
		/// </summary>		
		public string DataSourceName { get { return _dataSourceName; } }
		#endregion properties
	}
}
