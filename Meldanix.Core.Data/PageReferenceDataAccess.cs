/*
 * Selects, deletes and inserts page reference rows for one document revision in a named data
 * source.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Core.Text;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Data access class for page references.
	/// </summary>
	internal class PageReferenceDataAccess : DataAccessBase, 
		IPageReferenceDataAccess
	{
		#region CONSTRUCTORS

		internal PageReferenceDataAccess(string dataSource)
			: base(dataSource)
		{
		}

		#endregion

		#region METHODS

		public DataObjectList<PageReference> GetReferencesForDocument(
			long docId,
			long revisionNumber)
		{
			// Rows are matched on both the document ID and the revision number, so references of
			// other revisions of the same document are not returned.
			WhereClause clause = new WhereClause();
			clause.Add(pagereference.Columns.ITEMNUM, docId);
			clause.Add(pagereference.Columns.DOCREVNUM, revisionNumber);
			return NewDataOperation().SelectList<DataObjectList<PageReference>>
				(clause);
		}

		public void RemoveReferencesForDocument(long docId, long revisionNumber)
		{
			// This is the same two-column filter GetReferencesForDocument uses, so the rows it
			// deletes are the rows that method would return.
			WhereClause clause = new WhereClause();
			clause.Add(pagereference.Columns.ITEMNUM, docId);
			clause.Add(pagereference.Columns.DOCREVNUM, revisionNumber);
			this.NewDataOperation().Delete<pagereference>(clause);
		}

		public bool Insert(PageReference dataObject)
		{
			// The explicit type argument calls the inherited generic Insert rather than this
			// method, so it does not recurse.
			return this.Insert<PageReference>(dataObject);
		}

		#endregion
	}
}
