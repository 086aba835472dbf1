using Meldanix.Workflow;
using Meldanix.Workflow.Providers;

namespace Meldanix.Workflow.Providers {
    /// <summary>
    /// Builds a keyword record list for the given session.
    /// </summary>
    internal interface IIntermediateKeywordRecordListProvider {
        /// <summary>
        /// Returns an intermediate keyword record list
        /// </summary>
        /// <param name="session">The session to use when generating the intermediate keyword record list</param>
        /// <returns>Returns a keyword record list</returns>
        IIntermediateKeywordRecordList GetIntermediateKeywordRecordList(ISession session);
    }
}
