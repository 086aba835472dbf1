using System.Threading;

using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.Processors.Analysis
{
    /// <summary>
    /// Evaluates the analysis rules from a provided job and checks if the provided file
    /// matches the rule. If the file matches, a FileRuleResults is created or updated
    /// </summary>
    internal interface IAnalysisRuleManager
    {
        /// <summary>
        /// Evaluates the analysis rules against the provided file. If the rule's filter matches
        /// the given file, the rule's description is incremented. If it's the first occurrence of
        /// the rule, it is added to the FileAnalysisState, which contains the FileRuleResults.
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="cancelToken">Token for cancellation requests</param>
        void EvaluateRules(IPMSessionContext context, CancellationToken cancelToken);
    }
}
