/*
 * Reads and changes markup rows. Each markupitem is tied to a document, page and layer, and its
 * MARKUPITEMNUM points at the itemdata row of the markup itself. Static queries are built once and
 * shared, and each public method runs one of them through the DatabaseContext, passing its
 * arguments in the order the query's Value placeholders appear. Lookups join markupitem to
 * itemdata and return aggregate rows or typed records, while the delete, renumber and revision
 * updates act on the matched rows directly. BeginTransaction returns a transaction from the same
 * context.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
	public class MarkupContext : IMarkupContext
	{
		private DatabaseContext _context;

		/// <summary>
		/// Decrements SEQNUM for every layer on the given document page whose SEQNUM is above the
		/// given one. For example, with layers 1 to 4 and seqnum 2, layers 3 and 4 become 2 and 3.
		/// If layer 2 still exists, it then shares seqnum 2 with the old layer 3.
		/// </summary>
		private static IModifierQuery _updateMarkup =
			Update<markupitem>.Set.Column(markupitem.Columns.SEQNUM).Equals.ThisColumn.Minus.ConstantValue(1)
			.Where.Column(markupitem.Columns.ITEMNUM).Equals.Value.And
				.Column(markupitem.Columns.ITEMPAGENUM).Equals.Value.And
				.Column(markupitem.Columns.SEQNUM).GreaterThan.Value
			.EndQuery;

		private static IQuery _markupsQuery =
			Select.Columns(itemdata.Columns.All, markupitem.Columns.All)
			.From<markupitem>()
			.InnerJoin<itemdata>().On
				.Column(markupitem.Columns.MARKUPITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
			.Where.Column(markupitem.Columns.ITEMNUM).Equals.Value
			.OrderAscendingBy.Column(markupitem.Columns.ITEMPAGENUM)
			.OrderAscendingBy.Column(markupitem.Columns.SEQNUM)
			.EndQuery;

		private static IQuery _markupQuery =
			Select.Columns(itemdata.Columns.All, markupitem.Columns.All)
			.From<markupitem>()
			.InnerJoin<itemdata>().On
				.Column(markupitem.Columns.MARKUPITEMNUM).Equals.Column(itemdata.Columns.ITEMNUM)
			.Where.Column(markupitem.Columns.MARKUPITEMNUM).Equals.Value
			.EndQuery;

		private static IQuery _chkMarkupQuery =
			Select.From<markupitem>()
			.Where.Column(markupitem.Columns.ITEMNUM).Equals.Value
				.And.Column(markupitem.Columns.ITEMPAGENUM).Equals.Value
				.And.Column(markupitem.Columns.SEQNUM).Equals.Value
			.EndQuery;

		private static IQuery _chkMarkupQueryPerRevisionIdAndUserId =
			Select.Columns(itemdata.Columns.All, markupitem.Columns.All)
			.From<markupitem>()
			.InnerJoin<itemdata>().On.Column(itemdata.Columns.ITEMNUM).Equals.Column(markupitem.Columns.MARKUPITEMNUM)
			.Where.Column(markupitem.Columns.ITEMNUM).Equals.Value									// document ID
				.And.Column(markupitem.Columns.ITEMPAGENUM).Equals.Value							// page ID
				.And.Column(markupitem.Columns.SEQNUM).Equals.Value									// layer ID
				.And.Column(markupitem.Columns.MINDOCREV).Equals.Value								// revision ID
				.And.Column(itemdata.Columns.USERNUM).Equals.Value
			.EndQuery;

		private static IModifierQuery _deleteMarkup =
			Delete<markupitem>.Where.Column(markupitem.Columns.ITEMNUM).Equals.Value
				.And.Column(markupitem.Columns.ITEMPAGENUM).Equals.Value
				.And.Column(markupitem.Columns.SEQNUM).Equals.Value
			.EndQuery;

		private static IQuery _getNumberOfMarkups =
			Select.Columns(markupitem.Columns.All)
			.From<markupitem>()
			.InnerJoin<itemdata>().On
				.Column(itemdata.Columns.ITEMNUM).Equals.Column(markupitem.Columns.MARKUPITEMNUM)
			.Where.Column(markupitem.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		private static IQuery _getNumberOfMarkupsForRevision =
			Select.Columns(markupitem.Columns.All)
			.From<markupitem>()
			.InnerJoin<itemdata>().On
				.Column(itemdata.Columns.ITEMNUM).Equals.Column(markupitem.Columns.MARKUPITEMNUM)
			.Where.Column(markupitem.Columns.ITEMNUM).Equals.Value
				.And.Column(markupitem.Columns.MINDOCREV).LessThanEquals.Value
				.And.Column(markupitem.Columns.MAXDOCREV).GreaterThanEquals.Value
			.EndQuery;

		private static IModifierQuery _deleteMarkups =
			Delete<markupitem>.Where.Column(markupitem.Columns.ITEMNUM).Equals.Value
				.And.Column(markupitem.Columns.MARKUPITEMNUM).Equals.Value
			.EndQuery;

		private static IModifierQuery _updateMarkupMaxDovRevision =
			Update<markupitem>.Set.Column(markupitem.Columns.MAXDOCREV).Equals.Value
			.Where.Column(markupitem.Columns.ITEMNUM).Equals.Value
			.EndQuery;

		internal MarkupContext(DatabaseContext context)
		{
			_context = context;
		}

		public static IMarkupContext Create(string dataSourceName)
		{
			return Create(new DatabaseContext(dataSourceName));
		}

		public static IMarkupContext Create(DatabaseContext context)
		{
			return new MarkupContext(context);
		}

		public AggregateDataObject GetMarkup(long markupId)
		{
			// Matches on MARKUPITEMNUM, the markup's own item number, not on the document number.
			// Returns the default when nothing matches.
			return _context.Execute(_markupQuery, markupId).FirstOrDefault();
		}

		public IEnumerable<AggregateDataObject> GetMarkups(long ID)
		{
			return _context.Execute(_markupsQuery, ID);
		}

		/// <summary>
		/// Counts the document's markup rows through the inner join, so a row without a matching
		/// itemdata is not counted.
		/// </summary>
		public long GetNumberOfMarkups(long documentID)
		{
			return _context.ExecuteCount(_getNumberOfMarkups, documentID);
		}

		/// <summary>
		/// revisionID is passed twice because the query needs MINDOCREV &lt;= revision and
		/// MAXDOCREV &gt;= revision. For example, a markup with range 2 to 5 is counted for
		/// revision 3 but not for revision 6.
		/// </summary>
		public long GetNumberOfMarkupsForRevision(long documentID, long revisionID)
		{
			return _context.ExecuteCount(_getNumberOfMarkupsForRevision, documentID, revisionID, revisionID);
		}

		/// <summary>
		/// Returns the plain markupitem row at that document, page and layer, or the default when
		/// that slot is empty.
		/// </summary>
		public markupitem NewMarkupCheck(long docID, long pageID, long layerID)
		{
			return _context.Execute(_chkMarkupQuery, docID, pageID, layerID).Select(x => x.GetDataObject<markupitem>()).FirstOrDefault();
		}

		public AggregateDataObject NewMarkupCheck(long docId, long pageID, long layerID, long revisionID,
			long userID)
		{
			return _context.Execute(_chkMarkupQueryPerRevisionIdAndUserId, docId, pageID, layerID, revisionID, userID).FirstOrDefault();
		}

		public void DeleteMarkup(markupitem mi)
		{
			_context.Execute(_deleteMarkup, mi.itemnum, mi.itempagenum, mi.seqnum);
		}

		public void UpdateMarkup(markupitem mi)
		{
			// Reads only itemnum, itempagenum and seqnum from mi, and no other fields of mi are
			// written.
			_context.Execute(_updateMarkup, mi.itemnum, mi.itempagenum, mi.seqnum);
		}

		public void DeleteMarkup(long documentID, long markupDocumentID)
		{
			// Removes the rows that match both the document and the markup item number, across all
			// pages and layers.
			_context.Execute(_deleteMarkups, documentID, markupDocumentID);
		}

		public void UpdateMaxDocRevisionForMarkup(long documentID, long maxDocRevision)
		{
			// The arguments are passed in reverse parameter order because the SET value comes
			// before the WHERE value. Every markup row of the document gets the new MAXDOCREV.
			_context.Execute(_updateMarkupMaxDovRevision, maxDocRevision, documentID);
		}

		public DatabaseTransaction BeginTransaction()
		{
			return _context.BeginTransaction();
		}

		public long Update(markupitem markupItem)
		{
			return _context.Update<markupitem>(markupItem);
		}

		public bool Insert(markupitem markupItem)
		{
			return _context.Insert(markupItem);
		}
	}
}
