/*
 * Loads every row of the docpopurl table for a named data source and wraps each one as an
 * IDocPopUrl in a list.
 */
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Data;

/// <summary>
/// Default data access layer implementation for retrieving <see cref="IDocPopUrl"/>s.
/// </summary>
[DependencyInjected( ServiceLifetime.Singleton, typeof( IDocPopUrlDataAccess ) )]
internal class DocPopUrlDataAccess : DataAccessBase, IDocPopUrlDataAccess
{
	/// <summary>
	/// There is no filter, so the whole table is returned; the query is built once and shared by
	/// every call.
	/// </summary>
	private static readonly IQuery _getAllDocPopUrlsQuery =
		Select.From<docpopurl>()
			  .EndQuery;

	/// <summary>
	/// Constructs a new <see cref="DocPopUrlDataAccess"/>
	/// </summary>
	public DocPopUrlDataAccess()
	{
	}

	/// <inheritdoc />
	public Meldanix.ICoreObjectList<IDocPopUrl> GetDocPopUrls( string dataSourceName )
	{
		Guard.StringIsNotNullOrWhitespace( dataSourceName, nameof( dataSourceName ) );

		var context = NewDatabaseContext( dataSourceName );
		var result = new Meldanix.Common.Core.CoreObjectList<IDocPopUrl>();

		foreach( var row in context.Execute( _getAllDocPopUrlsQuery ) )
		{
			// Each wrapper is given the data source name along with its row data.
			result.Add( new DocPopUrl( dataSourceName, row.GetDataObject<docpopurl>() ) );
		}

		// An empty table yields an empty list, never null.
		return result;
	}
}
