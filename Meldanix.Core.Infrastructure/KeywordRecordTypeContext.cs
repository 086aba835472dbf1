/*
 * Loads keyword set metadata: the keyword sets flagged as record-type groups, and the full
 * document-type and folder-type keyword set mapping tables, each sorted on a fixed column. None of
 * the queries take arguments, so every call reads the same rows from the DatabaseContext supplied
 * at creation.
 */
using Meldanix.Core.Infrastructure;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using StaticQuery = Meldanix.Data.StaticQuery;

namespace Meldanix.Core.Infrastructure
{
    public class KeywordRecordTypeContext : IKeywordRecordTypeContext
    {
        #region Fields

        private DatabaseContext _context;

        /// <summary>
        /// The constants 1 and 2 are built into the query, so Execute gets no arguments; a set with
        /// any other ISKEYTYPEGROUP value, such as 0, is left out. Results are sorted by
        /// KEYSETNAME.
        /// </summary>
        private static readonly IQuery _getKeywordRecordTypesQuery = StaticQuery.Select.From<keywordset>()
          .Where.Column(keywordset.Columns.ISKEYTYPEGROUP).Equals.ConstantValue(1)
          .Or.Column(keywordset.Columns.ISKEYTYPEGROUP).Equals.ConstantValue(2)
          .OrderAscendingBy.Column(keywordset.Columns.KEYSETNAME).EndQuery;

        /// <summary>
        /// Reads the whole mapping table, ordered by ITEMTYPENUM so that rows for one document type
        /// sit next to each other.
        /// </summary>
        private static readonly IQuery _loadDocumentTypeXKeywordGroupsQuery = StaticQuery.Select
            .From<doctypekeyset>()
            .OrderAscendingBy.Column(doctypekeyset.Columns.ITEMTYPENUM).EndQuery;

        /// <summary>
        /// Same as the document-type load, but for folder types, ordered by FOLDERTYPENUM.
        /// </summary>
        private static readonly IQuery _loadFolderTypeXKeywordGroups = StaticQuery.Select
            .From<foldertypekeyset>()
            .OrderAscendingBy.Column(foldertypekeyset.Columns.FOLDERTYPENUM).EndQuery;

        #endregion Fields

        #region Contructors

        internal KeywordRecordTypeContext(DatabaseContext context)
        {
            _context = context;
        }

        public static IKeywordRecordTypeContext Create(
            string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IKeywordRecordTypeContext Create(
            DatabaseContext context)
        {
            return new KeywordRecordTypeContext(context);
        }

        #endregion Contructors

        #region Methods
        /// <summary>
        /// Maps each row through GetDataObject in the order the query sorts them.
        /// </summary>
        public IEnumerable<keywordset> KeywordRecordTypes()
        {
            return _context.Execute(_getKeywordRecordTypesQuery).Select(x => x.GetDataObject<keywordset>());
        }

        /// <summary>
        /// Ceates a Collection of Document Type Keyword Groups from the Database Table data retrieved
        /// </summary>
        /// <returns>Document Type Keyword Groups ordered by document type</returns>
        public IEnumerable<doctypekeyset> DocumentTypesXKeywordGroupsSorted()
        {
            return _context.Execute(_loadDocumentTypeXKeywordGroupsQuery).Select(x => x.GetDataObject<doctypekeyset>());
        }

        /// <summary>
        /// Ceates a Collection of Folder Type Keyword Groups from the Database Table data retrieved
        /// </summary>
        /// <returns>Folder Type Keyword Groups ordered by folder type</returns>
        public IEnumerable<foldertypekeyset> FolderTypesXKeywordGroupsSorted()
        {
            return _context.Execute(_loadFolderTypeXKeywordGroups).Select(x => x.GetDataObject<foldertypekeyset>());
        }
        #endregion Methods
    }
}
