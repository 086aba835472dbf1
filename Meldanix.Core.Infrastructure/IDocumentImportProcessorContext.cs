/*
 * Declares reads of parse file settings keyed by parse file number and a lookup of an index
 * extraction. It also declares a delete of parse field rows by item type that returns nothing.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IDocumentImportProcessorContext
    {
        IEnumerable<parsefilexitmtyp> GetItemTypes(long parsefilenum);
        parsefiledesc GetParseFileDesc(long parsefilenum);
        coldprocessext GetColdExt(long parsefilenum);
        exindexcfg GetIndexExtraction(long indexExtractionNum);
        void DeleteParseFieldRowsByItemTypeNum(long itemtypenum);
    }
}
