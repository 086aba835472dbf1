/*
 * Supplies the report services add-in's query engines and SQL replacement macros as lazily built
 * sequences, so each enumeration of either method constructs fresh instances in the order they are
 * yielded.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Impersonation;
using Meldanix.Types;


namespace Meldanix.Core.ReportServices.QueryEngines.Internal {
    /// <summary>
    /// ReportServicesAddIn
    /// </summary>
    public class ReportServicesAddIn : ReportServicesAddInBase, IProvideSqlReplacementMacros {
        /// <summary>
        /// Gets the query engines that should be available with this add in.
        /// </summary>
        public override IEnumerable<QueryEngine> GetQueryEngines() {
            // Nothing is created until a caller enumerates, and a caller that stops early never
            // constructs the later engines.
            yield return new SqlQueryEngine();
            yield return new DocumentQueryEngine();
            yield return new AgendaAndMinutesQueryEngine();
            // This engine limits itself to the Solution product type and, when its configuration
            // is saved, reads one preview row so the constraint tree gets built.
            yield return new PlanReviewQueryEngine();
            yield return new AFRMQueryEngine();
            yield return new SPActionTimeQueryEngine();
            yield return new SPTimeInQueueQueryEngine();
            yield return new DistributionServiceQueryEngine();
            yield return new DKTQueryEngine();
        }

        /// <summary>
        /// Gets the macros provided by this add in.
        /// </summary>
        public IEnumerable<SqlReplacementMacro> GetMacros() {
            // Macros are exposed through IProvideSqlReplacementMacros; each call to GetMacros
            // yields new macro objects rather than shared ones.
            yield return new QueryEngines.Internal.Macros.CurrentUserID();
            yield return new QueryEngines.Internal.Macros.CurrentUserName();
            yield return new QueryEngines.Internal.Macros.CurrentUserRealName();
            yield return new QueryEngines.Internal.Macros.CurrentUserLocalTime();
            yield return new QueryEngines.Internal.Macros.CurrentUserInstitutionID();
            yield return new QueryEngines.Internal.Macros.CurrentUserWorkstationID();
            yield return new QueryEngines.Internal.Macros.OptionSelect_All();
            yield return new QueryEngines.Internal.Macros.OptionSelect_None();
            yield return new QueryEngines.Internal.Macros.KeywordValue_Table();
            yield return new QueryEngines.Internal.Macros.SecurityKeywordValue_Table();
        }

    }
}
