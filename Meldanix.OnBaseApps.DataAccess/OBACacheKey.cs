/*
 * Holds cache key names, each equal to its own identifier through nameof.
 */
namespace Meldanix.OnBaseApps.DataAccess
{
    public class OBACacheKey
    {
        public const string ComponentsByType = nameof(ComponentsByType);
        public const string ComponentDescendents = nameof(ComponentDescendents);
    }
}
