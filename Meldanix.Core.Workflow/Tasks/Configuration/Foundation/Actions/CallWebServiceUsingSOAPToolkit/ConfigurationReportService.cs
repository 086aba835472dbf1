/*
 * Builds the configuration report for a web-service-call task by reading the task's XML
 * configuration and turning it into a flat list of report items: name/value pairs, checkboxes,
 * nested sections and tables. The XML is read two ways: directly through XPath with the
 * GetXmlNodeValue helpers, and through a UIConfig wrapper built over the same parsed document.
 * GetSettingItemsAsync drives the whole flow. It adds the WSDL, method and endpoint rows, then
 * optional authentication, proxy and SOAP header sections, and finally two mapping tables from
 * CreateTableFromMappingListAsync, which looks up keyword type display names in the repository.
 * Any exception during the build is swallowed, so the caller receives whatever items were added
 * before the failure.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Localization = Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallWebServiceUsingSOAPToolkit
{
    /// <summary>
    /// Configuration service for task type
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationReportService"/> class.
        /// </summary>
        /// <param name="module">The configuration module.</param>
        /// <param name="taskTypeService">The task type service.</param>
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Gets the setting items to report.
        /// </summary>
        /// <param name="args">Configuration arguments</param>
        /// <returns>A collection of configuration report setting items.</returns>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(
            Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
        {
            // The list is created outside the try block so that items collected before an
            // exception are still returned.
            var items = new List<ConfigReportSetting>();

            // The catch below is empty, so any failure stops the report at that point without
            // signalling an error. This covers parsing, reading UIConfig, converting a keyword id
            // or awaiting a repository lookup. A missing or malformed configuration therefore
            // yields a partial or empty list.
            try
            {
                // The parsed document serves the XPath reads below and is also handed to UIConfig,
                // so both read the same XML.
                var config = UIConfig.GetXmlConfiguration(args.Configuration);

                var uiConfig = new UIConfig(args, config);

                // Web service settings
                items.Add(new ConfigReportSettingNameValuePair("WSDL", GetXmlNodeValue(config, "/Config/Settings/WSDL")));
                // This XPath selects an attribute node, so GetXmlNodeValue returns its Value, or
                // an empty string when absent. Unlike the endpoint row, the method row is added
                // even when empty.
                var methodSetting = GetXmlNodeValue(config, "/Config/Method/@name");
                items.Add(new ConfigReportSettingNameValuePair(Localization.Strings.GetString("STR_RC_METHOD"), methodSetting));
                var endPointSetting = GetXmlNodeValue(config, "/Config/Connection/EndPointURL");
                // The endpoint row appears only for a non-blank override URL; a value of only
                // whitespace counts as absent.
                if (!string.IsNullOrWhiteSpace(endPointSetting))
                {
                    items.Add(new ConfigReportSettingNameValuePair(
                        Localization.Strings.GetString("STR_RC_USE_THE_FOLLOWING_ENDPOINTURL_INSTEAD_OF_WSDL"),
                        endPointSetting));
                }

                // Connection settings
                if (uiConfig.BasicAuthentication
                    || uiConfig.NTLMAuthentication
                    || uiConfig.DigestAuthentication
                    || uiConfig.NegotiateAuthentication)
                {
                    // The section is built only when at least one of the four flags is set. Once
                    // built, it lists all four checkboxes, including the false ones. For example,
                    // Basic alone shows one checked box and three unchecked ones.
                    var section = new ConfigReportSettingSection(Localization.Strings.GetString("STR_AUTHENTICATION_SETTINGS"));

                    section.Items.Add(new ConfigReportSettingCheckBox(
                        Localization.Strings.GetString("STR_OS_BASIC_AUTH"),
                        uiConfig.BasicAuthentication));
                    section.Items.Add(new ConfigReportSettingCheckBox(
                        Localization.Strings.GetString("STR_OS_NTLM_AUTH"),
                        uiConfig.NTLMAuthentication));
                    section.Items.Add(new ConfigReportSettingCheckBox(
                        Localization.Strings.GetString("STR_OS_DIGEST_AUTH"),
                        uiConfig.DigestAuthentication));
                    section.Items.Add(new ConfigReportSettingCheckBox(
                        Localization.Strings.GetString("STR_OS_NEGOTIATE_AUTH"),
                        uiConfig.NegotiateAuthentication));

                    // The user name is reported only inside the authentication section. A user
                    // name configured while every flag is false does not appear in the report.
                    var userName = uiConfig.AuthenticationUserName;
                    if (!string.IsNullOrWhiteSpace(userName))
                    {
                        section.Items.Add(new ConfigReportSettingNameValuePair(
                            Localization.Strings.GetString("STR_RC_USERNAMETBL"),
                            userName));
                    }

                    items.Add(section);
                }
                // A blank proxy server means no proxy section at all. A non-blank value is either
                // one of two literal markers, compared ordinally and case-sensitively, or a server
                // name.
                if (!string.IsNullOrWhiteSpace(uiConfig.ProxyServer))
                {
                    var section = new ConfigReportSettingSection(Localization.Strings.GetString("STR_PROXY_SETTINGS"));

                    // For this marker, only a type row is written, using the STR_OS_PROXYCFG_PROXY
                    // label; no server row follows.
                    if (string.Equals(uiConfig.ProxyServer, "<LOCAL_MACHINE>", System.StringComparison.Ordinal))
                    {
                        section.Items.Add(new ConfigReportSettingNameValuePair(
                            Localization.Strings.GetString("STR_OS_TYPE"),
                            Localization.Strings.GetString("STR_OS_PROXYCFG_PROXY")));
                    }
                    else if (string.Equals(uiConfig.ProxyServer, "<CURRENT_USER>", System.StringComparison.Ordinal))
                    {
                        // The second marker also yields just a type row, with its own label.
                        section.Items.Add(new ConfigReportSettingNameValuePair(
                            Localization.Strings.GetString("STR_OS_TYPE"),
                            Localization.Strings.GetString("STR_OS_MSIE_PROXY")));
                    }
                    else
                    {
                        // Any other non-blank value, such as "proxy01:8080", is reported as a
                        // specific server: a type row plus a server row with the raw value. A
                        // marker in a different case, such as "<local_machine>", also lands here
                        // because the comparison is ordinal.
                        section.Items.Add(new ConfigReportSettingNameValuePair(
                            Localization.Strings.GetString("STR_OS_TYPE"),
                            Localization.Strings.GetString("STR_OS_SPECIFIC_PROXY")));
                        section.Items.Add(new ConfigReportSettingNameValuePair(
                            Localization.Strings.GetString("STR_SERVER"),
                            uiConfig.ProxyServer));
                    }

                    // The proxy user name is reported whichever of the three proxy types was
                    // chosen.
                    if (!string.IsNullOrWhiteSpace(uiConfig.ProxyUserName))
                    {
                        section.Items.Add(new ConfigReportSettingNameValuePair(
                            Localization.Strings.GetString("STR_RC_USERNAMETBL"),
                            uiConfig.ProxyUserName));
                    }

                    items.Add(section);
                }

                // Materialising to an array lets the length check and the loop below share one
                // enumeration.
                var headers = uiConfig.GetHeaders().ToArray();
                // The header section, including the additional namespaces table nested inside it,
                // exists only when at least one header is configured. Namespaces configured
                // without headers are not reported.
                if (headers.Length > 0)
                {
                    var headerSection = new ConfigReportSettingSection(Localization.Strings.GetString("STR_OS_HEADERS"));

                    foreach (var header in headers)
                    {
                        // Each header gets its own subsection titled by the header name. It holds
                        // the namespace, encoding style, actor, must-understand flag, a mapping
                        // subsection and an optional attribute table.
                        var headerSection2 = new ConfigReportSettingSection(header.Name);

                        headerSection2.Items.Add(new ConfigReportSettingNameValuePair(
                            Localization.Strings.GetString("STR_OS_NAMESPACE"), header.Namespace));
                        headerSection2.Items.Add(new ConfigReportSettingNameValuePair(
                            Localization.Strings.GetString("STR_OS_ENCODING_STYLE"), header.EncodingStyle));
                        headerSection2.Items.Add(new ConfigReportSettingNameValuePair(
                            Localization.Strings.GetString("STR_OS_ACTOR"), header.Actor));

                        headerSection2.Items.Add(new ConfigReportSettingCheckBox(
                            Localization.Strings.GetString("STR_OS_MUST_UNDERSTAND"), header.MustUnderstand));

                        var mapping = new ConfigReportSettingSection(Localization.Strings.GetString("STR_OS_MAPPED_TO"));
                        // A mapping type outside these three cases adds no type row, but the
                        // mapped-to value row below is still added.
                        switch (header.Mapping.Type)
                        {
                            case UIConfig.MappingType.Keyword:
                                mapping.Items.Add(new ConfigReportSettingNameValuePair(
                                    Localization.Strings.GetString("STR_OS_TYPE"),
                                    Localization.Strings.GetString("STR_OS_KEYWORD_TYPE")));
                                break;
                            case UIConfig.MappingType.Property:
                                mapping.Items.Add(new ConfigReportSettingNameValuePair(
                                    Localization.Strings.GetString("STR_OS_TYPE"),
                                    Localization.Strings.GetString("STR_OS_PROPERTY")));
                                break;
                            case UIConfig.MappingType.Constant:
                                mapping.Items.Add(new ConfigReportSettingNameValuePair(
                                    Localization.Strings.GetString("STR_OS_TYPE"),
                                    Localization.Strings.GetString("STR_OS_CONSTANT")));
                                break;
                        }

                        // The raw mapping value is shown here. Unlike the return value and
                        // parameter tables, a keyword id is not resolved to a display name.
                        mapping.Items.Add(new ConfigReportSettingNameValuePair(
                            Localization.Strings.GetString("STR_OS_MAPPED_TO"),
                            header.Mapping.Value));
                        headerSection2.Items.Add(mapping);

                        // The attribute table is added only when attributes exist, so no
                        // header-only empty table appears.
                        if (header.Attributes.Count > 0)
                        {
                            var attributes = new ConfigReportSettingTable(Localization.Strings.GetString("STR_OS_ATTRIBUTES"),
                                new[]
                                {
                                    Localization.Strings.GetString("STR_OS_NAME"),
                                    Localization.Strings.GetString("STR_OS_NAMESPACE"),
                                    Localization.Strings.GetString("STR_OS_VALUE")
                                });

                            foreach (var attribute in header.Attributes)
                            {
                                attributes.AddRow(attribute.Name, attribute.Namespace, attribute.Value);
                            }

                            headerSection2.Items.Add(attributes);
                        }

                        headerSection.Items.Add(headerSection2);
                    }

                    var nameSpaces = uiConfig.GetNamespaces().ToArray();
                    if (nameSpaces.Length > 0)
                    {
                        // The second column header is a fixed literal rather than a localized
                        // string.
                        var nss = new ConfigReportSettingTable(Localization.Strings.GetString("STR_OS_ADDITIONAL_NAMESPACES"),
                            new[]
                            {
                                Localization.Strings.GetString("STR_OS_PREFIX"),
                                "URI"
                            });

                        foreach (var ns in nameSpaces)
                        {
                            nss.AddRow(ns.Prefix, ns.URI);
                        }

                        headerSection.Items.Add(nss);
                    }

                    items.Add(headerSection);
                }

                // CreateTableFromMappingListAsync always returns a table, even when no rows were
                // produced. It is added to the report only when its ColumnValues has entries.
                var resultMapping = await CreateTableFromMappingListAsync(
                    args, Localization.Strings.GetString("STR_OS_RETURN_VALUE"), uiConfig.GetMethodReturnMappingInfo());
                if (resultMapping.ColumnValues.Any())
                {
                    items.Add(resultMapping);
                }

                // The variable is reused for the parameters table, which follows the same
                // add-only-if-non-empty rule.
                resultMapping = await CreateTableFromMappingListAsync(
                    args, Localization.Strings.GetString("STR_OS_PARAMETERS"), uiConfig.GetMethodParametersMappingInfo());
                if (resultMapping.ColumnValues.Any())
                {
                    items.Add(resultMapping);
                }
            }
            catch
            {
            }

            return items;
        }

        /// <summary>
        /// Creates the table from mapping list.
        /// </summary>
        /// <param name="args">Configuration arguments</param>
        /// <param name="name">The name.</param>
        /// <param name="mappingInfoList">The mapping information list.</param>
        /// <returns>The report table.</returns>
        private async Task<ConfigReportSettingTable> CreateTableFromMappingListAsync(
            Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args, string name, IEnumerable<UIConfig.MappingInfo> mappingInfoList)
        {
            // A name column is included unless every entry has a blank name. All is true on an
            // empty sequence, so an empty list gives two columns. If any single parameter has a
            // name, every row gets three cells, and blank names become empty cells.
            var requiresNameColumn = !mappingInfoList.All(o => string.IsNullOrWhiteSpace(o.Name));

            var columnNames = requiresNameColumn
                ? new[] { Localization.Strings.GetString("STR_RC_NAME"),  Localization.Strings.GetString("STR_RC_TYPE"),  Localization.Strings.GetString("STR_OS_MAPPED_TO")}
                : new[] {  Localization.Strings.GetString("STR_RC_TYPE"),  Localization.Strings.GetString("STR_OS_MAPPED_TO")};

            var table = new ConfigReportSettingTable(name, columnNames);

            // Every branch checks requiresNameColumn, so each row's cell count matches
            // columnNames. Entries whose Mapping is null add no row.
            foreach (var mappingInfo in mappingInfoList)
            {
                if (mappingInfo.Mapping != null)
                {
                    switch (mappingInfo.Mapping.Type)
                    {
                        case UIConfig.MappingType.Keyword:
                            // Convert.ToInt64 throws on a non-numeric value. That exception
                            // propagates to GetSettingItemsAsync, where it is swallowed and ends
                            // the report.
                            var keywordTypeId = new ItemID(RepositoryItemType.KeywordType,
                                System.Convert.ToInt64(mappingInfo.Mapping.Value));
                            // The raw id text is the fallback label if the repository has no such
                            // item.
                            var keywordTypeName = mappingInfo.Mapping.Value;
                            // A null result keeps the raw value as the label; otherwise the item's
                            // display name replaces it.
                            var keywordType = await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>(keywordTypeId);
                            if (keywordType != null)
                            {
                                keywordTypeName = await keywordType.GetDisplayNameAsync();
                            }
                            if (requiresNameColumn)
                            {
                                table.AddRow(mappingInfo.Name,  Localization.Strings.GetString("STR_OS_KEYWORD_TYPE"), keywordTypeName);
                            }
                            else
                            {
                                table.AddRow( Localization.Strings.GetString("STR_OS_KEYWORD_TYPE"), keywordTypeName);
                            }
                            break;
                        case UIConfig.MappingType.Property:
                            if (requiresNameColumn)
                            {
                                table.AddRow(mappingInfo.Name,  Localization.Strings.GetString("STR_OS_PROPERTY"), mappingInfo.Mapping.Value);
                            }
                            else
                            {
                                table.AddRow( Localization.Strings.GetString("STR_OS_PROPERTY"), mappingInfo.Mapping.Value);
                            }
                            break;
                        case UIConfig.MappingType.Constant:
                            if (requiresNameColumn)
                            {
                                table.AddRow(mappingInfo.Name,  Localization.Strings.GetString("STR_OS_CONSTANT"), mappingInfo.Mapping.Value);
                            }
                            else
                            {
                                table.AddRow( Localization.Strings.GetString("STR_OS_CONSTANT"), mappingInfo.Mapping.Value);
                            }
                            break;
                    }
                }
            }

            return table;
        }

        /// <summary>
        /// Get an XmlNode's value, returning the value as a string
        /// </summary>
        private string GetXmlNodeValue(XmlDocument xmlDoc, string xpath)
        {
            // The default is an empty string, so a missing node and an empty element both yield ""
            // and cannot be told apart.
            return GetXmlNodeValue(xmlDoc, xpath, string.Empty);
        }

        /// <summary>
        /// Get an XmlNode's value, returning the value as a string
        /// </summary>
        private string GetXmlNodeValue(XmlDocument xmlDoc, string xpath, string defaultValue)
        {
            // SelectSingleNode returns the first match in document order, or null when nothing
            // matches.
            var node = xmlDoc.SelectSingleNode(xpath);
            if (node != null)
            {
                // For an element, InnerText joins all descendant text. Node types other than
                // element or attribute, such as a text() match, fall through to the default.
                if (node.NodeType == XmlNodeType.Element)
                {
                    return node.InnerText;
                }
                else if (node.NodeType == XmlNodeType.Attribute)
                {
                    return node.Value;
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Get an XmlNode's value, returning the value as a bool
        /// </summary>
        private bool GetXmlNodeValue(XmlDocument xmlDoc, string xpath, bool defaultValue)
        {
            // The default is turned into "True" or "False" and passed as the string default, so a
            // missing node parses back to it. bool.TryParse ignores case and surrounding
            // whitespace. A value such as "yes", or an empty element, fails to parse and returns
            // defaultValue.
            if (bool.TryParse(GetXmlNodeValue(xmlDoc, xpath, System.Convert.ToString(defaultValue)), out var result))
            {
                return result;
            }
            return defaultValue;
        }
    }
}
