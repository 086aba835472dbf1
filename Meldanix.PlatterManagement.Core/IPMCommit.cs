/*
 * Extends ICommit with committing one page and handling an IncompleteCommit entry against given
 * platters, returning bool.
 */
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core
{
    internal interface IPMCommit : ICommit
    {
        void CommitPage(PageCommitInfo pageInfo);

        bool CommitIncomplete(IncompleteCommit entry, Diskgroup diskgroup, PhysicalPlatterList platters);
    }
}
