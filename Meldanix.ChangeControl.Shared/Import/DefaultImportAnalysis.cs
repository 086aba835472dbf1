using System.Collections.Generic;
using System.Linq;
using Meldanix.ChangeControl.Shared.TypeDefinitionHelpers;

namespace Meldanix.ChangeControl.Shared.Import
{
    /// <summary>
    /// The analysis of a type definition that has no analysis of its own: it finds nothing to
    /// report, no invalid cross rows and no change to the user's decision.
    /// </summary>
    public class DefaultImportAnalysis : IImportAnalysis
    {
        public void AnalyzeTypeInstance(AnalysisParameters parameters)
        {
        }

        public IEnumerable<PackageRow> GetInvalidCrossrows(AnalysisParameters parameters) => Enumerable.Empty<PackageRow>();

        public Maybe<TypeInstanceDecision> GetUpdatedDecision(AnalysisParameters parameters) => new Nothing<TypeInstanceDecision>();
    }
}
