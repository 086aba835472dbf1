using Meldanix.Common.Core;
using Meldanix.Common.Core.Adapters;

namespace Meldanix.Core.Adapters
{
    /// <summary>
    /// Implementation of KeysetDataAdapterBase to create an implementation of IKeysetDataAdapter for .Net
    /// </summary>
    public class KeysetDataAdapter : KeysetDataAdapterBase<KeysetData>
    {
        /// <summary>
        /// Default constructor for this KeysetDataAdapter
        /// </summary>
        /// <param name="keysetdata"></param>
        public KeysetDataAdapter(KeysetData keysetdata)
            : base(keysetdata)
        {
        }

        /// <summary>
        /// Property used to get the KeysetValueAdapters for this keyset data
        /// </summary>
        public override KeysetValueSkeletonList KeysetValues
        {
            get
            {
                // Builds a new list on every access, so changes made to the returned list never
                // reach the keyset data.
                KeysetValueSkeletonList list = new KeysetValueSkeletonList();

                foreach (KeysetValue keysetValue in DataObject.KeysetValues)
                {
                    // Each value is turned into a skeleton using the session of the keyset data.
                    list.Add(keysetValue.ToSkeleton(DataObject.Session));
                }

                return list;
            }
        }
    }
}
