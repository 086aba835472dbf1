/*
 * Empty internal class with only a parameterless constructor and no state.
 */
namespace Meldanix.WorkView.Core
{
    internal class DynamicAttribute
    {
        public DynamicAttribute()
        {
            
        }
    }
}
