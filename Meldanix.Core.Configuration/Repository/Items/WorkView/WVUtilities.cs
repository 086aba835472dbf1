/*
 * Gathers static helpers for reading and saving WorkView configuration: classifying classes and
 * their tables, translating between column type strings, storage data types and attribute types,
 * and building SQL text fragments. Several methods rewrite stored IDs through a SaveContext's
 * AllocateIDIfRequired, so attribute data addresses and mapping XML end up pointing at the IDs in
 * force for the current save. The GetClassType overloads share one decision order. A nonzero
 * extends-class ID means an extension class. Otherwise, finding classes that extend this one means
 * a base extension class. Failing both, the first set flag in a fixed order decides, falling back
 * to a standard class. The class keeps no state of its own; security caching is forwarded to
 * WVRepositoryItemBase.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using FenteLor;
using System.Text.RegularExpressions;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Extensions;
using Meldanix.Integrations;
using System.Xml;
using Meldanix.Common;
using System.Linq;
using System.Globalization;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix;
using Meldanix.Logging;
using Meldanix.Data.StaticQuery;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView;
using Meldanix.Core.Configuration.Repository.Data;

namespace Meldanix.Core.Configuration.Repository.Items.WorkView
{
    using AttributeType = Meldanix.WorkView.AttributeType;
    #region WVUtilities
    /// <summary>
    /// <para>Utility class used to aggregate useful WorkView methods related to the WorkView ConfigurationRepositoryDataAccess layer.</para>
    /// </summary>
    public static class WVUtilities
    {
        /// <summary>
        /// Only forwards to the security entry cache kept by WVRepositoryItemBase, so whatever that
        /// cache holds is dropped for every data source it covers.
        /// </summary>
        internal static void ClearRepositorySecurityEntries()
        {
            WVRepositoryItemBase.ClearRepositorySecurityEntries();
        }

        internal static void AddSecurityEntryToCache(string dataSourceName, Meldanix.Data.DataObject entry)
        {
            // The entry is cast with as, so a data object that is not an rmusergobject reaches the
            // cache as null; a new data access object is built for the named data source on each
            // call.
            WVRepositoryItemBase.AddSecurityEntryToCache(new WVRepositoryDataAccess(dataSourceName), entry as FenteLor.rmusergobject);
        }

        /// <summary>
        /// Builds an unsaved attribute row for an association class; nothing is written here, and
        /// the caller is responsible for persisting it.
        /// </summary>
        internal static rmattribute CreateAssociationClassAttribute(string attributeName, string dataSourceName, long relatedClassID)
        {
            rmattribute attr = new rmattribute();

            // Each call draws a fresh key from the generator for the attribute table's lowercased
            // name, so calling this twice for the same name yields two different attribute IDs.
            long key = KeyGenerator.GenerateKey<rmkey>(dataSourceName,
                TableDefinitionManager.GetTableDefinition<rmattribute>(false).TableName.ToLower());

            attr.attributeid = key;
            // The display name and the stored attribute name are set to the same text.
            attr.displayname = attr.attributename = attributeName;
            // The match is case-sensitive, so only the exact two sequence names take this branch;
            // they get a Number type and no related class, while every other name becomes a
            // reference to relatedClassID.
            if (attributeName.Equals("sequence1ID") || attributeName.Equals("sequence2ID"))
            {
                //sequence ID are varchar, YOU MUST UPDATE ON COMMIT.
                attr.datatype = (long)AttributeType.Number;
            }
            else
            {
                attr.relatedclassid = relatedClassID;
                // Marks the reference as requiring an existing parent row in the related class.
                attr.bparentmustexist = 1;
            }
            return attr;
        }

        /// <summary>
        /// Given a class containing meta-data, fetches the name of the database table that the specified class refers to
        /// <para>
        /// Avoid using this method because this is prone to database changes.. 
        /// </para>
        /// </summary>
        /// <param name="wvClass"></param>
        /// <returns></returns>
        internal static string GetWVClassTableName(DataObjectContainer.WVClass wvClass)
        {
            // Any positive extends-class ID inserts an underscore: class 42 extending class 5 maps
            // to "rmobjectinstance_42", while a plain class 42 maps to "rmobjectinstance42".
            // GetTableType relies on that underscore.
            if (wvClass.ExtendsClassID > 0)
            {
                return "rmobjectinstance_" + wvClass.ID.ToString();
            }

            return "rmobjectinstance" + wvClass.ID.ToString();
        }

        internal static DataObjectContainer.WVTableType GetTableType(FenteLor.rmclass wvClass, string tableName)
        {
            // Passing a null context means the class type is decided from the extends ID and flags
            // alone, with no database query.
            switch (GetClassType(wvClass, null))
            {
                case DataObjectContainer.WVClassType.ExtensionClass:
                    {
                        // For an extension class, a name containing an underscore is the
                        // extension's own table, and one without is the view over it.
                        if (tableName.Contains("_"))
                        {
                            return DataObjectContainer.WVTableType.ExtensionTable;
                        }

                        return DataObjectContainer.WVTableType.ExtensionView;
                    }
                case DataObjectContainer.WVClassType.AssociationClass:
                    {
                        // Association and standard classes own only underscore-free tables; an
                        // underscored name for either yields None.
                        if (!tableName.Contains("_"))
                        {
                            return DataObjectContainer.WVTableType.AssociationTable;
                        }
                        else
                        {
                            return DataObjectContainer.WVTableType.None;
                        }
                    }
                case DataObjectContainer.WVClassType.StandardClass:
                    {
                        if (!tableName.Contains("_"))
                        {
                            return DataObjectContainer.WVTableType.StandardTable;
                        }
                        else
                        {
                            return DataObjectContainer.WVTableType.None;
                        }
                    }
                case DataObjectContainer.WVClassType.LinkedServerExternalClass:
                    {
                        // A linked-server class maps only an underscore-free name to its view; an
                        // underscored name breaks out and falls through to None.
                        if (!(tableName.Contains("_")))
                        {
                            return DataObjectContainer.WVTableType.LinkedServerView;
                        }

                        break;
                    }
            }

            // Every class type without a case above, such as ODBC, script-filled, custom-program
            // or broker-sourced classes, also ends here with None.
            return DataObjectContainer.WVTableType.None;
        }
     
        internal static DataObjectContainer.WVClassType GetClassType(FenteLor.rmclass wvClass, Meldanix.Data.DatabaseContext dbContext)
        {
            DataObjectContainer.WVClassType type = DataObjectContainer.WVClassType.None;
            bool bClassTypeIsDetermined = false;

            // Extension status is checked first and wins over any flag, so an extension class is
            // never reported as external even if external flags are set.
            if (wvClass.extendsclassid != 0)
            {
                type = DataObjectContainer.WVClassType.ExtensionClass;
                bClassTypeIsDetermined = true;
            }
            else if (dbContext != null)
            {
                
                // The query runs only when the class extends nothing and a context was supplied;
                // it selects rmclass rows whose extendsclassid equals this class's ID.
                IQuery targetExtQuery =
                    Select.Columns(rmclass.Columns.All).
                    From<rmclass>().Where.Column(rmclass.Columns.EXTENDSCLASSID).Equals.ConstantValue(wvClass.classid).EndQuery;
                
                long extCount = dbContext.ExecuteCount(targetExtQuery);
                // Any extending row makes this a base extension class, which, like an extension
                // class, skips the flag checks.
                if (extCount > 0)
                {
                    type = DataObjectContainer.WVClassType.BaseExtensionClass;
                    bClassTypeIsDetermined = true;
                }
            }
            if (!bClassTypeIsDetermined)
            {
                // The flags are tested in this fixed order and the first set one wins. For
                // example, a class with both ODBCSource and LOBBrokerSource set is reported as an
                // ODBC external class.
                if (FlagUtility.IsFlagSet(wvClass.flags, ClassFlags.ExternalLinkedServer))
                {
                    type = DataObjectContainer.WVClassType.LinkedServerExternalClass;
                }
                else if (FlagUtility.IsFlagSet(wvClass.flags, ClassFlags.ODBCSource))
                {
                    type = DataObjectContainer.WVClassType.ODBCExternalClass;
                }
                else if (FlagUtility.IsFlagSet(wvClass.flags, ClassFlags.UnityScriptFilled))
                {
                    type = DataObjectContainer.WVClassType.UnityScriptFilledExternal;
                }
                    else if (FlagUtility.IsFlagSet(wvClass.flags, ClassFlags.ViaCustomProgram))
                {
                    type = DataObjectContainer.WVClassType.WCFExternalClass;
                }
                else if (FlagUtility.IsFlagSet(wvClass.flags, ClassFlags.LOBBrokerSource))
                {
                    type = DataObjectContainer.WVClassType.LOBBrokerExternalClass;
                }
                else
                {
                    // A class with none of the five flags set is a standard class.
                    type = DataObjectContainer.WVClassType.StandardClass;
                }
            }
            return type;
        }

        internal static DataObjectContainer.WVClassType GetClassType(Meldanix.Core.Configuration.Repository.Items.WorkView.DataObjectContainer.WVClass wvClass, Meldanix.Data.DatabaseContext dbContext, out IList<rmclass> classInfoList)
        {
            DataObjectContainer.WVClassType type = DataObjectContainer.WVClassType.None;
            // The list stays null when the class is an extension or no context is given. It is an
            // empty list when the query ran and found nothing.
            classInfoList = null;
            bool bClassTypeIsDetermined = false;

            if (wvClass.ExtendsClassID != 0)
            {
                type = DataObjectContainer.WVClassType.ExtensionClass;
                bClassTypeIsDetermined = true;
            }
            else if (dbContext != null)
            {
                
                IQuery targetExtQuery =
                    Select.Columns(rmclass.Columns.All).
                    From<rmclass>().Where.Column(rmclass.Columns.EXTENDSCLASSID).Equals.ConstantValue(wvClass.ID).EndQuery;
                // Unlike the rmclass overload, this one materialises the extending rows instead of
                // just counting them, so callers get them back through classInfoList.
                classInfoList = dbContext.Execute(targetExtQuery).Select(x => x.GetDataObject<FenteLor.rmclass>()).ToList();
                if (classInfoList.Count() > 0)
                {
                    type = DataObjectContainer.WVClassType.BaseExtensionClass;
                    bClassTypeIsDetermined = true;
                }

            }
            if (!bClassTypeIsDetermined)
            {
                if (FlagUtility.IsFlagSet(wvClass.Flags, ClassFlags.ExternalLinkedServer))
                {
                    type = DataObjectContainer.WVClassType.LinkedServerExternalClass;
                }
                else if (FlagUtility.IsFlagSet(wvClass.Flags, ClassFlags.ODBCSource))
                {
                    type = DataObjectContainer.WVClassType.ODBCExternalClass;
                }
                else if (FlagUtility.IsFlagSet(wvClass.Flags, ClassFlags.UnityScriptFilled))
                {
                    type = DataObjectContainer.WVClassType.UnityScriptFilledExternal;
                }
                else if (FlagUtility.IsFlagSet(wvClass.Flags, ClassFlags.ViaCustomProgram))
                {
                    type = DataObjectContainer.WVClassType.WCFExternalClass;
                }
                else if (FlagUtility.IsFlagSet(wvClass.Flags, ClassFlags.LOBBrokerSource))
                {
                    type = DataObjectContainer.WVClassType.LOBBrokerExternalClass;
                }
                else
                {
                    type = DataObjectContainer.WVClassType.StandardClass;
                }
            }
            return type;
        }


        internal static DataObjectContainer.WVClassType GetClassType(Meldanix.Core.Configuration.Repository.Items.WorkView.DataObjectContainer.WVClass wvClass, Meldanix.Data.DatabaseContext dop)
        {
            // Delegates to the rmclass overload using the wrapped data object, so no list of
            // extending classes is returned.
            return WVUtilities.GetClassType(wvClass.DataObject, dop);
        }

        /// <summary>
        /// Matches the other overloads, but reads extending classes through the repository data
        /// access rather than a database context, and adds classes allocated earlier in the same
        /// save.
        /// </summary>
        internal static DataObjectContainer.WVClassType GetClassType(Meldanix.Core.Configuration.Repository.Items.WorkView.DataObjectContainer.WVClass wvClass, Meldanix.Core.Configuration.Repository.Data.WVRepositoryDataAccess dataAccess, SaveContext context, out IList<rmclass> classInfoList)
        {
            DataObjectContainer.WVClassType type = DataObjectContainer.WVClassType.None;
            bool bClassTypeIsDetermined = false;
            classInfoList = null;

            if (wvClass.ExtendsClassID != 0)
            {
                type = DataObjectContainer.WVClassType.ExtensionClass;
                bClassTypeIsDetermined = true;
            }
            else
            {
                // This lookup runs whenever the extends ID is zero; there is no null check that
                // skips it, so dataAccess and context must both be supplied.
                classInfoList = dataAccess.GetWVConfigurationObjectByIDList<rmclass>(rmclass.Columns.EXTENDSCLASSID, wvClass.ID);
                // Classes created during this save that extend this one are not yet in storage, so
                // they are merged in unless a row with the same class ID is already listed.
                foreach (Meldanix.Core.Configuration.Repository.Items.WorkView.DataObjectContainer.WVClass cls in context.AllocatedWVClasses.Where(x => x.ExtendsClassID == wvClass.ID))
                {
                    // SingleOrDefault throws InvalidOperationException if the list already holds
                    // two rows with the same class ID.
                    if (classInfoList.SingleOrDefault(x => x.classid == cls.ID) == null) //Has relations on the newly extended classes.. 
                    {
                        classInfoList.Add(cls.ClassDbObject);
                    }
                }

                // The count covers both stored and newly allocated extending classes, so a base
                // class whose only extension is new in this save is still reported as a base
                // extension class.
                if (classInfoList.Count > 0)
                {
                    type = DataObjectContainer.WVClassType.BaseExtensionClass;
                    bClassTypeIsDetermined = true;
                }
            }
            if (!bClassTypeIsDetermined)
            {
                if (FlagUtility.IsFlagSet(wvClass.Flags, ClassFlags.ExternalLinkedServer))
                {
                    type = DataObjectContainer.WVClassType.LinkedServerExternalClass;
                }
                else if (FlagUtility.IsFlagSet(wvClass.Flags, ClassFlags.ODBCSource))
                {
                    type = DataObjectContainer.WVClassType.ODBCExternalClass;
                }
                else if (FlagUtility.IsFlagSet(wvClass.Flags, ClassFlags.UnityScriptFilled))
                {
                    type = DataObjectContainer.WVClassType.UnityScriptFilledExternal;
                }
                else if (FlagUtility.IsFlagSet(wvClass.Flags, ClassFlags.ViaCustomProgram))
                {
                    type = DataObjectContainer.WVClassType.WCFExternalClass;
                }
                else if (FlagUtility.IsFlagSet(wvClass.Flags, ClassFlags.LOBBrokerSource))
                {
                    type = DataObjectContainer.WVClassType.LOBBrokerExternalClass;
                }
                else
                {
                    type = DataObjectContainer.WVClassType.StandardClass;
                }
            }
            return type;
        }

        internal static long GetLastDigitsfromString(string str)
        {
            // Splits on every run of non-digits and parses the last piece: "attr12x345" splits
            // into "", "12", "345" and returns 345. A string ending in a non-digit leaves an empty
            // last piece, and Convert.ToInt64 then throws FormatException.
            string[] nums = Regex.Split(str, @"\D+");
            return Convert.ToInt64(nums[nums.Length - 1]);
        }

        public static string GetColumnInfo(rmattribute attribute, out DataType dbDataType)
        {
            // The column name is the attribute's prefix followed by its ID, and the storage type
            // is handed back through dbDataType.
            String prefix = attribute.AttributePrefix();
            dbDataType = attribute.AttributeDataType();

            return prefix + attribute.attributeid.ToString();
        }

        internal static AttributeType GetAttributeDataType(DataType dbType, string columnName)
        {
            // Maps a storage type back to an attribute type. For Money, Float, Memo and DateTime
            // this is the inverse of GetMeldanixDataType(AttributeType); for example, Float maps
            // back to SmallInt.
            switch (dbType)
            {
               
                // Several attribute types share Byte storage, so the column name's prefix,
                // compared case-insensitively, picks among them.
                case DataType.Byte:
                    {
                        //Account for the BYTE at the end of the meta-data key column names 
                        if (columnName.StartsWith("mk", true, CultureInfo.InvariantCulture))
                        {
                            return AttributeType.MultiKeyword;
                        }

                        if (columnName.StartsWith("ft", true, CultureInfo.InvariantCulture))
                        {
                            return AttributeType.FloatJulian;
                        }

                        if (columnName.StartsWith("fk", true, CultureInfo.InvariantCulture))
                        {
                            return AttributeType.FileTypeGroupKeyword;
                        }

                        if (columnName.StartsWith("dk", true, CultureInfo.InvariantCulture))
                        {
                            return AttributeType.Currency;
                        }
                        // A Byte column without one of the four prefixes is treated as a plain
                        // Number.
                        return AttributeType.Number;
                    }
                case DataType.Memo:
                    return AttributeType.Memo;
                case DataType.DateTime:
                    return AttributeType.Date;
                case DataType.Money:
                    return AttributeType.Real;
                case DataType.Float:
                    return AttributeType.SmallInt;
                case DataType.Decimal:
                    return AttributeType.LongInt;
                // Storage types with no case here, such as Char, Numeric20 or NotDefined, throw
                // NotImplementedException.
                default:
                    throw new NotImplementedException();
            }
        }

        public static bool BackedByDBTable(this DataObjectContainer.WVClassType classType)
        {
            // True for the association, extension, base extension and standard class types; every
            // external or unknown type gives false.
            return ((classType == DataObjectContainer.WVClassType.AssociationClass) || (classType == DataObjectContainer.WVClassType.ExtensionClass) || (classType == DataObjectContainer.WVClassType.BaseExtensionClass) || (classType == DataObjectContainer.WVClassType.StandardClass));
        }

        internal static DataType GetMeldanixDataType(string dataType)
        {
            //Crystal return "number(20,0)" when querying for rmobjectinstance columns on an Oracle DB.. 
            string type = dataType.Trim().ToLower();
            
            // Exact matches are tried first on the trimmed, lowercased text, so " NVARCHAR "
            // becomes "nvarchar" and maps to Memo.
            switch (type)
            {
                case "date":
                    return DataType.DateTime;
                case "datetime":
                    return DataType.DateTime;
                case "float":
                    return DataType.Float;
                case "float(63,0)":
                    return DataType.Float;
                case "number(38,0)":
                    return DataType.Byte;
                case "number(15,2)":
                    return DataType.Money;
                case "numeric(15,2)":
                    return DataType.Money;
                case "number(20,0)":
                    return DataType.Numeric20;
                case "bigint":
                    return DataType.Byte;
                case "number":
                    return DataType.Byte;
                case "int":
                    return DataType.Byte;
                case "integer":
                    return DataType.Byte;
                case "ntext":
                    return DataType.Memo;
                case "nvarchar":
                    return DataType.Memo;
                case "text":
                    return DataType.Memo;
                case "varchar":
                    return DataType.Memo;
                case "char":
                    return DataType.Memo;
                case "nchar":
                    return DataType.Memo;
                case "money":
                    return DataType.Money;
                case "numeric":
                    return DataType.Money;
                case "double":
                    return DataType.Float;
                case "decimal":
                    return DataType.Decimal;
                case "undefined":
                    return DataType.NotDefined;
                default:
                    {
                        // Substring checks run in this order only when there was no exact match.
                        // "nvarchar(50)" contains "varchar" and becomes Memo before the char test
                        // is reached.
                        if ((type.Contains("nclob")) || (type.Contains("clob")) || (type.Contains("varchar")) || (type.Contains("nvarchar")) || (type.Contains("text")))
                        {
                            return DataType.Memo;
                        }
                        // A sized char type such as "char(10)" maps to Char, whereas bare "char"
                        // or "nchar" matched exactly above and map to Memo.
                        if ((type.Contains("nchar")) || (type.Contains("char")))
                        {
                            return DataType.Char;
                        }
                        else if ((type.Contains("number")) || (type.Contains("decimal")))
                        {
                            // Sized numeric types such as "number(10,2)" or "decimal(18,4)" map to
                            // Decimal; any text matching none of these rules throws
                            // NotImplementedException.
                            return DataType.Decimal;
                        }
                        else
                        {
                            throw new NotImplementedException();
                        }
                    }
            }
        }

        internal static string GetDateFormatString(string dataSourceName, string value)
        {
            string nPrefix = "";

            SystemProperties properties = SystemProperties.GetSystemProperties(dataSourceName);
            // The N prefix is computed for every provider but is only used in the non-Oracle
            // branch below.
            if (properties != null && properties.UseUnicode)
            {
                nPrefix = "N";
            }

            // Oracle values go through the to_date conversion; every other provider gets a plain
            // quoted literal.
            if (OnBaseDatabase.GetDatabaseProvider(dataSourceName.Trim()) == DatabaseProvider.Oracle)
            {
                value = checkAndEscapeStringValue(value);
                DateTime time;
                // Text that does not parse as a date is returned escaped but with no quotes or
                // to_date wrapper.
                if (DateTime.TryParse(value, out time))
                {
                    // The parsed date is rewritten in the invariant general format, month first,
                    // and then wrapped in to_date. The format mask is chosen by whether the text
                    // contains an AM or PM marker.
                    value = time.ToString("G", CultureInfo.InvariantCulture);
                    if (value.Contains("AM", StringComparison.InvariantCultureIgnoreCase))
                        value = String.Format("to_date('{0}','mm/dd/yyyy:hh:mi:ssam')", value);
                    else if (value.Contains("PM", StringComparison.InvariantCultureIgnoreCase))
                        value = String.Format("to_date('{0}','mm/dd/yyyy:hh:mi:sspm')", value);
                    else
                        value = String.Format("to_date('{0}','mm/dd/yyyy:hh24:mi:ss')", value);
                }
            }
            else
            {
                // Gives a quoted string literal, e.g. it's becomes N'it''s' when the data source
                // uses Unicode, or 'it''s' otherwise.
                value = String.Format("{1}'{0}'", checkAndEscapeStringValue(value), nPrefix);
            }

            return value;

        }

        //check and escape a single quote so an exception can be avoided.
        private static string checkAndEscapeStringValue(string value)
        {
            // Doubles every single quote so the text can sit inside a quoted SQL literal, e.g. a'b
            // becomes a''b. The value must not be null; BuildUpdateTableQuery substitutes an empty
            // string before calling.
            if (value.IndexOf('\'') != -1)
            {
                return value.Replace("'", "''");
            }
            return value;
        }


        internal static DataType GetMeldanixDataType(AttributeType dataType)
        {
            switch (dataType)
            {
                // Money, Float, Memo and DateTime are the storage types that
                // GetAttributeDataType(DataType) turns back into Real, SmallInt, Memo and Date.
                case AttributeType.Real:
                    return DataType.Money;
                case AttributeType.SmallInt:
                    return DataType.Float;
                case AttributeType.Date:
                case AttributeType.Time:
                    return DataType.DateTime;
                case AttributeType.Memo:
                    return DataType.Memo;
                
                // The number and keyword-style attribute types share Byte storage, and so does any
                // attribute type not listed here; GetAttributeDataType can only tell them apart by
                // column prefix.
                case AttributeType.Number:
                case AttributeType.MultiKeyword:
                case AttributeType.FileTypeGroupKeyword:
                case AttributeType.Currency:
                case AttributeType.FloatJulian:
                default:
                    return DataType.Byte;
            }
        }

	    /// <summary>
        /// Used to store text/xml/html files as OnBase system documents.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="sb"></param>
        /// <returns></returns>
        internal static Document StoreDataAsOnbaseSystemDocument(Session session, string sb)
        {
            //Create in demand document type..
            DocumentType onBaseSystemDocType = DocumentType.GetSystemDocumentType(session.DataSourceName, SystemDocumentTypes.OnBaseSystemDocumentTypeGroup);
            // Runs for the system document type fetched above, before the page data is stored
            // under that type.
            StorageHandler.CreateDocument(session, onBaseSystemDocType);

            // The text is encoded with Encoding.Default, so the stored bytes depend on the
            // platform's default encoding. The page data is disposed once storage returns or
            // fails.
            using (PageData data = PageData.CreatePageDataOnBytes(Encoding.Default.GetBytes(sb.ToString()), ExtensionString.txt))
            {
                DocumentStorageProperties storageProps = new DocumentStorageProperties();
                storageProps.SystemProperties.FileType = FileType.GetFileTypesForSystem(session.DataSourceName).Find(1L);
                storageProps.DocumentProperties.DocumentType = onBaseSystemDocType;
                StorageProvider storageProvider = new StorageProvider(session);
                try
                {
                    // The retrieve privilege check is overridden only for the duration of the
                    // store call and is restored when the scope is disposed.
                    using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Retrieve))
                    {
                        return storageProvider.StoreNewDocument(data, storageProps);
                    }
                }
                catch (Exception ex)
                {
                    // The original message is logged, and then a new localized exception is
                    // thrown; the caught exception is not attached to it as an inner exception.
                    ErrorViewerWriter.WriteMessage(string.Format("Error occurred while storing data as OnBase system document. Please check your diskgroup settings: {0}", ex.Message));
                    throw new Exception(Meldanix.Localization.Strings.GetString("STR_WV_ERRSTORINGDOC_CHECKDISKGROUPSETTINGS"));
                }
            }
        }

        internal static string[] ParseColonFollowdByCommaFormat(string text)
        {
            string[] columnNames = null;
            // Takes the text between the first and second colons and splits it on commas:
            // "a:b,c:d" yields "b" and "c". Text with no colon throws IndexOutOfRangeException.
            columnNames = text.Split(':')[1].Split(',');
            return columnNames;
        }

        internal static string GetAttributeUpdatedDataAddress(string dataAddress, SaveContext context)
        {
            // The address is a dot-separated chain of attribute IDs. For example, "101.205" maps
            // each part through the save context and keeps the dots between the results.
            string[] dataAddressParts = dataAddress.Split('.');

            StringBuilder builder = new StringBuilder(192);

            for (int i = 0; i < dataAddressParts.Length; ++i)
            {
                // A part that is not numeric, including an empty one from a doubled dot, throws
                // FormatException.
                long id = Convert.ToInt64(dataAddressParts[i]);
                // Each ID is passed through the save context, which can swap it for an ID
                // allocated in this save. The parent value passed is always 0.
                id = context.AllocateIDIfRequired(RepositoryItemType.WorkView_Attribute, 0, id);
                builder.Append(id);
                if (i < dataAddressParts.Length - 1)
                {
                    builder.Append(".");
                }
            }
            return builder.ToString();
        }

        internal static string BuildUpdateTableQuery(string tableName, Dictionary<string, string> ColumnNameValuePairs, Dictionary<string, string> whereClauses)
        {
            // Builds the statement as text, so table and column names are inserted as given; only
            // the values are quoted and escaped.
            string updateFormat = "UPDATE {0} SET ";
            
            //Since tableName is NOT typed, therefore this is unavoidable
            WorkViewUtilities.TestAndReportIfIllegalSQLCharacters(tableName, Meldanix.Localization.Strings.GetString("STR_WV_INVALID_SQL_IN_TOKEN"));

            StringBuilder builder = new StringBuilder();
            builder.AppendFormat(updateFormat, tableName);
            foreach (KeyValuePair<string, string> columnNameValue in ColumnNameValuePairs)
            {
                // A null value becomes an empty quoted string, so columns are never set to SQL
                // NULL this way.
                builder.AppendFormat("{0} = '{1}',", columnNameValue.Key, checkAndEscapeStringValue(columnNameValue.Value ?? string.Empty));
            }
            // Removes the trailing comma after the last pair, so at least one column pair is
            // required.
            builder.Remove(builder.Length - 1, 1);
            builder.Append(" WHERE ");
            foreach (KeyValuePair<string, string> whereClause in whereClauses)
            {
                builder.AppendFormat("{0} = '{1}' AND ", whereClause.Key, checkAndEscapeStringValue(whereClause.Value ?? string.Empty));
            }
            // Removes the final "AND " and leaves a trailing space, so at least one where pair is
            // required. For example, table t, {a:1} and {id:5} give "UPDATE t SET a = '1' WHERE id
            // = '5' ".
            builder.Remove(builder.Length - 4, 4);
            return builder.ToString();
        }

        internal static long GetRelevantObjectID(long objectID, ObjectType objectType,
                                                 SaveContext context)
        {
            // The object type decides which repository item type is used when looking up a
            // replacement ID. The result is objectID itself when no replacement applies.
            return context.AllocateIDIfRequired(objectType.GetRepoItemTypeForObjectType(), 0, objectID);

        }

        internal static string GetUpdatedMappingXmlString(SaveContext saveContext, string base64EncodedXml, IEnumerable<MethodAttributeToRepoItemType> xmlAttributesToUpdate = null)
        {
            // Null, empty or whitespace input returns an empty string without decoding, so
            // GetUpdatedMappingXmlBytes returns an empty array for it.
            if (string.IsNullOrWhiteSpace(base64EncodedXml))
            {
                return string.Empty;
            }

            XmlDocument doc = new XmlDocument();
            // With no resolver, external references in the document are not fetched while it is
            // loaded.
            doc.XmlResolver = null;

            // Input that is not valid base64 throws FormatException here.
            byte[] docBytes = Convert.FromBase64String(base64EncodedXml);
            using (var docStream = new MemoryStream(docBytes))
            {
                SecureXmlDocument.SecureLoad(doc, docStream);
            }

            // Every Attribute element at any depth is treated as a dotted attribute address and
            // rewritten in place.
            var attributeNodes = doc.SelectNodes("//Attribute");

            foreach (XmlElement node in attributeNodes)
            {
                node.InnerText = GetAttributeUpdatedDataAddress(node.InnerText, saveContext);
            }

            // Attribute addresses are rewritten first, and then the requested ID attributes on the
            // root Method element.
            updateMethodAttributeIDs(doc, saveContext, xmlAttributesToUpdate);

            // Returns the re-serialised XML as plain text; it is not base64-encoded again.
            return doc.OuterXml;
        }

        private static void updateMethodAttributeIDs(XmlDocument xmlDoc, SaveContext saveContext, IEnumerable<MethodAttributeToRepoItemType> xmlAttributesToUpdate)
        {
            // The XPath is relative to the document node, so only a root element named Method
            // matches. Any other root, or a null list, leaves the document unchanged.
            XmlElement topLevelElement = xmlDoc.SelectSingleNode("Method") as XmlElement;
            if (topLevelElement == null || xmlAttributesToUpdate == null)
            {
                return;
            }
            foreach (MethodAttributeToRepoItemType typeInfo in xmlAttributesToUpdate)
            {
                long idAsLong;
                var idAttribute = topLevelElement.Attributes[typeInfo.XmlAttributeName];
                if( idAttribute != null )
                {
                    // Missing or non-numeric attribute values are left as they are; only values
                    // that parse as long are remapped.
                    if (long.TryParse(idAttribute.Value, out idAsLong))
                    {
                        // Each ID is remapped with the repository item type paired with its XML
                        // attribute name and written back as text.
                        long updatedId = saveContext.AllocateIDIfRequired(typeInfo.RepositoryItemType, 0, idAsLong);
                        topLevelElement.SetAttribute(typeInfo.XmlAttributeName, Convert.ToString(updatedId));
                    }
                }
            }
        }

        internal static byte[] GetUpdatedMappingXmlBytes(SaveContext saveContext, string base64EncodedXml, IEnumerable<MethodAttributeToRepoItemType> xmlAttributesToUpdate = null)
        {
            // The result is UTF-8 encoded, whatever encoding the decoded XML used.
            return Encoding.UTF8.GetBytes(GetUpdatedMappingXmlString(saveContext, base64EncodedXml, xmlAttributesToUpdate));
        }

        /// <summary>
        /// Pairs an XML attribute on the root Method element with the repository item type its ID
        /// belongs to, so updateMethodAttributeIDs knows how to remap that ID.
        /// </summary>
        internal class MethodAttributeToRepoItemType
        {
            public RepositoryItemType RepositoryItemType { get; set; }
            public string XmlAttributeName { get; set; }
        }
    }
    #endregion
}
