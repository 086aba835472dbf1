/*
 * Serializes WorkView attribute configuration for the repository and applies add, update and
 * delete commands to it. Serialize and SerializeRelationships read rmattribute rows, along with
 * each one's class link, data set ID and mask ID, into repository data lists. Applying a command
 * runs in two parts. ExecuteAlterCommand builds schema alter queries for the owning class's
 * instance table and views, runs them through WVRepositoryDataAccess, and records the ones that
 * succeed in the memento so RollBackAlterCommand can undo them. ExecuteCommand writes the
 * rmattribute and rmclassattributes rows. Both parts share the SaveContext, whose allocated
 * classes and per-class attribute arrays change as queries are built, so later lookups in the same
 * save see earlier additions and removals.
 */
using Meldanix.Common.Core;
using Attribute = Meldanix.WorkView.Core.Attribute;
using EncryptionType = Meldanix.WorkView.AttributeDataEncryptionType;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Utility;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items.WorkView.AlterQueryStructure;
using Meldanix.Core.Configuration.Repository.Items.WorkView.DataObjectContainer;
using Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Services;
using static Meldanix.StringUtils;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// Registers this handler for the WorkView attribute item type, backed by rmattribute with
    /// attributeid as key and attributename as name, and for the three attribute alter commands
    /// handled below.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.Configuration, RepositoryItemType.WorkView_Attribute, typeof(rmattribute), "attributeid", "attributename")]
    [RepositoryCommand(RepositoryCommandType.Alter_WorkView_Attribute_Add)]
    [RepositoryCommand(RepositoryCommandType.Alter_WorkView_Attribute_Update)]
    [RepositoryCommand(RepositoryCommandType.Alter_WorkView_Attribute_Delete)]
    internal class WVAttributeHandler : WVRepositoryItemBase
    {
        public WVAttributeHandler(RepositoryItemAttribute attrib) : base(attrib)
        {
        }

        /// <summary>
        /// Emits one item per attribute that has at least one rmclassattributes row. The item holds
        /// the rmattribute row plus a WVAttributeData that carries the class-attribute link ID.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            RepositoryItemDataList repoDataList = new RepositoryItemDataList(ItemType);

            //Getting the mapping of all attribute ID to rmclassaAttribute/rmclassattributes object
            DynamicQuery query = new DynamicQuery();
            // Loads every class-attribute row, unfiltered, in a single query so that the loop
            // below needs no per-attribute lookup.
            query.Add(Select.From<rmclassattributes>().End);
            // Groups the rows by ATTRIBUTEID. For example, rows {classattributeid 7, attributeid
            // 3} and {classattributeid 9, attributeid 3} both end up in the list for key 3.
            Dictionary<long, List<rmclassattributes>> attributeIDToClassAttributeMapping = dataAccess.LoadRelatedDataObjects<rmclassattributes>(rmclassattributes.Columns.ATTRIBUTEID, query);

            // The attribute rows themselves are filtered by the serialization context, while the
            // relationship map above is not.
            foreach (rmattribute attribute in dataAccess.LoadAll2<rmattribute>(BuildInitialSerializeWhereClause<rmattribute>(context), dataAccess.DataSourceName))
            {
                try
                {
                    rmclassattributes attributeRelationship = null;
                    if (attributeIDToClassAttributeMapping.TryGetValue(attribute.attributeid, out List<rmclassattributes> attributeRelationshipList))
                    {
                        // When an attribute is linked to several classes, only the first row in
                        // the list supplies the ClassAttributeID.
                        attributeRelationship = attributeRelationshipList.FirstOrDefault();
                    }

                    // Attributes with no class link are skipped, so orphaned rows never reach the
                    // serialized output.
                    if (attributeRelationship == null)
                    {
                        continue;
                    }

                    // attribute is not orphaned, so add it to the list to serialize
                    ServerRepositoryItemData data = new ServerRepositoryItemData(attribute.attributeid);
                    data.AddDataObject(attribute);

                    data.AddObject(new WVAttributeData()
                    {
                        ClassAttributeID = attributeRelationship.classattributeid
                    });

                    repoDataList.AddItem(data);
                }
                catch (Exception ex)
                {
                    // Logs which attribute ID failed and then rethrows, so one bad row aborts the
                    // whole serialization instead of being silently dropped.
                    ConfigurationLog.Write($"An error occured while serializing {ItemType} with ID: {attribute.attributeid}");
                    ConfigurationLog.Write(ex);
                    throw;
                }
            }

            return repoDataList;
        }

        public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
        {
            // Data set relationships come from the DATASETID column, and rows where it is 0 are
            // excluded as having no link.
            if (relationshipKey == RelationshipKeys.WorkView.Attribute.DataSet)
            {
                Where notEqualsZeroExpression = Where.Column(rmattribute.Columns.DATASETID)
                                                                  .NotEquals.ConstantValue(0).End;

                RepositoryRelationshipItemDataList relationshipDataList = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);

                var query = BuildInitialSerializeWhereClause<rmattribute>(context);
                query.Add(notEqualsZeroExpression);
                foreach (rmattribute attribute in dataAccess.LoadAll2<rmattribute>(query, dataAccess.DataSourceName))
                {
                    RepositoryRelationshipItemData relationshipData = new RepositoryRelationshipItemData(attribute.attributeid);
                    // Each relationship item pairs the attribute ID with the related data set ID.
                    relationshipData.AddRelationship(attribute.datasetid);
                    relationshipDataList.AddItem(relationshipData);
                }

                return relationshipDataList;
            }

            // Mask relationships follow the same pattern on RMMASKID, again excluding 0.
            if (relationshipKey == RelationshipKeys.WorkView.Attribute.AttributeMask)
            {
                var notEqualsZeroExpression = Where.Column(rmattribute.Columns.RMMASKID)
                                                                  .NotEquals.ConstantValue(0).End;

                RepositoryRelationshipItemDataList relationshipDataList = new RepositoryRelationshipItemDataList(ItemType, relationshipKey);

                var query = BuildInitialSerializeWhereClause<rmattribute>(context);
                query.Add(notEqualsZeroExpression);
                foreach (rmattribute attribute in dataAccess.LoadAll2<rmattribute>(query, dataAccess.DataSourceName))
                {
                    RepositoryRelationshipItemData relationshipData = new RepositoryRelationshipItemData(attribute.attributeid);
                    relationshipData.AddRelationship(attribute.rmmaskid);
                    relationshipDataList.AddItem(relationshipData);
                }

                return relationshipDataList;
            }

            // Any other relationship key is handled by the base class.
            return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
        }

        /// <summary>
        /// Builds and runs the schema changes for one attribute command against its class. Queries
        /// that succeed are appended to memnto.SuccessfulAlterQueries, and that list is what
        /// RollBackAlterCommand replays if the save fails.
        /// </summary>
        public override void ExecuteAlterCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData, AlterCommandMemento memnto)
        {
            var dataHelper = ServiceProvider.GetRequiredService<IDataObjectHelper>();

            var wvDa = context.GetDataAccess<WVRepositoryDataAccess>();

            rmattribute rmAttribute = commandData.GetDataObject<rmattribute>();   //attribute data object

            // The class ID comes from the command's "ClassID" property, defaulting to 0, and is
            // passed through the context's ID allocation like the attribute's own IDs.
            long rmClassID = context.AllocateIDIfRequired(RepositoryItemType.WorkView_Class, 0, commandData.GetProperty("ClassID", 0L));

            if (rmAttribute != null)
            {
                //The attribute ID is mandatory here.
                rmAttribute.attributeid = context.AllocateIDIfRequired(RepositoryItemType.WorkView_Attribute, 0, rmAttribute.attributeid);

                // Each reference column on the row is replaced by the value that
                // context.AllocateIDIfRequired returns for its item type, so the schema queries
                // use the same IDs that ExecuteCommand will write.
                rmAttribute.relatedclassid = context.AllocateIDIfRequired(RepositoryItemType.WorkView_Class, 0, rmAttribute.relatedclassid);

                rmAttribute.datasetid = context.AllocateIDIfRequired(RepositoryItemType.DataSet, 0, rmAttribute.datasetid);

                rmAttribute.extappid = context.AllocateIDIfRequired(RepositoryItemType.ExtendedApplication, 0, rmAttribute.extappid);

                rmAttribute.rmmaskid = context.AllocateIDIfRequired(RepositoryItemType.AttributeMask, 0, rmAttribute.rmmaskid);
            }

            // The class and its current attribute array are fetched through the context. Because
            // the context caches them, changes made earlier in the same save are reflected here.
            WVClass wvClass = context.AllocateWVClassIfRequired(rmClassID, wvDa);
            IAttribute newWVAttribute = new Attribute(wvDa.DataSourceName, rmAttribute, dataHelper);
            IAttribute[] currentWVAttributes = context.AllocateWVAttributeIfRequired(wvClass.ID, wvDa);
            // The alter query builders take arrays, and this command always carries exactly one
            // attribute.
            IAttribute[] newWVAttributes = new IAttribute[] { newWVAttribute };

            memnto.WVClass = wvClass;

            // For an add, the context's attribute array for the class is extended only after the
            // queries have run.
            if (command == RepositoryCommandType.Alter_WorkView_Attribute_Add)
            {
                var queryList = AddAttributeAlterCommand(wvClass, wvDa, currentWVAttributes, newWVAttributes, context);
                wvDa.ExecuteAlterQueries(queryList, memnto.SuccessfulAlterQueries);
                context.AllocateWVAttributeIfRequired(wvClass.ID, newWVAttribute, wvDa);
            }
            else if (command == RepositoryCommandType.Alter_WorkView_Attribute_Delete)
            {
                // For a delete, the attribute is removed from the context's array after its drop
                // queries have run.
                var queryList = DeleteAttributeAlterCommand(wvClass, wvDa, currentWVAttributes, newWVAttributes, context);
                wvDa.ExecuteAlterQueries(queryList, memnto.SuccessfulAlterQueries);
                context.RemoveWVAttributeIfRequired(wvClass.ID, newWVAttribute, wvDa);
            }
            else if (command == RepositoryCommandType.Alter_WorkView_Attribute_Update)
            {
                // An update changes the schema only for classes backed by a database table or for
                // linked server classes. For any other class type, no query is built.
                var classType = WVUtilities.GetClassType(wvClass, wvDa, context, out IList<rmclass> list);

                // if the class is backed by a DB table, we need to update the view
                if (WVUtilities.BackedByDBTable(classType))
                {
                    var queryList = UpdateAttributeAlterCommand(wvClass, wvDa, currentWVAttributes, newWVAttributes, context);
                    wvDa.ExecuteAlterQueries(queryList, memnto.SuccessfulAlterQueries);
                }
                // if the class is a linked server class, we need to add the attribute to the class view
                else if (classType == WVClassType.LinkedServerExternalClass)
                {
                    var queryList = new List<AlterQuery>();
                    // For a linked server class, the updated attribute is put into the context's
                    // array first, and the whole view is then rebuilt from that array with empty
                    // added and previous lists.
                    var updatedCurrentAttributes = context.AllocateWVAttributeIfRequired(wvClass.ID, newWVAttribute, wvDa);
                    var serverInfo = new Tuple<string, string>(wvClass.LinkedServerName, wvClass.LinkedServerDBName);
                    queryList.Add(new AddExternalLinkedServerViewColumnQuery(wvClass, updatedCurrentAttributes, new IAttribute[0], new IAttribute[0], serverInfo, context.Session.DataSourceName));
                    wvDa.ExecuteAlterQueries(queryList, memnto.SuccessfulAlterQueries);

                }
            }

            // Runs after every command type, including updates that built no queries.
            WVClassHandler.PerformLinkedServerUniqueIndexValidations(wvDa, wvClass, context);
        }

        /// <summary>
        /// Validates the alter command can be executed in the current database state.
        /// </summary>
        public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            var wvDa = context.GetDataAccess<WVRepositoryDataAccess>();

            rmattribute rmAttribute = commandData.GetDataObject<rmattribute>();   //attribute data object
            long rmAttributeID = 0;
            if (rmAttribute != null && rmAttribute.attributeid > 0)
            {
                rmAttributeID = rmAttribute.attributeid;
                return ApplicationLockValidation.ValidateAttribute(wvDa, rmAttributeID);
            }

            long rmClassID = commandData.GetProperty("ClassID", 0L);
            if (rmClassID > 0)
            {
                return ApplicationLockValidation.ValidateClass(wvDa, rmClassID);
            }

            return null;
        }

        /// <summary>
        /// Undoes the alter queries recorded by ExecuteAlterCommand for any of the three attribute
        /// commands. An empty list, such as after an update on a class type that builds no queries,
        /// does nothing.
        /// </summary>
        public override void RollBackAlterCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData, AlterCommandMemento memento)
        {
            var wvDa = context.GetDataAccess<WVRepositoryDataAccess>();

            if (command == RepositoryCommandType.Alter_WorkView_Attribute_Add || command == RepositoryCommandType.Alter_WorkView_Attribute_Delete || command == RepositoryCommandType.Alter_WorkView_Attribute_Update)
            {
                if (memento.SuccessfulAlterQueries.Count > 0)
                {
                    wvDa.RollBackAlterQueries(memento.SuccessfulAlterQueries);
                }
            }
        }

        /// <summary>
        /// Writes the configuration rows for the command after ExecuteAlterCommand has handled the
        /// schema. It returns ExecuteCommandResults.None unless the default value was rewritten, in
        /// which case it asks for the client's copy of the attribute to be refreshed.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            ExecuteCommandResults results = ExecuteCommandResults.None;

            //Class DataAccess object for executing configuration operations
            var wvDa = context.GetDataAccess<WVRepositoryDataAccess>();

            rmattribute rmAttribute = commandData.GetDataObject<rmattribute>();   //attribute data object
            bool adjustedDefaultValue = false;
            bool attributeTypeChangedToEncrypted = false;
            bool attributeTypeChangedFromEncrypted = false;

            if (rmAttribute != null)
            {
                // The incoming ID is kept before allocation because the type-change checks below
                // compare against it, including its range, and not against the allocated ID.
                var initialAttributeID = rmAttribute.attributeid;
                //The attribute ID is mandatory here.
                rmAttribute.attributeid = context.AllocateIDIfRequired(RepositoryItemType.WorkView_Attribute, 0, rmAttribute.attributeid);

                rmAttribute.relatedclassid = context.AllocateIDIfRequired(RepositoryItemType.WorkView_Class, 0, rmAttribute.relatedclassid);

                rmAttribute.datasetid = context.AllocateIDIfRequired(RepositoryItemType.DataSet, 0, rmAttribute.datasetid);

                rmAttribute.extappid = context.AllocateIDIfRequired(RepositoryItemType.ExtendedApplication, 0, rmAttribute.extappid);

                rmAttribute.rmmaskid = context.AllocateIDIfRequired(RepositoryItemType.AttributeMask, 0, rmAttribute.rmmaskid);

                var startingDefaultValue = rmAttribute.defaultvalue;
                // Sequence references in the default value are rewritten in place. The returned
                // flag drives the client refresh at the end of the method.
                adjustedDefaultValue = adjustAttributeDefaultValue(ref startingDefaultValue, wvDa);
                rmAttribute.defaultvalue = startingDefaultValue;
                var finalAttributeType = rmAttribute.datatype;
                // Both type-change checks compare the final datatype with what is stored for the
                // incoming ID. At most one of them can be true, because one requires the type to
                // be 16 and the other requires it not to be.
                attributeTypeChangedToEncrypted = getDidAttributeTypeChangeToEncryptedAttribute(finalAttributeType, initialAttributeID, wvDa);
                attributeTypeChangedFromEncrypted = getDidAttributeTypeChangeFromEncryptedAttribute(finalAttributeType, initialAttributeID, wvDa);

                // Init vector data and encryption type are recomputed together from the same two
                // flags, so they stay consistent with each other.
                rmAttribute.initvectordata = adjustInitVectorDataIfNecessary(rmAttribute.initvectordata, attributeTypeChangedToEncrypted, attributeTypeChangedFromEncrypted);
                rmAttribute.encryptiontype = adjustEncryptionTypefNecessary(rmAttribute.encryptiontype, attributeTypeChangedToEncrypted, attributeTypeChangedFromEncrypted);
            }
            else
            {
                // With no attribute in the command, a blank row is used so the switch and the
                // error messages below can still read its fields.
                rmAttribute = new rmattribute();
            }


            long rmClassID = context.AllocateIDIfRequired(RepositoryItemType.WorkView_Class, 0, commandData.GetProperty("ClassID", 0L));

            switch (command)
            {
                case RepositoryCommandType.Alter_WorkView_Attribute_Add:
                    try
                    {
                        wvDa.CreateWVConfigurationObject(rmAttribute);   //Add attribute

                        // The add writes the attribute row first and then its link row to the
                        // class.
                        wvDa.GenerateClassAttributeObject(rmClassID, rmAttribute.attributeid);   //Add class attribute relationship
                    }
                    catch (Exception ex)
                    {
                        // Failures are rethrown as a localized message that includes the attribute
                        // name, the ID and the original message. The original exception object is
                        // not attached.
                        throw new Exception(Strings.GetString("STR_RC_WV_CREATEATTRIBUTE_EXCEPTION", rmAttribute.attributename, rmAttribute.attributeid, ex.Message));
                    }
                    break;

                case RepositoryCommandType.Alter_WorkView_Attribute_Update:
                    try
                    {
                        wvDa.UpdateWVConfigurationObject(rmAttribute);   //Update attribute
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(Strings.GetString("STR_RC_WV_UPDATEATTRIBUTE_EXCEPTION", rmAttribute.attributename, rmAttribute.attributeid, ex.Message));
                    }
                    break;

                case RepositoryCommandType.Alter_WorkView_Attribute_Delete:
                    try
                    {
                        DeleteAttribute(rmClassID, rmAttribute.attributeid, wvDa);    // DeleteAttribute needs to delete both the class attribute and attribute in a transaction due to attributeid refrences

                        // After the delete, the remaining attributes of the class are renumbered
                        // so their sequence IDs stay contiguous.
                        RefreshClassAttributeSequenceIds(rmClassID, wvDa);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(Strings.GetString("STR_RC_WV_DELETEATTRIBUTE_EXCEPTION", rmAttribute.attributeid, ex.Message));
                    }
                    break;
            }

            if (adjustedDefaultValue)
            {
                results = new ExecuteCommandResults();
                results.RefreshClientItem(RepositoryItemType.WorkView_Attribute, rmAttribute.attributeid);
            }

            return results;
        }

        /// <summary>
        /// Turns the differences between the stored row and the new attribute into alter queries,
        /// processed in the order given by UpdateAttributeAlterCommandType. A data type change or a
        /// relationship change is refused while the instance table column holds any values.
        /// </summary>
        private List<AlterQuery> UpdateAttributeAlterCommand(WVClass wvClass, WVRepositoryDataAccess dataAccess, IAttribute[] currentWVAttributes, IAttribute[] newWVAttribute, SaveContext context)
        {
            rmattribute existingAttribute = dataAccess.GetWVConfigurationObjectByID<rmattribute>(rmattribute.Columns.ATTRIBUTEID, newWVAttribute[0].ID);
            var queryList = new List<AlterQuery>();
            //It is the responsibilty of OnBase Studio to make sure that we do not get any invalid requests, such as datatype change if the attribute does not appear at all levels...ect.
            var alterCommandType = UpdateAttributeAlterCommandType(existingAttribute, newWVAttribute[0]);
            var dataObjectHelper = ServiceProvider.GetRequiredService<IDataObjectHelper>();
            foreach (var commandType in alterCommandType)
            {
                if (AlterCommandUpdateType.DataTypeUpdate == commandType)
                {
                    // The instance table name depends on whether the class extends another. Class
                    // 12 uses rmobjectinstance12, but an extension class 12 uses
                    // rmobjectinstance_12.
                    var tableName = $"rmobjectinstance{wvClass.ID}";

                    if (wvClass.ExtendsClassID > 0)
                    {
                        tableName = $"rmobjectinstance_{wvClass.ID}";
                    }

                    var columnName = WVUtilities.GetColumnInfo(existingAttribute, out _);

                    if (dataAccess.GetCountOfCoulmnValuesInInstanceTable(tableName, columnName) > 0)
                    {
                        throw new Exception(Strings.GetString("STR_RC_WV_ATTRIBUTE_DATATYPE_EXCEPTION", existingAttribute.attributename, tableName));
                    }

                    // A data type change is applied as a drop of the old column followed by an add
                    // of the new one. The add receives the current attributes without the old one,
                    // so the rebuilt views list it only once.
                    queryList.AddRange(DeleteAttributeAlterCommand(wvClass, dataAccess, currentWVAttributes, new Attribute[] { new Attribute(dataAccess.DataSourceName, existingAttribute, dataObjectHelper) }, context));   //Sub delete and Add again so that the complete class queries are rebuild
                    queryList.AddRange(AddAttributeAlterCommand(wvClass, dataAccess, currentWVAttributes.Where(o => o.ID != existingAttribute.attributeid).ToArray(), newWVAttribute, context));
                }
                if (AlterCommandUpdateType.LengthUpdate == commandType)
                {
                    // A length change on a RealNumber attribute alters decimal precision, while
                    // any other type alters alphanumeric column length.
                    if (existingAttribute.datatype == rmattribute.datatypesEnum.RealNumber)
                    {
                        queryList.Add(new UpdateDecimalColumnPrecisionQuery(wvClass, new Attribute(dataAccess.DataSourceName, existingAttribute, dataObjectHelper), newWVAttribute[0], context.Session.DataSourceName));
                    }
                    else
                    {
                        queryList.Add(new UpdateAlphaNumericColumnLengthQuery(wvClass, new Attribute(dataAccess.DataSourceName, existingAttribute, dataObjectHelper), newWVAttribute[0], context.Session.DataSourceName));
                    }
                }
                if (AlterCommandUpdateType.AddIndex == commandType)
                {
                    queryList.Add(new AlterQueryStructure.AddColumnIndex(wvClass, newWVAttribute[0], context.Session.DataSourceName));
                }
                if (AlterCommandUpdateType.RemoveIndex == commandType)
                {
                    queryList.Add(new AlterQueryStructure.DropColumnIndex(wvClass, new Attribute(dataAccess.DataSourceName, existingAttribute, dataObjectHelper), context.Session.DataSourceName));
                }
                // A relationship change builds no query. It only enforces that the column is
                // empty, and the new relatedclassid is stored by ExecuteCommand.
                if (AlterCommandUpdateType.ChangeRelationship == commandType)
                {
                    var tableName = $"rmobjectinstance{wvClass.ID}";

                    if (wvClass.ExtendsClassID > 0)
                    {
                        tableName = $"rmobjectinstance_{wvClass.ID}";
                    }
                    var columnName = WVUtilities.GetColumnInfo(existingAttribute, out _);
                    if (dataAccess.GetCountOfCoulmnValuesInInstanceTable(tableName, columnName) > 0)
                    {
                        throw new Exception(Strings.GetString("STR_WV_ATTRIBUTE_RELATED_CLASS_EXCEPTION", existingAttribute.attributename, tableName));
                    }
                }
            }

            return queryList;
        }

        /// <summary>
        /// Compares the stored and new attribute rows. For example, a length change from 50 to 100
        /// on an attribute that uses an index both before and after yields [RemoveIndex,
        /// LengthUpdate, AddIndex]. The index is dropped first and recreated last, around the
        /// column change. A null existing row yields an empty list.
        /// </summary>
        private List<AlterCommandUpdateType> UpdateAttributeAlterCommandType(rmattribute existingAttribute, IAttribute newAttribute)
        {
            var returnList = new List<AlterCommandUpdateType>();

            if (existingAttribute != null)
            {
                bool hasDataTypeOrLengthChanged = false;
                // A type change and a length change exclude each other: when the type differs, a
                // length difference is not reported separately.
                if (existingAttribute.datatype != newAttribute.DataObject.datatype)
                {
                    returnList.Add(AlterCommandUpdateType.DataTypeUpdate);
                    hasDataTypeOrLengthChanged = true;
                }
                else if (existingAttribute.datalength != newAttribute.DataObject.datalength)
                {
                    returnList.Add(AlterCommandUpdateType.LengthUpdate);
                    hasDataTypeOrLengthChanged = true;
                }

                if (existingAttribute.relatedclassid != newAttribute.DataObject.relatedclassid)
                {
                    returnList.Add(AlterCommandUpdateType.ChangeRelationship);
                }

                // When the type or length changed, an existing index is always removed, even if
                // the new attribute still uses one.
                if (hasDataTypeOrLengthChanged || !WorkViewUtility.AttributeUsesIndex(newAttribute.DataObject))
                {
                    //If attribute does not "make" the index anymore, then it needs to "break" the index
                    if (WorkViewUtility.AttributeUsesIndex(existingAttribute))
                    {
                        returnList.Insert(0, AlterCommandUpdateType.RemoveIndex);
                    }
                }

                // When the type or length changed, the index is re-added whenever the new
                // attribute uses one. With no such change, it is added only if the old attribute
                // did not use one.
                if (hasDataTypeOrLengthChanged || !WorkViewUtility.AttributeUsesIndex(existingAttribute))
                {
                    //Add index now since it makes the index (after removing it above incase...)
                    if (WorkViewUtility.AttributeUsesIndex(newAttribute.DataObject))
                    {
                        returnList.Add(AlterCommandUpdateType.AddIndex);
                    }
                }
            }

            return returnList;
        }

        /// <summary>
        /// Kinds of schema change an attribute update can need, as produced by
        /// UpdateAttributeAlterCommandType and consumed by UpdateAttributeAlterCommand.
        /// </summary>
        private enum AlterCommandUpdateType : long
        {
            None = 0,
            DataTypeUpdate,
            LengthUpdate,
            AddIndex,
            RemoveIndex,
            ChangeRelationship
        }

        /// <summary>
        /// Builds the queries that remove newWVAttributes[0] from a class, based on its class type.
        /// It also removes the attribute from the context's array for the class, so the rebuilt
        /// views reflect the remaining attributes.
        /// </summary>
        internal static List<AlterQuery> DeleteAttributeAlterCommand(WVClass wvClass, WVRepositoryDataAccess dataAccess, IAttribute[] currentWVAttributes, IAttribute[] newWVAttributes, SaveContext context)
        {
            IList<rmclass> rmClassSubQueryList = null;
            WVClassType classType = WVUtilities.GetClassType(wvClass, dataAccess, context, out rmClassSubQueryList);
            var queryList = new List<AlterQuery>();

            switch (classType)
            {
                case WVClassType.ExtensionClass:
                    {
                        queryList.Add(new AlterQueryStructure.DropColumnQuery(wvClass, currentWVAttributes, newWVAttributes, context.Session.DataSourceName));
                        WVClass baseClass = context.AllocateWVClassIfRequired(wvClass.ExtendsClassID, dataAccess);
                        IAttribute[] baseWVAttributes = context.AllocateWVAttributeIfRequired(wvClass.ExtendsClassID, dataAccess);
                        WVClass currentClass = context.AllocateWVClassIfRequired(wvClass.ID, dataAccess);
                        IAttribute[] wvAttributes = context.AllocateWVAttributeIfRequired(wvClass.ID, dataAccess);
                        // The remaining array is what the context holds after the removal, and the
                        // view queries below are rebuilt from it.
                        IAttribute[] remainingWVAttributes = context.RemoveWVAttributeIfRequired(wvClass.ID, newWVAttributes[0], dataAccess);
                        if (baseClass.ExtendsClassID == 0)
                        {
                            // Under a first-level base class, the instance view is updated
                            // column-wise when either side still has more than one attribute.
                            // Otherwise the extended view is recreated from the remaining
                            // attributes.
                            if (remainingWVAttributes.Length > 1 || baseWVAttributes.Length > 1)
                            {
                                queryList.Add(new AlterQueryStructure.AddInstanceViewColumnQuery(baseClass, baseWVAttributes, currentClass, remainingWVAttributes, wvAttributes, context.Session.DataSourceName));
                            }
                            else
                            {
                                queryList.Add(new AlterQueryStructure.CreateExtendedInstanceViewQuery(baseClass.ID, currentClass.ID, remainingWVAttributes, context.Session.DataSourceName, true));
                            }
                            // Every class extending this one, directly or through further levels,
                            // also gets its view rebuilt.
                            UpdateViewForAllExtendedClassesForThisClass(currentClass.ID, context, dataAccess, queryList);
                        }
                        else
                        {
                            queryList.Add(new AlterQueryStructure.CreateExtendedInstanceViewQuery(baseClass.ID, currentClass.ID, remainingWVAttributes, context.Session.DataSourceName, true));
                            UpdateViewForAllExtendedClassesForThisClass(currentClass.ID, context, dataAccess, queryList);
                        }
                    }
                    break;
                case WVClassType.BaseExtensionClass:
                    {
                        queryList.Add(new AlterQueryStructure.DropColumnQuery(wvClass, currentWVAttributes, newWVAttributes, context.Session.DataSourceName));
                        UpdateViewForAllExtendedClassesForThisClass(wvClass.ID, context, dataAccess, queryList);
                    }
                    break;
                case WVClassType.LinkedServerExternalClass:
                    {
                        var currentWVClass = context.AllocateWVClassIfRequired(wvClass.ID, dataAccess);
                        IAttribute[] currentLinkedServerAttributes = context.AllocateWVAttributeIfRequired(wvClass.ID, dataAccess);
                        IAttribute[] remainingLinkedServerAttributes = context.RemoveWVAttributeIfRequired(wvClass.ID, newWVAttributes[0], dataAccess);
                        var serverInfo = new Tuple<string, string>(wvClass.LinkedServerName, wvClass.LinkedServerDBName);
                        // A linked server view is rebuilt from the remaining attributes when at
                        // least one is left. When none are left, a drop query is used instead.
                        if (remainingLinkedServerAttributes.Length >= 1)
                        {
                            queryList.Add(new AddExternalLinkedServerViewColumnQuery(currentWVClass, remainingLinkedServerAttributes, new IAttribute[0], currentLinkedServerAttributes, serverInfo, context.Session.DataSourceName));
                        }
                        else
                        {
                            queryList.Add(new DropExternalLinkedServerViewColumnQuery(currentWVClass, remainingLinkedServerAttributes, serverInfo, context.Session.DataSourceName));
                        }
                    }
                    break;
                case WVClassType.StandardClass:
                    {
                        queryList.Add(new AlterQueryStructure.DropColumnQuery(wvClass, currentWVAttributes, newWVAttributes, context.Session.DataSourceName));
                    }
                    break;
            }

            return queryList;
        }

        /// <summary>
        /// Recursively queues a CreateExtendedInstanceViewQuery for every class that extends
        /// baseClassID. For example, if B extends A and C extends B, a call for A queues B's view
        /// and then C's view.
        /// </summary>
        private static void UpdateViewForAllExtendedClassesForThisClass(long baseClassID, SaveContext context, WVRepositoryDataAccess dataAccess, List<AlterQuery> queries)
        {
            IList<rmclass> rmClassSubQueryList = dataAccess.GetWVConfigurationObjectByIDList<rmclass>(rmclass.Columns.EXTENDSCLASSID, baseClassID);
            // Subclasses allocated in this save but not yet in the database are merged in by class
            // ID, so new extension classes also get their views rebuilt.
            foreach (WVClass cls in context.AllocatedWVClasses.Where(x => x.ExtendsClassID == baseClassID))
            {
                if (rmClassSubQueryList.SingleOrDefault(x => x.classid == cls.ID) == null)
                {
                    rmClassSubQueryList.Add(cls.ClassDbObject);
                }
            }
            foreach (var subClass in rmClassSubQueryList)
            {
                // Each subclass view is built from that subclass's attribute array as held in the
                // context.
                IAttribute[] subClassAttributes = context.AllocateWVAttributeIfRequired(subClass.classid, dataAccess);
                queries.Add(new AlterQueryStructure.CreateExtendedInstanceViewQuery(baseClassID, subClass.classid, subClassAttributes, context.Session.DataSourceName, true));
                UpdateViewForAllExtendedClassesForThisClass(subClass.classid, context, dataAccess, queries);
            }
        }

        /// <summary>
        /// Builds the queries that add newWVAttributes[0] to a class, based on its class type. For
        /// an extension class, it also adds the attribute to the context's array for the class.
        /// </summary>
        internal static List<AlterQuery> AddAttributeAlterCommand(WVClass wvClass, WVRepositoryDataAccess dataAccess, IAttribute[] currentWVAttributes, IAttribute[] newWVAttributes, SaveContext context)
        {
            IList<rmclass> rmClassSubQueryList = null;
            WVClassType classType = WVUtilities.GetClassType(wvClass, dataAccess, context, out rmClassSubQueryList);
            var queryList = new List<AlterQuery>();

            switch (classType)
            {
                case WVClassType.ExtensionClass:
                    {
                        queryList.Add(new AlterQueryStructure.AddColumnQuery(wvClass, currentWVAttributes, newWVAttributes, context.Session.DataSourceName));
                        WVClass baseClass = context.AllocateWVClassIfRequired(wvClass.ExtendsClassID, dataAccess);
                        WVClass currentClass = context.AllocateWVClassIfRequired(wvClass.ID, dataAccess);
                        IAttribute[] baseWVAttributes = context.AllocateWVAttributeIfRequired(wvClass.ExtendsClassID, dataAccess);
                        IAttribute[] currentWVAttributesForInstanceView = context.AllocateWVAttributeIfRequired(wvClass.ID, dataAccess);
                        // The returned array already includes the new attribute, and the view
                        // queries below are built from it.
                        IAttribute[] newWVAttributesAllocated = context.AllocateWVAttributeIfRequired(wvClass.ID, newWVAttributes[0], dataAccess);
                        // this allocation needs to happen in this order because operations
                        // have already been added to the transaction at this point and
                        // the context allocation logic is dependent on reallocating in the order
                        // the client performed the allocations in.
                        if (baseClass.ExtendsClassID == 0) // If base class is a first level class
                        {
                            queryList.Add(new AlterQueryStructure.AddInstanceViewColumnQuery(baseClass, baseWVAttributes, currentClass, newWVAttributesAllocated, currentWVAttributesForInstanceView, context.Session.DataSourceName));   //Add alter statements to Recreate view with all columns
                        }
                        else
                        {
                            // When the base class itself extends another class, the extended view
                            // is recreated instead of having a column added to it.
                            queryList.Add(new AlterQueryStructure.CreateExtendedInstanceViewQuery(baseClass.ID, currentClass.ID, newWVAttributesAllocated, context.Session.DataSourceName, true));
                        }

                        UpdateViewForAllExtendedClassesForThisClass(currentClass.ID, context, dataAccess, queryList);
                    }
                    break;
                case WVClassType.BaseExtensionClass:
                    {
                        queryList.Add(new AlterQueryStructure.AddColumnQuery(wvClass, currentWVAttributes, newWVAttributes, context.Session.DataSourceName));
                        UpdateViewForAllExtendedClassesForThisClass(wvClass.ID, context, dataAccess, queryList);
                    }
                    break;
                case WVClassType.LinkedServerExternalClass:
                    {
                        var serverInfo = new Tuple<string, string>(wvClass.LinkedServerName, wvClass.LinkedServerDBName);
                        queryList.Add(new AddExternalLinkedServerViewColumnQuery(wvClass, currentWVAttributes, newWVAttributes, new IAttribute[0], serverInfo, context.Session.DataSourceName));
                    }
                    break;
                case WVClassType.StandardClass:
                    {
                        queryList.Add(new AlterQueryStructure.AddColumnQuery(wvClass, currentWVAttributes, newWVAttributes, context.Session.DataSourceName));
                    }
                    break;
            }

            // An index query is appended last, after the column exists, and only for table-backed
            // classes whose new attribute uses an index.
            if (WorkViewUtility.AttributeUsesIndex(newWVAttributes[0].DataObject) && WVUtilities.BackedByDBTable(classType))
            {
                queryList.Add(new AlterQueryStructure.AddColumnIndex(wvClass, newWVAttributes[0], context.Session.DataSourceName));
            }

            return queryList;
        }

        /// <summary>
        /// Renumbers the class's attribute links from 1 in their current sequence order. For
        /// example, sequence IDs 1, 3 and 4 left after a delete become 1, 2 and 3. Each link is
        /// updated individually.
        /// </summary>
        private void RefreshClassAttributeSequenceIds(long classId, WVRepositoryDataAccess dataAccess)
        {
            var classAttributeSort = new List<Order> { Order.AscendingBy.Column(rmclassattributes.Columns.CLASSID).End, Order.AscendingBy.Column(rmclassattributes.Columns.SEQUENCEID).End };
            var classAttributes = dataAccess.GetWVConfigurationObjectByIDList<rmclassattributes>(rmclassattributes.Columns.CLASSID, classId, classAttributeSort);

            int i = 0;

            foreach (rmclassattributes attr in classAttributes)
            {
                attr.sequenceid = ++i;

                dataAccess.UpdateWVConfigurationObject(attr);
            }
        }

        /// <summary>
        /// Deletes in dependency order: first the class-attribute links for the given class and
        /// attribute pairs, then the object history rows, then the attribute rows. If either list
        /// is empty, nothing is deleted.
        /// </summary>
        internal static void DeleteAttribute(List<long> classIdList, List<long> attributeIdList, WVRepositoryDataAccess dataAccess)
        {
            if (attributeIdList.Count > 0 && classIdList.Count > 0)
            {
                var rmClassIdOrClause = new InClauseList(classIdList);
                var rmAttributeIdOrClause = new InClauseList(attributeIdList);
                // Both IN lists bind to the same statement, so only link rows matching a listed
                // class and a listed attribute are removed.
                var deleteClassAttributesQuery = Delete<rmclassattributes>.Where.Column(rmclassattributes.Columns.CLASSID).In.Values
                                                                                .And.Column(rmclassattributes.Columns.ATTRIBUTEID).In.Values
                                                                                .EndQuery;

                dataAccess.ExecuteQuery<rmclassattributes>(deleteClassAttributesQuery, rmClassIdOrClause, rmAttributeIdOrClause);
                // History and attribute rows are removed for every listed attribute ID, regardless
                // of which class they belonged to.
                dataAccess.DeleteWVConfigurationObjectByIDList<rmobjecthistory>(rmobjecthistory.Columns.ATTRIBUTEID, attributeIdList);

                dataAccess.DeleteWVConfigurationObjectByIDList<rmattribute>(rmattribute.Columns.ATTRIBUTEID, attributeIdList);
            }
        }

        internal static void DeleteAttribute(long classId, long attributeId, WVRepositoryDataAccess dataAccess)
        {
            DeleteAttribute(new List<long> { classId }, new List<long> { attributeId }, dataAccess);            // Reuse IDList version of this method
        }

        /// <summary>
        /// Finds each distinct %X[key] token in the default value, where X is one non-space
        /// character. It looks up the highest sequence number stored under that key and puts the
        /// number in place of the key text. For example, for "%S[ORDERNO]" the bracket match is
        /// "[ORDERNO]" with length 9, so Substring(1, 7) gives "ORDERNO". With a maximum of 42, the
        /// value becomes "%S[42]" and the method returns true.
        /// </summary>
        private bool adjustAttributeDefaultValue(ref string defaultValue, WVRepositoryDataAccess dataAccess)
        {
            var scannedMatches = new List<string>();
            var expressionPattern = @"\%\S\[.+\]";
            bool adjustedAttribute = false;

            var match = Regex.Match(defaultValue, expressionPattern, RegexOptions.IgnoreCase);

            while (match.Success)
            {
                if (match.Value.IsNotNullOrEmpty())
                {
                    // A token that has already been handled is not looked up again when it occurs
                    // a second time.
                    if (!scannedMatches.Contains(match.Value))
                    {
                        var innerPattern = @"\[.+\]";
                        var innerMatch = Regex.Match(match.Value, innerPattern, RegexOptions.IgnoreCase);

                        if (innerMatch.Groups[0].Value.IsNotNullOrEmpty())
                        {
                            var closeKeyBracketIndex = innerMatch.Groups[0].Value.Length - 2;
                            var keyName = innerMatch.Groups[0].Value.Substring(1, closeKeyBracketIndex);

                            long maxSequenceId = dataAccess.GetMaximumSequenceId<rmsequences>(rmsequences.Columns.KEYNAME, keyName);

                            // A maximum of 0 leaves the value unchanged and does not set the flag.
                            if (maxSequenceId != 0)
                            {
                                // Replace acts on the whole string, so every occurrence of the key
                                // text is replaced, including any outside the brackets.
                                defaultValue = defaultValue.Replace(keyName, Convert.ToString(maxSequenceId));

                                adjustedAttribute = true;
                            }
                        }
                        scannedMatches.Add(match.Value);
                    }
                }

                match = match.NextMatch();
            }

            return adjustedAttribute;
        }

        /// <summary>
        /// Returns true only when the final type is 16 and the attribute either has an incoming ID
        /// at or below -1000000, which skips the lookup, or is stored with a type other than 16.
        /// </summary>
        private bool getDidAttributeTypeChangeToEncryptedAttribute(long attributeType, long initialAttributeID, WVRepositoryDataAccess dataAccess)
        {
            if (attributeType != 16L)
            {
                return false;
            }

            if (initialAttributeID <= -1000000L)
            {
                return true;
            }

            return dataAccess.GetAttributeType(initialAttributeID) != 16L;
        }

        /// <summary>
        /// Returns true only when the final type is not 16, the ID is above -1000000, and the
        /// stored type for that ID is 16.
        /// </summary>
        private bool getDidAttributeTypeChangeFromEncryptedAttribute(long attributeType, long attributeID, WVRepositoryDataAccess dataAccess)
        {
            if (attributeType == 16L || attributeID <= -1000000L)
            {
                return false;
            }

            if (attributeID <= -1000000L)
            {
                return false;
            }

            return dataAccess.GetAttributeType(attributeID) == 16L;
        }

        /// <summary>
        /// A change away from type 16 clears the init vector. A change to type 16 generates a fresh
        /// one: 128 bits of entropy, which Base64-encodes to 24 characters. Otherwise the value is
        /// kept as it is.
        /// </summary>
        private string adjustInitVectorDataIfNecessary(string currentValue, bool attributeTypeChangedToEncrypted, bool attributeTypeChangedFromEncrypted)
        {
            if (attributeTypeChangedFromEncrypted)
            {
                return string.Empty;
            }

            if (attributeTypeChangedToEncrypted)
            {
                return Convert.ToBase64String(HashingUtility.Generate128BitEntropy());
            }

            return currentValue;
        }

        /// <summary>
        /// Mirrors the init vector rule: a change away from type 16 gives EncryptionType.None, a
        /// change to type 16 gives KeyStoreAndRandomInitVector, and otherwise the current value is
        /// returned.
        /// </summary>
        private long adjustEncryptionTypefNecessary(long currentValue, bool attributeTypeChangedToEncrypted, bool attributeTypeChangedFromEncrypted)
        {
            if(attributeTypeChangedFromEncrypted)
            {
                return (long)EncryptionType.None;
            }

            if(attributeTypeChangedToEncrypted)
            {
                return (long)EncryptionType.KeyStoreAndRandomInitVector;
            }

            return currentValue;
        }
    }
}
