using System;
using System.Data.Common;
using System.Text;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.WorkView.Core.Facades;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Services;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Services
{
	/// <summary>
	/// Implementation of <see cref="IExternalDataManagerService"/>.
	/// </summary>
	internal class ExternalDataManagerService : IExternalDataManagerService
	{
		private readonly IProviderAccess _providerAccess;
		private readonly IObjectFacade _objectFacade;
		private readonly IObjectInstanceDataAccessFactory _objectDataAccessFactory;

		/// <summary>
		/// Initializes a new instance of the <see cref="ExternalDataManagerService" /> class.
		/// </summary>
		/// <param name="providerAccess"> Instance of the WorkView providers. </param>
		/// <param name="objectFacade"> The object facade. </param>
		/// <param name="objectDataAccessFactory"> The object data Access Factory. </param>
		public ExternalDataManagerService( IProviderAccess providerAccess, IObjectFacade objectFacade, IObjectInstanceDataAccessFactory objectDataAccessFactory )
		{
			Guard.VerifyArgumentNotNull( providerAccess, nameof( providerAccess ) );
			Guard.VerifyArgumentNotNull( objectFacade, nameof( objectFacade ) );
			Guard.VerifyArgumentNotNull( objectDataAccessFactory, nameof( objectDataAccessFactory ) );

			_providerAccess = providerAccess;
			_objectFacade = objectFacade;
			_objectDataAccessFactory = objectDataAccessFactory;
		}

		/// <summary>
		/// Builds an external data manager.
		/// </summary>
		/// <returns> The implementation of <see cref="IExternalDataManager" />. </returns>
		public IExternalDataManager CreateExternalDataManager()
		{
			return new ExternalDataManager( _providerAccess, _objectFacade, _objectDataAccessFactory );
		}

		/// <summary>
		///  Creates the odbc connection for external data source.
		/// </summary>
		/// <param name="externalDataSource"> The external data source. </param>
		/// <param name="userName"> Name of the user. </param>
		/// <param name="plainTextPassword">Password for external class.</param>
		/// <returns> DbConnection. </returns>
		public DbConnection CreateOdbcConnectionForExternalDataSource( string externalDataSource, string userName, string plainTextPassword )
		{
			StringBuilder connectionStrBuilder = new StringBuilder( 48 );
			// Values that contain ';' are wrapped in braces, unless already braced, so each stays a
			// single key/value pair.
			connectionStrBuilder.Append( "DSN=" ).Append( DatabaseFactory.QuoteOdbcValue( externalDataSource ) ).Append( ";" );
			connectionStrBuilder.Append( "UID=" ).Append( DatabaseFactory.QuoteOdbcValue( userName ) ).Append( ";" );
			connectionStrBuilder.Append( "PWD=" ).Append( DatabaseFactory.QuoteOdbcValue( plainTextPassword ) ).Append( ";" );

			// The connection is returned unopened, and the caller owns and disposes it.
			return new System.Data.Odbc.OdbcConnection( connectionStrBuilder.ToString() );
		}

		/// <summary>
		/// Creates the odbc connection for external data source.
		/// </summary>
		/// <param name="wvClass"> The class. </param>
		/// <returns> DbConnection. </returns>
		/// <exception cref="Exception"> Error building external query for a Class that is not an ODBC external Class. </exception>
		public DbConnection CreateOdbcConnectionForExternalDataSource( IClass wvClass )
		{
			// Only classes flagged as ODBC external have usable ODBC settings; any other class
			// fails before a connection string is built.
			if ( !wvClass.IsAnyFlagSet( ClassFlags.ODBCExternal ) )
				throw new Exception( "Error building external query for a Class that is not an ODBC external Class." );

			return CreateOdbcConnectionForExternalDataSource( wvClass.ODBCSourceName, wvClass.ODBCUserName, wvClass.NormalizedODBCPassword );
		}

		/// <summary>
		/// Builds an instance of <see cref="OnBaseDatabase"/> using the ODBC settings in <see cref="IClass" />.
		/// </summary>
		/// <param name="_class"> The class. </param>
		/// <returns> <see cref="OnBaseDatabase" />. </returns>
		public OnBaseDatabase RegisterExternalODBCConnection( IClass _class )
		{
			// The password here comes from ExternalDataManager.GetPasswordForExternalClass, not
			// from NormalizedODBCPassword as in the method above.
			return DatabaseFactory.CreateExternalDatabase( _class.ODBCSourceName, _class.ODBCUserName, ExternalDataManager.GetPasswordForExternalClass( _class ) );
		}
	}
}
