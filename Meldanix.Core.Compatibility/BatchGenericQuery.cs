/*
 * Adapts a BatchQuery to the generic query interface. Category items and the BatchType constraint
 * become calls and settings on a private BatchQuery bound to the session. Execute runs that query
 * and wraps its BatchScanResults in GenericResults, whose CreateElement event builds each Telement
 * from a BatchScan through ElementProviderUtility. Every filter must be added before Execute,
 * because the wrapped query is only read there.
 */
using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using System;
using System.Globalization;
using System.Xml;

namespace Meldanix.Core.Compatibility
{
	internal class BatchGenericQuery<Telement, TelementList> : GenericQuery<Telement, TelementList>
		where Telement : class, ICompatibleElement, new()
		where TelementList : class, ICompatibleElementList, new()
	{
		#region Private Members

		private BatchQuery _query;

		#endregion

		#region Constructors & Intializers

		internal BatchGenericQuery( Session session )
			: base( session )
		{
			// Each instance owns its own BatchQuery on the same session given to the base class,
			// so filters added below build up on it until Execute runs.
			_query = new BatchQuery( session );
		}

		#endregion

		#region Public Overrides

		public override IGenericResults<Telement, TelementList> Execute( )
		{
			// The cast expects BatchQuery.Execute to return BatchScanResults. The null third
			// argument means no filter predicate is applied to the results.
			var results = new GenericResults<BatchScanResults, BatchScan, Telement, TelementList>( this.Session, (BatchScanResults)_query.Execute( ), null );
			// Elements are produced only through this handler, so it is attached before the
			// results reach a caller who may enumerate them.
			results.CreateElement += new CreateElementEvent<BatchScan, Telement>( results_CreateElement );
			return results;
		}

		#endregion

		#region Private Methods

		private Telement results_CreateElement( Meldanix.Core.Session session, Meldanix.Core.Batch.BatchScan obj )
		{
			return ElementProviderUtility<Telement, TelementList>.CreateElement( session, obj );
		}

		#endregion

		#region Protected Overrides

		public override void AddCategoryItem( string category, long? id, string name )
		{
			// Categories match case-insensitively through invariant lowercasing, and any category
			// other than the two below is ignored.
			string lowername = category.ToLowerInvariant( );

			switch ( lowername )
			{
				case ( "status" ):
					// Without an id, the name is parsed case-insensitively as a BatchStatus name
					// or numeric string, and Enum.Parse throws on an unknown name. With an id, the
					// number is cast directly and is not checked against the defined values.
					if ( !id.HasValue )
						_query.AddStatus( ( BatchStatus )Enum.Parse( typeof( BatchStatus ), name, true ) );
					else
						_query.AddStatus( ( BatchStatus )id.Value );
					break;

				case ( "usestrictsearch" ):
					// Either the name text or the id is converted to a long, so a non-numeric name
					// throws FormatException.
					if ( !id.HasValue )
						_query.AddTypeModifier( Convert.ToInt64( name ) );
					else
						_query.AddTypeModifier( Convert.ToInt64( id ) );
					break;
			}
		}

		public override void LoadConstraint( string name, string value )
		{
			// Only the BatchType constraint is read, with its name compared case-insensitively,
			// and all other constraints are ignored.
			if ( string.Compare( name, "BatchType", true, CultureInfo.InvariantCulture ) == 0 )
			{
				long lvalue = Convert.ToInt64( value );

				// A non-numeric value throws FormatException in the conversion. A number matching
				// none of the three members leaves _query.Type unchanged.
				switch ( lvalue )
				{
					case ( long )BatchType.Import:
						_query.Type = BatchType.Import;
						break;

					case ( long )BatchType.Export:
						_query.Type = BatchType.Export;
						break;

					case ( long )BatchType.Index:
						_query.Type = BatchType.Index;
						break;
				}
			}
		}

		/***********************************
		 * 
		 * these functions are not supported by the api
		 * in this version
		 * 
		 * **********************************/

		public override void AddKeyword( QueryKeyword keyword )
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		public override void AddKeywordRecord( QueryRecord record )
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		public override void LoadSortItemFromXML( XmlReader reader )
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		public override long ExecuteCount()
		{
			throw new Exception( "The method or operation is not implemented." );
		}
		#endregion
	}
}
