/*
 * Returns filter constraints, with an out flag telling whether parameterization is suppressed.
 */
namespace Meldanix.WorkView
{
    public interface IFilterQuerySecurityAttributeResolver
    {
        ICoreObjectList<IFilterConstraint> GetConstraints(out bool suppressParameterization);
    }
}
