using System;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.Data
{
	/// <summary>
	/// Base class to support the <see cref="BaseQueryDataAccess"/> and <see cref="BaseDMLDataAccess"/>
	/// </summary>
	/// <remarks>We exclude database operations from code coverage because our unit tests cannot (and should not) run on data sources.</remarks>
	[ExcludeFromUnitTestCodeCoverage("We cannot abstract away Meldanix.Data")]
	public class DataAccessBase
	{
		/// <summary>
		/// Creates an instance of <see cref="DataOperation"/> that will allow communication with the datasource.
		/// </summary>
		/// <param name="dataSourceName">The datasource name to build the data operation upon.</param>
		/// <returns>An instance of <see cref="DataOperation"/></returns>
		protected DataOperation NewDataOperation( string dataSourceName )
		{
			// Reject a null, empty or whitespace name here, before any data source object is built
			// from it.
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

			// A new data source wrapper is built on every call, and nothing is cached between
			// calls.
			var dataSourceAccess = new DataSourceDataAccess( dataSourceName );

			return dataSourceAccess.NewDataOperation();
		}

		/// <summary>
		/// Creates an instance of <see cref="DataOperation"/> that will allow communication with the datasource.
		/// </summary>
		/// <param name="transaction">The <see cref="Meldanix.Data.TransactionScope"/> to build this data source against; cannot be <see langword="null"/>.</param>
		/// <returns>An instance of <see cref="DataOperation"/></returns>
		protected DataOperation NewDataOperation( TransactionScope transaction )
		{
			// The transaction overload carries no data source name. The transaction alone decides
			// where the operation runs.
			Guard.VerifyArgumentNotNull( transaction, nameof( transaction ) );

			// Building on the transaction lets the returned operation take part in the caller's
			// scope, so it is not given a separate connection.
			var dataSourceAccess = new DataSourceDataAccess( transaction );

			return dataSourceAccess.NewDataOperation();
		}

		/// <summary>
		/// Creates an instance of <see cref="DatabaseContext"/> that will allow communication with the datasource.
		/// </summary>
		/// <param name="dataSourceName">The datasource name to build the database context upon.</param>
		/// <returns>An instance of <see cref="DatabaseContext"/></returns>
		protected DatabaseContext NewDatabaseContext( string dataSourceName )
		{
			// Each call hands back a new context. The caller owns the context and decides how long
			// it lives.
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );
			
			return new DatabaseContext( dataSourceName );
		}
		/// <summary>
		/// Gets the database time, relative to the calling client.
		/// </summary>
		/// <param name="dataSourceName">The data source name to get the time from.</param>
		/// <returns>
		/// An example timeline in which the database time zone is set at GMT, 
		/// but the client is -06:00.
		///  
		///                  |2:30AM Run|
		/// -------------------------------------- GMT Time
		/// GMT              | 8:30AM   |
		/// -06:00           | 2:30AM   |
		/// 
		/// In this scenario, the database returns a time of 2:30AM, so that
		/// a System.DateTime object can be constructed with the same date and time
		/// that would be the output if the server time zone passed to <see cref="ServerSettings.Create(System.TimeZone)"/> was used.
		/// 
		/// This allows a client to then do the comparison of DateTime.Now to this 
		/// return value for any and all operations occurring within the Workflow
		/// engine, as if the server time zone is being used.
		/// </returns>
		public DateTime GetDatabaseTime( string dataSourceName )
		{
			// The result is in client-relative form: a database at GMT reading 8:30 comes back as
			// 2:30 for a client at -06:00. Compare it with DateTime.Now, not with UTC values.
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

			return new DataSourceDataAccess( dataSourceName ).GetDatabaseTime();
		}

		/// <summary>
		/// Gets the database time, assuming UTC time zone.
		/// </summary>
		/// <param name="dataSourceName">The data source name to get the time from.</param>
		/// <returns>
		/// A DateTime object in the <see cref="DateTimeKind.Utc"/> format, which represents the Database Time
		/// relative to the server time zone offset.
		/// 
		/// An example timeline:
		///                  |2:30AM Run|
		/// -------------------------------------- GMT Time
		/// 
		/// UTC              |14:30     | 
		/// 
		/// This method is suitable for use in performing CRUD operations on a DateTime,
		/// especially within the Zulu time zone, where the time is treated as-is without
		/// accruing any timezone offset based on the operating machine.
		/// </returns>
		public DateTime GetUTCDatabaseTime( string dataSourceName )
		{
			// The result has DateTimeKind.Utc. Compare it with UTC values only, because mixing it
			// with local DateTime.Now would shift results by the client's offset.
			Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

			return new DataSourceDataAccess( dataSourceName ).GetUTCDatabaseTime();
		}
	}
}
