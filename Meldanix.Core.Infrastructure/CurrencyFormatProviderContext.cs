/*
 * Reads every currencyformat row through a wrapped DatabaseContext and returns them as typed
 * objects, converted lazily as the caller enumerates.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
	public class CurrencyFormatProviderContext: ICurrencyFormatProviderContext
	{
		private DatabaseContext _context;

		internal CurrencyFormatProviderContext( DatabaseContext context )
		{
			this._context = context;
		}

		public static ICurrencyFormatProviderContext Create( string dataSourceName )
		{
			return Create( new DatabaseContext( dataSourceName ) );
		}

		public static ICurrencyFormatProviderContext Create( DatabaseContext context )
		{
			return new CurrencyFormatProviderContext( context );
		}

		public IEnumerable<currencyformat> GetCurrencyformats()
		{
			// The static query has no filter, so no arguments follow it.
			var result = _context.Execute( _getAllCurrencyFormat )
				.Select( x => x.GetDataObject<currencyformat>() );
			return result;
		}
		#region Static queries

		private static IQuery _getAllCurrencyFormat =
			Select.From<currencyformat>()
			.EndQuery;

		#endregion // Static queries
	}
}
