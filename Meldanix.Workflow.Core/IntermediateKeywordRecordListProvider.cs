using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// This is the real <see cref="IIntermediateKeywordRecordListProvider"/> implementation.
    /// </summary>
    [DependencyInjected(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(IIntermediateKeywordRecordListProvider))]
    internal class IntermediateKeywordRecordListProvider : IIntermediateKeywordRecordListProvider
    {
        /// <summary>
        /// Gets the IIntermediateKeywordRecordList being stored in the session for the calling script.
        /// </summary>
        /// <param name="session">Session to retrieve the value from.</param>
        /// <returns>IIntermediateKeywordRecordList</returns>
        public IIntermediateKeywordRecordList GetIntermediateKeywordRecordList(Meldanix.ISession session)
        {
            // Unlike the static helper, this entry point rejects a null session before reaching
            // the session cache.
            Guard.VerifyArgumentNotNull(session, "session");
            return IntermediateKeywordRecord.GetIntermediateKeywordRecordList(session);
        }
    }
}
