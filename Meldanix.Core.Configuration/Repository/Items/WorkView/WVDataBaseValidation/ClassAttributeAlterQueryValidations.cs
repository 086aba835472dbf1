/*
 * Compares an application's WorkView class and attribute metadata with the object-instance tables,
 * views and columns that actually exist in the database, and can then repair the differences.
 * ValidateDataBaseConsistency loads the metadata and reads catalog rows for every expected table.
 * It fills four instance fields with missing tables, extra columns, missing columns and absent
 * composite-key tables, and can store a text report. FixDataBaseInConsistencies works only from
 * those same fields, so it has to run on the same instance after a validation pass. Repairs create
 * tables first, then add columns, then drop empty extra columns, and the log is stored as a system
 * document.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Meldanix.Common.Core.WorkView;
using Meldanix.FullText;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Services;
using Meldanix.Unity;
using Meldanix.Types;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.Workflow;
using Meldanix.WorkView.Core.Workflow;
using Meldanix.Core.Configuration.Repository.Items.WorkView.DataObjectContainer;
using Meldanix.Common.Core;
using System.Threading;
using Meldanix.Core.Configuration.Repository.Items.WorkView.AlterQueryStructure;
using Meldanix.Core.Workview.Data;
using Schema = FenteLor;
using AttributeType = Meldanix.WorkView.AttributeType;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView.WVDataBaseValidation
{
    /// <summary>
    /// Keeps the findings of a validation pass in its fields so the fix pass can act on them.
    /// Nothing here clears those fields, so repeated validation calls on one instance add to the
    /// entries already there.
    /// </summary>
    public class ClassAttributeAlterQueryValidations : IDataBaseValidator, IDisposable
    {
        /// <summary>
        /// Joins application, application classes, classes, class attributes and attributes with
        /// left outer joins, filtered by one application ID parameter. Each result row is an
        /// aggregate of the four data objects, and a class with no attributes still yields a row.
        /// </summary>
        static IQuery _allAttributesClassInfo =
            Select.Columns(
                FenteLor.rmattribute.Columns.All,
                FenteLor.rmclassattributes.Columns.All,
                FenteLor.rmclass.Columns.All,
                Schema.rmapplication.Columns.All)
         .From<FenteLor.rmapplication>()
         .LeftOuterJoin<Schema.rmapplicationclasses>()
         .On.Column(Schema.rmapplicationclasses.Columns.RMAPPLICATIONID).Equals.Column(Schema.rmapplication.Columns.RMAPPLICATIONID)
         .LeftOuterJoin<FenteLor.rmclass>()
         .On.Column(FenteLor.rmclass.Columns.CLASSID).Equals.Column(Schema.rmapplicationclasses.Columns.CLASSID)
         .LeftOuterJoin<FenteLor.rmclassattributes>()
         .On.Column(rmclassattributes.Columns.CLASSID).Equals.Column(rmclass.Columns.CLASSID)
         .LeftOuterJoin<FenteLor.rmattribute>()
         .On.Column(rmattribute.Columns.ATTRIBUTEID).Equals.Column(rmclassattributes.Columns.ATTRIBUTEID)
         .Where.Column(Schema.rmapplication.Columns.RMAPPLICATIONID).Equals.Value
         .EndQuery;

        /// <summary>
        /// Loads a single class row by its class ID. The fix methods use it to fetch the class that
        /// another class extends.
        /// </summary>
        static IQuery _classByClassID =
            Select.From<Schema.rmclass>()
             .Where.Column(rmclass.Columns.CLASSID).Equals.Value
             .EndQuery;
        /// <summary>
        /// Kinds of composite-key table findings that
        /// appendKeysIssueToValidationReportAdditionalInfo writes to the report.
        /// </summary>
        enum IssueType { Missing, Extra, MisMatch };
        /// <summary>
        /// Set by Dispose so that later Dispose calls return early.
        /// </summary>
        bool disposed = false;


        /// <summary>
        /// Maps each table or view name to create, such as rmobjectinstance42 or
        /// rmobjectinstance_42, to its owning class. Dictionary.Add throws on a repeated name, so
        /// each name may be queued only once per instance.
        /// </summary>
        Dictionary<string, rmclass> toBeInsertedTableNames = new Dictionary<string, rmclass>();
        /// <summary>
        /// External classes that have composite-key attributes but no rmobjectinstance{id}_keys
        /// table, paired with those key attributes. FixIssuesForToBeInsertedTableNames creates the
        /// keys tables from this list.
        /// </summary>
        private List<Tuple<rmclass, List<IAttribute>>> _classesMissingKeyTable = new List<Tuple<rmclass, List<IAttribute>>>();
        /// <summary>
        /// Columns that exist in a table but match no attribute of the application: table name,
        /// class and column definition. Filled by PopulateToBeDeletedAttributes.
        /// </summary>
        List<Tuple<string, rmclass, ColumnDefinition>> toBeDeletedColumnNamesWithCorrespondingTables = new List<Tuple<string, rmclass, ColumnDefinition>>();
        /// <summary>
        /// Attributes that have no column in a table that does exist: table name, class, column
        /// definition and the attribute row needed to build the column. Filled by
        /// PopulateToBeInsertedAttributes.
        /// </summary>
        List<Tuple<string, rmclass, ColumnDefinition, rmattribute>> toBeInstertedColumnNamesWithCorrespondingTables = new List<Tuple<string, rmclass, ColumnDefinition, rmattribute>>();
        public ClassAttributeAlterQueryValidations(Session session) : base(session) { }

        /// <summary>
        /// Checks all the object instance tables in database for consistency issues. i.e. (association table&class table/Attributes colums not present)
        /// </summary>
        /// <param name="applicationID">The application id.</param>
        /// <param name="generateReport">if set to <c>true</c> [generate report] else only fills in lists inside to be used later for fixing the issues.</param>
        /// <returns>
        /// The <see cref="Tuple"/> of OnbaseID and hasConsistencyIssues
        /// </returns>
        public override Tuple<long, bool> ValidateDataBaseConsistency(long applicationID, bool generateReport, CancellationToken cancellation)
        {
            // Collects only the composite-key table findings. They are appended after the main
            // report text.
            StringBuilder sb = new StringBuilder();

            // This operation runs only the metadata query. A new one is created inside the
            // transaction scope for the catalog reads.
            DataOperation dop = NewDataOperation();
            List<rmclass> classes = new List<rmclass>();
            List<rmattribute> attributes = new List<rmattribute>();
            List<rmclassattributes> classAttributes = new List<rmclassattributes>();

            List<string> tableNames = new List<string>();


            //Get all the valid classes and attributes for provided application id
            IEnumerable<AggregateDataObject> agDobjList = (_allAttributesClassInfo.ExecuteList(dop, applicationID));

            // Removes duplicates from the joined rows into the three lists. It returns every table
            // name the classes should have, for example rmobjectinstance42 and, for a class that
            // extends another, also rmobjectinstance_42.
            tableNames = PopulateClassAttributesDataObject(classes, attributes, classAttributes, agDobjList);

            // Set by the table, column and attribute checks below. The composite-key checks only
            // write to sb and _classesMissingKeyTable and never change this flag.
            bool hasConsistencyIssues = false;

            //Class keys missing where needed.
            WVAdminOperationsDataAccess checker = new WVAdminOperationsDataAccess(this.DataSourceName);
            //If there are class tables
            if (tableNames.Count > 0)
            {
                // All catalog reads and the key-table checks run inside one transaction scope.
                // That scope is committed only after the class loop finishes.
                using (TransactionScope trans = this.ObtainTransactionScope())
                {
                    dop = NewDataOperation();
                    // The provider picks the catalog dialect in buildWVValidationQuery. Only SQL
                    // Server and Oracle produce a query.
                    DatabaseProvider type = this.Database.Properties.DatabaseProvider;

                    // The query lists every non-common column of all expected tables. For names
                    // rmobjectinstance42 and rmobjectinstance_42 on SQL Server it ends with
                    // TABLE_NAME IN ('rmobjectinstance42','rmobjectinstance_42').
                    CompiledOperation compiledOperation = new CompiledOperation(
                        this.buildWVValidationQuery(type, tableNames), new ParameterInfo[0]);

                    if (compiledOperation != null)
                    {
                        //For each pass of database validation
                        HashSet<long> processedClassIds = new HashSet<long>();//To track any class table which has been already processed.
                        // Extension classes for which only one of their two objects, the
                        // ExtensionTable or the ExtensionView, has been seen so far. The entry is
                        // removed once the other object appears.
                        Dictionary<long, KeyValuePair<string, rmclass>> previousExtClasses = new Dictionary<long, KeyValuePair<string, rmclass>>(); // List containing hanging Tables which need to be added to the class checker
                        // Records which of the two extension objects was seen first for each class
                        // ID. CheckDataBaseTableConsistency uses it to recognise the second one.
                        Dictionary<long, WVTableType> extChecker = new Dictionary<long, WVTableType>();//To track PartialExtendedClasses

                        // IDs of attributes found as a column in a non-view table. Whatever is
                        // left over afterwards is treated as a missing column.
                        HashSet<long> processedAttributesIds = new HashSet<long>();//To track any attribute column which has been already processed.
                        // Upper-case names of tables already passed to
                        // CheckDataBaseTableConsistency. PopulateToBeInsertedAttributes also reads
                        // it to learn which tables exist.
                        HashSet<string> tableTracker = new HashSet<string>();//To track any table which has been already processed.



                        //Loop to store ClassId and AttributeId inside which SQLTypemismatch Occurs
                        using (IDataReader result = dop.ExecuteReader(compiledOperation))
                        {
                            // Each row is one column of one table, so the same table name repeats
                            // across many rows.
                            while (result.Read())
                            {
                                // Cancellation is checked once per catalog row. Throwing here
                                // leaves the scope before trans.Commit is reached.
                                cancellation.ThrowIfCancellationRequested();

                                // Column 0 of the query is TABLE_NAME, so sqlColumnName holds the
                                // table name. sqlColumnType holds the column name from column 1
                                // and sqlDataType the catalog data type. Both names are
                                // upper-cased so they match the upper-case entries kept in
                                // tableTracker.
                                string sqlColumnName = Convert.ToString(result.GetValue(0)).ToUpper();
                                string sqlColumnType = Convert.ToString(result.GetValue(1)).ToUpper();
                                string sqlDataType = Convert.ToString(result.GetValue(2));
                                // Stays 0 when the catalog gives no length. On SQL Server
                                // CHARACTER_MAXIMUM_LENGTH is NULL for non-character types, and
                                // that converts to an empty string.
                                long sqlDataLength = 0;


                                // Skips column names beginning with SYS_, such as the
                                // system-generated hidden columns that Oracle's ALL_TAB_COLS
                                // lists.
                                if (!sqlColumnType.StartsWith("SYS_", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // The length is parsed only when the catalog value is
                                    // non-empty; otherwise the 0 set above is kept.
                                    if (!string.IsNullOrEmpty(Convert.ToString(result.GetValue(3))))
                                        sqlDataLength = Convert.ToInt64(result.GetValue(3));
                                    // The class ID is taken from the table name. It is then
                                    // matched against classid, so a table whose digits match no
                                    // class of this application is ignored.
                                    long sqlClassID = WVUtilities.GetLastDigitsfromString(sqlColumnName);
                                    long sqlAttrID = -1;
                                    // The OBJECTID column belongs to no attribute. It keeps
                                    // sqlAttrID at -1 so that only the table check runs for it.
                                    if (!sqlColumnType.Equals("OBJECTID", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        try
                                        {
                                            // A column name that yields no attribute ID throws
                                            // here. The continue skips the whole row, including
                                            // the table consistency check below.
                                            sqlAttrID = WVUtilities.GetLastDigitsfromString(sqlColumnType);
                                        }
                                        catch (Exception)
                                        {
                                            //Ignoring exception as the column does not have any associated attribute
                                            continue;
                                        }
                                    }

                                    //Checks if table exists corresponding to class
                                    rmclass wvClass = classes.SingleOrDefault(x => x.classid == sqlClassID);
                                    // Runs for every column row of a matched table, but
                                    // tableTracker makes the real work happen only once per table
                                    // name.
                                    if (wvClass != null)
                                    {
                                        CheckDataBaseTableConsistency(sqlColumnName, wvClass, tableTracker, previousExtClasses, extChecker, processedClassIds);
                                    }

                                    //Checks if attribute column is in sync with class table.
                                    //Checks if database sql types have mismatch with wv types
                                    //Also checks if sql table columns exists which cannot be mapped to attributes.
                                    if (wvClass != null && sqlAttrID > -1)
                                    {
                                        // The attribute is looked up among all attributes of the
                                        // application, not only those mapped to this class. A null
                                        // result means the column has no attribute and is a
                                        // candidate for deletion.
                                        rmattribute wvAttribute = attributes.SingleOrDefault(x => x.attributeid == sqlAttrID);
                                        // Describes the column as it exists in the database, with
                                        // the catalog type mapped to the Meldanix data type and
                                        // the catalog length.
                                        ColumnDefinition cd = new ColumnDefinition(sqlColumnType, WVUtilities.GetMeldanixDataType(sqlDataType), sqlDataLength);
                                        // Either queues the column for deletion or records the
                                        // attribute as present, so that the later insert check
                                        // skips it.
                                        if (this.PopulateToBeDeletedAttributes(wvAttribute, wvClass, sqlColumnName, cd, processedAttributesIds))
                                        {
                                            hasConsistencyIssues = true;
                                        }
                                    }
                                }

                            }
                        }

                        // Must run before PopulateToBeInsertedTablesListForClasses. It adds the
                        // half-found extension classes to processedClassIds, which keeps the next
                        // step from queuing the same class again, since a second Dictionary.Add of
                        // a name would throw.
                        if (PopulateToBeInsertedTablesListForPartialExtendedClasses(previousExtClasses, processedClassIds))
                        {
                            hasConsistencyIssues = true;
                        }

                        // Queues tables for classes that had no table in the catalog rows at all.
                        if (this.PopulateToBeInsertedTablesListForClasses(processedClassIds, classes))
                        {
                            hasConsistencyIssues = true;
                        }

                        // Compares every attribute of the application against the columns that
                        // were found, using processedAttributesIds and tableTracker filled in the
                        // loop above.
                        if (this.PopulateToBeInsertedAttributes(processedAttributesIds, attributes, classes, classAttributes, tableTracker, dop))
                        {
                            hasConsistencyIssues = true;
                        }
                    }

                    //validate keys tables 
                    bool report = true;
                    // The key-table checks run for every class loaded for the application. Key
                    // issues found here go to sb or _classesMissingKeyTable rather than to the
                    // three report lists.
                    foreach (rmclass cls in classes)
                    {
                        WVClass wvClass = new WVClass(cls);
                        //Only report missing keys tables for external tables since any other class will create
                        //one on the fly.
                        if (wvClass.IsExternal)
                        {
                            // The attributes of the class are read again, and only those whose
                            // IndexType is CompositeKey are kept as the expected key columns.
                            IAttribute[] attributesForClass = GetAllWVAttributesForClass(cls.classid);
                            List<IAttribute> keyAttributes = new List<IAttribute>();
                            // Isolate the composite key attributes.                        
                            foreach (IAttribute attr in attributesForClass)
                            {
                                // For example, if a class has three attributes and two of them are
                                // composite-key attributes, keyAttributes holds those two.
                                if (attr.IndexType == (long)IndexType.CompositeKey)
                                {
                                    keyAttributes.Add(attr);
                                }
                            }
                            if (keyAttributes.Count > 0)
                            {
                                // For class 42 the keys table is named rmobjectinstance42_keys.
                                string tName = String.Format("rmobjectinstance{0}_keys", cls.classid);
                                // If the keys table is missing, the class goes to
                                // _classesMissingKeyTable with its key attributes. The continue
                                // then skips the column comparison, because there is no table to
                                // compare.
                                if (!checker.CheckIfTableExists(tName))
                                {
                                    //Flag this as having consistency issue
                                    _classesMissingKeyTable.Add(new Tuple<rmclass, List<IAttribute>>(cls, keyAttributes));
                                    continue;
                                }
                                // Makes the first issue for this class print its class header line
                                // in the report; the flag is reset for each class.
                                bool newTable = true;
                                // The same catalog query is reused with a single table name, so
                                // the list passed to buildWVValidationQuery is never empty here.
                                List<string> tableNamesLoc = new List<string>(); tableNamesLoc.Add(tName);
                                CompiledOperation compiledOperationLoc = new CompiledOperation(
                                                this.buildWVValidationQuery(type, tableNamesLoc), new ParameterInfo[0]);

                                if (compiledOperationLoc != null)
                                {
                                    using (IDataReader result = dop.ExecuteReader(compiledOperationLoc))
                                    {
                                        while (result.Read())
                                        {
                                            string sqlColumnType = Convert.ToString(result.GetValue(1)).ToUpper();
                                            string sqlDataType = Convert.ToString(result.GetValue(2));
                                            long sqlDataLength = 0;
                                            // OBJECTID and SYS_ columns are not key attributes and
                                            // are neither matched nor reported as extra.
                                            if (!sqlColumnType.StartsWith("SYS_", StringComparison.InvariantCultureIgnoreCase) && !sqlColumnType.Equals("OBJECTID", StringComparison.InvariantCultureIgnoreCase))
                                            {
                                                if (!string.IsNullOrEmpty(Convert.ToString(result.GetValue(3))))
                                                    sqlDataLength = Convert.ToInt64(result.GetValue(3));
                                                // Bug fix 45256, length of attributes will not be reported for decimal data types, so setting it as 6 will solve the issue.
                                                if (sqlDataLength == 0 && sqlDataType.Equals("Decimal", StringComparison.InvariantCultureIgnoreCase))
                                                    sqlDataLength = 6;
                                                // -1 marks a column name from which no attribute ID
                                                // could be read. Such a column is reported as Extra
                                                // below.
                                                long sqlAttrID = -1;                                                    
                                                try
                                                {
                                                    sqlAttrID = WVUtilities.GetLastDigitsfromString(sqlColumnType);
                                                }
                                                catch (Exception)
                                                {
                                                    // The failed parse is swallowed so that sqlAttrID
                                                    // stays -1 and the column falls through to the Extra
                                                    // branch.
                                                    WorkViewUtilities.IgnoreException();
                                                }

                                                if (sqlAttrID != -1)
                                                {
                                                    IAttribute attribute = keyAttributes.SingleOrDefault(x => x.ID == sqlAttrID);
                                                    if (attribute != null)
                                                    {
                                                        Meldanix.Data.DataType attributeDataType;
                                                        WVUtilities.GetColumnInfo(attribute.DataObject, out attributeDataType);
                                                        // A key column mismatches when the mapped catalog
                                                        // type differs from the attribute's data type, or
                                                        // when a Varchar attribute's length differs from the
                                                        // catalog length.
                                                        if (WVUtilities.GetMeldanixDataType(sqlDataType) != attributeDataType || !dbLengthIsCompatibleWithAttributeLength(attribute, sqlDataLength))

                                                        {
                                                            //mismatch
                                                            appendKeysIssueToValidationReportAdditionalInfo(sb, cls.classname, attribute.Name, IssueType.MisMatch, ref report, ref newTable);


                                                        }
                                                        // Matched attributes are removed from the list, so
                                                        // whatever remains after the reader loop has no
                                                        // column in the keys table.
                                                        keyAttributes.Remove(attribute);
                                                    }
                                                    else // means if this key column is extra.
                                                    {
                                                        appendKeysIssueToValidationReportAdditionalInfo(sb, cls.classname, sqlColumnType, IssueType.Extra, ref report, ref newTable);

                                                    }

                                                }
                                                else
                                                {
                                                    // The continue only moves on to the next catalog
                                                    // row; the Extra line has already been written.
                                                    appendKeysIssueToValidationReportAdditionalInfo(sb, cls.classname, sqlColumnType, IssueType.Extra, ref report, ref newTable);

                                                    continue;
                                                }
                                            }
                                        }
                                    }

                                    // Each key attribute still left has no column in the keys
                                    // table and is reported as Missing. For example, two key
                                    // attributes with only one matching column leave one Missing
                                    // line.
                                    if (keyAttributes.Count > 0)
                                    {
                                        foreach (IAttribute attr in keyAttributes)
                                        {
                                            appendKeysIssueToValidationReportAdditionalInfo(sb, cls.classname, attr.Name, IssueType.Missing, ref report, ref newTable);

                                        }
                                    }
                                }

                            }

                        }

                    }

                    // Only reached when no exception or cancellation occurred during the reads.
                    // The shown code only reads here and writes nothing.
                    trans.Commit();
                }
            }


            if (generateReport)
            {

                // The report lists queued tables and keys tables, then columns to delete, then
                // columns to insert. The composite-key details from sb follow after that.
                string validationReport = this.generateValidationReport(toBeInsertedTableNames.Keys, toBeDeletedColumnNamesWithCorrespondingTables, toBeInstertedColumnNamesWithCorrespondingTables);

                if (sb.Length > 0)
                {
                    validationReport += sb.ToString();
                }


                // Returns the ID of the stored report document, together with the flag from the
                // table, column and attribute checks.
                return new Tuple<long, bool>(WVUtilities.StoreDataAsOnbaseSystemDocument(_session, validationReport).ID, hasConsistencyIssues);
            }
            else
            {
                // -1 stands in for the document ID when no report was requested. The findings
                // still stay in the fields for a later fix.
                return new Tuple<long, bool>(-1, hasConsistencyIssues);
            }
        }
        /// <summary>
        /// Only Varchar attributes are compared by length; every other attribute type counts as
        /// compatible. For example, a Varchar attribute with datalength 50 and a catalog length of
        /// 50 passes, while a length of 100 fails.
        /// </summary>
        private bool dbLengthIsCompatibleWithAttributeLength(IAttribute wvAttribute, long charMaxLength)
        {
            if (wvAttribute.Type != AttributeType.Varchar)
                return true;
            return wvAttribute.DataObject.datalength == charMaxLength;
        }
        /// <summary>
        /// Fixes the data base inconsistencies.
        /// </summary>
        /// <param name="applicationID">The application ID.</param>
        /// <returns>
        /// The <see cref="Tuple"/> of OnbaseID and worksPreformed
        /// </returns>
        public override Tuple<long, bool> FixDataBaseInConsistencies(long applicationID, CancellationToken cancellation)
        {
            // Cleared when a step reports partial failure or when any exception escapes. It
            // decides whether the Failure footer is written.
            bool processedWithoutException = true;
            bool correctiveActionPerformed = false;
            StringBuilder logs = new StringBuilder();

            try
            {

                //One issue per time.
                //This is the strategy to follow. Fix the insert issues first and than the delete
                //issues.
                //Why ? If we want to fix a class attribute obsolete mapping along with a new mapping
                //it may lead to data loss.
                //                    


                // For each table missing in db.... create the table.
                bool insertionTableSuccess = true;
                // These starting values are overwritten by the out parameters of the first fix
                // calls.
                bool insertionColumnSuccess = true;
                bool deletionColumnSuccess = true;

                // Tables are created first, so that the later column additions and drops target
                // tables that exist.
                correctiveActionPerformed = FixIssuesForToBeInsertedTableNames(ref logs, cancellation, out insertionTableSuccess);

                // Adds missing columns before dropping extra ones, as the strategy comment above
                // requires.
                if (FixIssuesForToBeInstertedColumnNamesWithCorrespondingTables(ref logs, cancellation, out insertionColumnSuccess))
                {
                    correctiveActionPerformed = true;
                }

                //in this case data should be removed, so we need to make sure to alert user

                if (FixIssuesForToBeDeletedColumnNamesWithCorrespondingTables(ref logs, cancellation, out deletionColumnSuccess))
                {
                    correctiveActionPerformed = true;
                }

                //Fixing to try and find tables that existed in both should have been in this else if
                //but wasn't in the last pass. 
                if (!insertionTableSuccess)
                {
                    // The second table pass goes over every queued name again. Plain tables and
                    // extension views are created only if they are still missing, the
                    // linked-server view is dropped and recreated, and the keys-table loop runs
                    // again.
                    FixIssuesForToBeInsertedTableNames(ref logs, cancellation, out insertionTableSuccess);
                    if (insertionTableSuccess)
                    {
                        if (!deletionColumnSuccess)
                        {
                            FixIssuesForToBeDeletedColumnNamesWithCorrespondingTables(ref logs, cancellation, out deletionColumnSuccess);
                        }
                        if (!insertionColumnSuccess)
                        {
                            FixIssuesForToBeInstertedColumnNamesWithCorrespondingTables(ref logs, cancellation, out insertionColumnSuccess);
                        }
                    }
                }



                // Any step that still failed after the retry makes the whole run count as failed,
                // even if other steps made changes.
                if (!insertionTableSuccess || !deletionColumnSuccess || !insertionColumnSuccess)
                {
                    logs.AppendLine(" Sorry, can not fix some of the issues automatically. Please refer to the validation report and try to fix manually");
                    processedWithoutException = false;
                }

            }
            catch (Exception ex)//Exception occurred while processing/fixing WV database inconsistency issue.
            {
                // Any exception that a fix method does not handle itself ends all remaining steps.
                // Cancellation lands here too, because OperationCanceledException is an Exception.
                logs.AppendLine(String.Format(" Exception:{0} ", ex.Message));
                processedWithoutException = false;
            }

            finally
            {
                // Exactly one footer is written: Failure wins over Success, and No changes were
                // made applies when nothing failed and nothing changed.
                if (!processedWithoutException)
                {
                    logs.AppendLine("=================== Failure =======================");
                }
                else if (correctiveActionPerformed)
                {
                    logs.AppendLine("=================== Success =======================");
                }
                else
                {
                    logs.AppendLine("=================== No changes were made =======================");
                }


                //Storing document as onbase sysdoc. No way to handle non-existance of workview. Serious consequences of not having a sysdoc associated.
                
            }

            // The log is stored outside the try block, so a failure while storing it propagates to
            // the caller.
            return new Tuple<long, bool>(WVUtilities.StoreDataAsOnbaseSystemDocument(_session, logs.ToString()).ID, correctiveActionPerformed);


        }

        /// <summary>
        /// Recreates object-instance views after a column change. For an extension class it
        /// rebuilds the class's own view from the base class and its attributes. For a base class
        /// that is extended, it rebuilds the view of every class that extends it.
        /// </summary>
        private void UpdateExtensionClassView(WVClass wvClass, WVClass baseClass, IAttribute[] baseClassAttributes, IAttribute[] extendedClassAttributes, ref StringBuilder logs)
        {
            IList<rmclass> extendedClasses = null;
            // GetClassType also returns, through extendedClasses, the classes that extend this
            // one. That list is only used in the BaseExtensionClass branch.
            WVClassType classType = WVUtilities.GetClassType(wvClass, new DatabaseContext(this.DataSourceName), out extendedClasses);
            if (classType == WVClassType.ExtensionClass)
            {
                // The view is dropped before it is created, so that the recreated view includes
                // the changed column set.
                Meldanix.Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>().DropWorkViewObjectInstanceView(_session.DataSourceName, wvClass);
                Meldanix.Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>().CreateWorkViewObjectInstanceView(_session.DataSourceName, baseClass, baseClassAttributes, wvClass, extendedClassAttributes);
                logs.AppendLine(String.Format("Attribute to the class{0} is added which is extended class thus updating corresponding View rmObjectInstance{0}. ", wvClass.ID));
            }
            else if (classType == WVClassType.BaseExtensionClass && extendedClasses != null)
            {
                // The helper is fetched but not used in this loop.
                IDataObjectHelper dataObjectHelper = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IDataObjectHelper>();
                foreach (rmclass extClass in extendedClasses)
                {
                    WVClass extWVClass = new WVClass(extClass);
                    IAttribute[] extClassAttributes = GetAllWVAttributesForClass(extWVClass.ID);

                    Meldanix.Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>().DropWorkViewObjectInstanceView(_session.DataSourceName, extWVClass);
                    // Here wvClass acts as the base: extendedClassAttributes, which is the changed
                    // class's attribute list from the caller, is passed as the base attributes,
                    // and each extending class's attributes are read fresh.
                    Meldanix.Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>().CreateWorkViewObjectInstanceView(_session.DataSourceName, wvClass, extendedClassAttributes, extWVClass, extClassAttributes);
                    logs.AppendLine(String.Format("Attribute to the class{0} is added which is  base class for extended class{0}, thus updating corresponding View rmObjectInstance{0}.", extWVClass.ID));
                }
            }
        }
        /// <summary>
        /// Adds one column per queued attribute to its table, then refreshes the related extension
        /// views. It returns whether any column was added; insertionColumnSuccess turns false if
        /// any addition threw.
        /// </summary>
        private bool FixIssuesForToBeInstertedColumnNamesWithCorrespondingTables(ref StringBuilder logs, CancellationToken cancellation, out bool insertionColumnSuccess)
        {
            bool correctiveActionPerformed = false;
            insertionColumnSuccess = true;
            IDataObjectHelper dataObjectHelper = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IDataObjectHelper>();
            foreach (var tup in toBeInstertedColumnNamesWithCorrespondingTables)
            {
                cancellation.ThrowIfCancellationRequested();
                string tableName = tup.Item1;
                ColumnDefinition cd = tup.Item3;
                WVClass wvClass = new WVClass(tup.Item2);
                WVClass extWVClass = null;
                IAttribute[] extClassAttributes = null;
                // A class that extends another needs the base class and its attributes to rebuild
                // its extension view afterwards.
                if (wvClass.ExtendsClassID > 0)
                {
                    extWVClass = new WVClass(_classByClassID.Execute<rmclass>(this.NewDataOperation(), wvClass.ExtendsClassID));
                    extClassAttributes = GetAllWVAttributesForClass(extWVClass.ID);
                }

                // Read before the column is added and passed as the table's current attribute set
                // to AddWorkViewObjectInstanceTableColumns.
                IAttribute[] wvClassAttributes = GetAllWVAttributesForClass(wvClass.ID);

                // The table type decides whether a column can be added. Views are skipped without
                // logging, because their columns come from the underlying tables.
                WVTableType tableType = WVUtilities.GetTableType(tup.Item2, tableName);
                switch (tableType)
                {


                    #region ExtensionView
                    // Extension views are rebuilt by UpdateExtensionClassView rather than altered
                    // directly.
                    case WVTableType.ExtensionView:
                        break;
                    #endregion

                    #region LinkedServerView
                    case WVTableType.LinkedServerView:
                        break;
                    #endregion

                    #region Base External/Association Table AND Extension Table
                    default:
                        // Builds the attribute object for the queued rmattribute so the table
                        // factory can derive the new column from it.
                        IAttribute[] addedAttributes = { new Meldanix.WorkView.Core.Attribute(this.DataSourceName, tup.Item4, dataObjectHelper) };
                        IAttribute[] prevClassAttr = wvClassAttributes;
                        //Adding Column
                        bool addSuccess = true;
                        string exceptionMsg = "";
                        try
                        {
                            // Each column is added in its own call, so one failure does not stop
                            // the remaining columns.
                            Meldanix.Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>().AddWorkViewObjectInstanceTableColumns(_session.DataSourceName, wvClass, prevClassAttr, addedAttributes);
                            correctiveActionPerformed = true;
                        }
                        catch (Exception colExc)
                        {
                            // A failure marks this step unsuccessful for the retry logic in
                            // FixDataBaseInConsistencies, and the message is logged below.
                            addSuccess = false;
                            insertionColumnSuccess = false;
                            exceptionMsg = colExc.Message;

                        }
                        if (addSuccess)
                        {
                            try
                            {
                                // The view refresh runs only after a successful add. Its errors
                                // are ignored so that the column addition still counts.
                                UpdateExtensionClassView(wvClass, extWVClass, extClassAttributes, wvClassAttributes, ref logs);
                            }
                            catch (Exception)
                            {
                                WorkViewUtilities.IgnoreException();
                                //Incase some issue with view creation no need to crash the operation
                            }
                            logs.AppendLine(String.Format("column {0} added successfully to table {1}.", cd.ColumnName, tableName));

                        }
                        else
                        {
                            logs.AppendLine(String.Format("column {0} NOT added to table {1}.", cd.ColumnName, tableName));
                            logs.AppendLine("    " + exceptionMsg);
                        }
                        break;
                        #endregion

                }
            }
            return correctiveActionPerformed;
        }
        /// <summary>
        /// Drops queued extra columns, but only from tables where the column holds no data.
        /// Non-empty columns are logged and left in place and do not count as failures. It returns
        /// whether any column was dropped.
        /// </summary>
        private bool FixIssuesForToBeDeletedColumnNamesWithCorrespondingTables(ref StringBuilder logs, CancellationToken cancellation, out bool deletionColumnSuccess)
        {
            bool correctiveActionPerformed = false;
            deletionColumnSuccess = true;
            IDataObjectHelper dataObjectHelper = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IDataObjectHelper>();
            foreach (var tup in toBeDeletedColumnNamesWithCorrespondingTables)
            {
                cancellation.ThrowIfCancellationRequested();
                string tableName = tup.Item1;
                ColumnDefinition cd = tup.Item3;
                // Data protection rule: a column is dropped only when GetColumnDataCount reports
                // zero for it. Otherwise the request is logged as refused.
                if (GetColumnDataCount(tableName, cd.ColumnName) == 0)
                {
                    WVClass wvClass = new WVClass(tup.Item2);
                    WVClass extWVClass = null;
                    IAttribute[] extClassAttributes = null;
                    if (wvClass.ExtendsClassID > 0)
                    {
                        extWVClass = new WVClass(_classByClassID.Execute<rmclass>(this.NewDataOperation(), wvClass.ExtendsClassID));
                        extClassAttributes = GetAllWVAttributesForClass(extWVClass.ID);
                    }
                    IAttribute[] wvClassAttributes = GetAllWVAttributesForClass(wvClass.ID);

                    // Views are skipped with continue, because dropping a column from a view has
                    // no meaning here.
                    WVTableType tableType = WVUtilities.GetTableType(tup.Item2, tableName);
                    switch (tableType)
                    {

                        #region ExtensionView
                        case WVTableType.ExtensionView:
                            continue;
                        #endregion

                        #region LinkedServerView
                        case WVTableType.LinkedServerView:
                            continue;
                        #endregion

                        #region Base External/Association Table AND Extension Table



                        default:
                            rmattribute attrToDelete = new rmattribute()
                            {
                                attributeid = WVUtilities.GetLastDigitsfromString(cd.ColumnName),
                                attributename = cd.ColumnName,
                                datalength = cd.ColumnLength,
                                datatype = (long)WVUtilities.GetAttributeDataType(cd.DataType, cd.ColumnName)
                            };
                            IAttribute[] deletedAttributes = { new Meldanix.WorkView.Core.Attribute(this.DataSourceName, attrToDelete, dataObjectHelper) };

                            // Fetched again here, and passed to UpdateExtensionClassView as the
                            // attribute set that remains after the drop.
                            IAttribute[] prevClassAttr = GetAllWVAttributesForClass(wvClass.ID);

                            List<IAttribute> currentClassAttributes = new List<IAttribute>();
                            currentClassAttributes.AddRange(prevClassAttr);
                            // The factory receives the class's attributes plus the column being
                            // dropped, describing the table as it is before the drop.
                            currentClassAttributes.AddRange(deletedAttributes);

                            //Deleting column

                            try
                            {
                                // Each column is dropped in its own call, so a failure skips only
                                // that column.
                                Meldanix.Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>().DropWorkViewObjectInstanceTableColumns(_session.DataSourceName, wvClass, currentClassAttributes, deletedAttributes);
                                correctiveActionPerformed = true;
                            }
                            catch (Exception ex)
                            {
                                // The failure is not logged. Only deletionColumnSuccess records
                                // it, and the loop moves on to the next column.
                                deletionColumnSuccess = false;
                                continue;
                            }

                            try
                            {
                                UpdateExtensionClassView(wvClass, extWVClass, extClassAttributes, prevClassAttr, ref logs);
                            }
                            catch (Exception)
                            {
                                WorkViewUtilities.IgnoreException();
                                //Incase some issue with view creation no need to crash the operation
                            }

                            logs.AppendLine(String.Format("column {0},  deleted successfully from table {1}.", cd.ColumnName, tableName));
                            // This break leaves the switch, not the loop, so the next queued
                            // column is still processed.
                            break;
                        #endregion

                    }

                }


                else
                {
                    // A column that still holds data stays queued in the list, and no drop is
                    // attempted for it.
                    logs.AppendLine(String.Format("Can not delete column {0} in table{1} as it is not empty please delete all the data for this table and try again.", cd.ColumnName, tableName));

                }

            }
            return correctiveActionPerformed;
        }
        /// <summary>
        /// Creates every queued table or view according to its table type, then creates the missing
        /// composite-key tables. insertionTableSuccess turns false only when creating a plain table
        /// or an extension view throws.
        /// </summary>
        private bool FixIssuesForToBeInsertedTableNames(ref StringBuilder logs, CancellationToken cancellation, out bool insertionTableSuccess)
        {
            bool correctiveActionPerformed = false;
            insertionTableSuccess = true;
            WVAdminOperationsDataAccess tableOpsChecker = new WVAdminOperationsDataAccess(this.DataSourceName);
            foreach (var tup in toBeInsertedTableNames)
            {
                cancellation.ThrowIfCancellationRequested();

                string tableName = tup.Key;
                rmclass wvclass = tup.Value;
                Meldanix.WorkView.Core.Class wvClass = new Meldanix.WorkView.Core.Class(this.DataSourceName, tup.Value,
                    Meldanix.Common.Core.ServiceProvider.GetRequiredService<IDataObjectHelper>(),
                    Meldanix.Common.Core.ServiceProvider.GetRequiredService<ISecurityResolverFactory>(),
                    Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Data.IObjectDataAccess>());

                // The class's full attribute list, used to define the columns of the new table or
                // view.
                IAttribute[] classAttributesForTable = GetAllWVAttributesForClass(tup.Value.classid);


                // The table type of the queued name picks one of four paths: extension view,
                // linked-server view with attributes, linked-server view without attributes, or a
                // plain table.
                WVTableType tableType = WVUtilities.GetTableType(tup.Value, tableName);

                //Check if the table is an ExtensionView
                if (tableType == WVTableType.ExtensionView)
                {
                    // An extension view combines the base class with this class, so the base class
                    // and its attributes are loaded first.
                    rmclass extendedClass = _classByClassID.Execute<rmclass>(this.NewDataOperation(), tup.Value.extendsclassid);
                    IAttribute[] extendedClassAttributes = GetAllWVAttributesForClass(extendedClass.classid);
                    try
                    {
                        // Creates the view only if it does not already exist, which keeps the
                        // retry pass from failing on views made in the first pass.
                        if (!tableOpsChecker.CheckIfViewExists(tableName))
                        {
                            // use static create view instead of method - fixes view creation for extension classes
                            CreateExtendedInstanceViewQuery createView = new CreateExtendedInstanceViewQuery(extendedClass.classid,
                                tup.Value.classid, classAttributesForTable, this.DataSourceName, true);
                            createView.Execute();
                            correctiveActionPerformed = true;
                        }

                    }
                    catch (Exception exc)
                    {
                        string excMsg = String.Format(" Exception occurred during creation of view {0}: {1} ", tableName, exc.Message);
                        logs.AppendLine(excMsg);
                        ErrorViewerWriter.WriteMessage(excMsg);
                        ErrorViewerWriter.Write(exc, true, null, Microsoft.Extensions.Logging.LogLevel.Error);
                        insertionTableSuccess = false;
                        continue;
                    }
                    logs.AppendLine(String.Format("View {0} Created Successfully.", tableName));


                }
                else if (tableType == WVTableType.LinkedServerView && classAttributesForTable.Count() > 0)
                {
                    //Create external classes with linked servers.
                    if (tableOpsChecker.CheckIfViewExists(tableName))
                    {
                        // A linked-server view that already exists is dropped and recreated rather
                        // than skipped.
                        Meldanix.Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>().DropWorkViewObjectInstanceView(this.DataSourceName, wvClass);
                    }
                    // Gets the foreign-key attribute ID used when the external class is extended,
                    // and passes it to the view creation.
                    long attrID = AddExternalLinkedServerViewColumnQuery.GetFKAttributeIDIfExtended(this.DataSourceName, wvClass);
                    Tuple<string, string> linkedServLinkedServDb = new Tuple<string, string>(wvclass.linkedservername, wvclass.linkedserverdbname);
                    // This call has no local try/catch. A failure propagates to
                    // FixDataBaseInConsistencies, which logs the message and reports Failure.
                    Meldanix.Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>().CreateExternalLinkedServerInstanceView(_session.DataSourceName, wvClass, classAttributesForTable, new IAttribute[0], linkedServLinkedServDb, attrID);
                    correctiveActionPerformed = true;
                    logs.AppendLine(String.Format("View {0} Created Successfully.", tableName));
                }
                else if (tableType == WVTableType.LinkedServerView && classAttributesForTable.Count() == 0)
                {
                    // A linked-server external class with no attributes is only logged. It does
                    // not set insertionTableSuccess to false.
                    logs.AppendLine(String.Format("Can not create view {0},  as linked server external class should atleast have one attribute to create view.", tableName));

                }
                else // Create the Table
                {
                    try
                    {
                        // Creates the table only when it is missing, so the retry pass skips
                        // tables already created.
                        if (!tableOpsChecker.CheckIfTableExists(tableName))
                        {
                            Meldanix.Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>().CreateWorkViewObjectInstanceTable(_session.DataSourceName, wvClass, classAttributesForTable);
                            correctiveActionPerformed = true;
                        }
                    }
                    catch (Exception exc)
                    {
                        string excMsg = String.Format(" Exception occurred while creation of Table {0}:{1} ", tableName, exc.Message);
                        logs.AppendLine(excMsg);
                        ErrorViewerWriter.WriteMessage(excMsg);
                        ErrorViewerWriter.Write(exc, true, null, Microsoft.Extensions.Logging.LogLevel.Error);
                        // Failure marks the step for the retry in FixDataBaseInConsistencies. The
                        // continue skips the success log line.
                        insertionTableSuccess = false;
                        //if table creation fails, do not attempt to add extended class columns.
                        continue;
                    }
                    logs.AppendLine(String.Format("Table {0} Created Successfully.", tableName));

                }
            }
            // Keys tables are created after all queued tables. Their failures are logged, but they
            // do not affect insertionTableSuccess.
            foreach (var tup in this._classesMissingKeyTable)
            {
                var cls = tup.Item1;
                var attrs = tup.Item2;
                WVClass wvClass = new WVClass(cls);

                bool success = true;
                string exceptionMsg = "";
                try
                {
                    // The keys table is built from the class data object and the data objects of
                    // its composite-key attributes only.
                    Meldanix.Common.Core.ServiceProvider.GetRequiredService<IWorkViewTableFactory>().CreateExternalClassKeysTable(_session.DataSourceName, wvClass.DataObject, attrs.Select(x => x.DataObject));
                    correctiveActionPerformed = true;
                }
                catch (Exception colExc)
                {
                    success = false;
                    exceptionMsg = colExc.Message;
                }

                if (success)
                {
                    logs.AppendLine(string.Format("Keys table rmobjectinstance{0}_keys successfully created.", wvClass.ID));


                }
                else
                {
                    logs.AppendLine(string.Format("Keys table rmobjectinstance{0}_keys creation FAILED.", wvClass.ID));
                    logs.AppendLine("    " + exceptionMsg);
                }
            }
            return correctiveActionPerformed;
        }
        /// <summary>
        /// To ensure that the attribute belongs to the correct database table and matches the corresponding database column data type .
        /// </summary>
        /// <param name="wvAttribute">The wv attribute.</param>
        /// <param name="wvClass">The wv class.</param>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="cd">The cd.</param>
        /// <param name="processedAttributesIds">The processed attributes ids.</param>
        /// <returns>
        ///   <c>true</c> if [has consistency issues]; otherwise, <c>false</c>.
        /// </returns>
        private bool PopulateToBeDeletedAttributes(rmattribute wvAttribute, rmclass wvClass, string tableName, ColumnDefinition cd, HashSet<long> processedAttributesIds)
        {
            bool hasConsistencyIssues = false;
            // Tuple.Contains compares item by item using each item's Equals, so the same table,
            // class and column already queued is not queued again.
            var deletedTup = new Tuple<string, rmclass, ColumnDefinition>(tableName, wvClass, cd);
            WVTableType tableType = WVUtilities.GetTableType(wvClass, tableName);
            // A null attribute means the column matches no attribute of the application.
            if (wvAttribute == null && !toBeDeletedColumnNamesWithCorrespondingTables.Contains(deletedTup))
            {
                // Only Extension, Standard and Association tables get column deletions queued.
                // Extra columns in views or any other table type are ignored and not counted as
                // issues.
                switch (tableType)
                {
                    case WVTableType.ExtensionTable:
                    case WVTableType.StandardTable:
                    case WVTableType.AssociationTable:
                        toBeDeletedColumnNamesWithCorrespondingTables.Add(deletedTup);
                        hasConsistencyIssues = true;
                        break;
                }
            }
            else
            {
                // Columns seen through an ExtensionView do not mark the attribute as present. This
                // way a missing column in the underlying extension table is still detected.
                if (!processedAttributesIds.Contains(wvAttribute.attributeid)
                        && tableType != WVTableType.ExtensionView)
                {
                    processedAttributesIds.Add(wvAttribute.attributeid);
                }
            }

            return hasConsistencyIssues;
        }


        /// <summary>
        /// To check and validate all the attributes pertains to the right table.
        /// </summary>
        /// <param name="processedAttributesIds">The processed attributes ids.</param>
        /// <param name="attributes">The attributes.</param>
        /// <param name="classes">The classes.</param>
        /// <param name="classAttributes">The class attributes.</param>
        /// <param name="tableTracker">The table tracker.</param>
        /// <param name="dop">The dop.</param>
        /// <returns>
        ///   <c>true</c> if [has consistency issues]; otherwise, <c>false</c>.
        /// </returns>
        private bool PopulateToBeInsertedAttributes(HashSet<long> processedAttributesIds, List<rmattribute> attributes, List<rmclass> classes, List<rmclassattributes> classAttributes, HashSet<string> tableTracker, DataOperation dop)
        {
            // Returns true when at least one missing column was queued.
            bool hasConsistencyIssues = false;
            DatabaseContext dc = new DatabaseContext(this.DataSourceName);

            // Every attribute ID of the application that was not seen as a column in a non-view
            // table. Except also removes duplicates.
            IEnumerable<long> attrIds = attributes.Select(x => x.attributeid).Except(processedAttributesIds);
            //All the IDs which do not have a corresponding column in the database
            if (attrIds != null)
            {
                foreach (long attrId in attrIds)
                {
                    // The rmattribute row is looked up again for each remaining attribute ID.
                    rmattribute attr = attributes.SingleOrDefault(x => x.attributeid == attrId);
                    Meldanix.Data.DataType columnDataType;
                    // GetColumnInfo gives the expected column name and, through columnDataType,
                    // the Meldanix type. The length comes from the attribute's datalength.
                    ColumnDefinition cd = new ColumnDefinition(WVUtilities.GetColumnInfo(attr, out columnDataType),
                        columnDataType, attr.datalength);
                    // The class is found through the class-attribute mapping. This assumes each
                    // attribute maps to exactly one class in the loaded rows.
                    rmclassattributes classAttr = classAttributes.SingleOrDefault(x => x.attributeid == attrId);
                    rmclass rmclass = classes.SingleOrDefault(x => x.classid == classAttr.classid);

                    WVClassType classType = WVUtilities.GetClassType(rmclass, dc);

                    string objInstanceTableName = String.Format("rmobjectinstance{0}", rmclass.classid);

                    // These class types keep their columns in rmobjectinstance{id}. A column is
                    // queued only if that table appeared in the catalog rows, because missing
                    // tables are handled by the table list instead.
                    if (classType == WVClassType.AssociationClass
                        || classType == WVClassType.StandardClass
                        || classType == WVClassType.BaseExtensionClass
                        || classType == WVClassType.LinkedServerExternalClass
                        )
                    {
                        // tableTracker holds upper-case names, so for class 42 the check looks for
                        // RMOBJECTINSTANCE42. The queued name keeps its lower-case form.
                        if (tableTracker.Contains(objInstanceTableName.ToUpper()))
                        {
                            toBeInstertedColumnNamesWithCorrespondingTables.Add(
                                new Tuple<string, rmclass, ColumnDefinition, rmattribute>(
                                objInstanceTableName, rmclass, cd, attr));
                            hasConsistencyIssues = true;
                            continue;
                        }
                    }
                    // Extension classes keep their own attribute columns in rmobjectinstance_{id},
                    // so that table must exist before a column is queued.
                    if (classType == WVClassType.ExtensionClass)
                    {
                        objInstanceTableName = String.Format("rmobjectinstance_{0}", rmclass.classid);
                        if (tableTracker.Contains(objInstanceTableName.ToUpper()))
                        {
                            toBeInstertedColumnNamesWithCorrespondingTables.Add(
                                new Tuple<string, rmclass, ColumnDefinition, rmattribute>(
                                String.Format("rmobjectinstance_{0}", rmclass.classid),
                                rmclass, cd, attr));
                            hasConsistencyIssues = true;
                        }
                    }
                }
            }
            return hasConsistencyIssues;
        }


        /// <summary>
        /// Queues tables for classes that produced no catalog rows at all. External class types
        /// that are filled by other means get no table queued here.
        /// </summary>
        private bool PopulateToBeInsertedTablesListForClasses(HashSet<long> processedClassIds, List<rmclass> classes)
        {
            bool hasConsistencyIssues = false;
            DatabaseContext dc = new DatabaseContext(this.DataSourceName);

            // Every class ID that CheckDataBaseTableConsistency did not mark as processed,
            // including half-found extension classes, which were added earlier.
            IEnumerable<long> classIds = classes.Select(x => x.classid).Except(processedClassIds);
            //All the IDs which do not have a corresponding column in the database
            if (classIds != null)
            {
                foreach (long classId in classIds)
                {
                    rmclass rClass = classes.SingleOrDefault(x => x.classid == classId);

                    WVClassType classType = WVUtilities.GetClassType(rClass, dc);

                    IAttribute[] attributesForClass = GetAllWVAttributesForClass(rClass.classid);
                    // Classes of these external types are skipped and do not count as issues.
                    if (classType == WVClassType.ODBCExternalClass
                        || classType == WVClassType.UnityScriptFilledExternal
                        || classType == WVClassType.WCFExternalClass
                        || classType == WVClassType.LOBBrokerExternalClass
                        )
                    {
                        // Should process these kind of class types afterwards.
                    }
                    else
                    {
                        // An extension class with neither object found gets both queued. For class
                        // 42 that is rmobjectinstance_42 (the table) and rmobjectinstance42.
                        if (classType == WVClassType.ExtensionClass)
                        {
                            toBeInsertedTableNames.Add(
                                   String.Format("rmobjectinstance_{0}", rClass.classid), rClass);
                        }
                        toBeInsertedTableNames.Add(
                            String.Format("rmobjectinstance{0}", rClass.classid), rClass);
                        hasConsistencyIssues = true;
                    }
                }
            }
            return hasConsistencyIssues;
        }

        /// <summary>
        /// Validate any inconsistency caused due to changing the classes from base external to extension class or vice versa.
        /// </summary>
        /// <param name="previousExtClasses">The previous ext classes.</param>
        /// <param name="processedClassIds">The processed class ids.</param>
        /// <returns></returns>
        private bool PopulateToBeInsertedTablesListForPartialExtendedClasses(Dictionary<long, KeyValuePair<string, rmclass>> previousExtClasses, HashSet<long> processedClassIds)
        {
            // For each extension class that has only one of its two objects, this queues the name
            // of the missing one. It then marks those classes as processed.
            bool hasConsistencyIssues = false;
            // If there is a hanging class that has not been used.
            if (previousExtClasses.Count > 0)
            {
                //Add the table name to tracker so that we can ignore these tables while we do a join with class
                foreach (var item in previousExtClasses.Values)
                {
                    // The stored name is either the formatted rmobjectinstance_{id} for an
                    // extension table, or the upper-cased catalog name for an extension view.
                    string tableName = item.Key;
                    IAttribute[] attributesForClass = GetAllWVAttributesForClass(item.Value.classid);

                    WVTableType tableType = WVUtilities.GetTableType(item.Value, tableName);
                    // The name of the missing counterpart is worked out from the one that was
                    // seen. For class 42, having only rmobjectinstance_42 queues
                    // rmobjectinstance42, and having only the view RMOBJECTINSTANCE42 queues
                    // rmobjectinstance_42.
                    if (tableType == WVTableType.ExtensionTable)
                    {
                        tableName = String.Format("rmobjectinstance{0}", item.Value.classid);
                        tableType = WVTableType.ExtensionView;
                    }
                    else if (tableType == WVTableType.ExtensionView)
                    {
                        tableName = String.Format("rmobjectinstance_{0}", item.Value.classid);
                        tableType = WVTableType.ExtensionTable;
                    }
                    //Now Add the table name to VALID tables as we have got its corresponding class.
                    toBeInsertedTableNames.Add(tableName, item.Value);
                    // Each half-found class is reported as an issue. Adding these IDs to
                    // processedClassIds next keeps PopulateToBeInsertedTablesListForClasses from
                    // queuing them again.
                    hasConsistencyIssues = true;
                }
                // Add the IDs of the processed tables so that the classid does not show up in invalid tables.
                processedClassIds.UnionWith(previousExtClasses.Keys);
            }
            return hasConsistencyIssues;
        }



        /// <summary>
        /// Checks all the tables in dataabase to find any missing table/mismatching table.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="wvClass">The wv class.</param>
        /// <param name="tableTracker">The processed tables.</param>
        /// <param name="previousExtClasses">The previous ext classes.</param>
        /// <param name="extChecker">The ext checker.</param>
        /// <param name="processedClassIds">The processed class ids.</param>
        private void CheckDataBaseTableConsistency(string tableName, rmclass wvClass, HashSet<string> tableTracker, Dictionary<long, KeyValuePair<string, rmclass>> previousExtClasses, Dictionary<long, WVTableType> extChecker, HashSet<long> processedClassIds)
        {
            // Marks classes as processed when their table is found, and pairs up the two objects
            // of an extension class. It does nothing for a table name it has already seen.
            if (!tableTracker.Contains(tableName))
            {
                WVTableType tableType = WVUtilities.GetTableType(wvClass, tableName);
                // The first extension object of a class is remembered as half-found. For an
                // ExtensionTable, the formatted rmobjectinstance_{id} name is stored rather than
                // the catalog name.
                if (WVTableType.ExtensionTable == (tableType) && !extChecker.ContainsKey(wvClass.classid))
                {
                    string objInstanceTableName = String.Format("rmobjectinstance_{0}", wvClass.classid);
                    previousExtClasses.Add(wvClass.classid, new KeyValuePair<string, rmclass>(objInstanceTableName, wvClass));
                    extChecker.Add(wvClass.classid, WVTableType.ExtensionTable);
                }
                else if (WVTableType.ExtensionView == tableType && !extChecker.ContainsKey(wvClass.classid))
                {
                    // The first object is an ExtensionView, so the catalog table name is stored as
                    // half-found.
                    previousExtClasses.Add(wvClass.classid, new KeyValuePair<string, rmclass>(tableName, wvClass));
                    extChecker.Add(wvClass.classid, WVTableType.ExtensionView);
                }
                else if ((WVTableType.ExtensionView == tableType
                    && extChecker[wvClass.classid] == WVTableType.ExtensionTable)
                    || (WVTableType.ExtensionTable == tableType
                    && extChecker[wvClass.classid] == WVTableType.ExtensionView)
                    )
                {
                    // The second, opposite object completes the pair. The class is then no longer
                    // half-found and counts as processed. The extChecker indexer is only reached
                    // once an earlier branch has failed because the key is present.
                    previousExtClasses.Remove(wvClass.classid);
                    processedClassIds.Add(wvClass.classid);
                }
                else if (!processedClassIds.Contains(wvClass.classid)
                        && tableType != WVTableType.ExtensionTable
                        && tableType != WVTableType.ExtensionView)
                {
                    // Non-extension tables mark their class as processed the first time they are
                    // seen.
                    processedClassIds.Add(wvClass.classid);
                }
                // Recorded last, so this method runs once per upper-case table name, and the
                // attribute check can later see which tables exist.
                tableTracker.Add(tableName);
            }
        }


        /// <summary>
        /// Populates the class attributes data object from the aggregate data object.
        /// </summary>
        /// <param name="classes">The classes.</param>
        /// <param name="attributes">The attributes.</param>
        /// <param name="classAttributes">The class attributes.</param>
        /// <param name="agDobjList">The ag dobj list.</param>
        /// <returns></returns>
        private List<string> PopulateClassAttributesDataObject(List<rmclass> classes, List<rmattribute> attributes, List<rmclassattributes> classAttributes, IEnumerable<AggregateDataObject> agDobjList)
        {
            // One entry per distinct class, with a second entry for classes that extend another.
            // For example, class 42 with extendsclassid 7 adds rmobjectinstance42 and
            // rmobjectinstance_42.
            List<string> tableNames = new List<string>();
            foreach (AggregateDataObject item in agDobjList)
            {
                // Each joined row carries one attribute, one class and one class-attribute
                // mapping. Rows from the left outer joins can have no attribute, so only attribute
                // IDs above 0 are kept.
                rmattribute attribute = item.GetDataObject<rmattribute>();
                
                // An attribute is added only once, however many rows repeat it.
                if (attributes != null && !attributes.Exists(x => x.attributeid == attribute.attributeid)
                    && attribute.attributeid > 0)
                {

                    attributes.Add(attribute);
                }

                //Populate classes
                rmclass wvClass = item.GetDataObject<rmclass>();
                // A class is added once, and its table names are added together with it, so the
                // name list has no duplicates.
                if (wvClass != null && !classes.Exists(x => x.classid == wvClass.classid)
                    && wvClass.classid > 0)
                {
                    tableNames.Add(String.Format("rmobjectinstance{0}", wvClass.classid));
                    //Bug/Feature 9935545 
                    //For extended class objects we need to check both table that refer extension class and where the instance objects are stored.
                    if (wvClass.extendsclassid > 0)
                    {
                        tableNames.Add(String.Format("rmobjectinstance_{0}", wvClass.classid));
                    }
                    classes.Add(wvClass);

                }
                //Class attributes

                rmclassattributes classAttribute = item.GetDataObject<rmclassattributes>();
                // A mapping is kept once per distinct attribute and class pair, and only when the
                // row's attribute ID and class ID are both above 0.
                if (classAttribute != null && !classAttributes.Exists(x => x.attributeid == classAttribute.attributeid && x.classid == classAttribute.classid)
                    && attribute.attributeid > 0 && wvClass.classid > 0)
                {
                    classAttributes.Add(classAttribute);
                }
            }
            return tableNames;
        }

        /// <summary>
        /// Builds the WV validation query. Database provider independent
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="tableNames">The table names.</param>
        /// <returns></returns>
        private string buildWVValidationQuery(DatabaseProvider type, List<string> tableNames)
        {
            // Builds a catalog query for the given tables. Callers pass at least one name, because
            // the trailing comma is removed at the end.
            StringBuilder buffer = new StringBuilder(2000);

            // SQL Server table names are matched as given, through INFORMATION_SCHEMA.COLUMNS.
            if (type == DatabaseProvider.SQLServer)
            {
                buffer.Append("SELECT TABLE_NAME, COLUMN_NAME, DATA_TYPE, ");
                buffer.Append("CHARACTER_MAXIMUM_LENGTH ");
                buffer.Append("FROM INFORMATION_SCHEMA.COLUMNS ");
                // The common instance columns activestatus, objectinstanceid, revisionid,
                // revisionby and revisiondate are excluded, so they are never reported as extra.
                buffer.Append("WHERE  COLUMN_NAME <> 'activestatus' AND  COLUMN_NAME <> 'objectinstanceid' AND  COLUMN_NAME <> 'revisionid' AND COLUMN_NAME <> 'revisionby' AND COLUMN_NAME <> 'revisiondate' AND TABLE_NAME IN (");
                foreach (string tableName in tableNames)
                {
                    buffer.Append("'");
                    // Single quotes are doubled so that a table name is read as a string literal.
                    buffer.Append(tableName.Replace("'", "''"));
                    buffer.Append("'");
                    buffer.Append(",");
                }
            }
            else if (type == DatabaseProvider.Oracle)
            {
                // Oracle reads from ALL_TAB_COLS and uses DATA_LENGTH as the length column.
                buffer.Append("SELECT TABLE_NAME, COLUMN_NAME, DATA_TYPE, ");
                buffer.Append("DATA_LENGTH ");
                buffer.Append("FROM ALL_TAB_COLS ");
                buffer.Append("WHERE  COLUMN_NAME <> 'ACTIVESTATUS' AND  COLUMN_NAME <> 'OBJECTINSTANCEID' AND  COLUMN_NAME <> 'REVISIONID' AND COLUMN_NAME <> 'REVISIONBY' AND COLUMN_NAME <> 'REVISIONDATE' AND TABLE_NAME IN (");
                foreach (string tableName in tableNames)
                {
                    buffer.Append("'");
                    // Oracle stores unquoted identifiers in upper case, so the names are
                    // upper-cased to match.
                    buffer.Append(tableName.ToUpperInvariant().Replace("'", "''"));
                    buffer.Append("'");
                    buffer.Append(",");
                }
            }
            // Removes the last comma before closing the IN list. For names a and b, ('a','b',
            // becomes ('a','b').
            buffer.Remove(buffer.Length - 1, 1);
            buffer.Append(")");

            return buffer.ToString();
        }
        /// <summary>
        /// Creates a WorkView validation report of all the inconsistencies found by the algorithm.
        /// </summary>
        /// <param name="keyCollection">The key collection.</param>
        /// <param name="toBeDeletedColumnNamesWithCorrespondingTables">The column names to be deleted with corresponding tables.</param>
        /// <param name="toBeInstertedColumnNamesWithCorrespondingTables">The column names to be inserted with corresponding tables.</param>
        /// <returns></returns>
        private string generateValidationReport(Dictionary<string, rmclass>.KeyCollection keyCollection,
            List<Tuple<string, rmclass, ColumnDefinition>> toBeDeletedColumnNamesWithCorrespondingTables,
            List<Tuple<string, rmclass, ColumnDefinition, rmattribute>> toBeInstertedColumnNamesWithCorrespondingTables
            )
        {
            // Writes three sections in a fixed order, each closed by a dashed separator, even when
            // a section is empty.
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("===== WorkView DataBase Consistency Report =====");
            sb.AppendLine("Following Tables/Views are missing from the database and should be inserted to maintain database consistency:");
            // Plain tables and views appear together under one heading, one name per line,
            // followed by the keys tables.
            foreach (var item in toBeInsertedTableNames.Keys)
            {
                sb.AppendLine(item);
            }
            foreach (var item in _classesMissingKeyTable)
            {
                // For class 42 this writes rmObjectInstance42_keys (Composite key table).
                sb.AppendFormat("rmObjectInstance{0}_keys (Composite key table)\n", item.Item1.classid);
            }

            sb.AppendLine("-------------------------------------------");

            sb.AppendLine("Following Columns do not have a corresponding attribute in the database and should be deleted to maintain database consistency:");

            // Each line has the form column:[DataType->type, Length->n, TableName->table], built
            // from the queued column definition.
            foreach (var item in this.toBeDeletedColumnNamesWithCorrespondingTables)
            {
                sb.AppendLine(String.Format("{0}:[DataType->{1}, Length->{2}, TableName->{3}]", item.Item3.ColumnName, item.Item3.DataType, item.Item3.ColumnLength, item.Item1));
            }
            sb.AppendLine("-------------------------------------------");

            sb.AppendLine("Following Columns are missing from Tables in the database and should be inserted to maintain database consistency:");

            foreach (var item in this.toBeInstertedColumnNamesWithCorrespondingTables)
            {
                sb.AppendLine(String.Format("{0}:[DataType->{1}, Length->{2}, TableName->{3}]", item.Item3.ColumnName, item.Item3.DataType, item.Item3.ColumnLength, item.Item1));
            }
            sb.AppendLine("-------------------------------------------");
            return sb.ToString();
        }
        /// <summary>
        /// Writes one line for a composite-key issue. The two ref flags make sure each header is
        /// printed only once.
        /// </summary>
        private void appendKeysIssueToValidationReportAdditionalInfo(StringBuilder sb, string className, string attrName, IssueType issueType, ref bool firstIssue, ref bool newTable)
        {
            // The section header is written before the first key issue of the whole validation,
            // because the caller passes the same report flag for every class.
            if (firstIssue == true)
            {
                sb.AppendLine("-------------------------------------------");
                sb.AppendLine("Following External Class Composite Keys Tables have consistency issues:");
                firstIssue = false;
            }

            // The class header is written before the first issue of each keys table. The caller
            // resets newTable to true for each class.
            if (newTable)
            {
                sb.AppendLine("-------------------------------------------");
                sb.AppendLine("  Class - " + className);
                newTable = false;
            }
                // Each issue line starts with the attribute or column name, and the sentence for
                // its IssueType follows.
                sb.Append("    " + attrName + " ");
            switch (issueType)
            {
                case IssueType.Extra:
                    sb.AppendLine("exists in the database table but does NOT match an index attribute.");
                    break;
                case IssueType.Missing:
                    sb.AppendLine("does not exist in the database table but is a required index attribute.");
                    break;
                case IssueType.MisMatch:
                    sb.AppendLine("has a type/length mismatch between database and index attribute definition.");
                    break;
            }

        }
        /// <summary>
        /// Only sets the disposed flag. No resources are released here, and any later call returns
        /// at once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            if (disposed)
                return;

            disposed = true;
        }
    }
}
