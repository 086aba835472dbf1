/*
 * Defines a report-services query engine for the "closeprocess" entity source, built on
 * EntityBaseQueryEngine with a fixed engine ID and configuration versioning. It always prompts for
 * parameters and always caches. It refuses access requests that FlagUtility reports as carrying
 * QueryEngineUserAccess.All. Saving a configuration runs a one-row preview, so access, licensing
 * and connection problems surface at save time.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Internal;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.QueryEngines.Internal
{
    public class AFRMQueryEngine
        : EntityBaseQueryEngine
    {
        #region Constructor/ ctor initialization

        public AFRMQueryEngine()
            : base(QueryEngineCatalog.ReportServices,
                   Constants.AFRMQueryEngineID,
                   "closeprocess",
                   supportsConfigurationVersioning: true
                   )
        {
            // Turns on source type selection for every configuration of this engine.
            SupportsSourceTypeSelection = true;
        }

        #endregion

        #region Base Class Property Implementations

        protected override bool SortConstraintsByDisplayName
        {
            get { return true; }
        }

        public override string Name
        {
            get { return Strings.GetString("STR_RS_AFRM_QUERY"); }
        }

        public override string HelpText
        {
            get { return Strings.GetString("STR_RS_AFRM_QUERY_ENGINE_HELPTEXT"); }
        }

        #endregion

        #region Base Class Method Implementations

        public override bool AlwaysPromptForParameters(DataProviderConfiguration config)
        {
            // Overrides the base default of false, so saved overridable parameter settings are
            // ignored and the report's parameters are always prompted for.
            return true;
        }

        public override bool CheckUserAccess(ISession session, string dataSource, QueryEngineUserAccess access, out string message)
        {
            message = null;
            // Refuses with a null message when FlagUtility finds QueryEngineUserAccess.All in the
            // request; every other request is granted, also with a null message.
            if (FlagUtility.IsFlagSet(access, QueryEngineUserAccess.All))
            {
                return false;
            }
            
            return true;
        }

        public override void OnInitNewConfiguration(ISession session, DataProviderConfiguration config)
        {
        }

        public override void OnSavingConfiguration(ISession session, DataProviderConfigurationEx config)
        {
            GuardValidateConfiguration(config);
            var executeParams = new ExecuteQueryParams(config.ReportingDataSource, config.DataProvider, config.Configuration)
            {
                QueryRowLimit = 1 // We don't really need to execute the query to verify... just getting a valid connection, etc.
            };

            // GetPreviewData checks user rights and licensing, then swaps in all display columns
            // before running the preview; disposing the enumerator releases the results.
            using (var results = GetPreviewData(session, executeParams)
                                    .GetEnumerator())
            {
                // Advancing once makes the preview produce its first row, so any error throws and
                // aborts the save; the returned bool is ignored, so an empty result still saves.
                results.MoveNext();
            }
        }

        private static void GuardValidateConfiguration(DataProviderConfigurationEx config)
        {
            // Don't need to do anything
        }

        public override DataProviderCachingOption GetCachingOption(ISession session, DataProviderConfiguration config)
        {
            return DataProviderCachingOption.AlwaysCache;
        }

        public override void HandleConfigurationCommand(ISession session, Element commandData, DataProviderConfiguration config, out Element response)
        {
            // Only the "Command" entry of the command data decides the branch.
            string command = Convert.ToString(commandData["Command"]);

            // note: we don't really expect any calls from our implementation-specific client code

            if (command == "ImplementationSpecificOverridesGoHere")
            {
                // set response to null if the command does not call for returning any special response object
                response = null;
                return;
            }

            // Any other command reaches the base, which throws ArgumentException reading "Unknown
            // configuration command:" followed by the command value.
            base.HandleConfigurationCommand(session, commandData, config, out response);
        }

        #endregion
    }
}
