using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
	/// <summary>
	/// NSQL Context/Implementation for PageReferences/Annotations related Queries.
	/// </summary>
	public class PageReferenceContext : IPageReferenceContext
	{
		#region private fields etc...

		/// <summary>
		/// Both the item number and the document revision must match, so references on other
		/// revisions are excluded.
		/// </summary>
		private static readonly IQuery _getReferencesForDocumentScript = Select.From<pagereference>()
			.Where.Column( pagereference.Columns.ITEMNUM )
				.Equals.Value
			.And
			.Column( pagereference.Columns.DOCREVNUM )
			.Equals.Value
			.EndQuery;

		/// <summary>
		/// Deletes only the given revision's references; other revisions of the same item are kept.
		/// </summary>
		private static readonly IModifierQuery _removeReferencesForDocumentScript = Delete<pagereference>.Where
			.Column( pagereference.Columns.ITEMNUM ).Equals.Value.And
			.Column( pagereference.Columns.DOCREVNUM ).Equals.Value
			.EndQuery;

		private DatabaseContext _context;

		#endregion

		#region static constructor methods

		/// <summary>
		/// Creates a new instance of a PageReferenceContext using the default DatabaseContext
		/// on the current thread for the DataSource with the given name.
		/// </summary>
		/// <param name="dataSourceName">
		/// Name of DataSource which corresponds to the this context.
		/// </param>
		/// <returns>
		/// a new instance of an IPageReferenceContext.
		/// </returns>
		public static IPageReferenceContext Create(string dataSourceName)
		{
			return Create( new DatabaseContext( dataSourceName ) );
		}

		/// <summary>
		/// Creates a new instance of a PageReferenceContext using the given DatabaseContext.
		/// </summary>
		/// <param name="context">
		/// Context under which this query should be executed.
		/// </param>
		/// <returns>
		/// a new instance of an IPageReferenceContext.
		/// </returns>
		public static IPageReferenceContext Create( DatabaseContext context )
		{
			return new PageReferenceContext( context );
		}

		#endregion

		/// <summary>
		/// Internal class constructor.
		/// </summary>
		/// <param name="context">
		/// Context under which this query should be executed.
		/// </param>
		internal PageReferenceContext( DatabaseContext context )
		{
			_context = context;
		}

		#region IPageReferenceContext Implementation...

		/// <inheritdoc />
		public IEnumerable<pagereference> GetReferencesForDocument( long docId, long revisionNumber )
		{
			return _context.Execute( _getReferencesForDocumentScript, docId, revisionNumber )
				.Select( x => x.GetDataObject<pagereference>() );
		}

		/// <inheritdoc />
		public void RemoveReferencesForDocument( long docId, long revisionNumber )
		{
			// The affected row count is discarded, so a call that matches nothing is
			// indistinguishable from one that deletes rows.
			_context.Execute( _removeReferencesForDocumentScript, docId, revisionNumber );
		}

		/// <inheritdoc />
		public bool InsertPageReference( pagereference dataObject )
		{
			// Returns the result of Insert directly.
			return _context.Insert( dataObject, false );
		}
		#endregion
	}
}
