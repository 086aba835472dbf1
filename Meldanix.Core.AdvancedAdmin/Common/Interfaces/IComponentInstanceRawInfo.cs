/*
 * Adds an instance name to the raw component description, so one value describes both a component
 * and one instance of it.
 */
namespace Meldanix.Core.AdvancedAdmin.Common.Interfaces
{
    public interface IComponentInstanceRawInfo : IComponentRawInfo
    {
        string ComponentInstanceName { get; }
    }
}
