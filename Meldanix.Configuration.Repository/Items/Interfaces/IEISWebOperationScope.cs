/*
 * Scope for items tied to an EIS operation by ID, with an orphan check and repository access.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IEISWebOperationScope : IScope
    {
        ItemID EISOperationID { get; }
        bool IsOrphaned();
        new Repository Repository { get; }
    }
}
