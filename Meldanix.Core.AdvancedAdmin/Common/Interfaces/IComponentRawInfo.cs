/*
 * Read-only description of a component that uses typed enums where IComponent holds plain longs.
 */
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;

namespace Meldanix.Core.AdvancedAdmin.Common.Interfaces
{
    public interface IComponentRawInfo
    {
        ComponentType ComponentType { get; }
        /// <summary>
        /// Its key in AdvancedAdminServices.ComponentElement is ComponentCategoryType, while the
        /// other eight keys there match their property names exactly.
        /// </summary>
        ComponentCategoryType ComponentCategory { get; }
        string ComponentVersion { get; }
        string ComponentHostName { get; }
        string ComponentDomainName { get; }
        string ComponentLocation { get; }
        LocationType ComponentLocationType { get; }
        string ComponentPrimaryConfigFileLocation { get; }
        string ComponentSecondaryConfigFileLocation { get; }
    }
}
