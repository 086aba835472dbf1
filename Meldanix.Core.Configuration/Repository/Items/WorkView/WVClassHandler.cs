/*
 * Moves WorkView class configuration between the database and the configuration repository, in
 * both directions. For serialization, it loads each class row and its related rows into repository
 * item data and relationship lists. For saving, it applies create, update, delete, sequencing and
 * membership commands as configuration row writes. It also issues table and view alter queries for
 * the class, recording the successful ones in an AlterCommandMemento so the rollback path can undo
 * them. Every save-time method shares one SaveContext, which maps client IDs to server IDs through
 * AllocateIDIfRequired and caches class and attribute models between calls.
 */
using Meldanix;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items.WorkView.AlterQueryStructure;
using Meldanix.Core.Configuration.Repository.Items.WorkView.DataObjectContainer;
using Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation;
using Meldanix.Core.Security.CryptoFactory;
using Meldanix.Core.Workview.Data;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Localization;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using System;
using System.Collections.Generic;
using System.Linq;
using Class = Meldanix.Core.Configuration.Repository.Items.WorkView.DataObjectContainer.WVClass;
using IDataObjectHelper = Meldanix.WorkView.IDataObjectHelper;
using AttributeDataType = Meldanix.WorkView.AttributeType;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    #region WVClassHandler Class

    /// <summary>
    /// Registers this handler for WorkViewClass items backed by rmclass rows, naming the classid
    /// and classname columns. It also lists the repository commands the handler declares it
    /// accepts. ExecuteAlterCommand and ExecuteCommand switch on the command type, and a command
    /// with no matching case in either switch writes nothing.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.WorkView, RepositoryItemType.WorkViewClass, typeof(rmclass), "classid", "classname")]
    [RepositoryCommand(RepositoryCommandType.CreateAssociationClass)]
    [RepositoryCommand(RepositoryCommandType.CreateExtensionClass)]
    [RepositoryCommand(RepositoryCommandType.CreateCommand)]
    [RepositoryCommand(RepositoryCommandType.CreateStandardClass)]
    [RepositoryCommand(RepositoryCommandType.UpdateCommand)]
    [RepositoryCommand(RepositoryCommandType.DeleteCommand)]
    [RepositoryCommand(RepositoryCommandType.AddExistingWVActionToWVClass)]
    [RepositoryCommand(RepositoryCommandType.AddExistingWVResourceToWVClass)]
    [RepositoryCommand(RepositoryCommandType.AddUserGroupToWVClass)]
    [RepositoryCommand(RepositoryCommandType.RemoveUserGroupFromWVClass)]
    [RepositoryCommand(RepositoryCommandType.UpdateWVClassViewSequence)]
    [RepositoryCommand(RepositoryCommandType.UpdateWVClassAggregateSequence)]
    [RepositoryCommand(RepositoryCommandType.UpdateWVObjectHeaderFooterSequence)]
    [RepositoryCommand(RepositoryCommandType.UpdateWVClassActionSequence)]
    [RepositoryCommand(RepositoryCommandType.UpdateWVClassAttributeSequence)]
    [RepositoryCommand(RepositoryCommandType.UpdateWVClassDocumentTypes)]
    [RepositoryCommand(RepositoryCommandType.AddUserPositionToClass)]
    [RepositoryCommand(RepositoryCommandType.SetCompositeKeyActiveStatus)]
    internal class WVClassHandler : WVRepositoryItemBase
    {
        public WVClassHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }

        
        /// <summary>
        /// Each related table is loaded once, up front, into a dictionary keyed by class ID. The
        /// loop over rmclass rows then attaches matching entries by lookup. The number of queries
        /// therefore stays fixed however many classes are selected. Only rows passing
        /// BuildInitialSerializeWhereClause are emitted, and each becomes one
        /// ServerRepositoryItemData keyed by its classid.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            var wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            var itemDataList = new RepositoryItemDataList(ItemType);
            // Class attribute rows are sorted by class and then by sequence, and grouped by
            // CLASSID. Serialize only reads them for classes flagged with mismatched IDs, through
            // LoadMisMatchedClassAttributes.
            DynamicQuery classAttributesDynamicQuery = new DynamicQuery();
            classAttributesDynamicQuery.Add(Select.From<rmclassattributes>().End);
            classAttributesDynamicQuery.Add(Order.AscendingBy.Column(rmclassattributes.Columns.CLASSID).End);
            classAttributesDynamicQuery.Add(Order.AscendingBy.Column(rmclassattributes.Columns.SEQUENCEID).End);
            var classAttributes = dataAccess.LoadRelatedDataObjects<rmclassattributes>(rmclassattributes.Columns.CLASSID, classAttributesDynamicQuery);
            var classSecurityAttributes = dataAccess.LoadRelatedDataObjects<rmclasssecurityattribute>(rmclasssecurityattribute.Columns.CLASSID);
            DynamicQuery unityScriptDynamicQuery = new DynamicQuery();
            unityScriptDynamicQuery.Add(Select.From<rmunityscript>().End);
            // Only scripts whose object type is a WorkView class are loaded. OBJECTKEY then holds
            // the owning class ID, so the grouping key lines up with dbObject.classid below.
            unityScriptDynamicQuery.Add(Where.Column(rmunityscript.Columns.OBJECTTYPE).Equals.ConstantValue((long)Meldanix.WorkView.ObjectType.WorkViewClass).End);
            var classUnityScripts = dataAccess.LoadRelatedDataObjects<rmunityscript>(rmunityscript.Columns.OBJECTKEY, unityScriptDynamicQuery);
            var classDisplayProperties = dataAccess.LoadRelatedDataObjects<rmdisplayobjprops>(rmdisplayobjprops.Columns.CLASSID);

            foreach (var dbObject in dataAccess.LoadAll2<rmclass>(this.BuildInitialSerializeWhereClause<rmclass>(context), dataAccess.DataSourceName))
            {
                try
                {
                    var commandData = new ServerRepositoryItemData(dbObject.classid);
                    // When a password is stored, the encrypted value, its init vector data and the
                    // encryption type are blanked on the loaded row before it is added. Only a
                    // HasPassword flag travels with the item. On update, updatePasswordData relies
                    // on this flag contract to keep or replace the stored secret.
                    if (!string.IsNullOrEmpty(dbObject.rmextodbcpassword))
                    {
                        commandData.SetProperty("HasPassword", true);
                        dbObject.rmextodbcpassword = string.Empty;
                        dbObject.initvectordata = string.Empty;
                        dbObject.encryptiontype = 0;
                    }
                    commandData.AddDataObject(dbObject);
                    if (classUnityScripts.TryGetValue(dbObject.classid, out List<rmunityscript> scriptList))
                    {
                        commandData.AddDataObjects(scriptList);
                    }
                    if (classSecurityAttributes.TryGetValue(dbObject.classid, out List<rmclasssecurityattribute> classSecurityAttribute))
                    {
                        commandData.AddDataObjects(classSecurityAttribute);
                    }
                    // A nonzero bmismatchedids marks a class whose class-attribute link IDs differ
                    // from their attribute IDs. For such classes a WVClassData listing those pairs
                    // is attached. Other classes get no such object.
                    if (dbObject.bmismatchedids != default(long))
                    {
                        LoadMisMatchedClassAttributes(classAttributes, dbObject.classid, out var selectedWVClassData);
                        commandData.AddObject(selectedWVClassData);
                    }
                    if (classDisplayProperties.TryGetValue(dbObject.classid, out List<rmdisplayobjprops> classPropsList))
                    {
                        commandData.AddDataObjects(classPropsList);
                    }
                    itemDataList.AddItem(commandData);
                }
                catch (Exception ex)
                {
                    // Logs the failing class ID, then rethrows the same exception. A single bad
                    // class therefore aborts serialization of the whole item type, and no partial
                    // list is returned.
                    ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + dbObject.classid);
                    ConfigurationLog.Write(ex);
                    throw;
                }
            }

            return itemDataList;
        }

        /// <summary>
        /// Builds one relationship list per key, where each entry maps a class ID to related IDs or
        /// elements. Each branch picks its own source table, filter and ordering. A key that
        /// matches no branch is passed to the base implementation unchanged.
        /// </summary>
        public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
        {
            if (relationshipKey == RelationshipKeys.WorkView.Class.Attribute)
            {
                DynamicQuery classAttributesDynamicQuery = new DynamicQuery();
                classAttributesDynamicQuery.Add(Select.From<rmclassattributes>().End);
                classAttributesDynamicQuery.Add(Order.AscendingBy.Column(rmclassattributes.Columns.CLASSID).End);
                classAttributesDynamicQuery.Add(Order.AscendingBy.Column(rmclassattributes.Columns.SEQUENCEID).End);
                // Ordering by class and then by sequence makes each class's attribute IDs come out
                // in their configured display sequence. CLASSID is the parent column and
                // ATTRIBUTEID the child column.
                return CreateRelationshipList<rmclassattributes>(relationshipKey, dataAccess, rmclassattributes.Columns.CLASSID, rmclassattributes.Columns.ATTRIBUTEID, classAttributesDynamicQuery);
            }
            else if (relationshipKey == RelationshipKeys.WorkView.Class.UserGroup)
            {
                var relationshipDataList = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);
                DynamicQuery classUserGroupsDynamicQuery = new DynamicQuery();
                classUserGroupsDynamicQuery.Add(Select.From<rmusergobject>().End);
                // Security rows for user groups are shared across object types, so only rows whose
                // object type is a WorkView class are kept. RMOBJECTKEY then holds the class ID.
                // Each element carries the group number as ID and the rights value.
                classUserGroupsDynamicQuery.Add(Where.Column(rmusergobject.Columns.RMOBJECTTYPE).Equals.ConstantValue((int)Meldanix.WorkView.ObjectType.WorkViewClass).End);
                var id2classUserGroups = dataAccess.LoadRelatedDataObjects<rmusergobject>(rmusergobject.Columns.RMOBJECTKEY, classUserGroupsDynamicQuery);
                foreach (var kvp in id2classUserGroups)
                {
                    var classdata = new RepositoryRelationshipItemData(kvp.Key);
                    classdata.AddRelationships(id2classUserGroups, delegate(Element element, rmusergobject grp)
                                                                                             {
                                                                                                 element["ID"] = grp.usergroupnum;
                                                                                                 element["Rights"] = grp.rights;
                                                                                             });
                    relationshipDataList.AddItem(classdata);
                }
                return relationshipDataList;
            }
            else if (relationshipKey == RelationshipKeys.WorkView.Class.UserGroupsAllowedToDirectlyCreate)
            {
                var relationshipDataList = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);
                DynamicQuery directlyCreateUserGroupDynamicQuery = new DynamicQuery();
                directlyCreateUserGroupDynamicQuery.Add(Select.From<rmusergobject>().End);
                // The same security table is filtered here to the DocumentCreation object type,
                // which lists the groups allowed to create objects of the class directly. Only the
                // group number is written into each element.
                directlyCreateUserGroupDynamicQuery.Add(Where.Column(rmusergobject.Columns.RMOBJECTTYPE).Equals.ConstantValue((long)Meldanix.WorkView.ObjectType.DocumentCreation).End);
                var id2usergobj = dataAccess.LoadRelatedDataObjects<rmusergobject>(rmusergobject.Columns.RMOBJECTKEY, directlyCreateUserGroupDynamicQuery);
                foreach (var kvp in id2usergobj)
                {
                    var classdata = new RepositoryRelationshipItemData(kvp.Key);
                    classdata.AddRelationships(id2usergobj, (element, groupobj) =>
                                                                {
                                                                    element["ID"] = groupobj.usergroupnum;
                                                                });
                    relationshipDataList.AddItem(classdata);
                }
                return relationshipDataList;
            }
            else if (relationshipKey == RelationshipKeys.WorkView.Class.Filter)
            {
                return CreateRelationshipList<rmfilter>(relationshipKey, dataAccess, rmfilter.Columns.CLASSID, rmfilter.Columns.FILTERID);
            }
            else if (relationshipKey == RelationshipKeys.WorkView.Class.ClassSecurityAttributes)
            {
                var relationshipDataList = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);
                // Unlike the ID-only branches, this one writes full elements. Each element carries
                // the security attribute ID together with its sequence, token name, data address,
                // operator and flags, so the client receives the full rule rather than a
                // reference.
                var id2classSecurityAttributes = dataAccess.LoadRelatedDataObjects<rmclasssecurityattribute>(rmclasssecurityattribute.Columns.CLASSID);
                foreach (var kvp in id2classSecurityAttributes)
                {
                    var classdata = new RepositoryRelationshipItemData(kvp.Key);
                    classdata.AddRelationships(id2classSecurityAttributes, (element, classSecAttr) =>
                                                                  {
                                                                      element["ID"] = classSecAttr.classsecurityattributeid;
                                                                      element[rmclasssecurityattribute.Columns.SEQUENCEID] = classSecAttr.sequenceid;
                                                                      element[rmclasssecurityattribute.Columns.TOKENNAME] = classSecAttr.tokenname;
                                                                      element[rmclasssecurityattribute.Columns.DATAADDRESS] = classSecAttr.dataaddress;
                                                                      element[rmclasssecurityattribute.Columns.RMOPERATOR] = classSecAttr.rmoperator;
                                                                      element[rmclasssecurityattribute.Columns.FLAGS] = classSecAttr.flags;
                                                                  });
                    relationshipDataList.AddItem(classdata);
                }
                return relationshipDataList;
            }
            else if (relationshipKey == RelationshipKeys.WorkView.Class.ClassFolderAssociation)
            {
                DynamicQuery classFolderAssociationDynamicQuery = new DynamicQuery();
                classFolderAssociationDynamicQuery.Add(Select.From<rmclassxfolder>().End);
                classFolderAssociationDynamicQuery.Add(Order.AscendingBy.Column(rmclassxfolder.Columns.SEQUENCEID).End);
                // Folder associations are ordered by SEQUENCEID so each class lists them in
                // configured order, keyed from CLASSID to CLASSXFOLDERID.
                return CreateRelationshipList<rmclassxfolder>(relationshipKey, dataAccess, rmclassxfolder.Columns.CLASSID, rmclassxfolder.Columns.CLASSXFOLDERID, classFolderAssociationDynamicQuery);
            }
            else if (relationshipKey == RelationshipKeys.WorkView.Class.DocFolder)
            {
                DynamicQuery docFolderDynamicQuery = new DynamicQuery();
                docFolderDynamicQuery.Add(Select.From<rmdocfolder>().End);
                docFolderDynamicQuery.Add(Order.AscendingBy.Column(rmdocfolder.Columns.SEQUENCEID).End);
                // Document folders are sorted by SEQUENCEID, so each class lists its DOCFOLDERID
                // values in their configured order.
                return CreateRelationshipList<rmdocfolder>(relationshipKey, dataAccess, rmdocfolder.Columns.CLASSID, rmdocfolder.Columns.DOCFOLDERID, docFolderDynamicQuery);
            }
            else if (relationshipKey == RelationshipKeys.WorkView.Class.DocumentType_Upload)
            {
                DynamicQuery classDocTypeDynamicQuery = new DynamicQuery();
                classDocTypeDynamicQuery.Add(Select.From<rmclassdoctype>().End);
                classDocTypeDynamicQuery.Add(Order.AscendingBy.Column(rmclassdoctype.Columns.SEQUENCEID).End);
                // Upload document types are related through ITEMTYPENUM, which is the document
                // type ID, and are ordered by SEQUENCEID. This is the same order that
                // handleclassUpdateDocumentType writes.
                return CreateRelationshipList<rmclassdoctype>(relationshipKey, dataAccess, rmclassdoctype.Columns.CLASSID, rmclassdoctype.Columns.ITEMTYPENUM, classDocTypeDynamicQuery);
            }
            else if (relationshipKey == RelationshipKeys.WorkView.Class.ClassAggregate)
            {
                DynamicQuery classAggregateDynamicQuery = new DynamicQuery();
                classAggregateDynamicQuery.Add(Select.From<rmclasstrigger>().End);
                classAggregateDynamicQuery.Add(Order.AscendingBy.Column(rmclasstrigger.Columns.SEQUENCEID).End);
                // Class aggregates are stored as rmclasstrigger rows, ordered by SEQUENCEID and
                // keyed from CLASSID to CLASSTRIGGERID.
                return CreateRelationshipList<rmclasstrigger>(relationshipKey, dataAccess, rmclasstrigger.Columns.CLASSID, rmclasstrigger.Columns.CLASSTRIGGERID, classAggregateDynamicQuery);
            }
            else if (relationshipKey == RelationshipKeys.WorkView.Class.Action)
            {
                // Actions are not linked to a class directly; they are linked to the class's
                // default V3 screen. Screen-to-action IDs are loaded ordered by screen and
                // sequence, and duplicate action IDs per screen are dropped. For example, screen
                // 10 holding actions 5, 7, 5 yields 5 and 7. Classes with no default screen are
                // left out entirely. A class whose default screen has no actions gets an item with
                // no relationships.
                var wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
                var relationshipDataList = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);
                Dictionary<long, long> classId2DefaultScreenId = wvDataAccess.GetClassID2DefaultV3ScreenID();
                DynamicQuery screenActionDynamicQuery = new DynamicQuery();
                screenActionDynamicQuery.Add(Select.From<rmscreenaction>().End);
                screenActionDynamicQuery.Add(Order.AscendingBy.Column(rmscreenaction.Columns.SCREENID).End);
                screenActionDynamicQuery.Add(Order.AscendingBy.Column(rmscreenaction.Columns.SEQUENCEID).End);
                var screenId2ActionIds = dataAccess.LoadRelationshipIDs<rmscreenaction>(rmscreenaction.Columns.SCREENID, rmscreenaction.Columns.ACTIONID, screenActionDynamicQuery);
                var screenId2DistinctActionIds = new Dictionary<long, List<long>>();
                foreach (var kvp in screenId2ActionIds)
                {
                    screenId2DistinctActionIds.Add(kvp.Key, kvp.Value.Distinct().ToList());
                }
                foreach (var dbClass in dataAccess.LoadAll2<rmclass>(this.BuildInitialSerializeWhereClause<rmclass>(context), dataAccess.DataSourceName))
                {
                    if (classId2DefaultScreenId.TryGetValue(dbClass.classid, out long defaultScreenId))
                    {
                        var classdata = new RepositoryRelationshipItemData(dbClass.classid);
                        if (screenId2DistinctActionIds.TryGetValue(defaultScreenId, out List<long> actionIds))
                        {
                            classdata.AddRelationships(actionIds);
                        }
                        relationshipDataList.AddItem(classdata);
                    }
                }
                return relationshipDataList;
            }
            else if (relationshipKey == RelationshipKeys.WorkView.Class.WsdlInfo)
            {
                DynamicQuery wsdlInfoDynamicQuery = new DynamicQuery();
                wsdlInfoDynamicQuery.Add(Select.From<rmwsdlinfo>().End);
                wsdlInfoDynamicQuery.Add(Where.Column(rmwsdlinfo.Columns.OBJECTTYPE).Equals.ConstantValue((long)Meldanix.WorkView.ObjectType.WorkViewClass).End);
                // LoadRelationshipIDs maps each class ID held in OBJECTID to its WSDLCONFIGID
                // values. Only rows typed as WorkView class are kept, since the table also serves
                // other object types.
                var id2wsdlInfo = dataAccess.LoadRelationshipIDs<rmwsdlinfo>(rmwsdlinfo.Columns.OBJECTID, rmwsdlinfo.Columns.WSDLCONFIGID, wsdlInfoDynamicQuery);
                return CreateRelationshipList(relationshipKey, id2wsdlInfo);
            }
            else if (relationshipKey == RelationshipKeys.WorkView.Class.LobInfo)
            {
                DynamicQuery lobInfoDynamicQuery = new DynamicQuery();
                lobInfoDynamicQuery.Add(Select.From<rmlobinfo>().End);
                lobInfoDynamicQuery.Add(Where.Column(rmlobinfo.Columns.OBJECTTYPE).Equals.ConstantValue((long)Meldanix.WorkView.ObjectType.WorkViewClass).End);
                // LOB configuration links are read the same way as WSDL links, mapping each class
                // ID held in OBJECTID to its LOBCONFIGID values.
                var id2lobInfos = dataAccess.LoadRelationshipIDs<rmlobinfo>(rmlobinfo.Columns.OBJECTID, rmlobinfo.Columns.LOBCONFIGID, lobInfoDynamicQuery);
                return CreateRelationshipList(relationshipKey, id2lobInfos);
            }
            else if (relationshipKey == RelationshipKeys.WorkView.Class.ConstraintSet)
            {
                // Constraint sets need no ordering, so the plain overload is used with CLASSID as
                // parent and CONSTRAINTSETID as child.
                return CreateRelationshipList<rmconstraintset>(relationshipKey, dataAccess, rmconstraintset.Columns.CLASSID, rmconstraintset.Columns.CONSTRAINTSETID);
            }
            else if (relationshipKey == RelationshipKeys.WorkView.Class.ObjectHeadFoot)
            {
                DynamicQuery objHeadFootDynamicQuery = new DynamicQuery();
                objHeadFootDynamicQuery.Add(Select.From<rmobjheadfoot>().End);
                objHeadFootDynamicQuery.Add(Order.AscendingBy.Column(rmobjheadfoot.Columns.SEQUENCEID).End);
                // Object headers and footers are ordered by SEQUENCEID, which
                // UpdateClassObjectHeaderSequence rewrites.
                return CreateRelationshipList<rmobjheadfoot>(relationshipKey, dataAccess, rmobjheadfoot.Columns.CLASSID, rmobjheadfoot.Columns.OBJHEADFOOTID, objHeadFootDynamicQuery);
            }
            else if (relationshipKey == RelationshipKeys.WorkView.Class.Resources)
            {
                DynamicQuery classResourceDynamicQuery = new DynamicQuery();
                classResourceDynamicQuery.Add(Select.From<rmresourcexresource>().End);
                // Resource links are shared across parent types, so only rows whose parent type is
                // a WorkView class are kept. For these rows PARENTRESOURCEID holds the class ID.
                classResourceDynamicQuery.Add(Where.Column(rmresourcexresource.Columns.PARENTTYPE).Equals.ConstantValue((long)Meldanix.WorkView.ObjectType.WorkViewClass).End);
                classResourceDynamicQuery.Add(Order.AscendingBy.Column(rmresourcexresource.Columns.PARENTRESOURCEID).End);
                return CreateRelationshipList<rmresourcexresource>(relationshipKey, dataAccess, rmresourcexresource.Columns.PARENTRESOURCEID, rmresourcexresource.Columns.RESOURCEID, classResourceDynamicQuery);
            }

            return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
        }

        /// <summary>
        /// Runs the database structure side of a command: tables, instance views and linked server
        /// views. It first resolves server IDs and the cached class model, then stores the class
        /// and application ID in the memento. Queries that succeed are appended to
        /// alterQueryMemento.SuccessfulAlterQueries, which RollBackAlterCommand later replays in
        /// reverse through RollBackAlterQueries.
        /// </summary>
        public override void ExecuteAlterCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData, AlterCommandMemento alterQueryMemento)
        {
            var wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            var dbClass = commandData.GetDataObject<rmclass>();
            Class wvClass;
            // A missing AppID property yields 0, which is passed to AllocateIDIfRequired like any
            // other ID.
            long appId = context.AllocateIDIfRequired(RepositoryItemType.WorkViewApplication, 0, commandData.GetProperty("AppID", 0L));
            if (dbClass != null)
            {
                // The class ID and the extended class ID are mapped before
                // AllocateWVClassIfRequired builds the model. The cached Class therefore refers to
                // server IDs, which later code uses to find the base class.
                dbClass.classid = context.AllocateIDIfRequired(RepositoryItemType.WorkViewClass, 0, dbClass.classid); 
                dbClass.extendsclassid = context.AllocateIDIfRequired(RepositoryItemType.WorkViewClass, 0, dbClass.extendsclassid);
                wvClass = context.AllocateWVClassIfRequired(dbClass);
            }
            else
            {
                // Without an rmclass row in the payload, the class is identified only by the
                // ClassID property, and its model is loaded through the data access.
                long classId = context.AllocateIDIfRequired(RepositoryItemType.WorkViewClass, 0, commandData.GetProperty("ClassID", 0L));
                wvClass = context.AllocateWVClassIfRequired(classId, wvDataAccess);

            }
            // DeleteClassAlterCommnad reads ApplicationID from the memento to scope position
            // deletes. RollBackAlterCommand reads both values, so they are set before any branch
            // runs.
            alterQueryMemento.WVClass = wvClass;
            alterQueryMemento.ApplicationID = appId;

            switch (command)
            {
                case RepositoryCommandType.CreateExtensionClass:
                    addExtensionClass(context, wvClass, alterQueryMemento, commandData);
                    break;
                case RepositoryCommandType.CreateStandardClass:
                    addStandardClass(wvClass, context, alterQueryMemento);
                    break;
                case RepositoryCommandType.CreateAssociationClass:
                    // The association path builds its own model from the payload row, so this
                    // command needs an rmclass row in its data.
                    addAssociationClass(context, dbClass, appId, commandData, alterQueryMemento);
                    break;
                case RepositoryCommandType.DeleteCommand:
                    DeleteClassAlterCommnad(wvClass, context, alterQueryMemento);
                    break;
                case RepositoryCommandType.UpdateCommand:
                    //if this update call is coming in as a result from linked server attributes update we will get linked server external attributes
                    //For linked server external classes, alter the view to match the attributes of the linked server.
                    IList<rmclass> applicableClasses;
                    // Only linked server external classes and ODBC external classes do anything on
                    // update. A linked server class gets its view rebuilt, but only when the
                    // payload carries rmattribute rows. An ODBC class gets any leftover linked
                    // server view dropped. Every other class type has no alter work on update.
                    WVClassType classType = WVUtilities.GetClassType(wvClass, wvDataAccess, context, out applicableClasses);
                    if (classType == WVClassType.LinkedServerExternalClass)
                    {
                        IEnumerable<rmattribute> linkedServerExternalAttributes = commandData.GetDataObjects<rmattribute>();
                        if (linkedServerExternalAttributes != null && linkedServerExternalAttributes.Count() > 0)
                        {

                            UpdateLinkedServerExternalClassView(wvClass, context, alterQueryMemento, linkedServerExternalAttributes);
                        }
                    }
                    else if (classType == WVClassType.ODBCExternalClass)
                    {
                        deleteLinkedServerExternalViewIfPresent(wvClass, context, alterQueryMemento);
                    }
                    break;
            }
        }


        /// <summary>
        /// Checks application and class locks using the IDs as sent, without AllocateIDIfRequired
        /// mapping. The application check runs only for a positive AppID, and an error from it is
        /// returned at once. Otherwise the class check always runs, and its result, which may be
        /// null, is the answer.
        /// </summary>
        public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            var dbClass = commandData.GetDataObject<rmclass>();
            long appId = commandData.GetProperty("AppID", 0L);
            long classId = 0;
            if (dbClass != null)
            {
                classId = dbClass.classid;
            }
            else
            {
                classId = commandData.GetProperty("ClassID", 0L);
            }

            if (appId > 0)
            {
                var validationResultApp = ApplicationLockValidation.ValidateApplication(wvDataAccess, appId);
                if (validationResultApp != null)
                {
                    return validationResultApp;
                }
            }
            return ApplicationLockValidation.ValidateClass(wvDataAccess, classId);
        }


        /// <summary>
        /// Applies only to linked server external classes. It looks for any cached attribute whose
        /// index type is Unique or UniqueRequired. When none exists, it writes an error to the
        /// error viewer but does not throw, so the save carries on.
        /// </summary>
        internal static void PerformLinkedServerUniqueIndexValidations(WVRepositoryDataAccess dataAccess, Class wvClass, SaveContext context)
        {
            IList<rmclass> applicableClasses = null;
            var classType = WVUtilities.GetClassType(wvClass, dataAccess, context, out applicableClasses);
            if (classType == WVClassType.LinkedServerExternalClass)
            {
                var attributes = context.AllocateWVAttributeIfRequired(wvClass.ID, dataAccess);
                bool hasUniqueIndex = false;

                foreach (var attribute in attributes)
                {
                    if (attribute.DataObject.indextype == (long)IndexType.Unique || attribute.DataObject.indextype == (long)IndexType.UniqueRequired)
                    {
                        hasUniqueIndex = true;
                        break;
                    }
                }

                if (!hasUniqueIndex)
                {
                    ErrorViewerWriter.Write(0,
                        String.Format("ObjectId column may not be present in linked server external view 'rmObjectInstance{0}', Please verify you have unique index set for linked server external class '{1}'",
                        wvClass.ID,
                        wvClass.Name)
                        , Microsoft.Extensions.Logging.LogLevel.Error);
                }
            }
        }

        /// <summary>
        /// For a new association class, the association class attributes are rolled back first.
        /// Recorded alter queries are then reversed only when at least one succeeded. An empty
        /// memento therefore makes this a no-op for other commands.
        /// </summary>
        public override void RollBackAlterCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData, AlterCommandMemento memento)
        {
            WVRepositoryDataAccess wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            if (command == RepositoryCommandType.CreateAssociationClass)
            {
                wvDataAccess.RollBackAssociationClassAttributes(context, memento.WVClass, memento.ApplicationID);
            }
            if (memento.SuccessfulAlterQueries.Count > 0)
            {
                wvDataAccess.RollBackAlterQueries(memento.SuccessfulAlterQueries);
            }
        }

        /// <summary>
        /// Applies configuration row changes for every command this handler supports. IDs are
        /// resolved first, then password fields are handled, then the command switch runs. The
        /// result stays ExecuteCommandResults.None unless display properties were written, in which
        /// case the client is told to refresh this class.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, System.Threading.CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            ExecuteCommandResults result = ExecuteCommandResults.None;

            var dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            rmclass cls = commandData.GetDataObject<rmclass>();
            long appId = context.AllocateIDIfRequired(RepositoryItemType.WorkViewApplication, 0, commandData.GetProperty("AppID", 0L));
            if (cls != null)
            {
                // Every class reference on the row is mapped, not just classid: the extended
                // class, the attribute key type and the external extension class. Unmapped client
                // IDs would otherwise be stored verbatim.
                cls.classid = context.AllocateIDIfRequired(RepositoryItemType.WorkViewClass, 0, cls.classid);
                cls.extendsclassid = context.AllocateIDIfRequired(RepositoryItemType.WorkViewClass, 0, cls.extendsclassid);
                cls.attrkeytypeid = context.AllocateIDIfRequired(RepositoryItemType.WorkViewAttributeKeyType, 0, cls.attrkeytypeid);
                cls.exextendedclassid = context.AllocateIDIfRequired(RepositoryItemType.WorkViewClass, 0, cls.exextendedclassid);
            }
            else
            {
                // With no row in the payload, a fresh rmclass carrying only the class ID and key
                // type ID is built. Commands that only need the ID can then share the same code
                // path.
                cls = new rmclass();
                cls.classid = context.AllocateIDIfRequired(RepositoryItemType.WorkViewClass, 0, commandData.GetProperty("ClassID", 0L));

                cls.attrkeytypeid = context.AllocateIDIfRequired(RepositoryItemType.WorkViewAttributeKeyType, 0, cls.attrkeytypeid);     
            }

            long classId = cls.classid;
            // Create encrypts whatever password the payload holds. Update goes through
            // updatePasswordData, which either re-encrypts or copies the stored values back.
            // Without that step, the blanked fields sent out by Serialize would be written over
            // the stored password.
            if (command == RepositoryCommandType.CreateCommand)
            {
                encryptPasswordData(dataAccess.DataSourceName, cls);
            }
            else if (command == RepositoryCommandType.UpdateCommand)
            {
                updatePasswordData(commandData, dataAccess, cls);
            }

            switch (command)
            {
                case RepositoryCommandType.CreateStandardClass:
                case RepositoryCommandType.CreateExtensionClass:
                case RepositoryCommandType.CreateAssociationClass:
                case RepositoryCommandType.CreateCommand:
                    // All four create commands share the same two writes: inserting the class row
                    // and linking it to the application at the end of its sequence.
                    addClassCommand(cls, appId, dataAccess);
                    if (updateDisplayObjectProps(context, classId, commandData, dataAccess))
                    {
                        result = new ExecuteCommandResults();
                        result.RefreshClientItem(RepositoryItemType.WorkViewClass, classId);
                    }
                    break;
                case RepositoryCommandType.UpdateCommand:
                    try
                    {
                        // Security attribute rows in the payload are merged into the stored ones.
                        // When there are none, all stored rows for the class are deleted only if
                        // IsDelete is true. Otherwise the stored rows are left untouched.
                        IEnumerable<rmclasssecurityattribute> classSecurityAttributes = commandData.GetDataObjects<rmclasssecurityattribute>();
                        if (classSecurityAttributes != null && classSecurityAttributes.Count() > 0)
                        {
                            AddOrUpdateClassSecurityAttributes(dataAccess, classSecurityAttributes, cls.classid);
                        }
                        else if(commandData.GetProperty("IsDelete", false))
                        {
                            dataAccess.DeleteWVConfigurationObjectByIDList<rmclasssecurityattribute>(rmclasssecurityattribute.Columns.CLASSID, cls.classid.AsEnumerable());
                        }
                        if (updateDisplayObjectProps(context, classId, commandData, dataAccess))
                        {
                            result = new ExecuteCommandResults();
                            result.RefreshClientItem(RepositoryItemType.WorkViewClass, classId);
                        }
                        // The class row itself is written only after its security attributes and
                        // display properties. Any exception in the block is reported as one update
                        // failure for this class.
                        dataAccess.UpdateWVConfigurationObject(cls);
                    }
                    catch (Exception e)
                    {
                        // The new exception carries only the localized text with the class name,
                        // ID and original message. The original exception is not attached as its
                        // inner exception.
                        throw new Exception(Strings.GetString("STR_RC_WV_UPDATECLASS_EXCEPTION", cls.classname, cls.classid, e.Message));
                    }
                    break;
                case RepositoryCommandType.AddExistingWVActionToWVClass:
                    AddExistingWVActionToWVClass(context, commandData);
                    break;
                case RepositoryCommandType.AddExistingWVResourceToWVClass:
                    AddExistingWVResourceToWVClass(context, commandData);
                    break;
                case RepositoryCommandType.DeleteCommand:
                    // The ClassID property is mapped again here instead of using cls. After the
                    // delete, the remaining classes of the application are renumbered so their
                    // sequence has no gap.
                    DeleteClass(context.AllocateIDIfRequired(RepositoryItemType.WorkViewClass, 0, commandData.GetProperty("ClassID", 0L)), appId, dataAccess, new RepositoryDataAccess(context.Session));
                    RefreshApplicationClassSequenceIds(appId, dataAccess);
                    break;
                case RepositoryCommandType.AddUserPositionToClass:
                    {
                        // Replaces the whole set of DocumentCreation security entries for the
                        // class. All existing entries are deleted, then one is added per ID in
                        // UserGroupIDs. An empty array therefore clears every entry. The group IDs
                        // are used as sent, without mapping.
                        var positionClassId = context.AllocateIDIfRequired(RepositoryItemType.WorkViewClass, 0, commandData.GetProperty("ClassID", 0L));
                        var userPositions = commandData.GetInt64ArrayProperty("UserGroupIDs");

                        WVRepositoryItemBase.DeleteSecurityEntries(dataAccess, (long)Meldanix.WorkView.ObjectType.DocumentCreation, positionClassId);
                        foreach (var userGroup in userPositions)
                        {
                            WVRepositoryItemBase.UpdateOrAddSecurityEntry(dataAccess, (long)Meldanix.WorkView.ObjectType.DocumentCreation, positionClassId, userGroup);
                        }
                    }
                    break;
                case RepositoryCommandType.AddUserGroupToWVClass:
                    // Group membership is applied to the class and also to its default screen,
                    // taken from the DefaultScreenID property. This keeps the two in step. Removal
                    // below follows the same pair.
                    AddUserGroupToItem(context, commandData, (long)Meldanix.WorkView.ObjectType.WorkViewClass, RepositoryItemType.WorkViewClass, "ClassID");
                    AddUserGroupToItem(context, commandData, (long)Meldanix.WorkView.ObjectType.WorkViewScreen, RepositoryItemType.WorkViewScreen, "DefaultScreenID");
                    break;

                case RepositoryCommandType.RemoveUserGroupFromWVClass:
                    RemoveUserGroupFromItem(context, commandData, (long)Meldanix.WorkView.ObjectType.WorkViewClass, RepositoryItemType.WorkViewClass, "ClassID");
                    RemoveUserGroupFromItem(context, commandData, (long)Meldanix.WorkView.ObjectType.WorkViewScreen, RepositoryItemType.WorkViewScreen, "DefaultScreenID");
                    break;                
                case RepositoryCommandType.UpdateWVClassDocumentTypes:
                    {
                        long docTypeClassId = context.AllocateIDIfRequired(RepositoryItemType.WorkViewClass, 0, commandData.GetProperty("ClassID", 0L));
                        // Every document type ID is mapped, and the array order becomes the stored
                        // sequence. An empty array means no document types, so every
                        // rmclassdoctype row for the class is deleted.
                        long[] docTypeIds = commandData.GetInt64ArrayProperty("IDList").Select(id => context.AllocateIDIfRequired(RepositoryItemType.DocumentType, 0, id)).ToArray();
                        if (docTypeIds.Length != 0)
                        {
                            handleclassUpdateDocumentType(dataAccess, docTypeClassId, docTypeIds);
                        }
                        else
                        {
                            IModifierQuery deleteQuery = Delete<rmclassdoctype>
                                .Where
                                    .Column(rmclassdoctype.Columns.CLASSID)
                                    .Equals
                                    .ConstantValue(docTypeClassId)
                                .EndQuery;

                            dataAccess.DeleteWVConfigurationObjects<rmclassdoctype>(deleteQuery, dataAccess.DataSourceName);
                        }
                    }
                    break;

                case RepositoryCommandType.UpdateWVClassAttributeSequence:
                    UpdateclassAttributeSequence(context, commandData);
                    break;

                case RepositoryCommandType.UpdateWVClassAggregateSequence:
                    UpdateClassAggregateSequence(context, commandData);
                    break;
                case RepositoryCommandType.UpdateWVObjectHeaderFooterSequence:
                    UpdateClassObjectHeaderSequence(context, commandData);
                    break;

                case RepositoryCommandType.UpdateWVClassViewSequence:
                    UpdateclassViewSequence(context, commandData);
                    break;

                case RepositoryCommandType.UpdateWVClassActionSequence:
                    UpdateclassActionSequence(context, commandData);
                    break;

                case RepositoryCommandType.SetUnityClassDocumentPermission:
                    // Unity script event state is stored per object type, so the class object type
                    // is passed to select the class's scripts.
                    SetUnityScriptEventActiveStatus(Meldanix.WorkView.ObjectType.WorkViewClass, context, commandData);
                    break;

                case RepositoryCommandType.ClearUnityClassDocumentPermission:
                    DeleteUnityScriptEvent(Meldanix.WorkView.ObjectType.WorkViewClass, context, commandData);
                    break;

                case RepositoryCommandType.SetCompositeKeyActiveStatus:
                    {
                        // Each payload attribute gets its mapped ID before its data object is
                        // collected. The external class keys table is then created from the class
                        // row and these key attributes on the session's data source.
                        List<rmattribute> keyAttributes = new List<rmattribute>();
                        Class keyClass = new Class(cls);
                        IDataObjectHelper objectHelper = ServiceProvider.GetRequiredService<IDataObjectHelper>();
                        foreach (rmattribute atr in commandData.GetDataObjects<rmattribute>())
                        {
                            IAttribute wvAttr = new Meldanix.WorkView.Core.Attribute(dataAccess.DataSourceName, atr, objectHelper);
                            wvAttr.ID = context.AllocateIDIfRequired(RepositoryItemType.WorkViewAttribute, 0, atr.attributeid);
                            keyAttributes.Add(wvAttr.DataObject);
                        }
                        ServiceProvider.GetRequiredService<IWorkViewTableFactory>().CreateExternalClassKeysTable(context.Session.DataSourceName, keyClass.DataObject, keyAttributes);
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns true exactly when the payload carries any display properties, whether or not a
        /// row was actually written. Each property is matched to a stored row of this class by
        /// context type and context ID as sent. A match is edited in place; otherwise the payload
        /// object itself is used.
        /// </summary>
        private bool updateDisplayObjectProps(SaveContext context, long classId, ServerRepositoryCommandData commandData, WVRepositoryDataAccess dataAccess)
        {
            IEnumerable<rmdisplayobjprops> displayProps = commandData.GetDataObjects<rmdisplayobjprops>();
            if (displayProps.Count() > 0)
            {
                var repositoryDataAccess = context.GetDataAccess<RepositoryDataAccess>();
                DynamicQuery displayPropsDynamicQuery = new DynamicQuery();
                displayPropsDynamicQuery.Add(Select.From<rmdisplayobjprops>().End);
                displayPropsDynamicQuery.Add(Where.Column(rmdisplayobjprops.Columns.CLASSID).Equals.ConstantValue(classId).End);
                IEnumerable<rmdisplayobjprops> existingProps = repositoryDataAccess.LoadAll2<rmdisplayobjprops>(displayPropsDynamicQuery, dataAccess.DataSourceName);
                foreach (var currentProp in displayProps)
                {
                    rmdisplayobjprops displayProp = currentProp;
                    rmdisplayobjprops existingProp = existingProps.FirstOrDefault(x => x.contexttype == currentProp.contexttype && currentProp.contextid == x.contextid);
                    if (existingProp != null)
                    {
                        displayProp = existingProp;
                    }

                    // The meaning of contextid depends on context type: a class ID for Class, a
                    // filter ID for Filter and FilterBar. Any other type throws
                    // NotSupportedException. That stops processing of the remaining properties and
                    // fails the command.
                    switch ((ContextType)displayProp.contexttype)
                    {
                        case ContextType.Class:
                            displayProp.contextid = context.AllocateIDIfRequired(RepositoryItemType.WorkViewClass, 0, currentProp.contextid);
                            break;
                        case ContextType.Filter:
                        case ContextType.FilterBar:
                            displayProp.contextid = context.AllocateIDIfRequired(RepositoryItemType.WorkViewFilter, 0, currentProp.contextid);
                            break;
                        default:
                            throw new NotSupportedException("Unsupported display property context type: " + displayProp.contexttype);
                    }

                    displayProp.classid = context.AllocateIDIfRequired(RepositoryItemType.WorkViewClass, 0, currentProp.classid);
                    displayProp.screenid = context.AllocateIDIfRequired(RepositoryItemType.WorkViewScreen, 0, currentProp.screenid);
                    // A screen ID of zero acts as a delete marker. A new row is inserted only if
                    // it has no ID yet and a nonzero screen; a new row with screen zero is
                    // skipped. An existing row is updated when its screen is nonzero and deleted
                    // when it is zero. For example, a stored row sent back with screen 0 is
                    // removed.
                    if (displayProp.IsNew)
                    {
                        if (displayProp.displayobjpropid <= 0 && displayProp.screenid != 0)
                        {
                            displayProp.displayobjpropid = dataAccess.GenerateWorkViewID(TableDefinitionManager.GetTableDefinition<rmdisplayobjprops>(false).TableName);
                            dataAccess.CreateWVConfigurationObject(displayProp);
                        }
                    }
                    else if (displayProp.screenid != 0)
                    {
                        dataAccess.UpdateWVConfigurationObject(displayProp);
                    }
                    else
                    {
                        dataAccess.DeleteWVConfigurationObject(displayProp);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Convenience overload that determines the class type first and then delegates.
        /// </summary>
        internal static void DeleteClassAlterCommnad(Class wvClass, SaveContext context, AlterCommandMemento alterQueryMemento)
        {
            IList<rmclass> applicableClasses = null;
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            WVClassType classType = WVUtilities.GetClassType(wvClass, dataAccess, context, out applicableClasses);
            DeleteClassAlterCommnad(wvClass, context, alterQueryMemento, classType);
        }

        /// <summary>
        /// Removes the class's application positions for the memento's application and all of its
        /// display properties. If the class is still linked to more than one application, it stops
        /// there. Otherwise it deletes filter structures and queues drops by class type, then runs
        /// the queued queries into the memento. Finally it evicts the class from the context cache.
        /// Class types other than the three handled queue nothing.
        /// </summary>
        internal static void DeleteClassAlterCommnad(Class wvClass, SaveContext context, AlterCommandMemento alterQueryMemento, WVClassType classType)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            List<AlterQuery> structuredAlterDbQuery = new List<AlterQuery>();
            IAttribute[] classAttributes = context.AllocateWVAttributeIfRequired(wvClass.ID, dataAccess);

            IModifierQuery deletePositionsQuery = Delete<rmappclasspositions>
                .Where
                    .Column(rmappclasspositions.Columns.CLASSID)
                    .Equals
                    .ConstantValue(wvClass.ID)
                    .And
                    .Column(rmappclasspositions.Columns.APPLICATIONID)
                    .Equals
                    .ConstantValue(alterQueryMemento.ApplicationID)
                .EndQuery;
            dataAccess.DeleteWVConfigurationObjects<rmappclasspositions>(deletePositionsQuery, dataAccess.DataSourceName);

            IModifierQuery deleteDisplayPropsQuery = Delete<rmdisplayobjprops>
                .Where
                    .Column(rmdisplayobjprops.Columns.CLASSID)
                    .Equals
                    .ConstantValue(wvClass.ID)
                .EndQuery;
            dataAccess.DeleteWVConfigurationObjects<rmdisplayobjprops>(deleteDisplayPropsQuery, dataAccess.DataSourceName);

            //the class is still used by another application, so its tables and views stay.
            if (dataAccess.GetWVConfigurationObjectsCount<rmapplicationclasses>(rmapplicationclasses.Columns.CLASSID, wvClass.ID) > 1)
            {
                return;
            }

            foreach (rmfilter filter in dataAccess.GetWVConfigurationObjects<rmfilter>(rmfilter.Columns.CLASSID, wvClass.ID))
            {
                WVFilterHandler.DeleteFilterAlterCommand(context, filter);
            }

            switch (classType)
            {
                // An extension class owns its own table, and it also contributes columns to its
                // base class's instance view. So both the table drop and the removal of those
                // columns from the base view are queued.
                case WVClassType.ExtensionClass:
                    {
                        Class baseClass = context.AllocateWVClassIfRequired(wvClass.ExtendsClassID, dataAccess);
                        IAttribute[] baseAttributes = context.AllocateWVAttributeIfRequired(wvClass.ExtendsClassID, dataAccess);
                        Class extendedClass = context.AllocateWVClassIfRequired(wvClass.ID, dataAccess);
                        IAttribute[] extendedAttributes = context.AllocateWVAttributeIfRequired(wvClass.ID, dataAccess);
                        structuredAlterDbQuery.Add(new DropTableQuery(wvClass, extendedAttributes, context.Session.DataSourceName));
                        structuredAlterDbQuery.Add(new DropInstanceViewColumnQuery(baseClass, baseAttributes, extendedClass, extendedAttributes, context.Session.DataSourceName));
                    }
                    break;
                case WVClassType.LinkedServerExternalClass:
                    {
                        Class linkedServerClass = context.AllocateWVClassIfRequired(wvClass.ID, dataAccess);
                        IAttribute[] linkedServerAttributes = context.AllocateWVAttributeIfRequired(wvClass.ID, dataAccess);
                        // A linked server external class has no table of its own here. Only its
                        // view over the linked server and database name pair is dropped.
                        Tuple<string, string> lsAndLsDbName = new Tuple<string, string>(wvClass.LinkedServerName, wvClass.LinkedServerDBName);
                        structuredAlterDbQuery.Add(new DropExternalLinkedServerViewColumnQuery(linkedServerClass, linkedServerAttributes, lsAndLsDbName, context.Session.DataSourceName));
                    }
                    break;
                case WVClassType.StandardClass:
                    {
                        // The standard class table drop is queued first. If an external class
                        // points to this class through exextendedclassid, that link is cleared
                        // right away in the database and in the cached model. The external class's
                        // linked server view is rebuilt from its current attributes when it has a
                        // linked server database name. That rebuild executes its own queries
                        // before the queued drop runs.
                        structuredAlterDbQuery.Add(new DropTableQuery(wvClass, classAttributes, context.Session.DataSourceName));
                        DynamicQuery externalClassQuery = new DynamicQuery();
                        externalClassQuery.Add(Select.From<rmclass>().End);
                        externalClassQuery.Add(Where.Column(rmclass.Columns.EXEXTENDEDCLASSID).Equals.ConstantValue(wvClass.ID).End);
                        rmclass externalDbClass = dataAccess.GetWVConfigurationObject<rmclass>(externalClassQuery).FirstOrDefault();
                        if (externalDbClass != null)
                        {
                            externalDbClass.exextendedclassid = 0;
                            IModifierQuery updateQuery = Update<rmclass>
                                    .Set
                                    .Column(rmclass.Columns.EXEXTENDEDCLASSID)
                                    .Equals
                                    .ConstantValue(externalDbClass.exextendedclassid)
                                .Where
                                    .Column(rmclass.Columns.EXEXTENDEDCLASSID)
                                    .Equals
                                    .ConstantValue(wvClass.ID)
                                .EndQuery;

                            dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, updateQuery);
                            context.AllocateWVClassIfRequired(externalDbClass).ExternalExtensionClassID = 0;
                            Class externalClass = new Class(externalDbClass);
                            if (StringUtils.IsNotNullOrEmpty(externalClass.LinkedServerDBName))
                            {
                                IEnumerable<rmattribute> externalAttributes = GetAttributesForClass(context.Session.DataSourceName, externalDbClass.classid);
                                UpdateLinkedServerExternalClassView(externalClass, context, alterQueryMemento, externalAttributes);
                            }
                        }
                    }
                    break;
            }
            dataAccess.ExecuteAlterQueries(structuredAlterDbQuery, alterQueryMemento.SuccessfulAlterQueries);
            context.RemoveWVClassIfRequired(wvClass.ID);
        }

        /// <summary>
        /// Each payload attribute is added to the context's attribute cache for the class. The
        /// array returned by the last call is the one used to build the view. With no attributes
        /// nothing happens. Otherwise the unique index check runs and the view is recreated with
        /// empty added and removed attribute lists.
        /// </summary>
        internal static void UpdateLinkedServerExternalClassView(Class wvClass, SaveContext context, AlterCommandMemento alterQueryMemento, IEnumerable<rmattribute> linkedServerExternalAttributes)
        {
            Tuple<string, string> lsAndLsDbName = new Tuple<string, string>(wvClass.LinkedServerName, wvClass.LinkedServerDBName);
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            List<AlterQuery> structuredAlterDbQuery = new List<AlterQuery>();
            IAttribute[] attributes = null;
            IDataObjectHelper objectHelper = ServiceProvider.GetRequiredService<IDataObjectHelper>();
            foreach (rmattribute atr in linkedServerExternalAttributes)
            {
                attributes = context.AllocateWVAttributeIfRequired(wvClass.ID, new Meldanix.WorkView.Core.Attribute(dataAccess.DataSourceName, atr, objectHelper), dataAccess);
            }
            if (attributes != null)
            {
                PerformLinkedServerUniqueIndexValidations(dataAccess, wvClass, context);
                structuredAlterDbQuery.Add(new AddExternalLinkedServerViewColumnQuery(wvClass, attributes, new IAttribute[0], new IAttribute[0], lsAndLsDbName, context.Session.DataSourceName));
                dataAccess.ExecuteAlterQueries(structuredAlterDbQuery, alterQueryMemento.SuccessfulAlterQueries);
            }
        }

        /// <summary>
        /// A class still linked to more than one application is only unlinked from appId. For
        /// example, class 7 used by applications 1 and 2, deleted from 1, loses only its (7, 1)
        /// link. All other classes are collected and fully deleted, together with everything that
        /// depends on them.
        /// </summary>
        internal static void DeleteClass(List<long> classIDInputList, long appId, WVRepositoryDataAccess wvDataAccess, RepositoryDataAccess dataAccess)
        {
            List<long> classIdsToDelete = new List<long>();
            foreach (long classId in classIDInputList)
            {
                if (wvDataAccess.GetWVConfigurationObjectsCount<rmapplicationclasses>(rmapplicationclasses.Columns.CLASSID, classId) > 1)
                {
                    IModifierQuery deleteQuery = Delete<rmapplicationclasses>
                        .Where
                            .Column(rmapplicationclasses.Columns.CLASSID)
                            .Equals
                            .ConstantValue(classId)
                            .And
                            .Column(rmapplicationclasses.Columns.RMAPPLICATIONID)
                            .Equals
                            .ConstantValue(appId)
                        .EndQuery;
                    wvDataAccess.DeleteWVConfigurationObjects<rmapplicationclasses>(deleteQuery, dataAccess.DataSourceName);
                }
                else
                {
                    classIdsToDelete.Add(classId);
                }
            }

            if (classIdsToDelete.Count > 0)
            {
                // Attribute IDs are read before DeleteAttribute runs, because that call removes
                // the class attribute links these IDs come from.
                List<long> attributeIds = wvDataAccess.GetWVConfigurationObjects<rmclassattributes>(rmclassattributes.Columns.CLASSID, classIdsToDelete, Operator.In).Select(x => x.attributeid).ToList();
                WVAttributeHandler.DeleteAttribute(classIdsToDelete, attributeIds, wvDataAccess);
                // For fully deleted classes, only the link to appId is removed. Those classes had
                // at most one link, so no other application link remains.
                wvDataAccess.DeleteWVConfigurationObjectByEqualAndInOperator<rmapplicationclasses>(new WVWhereClause(rmapplicationclasses.Columns.RMAPPLICATIONID, appId), new WVWhereClause(rmapplicationclasses.Columns.CLASSID, classIdsToDelete));
                WVClassAggregateHandler.DeleteClassAggregates(wvDataAccess.GetWVConfigurationObjects<rmclasstrigger>(rmclasstrigger.Columns.CLASSID, classIdsToDelete, Operator.In).Select(o => o.classtriggerid), wvDataAccess);
                IEnumerable<rmconstraintset> constraintSets = wvDataAccess.GetWVConfigurationObjects<rmconstraintset>(rmconstraintset.Columns.CLASSID, classIdsToDelete, Operator.In);
                WVConstraintSetHandler.DeleteConstraintSets(wvDataAccess, constraintSets);

                List<WVWhereClause> notificationWhereClause = new List<WVWhereClause>();
                notificationWhereClause.Add(new WVWhereClause(rmnotification.Columns.OWNEROBJECTTYPE, (long)Meldanix.WorkView.ObjectType.WorkViewClass));
                notificationWhereClause.Add(new WVWhereClause(rmnotification.Columns.OWNEROBJECTID, classIdsToDelete, Operator.In));
                // Notifications owned by a deleted class are kept but detached: owner ID 0, owner
                // type -1 and test ID 0.
                foreach (rmnotification notification in wvDataAccess.GetWVConfigurationObjects<rmnotification>(notificationWhereClause))
                {
                    notification.ownerobjectid = 0;
                    notification.ownerobjecttype = -1;
                    notification.testid = 0;
                    wvDataAccess.UpdateWVConfigurationObject(notification);
                }

                wvDataAccess.DeleteWVConfigurationObjectByIDList<rmclassuserposition>(rmclassuserposition.Columns.CLASSID, classIdsToDelete);
                // Token names are read from the class security attributes before those rows are
                // deleted. The user security attribute rows tied to those tokens are removed
                // first, and only when there are any.
                IEnumerable<rmclasssecurityattribute> classSecurityAttributes = wvDataAccess.GetWVConfigurationObjects<rmclasssecurityattribute>(rmclasssecurityattribute.Columns.CLASSID, classIdsToDelete, Operator.In);
                if (classSecurityAttributes.Count() > 0)
                {
                    wvDataAccess.DeleteWVConfigurationObjectByIDList<rmusersecurityattribute>(rmusersecurityattribute.Columns.TOKENNAME, classSecurityAttributes.Select(x => x.tokenname));
                }
                wvDataAccess.DeleteWVConfigurationObjectByIDList<rmclasssecurityattribute>(rmclasssecurityattribute.Columns.CLASSID, classIdsToDelete);
                // Document folders go through their own handler so their dependants are removed
                // too. The handler is called only when folders exist.
                IEnumerable<rmdocfolder> docFolders = wvDataAccess.GetWVConfigurationObjects<rmdocfolder>(rmdocfolder.Columns.CLASSID, classIdsToDelete, Operator.In);
                if (docFolders.Count() > 0)
                {
                    WVDocFolderHandler.DeleteWVDocFolder(docFolders.Select(e => e.docfolderid), wvDataAccess);
                }
                wvDataAccess.DeleteWVConfigurationObjectByIDList<rmclassxfolder>(rmclassxfolder.Columns.CLASSID, classIdsToDelete);
                wvDataAccess.DeleteWVConfigurationObjectByIDList<rmclassdoctype>(rmclassdoctype.Columns.CLASSID, classIdsToDelete);
                // Document type associations are removed for three association type values, in
                // each case where the object key is one of the deleted classes.
                wvDataAccess.DeleteWVConfigurationObjectByEqualAndInOperator<rmdoctypeassociation>(new WVWhereClause(rmdoctypeassociation.Columns.ASSOCIATIONTYPE, 1L), new WVWhereClause(rmdoctypeassociation.Columns.RMOBJECTKEY, classIdsToDelete));
                wvDataAccess.DeleteWVConfigurationObjectByEqualAndInOperator<rmdoctypeassociation>(new WVWhereClause(rmdoctypeassociation.Columns.ASSOCIATIONTYPE, 3L), new WVWhereClause(rmdoctypeassociation.Columns.RMOBJECTKEY, classIdsToDelete));
                wvDataAccess.DeleteWVConfigurationObjectByEqualAndInOperator<rmdoctypeassociation>(new WVWhereClause(rmdoctypeassociation.Columns.ASSOCIATIONTYPE, 4L), new WVWhereClause(rmdoctypeassociation.Columns.RMOBJECTKEY, classIdsToDelete));
                wvDataAccess.DeleteWVConfigurationObjectByIDList<rmfulltextattribute>(rmfulltextattribute.Columns.CLASSID, classIdsToDelete);
                // Filters are deleted one by one through the filter handler rather than by a bulk
                // delete.
                foreach (rmfilter filter in wvDataAccess.GetWVConfigurationObjects<rmfilter>(rmfilter.Columns.CLASSID, classIdsToDelete, Operator.In))
                {
                    WVFilterHandler.DeleteFilter(wvDataAccess, filter, true);
                }
                wvDataAccess.DeleteWVConfigurationObjectByEqualAndInOperator<rmunityscript>(new WVWhereClause(rmunityscript.Columns.OBJECTTYPE, (long)Meldanix.WorkView.ObjectType.WorkViewClass), new WVWhereClause(rmunityscript.Columns.OBJECTKEY, classIdsToDelete));
                // The class rows are removed only after their dependants have been removed.
                // Display properties are deleted afterwards.
                wvDataAccess.DeleteWVConfigurationObjectByIDList<rmclass>(rmclass.Columns.CLASSID, classIdsToDelete);
                wvDataAccess.DeleteWVConfigurationObjectByIDList<rmdisplayobjprops>(rmdisplayobjprops.Columns.CLASSID, classIdsToDelete);
                // Security entries for the class and for document creation, and the workflow
                // events, are keyed per single ID. They are therefore removed in a loop rather
                // than by ID list.
                foreach (long classId in classIdsToDelete)
                {
                    WVRepositoryItemBase.DeleteSecurityEntries(wvDataAccess, (long)Meldanix.WorkView.ObjectType.WorkViewClass, classId);
                    WVRepositoryItemBase.DeleteSecurityEntries(wvDataAccess, (long)Meldanix.WorkView.ObjectType.DocumentCreation, classId);
                    wvDataAccess.DeleteWorkflowEventsForWV(4L, classId);
                }
            }
        }

        /// <summary>
        /// Single-class entry point. Any failure is rethrown as a localized delete message with the
        /// class ID and the original message, without an inner exception.
        /// </summary>
        internal static void DeleteClass(long classID, long appId, WVRepositoryDataAccess wvDataAccess, RepositoryDataAccess dataAccess)
        {
            try
            {
                DeleteClass(new List<long>() { classID }, appId, wvDataAccess, dataAccess);
            }
            catch (Exception ex)
            {
                throw new Exception(Strings.GetString("STR_RC_WV_DELETECLASS_EXCEPTION", classID, ex.Message));
            }
        }

        /// <summary>
        /// Runs checks that must throw before any change is made. A delete is refused when a
        /// non-external class still holds objects. A composite key change is refused when composite
        /// key data exists for the class.
        /// </summary>
        public override void PreExecute(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            if (command == RepositoryCommandType.DeleteCommand)
            {
                long classId = commandData.GetProperty("ClassID", 0L);
                // Class IDs at or below -1000000 skip the lookup entirely. Classes the provider
                // does not find, and external classes, also skip the object count check.
                if (classId > -1000000L)
                {
                    IClass wvClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(context.Session.DataSourceName, classId);
                    if (wvClass != null && !wvClass.IsExternal)
                    {
                        long objectCount;
                        ServiceProvider.GetRequiredService<IPurgeObjectDataAccess>().TryGetClassObjectCount(context.Session.DataSourceName, classId, out objectCount);
                        if (objectCount > 0)
                        {
                            throw new Exception(Strings.GetString("STR_WV_CANNOT_DELETE_CLASS_WITH_DATA", wvClass.Name));
                        }
                    }
                }
            }
            else if (command == RepositoryCommandType.SetCompositeKeyActiveStatus)
            {
                // The class ID is read straight from the payload row, so this command must carry
                // an rmclass. The ID is mapped before the existence check so that it refers to the
                // stored class.
                long classId = commandData.GetDataObject<rmclass>().classid;
                classId = context.AllocateIDIfRequired(RepositoryItemType.WorkViewClass, 0, classId);
                if (new WVAdminOperationsDataAccess(context.Session.DataSourceName).CompositeKeyDataExists(classId))
                {
                    throw new Exception(Strings.GetString("STR_WV_CANNOT_CHANGE_COMPOSITE_KEY"));
                }
            }
        }

        #region "Validations"       
        /// <summary>
        /// Merges payload rows into the class's stored security attributes by token name. The
        /// payload token is trimmed and compared with the stored token by culture-sensitive,
        /// case-sensitive equality. New tokens get generated IDs; matched ones keep the payload ID,
        /// or the stored one when the payload ID is 0. Stored rows whose IDs were not touched are
        /// deleted. Example: stored A(11) and B(12), payload A and C: A is updated as 11, C is
        /// inserted, and B is deleted.
        /// </summary>
        private void AddOrUpdateClassSecurityAttributes(WVRepositoryDataAccess dataAccess, IEnumerable<rmclasssecurityattribute> dbObjectList, long classId)
        {
            IEnumerable<rmclasssecurityattribute> classSecurityAttributes = dataAccess.GetWVConfigurationObjectByIDList<rmclasssecurityattribute>(rmclasssecurityattribute.Columns.CLASSID, classId);
            List<long> updatedList = new List<long>();
            foreach (var dbObject in dbObjectList)
            {
                // SingleOrDefault throws if two stored rows of the class share the same token
                // name.
                var existingObj = classSecurityAttributes.SingleOrDefault(x => x.tokenname.Equals(dbObject.tokenname.Trim(), StringComparison.CurrentCulture));
                if (existingObj == null)
                {
                    dbObject.classsecurityattributeid = dataAccess.GenerateWorkViewID(new rmclasssecurityattribute().GetTableDefinition().TableName);
                    dataAccess.CreateWVConfigurationObject(dbObject);
                }
                else
                {
                    if(dbObject.classsecurityattributeid == 0)
                    {
                        dbObject.classsecurityattributeid = existingObj.classsecurityattributeid;
                    }
                    dataAccess.UpdateWVConfigurationObject(dbObject);
                }
                updatedList.Add(dbObject.classsecurityattributeid);
            }

            if (updatedList.Count > 0)
            {
                //Delete rmclasssecurityattribute data which are no longer available in serialized data.
                List<long> deletedList = dataAccess.GetToBeDeletedIds<rmclasssecurityattribute>(
                    new Tuple<DatabaseColumn, object>(rmclasssecurityattribute.Columns.CLASSID, classId),
                    new Tuple<DatabaseColumn, List<long>>(rmclasssecurityattribute.Columns.CLASSSECURITYATTRIBUTEID, updatedList));
                if (deletedList.Count > 0)
                {
                    dataAccess.DeleteWVConfigurationObjectByIDList<rmclasssecurityattribute>(rmclasssecurityattribute.Columns.CLASSSECURITYATTRIBUTEID, deletedList);
                }
            }
            else
            {
                //This will clean all the classsecurityattributes for the specific class and will help scenarios when user deletes the objects from the workview classs security attributes dialog
                dataAccess.DeleteWVConfigurationObjectByIDList<rmclasssecurityattribute>(rmclasssecurityattribute.Columns.CLASSID, classId.AsEnumerable());
            }
        }
        /// <summary>
        /// Makes the class's stored document type links match docTypeIDList, both in membership and
        /// in order. Links not in the list are deleted. Each listed type is then inserted or has
        /// its sequence set to its position plus one. Example: list 30, 10 gives 30 sequence 1 and
        /// 10 sequence 2.
        /// </summary>
        private void handleclassUpdateDocumentType(WVRepositoryDataAccess dataAccess, long classId, long[] docTypeIDList)
        {
            //Delete old values which are no longer available
            List<long> deletedList = dataAccess.GetToBeDeletedIds<rmclassdoctype>(
                new Tuple<DatabaseColumn, object>(rmclassdoctype.Columns.CLASSID, classId),
                new Tuple<DatabaseColumn, List<long>>(rmclassdoctype.Columns.ITEMTYPENUM, docTypeIDList.ToList()));
            if (deletedList.Count > 0)
            {
                // Rows to delete are removed by class and ITEMTYPENUM together, so other classes
                // that link to the same document type keep their links.
                dataAccess.DeleteWVConfigurationObjectByEqualAndInOperator<rmclassdoctype>(new WVWhereClause(rmclassdoctype.Columns.CLASSID, classId), new WVWhereClause(rmclassdoctype.Columns.ITEMTYPENUM, deletedList));
            }

            //Update or insert other values.
            List<long> dbValues = dataAccess.GetClassDocTypeByID(classId, docTypeIDList);
            for (int i = 0; i < docTypeIDList.Length; i++)
            {
                long docTypeId = docTypeIDList[i];
                var sequenceId = i + 1;
                if (!dbValues.Contains(docTypeId))
                {
                    var rmclassdoctype = new rmclassdoctype()
                    {
                        cidtid = dataAccess.GenerateWorkViewID(new rmclassdoctype().GetTableDefinition().TableName),
                        classid = classId,
                        itemtypenum = docTypeId,
                        sequenceid = sequenceId
                    };
                    dataAccess.Insert(rmclassdoctype);
                }
                else
                {
                    rmclassdoctype updateRMClassDocType = new rmclassdoctype();
                    updateRMClassDocType.sequenceid = sequenceId;

                    IModifierQuery updateQuery = Update<rmclassdoctype>
                        .Set
                        .Column(rmclassdoctype.Columns.SEQUENCEID)
                        .Equals
                        .ConstantValue(updateRMClassDocType.sequenceid)
                    .Where
                        .Column(rmclassdoctype.Columns.CLASSID)
                        .Equals
                        .ConstantValue(classId)
                        .And
                        .Column(rmclassdoctype.Columns.ITEMTYPENUM)
                        .Equals
                        .ConstantValue(docTypeId)
                    .EndQuery;

                    dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, updateQuery);
                }

            }
        }
        /// <summary>
        /// When ODBCPasswordChanged is set, the payload password is encrypted as on create.
        /// Otherwise the stored encryption type, ciphertext and init vector data are copied back
        /// onto the row. If no stored class is found, the row keeps whatever the payload carried.
        /// </summary>
        private void updatePasswordData(RepositoryCommandData commandData, WVRepositoryDataAccess dataAccess, rmclass cls)
        {
            if (commandData.GetProperty("ODBCPasswordChanged", false))
            {
                encryptPasswordData(dataAccess.DataSourceName, cls);
            }
            else
            {
                var dbClass = dataAccess.GetWVConfigurationObjectByID<rmclass>(rmclass.Columns.CLASSID, cls.classid);
                if (dbClass != null)
                {
                    cls.encryptiontype = dbClass.encryptiontype;
                    cls.rmextodbcpassword = dbClass.rmextodbcpassword;
                    cls.initvectordata = dbClass.initvectordata;
                }
            }
        }
        /// <summary>
        /// An empty password clears all three fields and sets encryption type 0. Otherwise the
        /// value is encrypted with the data source's MSSQLODBC crypto context. The ciphertext, the
        /// algorithm ID and the entropy are stored; the entropy goes in initvectordata. A result
        /// without an algorithm ID is logged and throws, failing the command.
        /// </summary>
        private void encryptPasswordData(string dataSourceName, rmclass cls)
        {
            if (string.IsNullOrEmpty(cls.rmextodbcpassword))
            {
                cls.rmextodbcpassword = string.Empty;
                cls.encryptiontype = 0;
                cls.initvectordata = string.Empty;
            }
            else
            {
                var data = CryptoHelper.CreateCryptoHelper(dataSourceName, CryptoContext.MSSQLODBC).Encrypt(cls.rmextodbcpassword);

                if (!data.AlgorithmID.HasValue)
                {
                    ErrorViewerWriter.WriteMessage("null AlgorithmID received from CryptoHelper.Encrypt");
                    throw new ApplicationException("Failed to encrypt password for recipient update");
                }

                cls.rmextodbcpassword = data.EncryptedValue;
                cls.encryptiontype = data.AlgorithmID.Value;
                cls.initvectordata = data.Entropy;
            }
        }
        /// <summary>
        /// Inserts the class row, then links it to the application with sequence one more than the
        /// application's current maximum. For example, a maximum of 4 gives 5. Either failure is
        /// rethrown with the class name and ID.
        /// </summary>
        private void addClassCommand(rmclass dbObject, long appId, WVRepositoryDataAccess dataAccess)
        {
            try
            {                
                dataAccess.CreateWVConfigurationObject(dbObject);

                rmapplicationclasses rmApplicationClass = new rmapplicationclasses()
                {
                    classid = dbObject.classid,
                    rmapplicationid = appId,
                    rmapplicationclassid = dataAccess.GenerateWorkViewID(new rmapplicationclasses().GetTableDefinition().TableName),
                    sequenceid = dataAccess.GetMaximumSequenceId<rmapplicationclasses>(rmapplicationclasses.Columns.RMAPPLICATIONID, appId) + 1,//set sequence as max+1
                };

                dataAccess.CreateWVConfigurationObject(rmApplicationClass);
            }
            catch (Exception ex)
            {
                throw new Exception(Strings.GetString("STR_RC_WV_CREATECLASS_EXCEPTION", dbObject.classname, dbObject.classid, ex.Message));
            }
        }
        /// <summary>
        /// Used when an ODBC external class is updated. It queues a drop of the linked server view
        /// built from the class's cached attributes and its linked server and database names.
        /// </summary>
        private void deleteLinkedServerExternalViewIfPresent(Class wvClass, SaveContext context, AlterCommandMemento alterQueryMemento)
        {
            List<AlterQuery> structuredAlterDbQuery = new List<AlterQuery>();
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            IAttribute[] attributes = context.AllocateWVAttributeIfRequired(wvClass.ID, dataAccess);
            Tuple<string, string> lsAndLsDbName = new Tuple<string, string>(wvClass.LinkedServerName, wvClass.LinkedServerDBName);
            structuredAlterDbQuery.Add(new DropExternalLinkedServerViewColumnQuery(wvClass, attributes, lsAndLsDbName, context.Session.DataSourceName));
            dataAccess.ExecuteAlterQueries(structuredAlterDbQuery, alterQueryMemento.SuccessfulAlterQueries);
        }
        /// <summary>
        /// Creates the class table with no attribute columns. addExtensionClass reuses it before
        /// adding its own columns.
        /// </summary>
        private void addStandardClass(Class wvClass, SaveContext context, AlterCommandMemento alterQueryMemento)
        {
            // there are no attributes yet.
            List<AlterQuery> structuredAlterDbQuery = new List<AlterQuery>();
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            structuredAlterDbQuery.Add(new CreateTableQuery(wvClass, new IAttribute[0], context.Session.DataSourceName));
            dataAccess.ExecuteAlterQueries(structuredAlterDbQuery, alterQueryMemento.SuccessfulAlterQueries);
        }
        /// <summary>
        /// Two paths. When ExtendsExternalClassID is set, the payload attributes and this class's
        /// table are created, and the external class is linked to this class. Otherwise, when the
        /// class extends a WorkView class, its table and the matching instance view are created.
        /// When neither ID is set, nothing is done.
        /// </summary>
        private void addExtensionClass(SaveContext context, Class wvClass, AlterCommandMemento alterQueryMemento, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            long extendsExternalClassID = commandData.GetProperty("ExtendsExternalClassID", 0L);
            //if the client has determined to extend an external class and has created a new one we will receive its ID here.
            if (extendsExternalClassID != 0)
            {
                long extendedPreMappedClassID = extendsExternalClassID;
                extendsExternalClassID = context.AllocateIDIfRequired(RepositoryItemType.WorkViewClass, 0, extendsExternalClassID);

                //create the attributes for the external class, see that we attribute the WVIDs to the attributes.
                List<IAttribute> createdAttributes = new List<IAttribute>();
                IEnumerable<rmattribute> attributes = commandData.GetDataObjects<rmattribute>("Attributes");
                IDataObjectHelper objectHelper = ServiceProvider.GetRequiredService<IDataObjectHelper>();
                foreach (var atr in attributes)
                {
                    atr.attributeid = context.AllocateIDIfRequired(RepositoryItemType.WorkViewAttribute, 0, atr.attributeid);
                    // Payload attributes still refer to the external class by its client ID. So
                    // the comparison uses the pre-mapped value, and matches are rewritten to the
                    // mapped ID.
                    if (atr.relatedclassid == extendedPreMappedClassID)
                    {
                        atr.relatedclassid = extendsExternalClassID;
                    }
                    dataAccess.CreateWVConfigurationObject(atr);
                    dataAccess.GenerateClassAttributeObject(wvClass.ID, atr.attributeid);
                    IAttribute wvAttr = new Meldanix.WorkView.Core.Attribute(dataAccess.DataSourceName, atr, objectHelper);
                    // Each attribute row and its class attribute link are written, and the
                    // attribute model is added to the context cache. The later
                    // AllocateWVAttributeIfRequired call then returns the full set including
                    // these.
                    context.AllocateWVAttributeIfRequired(wvClass.ID, wvAttr, dataAccess);
                    createdAttributes.Add(wvAttr);
                }
                addStandardClass(wvClass, context, alterQueryMemento);

                // alter table and view for new attributes.
                IAttribute[] attributesArray = context.AllocateWVAttributeIfRequired(wvClass.ID, dataAccess);
                IAttribute[] createdArray = createdAttributes.ToArray();
                // The attribute alter command receives the full attribute set and the newly
                // created subset, and adds columns for the new attributes to the table just
                // created.
                dataAccess.ExecuteAlterQueries(WVAttributeHandler.AddAttributeAlterCommand(wvClass, dataAccess, attributesArray, createdArray, context), alterQueryMemento.SuccessfulAlterQueries);

                //associate the class ID to the external class (workview internal workings use this)
                Class externalClass = context.AllocateWVClassIfRequired(extendsExternalClassID, dataAccess);
                long internalClassID = context.AllocateIDIfRequired(RepositoryItemType.WorkViewClass, 0, wvClass.ID);
                externalClass.ExternalExtensionClassID = internalClassID;
                // The external class is linked to this class in the cached model and in its stored
                // row. The stored row is updated only when it is found.
                rmclass dbRmClasss = dataAccess.GetWVConfigurationObjectByID<rmclass>(rmclass.Columns.CLASSID, extendsExternalClassID);
                if (dbRmClasss != null)
                {
                    dbRmClasss.exextendedclassid = internalClassID;
                    dataAccess.UpdateWVConfigurationObject(dbRmClasss);
                }

                //if this is a inernal linked server class, the external linked server view needs creation
                if ((externalClass.Flags & ClassFlags.ExternalObjectStoreInternalExtension) != 0)
                {
                    IAttribute[] eattributes = context.AllocateWVAttributeIfRequired(extendsExternalClassID, dataAccess);
                    List<AlterQuery> list = new List<AlterQuery>();
                    Tuple<string, string> lsAndLsDbName = new Tuple<string, string>(externalClass.LinkedServerName, externalClass.LinkedServerDBName);
                    list.Add(new AddExternalLinkedServerViewColumnQuery(externalClass,
                            eattributes, new IAttribute[0], new IAttribute[0],
                                                     lsAndLsDbName, context.Session.DataSourceName));
                    dataAccess.ExecuteAlterQueries(list, alterQueryMemento.SuccessfulAlterQueries);
                }
            }
            else if (wvClass.ExtendsClassID != 0)
            {
                List<AlterQuery> structuredAlterDbQuery = new List<AlterQuery>();


                AlterTableQuery createClassTable_query =
                    new CreateTableQuery(wvClass, new IAttribute[0], context.Session.DataSourceName);
                structuredAlterDbQuery.Add(createClassTable_query);


                Class baseClass = context.AllocateWVClassIfRequired(wvClass.ExtendsClassID, dataAccess);
                IAttribute[] baseAttributes = context.AllocateWVAttributeIfRequired(wvClass.ExtendsClassID, dataAccess);
                Class extendedClass = context.AllocateWVClassIfRequired(wvClass.ID, dataAccess);
                IAttribute[] extendedAttributes = context.AllocateWVAttributeIfRequired(wvClass.ID, dataAccess);
                //if additional class
                if (baseClass.ExtendsClassID == 0)
                {
                    var createinstanceviewquery = new CreateInstanceViewQuery(baseClass, baseAttributes, extendedClass, extendedAttributes, context.Session.DataSourceName);
                    structuredAlterDbQuery.Add(createinstanceviewquery);
                }
                else
                {
                    var createextendedinstanceviewquery = new CreateExtendedInstanceViewQuery(baseClass.ID, extendedClass.ID, extendedAttributes, context.Session.DataSourceName, true);
                    structuredAlterDbQuery.Add(createextendedinstanceviewquery);
                }
                dataAccess.ExecuteAlterQueries(structuredAlterDbQuery, alterQueryMemento.SuccessfulAlterQueries);
            }
        }
        /// <summary>
        /// Creates the attribute rows and links of an association class, then its table with all of
        /// them as columns. The first Association-typed attribute points to FirstClassID, and every
        /// later one to SecondClassID. The payload must hold at least one Association and one
        /// Sequence attribute, or First throws. With exactly one of a kind, First and Last return
        /// the same attribute.
        /// </summary>
        private void addAssociationClass(SaveContext context, rmclass dbClass, long appId, RepositoryCommandData commandData, AlterCommandMemento alterQueryMemento)
        {
            Class wvClass = context.AllocateWVClassIfRequired(dbClass);

            List<AlterQuery> structuredAlterDbQuery = new List<AlterQuery>();
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            IDataObjectHelper dataObjectHelper = ServiceProvider.GetRequiredService<IDataObjectHelper>();

            // alter table and view for new attributes.
            IEnumerable<rmattribute> attributes = commandData.GetDataObjects<rmattribute>("AssocAttributes");

            long firstClassID = context.AllocateIDIfRequired(RepositoryItemType.WorkViewClass, 0, commandData.GetProperty("FirstClassID", 0L));
            long secondClassID = context.AllocateIDIfRequired(RepositoryItemType.WorkViewClass, 0, commandData.GetProperty("SecondClassID", 0L));
            bool assoc1Created = false;
            foreach (var atr in attributes)
            {
                atr.attributeid = context.AllocateIDIfRequired(RepositoryItemType.WorkViewAttribute, 0, atr.attributeid);
                if (atr.datatype == (int)AttributeDataType.Association)
                {
                    if (assoc1Created == false)
                    {
                        atr.relatedclassid = firstClassID;
                        assoc1Created = true;
                    }
                    else if (assoc1Created == true)
                    {
                        atr.relatedclassid = secondClassID;
                    }
                }

                dataAccess.CreateWVConfigurationObject(atr);
                dataAccess.GenerateClassAttributeObject(wvClass.ID, atr.attributeid);
            }

            IAttribute[] allAttrs = attributes.Select(a => new Meldanix.WorkView.Core.Attribute(dataAccess.DataSourceName, a, dataObjectHelper)).ToArray();
            IEnumerable<IAttribute> assocAttrs = allAttrs.Where(a => a.DataObject.datatype == (int)AttributeDataType.Association);
            // The first and last association attributes and the first and last sequence attributes
            // are recorded on the class model before CreateTableQuery is built from it.
            wvClass.Association1AttributeId = assocAttrs.First().ID;
            wvClass.Association2AttributeId = assocAttrs.Last().ID;
            IEnumerable<IAttribute> seq = allAttrs.Where(a => a.DataObject.datatype == (int)AttributeDataType.Sequence);
            wvClass.Sequence1ID = seq.First().ID;
            wvClass.Sequence2ID = seq.Last().ID;

            structuredAlterDbQuery.Add(new CreateTableQuery(wvClass, allAttrs, context.Session.DataSourceName));
            dataAccess.ExecuteAlterQueries(structuredAlterDbQuery, alterQueryMemento.SuccessfulAlterQueries);
        }
        /// <summary>
        /// The Sequence array lists attribute IDs in their new order. Each listed link gets its
        /// position plus one. For example, attributes 8, 3 give 8 sequence 1 and 3 sequence 2.
        /// Links not listed keep their old sequence. Each update matches on both class and
        /// attribute, so links in other classes are untouched.
        /// </summary>
        private void UpdateclassAttributeSequence(SaveContext context, RepositoryCommandData commandData)
        {
            var dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            long classId = context.AllocateIDIfRequired(RepositoryItemType.WorkViewClass, 0, commandData.GetProperty("ClassID", 0L));
            long[] sequenceValues = commandData.GetInt64ArrayProperty("Sequence");
            for (int i = 0; i < sequenceValues.Length; i++)
            {
                long attributeId = context.AllocateIDIfRequired(RepositoryItemType.WorkViewAttribute, 0, sequenceValues[i]);
                rmclassattributes updateRMClassAttribute = new rmclassattributes();
                updateRMClassAttribute.sequenceid = (i + 1);
                updateRMClassAttribute.classid = classId;
                updateRMClassAttribute.attributeid = attributeId;
                IModifierQuery updateQuery = Update<rmclassattributes>
                        .Set
                        .Column(rmclassattributes.Columns.SEQUENCEID)
                        .Equals
                        .ConstantValue(updateRMClassAttribute.sequenceid)
                    .Where
                        .Column(rmclassattributes.Columns.CLASSID)
                        .Equals
                        .ConstantValue(classId)
                        .And
                        .Column(rmclassattributes.Columns.ATTRIBUTEID)
                        .Equals
                        .ConstantValue(attributeId)
                    .EndQuery;

                dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, updateQuery);
            }
        }       
        /// <summary>
        /// Action order is stored on the class's default screen, so the screen ID comes from
        /// DefaultScreenID. Each listed action gets its position plus one, and only rows for that
        /// screen and action change.
        /// </summary>
        private void UpdateclassActionSequence(SaveContext context, RepositoryCommandData commandData)
        {
            var dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            long screenId = context.AllocateIDIfRequired(RepositoryItemType.WorkViewScreen, 0, commandData.GetProperty("DefaultScreenID", 0L));
            long[] sequenceValues = commandData.GetInt64ArrayProperty("Sequence");
            for (int i = 0; i < sequenceValues.Length; i++)
            {
                long actionId = context.AllocateIDIfRequired(RepositoryItemType.WorkViewAction, 0, sequenceValues[i]);
                rmscreenaction updateRMActionRef = new rmscreenaction();
                updateRMActionRef.sequenceid = (i + 1);
                IModifierQuery updateQuery = Update<rmscreenaction>
                        .Set
                        .Column(rmscreenaction.Columns.SEQUENCEID)
                        .Equals
                        .ConstantValue(updateRMActionRef.sequenceid)
                    .Where
                        .Column(rmscreenaction.Columns.SCREENID)
                        .Equals
                        .ConstantValue(screenId)
                        .And
                        .Column(rmscreenaction.Columns.ACTIONID)
                        .Equals
                        .ConstantValue(actionId)
                    .EndQuery;

                dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, updateQuery);
            }
        }

        /// <summary>
        /// Aggregate order is written per rmclasstrigger row, matched by trigger ID and class
        /// together. Each listed trigger gets its position plus one.
        /// </summary>
        private void UpdateClassAggregateSequence(SaveContext context, RepositoryCommandData commandData)
        {
            var dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            long classId = context.AllocateIDIfRequired(RepositoryItemType.WorkViewClass, 0, commandData.GetProperty("ClassID", 0L));
            long[] sequenceValues = commandData.GetInt64ArrayProperty("Sequence");
            for (int i = 0; i < sequenceValues.Length; i++)
            {
                long classTriggerId = context.AllocateIDIfRequired(RepositoryItemType.WorkViewClassTrigger, 0, sequenceValues[i]);
                rmclasstrigger updateassociation = new rmclasstrigger();
                updateassociation.sequenceid = (i + 1);
                IModifierQuery updateQuery = Update<rmclasstrigger>
                        .Set
                        .Column(rmclasstrigger.Columns.SEQUENCEID)
                        .Equals
                        .ConstantValue(updateassociation.sequenceid)
                    .Where
                        .Column(rmclasstrigger.Columns.CLASSTRIGGERID)
                        .Equals
                        .ConstantValue(classTriggerId)
                        .And
                        .Column(rmclasstrigger.Columns.CLASSID)
                        .Equals
                        .ConstantValue(classId)
                    .EndQuery;

                dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, updateQuery);
            }
        }

        /// <summary>
        /// Header and footer order is written per rmobjheadfoot row, matched by its ID and class
        /// together. Each listed row gets its position plus one.
        /// </summary>
        private void UpdateClassObjectHeaderSequence(SaveContext context, RepositoryCommandData commandData)
        {
            var dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            long classId = context.AllocateIDIfRequired(RepositoryItemType.WorkViewClass, 0, commandData.GetProperty("ClassID", 0L));
            long[] sequenceValues = commandData.GetInt64ArrayProperty("Sequence");
            for(int i = 0; i < sequenceValues.Length; i++)
            {
                long objId = context.AllocateIDIfRequired(RepositoryItemType.WorkViewObjectHeaderFooter, 0, sequenceValues[i]);
                rmobjheadfoot updateclassoject = new rmobjheadfoot();
                updateclassoject.sequenceid = i + 1;
                IModifierQuery updateQuery = Update<rmobjheadfoot>
                        .Set
                        .Column(rmobjheadfoot.Columns.SEQUENCEID)
                        .Equals
                        .ConstantValue(updateclassoject.sequenceid)
                    .Where
                        .Column(rmobjheadfoot.Columns.OBJHEADFOOTID)
                        .Equals
                        .ConstantValue(objId)
                        .And
                        .Column(rmobjheadfoot.Columns.CLASSID)
                        .Equals
                        .ConstantValue(classId)
                    .EndQuery;

                dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, updateQuery);
            }
        }

        private void UpdateclassViewSequence(SaveContext context, RepositoryCommandData commandData)
        {
            var dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            long classId = context.AllocateIDIfRequired(RepositoryItemType.WorkViewClass, 0, commandData.GetProperty("ClassID", 0L));
            throw new Exception("View Component Sequencing has not been implemented.");
        }

        /// <summary>
        /// Links an existing action to the class by adding a row on the class's default screen. The
        /// row goes at the end of that screen's sequence, one more than the current maximum.
        /// </summary>
        private void AddExistingWVActionToWVClass(SaveContext context, RepositoryCommandData commandData)
        {
            var dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            long actionId = context.AllocateIDIfRequired(RepositoryItemType.WorkViewAction, 0, commandData.GetProperty("ActionID", 0L));
            long defaultScreenId = context.AllocateIDIfRequired(RepositoryItemType.WorkViewScreen, 0, commandData.GetProperty("DefaultScreenID", 0L));

            rmscreenaction actionRefInfo = new rmscreenaction();
            actionRefInfo.screenactionid = dataAccess.GenerateWorkViewID(new rmscreenaction().GetTableDefinition().TableName);
            actionRefInfo.actionid = actionId;
            actionRefInfo.screenid = defaultScreenId;
            actionRefInfo.sequenceid = dataAccess.GetMaximumSequenceId<rmscreenaction>(rmscreenaction.Columns.SCREENID, defaultScreenId) + 1;

            dataAccess.CreateWVConfigurationObject(actionRefInfo);
        }

        /// <summary>
        /// Links an existing resource to the class only when no link with the same resource, class
        /// parent type and class ID exists. Repeating the command therefore adds nothing.
        /// </summary>
        private void AddExistingWVResourceToWVClass(SaveContext context, RepositoryCommandData commandData)
        {
            var dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            long resourceId = context.AllocateIDIfRequired(RepositoryItemType.WorkViewResource, 0, commandData.GetProperty("ResourceID", 0L));
            long classId = context.AllocateIDIfRequired(RepositoryItemType.WorkViewClass, 0, commandData.GetProperty("ClassID", 0L));

            List<WVWhereClause> whereClause = new List<WVWhereClause>();
            whereClause.Add(new WVWhereClause(rmresourcexresource.Columns.RESOURCEID, resourceId));
            whereClause.Add(new WVWhereClause(rmresourcexresource.Columns.PARENTTYPE, (long)Meldanix.WorkView.ObjectType.WorkViewClass));
            whereClause.Add(new WVWhereClause(rmresourcexresource.Columns.PARENTRESOURCEID, classId));

            if (dataAccess.GetWVConfigurationObjects<rmresourcexresource>(whereClause).Count() == 0)
            {
                var rmresourceresource = new rmresourcexresource();
                rmresourceresource.parenttype = (long)Meldanix.WorkView.ObjectType.WorkViewClass;
                rmresourceresource.parentresourceid = classId;
                rmresourceresource.resourceid = resourceId;
                rmresourceresource.resxresourceid = dataAccess.GenerateWorkViewID(new rmresourcexresource().GetTableDefinition().TableName);
                dataAccess.CreateWVConfigurationObject(rmresourceresource);
            }
        }

        ///<summary>
        ///When a class is deleted, we need to refresh all class sequence ids to reflect the newly adjusted view. We do not need to return any information on this alteration, since the alter has succeeded
        ///</summary>
        internal static void RefreshApplicationClassSequenceIds(long applicationId, WVRepositoryDataAccess dataAccess)
        {
            // Rewrites the application's class links in stored sequence order as 1 to n, closing
            // gaps left by deletes. For example, sequences 1, 2, 4 become 1, 2, 3. Every row is
            // updated, including those whose value does not change.
            DynamicQuery query = new DynamicQuery();
            query.Add(Select.From<rmapplicationclasses>().End);
            query.Add(Where.Column(rmapplicationclasses.Columns.RMAPPLICATIONID).Equals.ConstantValue(applicationId).End);
            query.Add(Order.AscendingBy.Column(rmapplicationclasses.Columns.RMAPPLICATIONID).End);
            query.Add(Order.AscendingBy.Column(rmapplicationclasses.Columns.SEQUENCEID).End);

            var result = dataAccess.GetWVConfigurationObjectByIDList<rmapplicationclasses>(query, dataAccess.DataSourceName);
            for (int i = 0; i < result.Count(); i++)
            {
                rmapplicationclasses pos = result.ElementAt(i);
                pos.sequenceid = i + 1;
                dataAccess.UpdateWVConfigurationObject(pos);
            }
        }

        #endregion

        /// <summary>
        /// Always produces a new WVClassData. Its arrays are set only when the class has attribute
        /// links; then they list, index-aligned, each link whose classattributeid differs from its
        /// attributeid. For example, link 40 to attribute 12 adds 40 and 12 at the same index.
        /// </summary>
        private void LoadMisMatchedClassAttributes(Dictionary<long, List<rmclassattributes>> id2AttribList, long classID, out WVClassData classData)
        {
            classData = new WVClassData();
            if (id2AttribList.TryGetValue(classID, out List<rmclassattributes> mismatchedAttributes))
            {
                List<long> differendAttrIds = new List<long>();
                List<long> differendClassAttrIds = new List<long>();

                foreach (var mismatchedAttr in mismatchedAttributes)
                {
                    if (mismatchedAttr.classattributeid != mismatchedAttr.attributeid)
                    {
                        differendClassAttrIds.Add(mismatchedAttr.classattributeid);
                        differendAttrIds.Add(mismatchedAttr.attributeid);
                    }
                }
                classData.MisMatchedClassAttibuteIDs = differendClassAttrIds.ToArray();
                classData.MisMatchedAttributeIDs = differendAttrIds.ToArray();
            }
        }


        /// <summary>
        /// Opens its own data access on the given data source rather than using a shared one. It
        /// reads the class's attribute links and then loads the matching attribute rows. It returns
        /// an empty list when the class has no links.
        /// </summary>
        public static IEnumerable<rmattribute> GetAttributesForClass(string dataSourceName, long classID)
        {
            RepositoryDataAccess da = new RepositoryDataAccess(dataSourceName);
            DynamicQuery selectClassAttributesQuery = new DynamicQuery();
            selectClassAttributesQuery.Add(Select.From<rmclassattributes>().End);
            selectClassAttributesQuery.Add(Where.Column(rmclassattributes.Columns.CLASSID).Equals.ConstantValue(classID).End);
            selectClassAttributesQuery.Add(Order.AscendingBy.Column(rmapplicationclasses.Columns.SEQUENCEID).End);
            var id2rmclassattributes = da.LoadRelatedDataObjects<rmclassattributes>(rmclassattributes.Columns.CLASSID, selectClassAttributesQuery);
            List<rmclassattributes> attrs = null;
            if (id2rmclassattributes.TryGetValue(classID, out attrs))
            {
                DynamicQuery selectAttributesQuery = new DynamicQuery();
                selectAttributesQuery.Add(Select.From<rmattribute>().End);
                foreach (rmclassattributes attr in attrs)
                {
                    // One equality condition is added per linked attribute, joined with Or, so any
                    // attribute linked to the class is returned.
                    selectAttributesQuery.Add(Where.Column(rmattribute.Columns.ATTRIBUTEID).Equals.ConstantValue(attr.attributeid).End, Meldanix.Data.Connector.Or);
                }
                return da.LoadAll2<rmattribute>(selectAttributesQuery, da.DataSourceName);
            }
            return new List<rmattribute>();                
        }
    }

    #endregion
}
