/*
 * Wraps one DatabaseContext and answers document, compound-link and markup lookups through
 * prebuilt static queries, passing arguments to Execute in the same order as each query's Value
 * placeholders. Document lookups join originalfilename to itemdata, keep only rows whose status is
 * Active, and return the first match or the default when nothing matches. Compound relationships
 * live in compounditem rows and are read downward (children), upward (parents), or checked in both
 * directions. Markups are read in page and sequence order; deleting one closes the sequence gap
 * with a second statement, and callers can group calls with BeginTransaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
	public class CompositeDocumentContext : ICompositeDocumentContext
	{
		/// <summary>
		/// Set once by the constructor; every query, insert, update and delete in this class runs
		/// through it.
		/// </summary>
		private DatabaseContext _context;

		/// <summary>
		/// Internal, so callers outside the assembly obtain instances through the Create overloads.
		/// </summary>
		internal CompositeDocumentContext( DatabaseContext context )
		{
			this._context = context;
		}

		/// <summary>
		/// Builds a new DatabaseContext from the data source name and hands it to the other
		/// overload.
		/// </summary>
		public static ICompositeDocumentContext Create( string dataSourceName )
		{
			return Create( new DatabaseContext( dataSourceName ) );
		}

		public static ICompositeDocumentContext Create( DatabaseContext context )
		{
			return new CompositeDocumentContext( context );
		}

		#region Static queries

		/// <summary>
		/// Looks up one document by item number; Execute supplies the item number, then the status.
		/// </summary>
		private static IQuery _idQuery = Select
			.Columns( itemdata.Columns.All, originalfilename.Columns.All )
			.From<originalfilename>()
			.InnerJoin<itemdata>().On
				.Column( originalfilename.Columns.ITEMNUM ).Equals.Column( itemdata.Columns.ITEMNUM )
			.Where
				.Column( originalfilename.Columns.ITEMNUM ).Equals.Value
				.And.Column( itemdata.Columns.STATUS ).Equals.Value
			.EndQuery;

		/// <summary>
		/// All three of stripped path, file name and scope number must match, plus the status, in
		/// that argument order.
		/// </summary>
		private static IQuery _scopeDocQuery = Select
			.Columns( itemdata.Columns.All, originalfilename.Columns.All )
			.From<originalfilename>()
			.InnerJoin<itemdata>().On
				.Column( originalfilename.Columns.ITEMNUM ).Equals.Column( itemdata.Columns.ITEMNUM )
			.Where
				.Column( originalfilename.Columns.STRIPPEDPATH ).Equals.Value
				.And.Column( originalfilename.Columns.OFILENAME ).Equals.Value
				.And.Column( originalfilename.Columns.CADSCOPENUM ).Equals.Value
				.And.Column( itemdata.Columns.STATUS ).Equals.Value
			.EndQuery;

		/// <summary>
		/// Starts from the parent's number in compounditem.ITEMNUM and joins each CHILDITEMNUM to
		/// its file-name and item rows, so each result row describes one active child.
		/// </summary>
		private static IQuery _childrenQuery = Select
			.Columns( itemdata.Columns.All, originalfilename.Columns.All, compounditem.Columns.All )
			.From<compounditem>()
			.InnerJoin<originalfilename>().On
				.Column( originalfilename.Columns.ITEMNUM).Equals.Column( compounditem.Columns.CHILDITEMNUM )
			.InnerJoin<itemdata>().On
				.Column( originalfilename.Columns.ITEMNUM ).Equals.Column( itemdata.Columns.ITEMNUM )
			.Where
				.Column( compounditem.Columns.ITEMNUM ).Equals.Value
				.And.Column( itemdata.Columns.STATUS ).Equals.Value
			.EndQuery;

		/// <summary>
		/// Mirror of _childrenQuery: it filters on CHILDITEMNUM and joins through ITEMNUM, so each
		/// row describes an active direct parent.
		/// </summary>
		private static IQuery _parentQuery = Select
			.Columns( itemdata.Columns.All, originalfilename.Columns.All, compounditem.Columns.All )
			.From<compounditem>()
			.InnerJoin<originalfilename>().On
				.Column( originalfilename.Columns.ITEMNUM ).Equals.Column( compounditem.Columns.ITEMNUM )
			.InnerJoin<itemdata>().On
				.Column( originalfilename.Columns.ITEMNUM ).Equals.Column( itemdata.Columns.ITEMNUM )
			.Where
				.Column( compounditem.Columns.CHILDITEMNUM ).Equals.Value
				.And.Column( itemdata.Columns.STATUS ).Equals.Value
			.EndQuery;

		/// <summary>
		/// The two OR'ed scopes match a link in either direction and take four values: parent and
		/// child of the first scope, then of the second.
		/// </summary>
		private static IQuery _checkQuery = Select
			.From<compounditem>()
			.Where.BeginScope
				.Column( compounditem.Columns.ITEMNUM ).Equals.Value
				.And.Column( compounditem.Columns.CHILDITEMNUM ).Equals.Value
			.EndScope
			.Or.BeginScope
				.Column( compounditem.Columns.ITEMNUM ).Equals.Value
				.And.Column( compounditem.Columns.CHILDITEMNUM ).Equals.Value
		    .EndScope
			.EndQuery;

		/// <summary>
		/// Joins each markupitem to the itemdata row of the markup itself (MARKUPITEMNUM), with no
		/// status filter, sorted by page and then sequence.
		/// </summary>
		private static IQuery _markupsQuery = Select
			.Columns( itemdata.Columns.All, markupitem.Columns.All )
			.From<markupitem>()
			.InnerJoin<itemdata>().On
				.Column( markupitem.Columns.MARKUPITEMNUM ).Equals.Column( itemdata.Columns.ITEMNUM )
			.Where
				.Column( markupitem.Columns.ITEMNUM ).Equals.Value
			.OrderAscendingBy.Column( markupitem.Columns.ITEMPAGENUM )
			.OrderAscendingBy.Column( markupitem.Columns.SEQNUM )
			.EndQuery;

		/// <summary>
		/// Matches a markup by its three key columns: document item, page and sequence.
		/// </summary>
		private static IQuery _chkMarkupQuery = Select
			.From<markupitem>()
			.Where.Column( markupitem.Columns.ITEMNUM ).Equals.Value
				.And.Column( markupitem.Columns.ITEMPAGENUM ).Equals.Value
				.And.Column( markupitem.Columns.SEQNUM ).Equals.Value
			.EndQuery;

		/// <summary>
		/// Same three-column key as _chkMarkupQuery, narrowed further by MINDOCREV and by the
		/// markup item's USERNUM.
		/// </summary>
		private static IQuery _chkMarkupQueryPerRevisionIdAndUserId = Select
			.Columns(itemdata.Columns.All, markupitem.Columns.All)
			.From<markupitem>()
			.InnerJoin<itemdata>().On
				.Column( itemdata.Columns.ITEMNUM).Equals.Column(markupitem.Columns.MARKUPITEMNUM )
			.Where.Column( markupitem.Columns.ITEMNUM ).Equals.Value
				.And.Column( markupitem.Columns.ITEMPAGENUM ).Equals.Value
				.And.Column( markupitem.Columns.SEQNUM ).Equals.Value
				.And.Column(markupitem.Columns.MINDOCREV).Equals.Value
				.And.Column(itemdata.Columns.USERNUM).Equals.Value
			.EndQuery;

		private static IModifierQuery _deleteMarkup = Delete<markupitem>
			.Where.Column( markupitem.Columns.ITEMNUM ).Equals.Value
				.And.Column( markupitem.Columns.ITEMPAGENUM ).Equals.Value
				.And.Column( markupitem.Columns.SEQNUM ).Equals.Value
			.EndQuery;

		/// <summary>
		/// Filters on file name alone, so when several active documents share a name only the first
		/// row is used.
		/// </summary>
		private static IQuery _nameQuery = Select
			.Columns( itemdata.Columns.All, originalfilename.Columns.All )
			.From<originalfilename>()
			.InnerJoin<itemdata>().On
				.Column( originalfilename.Columns.ITEMNUM).Equals.Column( itemdata.Columns.ITEMNUM )
			.Where
				.Column( originalfilename.Columns.OFILENAME ).Equals.Value
				.And.Column( itemdata.Columns.STATUS ).Equals.Value
			.EndQuery;

		/// <summary>
		/// Shifts down every later markup on the same item and page. Example: deleting sequence 2
		/// of 1 to 4 turns 3 and 4 into 2 and 3.
		/// </summary>
		private static IModifierQuery _updateMarkupQuery = Update<markupitem>
			.Set
				.Column( markupitem.Columns.SEQNUM ).Equals.ThisColumn.Minus.ConstantValue( 1 )
			.Where
				.Column( markupitem.Columns.ITEMNUM).Equals.Value
				.And.Column( markupitem.Columns.ITEMPAGENUM ).Equals.Value
				.And.Column( markupitem.Columns.SEQNUM ).GreaterThan.Value
			.EndQuery;
		#endregion // Static queries

		/// <summary>
		/// Passed as the status value in every document query; only Active is defined.
		/// </summary>
		private enum DocumentStatus : long
		{
			Active = 0
		}

		public AggregateDataObject GetCompositeDocument( string strippedpath, string filename, long scopeid )
		{
			return _context.Execute( _scopeDocQuery,
				strippedpath,
				filename,
				scopeid,
				DocumentStatus.Active ).FirstOrDefault();
		}

		public AggregateDataObject GetCompositeDocument( long id )
		{
			return _context.Execute( _idQuery, id, DocumentStatus.Active ).FirstOrDefault();
		}

		public IEnumerable<AggregateDataObject> GetChildren( long parentID )
		{
			return _context.Execute( _childrenQuery, parentID, DocumentStatus.Active );
		}

		public IEnumerable<AggregateDataObject> GetDirectParents( long id )
		{
			return _context.Execute( _parentQuery, id, DocumentStatus.Active );
		}

		/// <summary>
		/// Example: docAid 10 and docBid 20 match a row 10→20 or 20→10. A non-null result means the
		/// pair is already linked one way or the other; only direct links are checked.
		/// </summary>
		public compounditem DuplicateAndCyclicalReferenceCheck( long docAid, long docBid )
		{
			return _context.Execute( _checkQuery, docAid, docBid, docBid, docAid ).Select( x => x.GetDataObject<compounditem>() ).FirstOrDefault();
		}

		public IEnumerable<AggregateDataObject> GetMarkups( long ID )
		{
			return _context.Execute( _markupsQuery, ID );
		}

		/// <summary>
		/// The layerID argument fills the SEQNUM placeholder.
		/// </summary>
		public markupitem NewMarkupCheck( long docID, long pageID, long layerID )
		{
			return _context.Execute( _chkMarkupQuery, docID, pageID, layerID).Select( x => x.GetDataObject<markupitem>() ).FirstOrDefault();
		}

		public AggregateDataObject NewMarkupCheck( long docId, long pageID, long layerID, long revisionID, long userID )
		{
			return _context.Execute(_chkMarkupQueryPerRevisionIdAndUserId, docId, pageID, layerID, revisionID, userID).FirstOrDefault();
		}

		/// <summary>
		/// The delete must run before the shift; shifting first would move the next markup onto
		/// mi.seqnum and the delete would then remove it too.
		/// </summary>
		public void DeleteMarkup( markupitem mi )
		{
			_context.Execute( _deleteMarkup, mi.itemnum, mi.itempagenum, mi.seqnum );
			_context.Execute( _updateMarkupQuery, mi.itemnum, mi.itempagenum, mi.seqnum );
		}

		/// <summary>
		/// Lets callers group several calls, such as the two statements in DeleteMarkup, under one
		/// transaction of the shared context.
		/// </summary>
		public IDisposable BeginTransaction()
		{
			return _context.BeginTransaction();
		}

		public bool InsertOriginalFileName( originalfilename originalFileName )
		{
			return _context.Insert( originalFileName );
		}

		public bool InsertCompoundItem( compounditem compoundItem )
		{
			return _context.Insert( compoundItem );
		}

		public long UpdateMarkupItem( markupitem markupItem )
		{
			return _context.Update( markupItem );
		}

		public bool InsertMarkupItem( markupitem markupItem )
		{
			return _context.Insert( markupItem );
		}

		public long DeleteCompoundItem( compounditem compoundItem )
		{
			return _context.Delete( compoundItem );
		}

		public AggregateDataObject GetCompositeDocument( string name )
		{
			return _context.Execute( _nameQuery, name, DocumentStatus.Active ).FirstOrDefault();
		}
	}
}
