using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
	/// <summary>
	/// NSQL Context/Implementation for note type related queries.
	/// </summary>
	public class NoteTypeContext : INoteTypeContext
	{
		#region private fields etc...

		/// <summary>
		/// Sorted by name so callers receive note types in display order.
		/// </summary>
		private static readonly IQuery _getNoteTypes = Select.From<notetype>()
			.OrderAscendingBy.Column( notetype.Columns.NOTETYPENAME )
			.EndQuery;

		private DatabaseContext _context;

		#endregion

		#region static constructor methods

		/// <summary>
		/// Creates a new instance of an NoteTypeContext using the default DatabaseContext
		/// on the current thread for the DataSource with the given Name.
		/// </summary>
		/// <param name="dataSourceName">
		/// Name of DataSource which corresponds to the this context.
		/// </param>
		/// <returns>
		/// A new instance of an INoteTypeContext
		/// </returns>
		public static INoteTypeContext Create(string dataSourceName)
		{
			return Create( new DatabaseContext( dataSourceName ) );
		}

		/// <summary>
		/// Creates a new instance of an NoteTypeContext using the given DatabaseContext.
		/// </summary>
		/// <param name="context">
		/// Context under which this query should be executed.
		/// </param>
		/// <returns>
		/// A new instance of an INoteTypeContext
		/// </returns>
		public static INoteTypeContext Create( DatabaseContext context )
		{
			return new NoteTypeContext( context );
		}

		#endregion

		/// <summary>
		/// Internal class constructor.
		/// </summary>
		/// <param name="context">
		/// Context under which this query should be executed.
		/// </param>
		internal NoteTypeContext( DatabaseContext context )
		{
			_context = context;
		}

		/// <inheritdoc />
		public IEnumerable<notetype> GetNoteTypes()
		{
			// The result is lazy; the query runs each time the sequence is enumerated.
			return
				_context.Execute( _getNoteTypes )
					.Select( x => x.GetDataObject<notetype>() );
		}
	}
}
