using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// This class will be removed.  It should only be used by IntegrateOnBase.
	/// </summary>
	public sealed class GECentricityDataAccess : DataAccessBase
	{
		#region Constructors
		/// <summary>
		/// DO NOT USE - This class will be removed
		/// </summary>
		[System.Obsolete("DO NOT USE - This class will be removed")]
		internal GECentricityDataAccess(Session session)
			: base(session.DataSourceName)
		{
			// _session is an instance field, so it is always null at this point and this branch
			// always runs.
			if (_session == null)
			{
				_session = session;
				//retrieving GE Centricity Laboratories data source information from IHS database by passing
				//-an .odbc datasource referencing the IHS database
				//-a system type that identifies GE Centricity Laboratories
				//	**It should also be noted that this particular system type has only one IHS record, whereas the other
				//	HIS systems makes use of the last configuration entry. BE AWARE of this difference.**
				externaldbconfig extConfig = GetGECentricityDatabaseConnectionInfo();

				// The connection fields are static. Building any instance replaces them for all
				// instances, and they become empty strings when no configuration is found.
				_dataSourceName = (extConfig != null) ? extConfig.odbcdatasource : string.Empty;
				_userName = (extConfig != null) ? extConfig.extusername : string.Empty;
				_password = (extConfig != null) ? extConfig.extpassword : string.Empty;
				_schema = (extConfig != null) ? extConfig.extschema : string.Empty;
			}
			else
				_session = session;
		}
		#endregion

		internal externaldbconfig GetGECentricityDatabaseConnectionInfo()
		{
			return _getGECentricityDatabseConnectionInfo.Execute<externaldbconfig>(NewDataOperation(), ExternalSystemType.GECentricity);
		}

		#region Static Query Objects
		/// <summary>
		/// A single prebuilt query. The value for the equals filter is supplied at Execute time,
		/// and here that value is ExternalSystemType.GECentricity.
		/// </summary>
		private static Meldanix.Data.StaticQuery.IQuery _getGECentricityDatabseConnectionInfo = Select.From<externaldbconfig>()
						.Where
						.Column(externaldbconfig.Columns.EXTERNALDBCFGNUM)
						.Equals
						.Value
						.EndQuery;
		#endregion

		#region Properties
		private static string _dataSourceName;
		private static string _password;
		private static string _userName;
		private static string _schema;
		private Session _session;
		private const int CENTRICITY_INTEGRATION_QUEUE = 1;
		private const int CENTRICITY_INDEXING_FIELD_QUEUE = 2;
		#endregion
	}
}
