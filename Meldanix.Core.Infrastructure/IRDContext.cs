/*
 * Reads check image data for items: the per-item check21data row, the check21config settings, and
 * check21endorse endorsement rows filtered by item and either bank type or truncation indicator.
 * All queries are static and built once, and their Value placeholders are filled in the order
 * arguments are passed to Execute. The class holds only the DatabaseContext given to it, directly
 * or through the string Create overload.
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
    public class IRDContext : IIRDContext
    {
        #region fields

        private DatabaseContext _context;

        /// <summary>
        /// Looks up by item number alone; SelectCheck21ForItem keeps only the first row, or null if
        /// the item has none.
        /// </summary>
        private static IQuery _itemQuery = StaticQuery.Select.From<check21data>()
            .Where.Column(check21data.Columns.ITEMNUM).Equals.Value.EndQuery;

        private static IQuery _getBOFD = StaticQuery.Select.From<check21endorse>()
                .Where.Column(check21endorse.Columns.ITEMNUM).Equals.Value
                .And.Column(check21endorse.Columns.BANKTYPE).Equals.Value.EndQuery;

        /// <summary>
        /// The second placeholder is compared with TRUNCATIONIND, so the string passed to
        /// GetTruncationEndorsement must equal that column's stored value.
        /// </summary>
        private static IQuery _getTruncation = StaticQuery.Select.From<check21endorse>()
            .Where.Column(check21endorse.Columns.ITEMNUM).Equals.Value
            .And.Column(check21endorse.Columns.TRUNCATIONIND).Equals.Value.EndQuery;

        /// <summary>
        /// Same filter as _getBOFD, but sorted by BUSINESSDATE, so subsequent endorsements come
        /// back earliest first.
        /// </summary>
        private static IQuery _getSubsequent = StaticQuery.Select.From<check21endorse>()
            .Where.Column(check21endorse.Columns.ITEMNUM).Equals.Value
                .And.Column(check21endorse.Columns.BANKTYPE).Equals.Value
                .OrderAscendingBy.Column(check21endorse.Columns.BUSINESSDATE).EndQuery;

        /// <summary>
        /// No filter and no ordering, so SelectCheck21ConfigData takes whichever row the database
        /// returns first; if there are several config rows, which one is taken is not fixed.
        /// </summary>
        private static IQuery _configQuery = StaticQuery.Select.From<check21config>().EndQuery;
        #endregion

        #region Contructors

        internal IRDContext(DatabaseContext context)
        {
            _context = context;
        }

        public static IIRDContext Create(
            string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

         public static IIRDContext Create(DatabaseContext context)
        {
            return new IRDContext(context);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Select data for an item
        /// </summary>
        /// <param name="itemNum">item id</param>
        /// <returns>IRD Data for an item</returns>
        public check21data SelectCheck21ForItem(long itemNum)
        {
            return _context.Execute(_itemQuery, itemNum).Select(x => x.GetDataObject<check21data>()).FirstOrDefault();
        }

        /// <summary>
        /// Select stored IRD config data from the repository
        /// </summary>
        /// <returns>the first check21config instance found.</returns>
        public check21config SelectCheck21ConfigData()
        {
            return _context.Execute(_configQuery
                ).Select(x => x.GetDataObject<check21config>()).FirstOrDefault();
        }

        /// <summary>
        /// Gets the truncation endorsement for an item
        /// </summary>
        /// <param name="itemnum">the item id</param>
        /// <param name="y">truncation ind</param>
        /// <returns>the truncation endorsement</returns>
        public check21endorse GetTruncationEndorsement(long itemnum, string y)
        {
            return _context.Execute(_getTruncation,
                itemnum, y).Select(x => x.GetDataObject<check21endorse>()).FirstOrDefault();
        }

        /// <summary>
        /// The standard argument is compared with the BANKTYPE column, and the rows come back in
        /// business date order.
        /// </summary>
        public IEnumerable<check21endorse> GetSubsequentEndorsements(long itemnum, int standard)
        {
            return _context.Execute(_getSubsequent,
                itemnum, standard)
                .Select(x => x.GetDataObject<check21endorse>());
        }

        /// <summary>
        /// Returns every matching row rather than only the first, in no set order since _getBOFD
        /// has no ORDER BY.
        /// </summary>
        public IEnumerable<check21endorse> GetBankOfFirstDeposit(long itemnum, int type)
        {
            return _context.Execute(_getBOFD,
                itemnum,
                type
                ).Select(x => x.GetDataObject<check21endorse>());
        }

        #endregion
    }
}
