using System;
using Meldanix.Common.Core.Data;
using Meldanix.Keywords;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// What a keyword package asks of the container (document or folder) whose keywords it
    /// holds: its types, identity, data access and audit log.
    /// </summary>
    public interface IKeywordPackageCallback
    {
        KeywordTypeList KeywordTypes { get; }

        KeywordRecordTypeList KeywordRecordTypes { get; }

        IKeywordTypeContainer KeywordTypeContainer { get; }

        string ContainerName { get; }

        ISession Session { get; }

        long ID { get; }

        /// <summary>The date written with the container's keyword records.</summary>
        DateTime ModifiedDate { get; }

        KeyQueryType QueryType { get; }

        /// <summary>Whether the package writes the keyword changes it saves to the audit log.</summary>
        bool LogHistory { get; }

        void LogKeywordHistory(KeywordHistory history);

        bool CanLoadTypes { get; }

        bool IsNew { get; }

        IKeywordDataAccess NewKeywordDataAccess();
    }
}
