/*
 * Stores and loads WorkView mobile app configuration: the app record, its property rows, its pages
 * and their layout positions, and its user-group links. Serialize and SerializeRelationships read
 * each table once, group the rows by app ID and attach each group to its app. ExecuteCommand first
 * resolves the IDs on the incoming app object, then dispatches on the command type to the create,
 * update, delete, layout, sequence and state-flag helpers. Validate loads the affected app for
 * each command and checks the draft state, the app lock and the parent application. The Published,
 * Active and IsDraft flags change only through their own commands, never through a normal update.
 */
using Meldanix.Common;
using Select = Meldanix.Data.DynamicQuery.Select;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.WorkView;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView;
using Meldanix.WorkView.Core.Mobile;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ItemID = Meldanix.Common.Core.Configuration.ItemID;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// Registers the handler for the WorkView MobileApp item type with the rmmobileapp data type
    /// and its mobileappid and mobileappname columns.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.WorkView, RepositoryItemType.MobileApp, typeof(rmmobileapp), "mobileappid", "mobileappname")]
    internal class WVMobileAppHandler : WVRepositoryItemBase
    {
        public WVMobileAppHandler(RepositoryItemAttribute attrib) : base(attrib)
        { }

        /// <summary>
        /// Runs one property query for all apps rather than one per app, then pairs each app from
        /// the context's where clause with its group. An app with no property rows is still
        /// emitted, holding only the app object.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess,
            SerializationContext context)
        {
            RepositoryItemDataList items = new RepositoryItemDataList(this.ItemType);
            DynamicQuery query = new DynamicQuery();
            query.Add(Select.From<rmmobileappprop>().End);
            query.Add(Order.AscendingBy.Column(rmmobileappprop.Columns.MOBILEAPPPROPID).End);

            // Grouped by MOBILEAPPID. Because the query sorts by MOBILEAPPPROPID, each app's list
            // stays in ascending property-ID order.
            Dictionary<long, List<rmmobileappprop>> propsMap = dataAccess.LoadRelatedDataObjects<rmmobileappprop>(
                rmmobileappprop.Columns.MOBILEAPPID, query);
            foreach (rmmobileapp app in dataAccess.LoadAll2<rmmobileapp>(BuildInitialSerializeWhereClause<rmmobileapp>(context),
                         dataAccess.DataSourceName))
                try
                {
                    ServerRepositoryItemData data = new ServerRepositoryItemData();
                    data.AddDataObject(app);
                    if (propsMap.TryGetValue(app.mobileappid, out var value))
                    {
                        data.AddDataObjects(value);
                    }
                    items.AddItem(data);
                }
                catch (Exception ex)
                {
                    // Logs the failing app's ID and the exception, then rethrows, so one failing
                    // app stops the whole serialization.
                    ConfigurationLog.Write("An error occured while serializing " + this.ItemType + " with ID: " + app.mobileappid);
                    ConfigurationLog.Write(ex);
                    throw;
                }
            return items;
        }

        /// <summary>
        /// Handles three relationship keys: user groups, pages with their layout boxes, and
        /// property IDs. Any other key goes to the base handler.
        /// </summary>
        public override RepositoryRelationshipItemDataList SerializeRelationships(Session session,
            RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
        {
            RepositoryRelationshipItemDataList result;
            if (relationshipKey == RelationshipKeys.WorkView.MobileApp.UserGroup)
            {
                RepositoryRelationshipItemDataList retVal = new RepositoryRelationshipItemDataList(this.ItemType, relationshipKey);
                DynamicQuery query = new DynamicQuery();
                query.Add(Select.From<rmusergobject>().End);
                // Only security rows with object type 94 are read, the same constant
                // ExecuteCommand and the delete path use for mobile app user groups. Rows are
                // grouped by RMOBJECTKEY, so each key is an app ID.
                query.Add(Where.Column(rmusergobject.Columns.RMOBJECTTYPE).Equals.ConstantValue(94L).End);

                Dictionary<long, List<rmusergobject>> usergobjectsMap = 
                    dataAccess.LoadRelatedDataObjects<rmusergobject>(rmusergobject.Columns.RMOBJECTKEY, query);
                foreach (KeyValuePair<long, List<rmusergobject>> kvp in usergobjectsMap)
                {
                    RepositoryRelationshipItemData itemData = new RepositoryRelationshipItemData(kvp.Key);
                    // Each relationship element carries the user group number as ID and the stored
                    // rights value.
                    itemData.AddRelationships(usergobjectsMap, (Element ele, rmusergobject ugObj) =>
                    {
                        ele["ID"] = ugObj.usergroupnum;
                        ele["Rights"] = ugObj.rights;
                    });
                    retVal.AddItem(itemData);
                }
                result = retVal;
            }
            else if (relationshipKey == RelationshipKeys.WorkView.MobileApp.MobileAppPage)
            {
                DynamicQuery query = new DynamicQuery();
                query.Add(Select.From<rmmobileapppage>().End);
                // Sorting by SEQNUM lists each app's page IDs in display order rather than ID
                // order.
                query.Add(Order.AscendingBy.Column(rmmobileapppage.Columns.SEQNUM).End);

                var pagesMap = dataAccess.LoadRelationshipIDs<rmmobileapppage>(
                    rmmobileapppage.Columns.MOBILEAPPID, rmmobileapppage.Columns.MOBILEAPPPAGEID, query);
                RepositoryRelationshipItemDataList retVal = CreateRelationshipList(relationshipKey, pagesMap);

                // Positions are loaded with no query, so every position row is read and grouped by
                // app ID, then matched to pages in memory.
                var pagePositionsMap = dataAccess.LoadRelatedDataObjects<rmapppageposition>(
                    rmapppageposition.Columns.MOBILEAPPID,
                    null,
                    null);
                
                foreach (KeyValuePair<long, List<long>> kvp in pagesMap)
                {
                    RepositoryRelationshipItemData itemData = new RepositoryRelationshipItemData(kvp.Key);
                    itemData.AddRelationships(pagesMap, (Element ele, long pageID) =>
                    {
                        rmapppageposition pagePositionObject = null;
                        // Looks up the position row for this app and page. If none exists, the
                        // element gets a default box. For example, a page with no row is reported
                        // at XPos 0, YPos 0 with Width 150 and Height 100.
                        if (pagePositionsMap.TryGetValue(kvp.Key, out List<rmapppageposition> pagePositionList))
                            pagePositionObject = pagePositionList.FirstOrDefault(o => o.mobileapppageid == pageID);

                        ele["ID"] = pageID;
                        if (pagePositionObject == null)
                        {
                            ele["XPos"] = 0;
                            ele["YPos"] = 0;
                            ele["Width"] = 150;
                            ele["Height"] = 100;
                        }
                        else
                        {
                            ele["XPos"] = pagePositionObject.xpos;
                            ele["YPos"] = pagePositionObject.ypos;
                            ele["Width"] = pagePositionObject.width;
                            ele["Height"] = pagePositionObject.height;
                        }
                    });
                    retVal.AddItem(itemData);
                }
                result = retVal;
            }
            else if(relationshipKey == RelationshipKeys.WorkView.MobileApp.MobileAppProperty)
            {
                RepositoryRelationshipItemDataList retVal = new RepositoryRelationshipItemDataList(this.ItemType, relationshipKey);
                DynamicQuery query = new DynamicQuery();
                query.Add(Select.From<rmmobileappprop>().End);
                query.Add(Order.AscendingBy.Column(rmmobileappprop.Columns.MOBILEAPPPROPID).End);

                // Property relationships carry only the property IDs in ascending order, with no
                // extra element values.
                var propMap = dataAccess.LoadRelationshipIDs<rmmobileappprop>(
                    rmmobileappprop.Columns.MOBILEAPPID, rmmobileappprop.Columns.MOBILEAPPPROPID, query);
                result = CreateRelationshipList(relationshipKey, propMap);
            }
            else
                result = base.SerializeRelationships(session, dataAccess, context, relationshipKey);
            return result;
        }

        /// <summary>
        /// The app's application, mobile app and descriptor IDs are resolved before the switch, so
        /// every branch that uses appObj works on resolved IDs. Command types not listed in the
        /// switch do nothing, and the result is always None.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            rmmobileapp appObj = commandData.GetDataObject<rmmobileapp>();
            if (appObj != null)
            {
                appObj.rmapplicationid = context.AllocateIDIfRequired(RepositoryItemType.Application,
                    0, appObj.rmapplicationid);
                appObj.mobileappid = context.AllocateIDIfRequired(RepositoryItemType.MobileApp, 0,
                    appObj.mobileappid);
                appObj.rmdescriptionid = context.AllocateIDIfRequired(RepositoryItemType.Descriptor, 0,
                    appObj.rmdescriptionid);
            }

            switch (command)
            {
                case RepositoryCommandType.Add:
                    CreateMobileApp(appObj, context, dataAccess, commandData);
                    break;
                case RepositoryCommandType.Update:
                    UpdateMobileApp(appObj, context, dataAccess, commandData);
                    break;
                case RepositoryCommandType.Delete:
                    // Delete takes the app ID from the "ID" property, not from an app object, and
                    // resolves it the same way as the other IDs.
                    long appID = context.AllocateIDIfRequired(RepositoryItemType.MobileApp, 0, commandData.GetProperty("ID", 0L));
                    DeleteMobileApplication(dataAccess, appID);
                    break;
                case RepositoryCommandType.AddRelationship:
                    // Relationship add and remove only manage user-group links, using object type
                    // 94 and the "ID" property.
                    AddUserGroupToItem(context, commandData, 94L, RepositoryItemType.MobileApp, "ID");
                    break;
                case RepositoryCommandType.RemoveRelationship:
                    RemoveUserGroupFromItem(context, commandData, 94L, RepositoryItemType.MobileApp, "ID");
                    break;
                case RepositoryCommandType.SetMobileAppPagePosition:
                    SetPagePositionOnLayout(context, commandData);
                    break;
                case RepositoryCommandType.UpdateMobileAppPageSequence:
                    UpdatePageSequenceIDs(context, commandData);
                    break;
                case RepositoryCommandType.PublishMobileApp:
                    SetAsPublished(dataAccess, appObj.mobileappid);
                    break;
                case RepositoryCommandType.SetMobileAppActive:
                {
                    // The active and draft switches need the app GUID from the command's property
                    // rows. Without it, GetAppGuidFromCommandData throws before any flag changes.
                    var guid = GetAppGuidFromCommandData(commandData);
                    SetAppAsActive(dataAccess, appObj.mobileappid, guid);
                    break;
                }
                case RepositoryCommandType.SetMobileAppDraft:
                {
                    var guid = GetAppGuidFromCommandData(commandData);
                    SetAppAsDraft(dataAccess, appObj.mobileappid, guid);
                    break;
                }
            }
            return ExecuteCommandResults.None;
        }

        /// <summary>
        /// Copies the stored Published, Active and IsDraft bits onto the incoming object, so an
        /// ordinary update cannot change them. All other flag bits come from the incoming data. The
        /// app row is written before its properties.
        /// </summary>
        private void UpdateMobileApp(rmmobileapp updatedApp, SaveContext context, WVRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData)
        {
            rmmobileapp dbObject = dataAccess.GetWVConfigurationObjectByID<rmmobileapp>(rmmobileapp.Columns.MOBILEAPPID, updatedApp.mobileappid);
            bool isPublished = dbObject.flags.IsFlagSet(MobileAppFlags.Published);
            bool isActive = dbObject.flags.IsFlagSet(MobileAppFlags.Active);
            bool isDraft = dbObject.flags.IsFlagSet(MobileAppFlags.IsDraft);
            updatedApp.flags = updatedApp.flags.SetFlag(MobileAppFlags.Published, isPublished);
            updatedApp.flags = updatedApp.flags.SetFlag(MobileAppFlags.Active, isActive);
            updatedApp.flags = updatedApp.flags.SetFlag(MobileAppFlags.IsDraft, isDraft);

            dataAccess.UpdateWVConfigurationObject(updatedApp);
            AddOrUpdateMobileAppProperties(updatedApp, context, dataAccess, commandData);
        }

        /// <summary>
        /// The app and its properties are written first, and only then is the new app locked for
        /// the session. If the lock fails, an exception naming the app ID and name is thrown.
        /// </summary>
        private void CreateMobileApp(rmmobileapp app, SaveContext context, WVRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData)
        {
            dataAccess.CreateWVConfigurationObject(app);
            AddOrUpdateMobileAppProperties(app, context, dataAccess, commandData);

            MobileApp.LockStatus lockStatus;
            if (!MobileAppLockingHelper.TryLock(context.Session, app.mobileappid, out lockStatus))
            {
                throw new Exception(string.Format("Failed to lock new mobile app [{0}] {1}", app.mobileappid, app.mobileappname));
            }
        }

        /// <summary>
        /// Upserts each incoming property and matches stored rows by mobileappproperty, not by ID.
        /// A property ID above -1000000 is updated directly. An ID at or below it is updated if a
        /// stored row has the same mobileappproperty, and it takes that row's ID; otherwise a new
        /// ID is allocated and a row is inserted. For example, ID -1000005 with property 5, where a
        /// stored row with property 5 has ID 340, becomes an update of row 340.
        /// </summary>
        private void AddOrUpdateMobileAppProperties(rmmobileapp app, SaveContext context, WVRepositoryDataAccess dataAccess, ServerRepositoryCommandData commandData)
        {
            var propertiesInDb = dataAccess.GetWVConfigurationObjectByIDList<rmmobileappprop>(rmmobileappprop.Columns.MOBILEAPPID, app.mobileappid);

            foreach (rmmobileappprop appProperty in commandData.GetDataObjects<rmmobileappprop>())
            {
                // Each property's app ID is resolved separately, so properties of a newly added
                // app point to its allocated ID.
                appProperty.mobileappid = context.AllocateIDIfRequired(RepositoryItemType.MobileApp, 0,
                    appProperty.mobileappid);

                if (appProperty.mobileapppropid > -1000000L ||
                    propertiesInDb.Any(o => o.mobileappproperty == appProperty.mobileappproperty))
                {
                    // The update writes only the columns present in the property's ColumnValues,
                    // so columns the client did not send keep their stored values.
                    rmmobileappprop existingProperty = propertiesInDb.FirstOrDefault(o => o.mobileappproperty == appProperty.mobileappproperty);
                    if (appProperty.mobileapppropid <= -1000000L && existingProperty != null)
                        appProperty.mobileapppropid = existingProperty.mobileapppropid;
                    //Update an existing MobileAppProps record
                    dataAccess.UpdateWVConfigurationObjectLegacy(appProperty, null, appProperty.ColumnValues.Select(o => o.ColumnName).ToArray());
                }
                else
                {
                    // Insert path, reached only when the ID is at or below -1000000 and no stored
                    // row has the same mobileappproperty.
                    appProperty.mobileapppropid = context.AllocateIDIfRequired(RepositoryItemType.MobileAppProperty, 0,
                        appProperty.mobileapppropid);
                    dataAccess.CreateWVConfigurationObject(appProperty);
                }
            }
        }

        /// <summary>
        /// Finds the app for each command: Add, Update and the state commands take it from the
        /// command data, Delete and the relationship commands load it by "ID", and the page layout
        /// and sequence commands load it by "AppID". The state commands skip the lock check.
        /// Commands not listed leave app null, so no error is returned.
        /// </summary>
        public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            CommandValidationError retVal = null;
            rmmobileapp app = null;
            bool checkLock = true;
            // A draftID of 0 means no draft check. Only SetMobileAppDraft, which reads
            // ExpectedDraftID, and SetMobileAppActive, which uses the app's own ID, set it.
            long draftID = 0;

            switch (command)
            {
                case RepositoryCommandType.Add:
                case RepositoryCommandType.Update:
                    app = commandData.GetDataObject<rmmobileapp>();
                    break;
                case RepositoryCommandType.SetMobileAppDraft:
                    app = commandData.GetDataObject<rmmobileapp>();
                    checkLock = false;
                    draftID = commandData.GetProperty("ExpectedDraftID", 0L);
                    draftID = context.AllocateIDIfRequired(RepositoryItemType.MobileApp, 0, draftID);
                    break;
                case RepositoryCommandType.SetMobileAppActive:
                    app = commandData.GetDataObject<rmmobileapp>();
                    checkLock = false;
                    draftID = context.AllocateIDIfRequired(RepositoryItemType.MobileApp, 0, app.mobileappid);
                    break;
                case RepositoryCommandType.PublishMobileApp:
                    app = commandData.GetDataObject<rmmobileapp>();
                    checkLock = false;
                    break;
                case RepositoryCommandType.Delete:
                case RepositoryCommandType.AddRelationship:
                case RepositoryCommandType.RemoveRelationship:
                    long appID = commandData.GetProperty("ID", 0L);
                    app = dataAccess.GetWVConfigurationObjectByID<rmmobileapp>(rmmobileapp.Columns.MOBILEAPPID, appID);
                    break;
                case RepositoryCommandType.SetMobileAppPagePosition:
                case RepositoryCommandType.UpdateMobileAppPageSequence:
                    long id = commandData.GetProperty("AppID", 0L);
                    app = dataAccess.GetWVConfigurationObjectByID<rmmobileapp>(rmmobileapp.Columns.MOBILEAPPID, id);
                    break;
            }

            if (app != null)
            {
                // Fails with CannotSaveDraft when the expected draft exists but is not flagged
                // IsDraft, or is not stored at all, because appIsDraft returns false for a missing
                // record.
                if (draftID != 0 && !appIsDraft(dataAccess, draftID))
                {
                    return new CommandValidationError(new ItemID(RepositoryItemType.MobileApp, app.mobileappid),
                        CommandValidationErrorType.CannotSaveDraft);
                }
                // When the lock check finds an error, that error is returned and the application
                // check is skipped.
                if (checkLock && WVDataBaseValidation.MobileAppLockValidation.MobileAppHasErrors(context.Session, dataAccess, app, out retVal))
                {
                    return retVal;
                }
                else if (app.rmapplicationid > -1000000L)
                {
                    // Reached when the lock check passed or was skipped. The parent application is
                    // validated only when its ID is above -1000000, and that result becomes the
                    // final result.
                    retVal = WVDataBaseValidation.ApplicationLockValidation.ValidateApplication(dataAccess,
                        app.rmapplicationid);
                    return retVal;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Reads the stored record's IsDraft bit. A missing record counts as not a draft.
        /// </summary>
        private bool appIsDraft(WVRepositoryDataAccess dataAccess, long appID)
        {
            bool retVal = false;
            rmmobileapp dbMobileApp = dataAccess.GetWVConfigurationObjectByID<rmmobileapp>(
                rmmobileapp.Columns.MOBILEAPPID, appID);
            if(dbMobileApp != null)
            {
                retVal = dbMobileApp.flags.IsFlagSet(MobileAppFlags.IsDraft);
            }
            return retVal;
        }

        /// <summary>
        /// Uses the first property row whose mobileappproperty is 12. Guid.Parse throws on a
        /// malformed value, and an exception is thrown if no such row exists.
        /// </summary>
        private Guid GetAppGuidFromCommandData(RepositoryCommandData commandData)
        {
            foreach (var prop in commandData.GetDataObjects<rmmobileappprop>())
            {
                if (prop.mobileappproperty == 12) //Mobile App GUID Property ID
                {
                    return Guid.Parse(prop.value);
                }
            }
            throw new Exception("Could not find app guid.");
        }

        #region Static Methods

        /// <summary>
        /// Deletes in a fixed order: pages through the page handler, comments, page positions,
        /// properties, the app row, then its user-group security entries with object type 94. All
        /// dependent rows keyed by the app ID are removed, not just the app record.
        /// </summary>
        public static void DeleteMobileApplication(WVRepositoryDataAccess dataAccess, rmmobileapp dbObject)
        {
            IModifierQuery appPageQuery;
            IModifierQuery propQuery;

            //Delete Mobile Application Page
            var pagesInDb =
                    dataAccess.GetWVConfigurationObjectByIDList<rmmobileapppage>(
                        rmmobileapppage.Columns.MOBILEAPPID, dbObject.mobileappid);
            foreach (var p in pagesInDb)
            {
                // Each page is removed through the page handler's own delete routine.
                WVMobileAppPageHandler.DeleteMobileAppPage(dataAccess, p, false, true);
            }

            //Delete Comments
            dataAccess.DeleteObjectComment(dbObject.mobileappid, ObjectCommentsObjectType.WVMobileApp);
            
            //Delete Positions
            appPageQuery = Delete<rmapppageposition>.Where.Column(rmapppageposition.Columns.MOBILEAPPID)
                .Equals.ConstantValue(dbObject.mobileappid)
                .EndQuery;
            dataAccess.DeleteWVConfigurationObjects<rmapppageposition>(appPageQuery, dataAccess.DataSourceName);

            //Delete Mobile Application Props
            propQuery = Delete<rmmobileappprop>.Where.Column(rmmobileappprop.Columns.MOBILEAPPID)
                .Equals.ConstantValue(dbObject.mobileappid)
                .EndQuery;
            dataAccess.DeleteWVConfigurationObjects<rmmobileappprop>(propQuery, dataAccess.DataSourceName);

            //Get and Delete Mobile Application
            dataAccess.DeleteWVConfigurationObject(dbObject);

            //Get and Delete Mobile Application User Groups
            WVRepositoryItemBase.DeleteSecurityEntries(dataAccess, 94L, dbObject.mobileappid);
        }

        /// <summary>
        /// Only positive IDs are deleted. An ID whose record is not found is silently ignored.
        /// </summary>
        private static void DeleteMobileApplication(WVRepositoryDataAccess dataAccess, long mobileAppID)
        {
            if (mobileAppID > 0) // only delete valid ids
            {
                rmmobileapp dbMobileApp =
                    dataAccess.GetWVConfigurationObjectByID<rmmobileapp>(rmmobileapp.Columns.MOBILEAPPID, mobileAppID);
                if (dbMobileApp != null)
                {
                    DeleteMobileApplication(dataAccess, dbMobileApp);
                }
            }
        }
        #endregion

        #region Calculated Methods

        /// <summary>
        /// Renumbers an app's pages 1 to n in their current SEQNUM order, closing gaps. For
        /// example, seqnums 2, 5, 9 become 1, 2, 3. Every page is written, even if its number does
        /// not change. A non-positive app ID returns at once.
        /// </summary>
        public static void RefreshPageSequenceIDs(WVRepositoryDataAccess dataAccess, long appID)
        {
            if (appID <= 0L) return;

            // The MOBILEAPPID sort is constant within one app's rows, so SEQNUM alone sets the
            // order.
            IList<Order> list = new List<Order>
            {
                Order.AscendingBy.Column(rmmobileapppage.Columns.MOBILEAPPID).End,
                Order.AscendingBy.Column(rmmobileapppage.Columns.SEQNUM).End
            };
            var pages = dataAccess.GetWVConfigurationObjectByIDList<rmmobileapppage>(rmmobileapppage.Columns.MOBILEAPPID, appID, list);
            int counter = 0;
            foreach (var p in pages)
            {
                p.seqnum = counter + 1;
                dataAccess.UpdateWVConfigurationObject(p);
                counter++;
            }
        }

        #endregion

        #region Command Data Methods

        /// <summary>
        /// Both IDs are resolved before the write. Missing coordinate or size properties default to
        /// 0.
        /// </summary>
        private void SetPagePositionOnLayout(SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess dataAccess =
                context.GetDataAccess<WVRepositoryDataAccess>();
            long appID = context.AllocateIDIfRequired(RepositoryItemType.MobileApp, 0,
                        commandData.GetProperty("AppID", 0L));
            long pageID = context.AllocateIDIfRequired(RepositoryItemType.MobileAppPage, 0,
                        commandData.GetProperty("PageID", 0L));
            long xPos = commandData.GetProperty("XPos", 0L);
            long yPos = commandData.GetProperty("YPos", 0L);
            long width = commandData.GetProperty("Width", 0L);
            long height = commandData.GetProperty("Height", 0L);
            dataAccess.SetPagePositionOnLayout(appID, pageID, xPos, yPos, width, height);
        }

        /// <summary>
        /// The "Sequence" array gives page IDs in their new order, and the page at index i gets
        /// seqnum i + 1. For example, [31, 18, 44] gives 31 seqnum 1, 18 seqnum 2 and 44 seqnum 3.
        /// Pages not in the array keep their old numbers.
        /// </summary>
        private void UpdatePageSequenceIDs(SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            long appID = context.AllocateIDIfRequired(RepositoryItemType.MobileApp, 0,
                        commandData.GetProperty("AppID", 0L));
            
            long[] sequenceArray = commandData.GetInt64ArrayProperty("Sequence");
            for (int i = 0; i < sequenceArray.Length; i++)
            {
                long pageID = context.AllocateIDIfRequired(RepositoryItemType.MobileAppPage, 0, sequenceArray[i]);

                // The page object only carries the new seqnum into the query. It is never saved
                // itself.
                rmmobileapppage page = new rmmobileapppage();
                page.seqnum = i + 1;

                // The WHERE clause matches both page ID and app ID, so a page ID that belongs to
                // another app updates nothing.
                IModifierQuery appPageQuery = Update<rmmobileapppage>.Set.Column(rmmobileapppage.Columns.SEQNUM).Equals
                    .ConstantValue(page.seqnum).Where
                    .Column(rmmobileapppage.Columns.MOBILEAPPPAGEID).Equals.ConstantValue(pageID).And
                    .Column(rmmobileapppage.Columns.MOBILEAPPID).Equals.ConstantValue(appID)
                    .EndQuery;
                dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, appPageQuery);
            }
        }
        #endregion

        #region Action Methods

        /// <summary>
        /// Among all apps sharing the GUID, sets the flag on appID and clears it on every other
        /// app, so at most one of them holds it. Only records whose bit actually changes are
        /// written. If appID is not among them, the flag is cleared on every one. Results with no
        /// app object are skipped.
        /// </summary>
        private void ClearFlagForAllBut(WVRepositoryDataAccess dataAccess, MobileAppFlags flag, long appID, Guid appGuid)
        {
            foreach (var agg in dataAccess.GetAppsForGuid(appGuid))
            {
                rmmobileapp dbApp = agg.GetDataObject<rmmobileapp>();
                if (dbApp != null)
                {
                    bool writeApp = false;
                    if (dbApp.mobileappid == appID)
                    {
                        if (!dbApp.flags.IsFlagSet(flag))
                        {
                            writeApp = true;
                            dbApp.flags = dbApp.flags.SetFlag(flag, true);
                        }
                    }
                    else
                    {
                        if (dbApp.flags.IsFlagSet(flag))
                        {
                            writeApp = true;
                            dbApp.flags = dbApp.flags.SetFlag(flag, false);
                        }
                    }

                    if (writeApp)
                    {
                        dataAccess.UpdateWVConfigurationObject(dbApp);
                    }
                }
            }
        }

        /// <summary>
        /// Makes newDraftID the only IsDraft app for the GUID.
        /// </summary>
        private void SetAppAsDraft(WVRepositoryDataAccess dataAccess, long newDraftID, Guid appGuid)
        {
            ClearFlagForAllBut(dataAccess, MobileAppFlags.IsDraft, newDraftID, appGuid);
        }

        /// <summary>
        /// Makes newActiveID the only Active app for the GUID.
        /// </summary>
        private void SetAppAsActive(WVRepositoryDataAccess dataAccess, long newActiveID, Guid appGuid)
        {
            ClearFlagForAllBut(dataAccess, MobileAppFlags.Active, newActiveID, appGuid);
        }

        /// <summary>
        /// Only sets Published on this app. Other apps with the same GUID keep their flags, and a
        /// missing record is ignored.
        /// </summary>
        private void SetAsPublished(WVRepositoryDataAccess dataAccess, long appID)
        {
            //MobileApp -> Published flag = true
            var dbApp = dataAccess.GetWVConfigurationObjectByID<rmmobileapp>
                (rmmobileapp.Columns.MOBILEAPPID, appID);
            if (dbApp != null)
            {
                dbApp.flags = dbApp.flags.SetFlag(MobileAppFlags.Published, true);
                dataAccess.UpdateWVConfigurationObject(dbApp);
            }
        }

        #endregion
    }
}
