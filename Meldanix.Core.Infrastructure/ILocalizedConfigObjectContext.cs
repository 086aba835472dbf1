/*
 * Declares reads of exporttranslate rows for a locale ID, selected by configuration object or by
 * table name. It also declares reads of translatedlocale rows and the systemlocale record.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface ILocalizedConfigObjectContext
    {
        IEnumerable<exporttranslate> GetLanguageSpecificLocalizedConfigInfoForItem(long LCID, long configurationObject);
        IEnumerable<exporttranslate> GetLanguageSpecificLocalizedConfigInfoForItemByTableName(long LCID, string tablename);
        IEnumerable<translatedlocale> GetTranslatedLocalesForSystem();
        systemlocale GetSystemLocale();
    }
}
