using Meldanix.WorkView;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView.Utilities
{
    /// <summary>
    /// Type encapsulating the necessary items to change an ID to a new ID.
    /// </summary>
    public class IDConversionParams
    {
        /// <summary>
        /// The current ID value.
        /// </summary>
        public long OldValue { get; private set; }

        /// <summary>
        /// The Workview object type that the ID refers to.
        /// </summary>
        public ObjectType WVObjectType { get; private set; }

        /// <summary>
        /// Only this assembly builds these; the values cannot change after construction.
        /// </summary>
        internal IDConversionParams(long oldValue, ObjectType wvObjectType)
        {
            OldValue = oldValue;
            WVObjectType = wvObjectType;
        }
    }
}
