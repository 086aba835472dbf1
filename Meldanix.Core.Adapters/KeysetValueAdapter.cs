using System.Linq;
using Meldanix.Common.Core.Adapters;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Core.Adapters
{
    /// <summary>
    /// Implementation of KeysetValueAdapterBase to create the KeysetValueAdapter for .Net
    /// </summary>
    public class KeysetValueAdapter : KeysetValueAdapterBase<KeysetValue>
    {
        /// <summary>
        /// Default constructor for this KeysetValueAdapter
        /// </summary>
        /// <param name="keysetvalue"></param>
        public KeysetValueAdapter(KeysetValue keysetvalue)
            : base(keysetvalue)
        {
        }

        /// <summary>
        /// Copies all of the data from within this KeysetValueAdapter to the KeywordAdapter
        /// </summary>
        /// <param name="keywordAdapter"></param>
        public override bool CopyValueToKeyword(Keyword keywordAdapter)
        {
            // Returns the wrapped value's result, which tells whether the copy into the keyword
            // took place.
            return DataObject.CopyValueToKeyword(keywordAdapter);
        }

        /// <summary>
        /// Creates a KeywordAdapter from this KeysetValueAdapter
        /// </summary>
        public override Keyword CreateKeyword()
        {
            // Builds a new keyword from the wrapped value on each call.
            return DataObject.CreateKeyword();
        }

        /// <summary>
        /// Property to get the keyword type of the keyset value
        /// </summary>
        public override KeywordType KeywordType
        {
            get
            {
                return DataObject.KeywordType;
            }
        }
    }
}
