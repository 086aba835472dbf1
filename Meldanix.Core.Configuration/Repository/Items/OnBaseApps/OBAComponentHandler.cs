/*
 * Serializes and saves repository items of type OBASupported_450, which are obacomponent rows
 * together with their obacomponentprop property rows, obaresource overflow rows and
 * obaugxcomponent user-group rows. Serialize loads all three content tables once and nests
 * properties and resources under each component in memory. SerializeRelationships builds the
 * user-group and parent/child relationships. ExecuteCommand first remaps incoming IDs through the
 * SaveContext and stores any attached image as a document, then dispatches on the command. Create
 * and update flow through AddOrUpdateComponentProperties and AddOrUpdateResourceIfNeeded. Delete
 * cascades through DeleteComponent, which removes dependent rows and child components before the
 * component and then renumbers its siblings.
 */
using static Meldanix.Scanning.Extensions;
namespace Meldanix.Core.Configuration.Repository.Items.OnBaseApps
{
    using System;
    using Guard = Meldanix.Common.Guard;
    using System.Collections.Generic;
    using System.Linq;
    using Data;
    using Meldanix;
    using Meldanix.Common;
    using Meldanix.Common.Core;
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Common.Core.Keywords;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Configuration.Repository;
    using Meldanix.Configuration.Repository.Commands.OnBaseApps;
    using Meldanix.Configuration.Repository.Items.OnBaseApps;
    using Meldanix.Data;
    using Meldanix.Data.DynamicQuery;
    using Meldanix.Data.Legacy;
    using Meldanix.Keywords;
    using Meldanix.OnBaseApps;
    using Meldanix.OnBaseApps.Attributes;
    using FenteLor;
    using Meldanix.Services;
    using Meldanix.Workflow;

    /// <summary>
    /// Binds this handler to item type OBASupported_450 and the obacomponent table type, and
    /// declares the two user-group commands that ExecuteCommand also handles besides the
    /// configuration commands.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.Custom, RepositoryItemType.OBASupported_450, typeof(obacomponent), "obacompnum", "obaname")]
    [RepositoryCommand(RepositoryCommandType.OBA_AddComponentUserGroup_MarkDirty)]
    [RepositoryCommand(RepositoryCommandType.OBA_RemoveComponentUserGroup_MarkDirty)]
    internal class OBAComponentHandler : RepositoryItemBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OBAComponentHandler"/> class.
        /// </summary>
        /// <param name="attrib">The repository attribute.</param>
        public OBAComponentHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }

        /// <summary>
        /// Serializes all the given repository data items.
        /// </summary>
        /// <param name="session">The OnBase session.</param>
        /// <param name="dataAccess">The repository data access.</param>
        /// <param name="context">The serialization context.</param>
        /// <returns>
        /// The serialized repository item data.
        /// </returns>
        public override RepositoryItemDataList Serialize(
            Session session,
            RepositoryDataAccess dataAccess,
            SerializationContext context)
        {
            context.GetDataAccess<OBARepositoryDataAccess>();

            // Each loaded component becomes one ServerRepositoryItemData in this list.
            var itemDataList = new RepositoryItemDataList(this.ItemType);

            try
            {
                // Each of the three tables gets its own where clause from the same context. All
                // rows are loaded up front, so the loop below matches properties and resources in
                // memory instead of querying once per component.
                DynamicQuery componentLoadWhereClause =
                    this.BuildInitialSerializeWhereClause<obacomponent>(context);

                IEnumerable<obacomponent> componentDatas =
                    dataAccess.LoadAll2<obacomponent>(componentLoadWhereClause, dataAccess.DataSourceName);

                DynamicQuery propertyLoadWhereClause =
                        this.BuildInitialSerializeWhereClause<obacomponentprop>(context);

                IEnumerable<obacomponentprop> componentPropDatas =
                    dataAccess.LoadAll2<obacomponentprop>(propertyLoadWhereClause, dataAccess.DataSourceName);

                DynamicQuery resourceLoadWhereClause =
                        this.BuildInitialSerializeWhereClause<obaresource>(context);

                IEnumerable<obaresource> resourceDatas =
                        dataAccess.LoadAll2<obaresource>(resourceLoadWhereClause, dataAccess.DataSourceName);

                foreach (var dbObject in componentDatas)
                {
                    // The item is keyed by obacompnum. Data objects are added component first,
                    // then each property followed directly by its own resources. For example,
                    // component 7 with properties 20 and 21, where only 21 has a resource, yields
                    // 7, 20, 21, resource(21).
                    ServerRepositoryItemData serverItemData = new ServerRepositoryItemData(dbObject.obacompnum);
                    serverItemData.AddDataObject(dbObject);

                    // The filter scans every loaded property row for each component. A component
                    // with no matching properties is still added, with only its own row.
                    var props = componentPropDatas.Where(prop => prop.obacompnum == dbObject.obacompnum);

                    foreach (var prop in props)
                    {
                        serverItemData.AddDataObject(prop);
                        // Resources are matched on the property number, so one property can
                        // contribute zero, one or several resource rows.
                        var resources = resourceDatas.Where(resource => resource.obacomppropnum == prop.obacomppropnum);
                        foreach (var resource in resources)
                        {
                            serverItemData.AddDataObject(resource);
                        }
                    }

                    itemDataList.AddItem(serverItemData);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return itemDataList;
        }

        /// <summary>
        /// Serializes a list of relationships given a list of repository data items.
        /// </summary>
        /// <param name="session">The OnBase session.</param>
        /// <param name="dataAccess">The repository data access.</param>
        /// <param name="context">The serialization context.</param>
        /// <param name="relationshipKey">The relationship key.</param>
        /// <returns>
        /// The repository item data list.
        /// </returns>
        public override RepositoryRelationshipItemDataList SerializeRelationships(
            Session session,
            RepositoryDataAccess dataAccess,
            SerializationContext context,
            RepositoryRelationshipKey relationshipKey)
        {
            // This empty list is returned only when the key matches neither branch below.
            var relationshipItemDataList = new RepositoryRelationshipItemDataList(this.ItemType, relationshipKey);

            try
            {
                if (relationshipKey == RelationshipKeys.OnBaseApps.Component.UserGroup)
                {
                    DynamicQuery componentUserGroupLoadWhereClause =
                      this.BuildInitialSerializeWhereClause<obaugxcomponent>(context);

                    var componentUserGroupDatas = dataAccess.LoadAll2<obaugxcomponent>(componentUserGroupLoadWhereClause, dataAccess.DataSourceName);

                    // Groups user-group numbers by component number. For example, rows (5,100),
                    // (5,101) and (6,100) give {5: [100, 101], 6: [100]}. Duplicate rows are kept
                    // as repeated entries.
                    var componentDatas = new Dictionary<long, List<long>>();
                    foreach (var componentUserGroupData in componentUserGroupDatas)
                    {
                        List<long> userGroupIDList;
                        // The new list is assigned inside the Add call, so the same instance is
                        // stored in the dictionary and then receives the user group below.
                        if (componentDatas.TryGetValue(componentUserGroupData.obacompnum, out userGroupIDList) == false)
                        {
                            componentDatas.Add(componentUserGroupData.obacompnum, userGroupIDList = new List<long>());
                        }

                        userGroupIDList.Add(componentUserGroupData.usergroupnum);
                    }

                    return this.CreateRelationshipList(
                                relationshipKey,
                                componentDatas);
                }

                if (relationshipKey == RelationshipKeys.OnBaseApps.Component.ChildComponent)
                {
                    // The query selects every obacomponent row ordered by SEQNUM ascending, so
                    // siblings reach the helper in their stored order. PARENTNUM and OBACOMPNUM
                    // are the columns the helper is given to pair parents with children.
                    var spec = new DynamicQuery();
                    var select = Select.From<obacomponent>().End;
                    spec.Add(select);
                    var orderBy = Order.AscendingBy.Column(obacomponent.Columns.SEQNUM).End;
                    spec.Add(orderBy);
                    return this.CreateRelationshipList<obacomponent>
                        (
                            RelationshipKeys.OnBaseApps.Component.ChildComponent,
                            dataAccess,
                            obacomponent.Columns.PARENTNUM,
                            obacomponent.Columns.OBACOMPNUM,
                            spec);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return relationshipItemDataList;
        }

        /// <summary>
        /// Executes the given repository command against the database.
        /// </summary>
        /// <param name="commandItemType">The item type the command is being performed against.</param>
        /// <param name="command">The repository command type.</param>
        /// <param name="context">The save context.</param>
        /// <param name="commandData">The repository data.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <param name="progress">The progress information.</param>
        /// <returns>The command results.</returns>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, System.Threading.CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            var results = new ExecuteCommandResults();
            obacomponent dbObj = commandData.GetDataObject<obacomponent>();

            // Remap all cross repository item associations
            if (dbObj != null)
            {
                // Remapping happens before any command case reads these fields. The parent and
                // primary component references use the same item type as the component's own
                // number, so they resolve to the same mapped IDs that other components receive.
                dbObj.obacompnum = context.AllocateIDIfRequired(RepositoryItemType.OBASupported_450, 0, dbObj.obacompnum);
                dbObj.parentnum = context.AllocateIDIfRequired(RepositoryItemType.OBASupported_450, 0, dbObj.parentnum);
                dbObj.primarycompnum = context.AllocateIDIfRequired(RepositoryItemType.OBASupported_450, 0, dbObj.primarycompnum);
            }

            // Image content workaround
            CreateImageContentIfNeeded(context, commandData, results);

            // Every command case below writes through this OBA-specific data access.
            OBARepositoryDataAccess dataAccess = context.GetDataAccess<OBARepositoryDataAccess>();

            // A command not listed here changes nothing further and returns the results as filled
            // so far, which may include an image refresh.
            switch (command)
            {
                case RepositoryCommandType.Create_OBAConfigMarkedAsDirty:
                    // A top-level component (parentnum 0) always gets sequence 1. A child gets the
                    // highest sibling sequence plus one; for example, siblings at 1, 2 and 3 put
                    // the new child at 4. This runs after parentnum is remapped, so the lookup
                    // uses the mapped parent.
                    dbObj.seqnum = dbObj.parentnum != 0L ? dataAccess.GetMaximumSeqNum(obacomponent.Columns.PARENTNUM, dbObj.parentnum) + 1L : 1L;

                    // The component row is written before its properties, which carry its
                    // obacompnum.
                    dataAccess.CreateOBAConfigurationObject(dbObj);

                    // obacomptype must be GUID text; new Guid throws on a null or badly formed
                    // string. The GUID selects which property values are treated as references to
                    // other repository items.
                    AddOrUpdateComponentProperties(
                        context,
                        dataAccess,
                        new Guid(dbObj.obacomptype),
                        commandData.GetDataObjects<obacomponentprop>(),
                        results);
                    break;
                case RepositoryCommandType.Update_OBAConfigMarkedAsDirty:
                    // Every column present in ColumnValues is written except SEQNUM. An update
                    // therefore never moves a component among its siblings; order changes only
                    // through the sequence command or through renumbering after a delete.
                    string[] columnsToUpdate =
                        dbObj.ColumnValues.Where(o => string.Equals(o.ColumnName, obacomponent.Columns.SEQNUM) == false).Select(o => o.ColumnName).ToArray();

                    dataAccess.UpdateOBAConfigurationObject(dbObj, null, columnsToUpdate);

                    AddOrUpdateComponentProperties(
                        context,
                        dataAccess,
                        new Guid(dbObj.obacomptype),
                        commandData.GetDataObjects<obacomponentprop>(),
                        results);
                    break;
                case RepositoryCommandType.Delete_OBAConfigMarkedAsDirty:
                    // The ID comes from the "ID" property and defaults to 0. If the mapped result
                    // is 0 or less, DeleteComponent does nothing.
                    long componentID =
                        context.AllocateIDIfRequired(
                            RepositoryItemType.OBASupported_450,
                            0,
                            commandData.GetProperty("ID", 0L));

                    // Deletes the whole subtree and renumbers the remaining siblings.
                    DeleteComponent(dataAccess, componentID, true, true);
                    break;
                case RepositoryCommandType.OBA_UpdateComponentSequenceID:
                    // The array gives the new sibling order. Position i receives sequence i + 1;
                    // for example, [42, 17, 9] sets 42→1, 17→2 and 9→3 after each ID is remapped.
                    long[] componentIDs = commandData.GetInt64ArrayProperty(UpdateChildSequenceCommandBase.SequenceIDCollectionName);

                    // Any other child item type throws NotImplementedException with the type in
                    // its message.
                    RepositoryItemType itemType = (RepositoryItemType)commandData.GetProperty(UpdateChildSequenceCommandBase.ChildItemType, -1L);
                    if (itemType == RepositoryItemType.OBASupported_450)
                    {
                        // This operation seems redundant since we are importing into a repository which already had its COMP IDs mapped.
                        // It is used to guard against configuration applies where an insertion takes place in the middle of existing children.
                        for (int i = 0; i < componentIDs.Length; i++)
                        {
                            long id = context.AllocateIDIfRequired(RepositoryItemType.OBASupported_450, 0, componentIDs[i]);
                            // A fresh object carries only the sequence and ID, and SEQNUM is
                            // passed as the column to update.
                            obacomponent component = new obacomponent()
                            {
                                seqnum = i + 1,
                                obacompnum = id,
                            };
                            dataAccess.UpdateOBAConfigurationObject(component, null, obacomponent.Columns.SEQNUM);
                        }
                    }
                    else
                    {
                        throw new NotImplementedException(string.Format("Child type {0} not handled.", itemType));
                    }

                    break;
                case RepositoryCommandType.OBA_AddComponentUserGroup_MarkDirty: // AddUserGroupToComponent
                    // "UserGroupNum" is tried first. If its mapped value is 0, the "UserGroup"
                    // property is used instead.
                    long userGroupID =
                        context.AllocateIDIfRequired(
                            RepositoryItemType.UserGroup,
                            0,
                            commandData.GetProperty("UserGroupNum", 0L));

                    if (userGroupID == 0L)
                    {
                        userGroupID = context.AllocateIDIfRequired(RepositoryItemType.UserGroup, 0, commandData.GetProperty("UserGroup", 0L));
                    }

                    string componentType = commandData.GetProperty("ComponentType", default(string));
                    // The component ID is remapped under OBASupported_450, the same item type used
                    // for component numbers elsewhere in this handler.
                    long compId =
                        context.AllocateIDIfRequired(
                            RepositoryItemType.OBASupported_450,
                            0,
                            commandData.GetProperty("ComponentId", 0L));

                    // Perform Add of user group
                    AddOBAComponentSecurity(context.Session, dataAccess, componentType, compId, userGroupID);
                    break;
                case RepositoryCommandType.OBA_RemoveComponentUserGroup_MarkDirty: // RemoveUserGroupFromComponent
                    // This resolves the user group the same way as the add case: "UserGroupNum"
                    // first, then "UserGroup" when the result is 0.
                    long removedUserGroupID =
                        context.AllocateIDIfRequired(
                            RepositoryItemType.UserGroup,
                            0,
                            commandData.GetProperty("UserGroupNum", 0L));

                    if (removedUserGroupID == 0L)
                    {
                        removedUserGroupID = context.AllocateIDIfRequired(RepositoryItemType.UserGroup, 0, commandData.GetProperty("UserGroup", 0L));
                    }
                    string removedComponentType = commandData.GetProperty("ComponentType", default(string));
                    long removedCompId =
                        context.AllocateIDIfRequired(
                            RepositoryItemType.OBASupported_450,
                            0,
                            commandData.GetProperty("ComponentId", 0L));

                    // This should find the item if it's present
                    RemoveOBAComponentSecurity(context.Session, dataAccess, removedComponentType, removedCompId, removedUserGroupID);
                    break;
            }

            return results;
        }

        /// <summary>
        /// Adding is idempotent. A row is created only if no existing row for this component
        /// already has the user group, so repeating the command leaves a single row.
        /// </summary>
        private void AddOBAComponentSecurity(
            Session session,
            OBARepositoryDataAccess dataAccess,
            string componentType,
            long componentID,
            long userGroupID)
        {
            // See if the user group has already been added
            bool alreadyHasUserGroup = false;
            foreach (var security in this.GetSecurityForObject(dataAccess, componentType, componentID))
            {
                if (security.usergroupnum == userGroupID)
                {
                    alreadyHasUserGroup = true;
                }
            }

            if (alreadyHasUserGroup == false)
            {
                // Add it if not.
                var record = new obaugxcomponent();
                record.usergroupnum = userGroupID;
                record.obacompnum = componentID;

                dataAccess.CreateOBAConfigurationObject(record);
            }
        }

        /// <summary>
        /// Every row for the component with a matching user group is deleted, so duplicates are all
        /// removed. When nothing matches, nothing happens.
        /// </summary>
        private void RemoveOBAComponentSecurity(
            Session session,
            OBARepositoryDataAccess dataAccess,
            string componentType,
            long componentID,
            long userGroupID)
        {
            // Look for the user group
            foreach (var security in this.GetSecurityForObject(dataAccess, componentType, componentID))
            {
                if (security.usergroupnum == userGroupID)
                {
                    // Remove if found.
                    dataAccess.DeleteOBAConfigurationObject(security);
                }
            }
        }

        /// <summary>
        /// Loads all user-group rows ordered by component number and keeps those whose obacompnum
        /// equals componentID. An unmatched ID gives an empty list.
        /// </summary>
        private List<obaugxcomponent> GetSecurityForObject(OBARepositoryDataAccess dataAccess, string componentType, long componentID)
        {
            List<obaugxcomponent> usergroups = new List<obaugxcomponent>();

            IList<Order> orderBy = new List<Order>()
            {
                Order.AscendingBy.Column(obaugxcomponent.Columns.OBACOMPNUM).End
            };

            foreach (obaugxcomponent userGroupObject in dataAccess.GetAllUserGroupObjects(orderBy))
            {
                if (userGroupObject.obacompnum == componentID)
                {
                    usergroups.Add(userGroupObject);
                }
            }

            return usergroups;
        }

        /// <summary>
        /// Runs only when the command carries an OBAImageContent. The base64 data is decoded,
        /// passed through System.Drawing into a temp file, and stored as a new document. The new
        /// document ID is then written as text into the command's property whose obacompprop equals
        /// ComponentPropertyType.
        /// </summary>
        private void CreateImageContentIfNeeded(
            SaveContext context,
            ServerRepositoryCommandData commandData,
            ExecuteCommandResults results)
        {
            OBAImageContent imageContent = commandData.GetObject<OBAImageContent>();

            if (imageContent != null)
            {
                Guard.VerifyArgumentNotNull(imageContent.fileName, nameof(imageContent.fileName));
                Guard.VerifyArgumentNotNull(imageContent.data, nameof(imageContent.data));
                Guard.VerifyArgumentNotNull<long>(imageContent.ComponentPropertyType, nameof(imageContent.ComponentPropertyType));

                long newId;
                var imagePropertyObject =
                    commandData.GetDataObjects<obacomponentprop>().FirstOrDefault(x => x.obacompprop == imageContent.ComponentPropertyType);

                // A missing target property throws before any temp file or document is created.
                if (imagePropertyObject == null)
                {
                    throw new Exception("Missing image content property");
                }

                var tempFile =
                        CoreUtility.GetTempFileStorage(context.Session).CreateNewTempFile(imageContent.fileName, false);

                // Convert.FromBase64String throws FormatException for text that is not valid
                // base64.
                var data = Convert.FromBase64String(imageContent.data);
                using (var ms = new System.IO.MemoryStream(data, 0, data.Length))
                {
                    ms.Write(data, 0, data.Length);
                    ms.Position = 0;
                    // The bytes are decoded as an image and saved to the temp path, so the stored
                    // file is what System.Drawing writes rather than the raw uploaded bytes.
                    System.Drawing.Image img = System.Drawing.Image.FromStream(ms, true);
                    img.Save(tempFile.FilePath);
                }

                // Create document with the file.
                var pageData = new PageData(tempFile.FilePath);

                // Both the document type and the keyword type are system types looked up for the
                // session's data source.
                DocumentType documentType = DocumentType.GetSystemDocumentType(context.Session.DataSourceName, SystemDocumentTypes.OnBase_ImportedDocuments);
                var storageProperties = new DocumentStorageProperties();

                // Add KeywordTypeProperties
                KeywordType appKeywordType = KeywordType.GetSystemKeywordType(context.Session.DataSourceName, SystemKeywordTypes.OnBase_ApplicationID);
                Keyword keyword = Keyword.CreateNewKeyword(context.Session, appKeywordType);
                // The file name is cut at its first dot. For example, "logo.v2.png" gives
                // "[AppBuilder] logo".
                string keywordValue = "[AppBuilder] " + imageContent.fileName.Split('.')[0];
                // A value longer than MaximumLength is cut to MaximumLength − 1 characters; for
                // example, a limit of 20 keeps the first 19.
                if (keywordValue.Length > appKeywordType.MaximumLength)
                {
                    keywordValue = keywordValue.Substring(0, (int)appKeywordType.MaximumLength - 1);
                }

                keyword.SetValue(keywordValue);
                storageProperties.KeywordProperties.Keywords = new KeywordList() { keyword };

                // Add DocTypeProperties
                storageProperties.DocumentProperties.DocumentType = documentType;

                // Add SystemProperties
                storageProperties.SystemProperties.FileType = documentType.FileType;

                // The import-privilege override is scoped by the using block and ends when the
                // block is left, so it covers only the StoreNewDocument call.
                using (context.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ImportDocument))
                {
                    Document newDocument = new StorageProvider(context.Session).StoreNewDocument(
                        pageData, storageProperties);
                    newId = newDocument.ID;
                    var status = newDocument.Status;
                }

                // The property value becomes the document ID as text. The owning component, mapped
                // under OBASupported_450, is flagged for a client refresh.
                imagePropertyObject.obavalue = newId.ToString();
                results.RefreshClientItem(RepositoryItemType.OBASupported_450, context.AllocateIDIfRequired(RepositoryItemType.OBASupported_450, 0, imagePropertyObject.obacompnum));
            }
        }

        private void AddOrUpdateComponentProperties(
            SaveContext context,
            OBARepositoryDataAccess dataAccess,
            Guid compTypeGuid,
            IEnumerable<obacomponentprop> propertiesToAddOrUpdate,
            ExecuteCommandResults results)
        {
            // Builds a map from component type GUID to (property number → repository item type of
            // the property's source table). For example, an attribute with type G, property 3 and
            // a table mapping to some item type gives map[G][3] = that type. ToDictionary throws
            // if one type lists the same property twice.
            Dictionary<Guid, Dictionary<long, RepositoryItemType>> componentPropertySourceInformation =
                OBASourceComponentAttribute.GetAttributesFromTypes()
                    .GroupBy(attr => attr.ComponentType)
                    .ToDictionary(
                        group => group.Key,
                        group => group.ToDictionary(
                            property => property.ComponentProperty,
                            property => RepositoryItemTypeTableMapping.GetRepositoryItemTypeForTable(property.TableName)));

            foreach (obacomponentprop dbObj in propertiesToAddOrUpdate)
            {
                // Create versus update is decided from the number as received, before the remap
                // below replaces it. Numbers above -1000000 are updated; others are created.
                bool isUpdate = (dbObj.obacomppropnum > -1000000);
                dbObj.obacompnum = context.AllocateIDIfRequired(RepositoryItemType.OBASupported_450, 0, dbObj.obacompnum);
                // Property numbers are remapped under OBASupported_451, separately from component
                // numbers.
                dbObj.obacomppropnum =
                    context.AllocateIDIfRequired(
                        RepositoryItemType.OBASupported_451,
                        0,
                        dbObj.obacomppropnum);

                Dictionary<long, RepositoryItemType> propertiesInformation;
                // The value is remapped only when both the component type and this property appear
                // in the source map. The value must then be integer text for long.Parse; for
                // example, "12" mapped to 305 is stored as "305".
                if (componentPropertySourceInformation.TryGetValue(compTypeGuid, out propertiesInformation) &&
                    propertiesInformation.TryGetValue(dbObj.obacompprop, out var propertyItemType))
                {
                    dbObj.obavalue = context.AllocateIDIfRequired(
                        propertyItemType,
                        0,
                        long.Parse(dbObj.obavalue)).ToString();
                }

                // This runs after the remap, so any resource row is keyed by the mapped property
                // number. When the value moves to a resource, the flag is set and obavalue is
                // cleared, so the full text lives only in obaresource.
                if (this.AddOrUpdateResourceIfNeeded(dbObj, dataAccess))
                {
                    dbObj.flags = FlagUtility.SetFlag(dbObj.flags, ComponentPropertyFlags.ValueIsResource, true);
                    dbObj.obavalue = null;
                }
                else
                {
                    dbObj.flags = FlagUtility.SetFlag(dbObj.flags, ComponentPropertyFlags.ValueIsResource, false);
                }

                // Whitespace-only values are stored as null.
                if (StringUtils.IsNullOrWhitespace(dbObj.obavalue))
                {
                    dbObj.obavalue = null;
                }

                if (isUpdate)
                {
                    dataAccess.UpdateOBAConfigurationObject(dbObj);
                }
                else
                {
                    dataAccess.CreateOBAConfigurationObject(dbObj);
                }

                // The owning component is flagged for a client refresh once per property written.
                results.RefreshClientItem(RepositoryItemType.OBASupported_450, context.AllocateIDIfRequired(RepositoryItemType.OBASupported_450, 0, dbObj.obacompnum));
            }
        }

        /// <summary>
        /// Returns true when the value was stored in an obaresource row, and false when the
        /// property keeps its value inline.
        /// </summary>
        private bool AddOrUpdateResourceIfNeeded(obacomponentprop property, OBARepositoryDataAccess dataAccess)
        {
            bool taggingAsResource;
            // Only the first resource found for the property number decides between create and
            // update.
            obaresource existingResource = dataAccess.GetOBAConfigurationObjectByIDList<obaresource>(obaresource.Columns.OBACOMPPROPNUM,
                    property.obacomppropnum).FirstOrDefault();

            // A value longer than the OBAVALUE column goes to obaresource. A shorter value deletes
            // any existing resource for the property, so a value that shrinks drops its overflow
            // row. A null obavalue counts as a short value.
            if (property.obavalue != null && property.obavalue.Length > obacomponentprop.Columns.OBAVALUE.CharLength)
            {
                var resource = new obaresource();
                resource.obacomppropnum = property.obacomppropnum;
                resource.obaresource_ = property.obavalue;

                if (existingResource == null)
                {
                    dataAccess.CreateOBAConfigurationObject(resource);
                }
                else
                {
                    dataAccess.UpdateOBAConfigurationObject(resource);
                }

                taggingAsResource = true;
            }
            else
            {
                if (existingResource != null)
                {
                    // Deletion is by the OBACOMPPROPNUM column, so it targets the resource rows
                    // for this property number.
                    List<long> ids = new List<long>();
                    ids.Add(existingResource.obacomppropnum);
                    dataAccess.DeleteOBAConfigurationObjectByIDList<obaresource>(obaresource.Columns.OBACOMPPROPNUM, ids);
                }

                taggingAsResource = false;
            }

            return taggingAsResource;
        }

        /// <summary>
        /// Non-positive IDs and IDs with no stored component are ignored, so deleting a missing
        /// component is a no-op.
        /// </summary>
        private void DeleteComponent(OBARepositoryDataAccess dataAccess, long componentID, bool deleteChildComponents, bool refreshSiblingSequenceIDs)
        {
            if (componentID > 0L)
            {
                obacomponent component = dataAccess.GetOBAConfigurationObjectByID<obacomponent>(obacomponent.Columns.OBACOMPNUM.ToString(), componentID);

                if (component != null)
                {
                    DeleteComponent(dataAccess, component, deleteChildComponents, refreshSiblingSequenceIDs);
                }
            }
        }

        /// <summary>
        /// Deletes in a fixed order: resources, properties, user-group rows, child components
        /// (recursively), the component itself, and then sibling renumbering when requested.
        /// </summary>
        private void DeleteComponent(
            OBARepositoryDataAccess dataAccess,
            obacomponent componentToDelete,
            bool deleteChildComponents,
            bool refreshSiblingSequenceIDs)
        {
            var propertiesToDelete = dataAccess.GetOBAConfigurationObjectByIDList<obacomponentprop>(obacomponentprop.Columns.OBACOMPNUM,
                componentToDelete.obacompnum);
            List<long> propIDsToDelete = new List<long>();
            foreach (var prop in propertiesToDelete)
            {
                propIDsToDelete.Add(prop.obacomppropnum);
                var resourcesToDelete = dataAccess.GetOBAConfigurationObjectByIDList<obaresource>(obaresource.Columns.OBACOMPPROPNUM,
                    prop.obacomppropnum);
                List<long> resourceIDsToDelete = new List<long>();
                foreach (var resource in resourcesToDelete)
                {
                    // Resources are identified by their property number, so this list holds
                    // obacomppropnum values for the column-based delete below.
                    resourceIDsToDelete.Add(resource.obacomppropnum);
                }

                if (resourceIDsToDelete.Any())
                {
                    // Delete all columns containing matching IDs in the specified column.
                    dataAccess.DeleteOBAConfigurationObjectByIDList<obaresource>(obaresource.Columns.OBACOMPPROPNUM, resourceIDsToDelete);
                }
            }

            if (propIDsToDelete.Any())
            {
                // Delete all columns containing matching IDs in the specified column.
                dataAccess.DeleteOBAConfigurationObjectByIDList<obacomponentprop>(obacomponentprop.Columns.OBACOMPPROPNUM, propIDsToDelete);
            }

            // User-group rows are deleted by OBACOMPNUM, which also covers a component with no
            // user groups.
            dataAccess.DeleteOBAConfigurationObjectByIDList<obaugxcomponent>(obaugxcomponent.Columns.OBACOMPNUM,
                componentToDelete.obacompnum.AsEnumerable());

            if (deleteChildComponents)
            {
                // Children are found by PARENTNUM and deleted depth-first, so each child's own
                // subtree goes before the child row. Renumbering is turned off for them because
                // all of their siblings are being deleted too.
                foreach (obacomponent component in dataAccess.GetOBAConfigurationObjectByIDList<obacomponent>(obacomponent.Columns.PARENTNUM,
                    componentToDelete.obacompnum))
                {
                    this.DeleteComponent(dataAccess, component, deleteChildComponents, refreshSiblingSequenceIDs: false);
                }
            }

            // The component row is removed only after all dependent rows and children are gone.
            dataAccess.DeleteOBAConfigurationObject(componentToDelete);

            // Fix sequence ids
            if (refreshSiblingSequenceIDs)
            {
                // Children are read after the delete, so the deleted component is not among them;
                // the parent comes from the loaded row. For example, siblings at 1, 2, 3 and 4
                // with 2 deleted are renumbered to 1, 2 and 3.
                var children =
                    dataAccess.GetSeqNumOrderedChildren<obacomponent>(
                        obacomponent.Columns.PARENTNUM,
                        componentToDelete.parentnum);

                for (int index = 0; index < children.Count; index++)
                {
                    var comp = children[index];
                    setSeqNum(comp, index + 1);
                    dataAccess.UpdateOBAConfigurationObject(comp, null, obacomponent.Columns.SEQNUM);
                }
            }
        }

        private static void setSeqNum(obacomponent comp, long newSeqNum)
        {
            comp.seqnum = newSeqNum;
        }
    }
}
