/*
 * Repository item that exposes the location of its WSDL.
 */
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IWebServiceInfo : IRepositoryItem
    {
        string WsdlLocation { get; }
    }
}
