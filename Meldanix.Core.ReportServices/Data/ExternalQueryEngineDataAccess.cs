using Meldanix.Data.Database;
using Meldanix.Core.ReportServices.Data;

namespace Meldanix.Core.ReportServices.Data
{
	/// <summary>
	/// Wraps a specific database based on an <see cref="ExternalDatabaseConfiguration"/>.
	/// </summary>
	public class ExternalQueryEngineDataAccess : QueryEngineDataAccess
	{
		/// <summary>
		/// Created once in the constructor, so every access returns this same external database.
		/// </summary>
		private readonly OnBaseDatabase _database;

		/// <summary>
		/// Constructor. Using the DSN from the ExternalDatabaseConfiguration and the Timeout
		/// from the Session.
		/// </summary>
		public ExternalQueryEngineDataAccess(ExternalDatabaseConfiguration externalConfig, ISession session) :
			base(externalConfig.DataSourceName, session)
		{
			// The base constructor only supplies the data source name and the session timeout. The
			// connection itself comes from these credentials.
			_database = DatabaseFactory.CreateExternalDatabase(externalConfig.DataSourceName, externalConfig.UserName, externalConfig.Password);
		}

		/// <summary>
		/// Gets the underlying <see cref="OnBaseDatabase"/>.
		/// </summary>
		protected internal override OnBaseDatabase Database
		{
			get
			{
				return _database;
			}
		}
	}
}
