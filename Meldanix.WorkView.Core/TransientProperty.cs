/*
 * Pairs a property value with a flag; ObjectLocator sets true for values copied from stored
 * objects and false for resolved key values.
 */
namespace Meldanix.WorkView.Core
{
    public class TransientProperty
    {
        public TransientProperty(object prop, bool fromSystem)
        {
            Property = prop;
            IsFromSystem = fromSystem;
        }

        public object Property
        {
            get;
            private set;
        }

        public bool IsFromSystem
        {
            get;
            private set;
        }
    }
}
