/*
 * Turns a stored task configuration into an ordered list of report settings for display.
 * GetSettingItemsAsync parses the XML into a TaskConfiguration. It then appends entries for
 * protocol, method, URI, request, response, options, proxy and authentication, nesting sections
 * and tables where there is detail to show. Repository lookups turn keyword, document and file
 * type IDs into display names. When a lookup finds nothing, the entry shows empty text or a fixed
 * fallback, and no error is raised. GetMethodTypeDisplayString supplies the method label, which
 * depends on both the method and the protocol.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SendWebRequest;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SendWebRequest
{
    /// <summary>
    /// Report builder for this task type; the base class supplies the shared helpers, including
    /// GetRepositoryItemsFromConfigItemIDAsync.
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) 
            : base(module, taskTypeService) {}

        /// <summary>
        /// Builds the settings in a fixed order, and each top-level entry appears at most once.
        /// Only the request and response parts, and the proxy and authentication sections, depend
        /// on the configuration. Every repository lookup is awaited in turn, so the report waits
        /// for each one before it moves on.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var settings = new List<ConfigReportSetting>();
            var config = new TaskConfiguration();
            // The stored configuration is read together with ConfigurationService's default XML,
            // so that class and this report share one default document.
            config.LoadConfigurationFromXml(args.Configuration.GetXmlDocument(ConfigurationService.GetDefaultXml()));
            
            settings.Add(new ConfigReportSettingEnumNameValue<TaskConfiguration.ProtocolTypeEnum>(Strings.GetString("STR_RC_PROTOCOL", Array.Empty<object>()), config.Protocol,
                new KeyValuePair<TaskConfiguration.ProtocolTypeEnum, string>(TaskConfiguration.ProtocolTypeEnum.HTTP, "http://"),
                new KeyValuePair<TaskConfiguration.ProtocolTypeEnum, string>(TaskConfiguration.ProtocolTypeEnum.HTTPS, "https://"),
                new KeyValuePair<TaskConfiguration.ProtocolTypeEnum, string>(TaskConfiguration.ProtocolTypeEnum.FTP, "ftp://"),
                new KeyValuePair<TaskConfiguration.ProtocolTypeEnum, string>(TaskConfiguration.ProtocolTypeEnum.FILE, "file://")));

            // The method text can change with the protocol: GET over FILE is reported as the
            // localized import text, not "GET".
            settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_METHOD", Array.Empty<object>()), GetMethodTypeDisplayString(config)));
            
            // A fixed URI is shown as written; otherwise the localized "from property" template is
            // filled with the name of the property that holds the URI at run time.
            if (config.UseURI)
            {
                settings.Add(new ConfigReportSettingNameValuePair(
                    "URI", config.URI));
            }
            else
            {
                settings.Add(new ConfigReportSettingNameValuePair(
                    "URI",
                    Meldanix.Localization.Strings.GetString("STR_FROM_PROPERTY_PARAM", new object[]{config.PropertyURI})));
            }
            // A request section is built when there is request content or at least one header, so
            // a configuration with only headers still gets a section holding just the header
            // table.
            if ((config.RequestSettingType != TaskConfiguration.RequestSettingTypeEnum.None) || config.RequestHeaders.Any())
            {
                var requestSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_REQUEST_SETTINGS", Array.Empty<object>()));
                // Only three content types add a row here; None falls through to default and adds
                // nothing, which happens when the section exists only because of headers.
                switch (config.RequestSettingType)
                {
                    case TaskConfiguration.RequestSettingTypeEnum.Property:
                        requestSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_REQUEST_CONTENTS", Array.Empty<object>()),
                            Meldanix.Localization.Strings.GetString("STR_FROM_PROPERTY_PARAM", new object[]{config.RequestProperty})));
                        break;
                    case TaskConfiguration.RequestSettingTypeEnum.CurrentDocument:
                        requestSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_REQUEST_CONTENTS", Array.Empty<object>()),
                            Strings.GetString("STR_CURRENT_DOCUMENT", Array.Empty<object>())));
                        break;
                    // Specified text is the only content type that also shows whether tokens in
                    // the text are parsed.
                    case TaskConfiguration.RequestSettingTypeEnum.SpecifiedText:
                        requestSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_TEXT", Array.Empty<object>()),
                            config.RequestText));
                        requestSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_PARSE_TOKENS", Array.Empty<object>()), config.RequestParseTokens));
                        break;
                    default:
                        break;
                }
                if (config.RequestHeaders.Any())
                {
                    // Two-column table of header name and the source of its value.
                    var requestHeadersTable = new ConfigReportSettingTable(Strings.GetString("STR_RC_HEADERS", Array.Empty<object>()),
                        new[] { Strings.GetString("STR_RC_NAME", Array.Empty<object>()), Strings.GetString("STR_RC_VALUE", Array.Empty<object>()) });
                    foreach (var cfg in config.RequestHeaders)
                    {
                        var info = cfg;
                        // The header's value source is checked in priority order: keyword type
                        // mapping first, then property mapping, then the constant value. A header
                        // flagged for both mappings is therefore reported as a keyword type.
                        if (info.MappedToKeywordType)
                        {
                            // The keyword type ID is wrapped as a KeywordType item and looked up;
                            // if the repository returns null, the row shows an empty value and the
                            // header is still listed.
                            var typeFromId = await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>(new ItemID(RepositoryItemType.KeywordType, info.KeywordTypeID));
                            requestHeadersTable.AddRow(info.Name, typeFromId != null ? await typeFromId.GetDisplayNameAsync() : string.Empty);
                        }
                        else if (info.MappedToProperty)
                        {
                            requestHeadersTable.AddRow(info.Name, info.PropertyName);
                        }
                        else
                        {
                            requestHeadersTable.AddRow(info.Name, info.ConstantValue);
                        }
                    }
                    requestSection.Items.Add(requestHeadersTable);
                }
                settings.Add(requestSection);
            }
            else if (config.RequestSettingType == TaskConfiguration.RequestSettingTypeEnum.None)
            {
                // Reached only when the content type is None and there are no headers, so a single
                // "send nothing" line takes the place of the request section.
                settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_REQUEST_CONTENTS", Array.Empty<object>()),
                    Strings.GetString("STR_RC_DO_NOT_SEND_ANYTHING_WITH_THE_REQUEST", Array.Empty<object>())));
            }
            
            // A response section is built if the response goes to a property, is archived as a
            // document, or has mapped headers; any one of these is enough.
            if (config.ResponseFromProperty || config.ResponseDocument || config.ResponseHeaders.Any())
            {
                var section = new ConfigReportSettingSection(Strings.GetString("STR_RC_RESPONSE_SETTINGS", Array.Empty<object>()));
                if (config.ResponseFromProperty)
                {
                    section.Items.Add(new ConfigReportSettingNameValuePair(
                        Strings.GetString("STR_SET_PROP_TO_RESPONSE", Array.Empty<object>()), config.ResponsePropertyName));
                }
                if (config.ResponseDocument)
                {
                    // Archiving settings form a nested subsection inside the response section,
                    // holding the document type, file type, keywords and header-mapping flag.
                    var respDocSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_ARCHIVE_THE_RESPONSE_AS_A_NEW_DOCUMENT", Array.Empty<object>()));
                    var documentTypeId = new ItemID(RepositoryItemType.DocumentType, config.ResponseDocumentTypeID);
                    // A document type that cannot be found is shown as empty text, not left out.
                    var documentType = await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>(documentTypeId, default);
                    respDocSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DOCUMENTTYPE", Array.Empty<object>()),
                        documentType != null ? await documentType.GetDisplayNameAsync() : string.Empty));
                    var fileTypeId = new ItemID(RepositoryItemType.FileType, config.ResponseFileTypeID);
                    var fileType = await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>(fileTypeId, default);
                    // A missing file type is reported with the literal text "Default", which is
                    // not localized, unlike the other labels.
                    if (fileType == null)
                    {
                        respDocSection.Items.Add(new ConfigReportSettingNameValuePair(
                            Strings.GetString("STR_OS_FILETYPE", Array.Empty<object>()), "Default"));
                    }
                    else
                    {
                        respDocSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_FILETYPE", Array.Empty<object>()),
                            await fileType.GetDisplayNameAsync()));
                    }
                    var keywordsSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_KEYWORDS", Array.Empty<object>()));
                    var keywordTypeId = new ItemID(RepositoryItemType.KeywordType, config.ResponseKeywordTypeID);
                    // Fetched as a KeywordType, not a plain RepositoryItem, so the type's
                    // localization can be applied to the stored value below. If the type is not
                    // found, neither the keyword type row nor the value row is added.
                    var keywordType = await args.Repository.TryGetRepositoryItemAsync<KeywordType>(keywordTypeId, default);
                    if (keywordType != null)
                    {
                        keywordsSection.Items.Add(new ConfigReportSettingNameValuePair(
                            Strings.GetString("STR_KEYWORDTYPE", Array.Empty<object>()), await keywordType.GetNameAsync()));
                        var keywordValue = config.ResponseKeywordValue;
                        // When the keyword type can give a localized form of the stored value,
                        // that form replaces the raw value; otherwise the raw stored value is
                        // shown.
                        if (keywordType.TryGetLocalizedString(null, keywordValue, out var keywordTypeString))
                        {
                            keywordValue = keywordTypeString;
                        }
                        keywordsSection.Items.Add(new ConfigReportSettingNameValuePair(
                            Strings.GetString("STR_RC_KEYWORD_VALUE", Array.Empty<object>()), keywordValue));
                    }
                    // When both inherit flags are set, the selected list wins: the else branch
                    // reporting "All" is reached only when ResponseInheritAllKeywords alone is
                    // true.
                    if (config.ResponseInheritAllKeywords || config.ResponseInheritSelectedKeywords)
                    {
                        if (config.ResponseInheritSelectedKeywords)
                        {
                            // The selected keyword types come from the configuration item named
                            // "InheritSelectedKeywordTypes". Each is resolved through the
                            // base-class helper and listed by name.
                            var items = await GetRepositoryItemsFromConfigItemIDAsync(args, "InheritSelectedKeywordTypes");
                            keywordsSection.Items.Add(new ConfigReportSettingList(Meldanix.Localization.Strings.GetString("STR_RC_WF_INHERIT_KEYWORDS", Array.Empty<object>()),
                                await items.SelectAsync(async o => await o.GetNameAsync())));
                        }
                        else
                        {
                            keywordsSection.Items.Add(new ConfigReportSettingNameValuePair(
                                Strings.GetString("STR_RC_WF_INHERIT_KEYWORDS", Array.Empty<object>()), Strings.GetString("STR_RC_ALL", Array.Empty<object>())));
                        }
                    }
                    // The document-handle checkbox is always added to the keywords subsection,
                    // even when no keyword type or inheritance is configured.
                    keywordsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_FILL_DOCHANDLE_KEYWORDS", Array.Empty<object>()),
                        config.ResponseFillDocumentHandles));
                    respDocSection.Items.Add(keywordsSection);
                    respDocSection.Items.Add(new ConfigReportSettingCheckBox(
                        Strings.GetString("STR_RC_HTTP_HEADERS_ARE_MAPPED_TO_NEW_DOCUMENT", Array.Empty<object>()), config.ResponseMapHeadersToNewDocument));
                    section.Items.Add(respDocSection);
                }
                // Unlike the request table, this loop writes rows only for headers mapped to a
                // keyword type or a property. A response header with neither mapping adds no row,
                // though the table itself is still added.
                if (config.ResponseHeaders.Any())
                {
                    var requestHeadersTable2 = new ConfigReportSettingTable(Strings.GetString("STR_RC_HEADERS", Array.Empty<object>()),
                        new[] { Strings.GetString("STR_RC_NAME", Array.Empty<object>()), Strings.GetString("STR_RC_VALUE", Array.Empty<object>()) });
                    foreach (var cfg2 in config.ResponseHeaders)
                    {
                        var info2 = cfg2;
                        if (info2.MappedToKeywordType)
                        {
                            var typeFromId2 = await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>(new ItemID(RepositoryItemType.KeywordType, info2.KeywordTypeID));
                            requestHeadersTable2.AddRow(info2.Name, typeFromId2 != null ? await typeFromId2.GetDisplayNameAsync() : string.Empty);
                        }
                        else if (info2.MappedToProperty)
                        {
                            requestHeadersTable2.AddRow(info2.Name, info2.PropertyName);
                        }
                    }
                    section.Items.Add(requestHeadersTable2);
                }
                settings.Add(section);
            }
            else if (config is { ResponseFromProperty: false, ResponseDocument: false })
            {
                // Reached when response headers are empty; with neither property nor document
                // output set, one "do nothing" line takes the place of the section.
                settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_RESPONSE_SETTINGS", Array.Empty<object>()),
                    Strings.GetString("STR_RC_DO_NOTHING_WITH_THE_RESPONSE", Array.Empty<object>())));
            }
            // The options section is added for every configuration and holds the failure-handling
            // and cookie checkboxes.
            var optionsSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_OPTIONS", Array.Empty<object>()));
            optionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_BREAK_PROCESSING_ON_FAILURE", Array.Empty<object>()),
                config.BreakProcessingOnFailure));
            optionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_ALLOW_COOKIES", Array.Empty<object>()),
                config.AllowCookies));
            settings.Add(optionsSection);
            // Proxy details appear only when a specific proxy server is configured. With
            // credentials in use, only the user name and domain are listed.
            if (config.UseSpecificProxyServer)
            {
                var proxySection = new ConfigReportSettingSection(Strings.GetString("STR_PROXY_SETTINGS", Array.Empty<object>()));
                proxySection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_SERVER", Array.Empty<object>()),
                    config.ProxyServerName));
                if (config.UseProxyCredentials)
                {
                    proxySection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_USERNAMETBL", Array.Empty<object>()),
                        config.ProxyUserName));
                    proxySection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DOMAIN", Array.Empty<object>()),
                        config.ProxyDomain));
                }
                settings.Add(proxySection);
            }
            // Only these two authentication types produce a section; any other value adds no
            // authentication entry to the report.
            if (config.AuthenticationType is TaskConfiguration.AuthType.UseCurrentUsersCredentials or TaskConfiguration.AuthType.UseSpecifiedCredentials)
            {
                var authenticationSection = new ConfigReportSettingSection(Strings.GetString("STR_AUTHENTICATION_SETTINGS", Array.Empty<object>()));
                if (config.AuthenticationType == TaskConfiguration.AuthType.UseCurrentUsersCredentials)
                {
                    authenticationSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_AUTHENTICATION_TYPE", Array.Empty<object>()),
                        Strings.GetString("STR_RC_USE_THE_CURRENT_USERS_CREDENTIALS", Array.Empty<object>())));
                }
                else if (config.AuthenticationType == TaskConfiguration.AuthType.UseSpecifiedCredentials)
                {
                    // The specified-credentials case lists the user name and domain beneath the
                    // type line.
                    authenticationSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_AUTHENTICATION_TYPE", Array.Empty<object>()),
                        Strings.GetString("STR_RC_USE_THE_FOLLOWING_CREDENTIALS", Array.Empty<object>())));
                    authenticationSection.Items.Add(new ConfigReportSettingNameValuePair( Strings.GetString("STR_RC_USERNAMETBL", Array.Empty<object>()),
                        config.AuthenticationUserName));
                    authenticationSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DOMAIN", Array.Empty<object>()),
                        config.AuthenticationDomain));
                }
                settings.Add(authenticationSection);
            }
            // The order of the list follows the order in which entries were added above: protocol,
            // method, URI, request, response, options, proxy, authentication.
            return settings;
        }

        /// <summary>
        /// Switch arms are tried top to bottom, so each guarded GET or PUT arm must stay above its
        /// unguarded arm. For example, PUT with protocol FILE fails the first PUT guard and matches
        /// the second, giving the localized export text. POST, Download and Upload ignore the
        /// protocol, and an unknown method gives an empty string.
        /// </summary>
        public string GetMethodTypeDisplayString(TaskConfiguration config)
        {
            return config.Method switch
            {
                TaskConfiguration.MethodTypeEnum.GET when config.Protocol != TaskConfiguration.ProtocolTypeEnum.FILE => "GET",
                TaskConfiguration.MethodTypeEnum.GET => Strings.GetString("STR_RC_IMPORT", Array.Empty<object>()),
                TaskConfiguration.MethodTypeEnum.PUT when config.Protocol != TaskConfiguration.ProtocolTypeEnum.FILE => "PUT",
                TaskConfiguration.MethodTypeEnum.PUT => Strings.GetString("STR_RC_EXPORT", Array.Empty<object>()),
                TaskConfiguration.MethodTypeEnum.POST => "POST",
                TaskConfiguration.MethodTypeEnum.Download => Strings.GetString("STR_RC_DOWNLOAD", Array.Empty<object>()),
                TaskConfiguration.MethodTypeEnum.Upload => Strings.GetString("STR_RC_UPLOAD", Array.Empty<object>()),
                _ => string.Empty
            };
        }
    }
}
