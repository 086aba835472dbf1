/*
 * Reads localization data through a DatabaseContext. Static queries select rows from the
 * translation export, translated-locale and system-locale tables, and each public method runs one
 * query and maps the returned rows to typed objects. Instances come from the Create factories,
 * which either open a context from a data source name or wrap an existing one, so several context
 * classes can share one DatabaseContext.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
	public class LocalizedConfigObjectContext : ILocalizedConfigObjectContext
	{
		private DatabaseContext _context;

		internal LocalizedConfigObjectContext(DatabaseContext context)
		{
			_context = context;
		}

		public static ILocalizedConfigObjectContext Create(string dataSourceName)
		{
			return Create(new DatabaseContext(dataSourceName));
		}

		public static ILocalizedConfigObjectContext Create(DatabaseContext context)
		{
			return new LocalizedConfigObjectContext(context);
		}

		/// <summary>
		/// The two arguments fill the query's Value placeholders in order, LCID against EXPORTLCID
		/// and configurationObject against KEYKEYTYPE. Rows come back sorted by KEYNUM and then by
		/// COLUMNID.
		/// </summary>
		public IEnumerable<exporttranslate> GetLanguageSpecificLocalizedConfigInfoForItem(long LCID, long configurationObject)
		{
			return _context.Execute(_getLanguageSpecificLocalizedConfigInfoForItem, LCID, configurationObject).Select(x => x.GetDataObject<exporttranslate>());
		}

		/// <summary>
		/// Works like the item lookup but matches tablename against KEYNAME, with the same KEYNUM
		/// then COLUMNID ordering.
		/// </summary>
		public IEnumerable<exporttranslate> GetLanguageSpecificLocalizedConfigInfoForItemByTableName(long LCID, string tablename)
		{
			return _context.Execute(_getLanguageSpecificLocalizedConfigInfoForItemByTableName, LCID, tablename).Select(x => x.GetDataObject<exporttranslate>());
		}

		public IEnumerable<translatedlocale> GetTranslatedLocalesForSystem()
		{
			return _context.Execute(_getTranslatedLocalesForSystem).Select(x => x.GetDataObject<translatedlocale>());
		}

		public systemlocale GetSystemLocale()
		{
			// The query has no ordering, so with several rows the one returned is whichever the
			// database yields first. An empty table gives the default value.
			return _context.Execute(_getSystemLocale).Select(x => x.GetDataObject<systemlocale>()).FirstOrDefault();
		}

		#region queries

		private static IQuery _getLanguageSpecificLocalizedConfigInfoForItem =
			Select
				.Columns(exporttranslate.Columns.All)
				.From<exporttranslate>()
				.Where.Column(exporttranslate.Columns.EXPORTLCID).Equals.Value
				.And.Column(exporttranslate.Columns.KEYKEYTYPE).Equals.Value
				.OrderAscendingBy.Column(exporttranslate.Columns.KEYNUM)
				.OrderAscendingBy.Column(exporttranslate.Columns.COLUMNID)
				.EndQuery;

		private static IQuery _getLanguageSpecificLocalizedConfigInfoForItemByTableName =
			Select
				.Columns(exporttranslate.Columns.All)
				.From<exporttranslate>()
				.Where.Column(exporttranslate.Columns.EXPORTLCID).Equals.Value
				.And.Column(exporttranslate.Columns.KEYNAME).Equals.Value
				.OrderAscendingBy.Column(exporttranslate.Columns.KEYNUM)
				.OrderAscendingBy.Column(exporttranslate.Columns.COLUMNID)
				.EndQuery;

		private static IQuery _getTranslatedLocalesForSystem =
			Select.Columns(translatedlocale.Columns.LCID)
				.From<translatedlocale>()
				.OrderAscendingBy.Column(translatedlocale.Columns.LCID)
				.EndQuery;

		private static IQuery _getSystemLocale =
			Select.From<systemlocale>()
				.EndQuery;

		#endregion
	}
}
