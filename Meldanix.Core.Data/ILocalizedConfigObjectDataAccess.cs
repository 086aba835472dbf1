/*
 * Reads localized config items for a locale ID, chosen either by ConfigurationItemType or by table
 * name, plus the translated locales and the system locale.
 */
namespace Meldanix.Core.Data {
    public interface ILocalizedConfigObjectDataAccess {
      
        LocalizedConfigItemList GetLocalizedConfigItem(long LCID, Meldanix.ConfigurationItemType configurationObject);

        LocalizedConfigItemList GetLocalizedConfigItem(long LCID, string tablename);

        TranslatedLocaleItemList GetTranslatedLocalesForSystem();

        SystemLocaleInfo GetSystemLocale();
    }
}
