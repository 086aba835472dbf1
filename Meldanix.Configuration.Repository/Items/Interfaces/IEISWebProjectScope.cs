/*
 * Scope for items under an EISGWWebProject, exposing both the project and its ID, an orphan check
 * and a repository.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IEISWebProjectScope : IScope
    {
        EISGWWebProject EISGWWebProject { get; }
        ItemID EISGWWebProjectID { get; }
        bool IsOrphaned();
        new Repository Repository { get; }
    }
}
