using System;
using System.Collections.Specialized;
using Meldanix.Common.Core.DocumentComposition;
using Meldanix.Core;
using Meldanix.Core.License;
using Meldanix.DocumentComposition.Core.Exceptions;
using Meldanix.Logging;
using Meldanix.Data;

using StringUtils = Meldanix.StringUtils;
using Meldanix.DocumentComposition.Modules;

namespace Meldanix.DocumentComposition.Core.Modules
{
    /// <summary>
    /// Provides access to the Meldanix.DocumentComposition.Core assembly
    /// </summary>
    public sealed class RuntimeModule : BaseModule, IRuntimeModule
    {
        /// <summary>
        /// Initializes a new instance of the RuntimeModule.
        /// </summary>
        /// <param name="session">The user's DirectoryX session context object.</param>
        /// <param name="licenseManager">The license manager with which to check the license</param>
        /// <remarks>This is an internal constructor and should only be called inside the Capture Core API</remarks>
        internal RuntimeModule(ISession session, ILicenseManager licenseManager)
            : base(session, licenseManager)
        { }

        /// <summary>
        /// Initializes a new instance of the RuntimeModule.
        /// </summary>
        /// <param name="session">The user's DirectoryX session context object.</param>
        /// <param name="licenseManager">The license manager with which to check the license</param>
        /// <param name="templateType">The type of template to manipulate.</param>
        /// <remarks>This is an internal constructor and should only be called inside the Capture Core API</remarks>
        internal RuntimeModule(ISession session, ILicenseManager licenseManager, TemplateType templateType)
            : base(session, licenseManager, templateType)
        { }

        /// <summary>
        /// Initializes a new instance of the RuntimeModule.
        /// </summary>
        /// <param name="session">The user's DirectoryX session context object.</param>
        /// <param name="licenseManager">The license manager with which to check the license</param>
        /// <param name="databaseContext">The <see cref="DatabaseContext"/> of <paramref name="session"/>.</param>
        /// <remarks>This is an internal constructor and should only be called inside the Capture Core API</remarks>
        internal RuntimeModule(ISession session, ILicenseManager licenseManager, DatabaseContext databaseContext)
            : base(session, licenseManager, databaseContext)
        { }

        /// <summary>
        /// Initializes a new instance of the RuntimeModule.
        /// </summary>
        /// <param name="session">The user's DirectoryX session context object.</param>
        public RuntimeModule(ISession session)
            : this(session, Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName))
        { }

        /// <summary>
        /// Initializes a new instance of the RuntimeModule.
        /// </summary>
        /// <param name="session">The user's DirectoryX session context object.</param>
        /// <param name="templateType">The type of template to manipulate.</param>
        public RuntimeModule(ISession session, TemplateType templateType)
            : this(session, Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName), templateType)
        { }

        #region IRuntimeModule Members

        /// <summary>
        /// Gets a list of template information for a given template.
        /// </summary>
        /// <param name="templateID">The Template_ID of the template whose info is to be retrieved.</param>
        /// <returns>A <see cref="TemplateInfo"/> object that contains the template information.</returns>
        public TemplateInfo GetTemplateInfo(long templateID)
        {
            // The final flag selects a cached template lookup path; the template type then picks
            // which config module reads the rights.
            var template = Utility.GetTemplate(Session, templateID, false);
            var configModule = new ConfigModule(Session, template.Type);
            var rightsList = configModule.GetAllRightsForTemplate(template);
            var templateInfo = template.ToTemplateInfo();

            // we find template rights with an entry in the database 
            // if none are found, leave value as false (don't allow)
            // we merge the common templaterights into one final rights
            //    to get the highest level of security
            var canEditPreview = false;
            // Printing starts disabled and canEditPreview starts false, so a user in none of the
            // template's groups gets the most restrictive result.
            var isPrintingDisabled = true;
            var userGroups = ((Meldanix.Core.Session)Session).User.GetUserGroups();
            foreach (var rights in rightsList)
            {
                // Rights rows without a user group, or for a group the current user is not in, do
                // not count toward the merge.
                if (rights.UserGroup == null || userGroups.Find(rights.UserGroup.ID) == null)
                    continue;

                // Any one matching group granting preview editing is enough; OR keeps the most
                // permissive value.
                canEditPreview |= rights.CanEditPreview;
                // Printing stays disabled only while every matching group disables it; AND lets
                // one group that allows printing re-enable it.
                isPrintingDisabled &= rights.DisablePrinting;

                // Once preview editing is granted and printing is enabled, no further group can
                // change either value, so the loop stops early.
                if (canEditPreview && !isPrintingDisabled)
                    break;
            }

            templateInfo.CanEditPreview = canEditPreview;
            templateInfo.IsPrintingDisabled = isPrintingDisabled;
            return templateInfo;
        }

        /// <summary>
        /// Returns the template ID of the template with the provided category and name.
        /// </summary>
        /// <param name="categoryName">The category path to determine uniqueness.</param>
        /// <param name="templateName">The name of the template.</param>
        /// <returns>The template ID on success, 0 on failure.</returns>
        public long LookupTemplateID(string categoryName, string templateName)
        {
            // Both the category and the name are passed to the lookup, so templates with the same
            // name in different categories stay distinct.
            return ConfigDataAccess.GetTemplateID(categoryName, templateName);
        }

        /// <summary>
        /// Returns the template ID of the template with the provided name.
        /// </summary>
        /// <param name="templateName">The name of the template to retrieve.</param>
        /// <returns>The template ID on success, 0 on failure.</returns>
        public long LookupTemplateID(string templateName)
        {
            var template = ConfigDataAccess.GetTemplate(templateName);
            // A missing template is reported as 0, matching the documented failure value.
            return template != null ? template.ID : 0;
        }

        /// <summary>
        /// Parses the given string of recipients and returns them in a collection.
        /// </summary>
        /// <param name="recipients">A semi-colon separated string of recipients.</param>
        /// <returns>A collection of parameters.</returns>
        public StringCollection ParseRecipients(string recipients)
        {
            var collection = new StringCollection();

            // RemoveEmptyEntries drops blanks from doubled or trailing separators, so "a;;b;"
            // gives "a" and "b". Whitespace-only entries are kept, and a null input throws here.
            var result = recipients.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            foreach (var recipient in result)
            {
                // After RemoveEmptyEntries no entry is empty, so this break never runs.
                if (string.IsNullOrEmpty(recipient))
                    break;
                collection.Add(recipient);
            }

            return collection;
        }
        #endregion
    }
}
