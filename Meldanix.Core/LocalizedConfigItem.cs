using System;
using Meldanix.Logging;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Meldanix.Common;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Keywords;
using FenteLor;
using FlagUtility = Meldanix.Common.FlagUtility;

namespace Meldanix.Core
{
    #region LocalizedConfigItemBase DataObjectContainer and DataObjectList

    /// <summary>
    /// A structure that contains localized info from config objects like keywords,
    /// keyword sets, doc types, and doc type groups.
    /// </summary>
    public sealed class LocalizedConfigItem : DataObjectContainer<exporttranslate>, ILocalizedConfigItem
    {
        #region Enums

        private enum LocalizedTextType : long
        {
            Name = 1,
            AutoName = 2,
            DefaultText = 3,
            Instructions = 4,
            ExtraInfo = 5,
            ExtraInfo2 = 6,
        }

        #endregion
        #region Constructors

        /// <summary>
        /// The constructor for this container.
        /// </summary>
        public LocalizedConfigItem()
        {
        }

        #endregion
        #region Properties

        private ConfigurationItemType ObjectType
        {
            get { return (ConfigurationItemType)dataObject.keykeytype; }
        }

        private LocalizedTextType Type
        {
            get { return (LocalizedTextType)dataObject.columnid; }
        }

        private long ID
        {
            get { return dataObject.keynum; }
        }

        /// <summary>
        /// Gets the localized name corresponding to this object's ID.
        /// </summary>
        public string TranslatedValue
        {
            get { return dataObject.exportname; }
        }

        private Int32 LCID
        {
            get { return (Int32)dataObject.exportlcid; }
        }

        private long SecondaryID
        {
            get { return dataObject.secondarykeynum; }
        }

        private Int64 ExtraInfo
        {
            get { return dataObject.extrainfo; }
        }

        private long BLOBID
        {
            get { return dataObject.obblobnum; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Compare two name localized object's localized names, properly compensating for culture.
        /// </summary>
        /// <param name="nl1">The first name localized object</param>
        /// <param name="nl2">The second name localized object</param>
        /// <returns>A numeric value that matches the contract for <see cref="IComparer"/></returns>
        /// <example>
        /// To sort by localized name, we do things like
        /// <list type="number">
        /// <item><description>List&lt;KeywordType&gt;.Sort(LocalizedConfigItem.CompareByLocalizedName)</description></item>
        /// <item><description>IDictionary&lt;long, KeywordType&gt;.Values.OrderBy(kt => kt, new GenericComparer&lt;KeywordType&gt;(LocalizedConfigItem.CompareByLocalizedName))</description></item>
        /// </list>
        /// </example>
        public static int CompareByLocalizedName(INameLocalized nl1, INameLocalized nl2)
        {
            return nl1.NameLocalized.CompareTo(nl2.NameLocalized);
        }

        /// <summary>
        /// Indicates whether or not we should use the localized content or the default
        /// contents for this DS.
        /// </summary>
        /// <param name="dataSourceName">The datasource name</param>
        /// <returns>Returns true if we are to use the "primary" not localized
        /// strings.
        /// </returns>
        public static bool UsePrimaryLanguage(string dataSourceName)
        {
            SystemLocaleInfo sit = SystemLocaleInfo.GetSystemLocaleInfo(dataSourceName);

            if (!sit.TranslateCoreObjects)
                return true;

            // If the user is in the primary locale, we don't need to
            // use any localized info.
            if (sit.PrimaryLCID == CultureInfo.CurrentUICulture.LCID)
                return true;

            // Find out if the translated locale list has our code. If it doesn't,
            // then we'll need to use the primary language...
            // Example: Admin primary is en-US, meaning LCID 1033
            // US English user requests LCID 1033 which is the primary, so we don't have to load anything special
            // German user (de-DE) has LCID 1031, TranslatedLocaleItemList doesn't have a value.  In this case we use the primary.
            TranslatedLocaleItemList tlil =
                TranslatedLocaleItem.GetTranslatedLocales(dataSourceName);

            // cx_LocaleTable

            if (!tlil.IsRequestedLCIDAvailable(CultureInfo.CurrentUICulture.LCID))
            {
                // The exact UI culture has no translations. If its parent neutral culture is the
                // primary language, the primary strings already fit, so the parent is not checked
                // for translations.
                if (sit.PrimaryLCID == CultureInfo.CurrentUICulture.Parent.LCID)
                    return true;

                // Neither the exact culture nor its parent has translations, so the primary
                // language is the only choice left.
                if (!tlil.IsRequestedLCIDAvailable(CultureInfo.CurrentUICulture.Parent.LCID))
                    return true;

                // The parent culture has translations, so localized content is used even though
                // the exact culture has none.
                return false;
            }
            return false;
        }

        /// <summary>
        /// Resolves the LCID that localized lookups will actually use, following the same fallback
        /// order as UsePrimaryLanguage. Example: primary 1033 and UI culture 1031, where only 7 is
        /// in the translated list, gives 7. If 7 is not listed either, the result is 1033.
        /// </summary>
        internal static long GetActiveLCID(string dataSourceName)
        {
            SystemLocaleInfo sit = SystemLocaleInfo.GetSystemLocaleInfo(dataSourceName);

            if (!sit.TranslateCoreObjects)
                return sit.PrimaryLCID;

            // If the user is in the primary locale, we don't need to
            // use any localized info.
            if (sit.PrimaryLCID == CultureInfo.CurrentUICulture.LCID)
                return sit.PrimaryLCID;

            // Find out if the translated locale list has our code. If it doesn't,
            // then we'll need to use the primary language...
            // Example: Admin primary is en-US, meaning LCID 1033
            // US English user requests LCID 1033 which is the primary, so we don't have to load anything special
            // German user (de-DE) has LCID 1031, TranslatedLocaleItemList doesn't have a value.  In this case we use the primary.
            TranslatedLocaleItemList tlilist =
                TranslatedLocaleItem.GetTranslatedLocales(dataSourceName);

            // cx_LocaleTable

            if (!tlilist.IsRequestedLCIDAvailable(CultureInfo.CurrentUICulture.LCID))
            {
                if (sit.PrimaryLCID == CultureInfo.CurrentUICulture.Parent.LCID)
                    return sit.PrimaryLCID; // If we don't have the current UI culture, and the current UI is the neutral for the primary language, return the primary

                if (!tlilist.IsRequestedLCIDAvailable(CultureInfo.CurrentUICulture.Parent.LCID))
                    return sit.PrimaryLCID; // Otherwise, if we don't have the current UI culture or the neutral, just return the primary.

                return CultureInfo.CurrentUICulture.Parent.LCID; // If we have the nuetral, return it.
            }

            // The exact UI culture is in the translated list, so it takes precedence over its
            // parent.
            return CultureInfo.CurrentUICulture.LCID;
        }

        /// <summary>
        /// Gets a localized LocalizedConfigItem corresponding to the corresponding cot/nameID pair.
        /// This function uses the current UI culture.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to search.</param>
        /// <param name="cot">The cot that we are requesting to check</param>
        /// <param name="requestedID">The name ID and key that corresponds to that cot</param>
        /// <returns>Localized name/description/instructions, if available.</returns>
        public static LocalizedConfigItem GetLocalizedName(string dataSourceName, ConfigurationItemType cot,
                                              long requestedID)
        {
            // Passing -1 for both secondary ID and extra info tells findRequestedItem to ignore
            // those columns, so it matches the first entry with this ID and text type.
            return getLocalizedObject(dataSourceName, cot, LocalizedTextType.Name, requestedID, -1, -1, null);
        }

        /// <summary>
        /// Gets a localized LocalizedConfigItem corresponding to the corresponding cot/nameID pair.  This
        /// function allows you to use a custom culture.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to search.</param>
        /// <param name="cot">The cot that we are requesting to check</param>
        /// <param name="requestedID">The name ID and key that corresponds to that cot</param>
        /// <param name="cultureInfo">The culture info to use.  When using a non-current locale
        /// use CultureInfo.GetCultureInfo</param>
        /// <returns>Localized name/description/instructions, if available.</returns>
        public static LocalizedConfigItem GetLocalizedName(string dataSourceName, ConfigurationItemType cot,
                                                long requestedID, CultureInfo cultureInfo)
        {
            return getLocalizedObject(dataSourceName, cot, LocalizedTextType.Name, requestedID, -1, -1, cultureInfo);
        }

        /// <summary>
        /// Gets a localized LocalizedConfigItem corresponding to the corresponding cot/nameID pair.
        /// This function uses the current UI culture.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to search.</param>
        /// <param name="cot">The cot that we are requesting to check</param>
        /// <param name="requestedID">The name ID and key that corresponds to that cot</param>
        /// <returns>Localized name/description/instructions, if available.</returns>
        public static LocalizedConfigItem GetLocalizedAutoName(string dataSourceName, ConfigurationItemType cot,
                                              long requestedID)
        {
            return getLocalizedObject(dataSourceName, cot, LocalizedTextType.AutoName, requestedID, -1, -1, null);
        }

        /// <summary>
        /// Gets a localized LocalizedConfigItem corresponding to the corresponding cot/nameID pair.  This
        /// function allows you to use a custom culture.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to search.</param>
        /// <param name="cot">The cot that we are requesting to check</param>
        /// <param name="requestedID">The name ID and key that corresponds to that cot</param>
        /// <param name="cultureInfo">The culture info to use.  When using a non-current locale
        /// use CultureInfo.GetCultureInfo</param>
        /// <returns>Localized name/description/instructions, if available.</returns>
        public static LocalizedConfigItem GetLocalizedAutoName(string dataSourceName, ConfigurationItemType cot,
            long requestedID, CultureInfo cultureInfo)
        {
            return getLocalizedObject(dataSourceName, cot, LocalizedTextType.AutoName, requestedID, -1, -1, cultureInfo);
        }

        /// <summary>
        /// Gets a localized LocalizedConfigItem corresponding to the corresponding cot/nameID pair.
        /// This function uses the current UI culture.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to search.</param>
        /// <param name="cot">The cot that we are requesting to check</param>
        /// <param name="requestedID">The name ID and key that corresponds to that cot</param>
        /// <returns>Localized name/description/instructions, if available.</returns>
        public static LocalizedConfigItem GetLocalizedDefaultText(string dataSourceName, ConfigurationItemType cot,
                                              long requestedID)
        {
            return getLocalizedObject(dataSourceName, cot, LocalizedTextType.DefaultText, requestedID, -1, -1, null);
        }

        /// <summary>
        /// Gets a localized LocalizedConfigItem corresponding to the corresponding cot/nameID pair.  This
        /// function allows you to use a custom culture.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to search.</param>
        /// <param name="cot">The cot that we are requesting to check</param>
        /// <param name="requestedID">The name ID and key that corresponds to that cot</param>
        /// <param name="cultureInfo">The culture info to use.  When using a non-current locale
        /// use CultureInfo.GetCultureInfo</param>
        /// <returns>Localized name/description/instructions, if available.</returns>
        public static LocalizedConfigItem GetLocalizedDefaultText(string dataSourceName, ConfigurationItemType cot,
            long requestedID, CultureInfo cultureInfo)
        {
            return getLocalizedObject(dataSourceName, cot, LocalizedTextType.DefaultText, requestedID, -1, -1, cultureInfo);
        }

        /// <summary>
        /// Gets a localized LocalizedConfigItem corresponding to the corresponding cot/nameID pair.
        /// This function uses the current UI culture.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to search.</param>
        /// <param name="cot">The cot that we are requesting to check</param>
        /// <param name="requestedID">The name ID and key that corresponds to that cot</param>
        /// <returns>Localized name/description/instructions, if available.</returns>
        public static LocalizedConfigItem GetLocalizedInstructions(string dataSourceName, ConfigurationItemType cot,
            long requestedID)
        {
            return
                getLocalizedObject(dataSourceName, cot, LocalizedTextType.Instructions, requestedID, -1, -1, null);
        }

        /// <summary>
        /// Gets a localized LocalizedConfigItem corresponding to the corresponding cot/nameID pair.  This
        /// function allows you to use a custom culture.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to search.</param>
        /// <param name="cot">The cot that we are requesting to check</param>
        /// <param name="requestedID">The name ID and key that corresponds to that cot</param>
        /// <param name="cultureInfo">The culture info to use.  When using a non-current locale
        /// use CultureInfo.GetCultureInfo</param>
        /// <returns>Localized name/description/instructions, if available.</returns>
        public static LocalizedConfigItem GetLocalizedInstructions(string dataSourceName, ConfigurationItemType cot,
            long requestedID, CultureInfo cultureInfo)
        {
            return getLocalizedObject(dataSourceName, cot, LocalizedTextType.Instructions, requestedID, -1, -1,
                                          cultureInfo);
        }

        /// <summary>
        /// Gets a localized LocalizedConfigItem corresponding to the corresponding cot/nameID pair.  This
        /// function uses the current UI culture.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to search.</param>
        /// <param name="cot">The cot that we are requesting to check</param>
        /// <param name="requestedID">The name ID and key that corresponds to that cot</param>
        /// <param name="secondaryID">A keynum that further differentiates the CoreObjectKey.</param>
        /// <param name="extraInfo">A second keynum that further differentiates the CoreObjectKey.</param>
        /// <returns>Localized name/description/instructions, if available.</returns>
        public static LocalizedConfigItem GetLocalizedInstructions(string dataSourceName, ConfigurationItemType cot,
            long requestedID, long secondaryID, long extraInfo)
        {
            return getLocalizedObject(dataSourceName, cot, LocalizedTextType.Instructions, requestedID, secondaryID,
                                      extraInfo, null);
        }

        /// <summary>
        /// Gets a localized LocalizedConfigItem corresponding to the corresponding cot/nameID pair.  This
        /// function allows you to use a custom culture.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to search.</param>
        /// <param name="cot">The cot that we are requesting to check</param>
        /// <param name="requestedID">The name ID and key that corresponds to that cot</param>
        /// <param name="secondaryID">A keynum that further differentiates the CoreObjectKey.</param>
        /// <param name="extraInfo">A second keynum that further differentiates the CoreObjectKey.</param>
        /// <param name="cultureInfo">The culture info to use.  When using a non-current locale
        /// use CultureInfo.GetCultureInfo</param>
        /// <returns>Localized name/description/instructions, if available.</returns>
        public static LocalizedConfigItem GetLocalizedInstructions(string dataSourceName, ConfigurationItemType cot,
            long requestedID, long secondaryID, long extraInfo, CultureInfo cultureInfo)
        {
            return getLocalizedObject(dataSourceName, cot, LocalizedTextType.Instructions, requestedID, secondaryID,
                                      extraInfo, cultureInfo);
        }

        /// <summary>
        /// Gets a localized LocalizedConfigItem corresponding to the corresponding cot/nameID pair.  This
        /// function allows you to use the current UI culture.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to search.</param>
        /// <param name="cot">The cot that we are requesting to check</param>
        /// <param name="requestedID">The name ID and key that corresponds to that cot</param>
        /// <returns>Localized name/description/instructions, if available.</returns>
        public static LocalizedConfigItem GetLocalizedExtraInfo(string dataSourceName, ConfigurationItemType cot,
            long requestedID)
        {
            return getLocalizedObject(dataSourceName, cot, LocalizedTextType.ExtraInfo, requestedID, -1, -1, null);
        }

        /// <summary>
        /// Gets a localized LocalizedConfigItem corresponding to the corresponding cot/nameID pair.  This
        /// function allows you to use the current UI culture.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to search.</param>
        /// <param name="cot">The cot that we are requesting to check</param>
        /// <param name="requestedID">The name ID and key that corresponds to that cot</param>
        /// <param name="secondaryID">A keynum that further differentiates the CoreObjectKey.</param>
        /// <param name="extraInfo">A second keynum that further differentiates the CoreObjectKey.</param>
        /// <returns>Localized name/description/instructions, if available.</returns>
        public static LocalizedConfigItem GetLocalizedExtraInfo(string dataSourceName, ConfigurationItemType cot,
            long requestedID, long secondaryID, long extraInfo)
        {
            return getLocalizedObject(dataSourceName, cot, LocalizedTextType.ExtraInfo, requestedID, secondaryID,
                                      extraInfo, null);
        }

        /// <summary>
        /// Gets a localized LocalizedConfigItem corresponding to the corresponding cot/nameID pair.  This
        /// function allows you to use a custom culture.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to search.</param>
        /// <param name="cot">The cot that we are requesting to check</param>
        /// <param name="requestedID">The name ID and key that corresponds to that cot</param>
        /// <param name="cultureInfo">The culture info to use.  When using a non-current locale
        /// use CultureInfo.GetCultureInfo</param>
        /// <returns>Localized name/description/instructions, if available.</returns>
        public static LocalizedConfigItem GetLocalizedExtraInfo(string dataSourceName, ConfigurationItemType cot,
            long requestedID, CultureInfo cultureInfo)
        {
            return getLocalizedObject(dataSourceName, cot, LocalizedTextType.ExtraInfo, requestedID, -1, -1,
                                          cultureInfo);
        }

        /// <summary>
        /// Gets a localized LocalizedConfigItem corresponding to the corresponding cot/nameID pair.  This
        /// function allows you to use the current UI culture.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to search.</param>
        /// <param name="cot">The cot that we are requesting to check</param>
        /// <param name="requestedID">The name ID and key that corresponds to that cot</param>
        /// <returns>Localized name/description/instructions, if available.</returns>
        public static LocalizedConfigItem GetLocalizedExtraInfo2(string dataSourceName, ConfigurationItemType cot,
            long requestedID)
        {
            return getLocalizedObject(dataSourceName, cot, LocalizedTextType.ExtraInfo2, requestedID, -1, -1, null);
        }

        /// <summary>
        /// Gets a localized LocalizedConfigItem corresponding to the corresponding cot/nameID pair.  This
        /// function allows you to use a custom culture.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to search.</param>
        /// <param name="cot">The cot that we are requesting to check</param>
        /// <param name="requestedID">The name ID and key that corresponds to that cot</param>
        /// <param name="cultureInfo">The culture info to use.  When using a non-current locale
        /// use CultureInfo.GetCultureInfo</param>
        /// <returns>Localized name/description/instructions, if available.</returns>
        public static LocalizedConfigItem GetLocalizedExtraInfo2(string dataSourceName, ConfigurationItemType cot,
            long requestedID, CultureInfo cultureInfo)
        {
            return getLocalizedObject(dataSourceName, cot, LocalizedTextType.ExtraInfo2, requestedID, -1, -1,
                                      cultureInfo);
        }

        /// <summary>
        /// Returns null whenever the caller should fall back to the primary-language text: no data
        /// source, translation turned off, the culture is the primary, or no translation is found
        /// in the culture or its parent. Callers must treat null as "use the default", not as an
        /// error.
        /// </summary>
        private static LocalizedConfigItem getLocalizedObject(string dataSourceName, ConfigurationItemType cot,
                                          LocalizedTextType ltt, long requestedID, long secondaryID, long extraInfo, CultureInfo cultureInfo)
        {
            // An empty data source name is traced and treated as "no translation", so no exception
            // is thrown.
            if (String.IsNullOrEmpty(dataSourceName))
            {
                TraceLogWriter.Write(string.Format("Datasource not set when loading LocalizedConfigItem for type {0}.", cot.ToString()));
                return null;
            }

            SystemLocaleInfo sit = SystemLocaleInfo.GetSystemLocaleInfo(dataSourceName);

            if (!sit.TranslateCoreObjects)
                return null;

            // The caller can request a specific culture, but usually we use the current UI locale when calling this method
            if (cultureInfo == null)
                cultureInfo = CultureInfo.CurrentUICulture;

            // If the user is in the primary locale, we don't need to
            // use any localized info.
            if (sit.PrimaryLCID == cultureInfo.LCID)
                return null;

            // Find out if the translated locale list has our code. If it doesn't,
            // then we'll need to use the primary language...
            // Example: Admin primary is en-US, meaning LCID 1033
            // US English user requests LCID 1033 which is the primary computed above, so we don't have to load anything special
            // German user (de-DE) has LCID 1031, TranslatedLocaleItemList doesn't have a value.  In this case, we're going to try to find "de" which is 7
            TranslatedLocaleItemList tlilist =
                TranslatedLocaleItem.GetTranslatedLocales(dataSourceName);

            // This stays null if the exact culture is not in the translated list. That lets the
            // parent-culture lookup below run either because the culture is missing or because the
            // culture exists but lacks this item.
            LocalizedConfigItem lci = null;

            // cx_LocaleTable
            if (tlilist.IsRequestedLCIDAvailable(cultureInfo.LCID))
            {
                // The whole list for this item type and LCID is loaded and cached once. Every
                // later item lookup for that pair then scans the cached list instead of going to
                // the database.
                LocalizedConfigItemList lciList = getCachedInfo(dataSourceName,
                                                                                cot, cultureInfo.LCID);
                lci = findRequestedItem(dataSourceName, lciList, requestedID, ltt, secondaryID, extraInfo);
            }

            // We get to iterate the list AGAIN if the first one doesn't have what we need
            // The reality is we are sending in de-DE, which has a 1031 LCID, but we're going to iterate the list with "de", which has a LCID of 7 to see if we have a match.
            if (lci == null)
            {
                // If 'de', the parent of 'de-DE', is the primary language, then just stop right there and attempt to use the primary language instead.
                if (sit.PrimaryLCID == cultureInfo.Parent.LCID)
                    return null;

                // de doesn't equal de-DE, so we will try to use 'de' with the default output, and if it's not loaded, we'll use the primary
                if (tlilist.IsRequestedLCIDAvailable(cultureInfo.Parent.LCID))
                {
                    // Fallback to the neutral parent culture. Example: de-DE (1031) has no entry
                    // for the item, so the list for de (7) is searched.
                    LocalizedConfigItemList lciList =
                        getCachedInfo(dataSourceName, cot, cultureInfo.Parent.LCID);

                    lci = findRequestedItem(dataSourceName, lciList, requestedID, ltt, secondaryID, extraInfo);
                }
            }

            return lci;
        }

        /// <summary>
        /// The cache key combines the item type name and the LCID, for example "Keyword_(1031)"
        /// when cot prints as "Keyword". All lists for a data source share one CacheMap stored
        /// under CacheKey.LocalizedConfigItemLists.
        /// </summary>
        private static LocalizedConfigItemList getCachedInfo(string dataSourceName, ConfigurationItemType cot,
                                                             long requestedLCID)
        {
            // Each cot/LCID pair needs its own key. If the LCID were dropped from the key, one
            // language's list would be returned for another.
            string key = string.Format("{0}_({1})", cot.ToString(), requestedLCID);

            ServerCache cache = DataSource.GetCache(dataSourceName);

            LocalizedConfigItemList retVal;
            CacheMap cacheableObject = null;

            // If the map already exists, a missing entry is loaded and added to it. If the map
            // does not exist, a new one is created holding the first entry. Nothing here locks the
            // map.
            if (cache.TryGetItem(CacheKey.LocalizedConfigItemLists, out cacheableObject))
            {
                if (!cacheableObject.TryGetValue(key, out retVal))
                {
                    retVal = loadLocalizedInfo(dataSourceName, requestedLCID,
                                                                   cot);
                    cacheableObject.Add(key, retVal);
                }
            }
            else
            {

                cacheableObject = new CacheMap();

                retVal = loadLocalizedInfo(dataSourceName, requestedLCID, cot);
                cacheableObject.Add(key, retVal);

                cache.AddItem(CacheKey.LocalizedConfigItemLists, cacheableObject);

            }

            return retVal;
        }

        /// <summary>
        /// Negative item-type values are looked up by their enum name instead of their numeric
        /// value.
        /// </summary>
        private static LocalizedConfigItemList loadLocalizedInfo(string dataSourceName, Int64 LCID, ConfigurationItemType configObject)
        {
            ILocalizedConfigObjectDataAccess dataAccess =
                LocalizedConfigObjectDataAccessRegistry.Instance.GetService().Create(dataSourceName);
            if ((long)configObject < 0)
                return dataAccess.GetLocalizedConfigItem(LCID, configObject.ToString());
            return dataAccess.GetLocalizedConfigItem(LCID, configObject);
        }

        /// <summary>
        /// The list is scanned in order and the first entry that matches wins. A secondaryID or
        /// extraInfo of -1 acts as a wildcard for that column.
        /// </summary>
        private static LocalizedConfigItem findRequestedItem(string dataSourceName, LocalizedConfigItemList lciList, long requestedID,
             LocalizedTextType type, long secondaryID, long extraInfo)
        {
            foreach (LocalizedConfigItem lci in lciList)
            {
                if (lci.ID == requestedID && lci.Type == type)
                {
                    if (secondaryID == -1 || lci.SecondaryID == secondaryID)
                        if (extraInfo == -1 || lci.ExtraInfo == extraInfo)
                        {
                            // If there's some extended text for this name, read it in.
                            if (lci.BLOBID > 0)
                            {
                                using (StreamReader stream = new StreamReader(BlobAccess<exporttranslateblob>.ReadBlob(dataSourceName, lci.BLOBID), Encoding.Unicode))
                                {
                                    // Copying keeps the blob text out of the cached entry, so
                                    // every call reads the blob again. Resetting IsNew and IsDirty
                                    // keeps the copy from looking like an unsaved change.
                                    LocalizedConfigItem retLci = lci.dataObject.As<exporttranslate, LocalizedConfigItem>();
                                    retLci.dataObject.exportname = stream.ReadToEnd();
                                    retLci.IsNew = false;
                                    retLci.IsDirty = false;

                                    return retLci;
                                }
                            }

                            return lci;
                        }
                }
            }
            return null;
        }

        #endregion
    }

    /// <summary>
    /// A list of strings used to contain localized information on config objects.
    /// </summary>
    public sealed class LocalizedConfigItemList : DataObjectList<LocalizedConfigItem>
    {
        /// <summary>
        /// The constructor for this list.
        /// </summary>
        public LocalizedConfigItemList()
        {
        }
    }

    #endregion

    #region SystemLocaleInfo DataObjectContainer

    /// <summary>
    /// A container class that contains all known information about the system. This
    /// information is a cached copy of the systemlocale entry in the workflow core.  It
    /// does not update itself, so if this table is changed during this instance, it cannot
    /// track the change.
    /// </summary>
    public sealed class SystemLocaleInfo : DataObjectContainer<systemlocale>
    {
        #region Enums

        [Flags]
        public enum TranslationsActive : long
        {
            None = 0,
            CoreObjects = 0x1,
            Publishing = 0x2,
        }

        #endregion
        #region Fields

        /// <summary>
        /// Loads the systemlocale row once per data source; after that, GetSystemLocaleInfo serves
        /// it from the data source cache.
        /// </summary>
        private static DatasourceLoader<SystemLocaleInfo> systemLocaleLoader =
            new DatasourceLoader<SystemLocaleInfo>(loadSystemLocale);

        #endregion
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public SystemLocaleInfo()
        {
        }
        #endregion

        #region Properties

        internal bool TranslateCoreObjects
        {
            // Only the CoreObjects bit controls config-item translation. The Publishing bit has no
            // effect on it.
            get { return FlagUtility.IsFlagSet(Flags, TranslationsActive.CoreObjects); }
        }

        #endregion

        /// <summary>
        /// The primary LCID.
        /// </summary>
        public long PrimaryLCID
        {
            get { return dataObject.primarylcid; }
        }

        /// <summary>
        /// The LocaleName of the primary LCID.
        /// </summary>
        public string LocaleName
        {
            get { return dataObject.localename; }
        }

        /// <summary>
        /// The flags that determine if the translated information is active.
        /// </summary>
        private long Flags
        {
            get { return dataObject.flags; }
        }

        #region Methods

        /// <summary>
        /// Gets a SystemLocaleInfo based off of the passed in datasource.
        /// </summary>
        /// <param name="datasourceName">Name of the datasource to load the object from</param>
        /// <returns>The SystemLocaleInfo</returns>
        public static SystemLocaleInfo GetSystemLocaleInfo(string datasourceName)
        {
            return CoreUtility.GetDatasourceCollection<SystemLocaleInfo>(
                datasourceName, systemLocaleLoader, CacheKey.SystemLocaleInfo);
        }

        private static SystemLocaleInfo loadSystemLocale(string dataSourceName)
        {
            ILocalizedConfigObjectDataAccess dataAccess =
                LocalizedConfigObjectDataAccessRegistry.Instance.GetService().Create(dataSourceName);
            return dataAccess.GetSystemLocale();
        }

        #endregion
    }

    #endregion

    #region TranslateLocaleInfo DataObjectContainer and DataObjectList

    /// <summary>
    /// A container class that contains a translate locale entry.  These enteries are a list of the translated
    /// locales that are loaded into this system.
    /// </summary>
    public sealed class TranslatedLocaleItem : DataObjectContainer<translatedlocale>
    {
        #region Fields

        /// <summary>
        /// The translated-locale list is loaded once per data source and cached, so locales added
        /// later are not seen by this instance.
        /// </summary>
        private static DatasourceLoader<TranslatedLocaleItemList> translatedLocaleLoader =
            new DatasourceLoader<TranslatedLocaleItemList>(loadTranslatedLocales);

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public TranslatedLocaleItem()
        {
        }

        #endregion

        #region Properties

        internal long LCID
        {
            get { return dataObject.lcid; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// This function would load for you the TranslatedLocaleItemList for the passed in
        /// datasource name.
        /// </summary>
        /// <param name="datasourceName">name of the datasource</param>
        /// <returns>TranslatedLocaleItemList of system</returns>
        public static TranslatedLocaleItemList GetTranslatedLocales(string datasourceName)
        {
            return CoreUtility.GetDatasourceCollection<TranslatedLocaleItemList>(
                datasourceName, translatedLocaleLoader, CacheKey.TranslatedLocaleItemList);
        }

        private static TranslatedLocaleItemList loadTranslatedLocales(string dataSourceName)
        {
            ILocalizedConfigObjectDataAccess dataAccess =
                LocalizedConfigObjectDataAccessRegistry.Instance.GetService().Create(dataSourceName);
            return dataAccess.GetTranslatedLocalesForSystem();
        }

        #endregion
    }

    /// <summary>
    /// A list that contains all the translated locales that are available for this particular
    /// system.
    /// </summary>
    public sealed class TranslatedLocaleItemList : DataObjectList<TranslatedLocaleItem>
    {
        #region Methods

        /// <summary>
        /// Returns true if the passed in LCID is in the list.
        /// </summary>
        /// <param name="lRequestedLCID">Requested LCID to search the database with</param>
        /// <returns>True if the lcid is available</returns>
        internal bool IsRequestedLCIDAvailable(long lRequestedLCID)
        {
            // A linear search is used. The list holds one entry per translated locale.
            foreach (TranslatedLocaleItem tli in this)
            {
                if (lRequestedLCID == tli.LCID)
                    return true;
            }
            return false;
        }

        #endregion
    }

    #endregion
}
