using System.Collections.Generic;
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// Rows of doctypekeyset: the keyword groups of each type.
    /// </summary>
    public class DocumentTypeXKeywordGroupList : DataObjectList<doctypekeyset>, IDocumentTypeXKeywordGroupList
    {
        /// <summary>Adds the rows that the given keyword group containers hold.</summary>
        public void AddRange(IEnumerable<IDataObjectContainer<doctypekeyset>> groups)
        {
            foreach (IDataObjectContainer<doctypekeyset> group in groups)
            {
                Add(group.DataObject);
            }
        }
    }
}
