/*
 * Reads cross-reference configuration tables through one DatabaseContext using static queries.
 * Three methods read entire tables, and one filters query tokens by item type and token type. Each
 * method except the template lookup converts its rows to typed objects with Select. That
 * conversion is deferred until the caller enumerates the result.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
	public class CrossReferenceContext: ICrossReferenceContext
	{
		/// <summary>
		/// Set once by the constructor and shared by every query method.
		/// </summary>
		private DatabaseContext _context;

		internal CrossReferenceContext( DatabaseContext context )
		{
			this._context = context;
		}

		/// <summary>
		/// Creates a new DatabaseContext from the data source name and delegates to the other
		/// overload.
		/// </summary>
		public static ICrossReferenceContext Create( string dataSourceName )
		{
			return Create( new DatabaseContext( dataSourceName ) );
		}

		public static ICrossReferenceContext Create( DatabaseContext context )
		{
			return new CrossReferenceContext( context );
		}

		#region Static queries

		/// <summary>
		/// Reads every itxrefkeytype row with no filter.
		/// </summary>
		private static IQuery _getCrossReferenceInfo =
			Select.From<itxrefkeytype>()
			.EndQuery;

		/// <summary>
		/// Left outer join keyed on three columns, so each template row is returned; when no key
		/// type matches, DATEFORMAT and DATESEPARATOR are null.
		/// </summary>
		private static IQuery _getCrossReferenceTemplateInfo = Select
			.Columns(
				itxrefkeytype.Columns.DATEFORMAT,
				itxrefkeytype.Columns.DATESEPARATOR,
				ittemplxref.Columns.All
			)
			.From<ittemplxref>()
			.LeftOuterJoin<itxrefkeytype>().On
			.Column( itxrefkeytype.Columns.ITEMTYPENUM ).Equals.Column( ittemplxref.Columns.ITEMTYPENUM )
			.And.Column( itxrefkeytype.Columns.XREFITEMTYPENUM ).Equals.Column( ittemplxref.Columns.XREFITEMTYPENUM )
			.And.Column( itxrefkeytype.Columns.KEYTYPENUM).Equals.Column( ittemplxref.Columns.KEYTYPENUM )
			.EndQuery;

		private static IQuery _getDocumentTypeCrossReferences = Select
			.From<itemtypexref>()
			.EndQuery;

		/// <summary>
		/// Execute supplies the item type number first, then the token type.
		/// </summary>
		private static IQuery _getCrossReferenceTokens = Select
			.From<xrefquerytokens>()
			.Where.Column( xrefquerytokens.Columns.ITEMTYPENUM ).Equals.Value
			.And.Column( xrefquerytokens.Columns.TOKENTYPE ).Equals.Value
			.EndQuery;

		#endregion // Static queries

		public IEnumerable<itxrefkeytype> GetCrossReferenceInfo()
		{
			return _context.Execute( _getCrossReferenceInfo ).Select( x => x.GetDataObject<itxrefkeytype>() );
		}

		/// <summary>
		/// Returns the joined rows untyped, since each row carries columns from two tables.
		/// </summary>
		public IEnumerable<AggregateDataObject> GetCrossReferenceTemplateInfoList()
		{
			return _context.Execute( _getCrossReferenceTemplateInfo );
		}

		public IEnumerable<itemtypexref> GetDocumentTypeCrossReferences()
		{
			return _context.Execute( _getDocumentTypeCrossReferences ).Select(x => x.GetDataObject<itemtypexref>() );
		}

		public IEnumerable<xrefquerytokens> GetCrossReferenceTokens( long itemTypeNum, long type )
		{
			return _context.Execute( _getCrossReferenceTokens, itemTypeNum, type ).Select( x => x.GetDataObject<xrefquerytokens>() );
		}

	}
}
