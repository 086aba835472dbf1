/*
 * Builds the configuration report rows for a web service call task from its XML settings.
 * GetSettingItems is a lazy iterator, so the XML is parsed and each row produced only as the
 * caller enumerates. The rows come in a fixed order: WSDL and retrieval flag, protocol, method, an
 * Options section, optional proxy and authentication sections, then the method's mapping rows from
 * WebServiceMappingHelper. Every value is read through the GetXmlNodeValue overloads, which turn a
 * missing node into a default instead of failing.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CallWebService;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallWebService
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public enum ProtocolEnum
        {
            HttpGet,
            HttpPost,
            HttpSoap,
            HttpSoap12
        }

        public ConfigurationReportService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService) { }

        /// <summary>
        /// Gets the configuration settings to include in the configuration report.
        /// </summary>
        /// <returns>A list of <see cref="ConfigReportSetting"/>s to include in the configuration report.</returns>
        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            var configuration = args.Configuration;

            XmlDocument xmlDoc = configuration.GetXmlDocument(ConfigurationService.GetDefaultXml());

            // WSDL
            yield return new ConfigReportSettingNameValuePair("WSDL", GetXmlNodeValue(xmlDoc, "/Config/WSDL/@location"));
            // A missing retrievewsdlatexec attribute reads as false here, although the default XML
            // sets it to true, so only configurations lacking the attribute show this box
            // unchecked.
            yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_RETRIEVE_WSDL_AT_EXECTIME"), GetXmlNodeValue(xmlDoc, "/Config/Settings/@retrievewsdlatexec", false));

            // Protocol
            string protocolAsString = GetXmlNodeValue(xmlDoc, "Config/Settings/@protocol");
            ProtocolEnum protocolValue;
            // Enum.TryParse is case-sensitive here, so "httppost" fails while "HttpPost" succeeds.
            // A missing attribute gives an empty string, which fails, and then no protocol row is
            // emitted at all. A numeric string such as "1" also parses, in that case to HttpPost.
            if (Enum.TryParse(protocolAsString, out protocolValue))
            {
                yield return new ConfigReportSettingEnumNameValue<ProtocolEnum>(Strings.GetString("STR_RC_PROTOCOL"), protocolValue,
                    new KeyValuePair<ProtocolEnum, string>(ProtocolEnum.HttpGet, "HTTP Get"),
                    new KeyValuePair<ProtocolEnum, string>(ProtocolEnum.HttpPost, "HTTP Post"),
                    new KeyValuePair<ProtocolEnum, string>(ProtocolEnum.HttpSoap, "SOAP"),
                    new KeyValuePair<ProtocolEnum, string>(ProtocolEnum.HttpSoap12, "SOAP 1.2"));
            }

            // Read once and used twice, for the Method row and for the mapping lookup at the end.
            string methodName = GetXmlNodeValue(xmlDoc, "/Config/Settings/@methodName");
            // Method
            yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_METHOD"), methodName);

            // Add Options section
            ConfigReportSettingSection configReportOptionsSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_OPTIONS"));

            // Break processing on webservice failure?
            configReportOptionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_BREAK_PROCESSING_ON_FAILURE"), GetXmlNodeValue(xmlDoc, "/Config/Settings/BreakOnFailure", true)));

            // Allow cookies?
            configReportOptionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_ALLOW_COOKIES"), GetXmlNodeValue(xmlDoc, "/Config/Settings/AllowCookies", false)));

            // Request timeout?
            if (GetXmlNodeValue(xmlDoc, "/Config/Settings/RequestTimeout", false))
            {
                // Only reached when the RequestTimeout element's text parses as true; the seconds
                // value then comes from its elapse attribute.
                string timeout = GetXmlNodeValue(xmlDoc, "/Config/Settings/RequestTimeout/@elapse");

                // A blank or missing elapse attribute leaves the timeout row out rather than
                // showing an empty value.
                if (!string.IsNullOrWhiteSpace(timeout))
                {
                    configReportOptionsSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_REQUEST_TIMEOUT_OBRACKET_SECONDS_CBRACKET"), timeout));
                }
            }

            // Use endpoint URL?
            string endpoint = GetXmlNodeValue(xmlDoc, "/Config/Settings/EndPointURL");
            // The endpoint is the EndPointURL element's inner text, and whitespace-only text
            // counts as not set.
            if (!string.IsNullOrWhiteSpace(endpoint))
            {
                configReportOptionsSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_USE_THE_FOLLOWING_ENDPOINTURL_INSTEAD_OF_WSDL"), endpoint));
            }

            // The Options section is yielded every time and holds at least the two checkbox rows,
            // even when no timeout or endpoint is set.
            yield return configReportOptionsSection;

            // Proxy server
            if (xmlDoc.SelectSingleNode("/Config/Settings/Proxy") != null)
            {
                // Only one required field, check for existence only
                string proxy = GetXmlNodeValue(xmlDoc, "/Config/Settings/Proxy/@server");

                // A Proxy element without a non-blank server attribute produces no proxy section.
                if (!string.IsNullOrWhiteSpace(proxy))
                {
                    ConfigReportSettingSection proxySection = new ConfigReportSettingSection(Strings.GetString("STR_PROXY_SETTINGS"));

                    proxySection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_SERVER"), proxy));

                    // The user name row is optional, but the domain row below is added even when
                    // its attribute is missing, showing an empty value.
                    string proxyUserName = GetXmlNodeValue(xmlDoc, "/Config/Settings/Proxy/@userName");
                    if (!string.IsNullOrWhiteSpace(proxyUserName))
                    {
                        proxySection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_USERNAMETBL"), proxyUserName));
                    }

                    proxySection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DOMAIN"), GetXmlNodeValue(xmlDoc, "/Config/Settings/Proxy/@domain")));

                    yield return proxySection;
                }
            }
            // Authentication
            if (xmlDoc.SelectSingleNode("/Config/Settings/Authentication") != null && !string.IsNullOrWhiteSpace(GetXmlNodeValue(xmlDoc, "/Config/Settings/Authentication/@userName")))
            {
                // The condition above already requires a non-blank userName, so this section
                // always holds a user name row followed by a domain row, which may be empty.
                ConfigReportSettingSection authSection = new ConfigReportSettingSection(Strings.GetString("STR_AUTHENTICATION_SETTINGS"));

                string authUserName = GetXmlNodeValue(xmlDoc, "/Config/Settings/Authentication/@userName");
                if (!string.IsNullOrWhiteSpace(authUserName))
                {
                    authSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_USERNAMETBL"), authUserName));
                }

                authSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DOMAIN"), GetXmlNodeValue(xmlDoc, "/Config/Settings/Authentication/@domain")));
                yield return authSection;
            }

            // Mappings
            WebServiceMappingHelper.MethodMappingInfo info = WebServiceMappingHelper.GetWebMethodMappingInfo(xmlDoc,
                protocolAsString,
                methodName);

            // Mapping rows follow all settings sections. The lookup got the raw protocol text,
            // even when it did not parse as a ProtocolEnum above.
            foreach (var item in info.GetConfigurationReportSettings())
            {
                yield return item;
            }
        }

        /// <summary>
        /// Reports a missing node as an empty string.
        /// </summary>
        private string GetXmlNodeValue(XmlDocument xmlDoc, string xpath)
        {
            return GetXmlNodeValue(xmlDoc, xpath, string.Empty);
        }

        /// <summary>
        /// Elements give InnerText, which joins the text of all descendants, and attributes give
        /// Value. Any other node type the XPath selects, such as a text node, falls back to
        /// defaultValue just like a missing node.
        /// </summary>
        private string GetXmlNodeValue(XmlDocument xmlDoc, string xpath, string defaultValue)
        {
            XmlNode xmlNode = xmlDoc.SelectSingleNode(xpath);
            if (xmlNode != null)
            {
                if (xmlNode.NodeType == XmlNodeType.Element)
                {
                    return xmlNode.InnerText;
                }
                else if (xmlNode.NodeType == XmlNodeType.Attribute)
                {
                    return xmlNode.Value;
                }
            }

            return defaultValue;
        }

        /// <summary>
        /// The default is turned into "True" or "False" and handed to the string overload, so a
        /// missing node parses back to the default. bool.TryParse ignores case and surrounding
        /// whitespace, so "true" and "TRUE" both give true. Text such as "yes", or an empty element
        /// like &lt;BreakOnFailure/&gt; whose InnerText is "", fails to parse and returns
        /// defaultValue, which is true in that case.
        /// </summary>
        private bool GetXmlNodeValue(XmlDocument xmlDoc, string xpath, bool defaultValue)
        {
            bool value;
            if (bool.TryParse(GetXmlNodeValue(xmlDoc, xpath, Convert.ToString(defaultValue)), out value))
            {
                return value;
            }
            return defaultValue;
        }
    }
}
