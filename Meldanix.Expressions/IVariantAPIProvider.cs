/*
 * Supplies an IVariantAPI instance through a single getter method.
 */
namespace Meldanix.Expressions
{
    public interface IVariantAPIProvider
    {
        IVariantAPI GetVariantAPI();
    }
}
