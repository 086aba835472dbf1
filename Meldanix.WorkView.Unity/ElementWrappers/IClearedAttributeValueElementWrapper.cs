/*
 * Identifies a cleared attribute value by its ID alone.
 */
namespace Meldanix.WorkView.Unity.ElementWrappers
{
    public interface IClearedAttributeValueElementWrapper
    {
        long ID { get; }
    }
}
