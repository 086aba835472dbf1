using Meldanix.Data;
using Meldanix.Data.Legacy;

using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.Data
{
	/// <summary>
	/// Internal class that allows access to the <see cref="DataOperation"/>.
	/// </summary>
	[ExcludeFromUnitTestCodeCoverage( "We cannot abstract away Meldanix.Data" )]
	internal class DataSourceDataAccess : Meldanix.Data.Legacy.DataAccessBase
	{
		/// <summary>
		/// Constructs a <see cref="DataSourceDataAccess"/>.
		/// </summary>
		/// <param name="dataSourceName"></param>
		public DataSourceDataAccess( string dataSourceName )
			: base( dataSourceName )
		{
			// The base constructor has already received the name by the time this check runs. The
			// guard still ensures this type never keeps a blank data source name.
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
		}

		/// <summary>
		/// Constructs a <see cref="DataSourceDataAccess"/>.
		/// </summary>
		/// <param name="transaction"></param>
		public DataSourceDataAccess( TransactionScope transaction )
			: base( transaction )
		{
			// This check runs after base( transaction ), so any null handling inside the base
			// constructor happens first.
			Guard.VerifyArgumentNotNull( transaction, nameof( transaction ) );
		}

		/// <summary>
		/// Creates an instance of <see cref="DataOperation"/>.
		/// </summary>
		/// <returns>An instance of <see cref="DataOperation"/>.</returns>
		public new DataOperation NewDataOperation()
		{
			// The new modifier re-exposes the base's NewDataOperation on this type so the workflow
			// DataAccessBase can call it.
			return base.NewDataOperation();
		}
	}
}
