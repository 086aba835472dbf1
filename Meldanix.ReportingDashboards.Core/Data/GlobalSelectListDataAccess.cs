/*
 * Reads, name-checks and deletes global select list rows in the data source named on each call.
 * Each row found is wrapped in a GlobalSelectList, or in whatever the supplied provider builds.
 * Lists can be fetched in full or as only their number, name and flags. Every query is a static
 * field with positional placeholders.
 */
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Core;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.ReportingDashboards.Core.Data
{
	/// <remarks>
	/// This is meant to contain all knowledge of the structure of the underlying
	/// rptselectlist table
	/// </remarks>
	internal class GlobalSelectListDataAccess : IGlobalSelectListDataAccess
	{
		//External consumers cannot access ReportingDataSourceAccess because it is
		//dependency injected and can't be found outside of Registrar. So provide
		//constant default here.
		private const int DefaultDBTimeout = 5;

		/// <inheritdoc/>
		public IGlobalSelectList GetGlobalSelectListByID( string dataSourceName, long id )
		{
			// The id must be greater than zero, and the guard checks it before querying.
			Guard.VerifyArgumentGreaterThanZero( id, nameof(id) );

			// return the single global select list with the provided id if it exists, or null otherwise
			var dataObject = NewDataContext( dataSourceName ).Execute( _getGlobalSelectListByID, id )?.SingleOrDefault()?.GetDataObject<rptselectlist>();

			// No matching row gives null rather than an empty list object.
			if ( dataObject == null )
			{ return null; }

			return new GlobalSelectList( dataObject );
		}

		///<inheritdoc/>
		public IEnumerable<IGlobalSelectList> GetAllGlobalSelectLists(IGlobalSelectListProvider provider, string dataSourceName, bool includeXml )
		{
			// With includeXml false, only SELECTLISTNUM, SELECTLISTNAME and FLAGS are read, which
			// suits listings that need no content.
			var query = includeXml ? _getGlobalSelectLists : _getGlobalSelectListsWithoutXml;
			return NewDataContext( dataSourceName ).Execute( query ).Select( ado => provider.ConstructFromDatabaseObject( ado.GetDataObject<rptselectlist>() ) );
		}

		/// <inheritdoc/>
		public long DeleteGlobalSelectListByID( string dataSourceName, long id )
			=> NewDataContext( dataSourceName ).Execute( _deleteGlobalSelectList, id );

		/// <inheritdoc/>
		public bool IsGlobalSelectListNameInUse( string dataSourceName, string name, long id )
			=> NewDataContext( dataSourceName ).Execute( _getGlobalSelectListByNameAndID, name, id )?.Any() == true;

		private DatabaseContext NewDataContext( string dataSourceName ) => new DatabaseContext( dataSourceName );

		private static readonly IQuery _getGlobalSelectListByID
			= Select
				.From< rptselectlist >()
			.Where
				.Column( rptselectlist.Columns.SELECTLISTNUM ).Equals.Value
			.EndQuery;

		/// <summary>
		/// True when another list already has this name. For example, editing list 5 named Sales
		/// with a list 7 also named Sales returns true, while list 5 alone does not match itself.
		/// </summary>
		private static readonly IQuery _getGlobalSelectListByNameAndID
			= Select
				.From< rptselectlist >()
			.Where
				.Column( rptselectlist.Columns.SELECTLISTNAME ).Equals.Value
			.And
				.Column( rptselectlist.Columns.SELECTLISTNUM ).NotEquals.Value
			.EndQuery;

		private static readonly IQuery _getGlobalSelectLists
			= Select
				.From< rptselectlist >()
			.EndQuery;

		private static readonly IQuery _getGlobalSelectListsWithoutXml
			= Select
				.Columns(
					rptselectlist.Columns.SELECTLISTNUM,
					rptselectlist.Columns.SELECTLISTNAME,
					rptselectlist.Columns.FLAGS
				)
				.From< rptselectlist >()
			.EndQuery;

		/// <summary>
		/// One placeholder, the select list number.
		/// </summary>
		private static readonly IModifierQuery< rptselectlist > _deleteGlobalSelectList
			= Delete< rptselectlist >
				.Where
					.Column( rptselectlist.Columns.SELECTLISTNUM ).Equals.Value
			.EndQuery;
	}
}
