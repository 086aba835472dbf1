/*
 * Extends the service settings with the component type, naming parts and a default description;
 * ActualServiceName is settable beside the inherited ServiceName, so the two can hold different
 * names.
 */
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;

namespace Meldanix.Core.AdvancedAdmin.Common.Interfaces
{
    public interface IWindowsServiceComponent : IWindowsService
    {
        ComponentType ComponentType { get; }
        string ServiceTypeName { get; }
        string ServiceTypeNameSuffix { get; }
        string ServiceDescriptionDefault { get; }
        string ActualServiceName { get; set; }
    }
}
