/*
 * Serves localized configuration data through a lazily created singleton registry, which hands out
 * a factory that builds data access objects bound to a named data source. A caller can swap in its
 * own factory with InitializeFactory; otherwise a default factory is used. Each data access method
 * opens a new data operation and runs one of four static prebuilt queries, mapping the rows into
 * list or info types.
 */
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;

namespace Meldanix.Core.Data
{
	public class LocalizedConfigObjectDataAccessRegistry
	{
		public static LocalizedConfigObjectDataAccessRegistry Instance => _instance.Value;

		private LocalizedConfigObjectDataAccessRegistry() { }

		public void InitializeFactory(ILocalizedConfigObjectDataAccessFactory factory)
		{
			// Passing null here restores the default factory behaviour in GetService.
			this._factory = factory;
		}

		internal ILocalizedConfigObjectDataAccessFactory GetService()
		{
			// Until InitializeFactory is called, each call builds a new default factory, and
			// nothing is cached.
			return this._factory ?? new LocalizedConfigObjectDataAccessFactory();
		}

		private ILocalizedConfigObjectDataAccessFactory _factory;

		/// <summary>
		/// Lazy&lt;T&gt; with this constructor is thread-safe, so only one registry instance is
		/// ever created.
		/// </summary>
		private static Lazy<LocalizedConfigObjectDataAccessRegistry> _instance = new Lazy<LocalizedConfigObjectDataAccessRegistry>(
			() => new LocalizedConfigObjectDataAccessRegistry());
	}

	internal class LocalizedConfigObjectDataAccessFactory : ILocalizedConfigObjectDataAccessFactory
	{
		public ILocalizedConfigObjectDataAccess Create(string dataSourceName)
		{
			return new LocalizedConfigObjectDataAccess(dataSourceName);
		}
	}

	internal sealed class LocalizedConfigObjectDataAccess : Meldanix.Data.Legacy.DataAccessBase,
		ILocalizedConfigObjectDataAccess
	{
		public LocalizedConfigObjectDataAccess(string dataSourceName)
			: base(dataSourceName) { }

		public LocalizedConfigItemList GetLocalizedConfigItem(long LCID,
			Meldanix.ConfigurationItemType configurationObject)
		{
			// Rows are matched on the language id and the enum's numeric value, and ordered by
			// KEYNUM then COLUMNID.
			return _getLanguageSpecificLocalizedConfigInfoForItem.ExecuteListAs<LocalizedConfigItemList>(
				this.NewDataOperation(), LCID, (long)configurationObject);
		}

		public LocalizedConfigItemList GetLocalizedConfigItem(long LCID, string tablename)
		{
			return _getLanguageSpecificLocalizedConfigInfoForItemByTableName.ExecuteListAs<LocalizedConfigItemList>(
				this.NewDataOperation(), LCID, tablename);
		}

		public TranslatedLocaleItemList GetTranslatedLocalesForSystem()
		{
			return _getTranslatedLocalesForSystem.ExecuteListAs<TranslatedLocaleItemList>(
				this.NewDataOperation());
		}

		public SystemLocaleInfo GetSystemLocale()
		{
			systemlocale loaded = _getSystemLocale.Execute<systemlocale>(this.NewDataOperation());
			// When no row exists, callers get a zeroed locale instead of null.
			if (loaded == null)
			{
				loaded = new systemlocale();
				loaded.flags = 0;
				loaded.primarylcid = 0;
			}

			return loaded.As<systemlocale, SystemLocaleInfo>();
		}

		private static IQuery _getLanguageSpecificLocalizedConfigInfoForItem =
			Select.From<exporttranslate>()
				.Where.Column(exporttranslate.Columns.EXPORTLCID).Equals.Value
				.And.Column(exporttranslate.Columns.KEYKEYTYPE).Equals.Value
				.OrderAscendingBy.Column(exporttranslate.Columns.KEYNUM)
				.OrderAscendingBy.Column(exporttranslate.Columns.COLUMNID)
				.EndQuery;

		private static IQuery _getLanguageSpecificLocalizedConfigInfoForItemByTableName =
			Select.From<exporttranslate>()
				.Where.Column(exporttranslate.Columns.EXPORTLCID).Equals.Value
				.And.Column(exporttranslate.Columns.KEYNAME).Equals.Value
				.OrderAscendingBy.Column(exporttranslate.Columns.KEYNUM)
				.OrderAscendingBy.Column(exporttranslate.Columns.COLUMNID)
				.EndQuery;

		/// <summary>
		/// Only the LCID column is selected, in ascending order.
		/// </summary>
		private static IQuery _getTranslatedLocalesForSystem =
			Select.Columns(translatedlocale.Columns.LCID)
				.From<translatedlocale>()
				.OrderAscendingBy.Column(translatedlocale.Columns.LCID)
				.EndQuery;

		private static IQuery _getSystemLocale =
			Select.From<systemlocale>().EndQuery;
	}
}
