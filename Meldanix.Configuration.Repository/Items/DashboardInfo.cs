/*
 * Wraps a dashboard record as a repository item: the constructor hands the base class the record's
 * number and name columns, plus delegates that get and set those two fields on a given record.
 */
using System;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Repository item for a dashboard.
    /// </summary>
    [RepositoryItem( RepositoryItemType.DashboardInfo )]
    public class DashboardInfo : RepositoryItem<dashboardinfo>
    {
        /// <summary>
        /// These delegates are static and hold no state; each one touches only the record passed to
        /// it, so a single set serves every dashboard instance.
        /// </summary>
        private static readonly Func<dashboardinfo, Int64> fnGetID = o => o.dashboardnum;
        private static readonly Action<dashboardinfo, Int64> fnSetID = (o, v) => o.dashboardnum = v;
        private static readonly Func<dashboardinfo, String> fnGetName = o => o.dashboardname;
        private static readonly Action<dashboardinfo, String> fnSetName = ( o, v ) => o.dashboardname = v;

        /// <summary>
        /// You should not be using this method. Use <see cref="O:CreateAsync"/> instead.
        /// </summary>
        [Obsolete( "You must use RepositoryItemFactory.CreateAsync to create this item", true )]
        public DashboardInfo( Repository repository, RepositoryItemType itemType, RepositoryItemData itemData ) : base( repository, itemType, itemData, dashboardinfo.Columns.DASHBOARDNUM, dashboardinfo.Columns.DASHBOARDNAME, fnGetID, fnSetID, fnGetName, fnSetName )
        {

        }
    }
}
