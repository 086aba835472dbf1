/*
 * Broad kind of a deployed component, numbered 0 to 3 in declared order, with Unknown as the
 * default.
 */
namespace Meldanix.Core.AdvancedAdmin.Common.Enumerations
{
    public enum ComponentCategoryType
    {
        Unknown,
        AppServer,
        WebServer,
        NTService
    }
}
