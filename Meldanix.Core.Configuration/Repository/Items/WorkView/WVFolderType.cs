/*
 * Prepares WorkView filter rows for saving and handles folder-type commands on rmclassxfolder
 * rows. Each filter wrapper's constructor casts the given data object, maps its filter id through
 * the save context, reads a per-kind changed flag from the command data, replaces the row's data
 * address when WVUtilities returns a different one, assigns a primary key on insert or on an
 * update whose key is still unset, and sets the row's sequence from its list position.
 * WVFolderTypeHandler maps the folder row's ids through the same save context, then dispatches on
 * the command. After a delete it renumbers the class's remaining folders, and Validate checks the
 * application lock of the folder's class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.ChangeRecorder;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation;
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    /// <summary>
    /// Base for the filter-row wrappers. Each shown subclass constructor fills exactly one of the
    /// five row fields below, plus the primary key, id and flags. The base constructor only stores
    /// the context, command and index and fetches the WorkView data access.
    /// </summary>
    abstract class FilterAttribute
    {
        protected rmfilterentryattribute _entryAttribute;
        protected rmfilterconstraint _constraintAttribute;
        protected rmfiltersort _sortAttribute;
        protected rmfilterviewattribute _viewAttribute;
        protected rmdoctypeassociation _documentAttribute;
        /// <summary>
        /// Set by subclasses only when the data address from WVUtilities differed from the one
        /// already on the row.
        /// </summary>
        protected bool _dataAddressUpdated;
        /// <summary>
        /// True when the constructor assigned a new primary key, either on insert or on an update
        /// of a row whose key was still unset.
        /// </summary>
        protected bool _newItemAdded;
        protected SaveContext _context;
        protected RepositoryCommandType _command;
        protected WVRepositoryDataAccess _dataAccess;
        /// <summary>
        /// Copy of the row's primary key, taken after any new key has been assigned.
        /// </summary>
        protected long _id;
        protected DatabaseColumn _primaryKey;
        /// <summary>
        /// Zero-based position in the caller's list. Subclasses store index + 1 as sequenceid, so
        /// position 0 becomes sequence 1.
        /// </summary>
        protected int _index;
        /// <summary>
        /// Read from the command data under a key specific to each subclass, defaulting to false
        /// when the key is absent.
        /// </summary>
        protected bool _isChanged;

        /// <summary>
        /// context must be non-null, because it is dereferenced at once to obtain the WorkView data
        /// access.
        /// </summary>
        internal FilterAttribute(SaveContext context, RepositoryCommandType command, int index)
        {
            _context = context;
            _command = command;
            _dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            _index = index;
        }

        public rmfilterentryattribute EntryAttribute
        {
            get { return _entryAttribute; }
        }

        public bool DataAddressUpdated
        {
            get { return _dataAddressUpdated; }
        }

        public long ID
        {
            get { return _id; }
        }

        public DatabaseColumn PrimaryKey
        {
            get { return _primaryKey; }
        }

        public bool NewItemAdded
        {
            get { return _newItemAdded; }
        }

        public bool IsChanged
        {
            get { return _isChanged; }
        }

        /// <summary>
        /// Returns the first non-null field in the fixed order entry, constraint, sort, view,
        /// document. Because each shown subclass sets only one of them, this is that subclass's
        /// row, or null when none is set.
        /// </summary>
        public DataObject FilterAttributeDbObject
        {
            get
            {
                if (_entryAttribute != null)
                    return _entryAttribute;
                if (_constraintAttribute != null)
                    return _constraintAttribute;
                if (_sortAttribute != null)
                    return _sortAttribute;
                if (_viewAttribute != null)
                    return _viewAttribute;
                if (_documentAttribute != null)
                    return _documentAttribute;

                return null;
            }
        }
    }

    /// <summary>
    /// Wraps an rmfilterentryattribute row. Its changed flag is keyed by
    /// "UserPromptConstraints_Changed".
    /// </summary>
    class FilterEntryAttribute : FilterAttribute
    {
        internal FilterEntryAttribute(DataObject attr, SaveContext context, RepositoryCommandType command, int index, RepositoryCommandData commandData)
            : base(context, command, index)
        {
            _primaryKey = rmfilterentryattribute.Columns.FILTERENTRYID;
            // attr must be an rmfilterentryattribute, since the next line dereferences the result
            // of this cast.
            _entryAttribute = attr as rmfilterentryattribute;
            // Maps the row's filter id through the save context as a WV_Filter id before anything
            // else reads it.
            _entryAttribute.filterid = context.AllocateIDIfRequired(RepositoryItemType.WV_Filter, 0, _entryAttribute.filterid);
            _isChanged = commandData.GetProperty<bool>("UserPromptConstraints_Changed", false);

            // dataaddress must be non-null, because Equals is called on it. When the returned
            // address is equal to it, the row and the flag stay unchanged.
            string updatedDataAddress = WVUtilities.GetAttributeUpdatedDataAddress(_entryAttribute.dataaddress, context);

            if (!_entryAttribute.dataaddress.Equals(updatedDataAddress))
            {
                _dataAddressUpdated = true;
                _entryAttribute.dataaddress = updatedDataAddress;
            }

            // Key rule: every insert gets a new key, and an update gets one only when
            // filterentryid is 0. For example, an update with id 57 keeps 57 and leaves
            // NewItemAdded false, while an update with 0 gets a generated key and sets
            // NewItemAdded to true.
            if ((command == RepositoryCommandType.WV_Filter_Insert) || (command == RepositoryCommandType.WV_Filter_Update && _entryAttribute.filterentryid == 0))
            {
                // The new key comes from GenerateWorkViewID, keyed by the table name that
                // TableDefinitionManager reports for this row type.
                _entryAttribute.filterentryid = _dataAccess.GenerateWorkViewID(TableDefinitionManager.GetTableDefinition<rmfilterentryattribute>(false).TableName);
                _newItemAdded = true;
            }
            _id = _entryAttribute.filterentryid;
            // For example, index 2 gives sequenceid 3.
            _entryAttribute.sequenceid = _index + 1;
        }

        public rmfilterentryattribute FilterEntryAttributeDbObject
        {
            get { return _entryAttribute; }
        }
    }

    /// <summary>
    /// Wraps an rmfiltersort row using the same steps as the entry wrapper, with the changed flag
    /// keyed by "SortColumns_Changed".
    /// </summary>
    class FilterSortAttribute : FilterAttribute
    {
        internal FilterSortAttribute(DataObject attr, SaveContext context, RepositoryCommandType command, int index, RepositoryCommandData commandData)
            : base(context, command, index)
        {
            _primaryKey = rmfiltersort.Columns.FILTERSORTID;
            _sortAttribute = attr as rmfiltersort;
            _sortAttribute.filterid = context.AllocateIDIfRequired(RepositoryItemType.WV_Filter, 0, _sortAttribute.filterid);
            _isChanged = commandData.GetProperty<bool>("SortColumns_Changed", false);

            string updatedDataAddress = WVUtilities.GetAttributeUpdatedDataAddress(_sortAttribute.dataaddress, context);

            if (!_sortAttribute.dataaddress.Equals(updatedDataAddress))
            {
                _dataAddressUpdated = true;
                _sortAttribute.dataaddress = updatedDataAddress;
            }

            // A new sort key is generated on insert, or on update when filtersortid is 0.
            if ((command == RepositoryCommandType.WV_Filter_Insert) || (command == RepositoryCommandType.WV_Filter_Update && _sortAttribute.filtersortid == 0))
            {
                _sortAttribute.filtersortid = _dataAccess.GenerateWorkViewID(TableDefinitionManager.GetTableDefinition<rmfiltersort>(false).TableName);
                _newItemAdded = true;
            }
            _id = _sortAttribute.filtersortid;
            _sortAttribute.sequenceid = _index + 1;
        }

        public rmfiltersort FilterSortAttributeDbObject
        {
            get { return _sortAttribute; }
        }
    }

    /// <summary>
    /// Wraps an rmfilterviewattribute row. Unlike the other wrappers, it treats a negative id as
    /// unset and takes the key from the save context rather than from GenerateWorkViewID.
    /// </summary>
    class FilterViewAttribute : FilterAttribute
    {
        internal FilterViewAttribute(DataObject attr, SaveContext context, RepositoryCommandType command, int index, RepositoryCommandData commandData)
            : base(context, command, index)
        {
            _primaryKey = rmfilterviewattribute.Columns.FILTERVIEWATTRIBUTEID;
            _viewAttribute = attr as rmfilterviewattribute;
            _viewAttribute.filterid = context.AllocateIDIfRequired(RepositoryItemType.WV_Filter, 0, _viewAttribute.filterid);
            _isChanged = commandData.GetProperty<bool>("DisplayColumns_Changed", false);

            string updatedDataAddress = WVUtilities.GetAttributeUpdatedDataAddress(_viewAttribute.dataaddress, context);

            if (!_viewAttribute.dataaddress.Equals(updatedDataAddress))
            {
                _dataAddressUpdated = true;
                _viewAttribute.dataaddress = updatedDataAddress;
            }

            // On update, a key of -3 is mapped through the context and counts as a new item. A key
            // of 0 is kept as it is and does not count as new.
            if ((command == RepositoryCommandType.WV_Filter_Insert) || (command == RepositoryCommandType.WV_Filter_Update && _viewAttribute.filterviewattributeid < 0))
            {
                // Maps the id as a WV_FilterViewAttribute id through the save context, so the key
                // is not generated from a table name.
                _viewAttribute.filterviewattributeid = context.AllocateIDIfRequired(RepositoryItemType.WV_FilterViewAttribute, 0, _viewAttribute.filterviewattributeid);
                _newItemAdded = true;
            }
            _id = _viewAttribute.filterviewattributeid;
            _viewAttribute.sequenceid = _index + 1;
        }

        public rmfilterviewattribute FilterViewAttributeDbObject
        {
            get { return _viewAttribute; }
        }
    }

    /// <summary>
    /// Wraps an rmfilterconstraint row using the entry wrapper's steps, with the changed flag keyed
    /// by "FixedConstraints_Changed".
    /// </summary>
    class FilterConstraintAttribute : FilterAttribute
    {
        internal FilterConstraintAttribute(DataObject attr, SaveContext context, RepositoryCommandType command, int index, RepositoryCommandData commandData)
            : base(context, command, index)
        {
            _primaryKey = rmfilterconstraint.Columns.FILTERCONSTRAINTID;
            _constraintAttribute = attr as rmfilterconstraint;
            _constraintAttribute.filterid = context.AllocateIDIfRequired(RepositoryItemType.WV_Filter, 0, _constraintAttribute.filterid);
            _isChanged = commandData.GetProperty<bool>("FixedConstraints_Changed", false);

            string updatedDataAddress = WVUtilities.GetAttributeUpdatedDataAddress(_constraintAttribute.dataaddress, context);

            if (!_constraintAttribute.dataaddress.Equals(updatedDataAddress))
            {
                _dataAddressUpdated = true;
                _constraintAttribute.dataaddress = updatedDataAddress;
            }

            // A new constraint key is generated on insert, or on update when filterconstraintid is
            // 0.
            if ((command == RepositoryCommandType.WV_Filter_Insert) || (command == RepositoryCommandType.WV_Filter_Update && _constraintAttribute.filterconstraintid == 0))
            {
                _constraintAttribute.filterconstraintid = _dataAccess.GenerateWorkViewID(TableDefinitionManager.GetTableDefinition<rmfilterconstraint>(false).TableName);
                _newItemAdded = true;
            }
            _id = _constraintAttribute.filterconstraintid;
            _constraintAttribute.sequenceid = _index + 1;
        }

        /// <summary>
        /// Returns the constraint row, despite the property's name.
        /// </summary>
        public rmfilterconstraint FilterViewAttributeDbObject
        {
            get { return _constraintAttribute; }
        }
    }

    /// <summary>
    /// Wraps an rmdoctypeassociation row. The filter id goes into rmobjectkey, keymapid is mapped
    /// as a document-type id, and the data address is never rewritten.
    /// </summary>
    class FilterDocumentTypesAttribute : FilterAttribute
    {
        internal FilterDocumentTypesAttribute(DataObject attr, SaveContext context, RepositoryCommandType command, int index, RepositoryCommandData commandData)
            : base(context, command, index)
        {
            _primaryKey = rmdoctypeassociation.Columns.DOCTYPEASSOCID;
            _documentAttribute = attr as rmdoctypeassociation;

            // rmobjectkey holds this row's filter id and is mapped as a WV_Filter id, like
            // filterid in the other wrappers.
            _documentAttribute.rmobjectkey = context.AllocateIDIfRequired(RepositoryItemType.WV_Filter, 0, _documentAttribute.rmobjectkey);
            _isChanged = commandData.GetProperty<bool>("DocumentTypeConstaints_Changed", false);

            if (_documentAttribute != null)
            {
                // keymapid is mapped as a WV_DocumentType id, and the result is cast to long.
                _documentAttribute.keymapid = (long)context.AllocateIDIfRequired(RepositoryItemType.WV_DocumentType, 0, _documentAttribute.keymapid);
            }

            // A new association key is generated on insert, or on update when doctypeassocid is 0.
            if (command == RepositoryCommandType.WV_Filter_Insert || (command == RepositoryCommandType.WV_Filter_Update && _documentAttribute.doctypeassocid == 0))
            {
                _documentAttribute.doctypeassocid = _dataAccess.GenerateWorkViewID(TableDefinitionManager.GetTableDefinition<rmdoctypeassociation>(false).TableName);
                _newItemAdded = true;
            }
            _id = _documentAttribute.doctypeassocid;
            _documentAttribute.sequenceid = _index + 1;
        }

        public rmfilterviewattribute FilterViewAttributeDbObject
        {
            get { return _viewAttribute; }
        }
    }


    /// <summary>
    /// Registered for four folder commands, and ExecuteCommand dispatches on which of them it
    /// received.
    /// </summary>
    [RepositoryCommand(RepositoryCommandType.WV_Folder_Insert)]
    [RepositoryCommand(RepositoryCommandType.WV_Folder_Update)]
    [RepositoryCommand(RepositoryCommandType.WV_Folder_Delete)]
    [RepositoryCommand(RepositoryCommandType.WV_FolderType_UpdateSequence)]
    class WVFolderTypeHandler : WVRepositoryItemBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public WVFolderTypeHandler(RepositoryItemAttribute attrib)
            : base(attrib)
        {
        }

        #region WVRepositoryItemBase overrides                  

        /// <summary>
        /// Serializes every rmclassxfolder row through SerializeAllRows.
        /// </summary>
        public override RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context)
        {
            return SerializeAllRows<rmclassxfolder>(session, dataAccess, context);
        }

        public override ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            // Fetched under an empty key. When it is null, the id mapping below is skipped and the
            // object passes to the data-access call as null.
            rmclassxfolder classXFolderObject = commandData.GetDataObject<rmclassxfolder>(string.Empty);

            if (classXFolderObject != null)
            {
                // Maps the folder row id, class id and key-map id through the save context before
                // any database call uses them.
                classXFolderObject.classxfolderid = context.AllocateIDIfRequired(RepositoryItemType.WV_Folder, 0, classXFolderObject.classxfolderid);
                classXFolderObject.classid = context.AllocateIDIfRequired(RepositoryItemType.WV_DocumentClass, 0, classXFolderObject.classid);
                classXFolderObject.keymapid = context.AllocateIDIfRequired(RepositoryItemType.WV_DocumentType, 0, classXFolderObject.keymapid);
            }

            switch (command)
            {
                // Insert Folder Type
                case RepositoryCommandType.WV_Folder_Insert:
                    dataAccess.CreateWVConfigurationObject(classXFolderObject);
                    break;

                case RepositoryCommandType.WV_Folder_Update:
                    dataAccess.UpdateWVConfigurationObject(classXFolderObject, null, null);
                    break;

                case RepositoryCommandType.WV_Folder_Delete:
                    dataAccess.DeleteWVConfigurationObject(classXFolderObject);
                    // The class to renumber comes from the "ClassID" property, mapped as a
                    // document-class id, not from the deleted row. It defaults to 0 when the
                    // property is absent.
                    long classId = context.AllocateIDIfRequired(RepositoryItemType.WV_DocumentClass, 0, commandData.GetProperty<long>("ClassID", 0));
                    // Renumbers after the delete. For example, folders with sequences 1, 2 and 3
                    // lose number 2, and the remaining two become 1 and 2.
                    RefreshFolderTypeSequence(classId, dataAccess);
                    break;

                // Resequencing reads only the "Sequence" id array, so the mapped folder object
                // plays no part here.
                case RepositoryCommandType.WV_FolderType_UpdateSequence:
                    UpdateFolderTypeSequence(dataAccess, commandData);
                    break;
            }

            // Every branch returns None. A command outside the four cases does nothing and still
            // returns None.
            return ExecuteCommandResults.None;
        }

        /// <summary>
        /// This is called while attempting to delete or modify the row to check if it is possible. 
        /// </summary>
        public override CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData)
        {
            WVRepositoryDataAccess dataAccess = context.GetDataAccess<WVRepositoryDataAccess>();
            rmclassxfolder classXFolderObject = commandData.GetDataObject<rmclassxfolder>(string.Empty);
            if (classXFolderObject != null)
            {
                // When there is a folder object, the result is the lock check for its class.
                // Otherwise Validate returns null.
                return ApplicationLockValidation.ValidateClass(dataAccess, (long)classXFolderObject.classid);
            }
            return null;
        }

        /// <summary>
        /// To update the "Sequence" column of the folder types in the given order.
        /// </summary>
        private void UpdateFolderTypeSequence(WVRepositoryDataAccess dataAccess, RepositoryCommandData commandData)
        {
            // The order of ids in the array defines the sequence. For example, [40, 12, 7] gives
            // row 40 sequence 1, row 12 sequence 2 and row 7 sequence 3.
            Int64[] sequencingTableRowIDs = commandData.GetInt64ArrayProperty("Sequence");
            for (int index = 0; index < sequencingTableRowIDs.Length; index++)
            {
                long rowID = sequencingTableRowIDs[index];
                // The new object only carries the sequence value into the query and is never saved
                // itself.
                rmclassxfolder classXFolder = new rmclassxfolder();
                classXFolder.sequenceid = index + 1;
                // Builds one UPDATE per row that sets SEQUENCEID and matches on CLASSXFOLDERID, so
                // the other columns are not touched.
                IModifierQuery singleQuery = Update<rmclassxfolder>.
                                                                   Set.Column(rmclassxfolder.Columns.SEQUENCEID).Equals.ConstantValue(classXFolder.sequenceid).
                                                                   Where.Column(rmclassxfolder.Columns.CLASSXFOLDERID).Equals.ConstantValue(rowID).EndQuery;
                dataAccess.UpdateWVConfigurationObjectLegacy(dataAccess.DataSourceName, singleQuery);
            }
        }

        /// <summary>
        /// loads all the Folders assigned to this class and resequences them.
        /// </summary>
        /// <param name="classId">the ID of the class</param>
        /// <param name="dataAccess"></param>
        private void RefreshFolderTypeSequence(long classId, WVRepositoryDataAccess dataAccess)
        {
            DynamicQuery dq = new DynamicQuery();
            // Selects every folder row of the class, ordered by class id and then by the current
            // sequence, so the renumbering keeps the existing relative order.
            Select select = Select.From<rmclassxfolder>(null).End;
            dq.Add(select);

            Where where = Where.Column(rmclassxfolder.Columns.CLASSID).Equals.
                                 ConstantValue(classId).End;
            dq.Add(where);

            Order orderby = Order.AscendingBy.Column(rmclassxfolder.Columns.CLASSID).End;
            dq.Add(orderby);

            orderby = Order.AscendingBy.Column(rmclassxfolder.Columns.SEQUENCEID).End;
            dq.Add(orderby);

            IEnumerable<rmclassxfolder> folders = dataAccess.GetWVConfigurationObjectByIDList<rmclassxfolder>(dq, dataAccess.DataSourceName);
            // Rewrites each row's sequenceid to its position + 1 and saves every row, including
            // rows whose number does not change.
            for (int index = 0; index < folders.Count(); index++)
            {
                rmclassxfolder dbFolder = folders.ElementAt(index);
                dbFolder.sequenceid = index + 1;
                dataAccess.UpdateWVConfigurationObject(dbFolder, null, null);
            }
        }

        #endregion

    }
}
