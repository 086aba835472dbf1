/*
 * Exposes two read-only services: a localized config item provider and the ILegacyWorkView facade.
 */
namespace Meldanix.WorkView
{
    public interface ILegacyCoreAccess
    {
        Meldanix.WorkView.CoreAbstractions.Meldanix.Core.ICoreAbsLocalizedConfigItemProvider LocalizedConfigItemProvider { get; }
        Meldanix.WorkView.ILegacyWorkView WorkView { get; }
    }
}
