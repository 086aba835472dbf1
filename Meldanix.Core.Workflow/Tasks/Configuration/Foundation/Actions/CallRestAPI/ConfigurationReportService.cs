using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI.Xml;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CallRestAPI;
using Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI
{
    /// <summary>
    /// Provide the configuration report for the Call REST API task
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

        /// <summary>
        /// Async method for getting the configuration items for the given workflow task configuration summary report.
        /// </summary>
        /// <param name="args">The arguments from the config report command that can be used to access info on the task etc.</param>
        /// <returns>List of configuration report setting items.</returns>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            // The view model and the XML builder both wrap the same stored configuration. Header
            // and option values come from the view model, and schema trees and responses come from
            // the builder.
            ConfigurationViewModel cfg = new ConfigurationViewModel(args.Repository, args.Configuration);
            Xml.XmlConfigurationBuilder xmlCfg = new Xml.XmlConfigurationBuilder(cfg.Xml, args.Repository);

            List<ConfigReportSetting> items = new List<ConfigReportSetting>();
            // The order of these calls sets the order of the report: general, authentication,
            // request, response, options.
            items.AddRange(await GetGeneralPageSettingItemsAsync(cfg, args.Repository));
            // This is an iterator, so it runs only when AddRange enumerates it. It adds nothing
            // when authentication is None.
            items.AddRange(GetAuthenticationPageItems(cfg, args.Repository));
            items.AddRange(await GetRequestPageSettingItemsAsync(cfg, xmlCfg, args.Repository));
            items.AddRange(await GetResponsePageSettingItemsAsync(cfg, xmlCfg, args.Repository));
            items.AddRange(GetOptionsPageSettingItems(cfg));

            return items;
        }

        /// <summary>
        /// Get all configuration settings items for the 'GENERAL' configuration page.
        /// </summary>
        /// <param name="cfg">Converts the configuration object to property values for easy display.</param>
        /// <param name="repository">OnBase repository object.</param>
        /// <returns>List of configuration report setting items.</returns>
        private async Task<IEnumerable<ConfigReportSetting>> GetGeneralPageSettingItemsAsync(ConfigurationViewModel cfg, IRepository repository)
        {
            List<ConfigReportSetting> items = new List<ConfigReportSetting>();
            items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_VERB"), cfg.Verb));
            // When the base URL comes from a property, the report shows the property name inside a
            // localized "from property" phrase, not a literal URL.
            string baseUrl = cfg.IsBaseUrlFromProperty ? Strings.GetString("STR_FROM_PROPERTY_PARAM", cfg.BaseUrlPropertyName) : cfg.BaseUrl;
            items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_BASE_URL"), baseUrl));
            // The path row appears only when the path has non-whitespace text. The verb and base
            // URL rows always appear.
            if (!string.IsNullOrWhiteSpace(cfg.Path))
            {
                items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_PATH"), cfg.Path));
            }
            // The path mappings table is added only when at least one path parameter exists, so
            // the report never shows an empty table.
            if (cfg.PathParameters.Any())
            {
                ConfigReportSettingTable pathMappingsTable = new ConfigReportSettingTable(Strings.GetString("STR_OS_PATH_MAPPINGS"), new string[] { Strings.GetString("STR_OS_NAME"), Strings.GetString("STR_OS_TYPE"), Strings.GetString("STR_OS_VALUE") });

                foreach (PathParameterViewModel pathParam in cfg.PathParameters)
                {
                    string type;
                    string value;
                    switch (pathParam.MappingType)
                    {
                        case MappingType.Keyword:
                            // Keyword mappings keep only a type ID, so the display name is looked
                            // up in the repository for each row.
                            IRepositoryItem keyword = await repository.TryGetRepositoryItemAsync<IRepositoryItem>(RepositoryItemType.DataType, pathParam.KeywordTypeID);
                            type = Strings.GetString("STR_OS_KEYWORD");
                            value = keyword != null ? ((await keyword.GetDisplayNameAsync()) ?? string.Empty) : string.Empty;
                            break;
                        case MappingType.Property:
                            type = Strings.GetString("STR_OS_PROPERTY");
                            value = pathParam.PropertyName;
                            break;
                        // Any mapping type other than Keyword or Property is reported as "None"
                        // with an empty value.
                        default:
                            type = Strings.GetString("STR_OS_NONE");
                            value = string.Empty;
                            break;
                    }
                    pathMappingsTable.AddRow(pathParam.Name, type, value);
                }

                items.Add(pathMappingsTable);
            }
            return items;
        }

        /// <summary>
        /// Get all configuration settings items for the 'AUTHENTICATION' configuration page.
        /// </summary>
        /// <param name="cfg">Converts the configuration object to property values for easy display.</param>
        /// <param name="repository">OnBase repository object.</param>
        /// <returns>List of configuration report setting items.</returns>
        private IEnumerable<ConfigReportSetting> GetAuthenticationPageItems(ConfigurationViewModel cfg, IRepository repository)
        {
            // A task with no authentication produces no section at all, rather than an empty one.
            if (cfg.AuthenticationType == AuthenticationType.None)
            {
                yield break;
            }

            ConfigReportSettingSection section = new ConfigReportSettingSection(Strings.GetString("STR_OS_AUTHENTICATION"));

            // A type not listed below still yields the section, but with no items in it.
            switch (cfg.AuthenticationType)
            {
                case AuthenticationType.Basic:
                    section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_TYPE"), Strings.GetString("STR_OS_BASIC_AUTH")));
                    section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_USERNAME_PROPERTY"), cfg.BasicAuthUserNamePropertyName));
                    section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_PASSWORD_PROPERTY"), cfg.BasicAuthPasswordPropertyName));
                    break;
                case AuthenticationType.ApiKey:
                    section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_TYPE"), Strings.GetString("STR_OS_API_KEY_AUTH")));
                    // Each format value is paired with its localized label here, so a new
                    // ApiKeyAuthFormat member needs its own pair.
                    section.Items.Add(new ConfigReportSettingEnumNameValue<ApiKeyAuthFormat>(Strings.GetString("STR_OS_FORMAT"), cfg.ApiKeyAuthFormat,
                        new KeyValuePair<ApiKeyAuthFormat, string>(ApiKeyAuthFormat.QueryString, Strings.GetString("STR_OS_QUERYSTRING")),
                        new KeyValuePair<ApiKeyAuthFormat, string>(ApiKeyAuthFormat.Header, Strings.GetString("STR_OS_HEADER")),
                        new KeyValuePair<ApiKeyAuthFormat, string>(ApiKeyAuthFormat.Cookie, Strings.GetString("STR_OS_COOKIE"))));
                    section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_KEY"), cfg.ApiKeyAuthName));
                    section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_VALUE"), cfg.ApiKeyAuthValue));

                    break;
                case AuthenticationType.Bearer:
                    section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_TYPE"), Strings.GetString("STR_OS_BEARER_AUTH")));
                    section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_TOKEN_PROPERTY"), cfg.BearerAuthTokenPropertyName));
                    break;
                case AuthenticationType.Cookie:
                    section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_TYPE"), Strings.GetString("STR_OS_COOKIE")));
                    section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_NAME"), cfg.CookieAuthName));
                    section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_VALUE_PROPERTY"), cfg.CookieAuthValuePropertyName));
                    break;
            }

            yield return section;
        }

        /// <summary>
        /// Get all configuration settings items for the 'REQUEST' configuration page.
        /// </summary>
        /// <param name="cfg">Converts the configuration object to property values for easy display.</param>
        /// <param name="xmlCfg">Converts the configuration XML object to usable configuration object for easy display.</param>
        /// <param name="repository">OnBase repository object.</param>
        /// <returns>List of configuration report setting items.</returns>
        private async Task<IEnumerable<ConfigReportSetting>> GetRequestPageSettingItemsAsync(ConfigurationViewModel cfg, Xml.XmlConfigurationBuilder xmlCfg, IRepository repository)
        {
            List<ConfigReportSetting> items = new List<ConfigReportSetting>();
            ConfigReportSettingSection section = new ConfigReportSettingSection(Strings.GetString("STR_OS_REQUEST"));

            // The header table is added only when headers exist. The content section is always
            // added, even when it is empty.
            if (cfg.RequestHeaders.Any())
            {
                section.Items.Add(await CreateHeaderTableAsync(repository, cfg.RequestHeaders));
            }
            ConfigReportSettingSection contentSection = new ConfigReportSettingSection(Strings.GetString("STR_OS_CONTENT"));
            // A root request object without children gets no schema table, which leaves an empty
            // content section.
            if (xmlCfg.RootRequestObject.Children.Any())
            {
                contentSection.Items.Add(await CreateSchemaTableAsync(repository, xmlCfg.RootRequestObject));
            }
            section.Items.Add(contentSection);

            items.Add(section);
            return items;
        }

        /// <summary>
        /// Get all configuration settings items for the 'RESPONSE' configuration page.
        /// </summary>
        /// <param name="cfg">Converts the configuration object to property values for easy display.</param>
        /// <param name="xmlCfg">Converts the configuration XML object to usable configuration object for easy display.</param>
        /// <param name="repository">OnBase repository object.</param>
        /// <returns>List of configuration report setting items.</returns>
        private async Task<IEnumerable<ConfigReportSetting>> GetResponsePageSettingItemsAsync(ConfigurationViewModel cfg, Xml.XmlConfigurationBuilder xmlCfg, IRepository repository)
        {
            List<ConfigReportSetting> items = new List<ConfigReportSetting>();
            ConfigReportSettingSection section = new ConfigReportSettingSection(Strings.GetString("STR_OS_RESPONSE"));

            if (cfg.ResponseHeaders.Any())
            {
                section.Items.Add(await CreateHeaderTableAsync(repository, cfg.ResponseHeaders));
            }

            // Responses are listed in SortKey order, not in the order they are stored. Each
            // response gets its own section, even when it has no fields.
            foreach (SchemaResponseViewModel response in xmlCfg.Responses.OrderBy(o => o.SortKey))
            {
                // The caption is produced asynchronously and is awaited before the section is
                // created, because it becomes the section title.
                string responseCaption = await response.CaptionAsync.Task;
                ConfigReportSettingSection responseSection = new ConfigReportSettingSection(responseCaption);
                if (response.Children.Any())
                {
                    responseSection.Items.Add(await CreateSchemaTableAsync(repository, response));
                }
                section.Items.Add(responseSection);
            }

            // The status code row appears only when the option is on. The property name alone
            // would be meaningless otherwise.
            if (cfg.SetPropertyToStatusCode)
            {
                section.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_SETPROPTOSTATUSCODE"), cfg.StatusCodePropertyName));
            }

            items.Add(section);
            return items;
        }

        /// <summary>
        /// Get all configuration settings items for the 'OPTIONS' configuration page.
        /// </summary>
        /// <param name="cfg">Converts the configuration object to property values for easy display.</param>
        /// <returns>List of configuration report setting items.</returns>
        private IEnumerable<ConfigReportSetting> GetOptionsPageSettingItems(ConfigurationViewModel cfg)
        {
            yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_BREAK_PROCESSING_ON_FAILURE"), cfg.BreakProcessingOnFailure);
            yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_ALLOW_COOKIES"), cfg.AllowCookies);
            // The timeout row appears only when the override is on. Otherwise the stored value is
            // not reported.
            if (cfg.OverrideRequestTimeOut)
            {
                yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_REQUEST_TIMEOUT_OBRACKET_SECONDS_CBRACKET"), cfg.RequestTimeOut.ToString());
            }
        }

        /// <summary>
        /// Create a table of headers.
        /// </summary>
        /// <param name="repository">OnBase repository object.</param>
        /// <param name="headers">Collection of headers.</param>
        /// <returns>Header table.</returns>
        private async Task<ConfigReportSettingTable> CreateHeaderTableAsync(IRepository repository, IEnumerable<HeaderViewModel> headers)
        {
            ConfigReportSettingTable headerTable = new ConfigReportSettingTable(Strings.GetString("STR_OS_HEADERS"), new string[] { Strings.GetString("STR_OS_HEADER"), Strings.GetString("STR_OS_TYPE"), Strings.GetString("STR_OS_VALUE") });

            foreach (HeaderViewModel header in headers)
            {
                string type;
                string value;
                switch (header.MappingType)
                {
                    case MappingType.Keyword:
                        IRepositoryItem keyword = await repository.TryGetRepositoryItemAsync<IRepositoryItem>(RepositoryItemType.DataType, header.KeywordTypeID);
                        type = Strings.GetString("STR_OS_KEYWORD");
                        value = keyword != null ? ((await keyword.GetDisplayNameAsync()) ?? string.Empty) : string.Empty;
                        break;
                    case MappingType.Property:
                        type = Strings.GetString("STR_OS_PROPERTY");
                        value = header.PropertyName;
                        break;
                    case MappingType.ConstantValue:
                        type = Strings.GetString("STR_OS_CONSTANT_VALUE");
                        value = header.ConstantValue;
                        break;
                    // Unlike the path and schema tables, an unknown header mapping shows an empty
                    // type instead of "None".
                    default:
                        type = string.Empty;
                        value = string.Empty;
                        break;
                }
                headerTable.AddRow(header.Name, type, value);
            }
            return headerTable;
        }

        /// <summary>
        /// Create a JSON schema table based on the given schema root item.
        /// </summary>
        /// <param name="repository">OnBase repository object.</param>
        /// <param name="schemaRootItem">The root request or response item to start table generation with.</param>
        /// <returns>Scheme table</returns>
        private async Task<ConfigReportSettingTable> CreateSchemaTableAsync(IRepository repository, SchemaItemBaseViewModel schemaRootItem)
        {
            // Only leaf fields become rows. Objects show up only as dotted prefixes inside the
            // field names.
            ConfigReportSettingTable schemaTable = new ConfigReportSettingTable(Strings.GetString("STR_OS_SCHEMA_APPJSON"), new string[] { Strings.GetString("STR_OS_NAME"), Strings.GetString("STR_OS_TYPE"), Strings.GetString("STR_OS_VALUE") });

            /* Special logic is needed to ensure that the table rows are added in the proper hierarchical order and depth first. */

            /* Create a stack that will be used to pop items off of for processing. */
            Stack<SchemaItemBaseViewModel> schemaItemStack = new Stack<SchemaItemBaseViewModel>();

            /* Push the starting item onto the stack. */
            schemaItemStack.Push(schemaRootItem);

            /* Holds a list of all the non-object fields. */
            List<SchemaFieldViewModel> nonObjectFieldsList = new List<SchemaFieldViewModel>();

            /* Loop until there are no more items on the stack. */
            while (schemaItemStack.Any())
            {
                /* Pop the item off the stack to process next. */
                SchemaItemBaseViewModel item = schemaItemStack.Pop();

                /* For normal objects, add all their children to the stack to be processed next. */
                if (item is SchemaResponseAndObjectBaseViewModel schemaResponseOrObject)
                {
                    // Children are pushed in declaration order, so they pop last-first. For
                    // example, with root children O(x, y) and f: pop f, then O, then y, then x.
                    // That collects [f, y, x].
                    foreach (SchemaItemBaseViewModel childSchemaItem in schemaResponseOrObject.Children)
                    {
                        schemaItemStack.Push(childSchemaItem);
                    }
                }
                /* For non-object fields make sure they are included in the final output. */
                else if (item is SchemaFieldViewModel schemaField)
                {
                    nonObjectFieldsList.Add(schemaField);
                }
            }

            /* Process the non-object fields in reverse order. */
            foreach (SchemaFieldViewModel schemaField in Enumerable.Reverse(nonObjectFieldsList))
            {
                // The name is built relative to the schema root, so the root's own name never
                // appears in it.
                string name = GetSchemItemParentAndNameString(schemaRootItem, schemaField);

                string type;
                string value;
                switch (schemaField.MappingType)
                {
                    case MappingType.Keyword:
                        IRepositoryItem keyword = await repository.TryGetRepositoryItemAsync<IRepositoryItem>(RepositoryItemType.DataType, schemaField.KeywordTypeID);
                        type = Strings.GetString("STR_OS_KEYWORD");
                        value = keyword != null ? ((await keyword.GetDisplayNameAsync()) ?? string.Empty) : string.Empty;
                        break;
                    case MappingType.Property:
                        type = Strings.GetString("STR_OS_PROPERTY");
                        value = schemaField.PropertyName;
                        break;
                    case MappingType.ConstantValue:
                        type = Strings.GetString("STR_OS_CONSTANT_VALUE");
                        value = schemaField.ConstantValue;
                        break;
                    default:
                        type = Strings.GetString("STR_OS_NONE");
                        value = string.Empty;
                        break;
                }
                schemaTable.AddRow(name, type, value);
            }

            return schemaTable;
        }

        /// <summary>
        /// Create the schema item's parent name combined with the given field's name. For example: data.orgUnit.orgUnitID
        /// </summary>
        /// <param name="rootItem">Schema root item.</param>
        /// <param name="field">Field to get name for.</param>
        /// <returns>String containing parent names combined with field name. For example: data.orgUnit.orgUnitID</returns>
        private static string GetSchemItemParentAndNameString(SchemaItemBaseViewModel rootItem, SchemaFieldViewModel field)
        {
            StringBuilder builder = new StringBuilder(field?.Name ?? string.Empty);

            SchemaItemBaseViewModel item = field.GetParent<SchemaItemBaseViewModel>();
            // The walk stops at the root or at a missing parent. Each step prepends one ancestor
            // name and a dot, so ancestors read outermost first.
            while (item != null && item != rootItem)
            {
                // A parent that does not expose a name still adds a separator, which leaves a
                // leading or doubled dot.
                string parentName = ((item as ISchemaObjectOrField)?.Name ?? string.Empty);
                builder.Insert(0, parentName + ".");
                item = item.GetParent<SchemaItemBaseViewModel>();
            }
            // The array marker goes after the full dotted path and before the type prefix. For
            // example, a nullable int field gives "int? data.orgUnit.orgUnitID[]".
            if (field.IsArray)
            {
                builder.Append("[]");
            }
            // The type name comes from the enum member name, lowercased with the invariant culture
            // so it looks the same in every locale.
            string dataType = field.DataType.ToString().ToLowerInvariant();
            if (field.IsNullable)
            {
                builder.Insert(0, dataType + "? ");
            }
            else
            {
                builder.Insert(0, dataType + " ");
            }
            return builder.ToString();
        }
    }
}
