using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Internal;
using Meldanix.Impersonation;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.QueryEngines.Internal {
    /// <summary>
	/// Represents a Query Engine Add-In for Plan Review Cases
	/// </summary> 
	public class PlanReviewQueryEngine : EntityBaseQueryEngine {
		/// <summary>
		/// Initializes a new instance of the <see cref="PlanReviewQueryEngine"/> class
		/// </summary>
		public PlanReviewQueryEngine() : 
				base(QueryEngineCatalog.ReportServices, Constants.PlanReviewQueryEngineID, "eplan", true, null) { 
            // Source type selection is turned on here in line with the other entity based engines.
            SupportsSourceTypeSelection = true; //this is an existing behavior with entity based query engines
            // The engine applies only to the Solution product type.
            ValidProductTypeCodes = new ProductType[] { ProductType.Solution };
        }

        /// <summary>
        /// Gets a value that indicates if the constraints should be sorted by display name.
        /// If set to false, they will be sorted as Required, then Allow Overrides, then InDataSource
        /// </summary>
        protected override bool SortConstraintsByDisplayName
        {
            get
            {
                // Returning true orders constraints by display name rather than grouping them as
                // Required, then Allow Overrides, then InDataSource.
                return true;
            }
        }

        /// <summary>
        /// Gets the name of this query engine add-in.
        /// </summary>
        public override string Name => Strings.GetString("STR_RS_PLANREVIEW_QUERY");

        /// <summary>
        /// Gets the help text of this query engine add-in.
        /// </summary>
        public override string HelpText => Strings.GetString("STR_RS_PLANREVIEW_QUERY_ENGINE_HELPTEXT");

        /// <summary>
		/// Determines whether the specified configuration has parameters.
		/// </summary>
		public override bool AlwaysPromptForParameters(DataProviderConfiguration config) => true;

		/// <summary>
		/// Performs user access checks to the specified data source for a particular operation. 
		/// </summary>		
		/// <returns><c>true</c> if user access passed; otherwise <c>false</c>.</returns>
		public override bool CheckUserAccess(ISession session, string dataSource, 
			QueryEngineUserAccess access, out string message) {
			message = null;
			// Any request that includes the All flag is refused, even when other flags are set
			// alongside it. The message stays null, so no reason is given to the caller.
			if (FlagUtility.IsFlagSet(access, QueryEngineUserAccess.All))
				return false;
			// Every other access combination passes, and no check is made against the session or
			// the data source name.
			return true;
		}

		/// <summary>
		/// Called when a configuration is initialized.
		/// </summary>
		public override void OnInitNewConfiguration(ISession session, DataProviderConfiguration config) {

		}

		/// <summary>
		/// Called when saving a configuration.
		/// </summary>
		/// <remarks>The query engine can modify specific configuation properties
		/// (e.g. config.Configuration fields) before the configuration is saved.</remarks>
		public override void OnSavingConfiguration(ISession session, DataProviderConfigurationEx config) {
			GuardValidateConfiguration(config);

            // QueryRowLimit of 1 keeps this preview as cheap as possible, since it runs on every
            // save. The limit is passed with the data source, provider and configuration being
            // saved.
            var args = new ExecuteQueryParams(config.ReportingDataSource, config.DataProvider, config.Configuration) {
                QueryRowLimit = 1
            };

            // causes the constraint tree to be built when saving so that the creator can see that the data is returned in the correct format
            using (IEnumerator<IRDDataRow> rows = GetPreviewData(session, args).GetEnumerator())
            {
                // Only the first row is pulled, which is enough to build the constraint tree and
                // run the query once. A failing query therefore throws here and the save does not
                // complete.
                rows.MoveNext();
            }
		}

        /// <summary>
        /// This runs before the preview query, so any check added here can reject a configuration
        /// before it is executed.
        /// </summary>
        private static void GuardValidateConfiguration(DataProviderConfigurationEx config)
        {
        }

        /// <summary>
		/// Gets the caching option for the specified query engine configuration.
		/// </summary>
		public override DataProviderCachingOption GetCachingOption(ISession session, DataProviderConfiguration config) {
            // Results are never cached, so each dashboard load runs the query again against live
            // case data.
            return DataProviderCachingOption.None;
        }

        /// <summary>
        /// Handles an end-user command from the creation widget page.
        /// </summary>
        public override void HandleConfigurationCommand(ISession session, Element commandData, DataProviderConfiguration config, out Element response) 
		{
            var command = Convert.ToString(commandData["Command"]);
            // This command is handled here and returns a null response. Every other command,
            // including a missing one that converts to null or empty, falls through to the base
            // handler.
            if (command == "ImplementationSpecificOverridesGoHere") //this is a dummy to show where you can add additional commands
            {
                response = null;
                return;
            }

            // The base handler must assign the out response for every command not handled above.
            base.HandleConfigurationCommand(session, commandData, config, out response);
		}
    }
}
