/*
 * Reads and writes WorkView objects of a standard class. Each object's data sits in the shared
 * rmobject table and in a per-class rmobjectinstance table whose name ends in the class ID. Writes
 * build GenericDataObject rows from the class table definition and pass them to a DataOperation,
 * together with an objectid where clause and a list of dirty column names. Delete and activation
 * change activestatus rather than removing rows. A full read builds one join from rmobject to the
 * instance table, can left-join the text, memo, formatted-text and encrypted-alpha tables, and
 * then walks the returned columns to rebuild the object, its instance data and its attribute
 * values. DeleteObject is the only method that uses a transaction scope; everything else runs on
 * unscoped data operations.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Meldanix;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.WorkView.Core.Facades;
using Meldanix.WorkView.Core.Providers;
using Meldanix.WorkView.Core.Services;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using ObjectData = FenteLor.rmobject;
using ObjectInstData = FenteLor.dyn_rmobjectinstance;
using Guard = Meldanix.Common.Guard;
using Schema = FenteLor;

namespace Meldanix.WorkView.Core.Data
{
    /// <summary>
    /// Data access for standard classes. They report create, update and delete as always supported,
    /// and they reject lookups by composite key.
    /// </summary>
    internal class StandardObjectDataAccess : ObjectInstanceDataAccessBase, IObjectInstanceDataAccess
    {
        /// <summary>
        /// Used only in GenericObjectToObject, to decrypt encrypted-alphanumeric text read back
        /// from the joined table.
        /// </summary>
        private readonly IAttributeEncryptionService _attributeEncryptionService;

        /// <summary>
        /// Join description of the rmobject table, built once and shared by every instance; each
        /// full read wraps it in a Join of its own.
        /// </summary>
        private static readonly Meldanix.Data.Legacy.JoinTable rmObjTable =
            new Meldanix.Data.Legacy.JoinTable(typeof(FenteLor.rmobject));

        /// <summary>
        /// Read through ServiceAccess on every use. It supplies the institution when a marker is
        /// created with -1.
        /// </summary>
        private IInstitutionService InstitutionService
        {
            get
            {
                return ServiceAccess.InstitutionService;
            }
        }

        /// <summary>
        /// Every dependency except the encryption service goes to the base class; that one is
        /// checked for null here and kept for decrypting values on read.
        /// </summary>
        internal StandardObjectDataAccess(IClass wvClass,
            IClassProvider classProvider,
            IAttributeProvider attributeProvider,
            IObjectFacade objectFacade,
            IServiceAccessPrivate serviceAccess,
            IObjectProvider objectProvider,
            ILegacyWorkView legacyWorkView,
            IAttributeEncryptionService attributeEncryptionService)
            : base(wvClass, classProvider, attributeProvider, objectFacade, serviceAccess, objectProvider, legacyWorkView)
        {
            Guard.VerifyArgumentNotNull(attributeEncryptionService, nameof(attributeEncryptionService));

            _attributeEncryptionService = attributeEncryptionService;
        }

        #region IObjectInstanceDataAccess Members

        public bool CanCreateObjectType()
        {
            return true;
        }

        public bool CanUpdateObjectType()
        {
            return true;
        }

        /// <summary>
        /// Marks an object as deleted in both the rmobject row and the base class instance row, and
        /// stamps the instance row with the database time as its revision date. The two updates
        /// share one transaction scope. It is committed only when each update changes at least one
        /// row; otherwise an InvalidOperationException is thrown inside the scope before Commit is
        /// reached. The external extension link step runs after the scope has closed.
        /// </summary>
        public void DeleteObject(ISession session, long id)
        {
            string strDataSources = session.DataSourceName;

            // The revision date comes from the database clock and is read before the transaction
            // begins, so it does not depend on the application server's clock.
            DateTime revisionDate = GetDatabaseTime(strDataSources);

            using (var wvTransactionScope = ObtainTransactionScope(strDataSources))
            {
                TransactionScope transaction = wvTransactionScope.TransactionScope;
                // Both the fluent rmobject update and the later instance-table update run on this
                // scoped operation, so the same Commit covers them.
                DataOperation dataOperation = wvTransactionScope.GetScopedDataOperation();
                long result = Meldanix.Data.Update<FenteLor.rmobject>.Set.Column(FenteLor.rmobject.Columns.ACTIVESTATUS)
                    .Equals
                    .ConstantValue(ObjectStatus.Deleted)
                    .Where
                    .Column(FenteLor.rmobject.Columns.OBJECTID)
                    .Equals
                    .ConstantValue(id)
                    .EndQuery
                    .Execute(dataOperation);
                // result counts the rmobject rows changed. Zero means no row has this ID; that
                // ends in the exception below, and the instance table is never touched.
                if (result > 0)
                {
                    //update object instance table also
                    GenericDataObject gObj =
                        new GenericDataObject(ObjectService.GetTableDefinition(session, WVClass.BaseClass));

                    // The row is built from the base class's table definition, not from WVClass
                    // itself. The status is stored as its Int64 value.
                    gObj["activestatus"] = Convert.ToInt64(ObjectStatus.Deleted);
                    gObj["revisiondate"] = revisionDate;

                    WhereClause whereClause = new WhereClause();
                    whereClause.Add("objectid", id);

                    // Only these two names are passed as dirty, so only activestatus and
                    // revisiondate are written from gObj.
                    string[] columnNames = new string[2];
                    columnNames.SetValue("activestatus", 0);
                    columnNames.SetValue("revisiondate", 1);

                    result = dataOperation.Update(gObj, whereClause, columnNames);

                    // Commit is reached only after both updates have changed rows; a throw leaves
                    // the scope uncommitted when it is disposed.
                    if (result > 0)
                    {
                        transaction.Commit();
                    }
                    else
                    {
                        throw new InvalidOperationException(
                            string.Format("An unknown error occurred while performing a delete on the 'rmObjectInstance{0}' table.",
                                WVClass.ID.ToString()));
                    }
                }
                else
                {
                    throw new InvalidOperationException("An unknown error occurred while performing a delete on the 'rmObject' table.");
                }
            }

            // When the class has an external extension link attribute, that column in the base
            // class instance row is negated for this object through (0-column); for example, 57
            // becomes -57.
            IAttribute extExtensionLinkAttr = WVClass.GetExternalExtensionLinkAttribute(session.DataSourceName);
            if (extExtensionLinkAttr != null)
            {
                StringBuilder updateCmd = new StringBuilder(200);
                // The schema-qualified table name ends in the base class ID; base class 12, for
                // example, gives dranerel.rmobjectinstance12.
                updateCmd.Append("update dranerel.rmobjectinstance").Append(WVClass.BaseClass.ID);
                updateCmd.AppendFormat(" set {0} = (0-{0})", extExtensionLinkAttr.ColumnName);
                updateCmd.Append(" where objectid = ?");
                // Passing the parameter in a List since it'll be passed to an IEnumerable.  Saves you the pain of writing an empty enumerator if there were no parameters to be passed.
                // Passing them in an array works too, but its not an IEnumerable so you'd have to write an enumerator if there were no parameters since the compiler would see ParameterInfo* as an array to be combined into a single list.
                List<ParameterInfo> parameters = new List<ParameterInfo>();
                // The object ID fills the single ? placeholder as a Long.
                parameters.Add(new ParameterInfo(DataType.Long, 0, id));

                // Runs on a fresh unscoped operation after the scope above has been disposed, so
                // it is not part of that commit.
                NewUnscopedDataOperation(strDataSources).ExecuteNonQuery(new CompiledOperation(updateCmd, parameters));
            }

            return;
        }

        public bool CanDeleteObjectType()
        {
            return true;
        }

        /// <summary>
        /// Writes activestatus 0 to the object's row in the wvClass instance table. It then copies
        /// the object's own activestatus value to its rmobject row through updateObjectTableOnly.
        /// The two writes are separate unscoped operations.
        /// </summary>
        public void Activate(ISession session, IClass wvClass, IObject wvObject)
        {
            string strDataSources = session.DataSourceName;
            DataOperation dop = NewUnscopedDataOperation(strDataSources);
            // Update the ActiveStatus in the object instance table (and class instance table if its a base class)
            GenericDataObject gObj = new GenericDataObject(ObjectService.GetTableDefinition(session, wvClass));

            string[] columnNames = new string[1];
            WhereClause whereClause = new WhereClause();
            whereClause.Add("objectid", wvObject.ID);
            // The column definition's Property is set to the string "0" as well as the row value
            // on the next line.
            gObj.TableDefinition.GetColumnDefinition("activestatus").Property = Convert.ToString(0);
            gObj["activestatus"] = 0;

            columnNames.SetValue("activestatus", 0);

            dop.Update(gObj, whereClause, columnNames);

            // The same single-name array is reused, so only the activestatus column of rmobject is
            // rewritten.
            updateObjectTableOnly(strDataSources, wvObject, columnNames);
        }

        /// <summary>
        /// Writes the named columns from a copy of the object's rmobject data to the rmobject row
        /// with the object's ID. Only the columns the caller names are passed as dirty.
        /// </summary>
        private void updateObjectTableOnly(string dataSourceName, IObject wvObject, params string[] dirtyColumns)
        {
            ObjectData objectData = ((IDataObjectContainer<ObjectData>)wvObject).GetDataObjectCopy();
            WhereClause whereClause = new WhereClause();
            whereClause.Add(ObjectData.ColumnNames.OBJECTID, wvObject.ID);

            DataOperation dop = NewUnscopedDataOperation(dataSourceName);
            dop.Update(objectData, whereClause, dirtyColumns);
        }


        /// <summary>
        /// Writes the modified attribute values to the wvClass instance row in one update, adding
        /// the revision user and date for standard base classes. A null modifiedValues counts as an
        /// empty list; with no extra columns that gives an empty array, and no update is issued.
        /// </summary>
        public void UpdateObject(ISession session, IClass wvClass, IObject wvObject, IAttributeValueList modifiedValues)
        {
            DataOperation dop = NewUnscopedDataOperation(session.DataSourceName);

            // Update the ActiveStatus in the object instance table (and class instance table if its a base class)
            WhereClause whereClause = new WhereClause();
            whereClause.Add("objectid", wvObject.ID);

            GenericDataObject gObj = new GenericDataObject(ObjectService.GetTableDefinition(session, wvClass));

            int cnt = 0;
            IAttributeValueList collIWVAttrVal = (modifiedValues != null) ? (modifiedValues) : (new AttributeValueList());
            int extraColumnsCount = 0;
            // Two extra slots, for revisionby and revisiondate, are reserved only when the class
            // is not external, has no external-update permission, lacks the MVW flag and extends
            // no class. For example, three modified values give an array of 5 on such a class and
            // 3 on an extending class.
            if (!wvClass.IsExternal && !wvClass.AllowUpdateForExternalClass && !wvClass.IsAnyFlagSet(ClassFlags.MVW) && wvClass.ExtendsClassID == 0)
            {
                extraColumnsCount = 2;
            }
            string[] dirtyColumns = new string[extraColumnsCount + collIWVAttrVal.Count];
            foreach (IAttributeValue attrVal in collIWVAttrVal)
            {
                string columnName = attrVal.Attribute.ColumnName;

                gObj.TableDefinition.GetColumnDefinition(columnName);

                // A long-string value is stored as the ID of its related text row; a RelatedId of
                // 0 is written as a database null instead.
                if (attrVal is AttributeValueLongString attrLongStrVal)
                {
                    if (attrLongStrVal.RelatedId == 0)
                    {
                        gObj[columnName] = DBNull.Value;
                    }
                    else
                    {
                        gObj[columnName] = attrLongStrVal.RelatedId;
                    }
                }
                else
                {
                    gObj[columnName] = attrVal.RawValue;
                }

                // cnt counts the slots already filled, so the revision names land right after the
                // attribute columns.
                dirtyColumns.SetValue(columnName, cnt++);
            }

            // extraColumnsCount > 0 already implies ExtendsClassID == 0, so this block runs
            // exactly when the two slots were reserved. Both values are taken from the object's
            // instance data as it stands.
            if (wvClass.ExtendsClassID == 0 && extraColumnsCount > 0)
            {
                string revisionBy = wvObject.InstanceData.RevisionBy;
                gObj.TableDefinition.GetColumnDefinition("revisionby");
                gObj["revisionby"] = revisionBy;
                dirtyColumns.SetValue("revisionby", cnt++);

                DateTime revisionDate = wvObject.InstanceData.RevisionDate;
                gObj.TableDefinition.GetColumnDefinition("revisiondate");
                gObj["revisiondate"] = revisionDate;
                dirtyColumns.SetValue("revisiondate", cnt++);
            }

            if (dirtyColumns.Length > 0)
            {
                // Refuses the update with a general Exception when the class is external, allows
                // updates for external classes and has the MVW flag, all at once.
                if (wvClass.IsExternal && wvClass.AllowUpdateForExternalClass && wvClass.IsAnyFlagSet(ClassFlags.MVW))
                {
                    throw new Exception("Attempting to update external class from StandardObjectDataAccess!!!");
                }
                dop.Update(gObj, whereClause, dirtyColumns);
            }
        }

        /// <summary>
        /// Inserts a row into the appropriate tables for the class, if it's a base class will insert into both the
        /// ClassInstTable and the ObjectInstTable.  Otherwise will only insert into the ObjectInstTable
        /// </summary>
        /// <param name="session"></param>
        /// <param name="wvClass"></param>
        /// <param name="wvObject"></param>
        public void InsertObject(
            ISession session,
            IClass wvClass,
            IObject wvObject)
        {
            var dataSourceName = session.DataSourceName;
            var dop = NewUnscopedDataOperation(dataSourceName);

            // An ID of 0 means no rmobject row exists yet. A key is drawn from the rmkey generator
            // for the rmobject table and stored on the object, and only then is the object's data
            // copied and inserted, so the copy is taken after the new ID is set. A nonzero ID
            // skips all of this and writes no rmobject row.
            if (wvObject.ID == 0)
            {
                wvObject.ID = KeyGenerator.GenerateKey<FenteLor.rmkey>(dataSourceName, TableDefinitionManager.GetTableDefinition<FenteLor.rmobject>()
    .TableName);
                ObjectData objectData = ((IDataObjectContainer<ObjectData>)wvObject).GetDataObjectCopy();
                dop.Insert<ObjectData>(objectData);
            }

            // Runs in both cases and uses the same unscoped operation.
            insertObjectInstance(session, dop, wvClass, wvObject);
        }

        /// <summary>
        /// Builds and inserts the wvClass instance row. objectid is always set. The instance
        /// bookkeeping columns are set only for a class that extends no other class. Every
        /// attribute value whose attribute belongs to wvClass is written.
        /// </summary>
        private void insertObjectInstance(ISession session, DataOperation dop, IClass wvClass, IObject wvObject)
        {
            bool VWClass = (wvClass.ExtendsClassID == 0);

            GenericDataObject gObj = new GenericDataObject(ObjectService.GetTableDefinition(session, wvClass));
            IObjectInstance objectInstance = wvObject.InstanceData;

            gObj["objectid"] = wvObject.ID;
            gObj.TableDefinition.GetColumnDefinition("objectid").Property = Convert.ToString(wvObject.ID);
            // For a base class, objectinstanceid equals the object ID, and status, revision and
            // institution come from the instance data. An extending class's row gets only objectid
            // and its own attribute columns.
            if (VWClass)
            {
                gObj["objectinstanceid"] = wvObject.ID;
                gObj["activestatus"] = Convert.ToInt64(objectInstance.ActiveStatus);
                gObj["revisionby"] = objectInstance.RevisionBy;
                gObj["revisiondate"] = objectInstance.RevisionDate;
                gObj["revisionid"] = objectInstance.RevisionID;
                gObj["institution"] = objectInstance.Institution;
            }

            foreach (IAttributeValue attrVal in objectInstance.AttributeValues)
            {
                // Values whose attribute has a different class ID from wvClass are skipped here.
                if (attrVal.Attribute.ClassID == wvClass.ID)
                {
                    string columnName = attrVal.Attribute.ColumnName;

                    //This just make sure the column exists!
                    gObj.TableDefinition.GetColumnDefinition(columnName);

                    // Unlike UpdateObject, this writes a RelatedId of 0 as 0, not as a null.
                    if (attrVal is AttributeValueLongString attrLongStrVal)
                    {
                        gObj[columnName] = attrLongStrVal.RelatedId;
                    }
                    else
                    {
                        gObj[columnName] = attrVal.RawValue;
                    }
                }
            }

            dop.Insert<GenericDataObject>(gObj);
        }

        /// <summary>
        /// Inserts one rmobjectinstitution row. An institution of -1 lets the institution service
        /// choose one from the session.
        /// </summary>
        public void CreateObjectInstitutionMarker(ISession session, long objectId, long institution)
        {
            FenteLor.rmobjectinstitution table = new FenteLor.rmobjectinstitution();
            table.objectid = objectId;
            table.institution = (institution != -1) ? (institution) : (InstitutionService.GetInstitutionForDataInsert(session));

            DataOperation dop = NewUnscopedDataOperation(session.DataSourceName);
            dop.Insert<FenteLor.rmobjectinstitution>(table);
        }

        /// <summary>
        /// Replaces the marker in two separate operations: it deletes every rmobjectinstitution row
        /// for the object, then inserts a new one.
        /// </summary>
        public void UpdateObjectInstitutionMarker(ISession session, long objectId, long institution)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(FenteLor.rmobjectinstitution.Columns.OBJECTID, objectId);

            DataOperation dop = NewUnscopedDataOperation(session.DataSourceName);
            dop.Delete<FenteLor.rmobjectinstitution>(whereClause);

            CreateObjectInstitutionMarker(session, objectId, institution);
        }

        /// <summary>
        /// Standard objects are found only by numeric ID, so this overload always throws.
        /// </summary>
        public IObject GetObject(ISession session, string objectCompositeKey, GetObjectFlags getMode)
        {
            throw new NotImplementedException("Standard classes do not support composite keys");
        }

        public IObject GetObject(ISession session, long id, GetObjectFlags getMode)
        {
            var loggingHelper = GetLoggingHelper(session);

            // At Verbose level the message carries the full caller chain; otherwise it lists the
            // caller frames at depths 5, 8, 9 and 10. Both branches write at the Verbose level.
            // The text is passed as a delegate, so it is formatted only if the logger calls it.
            if (loggingHelper.LoggingLevel == (long)SessionDiagnosticsLogLevel.WorkView.Verbose)
            {
                loggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Verbose, () => string.Format("Getting object({3}): class {0} (#{1}), ObjectID {2} (from {4})",
                    WVClass.Name, WVClass.ID, id, getMode.ToString(), WorkViewUtility.GetAllMeldanixCallerInfo(5)));                
            }
            else
            {
                loggingHelper.WriteToLog((long)SessionDiagnosticsLogLevel.WorkView.Verbose, () => string.Format("Getting object({3}): class {0} (#{1}), ObjectID {2} (from\n\t{4},\n\t{5},\n\t{6} then\n\t{7})",
                    WVClass.Name, WVClass.ID, id, getMode.ToString(), WorkViewUtility.GetCallerInfo(5), WorkViewUtility.GetCallerInfo(8), WorkViewUtility.GetCallerInfo(9), WorkViewUtility.GetCallerInfo(10)));
            }

            IObject wvObject = null;
            // The mode decides how much is loaded. ObjectOnly asks the factory by class and ID.
            // The two Full modes read the joined tables, with or without the text tables.
            // RMObjectOnly reads just the rmobject row. Any other flag throws.
            switch (getMode)
            {
                case GetObjectFlags.ObjectOnly:
                    wvObject = ObjectFactory.CreateObject(session, WVClass.ID, id);
                    break;
                case GetObjectFlags.FullObjectReferenceColumns:
                    wvObject = getFullObject(session, id, false);
                    break;
                case GetObjectFlags.FullObjectForTextSearch:
                    wvObject = getFullObject(session, id, true);
                    break;
                case GetObjectFlags.RMObjectOnly:
                    wvObject = GetRMObject(session, id);
                    break;
                default:
                    throw new NotImplementedException();
            }

            // A null result is returned as it is; GetMode is recorded only on an object that was
            // found.
            if (wvObject != null)
            {
                wvObject.GetMode = getMode;
            }

            return wvObject;
        }

        /// <summary>
        /// Reads one object with a single joined select filtered on the instance table's objectid.
        /// With includeTextColumns, left joins bring long text back as extra aliased columns. The
        /// row, or null, is turned into an object by GenericObjectToObject.
        /// </summary>
        private IObject getFullObject(ISession session, long objectId, bool includeTextColumns)
        {
            TableDefinition tblDef = null;
            JoinTable rmObjInstTable = null;
            Join rmObjectXrmObjectInstance = null;
            setupGenericDataObject(session, WVClass, out tblDef, out rmObjInstTable, out rmObjectXrmObjectInstance, includeTextColumns);

            JoinWhereClause whereClause = new JoinWhereClause();
            whereClause.Add(rmObjInstTable[ObjectData.ColumnNames.OBJECTID], objectId);

            GenericDataObject gObj = NewUnscopedDataOperation(session.DataSourceName).SelectGeneric(tblDef, rmObjectXrmObjectInstance, whereClause, null);

            return GenericObjectToObject(session, WVClass, gObj);
        }

        /// <summary>
        /// Rebuilds an object from one joined row. Each column is matched by its upper-cased name:
        /// known rmobject and instance columns fill locals, and every other column is treated as an
        /// attribute column. The locals start at defaults (Online status, BelviZaEmptyTime dates,
        /// zeros and empty strings), and those defaults stay for any column the row lacks.
        /// </summary>
        private IObject GenericObjectToObject(ISession session, IClass wvClass, GenericDataObject gObj)
        {
            if (gObj == null)
            {
                return null;
            }

            //This will be a full object.  Need to create the Instance and the attribute values.
            string objectName = string.Empty;
            long objectId = 0;
            long parentObjectId = 0;
            long classId = 0;
            string createdBy = string.Empty;
            DateTime createdDate = Meldanix.BelviZaEmptyTime.Value;
            long writeStatus = 0;
            long statusId = 0;
            ObjectStatus activeStatus = ObjectStatus.Online;
            long objectInstanceId = 0;
            long revisionId = 0;
            long institution = 0;
            DateTime revisionDate = Meldanix.BelviZaEmptyTime.Value;
            string revisionBy = string.Empty;

            ICoreObjectList<IAttribute> wvAttributes = wvClass.Attributes;
            AttributeValueList avList = new AttributeValueList();

            foreach (string colName in gObj.ColumnNames)
            {
                object value = null;

                gObj.TryGetValue(colName, out value);

                // An empty string becomes null before conversion. Convert.ToString then yields an
                // empty string, Convert.ToInt64 yields 0 and Convert.ToDateTime yields
                // DateTime.MinValue.
                if (value != null && value.ToString().Length <= 0)
                {
                    value = null;
                }

                string _colName = colName.ToUpperInvariant();
                switch (_colName)
                {
                    case ObjectData.ColumnNames.OBJECTID:
                        objectId = Convert.ToInt64(value);
                        break;
                    case ObjectData.ColumnNames.RMOBJECTNAME:
                    // The rmobject name constant and a plain OBJECTNAME column both fill the name.
                    case "OBJECTNAME":
                        //Get the instance pointers
                        objectName = Convert.ToString(value);
                        break;
                    case ObjectData.ColumnNames.PARENTOBJECTID:
                        parentObjectId = Convert.ToInt64(value);
                        break;
                    case ObjectData.ColumnNames.CLASSID:
                        classId = Convert.ToInt64(value);
                        break;
                    case ObjectData.ColumnNames.RMCREATEDBY:
                    case "CREATEDBY":
                        createdBy = Convert.ToString(value);
                        break;
                    case ObjectData.ColumnNames.CREATEDDATE:
                        createdDate = Convert.ToDateTime(value);
                        break;
                    case ObjectInstData.Columns.ACTIVESTATUS:
                        activeStatus = (ObjectStatus)Convert.ToInt64(value);
                        break;
                    case ObjectInstData.Columns.REVISIONID:
                        revisionId = Convert.ToInt64(value);
                        break;
                    case ObjectInstData.Columns.REVISIONDATE:
                        revisionDate = Convert.ToDateTime(value);
                        break;
                    case ObjectInstData.Columns.REVISIONBY:
                        revisionBy = Convert.ToString(value);
                        break;
                    case ObjectInstData.Columns.INSTITUTION:
                        institution = Convert.ToInt64(value);
                        break;
                    case ObjectData.ColumnNames.WRITESTATUS:
                        writeStatus = Convert.ToInt64(value);
                        break;
                    case ObjectData.ColumnNames.STATUSID:
                        statusId = Convert.ToInt64(value);
                        break;
                    case ObjectInstData.Columns.OBJECTINSTANCEID:
                        objectInstanceId = Convert.ToInt64(value);
                        break;
                    // An attribute column produces a value only when ShouldCreateAttributeValue
                    // accepts the value read.
                    default:
                        //We're still working with specific attributes.
                        if (ShouldCreateAttributeValue(value))
                        {
                            //Start working through individual or related values
                            long attrId = getAttributeIDFromColumnName(colName);
                            // attrId was parsed from the column name. The aliased text column T12
                            // and its pointer column MK12 therefore both resolve to attribute 12.
                            IAttribute attr = wvAttributes.Find(attrId);
                            switch (attr.Type)
                            {
                                //TEXT is a 0 length AttributeValue, but must still be set as there are no constructors for AttributeValue Type or 0 length etc...
                                case AttributeType.LongText:
                                // Text types go through handleTextTypeValue, which merges a
                                // pointer column and its text alias into one value for the
                                // attribute.
                                case AttributeType.Text:
                                    handleTextTypeValue(session, _colName, attr, avList, value);
                                    break;
                                //Alpha: length is defined.  If defined in the attribute, treat it like LongText
                                case AttributeType.Alpha:
                                    // Alpha longer than 256 is handled like text: DataLen 300 goes
                                    // through handleTextTypeValue, while DataLen 100 becomes a
                                    // plain value.
                                    if (attr.DataLen > 256)
                                    {
                                        handleTextTypeValue(session, _colName, attr, avList, value);
                                    }
                                    else
                                    {
                                        IAttributeValue av = AttributeValue.CreateAttributeValue(session, attr, value);
                                        avList.Add(av);
                                    }
                                    break;
                                case AttributeType.EncryptedAlphanumeric:
                                    // Only the text alias carries the encrypted string, so only it
                                    // is decrypted. The EA-prefixed pointer column is read as an
                                    // ID and passed on as it is.
                                    if (!IsTextIDColumn(_colName))
                                    {
                                        value = _attributeEncryptionService.DecryptAttributeValue(attr, value.ToString());
                                    }

                                    handleTextTypeValue(session, _colName, attr, avList, value);
                                    break;
                                case AttributeType.Raw:
                                case AttributeType.System:
                                case AttributeType.UnityScripts:
                                //treat everything else as a normal attributevalue
                                default:
                                    IAttributeValue normalAv = AttributeValue.CreateAttributeValue(session, attr, value);
                                    avList.Add(normalAv);
                                    break;
                            }
                        }
                        break;
                }
            }

            //We now have the basics, we can create the instance data
            IObjectInstance objInstance = ObjectFactory.CreateObjectInstance(session, objectId, objectInstanceId,
                revisionId, revisionBy, revisionDate, activeStatus, avList);
            // An institution of 0, the default when the column is absent or empty, leaves the
            // institution the factory gave the instance.
            if (institution != 0)
            {
                objInstance.Institution = institution;
            }

            IObject retObj = ObjectService.Initialize(session, objectId, objectName, parentObjectId, classId, createdBy, createdDate,
                writeStatus,
                statusId,
                activeStatus,
                objInstance);

            return retObj;
        }

        /// <summary>
        /// Routes a text-type column. A pointer column (FT, TK, MK or EA prefix) sets the related
        /// ID, and any other column sets the text. Whichever of the pair arrives second updates the
        /// value the first created, which is found by attribute alias.
        /// </summary>
        private static void handleTextTypeValue(ISession session, string columnNameUpper, IAttribute attribute,
            AttributeValueList attributeValues, object value)
        {
            if (IsTextIDColumn(columnNameUpper))
            {
                handleTextTypeAttributeSourceValue(session, attribute, attributeValues, value);
            }
            else
            {
                handleTextTypeAttributeValue(session, attribute, attributeValues, value);
            }
        }

        /// <summary>
        /// Case-insensitive prefix test: MK12 and mk12 are pointer columns, but T12 is not.
        /// </summary>
        private static bool IsTextIDColumn(string columnName)
        {
            if (columnName.StartsWith("FT", StringComparison.InvariantCultureIgnoreCase)
                || columnName.StartsWith("TK", StringComparison.InvariantCultureIgnoreCase)
                || columnName.StartsWith("MK", StringComparison.InvariantCultureIgnoreCase)
                || columnName.StartsWith("EA", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds a value holding the text. When the pointer column has already created a value for
        /// the same alias, this sets that value's Value to the text converted to a string instead.
        /// </summary>
        private static void handleTextTypeAttributeValue(ISession session, IAttribute attribute, AttributeValueList attributeValues,
            object value)
        {
            IAttributeValue attrVal = attributeValues.FindBy(attribute.Alias);
            if (attrVal == null)
            {
                attributeValues.Add(AttributeValue.CreateAttributeValue(session, attribute, value));
            }
            else
            {
                attrVal.Value = Convert.ToString(value);
            }
        }

        /// <summary>
        /// Adds a value holding only the related ID, or sets RelatedId on an existing long-string
        /// value. If the existing value for the alias is not a long string, the cast gives null and
        /// a second value is added.
        /// </summary>
        private static void handleTextTypeAttributeSourceValue(ISession session, IAttribute attribute, AttributeValueList attributeValues,
        object value)
        {
            AttributeValueLongString attrVal = attributeValues.FindBy(attribute.Alias) as AttributeValueLongString;
            if (attrVal == null)
            {
                // A null value converts to 0 here.
                long objSrc = Convert.ToInt64(value);
                attributeValues.Add(AttributeValue.CreateAttributeValue(session, attribute, null, objSrc));
            }
            else
            {
                attrVal.RelatedId = Convert.ToInt64(value);
            }
        }

        /// <summary>
        /// Returns the first run of digits in the name as a decimal number: A123 gives 123, T12X
        /// gives 12, and a name with no digits gives 0.
        /// </summary>
        private static long getAttributeIDFromColumnName(string columnName)
        {
            long retVal = 0;

            // columns names are of the form "A{attributeid}" or "T{id{xx}}"
            // to locate the attributeid, we run thru the string from left to right.  When we find the first numeric
            // character, we start taking digits until we find the first non-numeric character.  those two events
            // mark the start and end of the attributeid string

            bool foundNumeral = false;

            char[] temp = columnName.ToCharArray();
            foreach (char c in temp)
            {
                if (foundNumeral)
                {
                    if (char.IsDigit(c) == false)
                    {
                        break;
                    }

                    // Subtracting 48, the code of '0', turns the digit character into its value.
                    // Each new digit shifts the total one decimal place, so '1' then '2' gives 1,
                    // then 12.
                    retVal = retVal * 10 + (c - 48);
                }
                else
                {
                    if (char.IsDigit(c))
                    {
                        retVal = retVal * 10 + (c - 48);
                        foundNumeral = true;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Selects only the rmobject row for the ID and builds the object from it, returning null
        /// when no row exists.
        /// </summary>
        private IObject GetRMObject(ISession session, long objectId)
        {
            var dop = NewUnscopedDataOperation(session.DataSourceName);

            WhereClause whereClause = new WhereClause();
            whereClause.Add(ObjectData.ColumnNames.OBJECTID, objectId);
            ObjectData objectData = dop.Select<FenteLor.rmobject>(whereClause);
            if (objectData != null)
            {
                return ObjectFactory.CreateObject(session, objectData);
            }

            return null;
        }

        /// <summary>
        /// Builds the parts of a full read: the instance table named after the class ID (class 42
        /// gives rmobjectinstance42), its table definition, and a join rooted in rmobject joined to
        /// that table. Each definition column is added to the instance table and passed to
        /// addJoins, which may wrap the join. The select list gets name, class ID, creator and
        /// created date from rmobject, plus every instance column.
        /// </summary>
        private void setupGenericDataObject(ISession session, IClass wvClass, out TableDefinition tableDef,
            out JoinTable rmObjInstTable, out Join rmObjectXrmObjectInstance, bool includeTextColumns)
        {
            rmObjInstTable = new JoinTable("rmobjectinstance" + wvClass.ID.ToString());

            tableDef = ObjectService.GetTableDefinition(session, wvClass, true);

            // An inner join, so an object with no row in this class's instance table comes back as
            // no row at all.
            rmObjectXrmObjectInstance = new Meldanix.Data.Legacy.Join(rmObjTable, rmObjInstTable, JoinType.Inner);

            //Add columns from the class
            foreach (ColumnDefinition colDef in tableDef.Columns)
            {
                rmObjInstTable.AddColumn(colDef.ColumnName, colDef.DataType, colDef.ColumnLength);
                // The join is passed by ref because addJoins can replace it with an outer join
                // that wraps it. The select columns below are then added to that outermost join.
                addJoins(ref rmObjectXrmObjectInstance, rmObjTable, rmObjInstTable, colDef, includeTextColumns);
            }

            rmObjectXrmObjectInstance.AddSelectColumn(rmObjTable[ObjectData.ColumnNames.RMOBJECTNAME]);
            rmObjectXrmObjectInstance.AddSelectColumn(rmObjTable[ObjectData.ColumnNames.CLASSID]);
            rmObjectXrmObjectInstance.AddSelectColumn(rmObjTable[ObjectData.ColumnNames.RMCREATEDBY]);
            rmObjectXrmObjectInstance.AddSelectColumn(rmObjTable[ObjectData.ColumnNames.CREATEDDATE]);
            rmObjectXrmObjectInstance.AddSelectColumns(rmObjInstTable.Columns);
        }

        /// <summary>
        /// Adds the objectid join condition when it meets the objectid column. When text columns
        /// are wanted, it also left-joins the text table that matches the column's prefix. Returns
        /// whether anything was added.
        /// </summary>
        private bool addJoins(ref Join rmObjectXrmObjectInstance, JoinTable rmObjTable, JoinTable rmObjInstTable,
            ColumnDefinition colDef, bool includeTextColumns)
        {
            bool retVal = false;

            if (String.Equals(colDef.ColumnName, "objectid", StringComparison.OrdinalIgnoreCase))
            {
                rmObjectXrmObjectInstance.Condition.Add(rmObjTable["objectid"], rmObjInstTable["objectid"]);
                retVal = true;
            }

            if (includeTextColumns == true)
            {
                // These prefixes are matched in lower case and with case sensitivity, unlike
                // IsTextIDColumn.
                if (colDef.ColumnName.StartsWith("mk"))
                {
                    // get the attribute value pointer and translate it to the alias used in the join
                    string newColName = colDef.ColumnName.Replace("mk", "t");
                    // The joined memo is selected under the column name with mk replaced by t;
                    // mk12 gives t12, the alias GenericObjectToObject parses back to attribute 12.
                    JoinTable memoTable = new JoinTable(typeof(Schema.rmmemo));

                    // Each text table wraps the join built so far, so the joins chain in column
                    // order. Because the joins are left outer, the object comes back even when a
                    // joined row is missing.
                    rmObjectXrmObjectInstance =
                        new Meldanix.Data.Legacy.Join(rmObjectXrmObjectInstance, memoTable, JoinType.LeftOuter);

                    rmObjectXrmObjectInstance.Condition.Add(rmObjInstTable[colDef.ColumnName],
                        memoTable[Schema.rmmemo.Columns.MEMOID]);
                    rmObjectXrmObjectInstance.AddSelectColumn(memoTable[Schema.rmmemo.Columns.MEMO], newColName);
                    retVal = true;
                }
                else if (colDef.ColumnName.StartsWith("tk"))
                {
                    // get the attribute value pointer and translate it to the alias used in the join
                    string newColName = colDef.ColumnName.Replace("tk", "t");
                    // A tk pointer joins rmtext on TEXTID and selects its text under the t alias,
                    // so tk7 becomes t7.
                    JoinTable rmTextTable = new JoinTable(typeof(Schema.rmtext));

                    rmObjectXrmObjectInstance =
                        new Meldanix.Data.Legacy.Join(rmObjectXrmObjectInstance, rmTextTable, JoinType.LeftOuter);

                    rmObjectXrmObjectInstance.Condition.Add(rmObjInstTable[colDef.ColumnName],
                        rmTextTable[Schema.rmtext.Columns.TEXTID]);
                    rmObjectXrmObjectInstance.AddSelectColumn(rmTextTable[Schema.rmtext.Columns.RMTEXT], newColName);
                    retVal = true;
                }
                else if (colDef.ColumnName.StartsWith("ft"))
                {
                    // get the attribute value pointer and translate it to the alias used in the join
                    string newColName = colDef.ColumnName.Replace("ft", "t");
                    // An ft pointer joins rmformattedtext on its MEMOID and uses the same t alias.
                    JoinTable rmFormattedTextTable = new JoinTable(typeof(Schema.rmformattedtext));

                    rmObjectXrmObjectInstance =
                        new Meldanix.Data.Legacy.Join(rmObjectXrmObjectInstance, rmFormattedTextTable, JoinType.LeftOuter);

                    rmObjectXrmObjectInstance.Condition.Add(rmObjInstTable[colDef.ColumnName],
                        rmFormattedTextTable[Schema.rmformattedtext.Columns.MEMOID]);
                    rmObjectXrmObjectInstance.AddSelectColumn(rmFormattedTextTable[Schema.rmformattedtext.Columns.MEMO], newColName);
                    retVal = true;
                }
                else if (colDef.ColumnName.StartsWith("ea"))
                {
                    // get the attribute value pointer and translate it to the alias used in the join
                    string newColName = colDef.ColumnName.Replace("ea", "t");
                    // An ea pointer joins rmencryptedalpha on MEMOID. The aliased memo comes back
                    // encrypted and is decrypted in GenericObjectToObject.
                    JoinTable rmEncryptedAlphaTable = new JoinTable(typeof(Schema.rmencryptedalpha));

                    rmObjectXrmObjectInstance =
                        new Meldanix.Data.Legacy.Join(rmObjectXrmObjectInstance, rmEncryptedAlphaTable, JoinType.LeftOuter);

                    rmObjectXrmObjectInstance.Condition.Add(rmObjInstTable[colDef.ColumnName],
                        rmEncryptedAlphaTable[Schema.rmencryptedalpha.Columns.MEMOID]);
                    rmObjectXrmObjectInstance.AddSelectColumn(rmEncryptedAlphaTable[Schema.rmencryptedalpha.Columns.MEMO], newColName);
                    retVal = true;
                }
            }

            return retVal;
        }
        #endregion
    }
}
