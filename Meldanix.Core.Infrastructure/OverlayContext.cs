using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
	/// <summary>
	/// NSQL Context/Implementation for Overlay related queries.
	/// </summary>
	public class OverlayContext : IOverlayContext
	{
		#region private fields etc...

		/// <summary>
		/// Ordered by ITREVNUM ascending, so overlays arrive in revision order.
		/// </summary>
		private static readonly IQuery _getOverlayItemsQuery = Select.From<doctypeoverlay>()
			.OrderAscendingBy.Column( doctypeoverlay.Columns.ITREVNUM )
			.EndQuery
			;

		private DatabaseContext _context;

		#endregion

		#region static constructor methods

		/// <summary>
		/// Creates a new instance of an OverlayContext using the default DatabaseContext
		/// on the current thread for the DataSource with the given name.
		/// </summary>
		/// <param name="dataSourceName">
		/// Name for the DataSource which corresponds to the this context.
		/// </param>
		/// <returns>
		/// a new instance of an IOverlayContext.
		/// </returns>
		public static IOverlayContext Create(string dataSourceName)
		{
			return Create( new DatabaseContext( dataSourceName ) );
		}

		/// <summary>
		/// Creates a new instance of an OverlayContext using the given DatabaseContext.
		/// </summary>
		/// <param name="context">
		/// Context under which this query should be executed.
		/// </param>
		/// <returns>
		/// a new instance of an IOverlayContext.
		/// </returns>
		public static IOverlayContext Create( DatabaseContext context )
		{
			return new OverlayContext( context );
		}

		#endregion

		/// <summary>
		/// Internal class constructor.
		/// </summary>
		/// <param name="context">
		/// Context under which this query should be executed.
		/// </param>
		internal OverlayContext( DatabaseContext context )
		{
			_context = context;
		}

		/// <inheritdoc />
		public IEnumerable<doctypeoverlay> GetOverlayItems()
		{
			// Deferred: the query is issued on enumeration, not when this method is called.
			return
				_context.Execute( _getOverlayItemsQuery )
					.Select( x => x.GetDataObject<doctypeoverlay>() );
		}
	}
}
