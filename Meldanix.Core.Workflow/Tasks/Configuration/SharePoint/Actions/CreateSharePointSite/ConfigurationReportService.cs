/*
 * Reports the administrator settings of the create-subsite action. It reads the AdminInfo
 * attributes from the configuration XML and always yields four name/value rows, in a fixed order:
 * name, user name, domain and email. A missing document or attribute gives an empty value. The
 * password attribute from the default XML is never read here.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using LocalizationStrings = Meldanix.Localization.Strings;
using System.Collections.Generic;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SharePoint.Actions.CreateSharePointSite
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        #region Constructor
        /// <summary>
        /// Class instance constructor
        /// </summary>
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }
        #endregion

        /// <summary>
        /// This is an iterator, so the XML is read only when the caller enumerates the result, and
        /// again on each enumeration.
        /// </summary>
        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            string adminName = string.Empty;
            string adminUserName = string.Empty;
            string adminDomain = string.Empty;
            string adminEmail = string.Empty;
            // When GetXmlDocument returns null, all four values stay empty, but all four rows are
            // still yielded.
            var xml = args.Configuration.GetXmlDocument();
            if (xml != null)
            {
                // Each XPath selects an attribute node, so a null result means the attribute is
                // absent. Example: AdminInfo with name="A" and no email attribute yields "A" for
                // the name and "" for the email.
                XmlNode xnodeAdmin = xml.SelectSingleNode("/Config/AdminInfo/@name");
                if (xnodeAdmin != null)
                {
                    adminName = xnodeAdmin.Value;
                }
                xnodeAdmin = xml.SelectSingleNode("/Config/AdminInfo/@username");
                if (xnodeAdmin != null)
                {
                    adminUserName = xnodeAdmin.Value;
                }
                xnodeAdmin = xml.SelectSingleNode("/Config/AdminInfo/@domain");
                if (xnodeAdmin != null)
                {
                    adminDomain = xnodeAdmin.Value;
                }
                xnodeAdmin = xml.SelectSingleNode("/Config/AdminInfo/@email");
                if (xnodeAdmin != null)
                {
                    adminEmail = xnodeAdmin.Value;
                }
            }

            // Rows come out in this order whatever the attribute order in the XML.
            yield return new ConfigReportSettingNameValuePair(LocalizationStrings.GetString("STR_RC_ADMINISTRATOR_NAME"), adminName);
            yield return new ConfigReportSettingNameValuePair(LocalizationStrings.GetString("STR_RC_ADMINISTRATOR_USER_NAME"), adminUserName);
            yield return new ConfigReportSettingNameValuePair(LocalizationStrings.GetString("STR_RC_ADMINISTRATOR_DOMAIN"), adminDomain);
            yield return new ConfigReportSettingNameValuePair(LocalizationStrings.GetString("STR_RC_ADMINISTRATOR_EMAIL"), adminEmail);
        }
    }
}
