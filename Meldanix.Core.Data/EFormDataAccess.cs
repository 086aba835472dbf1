using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Default factory used when nothing has been registered in EFormDataAccessRegistry.
	/// </summary>
	internal class EFormDataAccessFactory : IEFormDataAccessFactory
	{
		/// <summary>
		/// Creates an instance of <see cref="IEFormDataAccess"/> with the interface used to
		/// interact with EForms.
		/// </summary>
		/// <param name="dataSourceName"> The data source name used to create a DatabaseSettings instance. </param>
		/// <returns> Returns the created instance. </returns>
		public IEFormDataAccess Create( string dataSourceName )
		{
			return new EFormDataAccess( dataSourceName );
		}
	}

	/// <summary>
	/// The DataAccess class used to interact with EForms.
	/// </summary>
	internal class EFormDataAccess : DataAccessBase, IEFormDataAccess
	{
		internal EFormDataAccess( string datasource ) : base( datasource ) { }

		/// <summary>
		/// Gets all of the Electronic Form Revisions available.
		/// </summary>
		/// <returns> Returns all of the Electronic Form Revisions available. </returns>
		public ElectronicFormRevisionList GetAllElectronicFormRevisions( )
		{
			// Rows are ordered by document type, then institution, then revision, so revisions of
			// one form come out together in ascending revision order.
			var orderByClause = new OrderClause( );
			orderByClause.Add( dtelectronicform.Columns.ITEMTYPENUM );
			orderByClause.Add( dtelectronicform.Columns.INSTITUTION );
			orderByClause.Add( dtelectronicform.Columns.ITREVNUM );

			var whereClause = new WhereClause( );
			// Only rows whose FORMITEMNUM is greater than zero are kept; rows with zero or a
			// negative value are left out.
			whereClause.Add( dtelectronicform.Columns.FORMITEMNUM, 0L, Meldanix.Data.Operator.Greater );

			DataOperation operationObject = NewDataOperation( );
			return operationObject.SelectList<ElectronicFormRevisionList>(
				whereClause, orderByClause );
		}
	}
}
