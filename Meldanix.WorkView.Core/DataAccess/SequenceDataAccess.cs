/*
 * Reads a stored sequence counter, adds one, writes the new value back inside a transaction and
 * returns it. The counter is either a named sequence row in rmsequences or a column of one object
 * row in a class's table. The second path first builds a table definition for the class with
 * getTableDefinition, which uses class flags and attributes to choose the table name and columns,
 * with getColumnInfo naming the columns. Both paths throw when no row matches. They return -1 when
 * the update changes no rows, and the rmsequences path also returns -1 when the stored value is
 * null or DBNull. Each call opens its own DatabaseContext.
 */
using System;
using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Core.DataAccess.Utils;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Providers;
using DynamicSelect = Meldanix.Data.DynamicQuery.Select;
using DynamicWhere = Meldanix.Data.DynamicQuery.Where;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
    /// <summary>
    /// Sequence Data DataAccess Object implementation for the Core Object Model
    /// </summary>
    internal class SequenceDataAccess : DataAccessBase, ISequenceDataAccess
    {
        /// <summary>
        /// Used only by getTableDefinition, to ask the institution service whether a class needs
        /// the institution column.
        /// </summary>
        private readonly IDataObjectHelper _dataObjectHelper;
        /// <summary>
        /// Supplies the class provider, through ClassProvider, and the attribute provider used to
        /// resolve the attribute's class and its columns.
        /// </summary>
        private readonly IProviderAccess _providerAccess;

        #region Construction
        public SequenceDataAccess(IDataObjectHelper dataObjectHelper,
            IProviderAccess providerAccess)
        {
            Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
            _dataObjectHelper = dataObjectHelper;
            _providerAccess = providerAccess;
        }
        #endregion

        #region Properties

        private IClassProvider ClassProvider
        {
            get { return _providerAccess.ClassProvider; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Example: a KEYVALUE of 41 is updated to 42 and 42 is returned. The select and the update
        /// share one transaction. A missing row throws before Commit is reached.
        /// </summary>
        public long GetSequenceCurrentDBValue(string dataSourceName, ISequence sequence)
        {
            // Generate sequence value is not atomic
            // lookup the next # in the database and update it.

            var query = Select.Columns(rmsequences.Columns.KEYVALUE)
                .From<rmsequences>()
                .Where.Column(rmsequences.Columns.SEQUENCEID).Equals.ConstantValue(sequence.ID).EndQuery;

            var databaseContext = new DatabaseContext(dataSourceName);
            //set the default in case we dont find a seqeunce
            long sequenceValue = -1;
            using (var trans = databaseContext.BeginTransaction())
            {
                //get current value
                IDisposableResults result = databaseContext.ExecuteDataReader(query);
                if (result.HasItems())
                {
                    // Only the first column of the first record is read, which is the single
                    // KEYVALUE column selected above.
                    object oSequenceCurrVal = result.DataRecord.GetValue(0);
                    if (null != oSequenceCurrVal && !(oSequenceCurrVal is System.DBNull))
                    {
                        long nextValue = Convert.ToInt64(oSequenceCurrVal) + 1;
                        IModifierQuery updateSequence = Update<rmsequences>.Set.Column(rmsequences.Columns.KEYVALUE).Equals.ConstantValue(
                            nextValue).Where.Column(rmsequences.Columns.SEQUENCEID).Equals.ConstantValue(sequence.ID).EndQuery;
                        // Only a positive result from Execute counts as success. Zero leaves
                        // sequenceValue at -1, and the transaction still commits below.
                        if (databaseContext.Execute(updateSequence) > 0)
                        {
                            sequenceValue = nextValue;
                        } //no else sequence update failed. sequenceValue reset to -1 above
                    }
                }
                else
                {
                    throw new System.Exception("The sequence specified (" + sequence.Name + ") could not be found.");
                }
                // Also reached when the stored value was null or DBNull, in which case nothing was
                // updated and -1 is returned.
                trans.Commit();
            }
            // Ok
            return sequenceValue;
        }

        /// <summary>
        /// Example: the attribute column holds 7 for seqSourceObjectID. The method writes "8" and
        /// returns 8. With doNotIncrement the update is rolled back, so 7 stays stored, but 8 is
        /// still returned, the value a committing call would produce from the same stored value.
        /// </summary>
        public long GetSequenceValueFromObject(string dataSourceName, IClass wvClass, string seqAttributeName, long seqSourceObjectID,
                                                bool doNotIncrement = false)
        {
            // Add ability to use 2 sequences
            // the code below looks like too many lookups but we need to verify security and make dynamic table names
            var attribute = wvClass.Attributes.Find(seqAttributeName);
            // The table is resolved from the attribute's own ClassID, not from wvClass, so the
            // column is looked up in the table of the class the attribute belongs to.
            var seqAttributeClassId = attribute.ClassID;
            var seqAttributeClass = ClassProvider.FromID(dataSourceName, seqAttributeClassId);
            var keyValueCharName = attribute.ColumnName;
            //look up table name from the class.. we have to determine  if its in instanceID or external table
            var tableDefinition = getTableDefinition(dataSourceName, seqAttributeClass, false);
            var query = new Meldanix.Data.DynamicQuery.DynamicQuery();
            var table = new DynamicTableObject(tableDefinition);
            DatabaseColumn columnKeyValue = DatabaseColumn.Create(keyValueCharName, tableDefinition);
            // getTableDefinition adds objectid to every table definition, in both branches, so
            // this column always exists for the filter.
            DatabaseColumn columnKeyWordNum = DatabaseColumn.Create("objectid", tableDefinition);
            DynamicSelect query1 = DynamicSelect.Columns(columnKeyValue).From(table).End;
            query.Add(query1);
            query.Add(DynamicWhere.Column(columnKeyWordNum).Equals.ConstantValue(seqSourceObjectID).End);

            //we need dynamic columns and tables for the keyset
            var names = new KeySetColumns.Names();
            // These names map the keyset's keyword and value roles onto objectid and the attribute
            // column, so the keyset update below writes the sequence column and filters on
            // objectid.
            names.keywordnum = "objectid";
            names.keyvaluechar = keyValueCharName;
            var keySetTableDef = new KeySetColumns(tableDefinition, names);
            var keySetTableObject = new KeyDataSet(tableDefinition, keySetTableDef, names)
                                        {
                                            IsDirty = true,
                                            IsNew = false
                                        };
            var databaseContext = new DatabaseContext(dataSourceName);
            //set the default in case we dont find a seqeunce
            long sequenceValue = -1;
            using (var trans = databaseContext.BeginTransaction())
            {
                //get current value

                var queryTable = query.Compile();
                IDisposableResults result = databaseContext.ExecuteDataReader(queryTable);
                if (result.HasItems())
                {
                    var sequenceCurrVal = Convert.ToInt64(result.DataRecord.GetValue(0)) + 1;

                    //update keysettableobject
                    keySetTableObject.KeyValueChar = sequenceCurrVal.ToString();
                    keySetTableDef.KeyValueChar.SetValue(keySetTableObject.KeyValueChar);

                    IModifierQuery updateSequence = Update<DataObject>.Set.DataObject(keySetTableObject).Where.Column(keySetTableDef.KeyWordNum).Equals.ConstantValue(
                        seqSourceObjectID).EndQuery;
                    if (databaseContext.Execute(updateSequence) > 0)
                    {
                        sequenceValue = Convert.ToInt64(sequenceCurrVal);
                    } //no else sequence update failed. sequenceValue reset to -1 above
                }
                else
                {
                    throw new System.Exception("The sequence specified (" + wvClass.Name + "." + seqAttributeName + ") could not be found.");
                }
                // Rolling back undoes only the update. The value read and computed above is still
                // returned.
                if (doNotIncrement)
                {
                    //if we dont want to increment the sequence do not commit changes to the database
                    trans.Rollback();
                }
                else
                {
                    trans.Commit();
                }
            }
            // Ok
            return sequenceValue;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Two table layouts are built. Classes flagged WorkflowExternal or UnityHierarchyClass use
        /// objectid plus each persisted attribute's raw ColumnName. Other classes use the instance
        /// table, with system columns added only for a root class or when base attributes are
        /// included. Example: class 105 extends another and includeBaseClassAttributes is false,
        /// which gives rmobjectinstance_105 with objectid and the class's own persisted attributes.
        /// </summary>
        private TableDefinition getTableDefinition(string dataSourceName, IClass wvClass, bool includeBaseClassAttributes)
        {
            ICoreObjectList<IAttribute> attributes = null;
            // True takes every attribute on wvClass; false asks the attribute provider for the
            // class's attributes with the flag false.
            if (includeBaseClassAttributes)
            {
                attributes = wvClass.Attributes;
            }
            else
            {
                attributes = _providerAccess.AttributeProvider.GetAttributesForClass(dataSourceName, wvClass.ID, false);
            }

            var columns = new List<ColumnDefinition>();
            var tableName = string.Empty;
            // check for external tables
            if (wvClass.IsAnyFlagSet(ClassFlags.WorkflowExternal) ||
                    wvClass.IsAnyFlagSet(ClassFlags.UnityHierarchyClass))
            {
                columns.Add(new ColumnDefinition("objectid", DataType.Int));
                // WorkflowExternal is tested first, so a class with both flags uses ExtTableName.
                tableName = wvClass.IsAnyFlagSet(ClassFlags.WorkflowExternal)
                                ? wvClass.ExtTableName
                                : "rmobjectinstance" + wvClass.ID;
                foreach (IAttribute attribute in attributes)
                {
                    if (attribute.IsPersisted)
                    {
                        columns.Add(new ColumnDefinition(attribute.ColumnName, attribute.DBType, attribute.DataLen, attribute.Alias));
                    }
                }
                // compositekeyid is appended only when the class has a composite key and also
                // carries the sibling-based generation flag.
                if (wvClass.HasCompositeKey && wvClass.Flags.IsFlagSet(ClassFlags.GeneratesCompositeKeyBasedOnSiblingCompositeKeys))
                {
                    columns.Add(new ColumnDefinition("compositekeyid", DataType.Int));
                }
            }
            else
            {
                columns.Add(new ColumnDefinition("objectid", DataType.Int));
                // The revision, status and optional institution columns go only on a root class
                // table (ExtendsClassID 0) or on a definition that includes base attributes.
                if (includeBaseClassAttributes || wvClass.ExtendsClassID == 0)
                {
                    columns.Add(new ColumnDefinition("objectinstanceid", DataType.Int));
                    columns.Add(new ColumnDefinition("revisionid", DataType.Int));
                    columns.Add(new ColumnDefinition("revisiondate", DataType.DateTime));
                    columns.Add(new ColumnDefinition("revisionby", DataType.NVarChar, 30));
                    columns.Add(new ColumnDefinition("activestatus", DataType.Int));
                    if (_dataObjectHelper.ServiceAccess.InstitutionService.IsInstitutionalLevel3(dataSourceName, wvClass))
                    {
                        columns.Add(new ColumnDefinition("institution", DataType.Int));
                    }
                }
                tableName = !includeBaseClassAttributes && wvClass.ExtendsClassID > 0
                                        ? "rmobjectinstance_" + wvClass.ID
                                        : "rmobjectinstance" + wvClass.ID;
                foreach (IAttribute attribute in attributes)
                {
                    if (attribute.IsPersisted)
                    {
                        DataType dataType = DataType.Undefined;
                        long attrLength;
                        // Here the column name is built from the attribute prefix plus its ID, not
                        // from ColumnName as in the external branch.
                        string columnName = getColumnInfo(attribute, out dataType, out attrLength);
                        columns.Add(new ColumnDefinition(columnName, dataType, attrLength, attribute.Alias));
                    }
                }
            }

            return new TableDefinition(tableName, columns.ToArray());
        }

        /// <summary>
        /// The column name is AttributePrefix() followed by the attribute ID; the type and length
        /// are returned through the out parameters.
        /// </summary>
        private static string getColumnInfo(IAttribute attribute, out DataType dbDataType, out long attrLength)
        {
            string attrPrefix = attribute.AttributePrefix();
            dbDataType = attribute.AttributeDataType();
            attrLength = attribute.DataLen;
            return attrPrefix + attribute.ID;
        }
        #endregion
    }
}
