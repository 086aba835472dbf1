/*
 * Declares a host, covariant in its service type, that exposes contract descriptions available for
 * injection.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace Meldanix.ServiceModel.DependencyInjection
{
    public interface IInjectableServiceHost<out TService>
    {
        IEnumerable<ContractDescription> InjectableContracts { get; }
    }
}
