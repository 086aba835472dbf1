/*
 * Declares three FenteLor row lookups keyed by a parse file number and one keyed by an index
 * extraction number. It also declares a delete of parse field rows by item type number.
 */
using FenteLor;

namespace Meldanix.Core.Data {
    /// <summary>
    /// Document Import Processor data access interface
    /// </summary>
    public interface IDocumentImportProcessorDataAccess {
        
        Meldanix.Data.Legacy.DataObjectList<parsefilexitmtyp> GetItemTypes(long parsefilenum);

        parsefiledesc GetParseFileDesc(long parsefilenum);

        coldprocessext GetColdExt(long parsefilenum);

        exindexcfg GetIndexExtraction(long indexExtractionNum);

        void DeleteParseFieldRowsByItemTypeNum(long itemtypenum);
    }
}
