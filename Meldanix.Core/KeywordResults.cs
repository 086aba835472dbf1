using Meldanix.Common.Core.Keywords;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// A list of keyword results.
    /// </summary>
    public class KeywordResults : DataObjectResults<Keyword>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KeywordResults"/> class.
        /// </summary>
        public KeywordResults()
        {
        }
    }
}
