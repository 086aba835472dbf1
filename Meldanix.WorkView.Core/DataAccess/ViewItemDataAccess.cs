/*
 * Loads view items with their type-specific detail rows from one joined query, saves lists of
 * label view items, and reads filter columns and filter actions for a data source. The joined
 * select is built once in the constructor and rerun on each GetViewItems call, and the helper
 * object factory turns each returned row into a view item. For each label, saving writes both the
 * base rmviewitem row and the rmviewitemlabel row inside a single transaction. Whether a label is
 * updated or inserted depends on whether its ID is positive.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Solutions;
using System.Collections.Generic;
using Meldanix.WorkView.Core.Solutions;

namespace Meldanix.WorkView.Core.DataAccess
{
    /// <summary>
    /// Contains functions to interact with view item data access
    /// </summary>
    internal class ViewItemDataAccess : DataAccessBase<rmviewitem>, IV2ViewItemDataAccess
    {
        private readonly IHelperObjectFactory _helperObjectFactory;

        private IQuery _getViewItemsQuery;

        /// <summary>
        /// Selects every column of rmviewitem and of nine detail tables, each left outer joined on
        /// VIEWITEMID, so a view item is returned even when it has no row in a given detail table.
        /// There is no WHERE clause, so every view item in the data source is read.
        /// </summary>
        private IPostRHSJoin viewItemsJoin() => Select.Columns(rmviewitem.Columns.All,
            rmviewitemattribute.Columns.All,
            rmviewitembutton.Columns.All, 
            rmviewitemdocument.Columns.All, 
            rmviewitemfilter.Columns.All, 
            rmviewitemfolder.Columns.All,
            rmviewitemframe.Columns.All, 
            rmviewitemhyperlink.Columns.All, 
            rmviewitemrellist.Columns.All,
            rmviewitemlabel.Columns.All)
            .From<rmviewitem>()
            .LeftOuterJoin<rmviewitemattribute>().On.Column(rmviewitem.Columns.VIEWITEMID).Equals.Column(rmviewitemattribute.Columns.VIEWITEMID)
            .LeftOuterJoin<rmviewitembutton>().On.Column(rmviewitem.Columns.VIEWITEMID).Equals.Column(rmviewitembutton.Columns.VIEWITEMID)
            .LeftOuterJoin<rmviewitemdocument>().On.Column(rmviewitem.Columns.VIEWITEMID).Equals.Column(rmviewitemdocument.Columns.VIEWITEMID)
            .LeftOuterJoin<rmviewitemfilter>().On.Column(rmviewitem.Columns.VIEWITEMID).Equals.Column(rmviewitemfilter.Columns.VIEWITEMID)
            .LeftOuterJoin<rmviewitemfolder>().On.Column(rmviewitem.Columns.VIEWITEMID).Equals.Column(rmviewitemfolder.Columns.VIEWITEMID)
            .LeftOuterJoin<rmviewitemframe>().On.Column(rmviewitem.Columns.VIEWITEMID).Equals.Column(rmviewitemframe.Columns.VIEWITEMID)
            .LeftOuterJoin<rmviewitemhyperlink>().On.Column(rmviewitem.Columns.VIEWITEMID).Equals.Column(rmviewitemhyperlink.Columns.VIEWITEMID)
            .LeftOuterJoin<rmviewitemrellist>().On.Column(rmviewitem.Columns.VIEWITEMID).Equals.Column(rmviewitemrellist.Columns.VIEWITEMID)
            .LeftOuterJoin<rmviewitemlabel>().On.Column(rmviewitem.Columns.VIEWITEMID).Equals.Column(rmviewitemlabel.Columns.VIEWITEMID);

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewItemDataAccess" /> class.
        /// </summary>
        /// <param name="dbCommandDataAccess">The reference to the DBCommandDataAccess.</param>
        public ViewItemDataAccess(IHelperObjectFactory helperObjectFactory,
                                  IDBCommandDataAccess dbCommandDataAccess)
            : base(dbCommandDataAccess)
        {
            _helperObjectFactory = helperObjectFactory;
            // Built once here and reused by every GetViewItems call.
            _getViewItemsQuery = viewItemsJoin().EndQuery;
        }
        /// <summary>
        /// Functions to retrieve all v2 ViewItem for this datasource
        /// </summary>
        public ICoreObjectList<IV2ViewItem> GetViewItems(string dataSourceName)
        {
            var results = new CoreObjectList<IV2ViewItem>();
            foreach (var aggObj in GetNewDatabaseContext(dataSourceName).Execute(_getViewItemsQuery))
            {
                var viewItem = _helperObjectFactory.GetViewItemFromDataObject(dataSourceName, aggObj);
                // Rows the factory returns as null are left out, so the list can be shorter than
                // the number of rows read.
                if(viewItem != null)
                    results.Add(viewItem);
            }

            return results;
        }

        public void SaveViewItemList(string dataSourceName, IEnumerable<IV2ViewItemLabel> list)
        {
            var db = GetNewDatabaseContext(dataSourceName);
            // All label writes share one transaction. Commit is reached only after every item has
            // been written, so an exception part way through skips it.
            using (var trans = db.BeginTransaction())
            {
                foreach (var viewItemLabel in list)
                {
                    // A positive ID means the label already exists and both of its rows are
                    // updated; an ID of zero or less sends it to the insert branch.
                    if (viewItemLabel.ID > 0) // update
                    {
                        var vi = GetViewItemCopy<rmviewitem>(viewItemLabel);
                        vi.IsNew = false;
                        var updateviQuery = Update<rmviewitem>.Set.DataObject(vi).EndQuery;
                        db.Execute(updateviQuery);

                        var viLabel = GetViewItemCopy<rmviewitemlabel>(viewItemLabel);
                        viLabel.IsNew = false;
                        // This filter uses the rmviewitemlabel VIEWITEMID column on the label table
                        // update, bound to the label's ID.
                        var updateQuery = Update<rmviewitemlabel>.Set.DataObject(viLabel).Where
                                                                 .Column(rmviewitemlabel.Columns.VIEWITEMID)
                                                                 .Equals.Value
                                                                 .EndQuery;
                        // The label's ID binds to the single placeholder; for example, ID 42
                        // updates the rmviewitemlabel row whose VIEWITEMID is 42.
                        db.Execute(updateQuery, viewItemLabel.ID);
                    }
                    else // insert
                    {
                        // The identifier is generated on the label before either copy is taken, so
                        // both inserted rows are built from the updated object.
                        viewItemLabel.GenerateID(dataSourceName);
                        db.Insert(GetViewItemCopy<rmviewitem>(viewItemLabel), false);
                        db.Insert(GetViewItemCopy<rmviewitemlabel>(viewItemLabel), false);
                    }
                }
                trans.Commit();
            }
        }

        /// <summary>
        /// Serves both the rmviewitem and rmviewitemlabel copies, because a label acts as a data
        /// object container for each of those types.
        /// </summary>
        private T GetViewItemCopy<T>(IDataObjectContainer<T> v2ViewItem) 
        {
            return v2ViewItem.GetDataObjectCopy();
        }

        public ICoreObjectList<IV2ViewItemFilterColumn> GetViewItemFilterColumns(string dataSourceName)
        {
            // Each rmviewitemedfltcol row read for the data source is wrapped in a
            // ViewItemFilterColumn bound to that data source name.
            return DBCommandDataAccess.GetDataObjects<IV2ViewItemFilterColumn, rmviewitemedfltcol>(dataSourceName, aggObj => new Solutions.ViewItemFilterColumn(dataSourceName, aggObj.GetDataObject<rmviewitemedfltcol>()));
        }

        public ICoreObjectList<IV2ViewItemFilterAction> GetViewItemFilterActions(string dataSourceName)
        {
            // Filter actions follow the same pattern: each rmviewitemfilteraction row becomes a
            // ViewItemFilterAction.
            return DBCommandDataAccess.GetDataObjects<IV2ViewItemFilterAction, rmviewitemfilteraction>(dataSourceName, aggObj => new ViewItemFilterAction(dataSourceName, aggObj.GetDataObject<rmviewitemfilteraction>()));
        }
    }
}
