/*
 * Analyzes a type instance during import and reports its invalid cross-reference rows. It may also
 * return an updated import decision for that instance, or an empty Maybe.
 */
using System.Collections.Generic;
using Meldanix.ChangeControl.Shared.TypeDefinitionHelpers;

namespace Meldanix.ChangeControl.Shared.Import
{
    public interface IImportAnalysis
    {
        void AnalyzeTypeInstance(AnalysisParameters parameters);

        IEnumerable<PackageRow> GetInvalidCrossrows(AnalysisParameters parameters);

        Maybe<TypeInstanceDecision> GetUpdatedDecision(AnalysisParameters parameters);
    }
}
