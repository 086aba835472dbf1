/*
 * Maps workflow property-bag tables to factories that build the data access objects used to read
 * and write their rows. GetDataAccessForTable gets the table name from the DataObject type
 * parameter, looks up a delegate registered in the static constructor, and calls it with the data
 * source name, so each call returns a new PropertyBagDataAccess. For the work-item persistent
 * table, the factory supplies four things: the four match columns that identify one bag, a
 * column-name map, a row-building delegate and a row accessor. The data access uses these to
 * convert between rows and property values. Nested singleton maps and accessors for the session
 * and scoped tables follow the same pattern over their own columns.
 */
using Meldanix.Common.Core.Workflow.Flags;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Core.PropertyBags.RowIdentifiers;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Meldanix.Workflow.Core.PropertyBags
{
    /// <summary>
    /// Registered as a singleton; instances hold no state, since the only lookup table is static.
    /// </summary>
    [Shared.DependencyInjected(global::Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(IPropertyBagDataAccessProvider))]
    internal class PropertyBagDataAccessProvider : IPropertyBagDataAccessProvider
    {
        /// <summary>
        /// Keyed by table name; each value takes a data source name and returns a new data access.
        /// The static constructor fills it once and after that it is only read, so concurrent
        /// lookups through the singleton never overlap a write.
        /// </summary>
        private static readonly Dictionary<string, Func<string, IPropertyBagDataAccess>> _tableName2fnCreateDataAccess;

        #region IPropertyBagDataAccessProvider Implementation

        /// <summary>
        /// Tdataobject only selects the table. A DataObject type whose table has no registered
        /// factory is accepted by the compiler and fails at the lookup below.
        /// </summary>
        public IPropertyBagDataAccess GetDataAccessForTable<Tdataobject>(string dataSource) where Tdataobject : DataObject, new()
        {
            // Checked before the table lookup, so a blank data source name fails here even for a
            // table that has no factory.
            Guard.StringIsNotNullOrWhitespace(dataSource, nameof(dataSource));

            // Get the table name from the DataObject type parameter
            string tableName = TableDefinitionManager.GetTableDefinition<Tdataobject>(false).TableName;

            // If this fails, the provider does not support the DataObject that was supplied as the type parameter (i.e the table does not store workflow property values)                     
            Func<string, IPropertyBagDataAccess> fnCreate;
            // The key is matched against the registered table names with the dictionary's default
            // ordinal, case-sensitive string comparison.
            if (!_tableName2fnCreateDataAccess.TryGetValue(tableName, out fnCreate))
            {
                // Thrown for any table absent from the dictionary, carrying the resolved table
                // name in the message.
                throw new Exception(string.Format("Table: {0} does not store workflow property values", tableName));
            }

            // Invoke the delegate to create the instance
            IPropertyBagDataAccess db = fnCreate(dataSource);
            // Nothing is cached: every call builds a new instance through the delegate, so two
            // callers asking for the same table and data source get separate data access objects.
            return db;
        }

        #endregion

        #region Static Constructor

        /// <summary>
        /// Runs once before the type is first used. Supporting another property-bag table means
        /// adding a further entry here, backed by its own factory method.
        /// </summary>
        static PropertyBagDataAccessProvider()
        {
            // The local alias and the static field refer to the same dictionary, so the Add calls
            // below fill the field.
            var initial = _tableName2fnCreateDataAccess = new Dictionary<string, Func<string, IPropertyBagDataAccess>>();


            // Dictionary.Add throws on a duplicate key, so registering one table name twice would
            // fail type initialisation. Every later use of the class would then throw
            // TypeInitializationException.
            initial.Add(
                workitempersistprops.TableName,
                dsn => CreateDataAccessForWFWorkItemPersistentPropertyBagTable(dsn)
            );
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Builds the data access for the work-item persistent property table. The four match
        /// columns together identify one property bag, and the data access is created with
        /// the upper-case property name update turned on.
        /// </summary>
        private static IPropertyBagDataAccess CreateDataAccessForWFWorkItemPersistentPropertyBagTable(string dataSource)
        {
            // Same check as in GetDataAccessForTable. On the registered-lambda path it has already
            // passed, but it still guards any direct call from inside the class.
            Guard.StringIsNotNullOrWhitespace(dataSource, nameof(dataSource));

            // Create the data access with the match criteria columns that define a single property bag
            var db = new PropertyBagDataAccess<workitempersistprops, WorkItemPersistentPropertyBagDatabaseStorageRowIdentifier>(
            dataSource,
                new string[]{
                    workitempersistprops.Columns.LCNUM,
          workitempersistprops.Columns.CONTENTCLASSNUM,
					workitempersistprops.Columns.CONTENTNUM,
          workitempersistprops.Columns.WFCONTENTTYPE
				},
                WorkItemPersistPropertyBagDataObjectColumnNames.Instance,
                CreateWorkItemPersistPropertyBagDataObject,
                WorkItemPersistPropertyBagDataObjectAccessor.Instance,
                requiresUppercasePropertyNameUpdate: true
            );
            // The four match columns correspond to the lcnum, contentclassnum, contentnum and
            // wfcontenttype fields that CreateWorkItemPersistPropertyBagDataObject fills from the
            // row identifier. Rows it creates therefore carry the values later matched to find the
            // same bag. The upper-case flag goes with the propertynameuc column that the row
            // builder fills.
            return db;
        }
        #endregion


        #region New DataObject Creation

        /// <summary>
        /// Row-building delegate handed to PropertyBagDataAccess. It combines the bag identity with
        /// one row's metadata and value into a new workitempersistprops object. It only builds the
        /// object and writes nothing to the database itself.
        /// </summary>
        private static workitempersistprops CreateWorkItemPersistPropertyBagDataObject(
            WorkItemPersistentPropertyBagDatabaseStorageRowIdentifier scope,
            string propertyName,
            bool isArray,
            long arrayIndex,
            long sequenceNumber,
            long maxSequenceNumber,
            TypeCode typeCode,
            object rowValue,
            long valueLength,
            DateTime timestamp
        )
        {
            // Only scope and propertyName are checked; every other argument is copied into the row
            // as given.
            Guard.VerifyArgumentNotNull(scope, nameof(scope));
            // A null name would also fail at ToUpperInvariant below. This check reports that case
            // by argument name and additionally rejects blank names.
            Guard.StringIsNotNullOrWhitespace(propertyName, nameof(propertyName));
            Guard.DoNotVerify(arrayIndex);
            Guard.DoNotVerify(sequenceNumber);
            Guard.DoNotVerify(maxSequenceNumber);
            Guard.DoNotVerify(rowValue);
            Guard.DoNotVerify(valueLength);

            // Example: propertyName "Amount", isArray false, arrayIndex 0, typeCode
            // TypeCode.Decimal and rowValue 12.5m give a row with propertyname "Amount",
            // propertynameuc "AMOUNT", flags None, elementloc 0, propertytype
            // (long)TypeCode.Decimal and value "12.5". The invariant culture keeps the "." decimal
            // separator whatever the thread culture is.
            var dbRow = new workitempersistprops
            {

                contentnum = scope.WorkItem.ID,
                wfcontenttype = (long)scope.WorkItem.WorkItemType,
                lcnum = scope.LifeCycleID,

                propertyname = propertyName,
                propertynameuc = propertyName.ToUpperInvariant(),
                propertytype = (long)typeCode,
                elementloc = arrayIndex,
                flags = isArray
                    ? (long)WorkItemPersistPropsFlags.ArrayProperty
                    : (long)WorkItemPersistPropsFlags.None,
                workitempropertyvalue = Convert.ToString(rowValue, CultureInfo.InvariantCulture),
                propertyvaluelen = valueLength,
                seqnum = sequenceNumber,
                maxseqnum = maxSequenceNumber,
                proptimestamp = timestamp
            };
            // contentclassnum is set only for work items whose unique ID needs the class ID.
            // Otherwise it keeps the value a new workitempersistprops starts with, and the
            // CONTENTCLASSNUM match column compares against that value.
            if (scope.WorkItem.UniqueWorkItemIDRequiresClassID)
            {
                dbRow.contentclassnum = scope.WorkItem.ClassID;
            }
            // Returned unsaved; the data access that called the delegate decides when it is
            // written.
            return dbRow;
        }

        #endregion

        #region Nested Type: SessionPropertyBagDataObjectColumnNames

        /// <summary>
        /// Column-name map for the session property-bag table, returning wfsessionpropertybag
        /// column constants, including a session ID column.
        /// </summary>
        private class SessionPropertyBagDataObjectColumnNames : IPropertyBagDataObjectColumnNames
        {
            public static readonly IPropertyBagDataObjectColumnNames Instance = new SessionPropertyBagDataObjectColumnNames();

            #region IPropertyBagDataObjectColumnNames Implementation

            public string PropertyName { get { return wfsessionpropertybag.Columns.PROPERTYNAME; } }
            public string PropertyNameUpperCase { get { return wfsessionpropertybag.Columns.PROPERTYNAMEUC; } }
            public string ElementLocation { get { return wfsessionpropertybag.Columns.ELEMENTLOC; } }
            public string SequenceNumber { get { return wfsessionpropertybag.Columns.SEQNUM; } }
            public string SessionID { get { return wfsessionpropertybag.Columns.SESSIONID; } }
            public string Timestamp { get { return wfsessionpropertybag.Columns.PROPTIMESTAMP; } }

            #endregion
        }

        #endregion

        #region Nested Type: ScopedPropertyBagDataObjectColumnNames

        /// <summary>
        /// Column-name map for the scoped property-bag table; like the session map, it exposes a
        /// SESSIONID column.
        /// </summary>
        private class ScopedPropertyBagDataObjectColumnNames : IPropertyBagDataObjectColumnNames
        {
            public static readonly IPropertyBagDataObjectColumnNames Instance = new ScopedPropertyBagDataObjectColumnNames();

            #region IPropertyBagDataObjectColumnNames Implementation

            public string PropertyName { get { return wfscopedpropertybag.Columns.PROPERTYNAME; } }
            public string PropertyNameUpperCase { get { return wfscopedpropertybag.Columns.PROPERTYNAMEUC; } }
            public string ElementLocation { get { return wfscopedpropertybag.Columns.ELEMENTLOC; } }
            public string SequenceNumber { get { return wfscopedpropertybag.Columns.SEQNUM; } }
            public string SessionID { get { return wfscopedpropertybag.Columns.SESSIONID; } }
            public string Timestamp { get { return wfscopedpropertybag.Columns.PROPTIMESTAMP; } }

            #endregion
        }

        #endregion

        #region Nested Type: WorkItemPersistPropertyBagDataObjectColumnNames

        /// <summary>
        /// Column-name map passed to the work-item data access. It has the same column roles as the
        /// other two maps, except the session column.
        /// </summary>
        private class WorkItemPersistPropertyBagDataObjectColumnNames : IPropertyBagDataObjectColumnNames
        {
            public static readonly IPropertyBagDataObjectColumnNames Instance = new WorkItemPersistPropertyBagDataObjectColumnNames();

            #region IPropertyBagDataObjectColumnNames Implementation

            public string PropertyName { get { return workitempersistprops.Columns.PROPERTYNAME; } }
            /// <summary>
            /// Points at the column that the row builder fills with
            /// propertyName.ToUpperInvariant().
            /// </summary>
            public string PropertyNameUpperCase { get { return workitempersistprops.Columns.PROPERTYNAMEUC; } }
            public string ElementLocation { get { return workitempersistprops.Columns.ELEMENTLOC; } }
            public string SequenceNumber { get { return workitempersistprops.Columns.SEQNUM; } }
            /// <summary>
            /// Null marks that this table has no session column; its bags are identified by the
            /// four match columns passed in the factory above.
            /// </summary>
            public string SessionID { get { return null; } }
            public string Timestamp { get { return workitempersistprops.Columns.PROPTIMESTAMP; } }

            #endregion
        }

        #endregion

        #region Nested Type: SessionPropertyBagDataObjectAccessor

        /// <summary>
        /// Reads and writes fields of wfsessionpropertybag rows. Each member rejects a null row
        /// before touching it.
        /// </summary>
        private class SessionPropertyBagDataObjectAccessor : IPropertyBagDataObjectAccessor<wfsessionpropertybag>
        {
            public static readonly IPropertyBagDataObjectAccessor<wfsessionpropertybag> Instance = new SessionPropertyBagDataObjectAccessor();

            #region IPropertyBagDataObjectAccessor<wfsessionpropertybag> Implementation

            public string GetPropertyName(wfsessionpropertybag dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                return dbObj.propertyname;
            }

            public bool IsArray(wfsessionpropertybag dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                // The array marker is a bit inside flags, tested against the session table's own
                // flag enum.
                return FlagUtility.IsFlagSet(dbObj.flags, WFSessionPropertyBagFlags.ArrayProperty);
            }

            public TypeCode GetTypeCode(wfsessionpropertybag dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                // propertytype holds a TypeCode stored as a long, so the cast restores the enum: a
                // row written with TypeCode.String reads back as TypeCode.String.
                return (TypeCode)dbObj.propertytype;
            }

            public long GetElementLocation(wfsessionpropertybag dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                return dbObj.elementloc;
            }

            public long GetSequenceNumber(wfsessionpropertybag dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                return dbObj.seqnum;
            }

            public long GetMaxSequenceNumber(wfsessionpropertybag dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                return dbObj.maxseqnum;
            }

            public string GetPropertyValue(wfsessionpropertybag dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                return dbObj.wfpropertyvalue;
            }

            public long GetPropertyValueLength(wfsessionpropertybag dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                return dbObj.wfpropertyvaluelen;
            }

            /// <summary>
            /// Only the value text is replaced; wfpropertyvaluelen is left as it was.
            /// </summary>
            public void SetPropertyValue(wfsessionpropertybag dbObj, string value)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));
                Guard.DoNotVerify(value);

                dbObj.wfpropertyvalue = value;
            }

            public DateTime GetTimestamp(wfsessionpropertybag dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                return dbObj.proptimestamp;
            }

            #endregion
        }

        #endregion

        #region Nested Type: ScopedPropertyBagDataObjectAccessor

        /// <summary>
        /// Same member-by-member reads as the session accessor, over wfscopedpropertybag rows and
        /// their own flag enum.
        /// </summary>
        private class ScopedPropertyBagDataObjectAccessor : IPropertyBagDataObjectAccessor<wfscopedpropertybag>
        {
            public static readonly IPropertyBagDataObjectAccessor<wfscopedpropertybag> Instance = new ScopedPropertyBagDataObjectAccessor();

            #region IPropertyBagDataObjectAccessor<wfscopedpropertybag> Implementation

            public string GetPropertyName(wfscopedpropertybag dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                return dbObj.propertyname;
            }

            public bool IsArray(wfscopedpropertybag dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                // Tests the ArrayProperty bit of WFScopedPropertyBagFlags in the row's flags.
                return FlagUtility.IsFlagSet(dbObj.flags, WFScopedPropertyBagFlags.ArrayProperty);
            }

            public TypeCode GetTypeCode(wfscopedpropertybag dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                return (TypeCode)dbObj.propertytype;
            }

            public long GetElementLocation(wfscopedpropertybag dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                return dbObj.elementloc;
            }

            public long GetSequenceNumber(wfscopedpropertybag dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                return dbObj.seqnum;
            }

            public long GetMaxSequenceNumber(wfscopedpropertybag dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                return dbObj.maxseqnum;
            }

            public string GetPropertyValue(wfscopedpropertybag dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                return dbObj.wfpropertyvalue;
            }

            public long GetPropertyValueLength(wfscopedpropertybag dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                return dbObj.wfpropertyvaluelen;
            }

            /// <summary>
            /// Only the value text is replaced; wfpropertyvaluelen is left as it was.
            /// </summary>
            public void SetPropertyValue(wfscopedpropertybag dbObj, string value)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));
                Guard.DoNotVerify(value);

                dbObj.wfpropertyvalue = value;
            }

            public DateTime GetTimestamp(wfscopedpropertybag dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                return dbObj.proptimestamp;
            }

            #endregion
        }

        #endregion

        #region Nested Type: WorkItemPersistPropertyBagDataObjectAccessor

        /// <summary>
        /// Accessor paired with the work-item data access; it reads back the fields that
        /// CreateWorkItemPersistPropertyBagDataObject writes.
        /// </summary>
        private class WorkItemPersistPropertyBagDataObjectAccessor : IPropertyBagDataObjectAccessor<workitempersistprops>
        {
            public static readonly IPropertyBagDataObjectAccessor<workitempersistprops> Instance = new WorkItemPersistPropertyBagDataObjectAccessor();

            #region IPropertyBagDataObjectAccessor<workitempersistprops> Implementation

            public string GetPropertyName(workitempersistprops dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                return dbObj.propertyname;
            }

            public bool IsArray(workitempersistprops dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                // Tests the same ArrayProperty bit the row builder sets when isArray is true, so
                // this returns the isArray value given at creation.
                return FlagUtility.IsFlagSet(dbObj.flags, WorkItemPersistPropsFlags.ArrayProperty);
            }

            public TypeCode GetTypeCode(workitempersistprops dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                // Reverses the (long)typeCode conversion made when the row was built.
                return (TypeCode)dbObj.propertytype;
            }

            public long GetElementLocation(workitempersistprops dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                // elementloc holds the arrayIndex passed to the row builder.
                return dbObj.elementloc;
            }

            public long GetSequenceNumber(workitempersistprops dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                return dbObj.seqnum;
            }

            public long GetMaxSequenceNumber(workitempersistprops dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                return dbObj.maxseqnum;
            }

            public string GetPropertyValue(workitempersistprops dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                // This table keeps the value in workitempropertyvalue and its length in
                // propertyvaluelen, unlike the wf-prefixed value columns of the session and scoped
                // rows.
                return dbObj.workitempropertyvalue;
            }

            public long GetPropertyValueLength(workitempersistprops dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                return dbObj.propertyvaluelen;
            }

            public void SetPropertyValue(workitempersistprops dbObj, string value)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));
                Guard.DoNotVerify(value);

                // Only the value text changes; propertyvaluelen is not updated here.
                dbObj.workitempropertyvalue = value;
            }

            public DateTime GetTimestamp(workitempersistprops dbObj)
            {
                Guard.VerifyArgumentNotNull(dbObj, nameof(dbObj));

                return dbObj.proptimestamp;
            }

            #endregion
        }

        #endregion
    }
}
