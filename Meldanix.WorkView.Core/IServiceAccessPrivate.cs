using Meldanix.WorkView.Core.FilterQuery;

namespace Meldanix.WorkView.Core;

/// <summary>
/// Defines the set of all internal services available for calls.
/// </summary>
internal interface IServiceAccessPrivate : IServiceAccess
{
    /// <summary>
    /// Internal service for dealing with the management of external components.
    /// </summary>
    IExternalDataManagerService ExternalDataManagerService { get; }

    /// <summary>
    /// Internal service for dealing with component management.
    /// </summary>
    Meldanix.WorkView.Solutions.IComponentServicePrivate ComponentServicePrivate { get; }

    /// <summary>
    /// Gets the AggregateToGenericDataObjectAdapter instance according to the session in context.
    /// </summary>
    IAggregateToGenericDataObjectAdapter AggregateToGenericDataObjectAdapter { get; }
}
