/*
 * Moves WorkView object header/footer rows (rmobjheadfoot) and their grid cells
 * (rmobjheadfootcell) between the repository and the database. Serialize loads all cells once,
 * grouped by header id, and attaches each header's cells to its item. ExecuteCommand remaps the
 * header's ids, then on add or modify writes the header and syncs its cells. On delete it removes
 * the header and its cells and renumbers the class's remaining headers. Cell syncing first gives
 * each incoming cell with an id at or below -1000000 the id of an existing cell at the same row
 * and column. It then updates, creates or deletes so that the stored cells match the incoming set.
 */
using static Meldanix.Scanning.Extensions;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using FenteLor;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// Ties this handler to ObjHeadFoot items stored as rmobjheadfoot rows.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.WorkView, RepositoryItemType.ObjHeadFoot, typeof(rmobjheadfoot), "objheadfootid", "rmname")]
    class WVObjHeadFootHandler : WVRepositoryItemBase
    {
        public WVObjHeadFootHandler(RepositoryItemAttribute attrib) : base(attrib)
        {
        }

        public override Meldanix.Configuration.Repository.RepositoryItemDataList Serialize(Meldanix.Core.Session session, Meldanix.Core.Configuration.Repository.Data.RepositoryDataAccess dataAccess, SerializationContext context)
        {
            var wvCtx = context.GetDataAccess<WVRepositoryDataAccess>();
            var rimdl = new Meldanix.Configuration.Repository.RepositoryItemDataList(ItemType);
            // Cells for all headers are loaded in one query ordered by header id and grouped by
            // OBJHEADFOOTID, so each header below gets its list by lookup.
            var cellsQuery = new Meldanix.Data.DynamicQuery.DynamicQuery();
            cellsQuery.Add(Meldanix.Data.DynamicQuery.Select.From<rmobjheadfootcell>().End);
            cellsQuery.Add(Meldanix.Data.DynamicQuery.Order.AscendingBy.Column(rmobjheadfootcell.Columns.OBJHEADFOOTID).End);
            var cells = dataAccess.LoadRelatedDataObjects<rmobjheadfootcell>(rmobjheadfootcell.Columns.OBJHEADFOOTID, cellsQuery);
            var query = BuildInitialSerializeWhereClause<rmobjheadfoot>(context);
            var classSecondaryElements = dataAccess.LoadAll2<rmobjheadfoot>(query, dataAccess.DataSourceName);
            foreach (var classSecondaryElement in classSecondaryElements)
            {
                try
                {
                    var data = new Meldanix.Core.Configuration.Repository.ServerRepositoryItemData(classSecondaryElement.objheadfootid);
                    data.AddDataObject(classSecondaryElement);

                    // A header with no cells gets only its own data object.
                    if (cells.TryGetValue(classSecondaryElement.objheadfootid, out List<rmobjheadfootcell> currentCells))
                    {
                        data.AddDataObjects(currentCells);
                    }

                    rimdl.AddItem(data);
                }
                catch (Exception ex)
                {
                    // The id is logged before rethrowing to identify the failing row; the rethrow
                    // aborts the whole serialization.
                    ConfigurationLog.Write($"An error occured while serializing {ItemType} with ID: {classSecondaryElement.objheadfootid}");
                    ConfigurationLog.Write(ex);
                    throw;
                }
            }
            return rimdl;
        }

        public override ExecuteCommandResults ExecuteCommand(Meldanix.Common.Core.Repository.RepositoryItemType commandItemType, Meldanix.Common.Core.Configuration.Repository.RepositoryCommandType command, SaveContext context, Meldanix.Configuration.Repository.ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<Meldanix.Common.Core.Repository.RepositoryProgressInfo> progress)
        {
            var executeResults = ExecuteCommandResults.None;
            var dataObject = commandData.GetDataObject<rmobjheadfoot>();
            var wvCtx = context.GetDataAccess<WVRepositoryDataAccess>();

            if (dataObject != null)
            {
                // Header, class and filter ids are all remapped before any write, so the sequence
                // lookup and cell sync below use the returned ids.
                dataObject.objheadfootid = context.AllocateIDIfRequired(Meldanix.Common.Core.Repository.RepositoryItemType.ObjHeadFoot, 0L, dataObject.objheadfootid);
                dataObject.classid = context.AllocateIDIfRequired(Meldanix.Common.Core.Repository.RepositoryItemType.Class, 0L, dataObject.classid);
                dataObject.filterid = context.AllocateIDIfRequired(Meldanix.Common.Core.Repository.RepositoryItemType.Filter, 0L, dataObject.filterid);
                // The dotted address is rewritten only when present; a null or empty one is stored
                // as received.
                if (StringUtils.IsNotNullOrEmpty(dataObject.dottedaddress))
                {
                    dataObject.dottedaddress = WVUtilities.GetAttributeUpdatedDataAddress(dataObject.dottedaddress, context);
                }
            }

            switch (command)
            {
                case RepositoryCommandType.WV_Add:
                    // A new header goes after the class's current last one: with a highest
                    // sequenceid of 3, it gets 4.
                    dataObject.sequenceid = wvCtx.GetMaximumSequenceId<rmobjheadfoot>(rmobjheadfoot.Columns.CLASSID, dataObject.classid) + 1;
                    wvCtx.CreateWVConfigurationObject(dataObject);
                    addOrUpdateCells(dataObject.objheadfootid, context, wvCtx, commandData.GetDataObjects<rmobjheadfootcell>());
                    break;
                case RepositoryCommandType.WV_Modify:
                    // Every column except SEQUENCEID is updated, so modifying a header keeps its
                    // position among the class's headers.
                    var columns = dataObject.ColumnValues.Where(o => !String.Equals(o.ColumnName, rmobjheadfoot.Columns.SEQUENCEID)).Select(o => o.ColumnName).ToArray();
                    wvCtx.UpdateWVConfigurationObject(dataObject, null, columns);
                    addOrUpdateCells(dataObject.objheadfootid, context, wvCtx, commandData.GetDataObjects<rmobjheadfootcell>());
                    break;
                case RepositoryCommandType.WV_Delete:
                    long objHeadFootID = context.AllocateIDIfRequired(Meldanix.Common.Core.Repository.RepositoryItemType.ObjHeadFoot, 0L, commandData.GetProperty("ID", 0L));
                    // The header is read before deletion because its classid is needed afterwards
                    // to renumber the class's remaining headers.
                    dataObject = wvCtx.GetWVConfigurationObjectByID<rmobjheadfoot>(rmobjheadfoot.Columns.OBJHEADFOOTID, objHeadFootID);
                    wvCtx.DeleteWVConfigurationObjectByIDList<rmobjheadfoot>(rmobjheadfoot.Columns.OBJHEADFOOTID, objHeadFootID.AsEnumerable());
                    // Passing no new cells makes the sync delete every stored cell of the deleted
                    // header.
                    addOrUpdateCells(objHeadFootID, context, wvCtx, Enumerable.Empty<rmobjheadfootcell>());
                    // Each remaining header of the class gets its sequenceid set to the index that
                    // RefreshChildSequenceIDs supplies.
                    RefreshChildSequenceIDs<rmobjheadfoot>(wvCtx, (c, i) => c.sequenceid = i, dataObject.classid, rmobjheadfoot.Columns.CLASSID);
                    break;
            }
            return executeResults;
        }

        /// <summary>
        /// Any command carrying a header data object checks the lock state of that header's class;
        /// without a data object, null is returned with no check made.
        /// </summary>
        public override Meldanix.Configuration.Repository.CommandValidationError Validate(Meldanix.Common.Core.Repository.RepositoryItemType commandItemType, Meldanix.Common.Core.Configuration.Repository.RepositoryCommandType command, SaveContext context, Meldanix.Configuration.Repository.RepositoryCommandData commandData)
        {
            var wvctx = context.GetDataAccess<WVRepositoryDataAccess>();
            var dataObject = commandData.GetDataObject<rmobjheadfoot>();
            if (dataObject != null)
            {
                long classID = dataObject.classid;

                //Check to see if class is insert locked and ready in the context of the validation server
                return WVDataBaseValidation.ApplicationLockValidation.ValidateClass(wvctx, classID);
            }
            return null;
        }

        /// <summary>
        /// Loads the header's stored cells, aligns the ids of incoming cells with them, then
        /// applies the changes. The id fix must run first so that matched cells are updated rather
        /// than inserted as second cells at the same position.
        /// </summary>
        private void addOrUpdateCells(long headerID, SaveContext context, IWVRepositoryDataAccess dataAccess, IEnumerable<rmobjheadfootcell> newCells)
        {
            IEnumerable<rmobjheadfootcell> existingCells = dataAccess.GetWVConfigurationObjectByIDList<rmobjheadfootcell>(rmobjheadfootcell.Columns.OBJHEADFOOTID, headerID);
            fixPrimaryIDsForExistingCells(dataAccess, newCells, existingCells);
            addOrUpdateCells(context, dataAccess, newCells, existingCells);
        }

        private void fixPrimaryIDsForExistingCells(IWVRepositoryDataAccess dataAccess, IEnumerable<rmobjheadfootcell> newCells, IEnumerable<rmobjheadfootcell> existingCells)
        {
            foreach (var newCell in newCells)
            {
                // A cell with an id at or below -1000000 takes the id of the first stored cell at
                // the same row and column. For example, a cell with id -1000005 at row 1, column 2
                // becomes 77 if stored cell 77 is there. Cells with no match keep their id and are
                // created later.
                bool anonymousCell = newCell.objheadfootcellid <= -1000000L;
                if (anonymousCell)
                {
                    var existingCell = existingCells.FirstOrDefault(o => o.rowindex == newCell.rowindex && o.columnindex == newCell.columnindex);
                    if (existingCell != null)
                    {
                        newCell.objheadfootcellid = existingCell.objheadfootcellid;
                    }
                }
            }
        }

        private void addOrUpdateCells(SaveContext context, IWVRepositoryDataAccess dataAccess, IEnumerable<rmobjheadfootcell> cellsToAddOrUpdate, IEnumerable<rmobjheadfootcell> existingCells)
        {
            // Every stored cell starts out marked for deletion. Each one updated below is
            // unmarked, so whatever remains is absent from the incoming set.
            HashSet<long> cellsToBeDeleted = new HashSet<long>(existingCells.Select(o => o.objheadfootcellid));
            foreach (var cell in cellsToAddOrUpdate)
            {
                // The cell's header id is remapped the same way as the header's own, so the link
                // matches the header's stored id.
                cell.objheadfootid = context.AllocateIDIfRequired(Meldanix.Common.Core.Repository.RepositoryItemType.ObjHeadFoot, 0L, cell.objheadfootid);
                // Ids above -1000000 are updated in place; lower ones get an id from
                // AllocateIDIfRequired and are inserted.
                if (cell.objheadfootcellid > -1000000L)
                {
                    dataAccess.UpdateWVConfigurationObject(cell);
                    cellsToBeDeleted.Remove(cell.objheadfootcellid);
                }
                else
                {
                    cell.objheadfootcellid = context.AllocateIDIfRequired(Meldanix.Common.Core.Repository.RepositoryItemType.ObjHeadFootCell, 0L, cell.objheadfootcellid);
                    dataAccess.CreateWVConfigurationObject(cell);
                }
            }
            // The delete runs only when at least one stored cell was not matched by an update.
            if (cellsToBeDeleted.Any())
            {
                dataAccess.DeleteWVConfigurationObjectByIDList<rmobjheadfootcell>(rmobjheadfootcell.Columns.OBJHEADFOOTCELLID, cellsToBeDeleted);
            }
        }
    }
}
