using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Process-wide holder for the import processing factory; a factory passed to InitializeFactory
    /// replaces the default for later GetService calls.
    /// </summary>
    public class DocumentImportProcessorDataAccessRegistry
    {
        private DocumentImportProcessorDataAccessRegistry()
        { }

        public static DocumentImportProcessorDataAccessRegistry Instance
        {
            get { return _instance.Value; }
        }
        public void InitializeFactory(IDocumentImportProcessorDataAccessFactory factory)
        {
            _factory = factory;
        }

        public IDocumentImportProcessorDataAccessFactory GetService()
        {
            // A new default factory is built on each call while none is installed.
            return _factory ?? new DocumentImportProcessorDataAccessFactory();
        }

        private static Lazy<DocumentImportProcessorDataAccessRegistry> _instance = new Lazy<DocumentImportProcessorDataAccessRegistry>(() => new DocumentImportProcessorDataAccessRegistry());
        private IDocumentImportProcessorDataAccessFactory _factory;
    }

    /// <summary>
    /// Default factory; this store is created from a data source name only, not a session.
    /// </summary>
    internal class DocumentImportProcessorDataAccessFactory : IDocumentImportProcessorDataAccessFactory
    {
        public IDocumentImportProcessorDataAccess Create(string dataSource)
        {
            return new DocumentImportProcessorDataAccess(dataSource);
        }
    }

    /// <summary>
    /// Class that handles all interactions with the Database related to the 
    /// import processing configuration.
    /// </summary>
    public class DocumentImportProcessorDataAccess : DataAccessBase, IDocumentImportProcessorDataAccess
    {
        /// <summary>
        /// Holds no session; each method opens its own data operation against the named data
        /// source.
        /// </summary>
        public DocumentImportProcessorDataAccess(string dataSourceName) : base(dataSourceName)
        {
        }

        /// <summary>
        /// Used to get the list of IndexObjects associated with a parse configuration
        /// </summary>
        /// <param name="parsefilenum">The parse file number associated with the Import Processing configuration</param>
        public DataObjectList<parsefilexitmtyp> GetItemTypes(long parsefilenum)
        {
            // Can return several rows, since the only filter is the parse file number.
            return _getItemTypes.ExecuteList<parsefilexitmtyp>(NewDataOperation(), parsefilenum);
        }

        /// <summary>
        /// Gets the ParseFileDesc related to a ParseFileNum
        /// </summary>
        /// <param name="parsefilenum">The Parse File number</param>
        /// <returns></returns>
        public parsefiledesc GetParseFileDesc(long parsefilenum)
        {
            // Single-row read by parse file number; what comes back when no row matches is decided
            // by Execute.
            return _getParseFileDesc.Execute<parsefiledesc>(NewDataOperation(), parsefilenum);
        }

        /// <summary>
        /// Returns a coldprocessext where the ParseFileNum=parsefilenum. Will only return value for Cold Import Processors
        /// </summary>
        /// <param name="parsefilenum">The Parse File number</param>
        /// <returns></returns>
        public coldprocessext GetColdExt(long parsefilenum)
        {
            // Selects by parse file number alone, so a row exists only for processors configured
            // with this extension.
            return _getColdExt.Execute<coldprocessext>(NewDataOperation(), parsefilenum);
        }

        /// <summary>
        /// Returns a exindexcfg related to an Index Extraction Config
        /// </summary>
        /// <param name="indexExtractionNum">The ID of the Index Extraction Config</param>
        /// <returns></returns>
        public exindexcfg GetIndexExtraction(long indexExtractionNum)
        {
            // Keyed on the extraction number column, not on a parse file number.
            return _getIndexExtraction.Execute<exindexcfg>(NewDataOperation(), indexExtractionNum);
        }

        /// <summary>
        /// Deletes all the parse fields attached to an index type number.
        /// </summary>
        /// <param name="itemtypenum"></param>
        public void DeleteParseFieldRowsByItemTypeNum(long itemtypenum)
        {
            // Every parse field row with this item type number is deleted in one statement; a
            // number with no rows deletes nothing.
            WhereClause where = new WhereClause();
            where.Add(parsefields.Columns.ITEMTYPENUM, itemtypenum);
            NewDataOperation().Delete<parsefields>(where);
        }

        /// <summary>
        /// Each of these static queries takes one value, bound to its single Where column in call
        /// order.
        /// </summary>
        private static IQuery _getItemTypes = Select
            .From<parsefilexitmtyp>()
                .Where.Column(parsefilexitmtyp.Columns.PARSEFILENUM).Equals.Value.EndQuery;

        private static IQuery _getParseFileDesc = Select
            .From<parsefiledesc>()
                .Where.Column(parsefiledesc.Columns.PARSEFILENUM).Equals.Value.EndQuery;

        private static IQuery _getColdExt = Select
            .From<coldprocessext>()
                .Where.Column(coldprocessext.Columns.PARSEFILENUM).Equals.Value.EndQuery;

        private static IQuery _getIndexExtraction = Select
            .From<exindexcfg>()
                .Where.Column(exindexcfg.Columns.EXINDEXNUM).Equals.Value.EndQuery;
    }
}
