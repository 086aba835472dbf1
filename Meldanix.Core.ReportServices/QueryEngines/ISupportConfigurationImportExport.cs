/*
 * Declares how a query engine takes part in configuration import and export. It lists the object
 * identifiers that a data provider configuration refers to. It also rewrites a configuration, a
 * column ID, or a column ID with its display name against a list of object modifiers.
 */
using System;
using System.Collections.Generic;

using Meldanix.Common.Core.ChangeControl;
using Meldanix.ReportingDashboards.Configuration;
using DataProviderConfiguration = Meldanix.ReportingDashboards.Configuration.DataProviderConfigurationEx;

namespace Meldanix.Core.ReportServices.QueryEngines
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "import", Justification = "This is planned for replacement.")]
    public interface ISupportConfigurationImportExport
    {
        /// <summary>
        /// This method takes the base DataProviderConfiguration, while the other methods take the
        /// DataProviderConfigurationEx type aliased above.
        /// </summary>
        IEnumerable<ObjectIdentifier> GetIdentifiersFromConfiguration(Meldanix.ReportingDashboards.Configuration.DataProviderConfiguration dpConfig);

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "import", Justification = "This is planned for replacement.")]
        bool GetUpdatedConfiguration(Meldanix.ISession session,
            DataProviderConfiguration dpConfig,
            List<ObjectModifier> modifiedObjectList,
            out DataProviderConfiguration config);

        string GetUpdatedColumnID(Meldanix.ISession session,
            DataProviderConfiguration dpConfig,
            List<ObjectModifier> modifiedObjectList,
            string columnID);

        Tuple<string, string> GetUpdatedColumnIDAndDisplayName(Meldanix.ISession session,
                    DataProviderConfiguration dpConfig,
                    List<ObjectModifier> modifiedObjectList,
                    string columnID,
                    string displayName);
    }
}
