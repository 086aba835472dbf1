/*
 * Turns translation and locale queries from the localized-config context into list and info
 * objects for one data source. The factory builds the context from the data source name unless one
 * is passed, and the adapter keeps that name for every ConvertTo call. The two
 * GetLocalizedConfigItem overloads differ only in selecting items by configuration item type, cast
 * to long, or by table name.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    public class LocalizedConfigObjectDataAccessAdapterFactory : ILocalizedConfigObjectDataAccessFactory
    {
        public ILocalizedConfigObjectDataAccess Create(string dataSourceName)
        {
            return Create(dataSourceName, LocalizedConfigObjectContext.Create(dataSourceName));
        }

        public ILocalizedConfigObjectDataAccess Create(string dataSourceName, ILocalizedConfigObjectContext context)
        {
            return new LocalizedConfigObjectDataAccessAdapter(dataSourceName, context);
        }
    }

    internal class LocalizedConfigObjectDataAccessAdapter : ILocalizedConfigObjectDataAccess
    {
        /// <summary>
        /// Data source name handed to ConvertTo on every conversion.
        /// </summary>
        string _dataSourceName;
        ILocalizedConfigObjectContext _context;

        internal LocalizedConfigObjectDataAccessAdapter(string dataSourceName, ILocalizedConfigObjectContext context)
        {
            _dataSourceName = dataSourceName;
            _context = context;
        }

        /// <summary>
        /// This method takes a LCID value and a ConfigItemType
        /// and returns a list a LocalConfigItems
        /// </summary>
        public LocalizedConfigItemList GetLocalizedConfigItem(long LCID, ConfigurationItemType configurationObject)
        {
            return _context.GetLanguageSpecificLocalizedConfigInfoForItem(
                LCID,
                (long)configurationObject)
                .ConvertTo<exporttranslate, LocalizedConfigItemList>(_dataSourceName);
        }

        /// <summary>
        /// This method takes a LCID value and a table name
        /// and returns a list a LocalConfigItems
        /// </summary>
        public LocalizedConfigItemList GetLocalizedConfigItem(long LCID, string tablename)
        {
            return _context.GetLanguageSpecificLocalizedConfigInfoForItemByTableName(
                LCID,
                tablename)
                .ConvertTo<exporttranslate, LocalizedConfigItemList>(_dataSourceName);
        }

        public TranslatedLocaleItemList GetTranslatedLocalesForSystem()
        {
            return this._context.GetTranslatedLocalesForSystem()
                .ConvertTo<translatedlocale, TranslatedLocaleItemList>(_dataSourceName);
        }

        /// <summary>
        /// Gets the locale for the system.
        /// </summary>
        public SystemLocaleInfo GetSystemLocale()
        {
            systemlocale localeQuery = _context.GetSystemLocale();
            // When the context returns no locale row, a row with flags and primarylcid both 0 is
            // built, so callers get a SystemLocaleInfo instead of null.
            if (localeQuery == null)
            {
                localeQuery = new systemlocale();
                localeQuery.flags = 0L;
                localeQuery.primarylcid = 0L;
            }

            return localeQuery.As<systemlocale, SystemLocaleInfo>();
        }
    }
}
