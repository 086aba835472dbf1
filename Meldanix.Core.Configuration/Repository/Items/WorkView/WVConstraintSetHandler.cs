/*
 * Reads, validates and writes WorkView constraint sets together with the constraint rows that
 * belong to each set. Serialize first groups every constraint by its set id from one joined query.
 * It then loads the filtered set rows and attaches each set's group to it. For commands, Validate
 * runs lock checks on the set and its class, and ExecuteCommand resolves ids through the save
 * context before it dispatches to the add/update or delete path. The nested attribute classes wrap
 * each incoming constraint row and normalise it in place (id, set id, data address, sequence)
 * before the caller writes it.
 */
using System;
using System.Collections.Generic;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView;
using System.Linq;
using System.Threading;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// The attribute ties this handler to the WorkViewConstraintSet item type and the
    /// rmconstraintset row type, passing constraintsetid and rmname as the column names for id and
    /// name.
    /// </summary>
    [RepositoryItem(RepositoryItemTypeGroup.WorkView, RepositoryItemType.WorkViewConstraintSet, typeof(rmconstraintset), nameof(rmconstraintset.constraintsetid), nameof(rmconstraintset.rmname))]
    class WVConstraintSetHandler : WVRepositoryItemBase
    {
        public WVConstraintSetHandler(RepositoryItemAttribute attrib)
          : base(attrib) { }


        /// <summary>
        /// Works in two passes: constraints are grouped by set id first, so the second pass over
        /// set rows needs only one dictionary lookup per set instead of a query per set.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            RepositoryItemDataList retData = new RepositoryItemDataList(ItemType);
            WVRepositoryDataAccess wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            // Maps a constraintsetid to every constraint row returned for that set, in the order
            // the query yields them.
            Dictionary<long, List<rmconstraint>> constraintsPerConstraintSet = new Dictionary<long, List<rmconstraint>>();

            // This query takes no serialization context, so it can return constraints of sets that
            // the filtered load below skips; those groups are never looked up and are dropped.
            IEnumerable<AggregateDataObject> constraintResultSet = wvDataAccess.ExecuteConstraintSetSerializationQuery(~WVTableKeys.Unknown);
            foreach (AggregateDataObject agDataObj in constraintResultSet)
            {
                rmconstraint aConstraint = agDataObj.GetDataObject<rmconstraint>();
                rmconstraintset aConstraintSet = agDataObj.GetDataObject<rmconstraintset>();

                // Rows missing either the constraint or the set part are ignored rather than
                // grouped under a default id.
                if (aConstraint != null && aConstraintSet != null)
                {
                    List<rmconstraint> relatedConstraints;

                    // Example: rows (set 5, c1), (set 5, c2), (set 7, c3) build {5: [c1, c2], 7:
                    // [c3]}.
                    if (!constraintsPerConstraintSet.TryGetValue(aConstraintSet.constraintsetid,
                      out relatedConstraints))
                    {
                        relatedConstraints = new List<rmconstraint>();
                        relatedConstraints.Add(aConstraint);
                        constraintsPerConstraintSet.Add(aConstraintSet.constraintsetid, relatedConstraints);
                    }
                    else
                    {
                        relatedConstraints.Add(aConstraint);
                    }
                }
            }

            // Only the set rows that pass the where clause built from the context become items;
            // the grouped constraints merely decorate them.
            IEnumerable<rmconstraintset> rmconstraintsetList = dataAccess.LoadAll2<rmconstraintset>(BuildInitialSerializeWhereClause<rmconstraintset>(context), dataAccess.DataSourceName);
            foreach (rmconstraintset dbObject in rmconstraintsetList)
            {
                // A failure on any set logs its id and rethrows, so the whole serialization fails
                // and no partial list is returned.
                try
                {
                    // Each item is keyed by constraintsetid and gets the set row first, then its
                    // constraints.
                    ServerRepositoryItemData itemData = new ServerRepositoryItemData(dbObject.constraintsetid);
                    itemData.AddDataObject(dbObject);

                    List<rmconstraint> attributeList;
                    // A set with no grouped constraints still becomes an item holding only its set
                    // row.
                    if (constraintsPerConstraintSet.TryGetValue(dbObject.constraintsetid,
                      out attributeList))
                    {
                        itemData.AddDataObjects(attributeList);
                    }
                    retData.AddItem(itemData);
                }
                catch (Exception ex)
                {
                    ConfigurationLog.Write(String.Concat("An error occured while serializing ", ItemType, " with ID: ", dbObject.constraintsetid));
                    ConfigurationLog.Write(ex);

                    throw;
                }
            }

            return retData;
        }

        /// <summary>
        /// Relationship serialization is passed through unchanged to the base handler.
        /// </summary>
        public override RepositoryRelationshipItemDataList SerializeRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey)
        {
            return base.SerializeRelationships(session, dataAccess, context, relationshipKey);
        }

        /// <summary>
        /// The set id comes from the set row when the command carries one, or else from the "ID"
        /// property. The set's lock check runs first and its error wins. Otherwise the class
        /// check's result is returned as is.
        /// </summary>
        public override Meldanix.Configuration.Repository.CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            rmconstraintset constraintSetRow = commandData.GetDataObject<rmconstraintset>();
            // Both ids default to 0 so that the checks below always receive a value.
            long constraintSetId = 0L;
            long classId = 0L;
            if (constraintSetRow != null)
            {
                constraintSetId = constraintSetRow.constraintsetid;
                classId = constraintSetRow.classid;
            }
            else
            {
                // Without a set row, classId stays 0 and is still passed to ValidateClass.
                constraintSetId = commandData.GetProperty("ID", 0L);
            }

            Meldanix.Configuration.Repository.CommandValidationError applicationLockValidationError = Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation.ApplicationLockValidation.ValidateConstraintSet(wvDataAccess, constraintSetId);
            if (applicationLockValidationError != null)
            {
                return applicationLockValidationError;
            }

            Meldanix.Configuration.Repository.CommandValidationError validateClass= Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation.ApplicationLockValidation.ValidateClass(wvDataAccess, classId);

            return validateClass;
        }

        /// <summary>
        /// No state is restored for this item type when an alter command is rolled back.
        /// </summary>
        public override void RollBackAlterCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData, AlterCommandMemento memento)
        {
        }

        /// <summary>
        /// Ids are resolved before the switch so that every branch, and the constraint rows written
        /// later, use the same set id. Command types other than Add, Update and Delete still pass
        /// through id resolution but write nothing and return None.
        /// </summary>
        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            ExecuteCommandResults retData = ExecuteCommandResults.None;
            WVRepositoryDataAccess wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            rmconstraintset constraintSetRow = commandData.GetDataObject<rmconstraintset>();
            if (constraintSetRow != null)
            {
                // The row's current ids are passed through the context, and the returned values
                // overwrite them before anything is written.
                constraintSetRow.constraintsetid = context.AllocateIDIfRequired(RepositoryItemType.WorkViewConstraintSet, 0L, constraintSetRow.constraintsetid);
                constraintSetRow.classid = context.AllocateIDIfRequired(RepositoryItemType.WorkViewClass, 0, constraintSetRow.classid);
            }
            else
            {
                // A bare row holding only the id is enough for Delete, which reads nothing but
                // constraintsetid.
                constraintSetRow = new rmconstraintset();
                constraintSetRow.constraintsetid = context.AllocateIDIfRequired(RepositoryItemType.WorkViewConstraintSet, 0L, commandData.GetProperty("ID", 0L));
            }
            switch (command)
            {
                case RepositoryCommandType.Add:
                case RepositoryCommandType.Update:
                    retData = AddOrUpdateConstraintSet(command, constraintSetRow, context, commandData);
                    break;
                case RepositoryCommandType.Delete:
                    DeleteConstraintSet(context, constraintSetRow);
                    break;
            }
            return retData;
        }

        /// <summary>
        /// Convenience overload that takes its data access from the save context.
        /// </summary>
        internal static void DeleteConstraintSet(SaveContext context, rmconstraintset dbObject)
        {
            DeleteConstraintSet(context.GetDataAccess<WVRepositoryDataAccess>(), dbObject);
        }

        /// <summary>
        /// Each set is deleted on its own, in enumeration order, with two delete queries per set.
        /// </summary>
        internal static void DeleteConstraintSets(WVRepositoryDataAccess dataAccess, IEnumerable<rmconstraintset> constraintSets)
        {
            foreach (rmconstraintset constraintSet in constraintSets)
            {
                DeleteConstraintSet(dataAccess, constraintSet);
            }
        }

        /// <summary>
        /// Both queries match on the same constraintsetid. The constraint rows are deleted before
        /// the set row, so no step leaves constraints pointing at a set that is already gone.
        /// </summary>
        internal static void DeleteConstraintSet(WVRepositoryDataAccess dataAccess, rmconstraintset dbObject, bool deepCascade = true)
        {
            IModifierQuery query = (
                Delete<rmconstraint>.
                Where.
                Column(rmconstraint.Columns.CONSTRAINTSETID).
                    Equals.ConstantValue(dbObject.constraintsetid).EndQuery);

            IModifierQuery query1 = (
              Delete<rmconstraintset>.
              Where.
              Column(rmconstraintset.Columns.CONSTRAINTSETID).
                  Equals.ConstantValue(dbObject.constraintsetid).EndQuery);

            dataAccess.DeleteWVConfigurationObjects<rmconstraint>(query, dataAccess.DataSourceName);
            dataAccess.DeleteWVConfigurationObjects<rmconstraintset>(query1, dataAccess.DataSourceName);         
        }

        /// <summary>
        /// Writes the set row (create for Add, update for Update) and then its constraints. A
        /// refresh of the client item is requested only when the constraint step reports a change.
        /// Otherwise None is returned.
        /// </summary>
        private ExecuteCommandResults AddOrUpdateConstraintSet(RepositoryCommandType command, rmconstraintset dbObject, SaveContext context, RepositoryCommandData commandData)
        {
            ExecuteCommandResults retData = ExecuteCommandResults.None;
            WVRepositoryDataAccess wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            if (command == RepositoryCommandType.Add)
            {
                wvDataAccess.CreateWVConfigurationObject(dbObject);
            }
            else if (command == RepositoryCommandType.Update)
            {
                wvDataAccess.UpdateWVConfigurationObject(dbObject);
            }
            bool globalAttributesChanged = false;

            // Sorting by sequenceid before processing matters because ConstraintAttribute
            // renumbers sequenceid as index + 1. For example, incoming sequenceids 3, 7, 10 are
            // kept in that order and become 1, 2, 3.
            rmconstraint[] conList = commandData.GetDataObjects<rmconstraint>().OrderBy(x => x.sequenceid).ToArray();
            bool constraintChanged = AddOrUpdateConstraintAttributes(command, context, dbObject.constraintsetid, conList, commandData);
            if (constraintChanged)
            {
                globalAttributesChanged = true;
            }

            // The flag only mirrors constraintChanged, so a set-row-only update returns None.
            if (globalAttributesChanged)
            {
                retData = new ExecuteCommandResults();
                retData.RefreshClientItem(RepositoryItemType.WorkViewConstraintSet, dbObject.constraintsetid);
            }
            return retData;
        }

        /// <summary>
        /// Wraps each row with the factory and writes only the wrappers that are changed. It then
        /// removes constraints of the set that were not written. The result is true only when a row
        /// was created or its data address was rewritten; plain updates of existing rows return
        /// false.
        /// </summary>
        private bool AddOrUpdateConstraintAttributes<T>(RepositoryCommandType command, SaveContext context, long constraintSetID, T[] attributeList, Meldanix.Configuration.Repository.RepositoryCommandData commandData) where T: Meldanix.Data.DataObject,new()
        {
            List<long> allAttributeIds = new List<long>();
            WVRepositoryDataAccess wvDataAccess = context.GetDataAccess<WVRepositoryDataAccess>();

            bool newAttributeAdded = false;
            // Stays null until a changed wrapper supplies it. The deletion branch below needs
            // allAttributeIds to be non-empty, which means primaryKey has been set by then.
            DatabaseColumn primaryKey = null;
            // The foreign key column is named constraintsetid on T's table and scopes the deletion
            // lookup to this set.
            DatabaseColumn foreignKey = DatabaseColumn.Create("constraintsetid", TableDefinitionManager.GetTableDefinition<T>());
            for (int i = 0; i < attributeList.Length; i++)
            {
                // IsChanged comes from the command-wide "Constraints_Changed" property, so in one
                // command either every constraint is written or none is.
                ConstraintAttribute attribute = ConstraintAttributeFactory<T>(attributeList[i], command, context, i, commandData);
                if (attribute != null && attribute.IsChanged)
                {
                    primaryKey = attribute.PrimaryKey;
                    if (attribute.ConstraintAttributeDbObject != null)
                    {
                        // Add always creates. Update creates only the rows that the wrapper just
                        // gave a new id, and updates the rest.
                        if (command == RepositoryCommandType.Add || (command == RepositoryCommandType.Update && attribute.NewItemAdded))
                        {
                            wvDataAccess.CreateWVConfigurationObject<DataObject>(attribute.ConstraintAttributeDbObject);
                            newAttributeAdded = true;
                        }
                        else if (command == RepositoryCommandType.Update && !attribute.NewItemAdded)
                        {
                            wvDataAccess.UpdateWVConfigurationObject(attribute.ConstraintAttributeDbObject);
                        }
                        // Every id written is recorded so that rows of this set outside the list
                        // can be found for deletion.
                        allAttributeIds.Add(attribute.ID);


                        if (attribute.DataAddressUpdated)
                        {
                            newAttributeAdded = true;
                        }
                    }
                }
            }

            //check if any attribute is being deleted
            if (command == RepositoryCommandType.Update && allAttributeIds.Count > 0)
            {
                // The lookup is scoped by the set's foreign key and the list of ids just written.
                // Any rows it returns are deleted by primary key.
                List<T> toBeDeletedObjects = wvDataAccess.GetToBeDeletedObjects<T>(new Tuple<DatabaseColumn, object>(foreignKey, constraintSetID), new Tuple<DatabaseColumn, List<long>>(primaryKey, allAttributeIds));

                if (toBeDeletedObjects != null && (toBeDeletedObjects.Count() > 0))
                {
                    wvDataAccess.DeleteWVConfigurationObjectByIDList<T>(primaryKey, wvDataAccess.GetToBeDeletedIds<T>(toBeDeletedObjects));
                }
            }
            else if (command == RepositoryCommandType.Update && attributeList.Length == 0)
            {
                // Reached on Update when the command carries no constraints at all: every
                // rmconstraint of the set is selected and deleted one by one. This happens
                // regardless of "Constraints_Changed". An update that carries constraints with the
                // flag false reaches neither branch and deletes nothing.
                Meldanix.Data.DynamicQuery.DynamicQuery query1 = new Meldanix.Data.DynamicQuery.DynamicQuery();
                Meldanix.Data.DynamicQuery.Select select = Meldanix.Data.DynamicQuery.Select.From<rmconstraint>(null).End;
                query1.Add(select);
                query1.Add((Meldanix.Data.DynamicQuery.Where.Column(rmconstraint.Columns.CONSTRAINTSETID).Equals.ConstantValue(constraintSetID)).End);

                var constraintsToDel = wvDataAccess.GetWVConfigurationObjectByIDList<rmconstraint>(query1, wvDataAccess.DataSourceName);

                foreach (var constraint in constraintsToDel)
                {
                    wvDataAccess.DeleteWVConfigurationObject<rmconstraint>(constraint);
                }
            }

            return newAttributeAdded;
        }

        /// <summary>
        /// Returns a wrapper only for rmconstraint rows. For any other T it returns null, and the
        /// caller skips the row.
        /// </summary>
        private static ConstraintAttribute ConstraintAttributeFactory<T>(T constraintAttribute, RepositoryCommandType command, SaveContext context, int index, RepositoryCommandData commandData) where T : Meldanix.Data.DataObject, new()
        {
            ConstraintAttribute retData = null;
            if (constraintAttribute is rmconstraint)
            {
                retData = new ConstraintAttribute(constraintAttribute, context, command, index, commandData);
            }
            return retData;
        }

        #region Helper Classes
        /// <summary>
        /// Holds the results that a subclass constructor computes for one constraint row. The
        /// caller reads them through the getters right after construction. The row object itself is
        /// modified in place, so the wrapper and the command data share it.
        /// </summary>
        internal abstract class ConstraintSetAttribute
        {
            protected rmconstraint _constraintAttribute;

            protected bool _dataAddressUpdated;
            protected bool _newItemAdded;
            protected SaveContext _context;
            protected RepositoryCommandType _command;
            protected WVRepositoryDataAccess _dataAccess;
            protected long _id;
            protected DatabaseColumn _primaryKey;
            protected int _index;
            protected bool _isChanged;


            internal ConstraintSetAttribute(SaveContext context, RepositoryCommandType command, int index)
            {
                _context = context;
                _command = command;
                // The data access is resolved once here, so subclasses can generate ids during
                // construction.
                _dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
                _index = index;
            }


            public bool DataAddressUpdated
            {
                get
                {
                    return _dataAddressUpdated;
                }
            }

            public long ID
            {
                get
                {
                    return _id;
                }
            }

            public DatabaseColumn PrimaryKey
            {
                get
                {
                    return _primaryKey;
                }
            }

            public bool NewItemAdded
            {
                get
                {
                    return _newItemAdded;
                }
            }

            public bool IsChanged
            {
                get
                {
                    return _isChanged;
                }
            }

            /// <summary>
            /// Exposes the same row instance the wrapper modified, so writing it persists the
            /// normalised values.
            /// </summary>
            public DataObject ConstraintAttributeDbObject
            {
                get
                {
                    if (_constraintAttribute != null)
                    {
                        return _constraintAttribute;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// All the work happens in the constructor: the row's set id, data address, id and sequence
        /// are rewritten in place before the caller writes it.
        /// </summary>
        internal class ConstraintAttribute : ConstraintSetAttribute
        {
            internal ConstraintAttribute(DataObject attr, SaveContext context, RepositoryCommandType command, int index, RepositoryCommandData commandData)
              : base(context, command, index)
            {
                // RMCONSTRAINTID is reported back as the key used for deleting constraints that
                // were left out.
                _primaryKey = rmconstraint.Columns.RMCONSTRAINTID;

                // The factory only passes rmconstraint rows, so this cast yields a non-null row on
                // that path.
                _constraintAttribute = attr as rmconstraint;
                // Resolved the same way as the set row's own id, so the constraint points to the
                // id the set was actually written with.
                _constraintAttribute.constraintsetid = context.AllocateIDIfRequired(RepositoryItemType.WorkViewConstraintSet, 0L, _constraintAttribute.constraintsetid);
                // Defaults to false when the property is absent, which makes the caller skip this
                // row.
                _isChanged = commandData.GetProperty("Constraints_Changed", false);
                // If the context maps the data address to a different value, the row takes the new
                // value and the flag makes the caller report a change.
                string updatedDataAddress = WVUtilities.GetAttributeUpdatedDataAddress(_constraintAttribute.dataaddress, _context);
                if (!_constraintAttribute.dataaddress.Equals(updatedDataAddress))
                {
                    _dataAddressUpdated = true;
                    _constraintAttribute.dataaddress = updatedDataAddress;
                }

                //IDs for newly added attributes are all 0, need to generate w/seq.
                if ((command == RepositoryCommandType.Add ||
                  (command == RepositoryCommandType.Update && _constraintAttribute.rmconstraintid == 0)))
                {
                    // Add gives every constraint a fresh id even if it already had one. Update
                    // does so only for rows with id 0, and marks them so the caller creates rather
                    // than updates them.
                    _constraintAttribute.rmconstraintid = _dataAccess.GenerateWorkViewID(TableDefinitionManager.GetTableDefinition<rmconstraint>().TableName);
                    _newItemAdded = true;
                }
                _id = _constraintAttribute.rmconstraintid;
                // The sequence is the 1-based position in the sorted list, so the first constraint
                // gets 1.
                _constraintAttribute.sequenceid = _index + 1;
            }
        }        
        #endregion
    }
}
