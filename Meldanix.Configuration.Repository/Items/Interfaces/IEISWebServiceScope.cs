/*
 * Scope for items under an EISGWWebService, exposing both the service and its ID, an orphan check
 * and a repository.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IEISWebServiceScope : IScope
    {
        EISGWWebService EISGWWebService { get; }
        ItemID EISWebServiceID { get; }
        bool IsOrphaned();
        new Repository Repository { get; }
    }
}
