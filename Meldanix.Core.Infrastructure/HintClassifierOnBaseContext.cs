/*
 * Looks up and writes naive-Bayes-style classification records: document types by GUID, keyword
 * phrases by tool and name, and per document type and keyword count rows. The queries are static,
 * so they are built once and shared by every instance. Each method passes its arguments to Execute
 * in the order the query's Value placeholders appear. Instances come only from the Create
 * factories, and the string overload builds a new DatabaseContext from a data source name.
 */
using Meldanix.Core.Infrastructure;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class HintClassifierOnBaseContext : IHintClassifierOnBaseContext
    {
        #region Fields
        
        /// <summary>
        /// The only state: every query and insert runs on this context, which is either passed in
        /// or built by Create.
        /// </summary>
        private DatabaseContext _context;

        #endregion Fields

        #region Contructors

        internal HintClassifierOnBaseContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Creates an instance of the Hint Classifier On Base Context class
        /// </summary>
        /// <param name="dataSourceName">The name of the database to associate with</param>
        /// <returns>An interface for the Hint Classifier On Base Context class</returns>
        public static IHintClassifierOnBaseContext Create(
            string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Creates an instance of the Hint Classifier On Base Context class
        /// </summary>
        /// <param name="context">The database context/connection to use</param>
        /// <returns>An interface for the Hint Classifier On Base Context class</returns>
        public static IHintClassifierOnBaseContext Create(
            DatabaseContext context)
        {
            return new HintClassifierOnBaseContext(context);
        }

        #endregion Contructors
        
        #region Public Members

        /// <summary>
        /// Matches the GUID as a string column value; GetDocTypeByGUID keeps the first matching
        /// row, or null when none matches.
        /// </summary>
        protected static IQuery _getDocTypeByGUID = Select.From<classifydoctypes>()
            .Where.Column(classifydoctypes.Columns.CLSDOCTYPEGUID).Equals.Value.EndQuery;
        public classifydoctypes GetDocTypeByGUID(string clsdoctypeguid)
        {
            return _context.Execute(_getDocTypeByGUID, clsdoctypeguid)
                .Select(x => x.GetDataObject<classifydoctypes>()).FirstOrDefault();
        }

        /// <summary>
        /// Two placeholders, tool number first and keyword name second, matching the argument order
        /// GetPhraseByTool passes to Execute.
        /// </summary>
        protected static IQuery _getPhraseByTool = Select.From<classifynbkeywords>()
            .Where.Column(classifynbkeywords.Columns.CLTOOLNUM).Equals.Value
            .And.Column(classifynbkeywords.Columns.NBKEYWORDNAME).Equals.Value
            .EndQuery;
        public classifynbkeywords GetPhraseByTool(
            long cltoolnum,
            string nbkeywordname
            )
        {
            return _context.Execute(_getPhraseByTool, cltoolnum, nbkeywordname)
                .Select(x => x.GetDataObject<classifynbkeywords>()).FirstOrDefault();
        }

        /// <summary>
        /// Filters on document type number and then keyword number; the row found holds the
        /// NBNBRDOCS count that UpdateNBDocCountByID rewrites by its own id.
        /// </summary>
        protected static IQuery _getNBCountByDocTypeAndPhrase = Select.From<classifynbdoctypes>()
            .Where.Column(classifynbdoctypes.Columns.CLSDOCTYPENUM).Equals.Value
            .And.Column(classifynbdoctypes.Columns.NBKEYWORDNUM).Equals.Value
            .EndQuery;
        public classifynbdoctypes GetNBCountByDocTypeAndPhrase(
            long clsdoctypenum,
            long nbkeywordnum
            )
        {
            return _context.Execute(_getNBCountByDocTypeAndPhrase, clsdoctypenum, nbkeywordnum)
                .Select(x => x.GetDataObject<classifynbdoctypes>()).FirstOrDefault();
        }

        /// <summary>
        /// The Set placeholder comes before the Where placeholder, so the new count must be passed
        /// before the row id: UpdateNBDocCountByID(5, 42) sets NBNBRDOCS to 5 on the row whose
        /// CLNBDOCTYPENUM is 42.
        /// </summary>
        protected static IModifierQuery<classifynbdoctypes> _updateNBDocCountByID = Update<classifynbdoctypes>
            .Set.Column(classifynbdoctypes.Columns.NBNBRDOCS).Equals.Value
            .Where.Column(classifynbdoctypes.Columns.CLNBDOCTYPENUM).Equals.Value
            .EndQuery;
        public long UpdateNBDocCountByID(
            long nbnbrdocs,
            long clnbdoctypenum
            )
        {
            return _context.Execute(_updateNBDocCountByID, nbnbrdocs, clnbdoctypenum);
        }

        /// <summary>
        /// Returns whatever Insert reports; no lookup runs first, so checking for an existing
        /// phrase with GetPhraseByTool is left to the caller.
        /// </summary>
        public bool InsertClassifynbkeywordsItem(
            classifynbkeywords phrase
            )
        {
            return _context.Insert(phrase);
        }

        public bool InsertClassifyNBDocTypeItem(
            classifynbdoctypes phrase
            )
        {
            return _context.Insert(phrase);
        }

        #endregion Public Members
    }
}
