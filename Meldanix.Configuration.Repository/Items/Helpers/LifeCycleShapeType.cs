/*
 * Defines the shape kinds of a life cycle; Pool, value 0, is the only one.
 */
namespace Meldanix.Configuration.Repository.Items.Helpers
{
    public enum LifeCycleShapeType
    {
        Pool = 0,
    }
}
