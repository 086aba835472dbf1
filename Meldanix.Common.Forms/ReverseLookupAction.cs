using System.Collections.Generic;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// A system action that looks up a document by keyword values and fills the form from it.
    /// </summary>
    public class ReverseLookupAction : FormSystemAction
    {
        /// <summary>The keyword types (keytypenum) searched on.</summary>
        public List<long> SearchKeywordTypes { get; } = new List<long>();
    }
}
