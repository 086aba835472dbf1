/*
 * Wraps an org chart schema record as a repository item, giving the base class the number and name
 * columns plus four delegates that read and write the record's ID and name. InstitutionID exposes
 * the record's institution reference as an item ID of the Institution type.
 */
using Schema = FenteLor;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents a Workgroup Org Chart item type.
    /// </summary>
    [Meldanix.Configuration.Repository.Items.RepositoryItemAttribute(RepositoryItemType.OrgChart)]
    public class OrgChart : RepositoryItem<Schema.orgchart>
    {
        /// <summary>
        /// Constructor, do not call
        /// </summary>
        [System.Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public OrgChart(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
           : base(repository, itemType, itemData, Schema.orgchart.Columns.ORGCHARTNUM, Schema.orgchart.Columns.ORGCHARTNAME, fnGetID, fnSetID, fnGetName, fnSetName) { }

        /// <summary>
        /// Gets the ID of the Institution related to the item.
        /// </summary>
        public Common.Core.Configuration.ItemID InstitutionID => GetDataObjectPropertyAsItemID(RepositoryItemType.Institution, dataObject.institution);

        #region Static Fields
        /// <summary>
        /// These are static, so one set of accessors serves every instance; static initializers run
        /// before any instance is created, so the base constructor call can already use them.
        /// </summary>
        private static readonly System.Func<Schema.orgchart, long> fnGetID = o => o.orgchartnum;
        private static readonly System.Action<Schema.orgchart, long> fnSetID = (o, v) => { o.orgchartnum = v; };
        private static readonly System.Func<Schema.orgchart, string> fnGetName = o => o.orgchartname;
        private static readonly System.Action<Schema.orgchart, string> fnSetName = (o, v) => { o.orgchartname = v; };
        #endregion
    }
}
