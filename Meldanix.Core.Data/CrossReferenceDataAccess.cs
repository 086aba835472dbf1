/*
 * Reads cross-reference configuration from the data source through three prebuilt static queries
 * and one filtered select built per call. Each public method opens its own data operation from the
 * base class, so calls share no state beyond the data source name given to the constructor.
 * Template info comes from joining template rows to key-type rows, then pairing the two parts of
 * each joined row into one info object.
 */
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using DataAccessBase = Meldanix.Data.Legacy.DataAccessBase;
using StaticQueryExt = Meldanix.Data.Legacy.StaticQueryExt;
using WhereClause = Meldanix.Data.Legacy.WhereClause;

namespace Meldanix.Core.Data
{
    internal class CrossReferenceDataAccess : DataAccessBase, ICrossReferenceDataAccess
    {

        #region QUERIES

        private static IQuery _getCrossReferenceInfo = Select.From<itxrefkeytype>()
            .EndQuery;

        /// <summary>
        /// The left outer join matches on all three type numbers together, so a template row with
        /// no matching key-type row is still returned, just without key-type date format and
        /// separator values.
        /// </summary>
        private static IQuery _getCrossReferenceTemplateInfo = Select.Columns
                (itxrefkeytype.Columns.DATEFORMAT, itxrefkeytype.Columns.DATESEPARATOR, ittemplxref.Columns.All)
            .From<ittemplxref>()
            .LeftOuterJoin<itxrefkeytype>()
            .On.Column(itxrefkeytype.Columns.ITEMTYPENUM).Equals.Column(ittemplxref.Columns.ITEMTYPENUM)
                .And.Column(itxrefkeytype.Columns.XREFITEMTYPENUM).Equals.Column(ittemplxref.Columns.XREFITEMTYPENUM)
                .And.Column(itxrefkeytype.Columns.KEYTYPENUM).Equals.Column(ittemplxref.Columns.KEYTYPENUM)
            .EndQuery;

        private static IQuery _getDocumentTypeCrossReferences = Select.From<itemtypexref>().EndQuery;
        #endregion

        public CrossReferenceDataAccess(string dataSourceName) : base(dataSourceName)
        {
        }

        #region ICrossReferenceDataAccess Members

        public CrossReferenceInfoList GetCrossReferenceInfo()
        {
            return _getCrossReferenceInfo.ExecuteListAs<CrossReferenceInfoList>(this.NewDataOperation());
        }

        public CrossReferenceTemplateInfoList GetCrossReferenceTemplateInfoList()
        {
            // Each returned row is an aggregate holding both joined tables, which is why it is
            // unpacked by hand instead of mapped directly like the other queries.
            var data = _getCrossReferenceTemplateInfo.ExecuteList(this.NewDataOperation());
            var list = new CrossReferenceTemplateInfoList();

            foreach (AggregateDataObject item in data)
            {
                list.Add(new CrossReferenceTemplateInfo(item.GetDataObject<ittemplxref>(), item.GetDataObject<itxrefkeytype>()));
            }

            return list;
        }

        public DocumentTypeCrossReferenceList GetDocumentTypeCrossReferences()
        {
            return _getDocumentTypeCrossReferences.ExecuteListAs<DocumentTypeCrossReferenceList>(this.NewDataOperation());
        }

        public CrossReferenceTokenList GetCrossReferenceTokens(long itemTypeNum, long type)
        {
            // Both conditions go into one clause, so only tokens matching the item type number and
            // the token type together are returned.
            var clause = new WhereClause();
            clause.Add(xrefquerytokens.Columns.ITEMTYPENUM, itemTypeNum);
            clause.Add(xrefquerytokens.Columns.TOKENTYPE, type);

            return this.NewDataOperation().SelectList<CrossReferenceTokenList>(clause);
        }

        #endregion
    }
}
