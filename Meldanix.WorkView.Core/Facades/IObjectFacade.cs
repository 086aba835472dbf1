using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Facades;

/// <summary>
/// Interface to supply the components used in creating objects.
/// </summary>
internal interface IObjectFacade
{
    /// <summary>
    /// Groups the data access, factory, service and provider used to create objects.
    /// </summary>
    IObjectInstanceDataAccessFactory ObjectDataAccessFactory { get; }

    IObjectFactory ObjectFactory { get; }

    /// <summary>
    /// Exposes the private members of the object service.
    /// </summary>
    IObjectServicePrivate ObjectService { get; }

    IObjectProvider ObjectProvider { get; }

    IDataObjectHelper DataObjectHelper { get; }
}
