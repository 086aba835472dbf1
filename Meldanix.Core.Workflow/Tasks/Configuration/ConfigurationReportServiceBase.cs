/*
 * Builds the localized name/value rows that describe a workflow task's configuration in a
 * configuration report. Derived classes override GetSettingItems or GetSettingItemsAsync; the
 * helpers beneath them read values from args.Configuration by property name, resolve item IDs
 * through the repository, turn operator and period enums into localized or symbolic text, and load
 * the configuration XML into WorkView config objects. The only instance state is the module and
 * task type service given to the constructor, and neither is reassigned afterward. Several helpers
 * are iterators, so their rows are only built when the caller enumerates the result.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Studio.Services;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using CurrencyFormat = Meldanix.Configuration.Repository.Items.CurrencyFormat;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
using Meldanix.Entity.Common;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    /// <summary>
    /// Base for report services. Each public entry returns no rows until a derived class overrides
    /// it, and every helper is protected for use by those overrides.
    /// </summary>
    internal class ConfigurationReportServiceBase : ITaskTypeConfigurationReportService
    {
        /// <summary>
        /// Set once in the constructor and exposed read-only through Module.
        /// </summary>
        private readonly ConfigurationModule _module;
        private readonly ITaskTypeService _tasktypeService;

        /// <summary>
        /// Stores both dependencies exactly as passed, with no argument checks.
        /// </summary>
        public ConfigurationReportServiceBase(ConfigurationModule module, ITaskTypeService taskTypeService)
        {
            _tasktypeService = taskTypeService;
            _module = module;
        }

        public ConfigurationModule Module
        {
            get { return _module; }
        }

        /// <summary>
        /// Verifies the repository here, then delegates to the generic overload, which verifies it
        /// again before doing any lookup.
        /// </summary>
        protected internal Task<RepositoryItem> GetRepositoryItemFromConfigAsync(Repository repository, ItemID id)
        {
            Guard.VerifyArgumentNotNull(repository, "repository");
            return GetRepositoryItemFromConfigAsync<RepositoryItem>(repository, id);
        }

        protected async Task<T> GetRepositoryItemFromConfigAsync<T>(Repository repository, ItemID id) where T : RepositoryItem
        {
            Guard.VerifyArgumentNotNull(repository, "repository");
            // The sentinel IDs None, All and Any, like null, do not name one item, so they return
            // null without any repository lookup. For example, a filter configured with ItemID.All
            // yields null here rather than a lookup of that ID.
            if(id != null && id != ItemID.None && id != ItemID.All && id != ItemID.Any)
            {
                return await repository.TryGetRepositoryItemAsync<T>(id);
            }
            return null;
        }

        protected Task<RepositoryItem> GetRepositoryItemFromConfigItemIDAsync(ConfigurationArgs args, string key)
        {
            return GetRepositoryItemFromConfigItemIDAsync<RepositoryItem>(args, key);
        }

        protected async Task<T> GetRepositoryItemFromConfigItemIDAsync<T>(ConfigurationArgs args, string key) where T : RepositoryItem
        {
            // A missing key returns null without touching the repository. Unlike the overload
            // above, no sentinel IDs are filtered out, so any stored ID goes straight to the
            // lookup.
            ItemID id = null;
            if(args.Configuration.TryGetValue(key, out id))
            {
                return await args.Repository.TryGetRepositoryItemAsync<T>(id);
            }
            return null;
        }

        protected async Task<RepositoryItem[]> GetRepositoryItemsFromConfigItemIDAsync(ConfigurationArgs args, string key)
        {
            ItemID[] ids;
            // A missing key gives an empty array, never null, so callers can iterate the result
            // directly.
            if(args.Configuration.TryGetValue(key, out ids))
            {
                var ris = new List<RepositoryItem>();
                // Lookups run one at a time in the stored order. IDs that resolve to null are
                // dropped, so the result can be shorter than the list: three IDs with one
                // unresolved give two items, still in order.
                foreach(ItemID id in ids)
                {
                    RepositoryItem ri = await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>(id);
                    if(ri != null)
                    {
                        ris.Add(ri);
                    }
                }
                return ris.ToArray();
            }
            return new RepositoryItem[0];
        }

        protected ConfigReportSetting GetConfigReportSettingForOperator(ITaskConfiguration config, string propertyName)
        {
            long valueLong;
            // Operators are stored as a long and cast to OperatorType. If the property is absent,
            // the Operator row is still emitted with an empty value, so the report layout stays
            // the same.
            if(config.TryGetValue(propertyName, out valueLong))
            {
                return GetConfigReportSettingForOperator((OperatorType)valueLong);
            }
            return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_OPERATOR"), string.Empty);
        }

        /// <summary>
        /// Any operator not listed below leaves operatorText empty, but a row labelled Operator is
        /// returned in every case.
        /// </summary>
        protected ConfigReportSetting GetConfigReportSettingForOperator(OperatorType op)
        {
            String operatorText = string.Empty;
            switch(op)
            {
                case OperatorType.EqualTo:
                    operatorText = Strings.GetString("STR_RC_EQUALTO_OPER");
                    break;
                case OperatorType.NotEqual:
                    operatorText = Strings.GetString("STR_RC_NOTEQUAL_OPER");
                    break;
                case OperatorType.GreaterThan:
                    operatorText = Strings.GetString("STR_RC_GREATER_THAN_OPER");
                    break;
                case OperatorType.GreaterThanOrEqualTo:
                    operatorText = Strings.GetString("STR_RC_GREATER_THAN_OR_EQUAL_TO_OPER");
                    break;
                case OperatorType.LessThan:
                    operatorText = Strings.GetString("STR_RC_LESS_THAN_OPER");
                    break;
                case OperatorType.LessThanOrEqualTo:
                    operatorText = Strings.GetString("STR_RC_LESS_THAN_OR_EQUAL_TO_OPER");
                    break;
                case OperatorType.DaysBefore:
                    operatorText = Strings.GetString("STR_RC_DAYS_BEFORE");
                    break;
                case OperatorType.DaysAfter:
                    operatorText = Strings.GetString("STR_RC_DAYS_AFTER");
                    break;
                case OperatorType.Before:
                    operatorText = Strings.GetString("STR_RC_BEFORE");
                    break;
                case OperatorType.FallsOn:
                    operatorText = Strings.GetString("STR_RC_FALLS_ON");
                    break;
                case OperatorType.After:
                    operatorText = Strings.GetString("STR_RC_AFTER");
                    break;
                case OperatorType.Between:
                    operatorText = Strings.GetString("STR_RC_BETWEEN");
                    break;
                default:
                    break;
            }
            return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_OPERATOR"), operatorText);
        }

        /// <summary>
        /// Localizes one normalized keyword value, using currencyFormat for currency-typed
        /// keywords, and falls back to the input text whenever localization is not possible.
        /// </summary>
        protected string GetLocalizedKeywordValue(KeywordType keywordType, CurrencyFormat currencyFormat, string normalizedValue)
        {
            // return the normalized value when a KeywordType is not assigned to a value field (i.e. no localization is required)
            if(keywordType == null)
            {
                return normalizedValue;
            }
            string localizedValue;
            // try to localize the value
            if(keywordType.TryGetLocalizedString(currencyFormat, normalizedValue, out localizedValue))
            {
                return localizedValue;
            }
            // unable to retrieve localized value, return normalized value
            return normalizedValue;
        }

        /// <summary>
        /// Applies the single-value overload to each entry, so the result has the same length and
        /// order as the input. A null array throws when its Length is read.
        /// </summary>
        protected string[] GetLocalizedKeywordValue(KeywordType keywordType, CurrencyFormat currencyFormat, string[] normalizedValueList)
        {
            string[] localizedValueList = new string[normalizedValueList.Length];
            for(int counter = 0; counter < normalizedValueList.Length; counter++)
            {
                localizedValueList[counter] = this.GetLocalizedKeywordValue(keywordType, currencyFormat, normalizedValueList[counter]);
            }
            return localizedValueList;
        }

        protected IEnumerable<ConfigReportSetting> GetConfigReportSettingForDateRelationship(ITaskConfiguration config, string comparisonTypePropertyName, string periodPropertyName, string periodUnitPropertyName)
        {
            // The TryGetValue results are ignored, so whatever each call leaves in its out
            // variable for a missing property is cast and reported.
            long comparisonTypeOperatorType; // DateComparisonType
            long period;
            long periodUnitType; // PeriodUnit
            config.TryGetValue(comparisonTypePropertyName, out comparisonTypeOperatorType);
            config.TryGetValue(periodPropertyName, out period);
            config.TryGetValue(periodUnitPropertyName, out periodUnitType);

            return GetConfigReportSettingForDateRelationship((DateComparisonType)comparisonTypeOperatorType, period, (PeriodUnit)periodUnitType);
        }

        /// <summary>
        /// Emits one Relationship row for each of the seven listed comparison types, and any other
        /// value emits nothing. Only the four N-period types also set periodPhrasesOn, which
        /// appends the Period rows after the Relationship row. For example,
        /// NMorePeriodsBeforeCompareDate with period 3 and Days yields two rows: the "more than N
        /// periods before" relationship, then a Period row built from STR_PARAM_DAYS with 3.
        /// </summary>
        protected IEnumerable<ConfigReportSetting> GetConfigReportSettingForDateRelationship(DateComparisonType comparisonType, long period, PeriodUnit periodUnit)
        {
            bool periodPhrasesOn = false;
            switch(comparisonType)
            {
                case DateComparisonType.NMorePeriodsBeforeCompareDate:
                    periodPhrasesOn = true;
                    yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RELATIONSHIP"), Strings.GetString("STR_RC_WF_D1_MORE_THAN_N_PERIODS_BEFORE_D2"));
                    break;
                case DateComparisonType.NMorePeriodsAfterCompareDate:
                    periodPhrasesOn = true;
                    yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RELATIONSHIP"), Strings.GetString("STR_RC_WF_D1_MORE_THAN_N_PERIODS_AFTER_D2"));
                    break;
                case DateComparisonType.NLessPeriodsBeforeCompareDate:
                    periodPhrasesOn = true;
                    yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RELATIONSHIP"), Strings.GetString("STR_RC_WF_D1_FEWER_THAN_N_PERIODS_BEFORE_D2"));
                    break;
                case DateComparisonType.NLessPeriodsAfterCompareDate:
                    periodPhrasesOn = true;
                    yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RELATIONSHIP"), Strings.GetString("STR_RC_WF_D1_FEWER_THAN_N_PERIODS_AFTER_D2"));
                    break;
                case DateComparisonType.Before:
                    yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RELATIONSHIP"), Strings.GetString("STR_RC_WF_D1_BEFORE_D2"));
                    break;
                case DateComparisonType.Equal:
                    yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RELATIONSHIP"), Strings.GetString("STR_RC_WF_D1_EQUAL_D2"));
                    break;
                case DateComparisonType.After:
                    yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RELATIONSHIP"), Strings.GetString("STR_RC_WF_D1_AFTER_D2"));
                    break;
            }
            // Before, Equal and After compare dates directly, so period and unit are not reported
            // for them even if they are set.
            if(periodPhrasesOn)
            {
                foreach(ConfigReportSetting crs in GetConfigReportSettingForPeriod(period, periodUnit))
                {
                    yield return crs;
                }
            }
        }

        /// <summary>
        /// Yields at most one Period row. The period count is passed as a format argument to the
        /// unit's localized phrase, and an unlisted unit yields nothing.
        /// </summary>
        protected IEnumerable<ConfigReportSetting> GetConfigReportSettingForPeriod(long period, PeriodUnit periodUnit)
        {
            switch(periodUnit)
            {
                case PeriodUnit.BusinessDays:
                    yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_PERIOD"), Strings.GetString("STR_PARAM_BUSINESS_DAYS", period));
                    break;
                case PeriodUnit.Days:
                    yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_PERIOD"), Strings.GetString("STR_PARAM_DAYS", period));
                    break;
                case PeriodUnit.Hours:
                    yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_PERIOD"), Strings.GetString("STR_PARAM_HOURS", period));
                    break;
                case PeriodUnit.Minutes:
                    yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_PERIOD"), Strings.GetString("STR_PARAM_MINUTES", period));
                    break;
                case PeriodUnit.Years:
                    yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_PERIOD"), Strings.GetString("STR_PARAM_YEARS", period));
                    break;
                case PeriodUnit.Months:
                    yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_PERIOD"), Strings.GetString("STR_PARAM_MONTHS", period));
                    break;
            }
        }

        /// <summary>
        /// Localizes a date through the system DocumentDate keyword type. If that type cannot be
        /// found or cannot localize the text, the normalized date is returned unchanged.
        /// </summary>
        protected string GetLocalizedDate(IRepository repository, string normalizedDate)
        {
            KeywordType keywordType; string localizedValue;
            // retrieve system date keyword type
            if(repository.TryGetRepositoryItem(SystemKeywordTypeID.DocumentDate, out keywordType) &&
                // try to localize system date
               keywordType.TryGetLocalizedString((Meldanix.Common.Core.Repository.Items.IRepositoryItem)null, normalizedDate, out localizedValue))
            {
                return localizedValue;
            }
            return normalizedDate;
        }

        /// <summary>
        /// Returns fixed SQL-style symbols rather than localized text. An unlisted operator gives
        /// an empty string.
        /// </summary>
        protected string GetWVOperatorDisplayString(wvOperator op)
        {
            switch(op)
            {
                case wvOperator.wvEqual:
                    return "=";
                case wvOperator.wvGreater:
                    return ">";
                case wvOperator.wvGreaterEqual:
                    return ">=";
                case wvOperator.wvIN:
                    return "IN";
                case wvOperator.wvLess:
                    return "<";
                case wvOperator.wvLessEqual:
                    return "<=";
                case wvOperator.wvLike:
                    return "LIKE";
                case wvOperator.wvNotEqual:
                    return "<>";
                case wvOperator.wvNotLike:
                    return "NOT LIKE";
                case wvOperator.wvNotNull:
                    return "NOT NULL";
                case wvOperator.wvNull:
                    return "IS NULL";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Both the data address property and a resolvable ClassID item are needed. If either is
        /// missing, an empty string is returned.
        /// </summary>
        protected async Task<string> GetWVAttribSymbolicAddressAsync(ConfigurationArgs args, string dataAddressPropertyName)
        {
            string dataAddress;
            if(args.Configuration.TryGetValue(dataAddressPropertyName, out dataAddress))
            {
                WVClass wvClass = await this.GetRepositoryItemFromConfigItemIDAsync<WVClass>(args, "ClassID");
                if(wvClass != null)
                {
                    // The class converts the stored data address into its symbolic form.
                    return wvClass.ToSymbolicAddress(dataAddress);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Rows come in a fixed order: Application first, then Class. When returnEmptyValues is
        /// false, an unresolved item adds no row, so with neither ID resolved the list is empty.
        /// When it is true, each missing item still adds its label with an empty value.
        /// </summary>
        protected async Task<IEnumerable<ConfigReportSetting>> GetWVAppAndClassReportSettingsAsync(ConfigurationArgs args, bool returnEmptyValues = true)
        {
            List<ConfigReportSetting> settings = new List<ConfigReportSetting>();
            var app = await this.GetRepositoryItemFromConfigItemIDAsync<RepositoryItem>(args, "ApplicationID");
            if(app == null)
            {
                if(returnEmptyValues)
                {
                    settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_APPLICATION"), string.Empty));
                }
            }
            else
            {
                settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_APPLICATION"), await app.GetDisplayNameAsync()));
            }

            // The item is fetched as a plain RepositoryItem here, since only its display name is
            // needed.
            var wvClass = await this.GetRepositoryItemFromConfigItemIDAsync<RepositoryItem>(args, "ClassID");
            if(wvClass == null)
            {
                if(returnEmptyValues)
                {
                    settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_CLASS"), string.Empty));
                }
            }
            else
            {
                settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_CLASS"), await wvClass.GetDisplayNameAsync()));
            }
            return settings;
        }

        /// <summary>
        /// Loads the task's attribute XML into an XMLAttributeConfig. When the configuration holds
        /// no XML, the class default is used instead.
        /// </summary>
        protected async Task<XMLAttributeConfig> GetWVXmlAttributeConfigAsync(ConfigurationArgs args)
        {
            string xmlConfigValue = args.Configuration.Xml;
            if(xmlConfigValue == null)
            {
                xmlConfigValue = XMLAttributeConfig.DEFAULT_XML;
            }
            XmlDocument xmlDoc = new XmlDocument();
            // Clearing XmlResolver keeps the document from fetching external resources while the
            // text is loaded.
            xmlDoc.XmlResolver = null;
            SecureXmlDocument.SecureLoadXml(xmlDoc, xmlConfigValue);

            WVClass wvClass = null;
            ItemID classID;
            // The WorkView class is optional. Without a ClassID, the config is built with a null
            // class.
            if(args.Configuration.TryGetValue("ClassID", out classID))
            {
                // The as cast gives null for a repository that is not a Repository, and that null
                // is passed on to the lookup.
                wvClass = await WVClass.TryFindByIDAsync(args.Repository as Repository, classID);
            }
            return new XMLAttributeConfig(xmlDoc, wvClass);
        }

        /// <summary>
        /// Follows the same steps as GetWVXmlAttributeConfigAsync, but uses the filter-options
        /// default XML and result type.
        /// </summary>
        protected async Task<XMLFilterOptionsConfig> GetWVXmlFilterOptionsConfigAsync(ConfigurationArgs args)
        {
            string xmlConfigValue = args.Configuration.Xml;
            if(xmlConfigValue == null)
            {
                xmlConfigValue = XMLFilterOptionsConfig.DEFAULT_XML;
            }
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            SecureXmlDocument.SecureLoadXml(xmlDoc, xmlConfigValue);

            WVClass wvClass = null;
            ItemID classID;
            if(args.Configuration.TryGetValue("ClassID", out classID))
            {
                wvClass = await WVClass.TryFindByIDAsync(args.Repository as Repository, classID);
            }
            return new XMLFilterOptionsConfig(xmlDoc, wvClass);
        }

        /// <summary>
        /// Runs synchronously because no class lookup is needed. The direct cast throws
        /// InvalidCastException if args.Repository is not a Repository.
        /// </summary>
        protected XMLScreenActionConfig GetWVXmlScreenActionConfig(ConfigurationArgs args)
        {
            string xmlConfigValue = args.Configuration.Xml;
            if(xmlConfigValue == null)
            {
                xmlConfigValue = XMLScreenActionConfig.DEFAULT_XML;
            }
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            SecureXmlDocument.SecureLoadXml(xmlDoc, xmlConfigValue);

            return new XMLScreenActionConfig(xmlDoc, (Repository)args.Repository);
        }

        /// <summary>
        /// Returns the display name of the first entity-type content item in the context that
        /// resolves in the repository. Unresolved items are skipped, and an empty string means none
        /// resolved.
        /// </summary>
        protected async Task<string> GetEntityContextDisplayNameAsync(ConfigurationArgs args)
        {
            foreach(ItemID contentTypeItem in args.Context.ContentTypeItems.Where(o => o.Type == RepositoryItemType.EntityType))
            {
                EntityType entType = await args.Repository.TryGetRepositoryItemAsync<EntityType>(contentTypeItem);
                if(entType != null)
                {
                    return await entType.GetDisplayNameAsync();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Has three outcomes: the entity field's display name from the first entity type that
        /// knows the field; the raw field name if none does; and an empty string if the property is
        /// not configured.
        /// </summary>
        protected async Task<string> GetEntityFieldDisplayNameAsync(ConfigurationArgs args, string propertyName)
        {
            string fieldName;
            if(args.Configuration.TryGetValue(propertyName, out fieldName))
            {
                foreach(ItemID contentTypeItem in args.Context.ContentTypeItems.Where(o => o.Type == RepositoryItemType.EntityType))
                {
                    EntityType entType = await args.Repository.TryGetRepositoryItemAsync<EntityType>(contentTypeItem);
                    string displayName;
                    if(entType != null && entType.TryGetEntityFieldDisplayName(fieldName, out displayName))
                    {
                        return displayName;
                    }
                }
                return fieldName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Uses the same symbols as the WorkView mapping, and adds SOUNDEX and NOT IN for entity
        /// queries. An unlisted operator gives an empty string.
        /// </summary>
        protected string GetEntityOperatorDisplayString(QueryOperator op)
        {
            switch(op)
            {
                case QueryOperator.EqualTo:
                    return "=";
                case QueryOperator.LessThan:
                    return "<";
                case QueryOperator.GreaterThan:
                    return ">";
                case QueryOperator.LessThanOrEqualTo:
                    return "<=";
                case QueryOperator.GreaterThanOrEqualTo:
                    return ">=";
                case QueryOperator.NotEqual:
                    return "<>";
                case QueryOperator.Soundex:
                    return "SOUNDEX";
                case QueryOperator.Like:
                    return "LIKE";
                case QueryOperator.NotLike:
                    return "NOT LIKE";
                case QueryOperator.Null:
                    return "IS NULL";
                case QueryOperator.NotNull:
                    return "NOT NULL";
                case QueryOperator.IN:
                    return "IN";
                case QueryOperator.NotIN:
                    return "NOT IN";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Default for derived classes. It is an empty iterator, so an override that does nothing
        /// yields no rows rather than null.
        /// </summary>
        public virtual IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            yield break;
        }

        /// <summary>
        /// Wraps the synchronous result in a completed task, so a derived class that overrides only
        /// GetSettingItems serves both callers. The reverse is not true: overriding only this
        /// method leaves GetSettingItems empty.
        /// </summary>
        public virtual Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            return Task.FromResult(this.GetSettingItems(args));
        }
    }
}
