/*
 * Reads the overlay item list for one named data source, using the shared operation machinery from
 * DataAccessBase.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Core.Data
{
    internal class OverlayDataAccess : DataAccessBase, IOverlayDataAccess
    {
        #region CONSTRUCTORS

        internal OverlayDataAccess(string datasource) 
            : base(datasource)
        {
        }

        #endregion

        #region METHODS

        public OverlayItemList GetOverlayItems()
        {
            // No where clause is passed, only this ordering, so the list is sorted by ascending
            // ITREVNUM with no filter on its rows.
            OrderClause orderClause = new OrderClause();
            orderClause.Add(doctypeoverlay.Columns.ITREVNUM, 
                OrderType.Ascending);
            
            return this.NewDataOperation().SelectList<OverlayItemList>(null, 
                orderClause);
        }

        #endregion
    }
}
