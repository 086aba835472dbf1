/*
 * Scope for items under an EIS messaging project, exposing the project, an orphan check and a
 * repository.
 */
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IEISMessagingProjectScope : IScope
    {
        EISMessagingProject EISMessagingProject { get; }
        bool IsOrphaned();
        new Repository Repository { get; }
    }
}
