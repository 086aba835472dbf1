/*
 * Validates the create-subsite configuration by loading its XML and checking the five AdminInfo
 * attributes: name, username, password, domain and email. Every attribute that is absent, empty or
 * whitespace-only adds a Warning issue keyed by a field name such as "AdminName". Any exception
 * while loading or querying is swallowed and the flags are left as they were. The work is
 * synchronous and is returned as a completed task.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks;
using System.Xml;
using LocalizationStrings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SharePoint.Actions.CreateSharePointSite
{
    internal class ValidationService : ValidationServiceBase
    {
        /// <summary>
        /// Class instance constructor
        /// </summary>
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// The cancellation token is never checked; all work finishes before the task is returned.
        /// </summary>
        public override System.Threading.Tasks.Task<IValidationResult> ValidateAsync(ValidationArgs args, System.Threading.CancellationToken cancellation)
        {
            // Collects one issue per failed field; a fully filled AdminInfo returns it with no
            // issues.
            IValidationResult issues = Create<IValidationResult>();
            // Every flag starts as invalid, so if the load throws, all five warnings are added; if
            // a later step throws, only the fields already checked can pass.
            bool isInvalidAdminName = true;
            bool isInvalidAdminUserName = true;
            bool isInvalidAdminPassword = true;
            bool isInvalidAdminDomain = true;
            bool isInvalidAdminEmail = true;
            try
            {
                XmlDocument xml = new XmlDocument();
                // Clearing the resolver stops the load from fetching external resources such as
                // DTDs that the document references.
                xml.XmlResolver = null;
                // Loads through SecureXmlDocument rather than LoadXml; malformed or empty XML
                // throws here and lands in the catch.
                SecureXmlDocument.SecureLoadXml(xml, args.Configuration.Xml);

                XmlNode xnodeAdmin = xml.SelectSingleNode("/Config/AdminInfo/@name");
                // Example: name="  " gives true here, because whitespace-only counts the same as a
                // missing attribute.
                isInvalidAdminName = (xnodeAdmin == null || string.IsNullOrWhiteSpace(xnodeAdmin.Value));

                xnodeAdmin = xml.SelectSingleNode("/Config/AdminInfo/@username");
                isInvalidAdminUserName = (xnodeAdmin == null || string.IsNullOrWhiteSpace(xnodeAdmin.Value));

                xnodeAdmin = xml.SelectSingleNode("/Config/AdminInfo/@password");
                isInvalidAdminPassword = (xnodeAdmin == null || string.IsNullOrWhiteSpace(xnodeAdmin.Value));

                xnodeAdmin = xml.SelectSingleNode("/Config/AdminInfo/@domain");
                isInvalidAdminDomain = (xnodeAdmin == null || string.IsNullOrWhiteSpace(xnodeAdmin.Value));

                xnodeAdmin = xml.SelectSingleNode("/Config/AdminInfo/@email");
                isInvalidAdminEmail = (xnodeAdmin == null || string.IsNullOrWhiteSpace(xnodeAdmin.Value));
            }
            catch
            {
                //Invalid XML WF13438 ( Any exception being caught by designer and converting the exception to a warning )
            }
            // Each check is independent, so a blank configuration yields all five warnings in this
            // fixed order.
            if (isInvalidAdminName)
            {
                issues.AddIssue(ValidationCategories.TaskConfigurationIssue, LocalizationStrings.GetString("STR_ADMIN_NAME_NOT_CONFIGURED"), ValidationIssueSeverity.Warning, "AdminName");
            }
            if (isInvalidAdminUserName)
            {
                issues.AddIssue(ValidationCategories.TaskConfigurationIssue, LocalizationStrings.GetString("STR_ADMIN_USER_NAME_NOT_CONFIGURED"), ValidationIssueSeverity.Warning, "AdminUserName");
            }
            if (isInvalidAdminPassword)
            {
                issues.AddIssue(ValidationCategories.TaskConfigurationIssue, LocalizationStrings.GetString("STR_ADMIN_PASSWORD_NOT_CONFIGURED"), ValidationIssueSeverity.Warning, "AdminPassword");
            }
            if (isInvalidAdminDomain)
            {
                issues.AddIssue(ValidationCategories.TaskConfigurationIssue, LocalizationStrings.GetString("STR_ADMIN_DOMAIN_NOT_CONFIGURED"), ValidationIssueSeverity.Warning, "AdminDomain");
            }
            if (isInvalidAdminEmail)
            {
                issues.AddIssue(ValidationCategories.TaskConfigurationIssue, LocalizationStrings.GetString("STR_ADMIN_EMAIL_NOT_CONFIGURED"), ValidationIssueSeverity.Warning, "AdminEmail");
            }

            // Returns a completed task that holds the result built above.
            return System.Threading.Tasks.Task.FromResult(issues);
        }
    }
}
