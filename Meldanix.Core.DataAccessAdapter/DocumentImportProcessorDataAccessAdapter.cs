using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using FenteLor;
using Meldanix.Data.Legacy;
using Meldanix.Data;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// DataAccessAdapter for the DocumentImportProcessor.
    /// Contains queries against unit tested data methods utilized by the DocumentImportProcessor.
    /// </summary>
    public class DocumentImportProcessorDataAccessAdapter : IDocumentImportProcessorDataAccess
    {
        private string _dataSourceName;
        private IDocumentImportProcessorContext _context;

        /// <summary>
        /// Creates the adapter. 
        /// </summary>
        /// <param name="dataSourceName">SQL database.</param>
        /// <param name="context">DocumentImportProcessor context.</param>
        public DocumentImportProcessorDataAccessAdapter(string dataSourceName, IDocumentImportProcessorContext context)
        {
            // The data source name is kept only so converted results can be tied to it; single-row
            // lookups pass straight through from the context.
            _dataSourceName = dataSourceName;
            _context = context;
        }

        /// <summary>
        /// Queries the database for a list of Document ItemTypes utilized in a specific parse folder.
        /// </summary>
        /// <param name="parsefilenum">ParseFile num PK.</param>
        /// <returns>List of Item Types.</returns>
        public DataObjectList<parsefilexitmtyp> GetItemTypes(long parsefilenum)
        {
            // The context query is turned into a typed list bound to this adapter's data source,
            // so the returned objects act against the same database.
            return _context.GetItemTypes(parsefilenum).ConvertTo<parsefilexitmtyp, DataObjectList<parsefilexitmtyp>>(_dataSourceName);
        }

        /// <summary>
        /// Queries the database for a specific ParseFileDesc. 
        /// </summary>
        /// <param name="parsefilenum">ParseFile num PK.</param>
        /// <returns>ParseFileDesc.</returns>
        public parsefiledesc GetParseFileDesc(long parsefilenum)
        {
            return _context.GetParseFileDesc(parsefilenum);
        }

        /// <summary>
        /// Queries the database for a parsefile's cold extension. 
        /// </summary>
        /// <param name="parsefilenum">ParseFile num PK.</param>
        /// <returns>coldprocessext.</returns>
        public coldprocessext GetColdExt(long parsefilenum)
        {

            return _context.GetColdExt(parsefilenum);
        }

        /// <summary>
        /// Queries the database for a specific ExIndexCfg. 
        /// </summary>
        /// <param name="indexExtractionNum">exindexcfg num PK.</param>
        /// <returns>ExIndexCfg.</returns>
        public exindexcfg GetIndexExtraction(long indexExtractionNum)
        {

            return _context.GetIndexExtraction(indexExtractionNum);
        }
        
        /// <summary>
        /// Deletes a ParseField by itemtypenum. 
        /// </summary>
        /// <param name="itemtypenum">itemtypenum.</param>
        public void DeleteParseFieldRowsByItemTypeNum(long itemtypenum)
        {

             // This deletes every parse field row for the item type, not just one row, and returns
             // nothing about how many were removed.
             _context.DeleteParseFieldRowsByItemTypeNum(itemtypenum);
        }
    }
}
