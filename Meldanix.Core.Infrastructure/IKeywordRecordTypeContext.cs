using System.Collections.Generic;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// IKeywordRecordTypeContext. This interface is used to abstract OpenContext's data access layer down to a series of static queries.
    /// </summary>
    public interface IKeywordRecordTypeContext
    {
        /// <summary>
        /// Returns every keyword record type.
        /// </summary>
        IEnumerable<keywordset> KeywordRecordTypes();

        /// <summary>
        /// Document type to keyword group links, returned already sorted.
        /// </summary>
        IEnumerable<doctypekeyset> DocumentTypesXKeywordGroupsSorted();

        IEnumerable<foldertypekeyset> FolderTypesXKeywordGroupsSorted();
   }
}
