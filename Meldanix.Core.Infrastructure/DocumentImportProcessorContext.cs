using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Document import Processor context handles all interactions with the database about the parse file, coldprocessext, exindexconfig and parsefilexitmtype tables.
    /// </summary>
    public class DocumentImportProcessorContext : IDocumentImportProcessorContext
    {
        // Holds the database context.
        private DatabaseContext _context;

        /// <summary>
        /// Internal Constructor.
        /// </summary>
        /// <param name="context">The connection to the database.</param>
        internal DocumentImportProcessorContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Factory method basicly creates the constructor but doesnt require "new +" to create.
        /// </summary>
        /// <param name="dataSourceName">Holds the data source name</param>
        /// <returns>A DocumentImportProcessorContext object.</returns>
        public static IDocumentImportProcessorContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Factory method basicly creates the constructor but doesnt require "new +" to create.
        /// </summary>
        /// <param name="context">Holds the context object.</param>
        /// <returns>A DocumentImportProcessorContext object.</returns>
        public static IDocumentImportProcessorContext Create(DatabaseContext context)
        {
            return new DocumentImportProcessorContext(context);
        }

        /// <summary>
        /// Fetches the item type numbers associated with the parse file.
        /// </summary>
        /// <param name="parsefilenum">The id of the parse file number.</param>
        /// <returns>An IEnumerable of parsefilexitmtyp associated with the parse file.</returns>
        public IEnumerable<parsefilexitmtyp> GetItemTypes(long parsefilenum)
        {
            // Lazily evaluated; a parse file with no item types yields an empty sequence.
            return _context.Execute(_getItemTypes, parsefilenum).Select(x => x.GetDataObject<parsefilexitmtyp>());
        }

        /// <summary>
        /// Fetches a parse file description based on the parse file number if it exists.
        /// </summary>
        /// <param name="parsefilenum">The id of the parse file.</param>
        /// <returns>A parse file description data object.</returns>
        public parsefiledesc GetParseFileDesc(long parsefilenum)
        {
            // Only the first matching row is returned; when none exists the result is null.
            return _context.Execute(_getParseFileDesc, parsefilenum).Select(x => x.GetDataObject<parsefiledesc>()).FirstOrDefault();
        }

        /// <summary>
        /// Fetches the cold process extension for the provided parse file if it exists.
        /// </summary>
        /// <param name="parsefilenum">The id of the parse file.</param>
        /// <returns>A cold processing extension data object.</returns>
        public coldprocessext GetColdExt(long parsefilenum)
        {
            // Returns null when the parse file has no cold process extension row.
            return _context.Execute(_getColdExt, parsefilenum).Select(x => x.GetDataObject<coldprocessext>()).FirstOrDefault();
        }

        /// <summary>
        /// Fetches an index configration from the database given an index extraction id if it exists.
        /// </summary>
        /// <param name="indexExtractionNum">The Id of the index extraction.</param>
        /// <returns>An index extraction configuration data object.</returns>
        public exindexcfg GetIndexExtraction(long indexExtractionNum)
        {
            // Looks up by the index extraction number, not by the parse file; returns null when no
            // row matches.
            return _context.Execute(_getIndexExtraction, indexExtractionNum).Select(x => x.GetDataObject<exindexcfg>()).FirstOrDefault();
        }

        /// <summary>
        /// Deletes the parsefields rows for the given item type number.
        /// </summary>
        /// <param name="itemtypenum">The Id of the item type.</param>
        public void DeleteParseFieldRowsByItemTypeNum(long itemtypenum)
        {
            // Removes every parsefields row for the item type and discards the affected count, so
            // deleting when no rows exist is not an error.
            _context.Execute(_deleteParseFieldRows, itemtypenum);
        }

        private static IQuery
            _getItemTypes =
            Select.From<parsefilexitmtyp>().Where.Column(parsefilexitmtyp.Columns.PARSEFILENUM).Equals.Value.EndQuery;

        private static IQuery
            _getParseFileDesc =
            Select.From<parsefiledesc>().Where.Column(parsefiledesc.Columns.PARSEFILENUM).Equals.Value.EndQuery;

        private static IQuery
            _getColdExt =
            Select.From<coldprocessext>().Where.Column(coldprocessext.Columns.PARSEFILENUM).Equals.Value.EndQuery;

        private static IQuery
            _getIndexExtraction =
            Select.From<exindexcfg>().Where.Column(exindexcfg.Columns.EXINDEXNUM).Equals.Value.EndQuery;

        /// <summary>
        /// The only filter is the item type number, so all field rows of that type are cleared in
        /// one statement.
        /// </summary>
        private static IModifierQuery
            _deleteParseFieldRows =
            Delete<parsefields>.Where.Column(parsefields.Columns.ITEMTYPENUM).Equals.Value.EndQuery;
    }
}
