using System;
using System.Collections.Generic;
using System.Globalization;

using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Data.DynamicQuery;
using ClassFlags = Meldanix.WorkView.ClassFlags;

namespace FenteLor
{
    /// <summary>
    /// Defines a Document or Component table schema used for dynamic indexing queries.
    /// </summary>
    public sealed class dyn_rmobjectinstance : DynamicDataObject
    {
        /// <summary>
        /// Column names shared by the stock attributes; OBJECTID is also the property name that a
        /// linked LDB unique column is mapped onto.
        /// </summary>
        internal static class Columns
        {
            public const string OBJECTID = "objectid";
            public const string ACTIVESTATUS = "activestatus";
            public const string OBJECTINSTANCEID = "objectinstanceid";
            public const string REVISIONID = "revisionid";
            public const string REVISIONDATE = "revisiondate";
            public const string REVISIONBY = "revisionby";
            public const string INSTITUTION = "institution";
            public const string COMPOSITEKEYID = "compositekeyid";
        }

        /// <summary>
        /// Determines which, if any, stock attributes are to be included in the table definition.
        /// </summary>
        /// <remarks>
        /// This enum is used for both wov1_objectinstanceN and dranerel_objectinstanceN (link tables),
        /// and because no links are allowed on a non-RM table, it has no place on dyn_objectinstance.
        /// </remarks>
        public enum IncludeStockAttributes
        {
            /// <summary>
            /// Include all stock attributes; use on new instance tables.
            /// </summary>
            All,
            /// <summary>
            /// Include no stock attributes; use on upgraded Base classes.
            /// </summary>
            None,
            /// <summary>
            /// Include only ObjectID; use on link tables where
            /// the link target is a Component class.
            /// </summary>
            ObjectID,
            /// <summary>
            /// Only for internal Document Center use...
            /// </summary>
            ActiveStatus,
            /// <summary>
            /// Only for internal Document Center use...
            /// </summary>
            ObjectInstanceID,
            /// <summary>
            /// Only for internal Document Center use...
            /// </summary>
            RevisionID,
            /// <summary>
            /// Only for internal Document Center use...
            /// </summary>
            RevisionDate,
            /// <summary>
            /// Only for internal Document Center use...
            /// </summary>
            RevisionBy,
            /// <summary>
            /// Only for internal Document Center use...
            /// </summary>
            Institution,
            OnlyObjectIDPrimaryKey,
            /// <summary>
            /// WorkView's name for including the stock attributes: the same as All.
            /// </summary>
            True = All,
        }

        /// <summary>
        /// Values of rmattribute.indextype; on a linked RDB class they pick the column that plays
        /// the role of the object key.
        /// </summary>
        private const Int64 ATTRIBUTEINDEXTYPE_UNIQUE = 2;
        private const Int64 ATTRIBUTEINDEXTYPE_COMPOSITEUNIQUE = 3;

        private Meldanix.Data.TableDefinition _tableDef = null;
        private Int64 _instanceID = 0;
        private Boolean _isLinkedExternal = false;
        private ColumnDefinition _linkedServerExternalObjectIdColumn = null;
        private string _dataSourceName;
        /// <summary>
        /// Initializes a new instance of the dyn_rmobjectinstance class.
        /// </summary>
        /// <param name="dataSourceName">
        /// The name of the persistent data source.
        /// </param>
        /// <param name="rmClass">
        /// The rmclass object for the document or component class.
        /// </param>
        /// <param name="attributes">
        /// An array of rmattribute records that describe all the attributes
        /// to appear on the dynamic query table
        /// </param>
        /// <param name="includeStockAttributes">
        /// Determines which stock attributes to include in the table definition.
        /// </param>
        /// <param name="includeInstitution">
        /// A value indicating whether or not to include Institution column in the table definition.
        /// </param>
        public dyn_rmobjectinstance(
            string dataSourceName,
            rmclass rmClass,
            IEnumerable<rmattribute> attributes,
            IncludeStockAttributes includeStockAttributes, bool includeInstitution)
        {
            Guard.VerifyArgumentNotNull(rmClass);
            Guard.VerifyArgumentNotNull(attributes);
            this._dataSourceName = dataSourceName;
            this._instanceID = rmClass.classid;
            // The out parameter is filled during table construction, so
            // LinkedServerExternalObjectIdColumn stays null unless a linked RDB class has an
            // attribute with a unique index type.
            this._tableDef = initTableDef(rmClass, attributes, includeStockAttributes, includeInstitution, out _linkedServerExternalObjectIdColumn);
        }
        /// <summary>
        /// The ObjectInstance ID of the table defined by this factory.
        /// </summary>
        public Int64 InstanceID
        {
            get
            {
                return this._instanceID;
            }
        }

        /// <summary>
        /// The TableDefinition for the class defined by this object.
        /// </summary>
        public override Meldanix.Data.TableDefinition TableDefinition
        {
            get
            {
                return this._tableDef;
            }
        }

        /// <summary>
        /// The Primary Key Column for the table defined by this object.
        /// </summary>
        /// <remarks>
        /// For non-linked class types this is ObjectID, for internally
        /// linked classes it is the index with the ATTRIBUTEINDEXTYPE_COMPOSITEUNIQUE flag set,
        /// for external links to RDB classes it is ObjectID, and for external links
        /// to LDB classes it is the index with the ATTRIBUTEINDEXTYPE_UNIQUE flag set.
        /// </remarks>
        public ColumnDefinition LinkedServerExternalObjectIdColumn
        {
            get
            {
                return this._linkedServerExternalObjectIdColumn;
            }
        }

        /// <summary>
        /// Indicates the type of link that this object defines.
        /// </summary>
        public Boolean IsLinkedExternal
        {
            get { return this._isLinkedExternal; }
        }

        /// <summary>
        /// Builds one of two layouts: a linked layout (external table or linked RDB) built from
        /// mapped attribute columns only, or an internal layout with stock columns, attribute
        /// columns and indexes. Only the internal layout ever adds indexes, so only it gets the
        /// "dranerel" schema.
        /// </summary>
        private TableDefinition initTableDef(rmclass wvClass, IEnumerable<rmattribute> attributes, IncludeStockAttributes includeStockAttributes, bool includeInstitution, out ColumnDefinition linkedObjectIdColumnDefinition)
        {
            List<IndexDefinition> indexes = new List<IndexDefinition>();
            String classID = wvClass.classid.ToString(CultureInfo.InvariantCulture);
            TableDefinition tableDef = null;
            List<ColumnDefinition> columns = new List<ColumnDefinition>();
            String tableName;
            // A class can carry both flags; the external table name then wins, but the linked RDB
            // column rules still apply.
            Boolean isExternalLink = FlagsHelper.IsFlagSet(wvClass.flags, (long)ClassFlags.FLAGS_EXTERNALLY_LINKED);
            Boolean isLinkedRDB = FlagsHelper.IsFlagSet(wvClass.flags, (long)ClassFlags.FLAGS_USE_EXTERNAL_SERVER_TABLE);
            // Only the linked RDB flag counts for IsLinkedExternal; a class linked only by
            // external table name reports false.
            _isLinkedExternal = isLinkedRDB;
            linkedObjectIdColumnDefinition = null;

            if (isExternalLink || isLinkedRDB)
            {
                // Link to an external table has a table name and a set of mapped attribute columns
                if (isExternalLink)
                {
                    // The external table name is used as it stands, with no class id added.
                    tableName = wvClass.exttablename;
                }
                else
                {
                    tableName = "rmobjectinstance" + wvClass.classid;
                }
                Boolean isLDB = false;
                foreach (rmattribute attribute in attributes)
                {
                    // A transienttype of zero counts as mapped, so attributes with no transient
                    // flags are always kept.
                    bool isMapped = attribute.transienttype == 0 || ((attribute.transienttype & (long)TransientAttributeFlags.Mapped) > 0);

                    if (!isMapped)
                        continue;

                    // Thrown before any column is built, so one unnamed attribute stops the whole
                    // definition.
                    if (String.IsNullOrEmpty(attribute.extcolumnname) && isLinkedRDB)
                    {
                        // Linked RDB table classes will always use $IDTEMPLATE to lookup their attributes.
                        // This means that $IDTEMPLATE will always be attrXX and possibly may contain an override
                        // database attribute name for the XX attribute id.  In this situation,
                        // the extcolumnname for the attribute is actually that database override value. 
                        throw new Exception(String.Format("Extension Column Name for the attribute ID {0} can not be empty",
                                                          attribute.attributeid));
                    }

                    String columnPrefix;
                    // The prefix and the data type are chosen on their own, so Text, Relation and
                    // Document attributes get Integer columns because they fall to the default
                    // case.
                    switch ((AttributeType)attribute.datatype)
                    {
                        case AttributeType.Document:
                            columnPrefix = "dk";
                            break;
                        case AttributeType.Relation:
                            columnPrefix = "fk";
                            break;
                        case AttributeType.Text:
                            columnPrefix = "mk";
                            break;
                        case AttributeType.FormattedText:
                            columnPrefix = "ft";
                            break;
                        case AttributeType.EncryptedAlphanumeric:
                            columnPrefix = "ea";
                            break;
                        default:
                            columnPrefix = "attr";
                            break;
                    }
                    DataType dataType;
                    switch ((AttributeType)attribute.datatype)
                    {
                        case AttributeType.Char:
                            dataType = DataType.Char;
                            break;
                        case AttributeType.Date:
                        case AttributeType.DateTime:
                            // Date and DateTime share one column type; the table layout cannot
                            // tell them apart.
                            dataType = DataType.TimeOfDay;
                            break;
                        case AttributeType.Currency:
                        case AttributeType.Decimal:
                            dataType = DataType.Currency;
                            break;
                        case AttributeType.Float:
                            dataType = DataType.Float;
                            break;
                        default:
                            dataType = DataType.Integer;
                            break;
                    }

                    // Example: a Relation attribute with id 42 gets the prefix "fk42".
                    columnPrefix = columnPrefix + attribute.attributeid;

                    ColumnDefinition cd;
                    if (isLinkedRDB)
                    {
                        // For Linked RDB tables
                        // either Internal or LDB column mapping
                        if (attribute.indextype == ATTRIBUTEINDEXTYPE_COMPOSITEUNIQUE)
                        {
                            // This is a composite unique index
                            // An extra column needs to be added to the table;
                            // this is the composite key id column.
                            isLDB = true;
                        }
                        else if (attribute.indextype == ATTRIBUTEINDEXTYPE_UNIQUE)
                        {
                            // This is for an LDB table mapping
                            linkedObjectIdColumnDefinition = new ColumnDefinition(attribute.extcolumnname, dataType, attribute.datalength, dyn_rmobjectinstance.Columns.OBJECTID);
                            linkedObjectIdColumnDefinition.IsPrimary = true;
                            if ((AttributeType)attribute.datatype == AttributeType.Decimal)
                            {
                                linkedObjectIdColumnDefinition.SetPrecisionAndScale(20, 2);
                            }
                        }
                        // On linked RDB tables the real column name is extcolumnname, and the
                        // attrNN-style prefix is only the mapped property name.
                        cd = new ColumnDefinition(attribute.extcolumnname, dataType, attribute.datalength, columnPrefix);
                    }
                    else
                    {
                        // For contextual external link (name-based external link)
                        cd = new ColumnDefinition(columnPrefix, dataType, attribute.datalength, "_" + classID);
                    }

                    if ((AttributeType)attribute.datatype == AttributeType.Decimal)
                    {
                        // Blanket decimal support
                        cd.SetPrecisionAndScale(20, 2);
                    }
                    else if ((AttributeType)attribute.datatype == AttributeType.EncryptedAlphanumeric)
                    {
                        // Scale is taken from the attribute's data length, and a length too big
                        // for int is cut off by the cast.
                        cd.SetPrecisionAndScale(20, (int)attribute.datalength);
                    }

                    columns.Add(cd);
                }

                if (isLDB)
                {
                    // Add Composite Key ID Column after the attribute columns.
                    columns.Add(new ColumnDefinition(dyn_rmobjectinstance.Columns.COMPOSITEKEYID, DataType.Integer));
                }
            }
            else
            {
                // Read only in the internal branch; linked tables never look up the data source
                // properties.
                Boolean isOracleDatabase = DatabasePropertiesCache.GetDatabaseProperties(_dataSourceName).DatabaseProvider == DatabaseProvider.Oracle;
                // ObjectID is added before the extends check, so derived classes also get the key
                // column and its unique index.
                if ((includeStockAttributes == IncludeStockAttributes.All) || (includeStockAttributes == IncludeStockAttributes.ObjectID))
                {
                    ColumnDefinition cd = new ColumnDefinition(dyn_rmobjectinstance.Columns.OBJECTID, DataType.Integer);
                    cd.IsPrimary = true;
                    IndexDefinition idx = new IndexDefinition("i_" + dyn_rmobjectinstance.Columns.OBJECTID + classID, new ColumnDefinition[] {cd}, DbSpace.Index)
                    {
                        IsUnique = true
                    };
                    indexes.Add(idx);
                    columns.Add(cd);
                }

                // A derived class gets an underscore in its name and none of the other stock
                // columns, whatever includeStockAttributes asks for.
                if (wvClass.extendsclassid > 0)
                {
                    tableName = "rmobjectinstance_" + wvClass.classid;
                }
                else
                {
                    tableName = "rmobjectinstance" + wvClass.classid;

                    // add stock attributes
                    if (includeStockAttributes == IncludeStockAttributes.All)
                    {
                        columns.Add(new ColumnDefinition(dyn_rmobjectinstance.Columns.ACTIVESTATUS, DataType.Integer));
                        columns.Add(new ColumnDefinition(dyn_rmobjectinstance.Columns.OBJECTINSTANCEID, DataType.Integer));
                        columns.Add(new ColumnDefinition(dyn_rmobjectinstance.Columns.REVISIONID, DataType.Integer));
                        columns.Add(new ColumnDefinition(dyn_rmobjectinstance.Columns.REVISIONDATE, DataType.TimeOfDay));
                        columns.Add(new ColumnDefinition(dyn_rmobjectinstance.Columns.REVISIONBY, DataType.Char, 30));
                        if (includeInstitution)
                        {
                            columns.Add(new ColumnDefinition(dyn_rmobjectinstance.Columns.INSTITUTION, DataType.Integer));
                        }
                    }
                    else if (includeStockAttributes != IncludeStockAttributes.None)
                    {
                        // should only be the case for dc/doc uber-dynamic-indexes
                        switch (includeStockAttributes)
                        {
                            case IncludeStockAttributes.ActiveStatus:
                                columns.Add(new ColumnDefinition(dyn_rmobjectinstance.Columns.ACTIVESTATUS, DataType.Integer));
                                break;
                            case IncludeStockAttributes.ObjectInstanceID:
                                columns.Add(new ColumnDefinition(dyn_rmobjectinstance.Columns.OBJECTINSTANCEID, DataType.Integer));
                                break;
                            case IncludeStockAttributes.RevisionID:
                                columns.Add(new ColumnDefinition(dyn_rmobjectinstance.Columns.REVISIONID, DataType.Integer));
                                break;
                            case IncludeStockAttributes.RevisionDate:
                                columns.Add(new ColumnDefinition(dyn_rmobjectinstance.Columns.REVISIONDATE, DataType.TimeOfDay));
                                break;
                            case IncludeStockAttributes.RevisionBy:
                                columns.Add(new ColumnDefinition(dyn_rmobjectinstance.Columns.REVISIONBY, DataType.Char, 30));
                                break;
                            case IncludeStockAttributes.Institution:
                                columns.Add(new ColumnDefinition(dyn_rmobjectinstance.Columns.INSTITUTION, DataType.Integer));
                                break;
                        }
                    }
                }
                foreach (rmattribute attribute in attributes)
                {
                    // Skip transient columns.
                    if ((attribute.transienttype & (long)TransientAttributeFlags.Transient) != 0)
                        continue;

                    DataType dbDataType = default(DataType);
                    long attrLength = 0;

                    // Figure out the column type and name based on attribute
                    String columnName = getColumnInfo(attribute, ref dbDataType, out attrLength);

                    // Set attributes are read-only columns and do not require processing.
                    AttributeType attributeType = (AttributeType)attribute.datatype;
                    // Array attributes have no column at all on this table.
                    bool isCalculated = (attributeType == AttributeType.IntArray ||
                                         attributeType == AttributeType.StringArray || attributeType == AttributeType.DateArray);
                    if (isCalculated)
                        continue;
                    var currentCd = new ColumnDefinition(columnName, dbDataType, attrLength, "_" + classID);
                    if (attribute.datatype == (long)AttributeType.Decimal)
                    {
                        currentCd.SetPrecisionAndScale(20, 2);
                    }
                    else if (attribute.datatype == (long)AttributeType.EncryptedAlphanumeric)
                    {
                        currentCd.SetPrecisionAndScale(20, (int)attribute.datalength);
                    }
                    columns.Add(currentCd);

                    // Relation attributes are always indexed, even when indextype is zero.
                    if (attribute.indextype > 0 || attribute.datatype == (long)AttributeType.Relation)
                    {
                        var idx = CreateIndexDefinition(classID, isOracleDatabase, attribute.attributeid, dbDataType, attrLength, columnName, currentCd);
                        indexes.Add(idx);
                    }
                }
            }

            // A table with no indexes is built with the default constructor, so no "dranerel" schema or
            // table space is set for it.
            if (indexes.Count > 0)
            {
                const string SCHEMA = "dranerel";
                tableDef = new TableDefinition(tableName, columns.ToArray(), indexes.ToArray(), Meldanix.Data.DbSpace.Table, null, SCHEMA);
            }
            else
            {
                tableDef = new TableDefinition(tableName, columns.ToArray());
            }

            return tableDef;
        }

        /// <summary>
        /// Creates a new index definition with Oracle string functions if required to ensure that
        /// unique constraints will be enforced on case altered strings.
        /// </summary>
        /// <param name="classID">The dynamic index class ID</param>
        /// <param name="isOracleDatabase">Whether or not the database is an Oracle database</param>
        /// <param name="attributeId">The index attribute database id</param>
        /// <param name="dbDataType">The database data type</param>
        /// <param name="attrLength">The length of the data type</param>
        /// <param name="columnName">The name of the column</param>
        /// <param name="currentCd">The column definition of the column</param>
        /// <returns>A new index definition with the correct syntax</returns>
        internal static IndexDefinition CreateIndexDefinition(string classID, bool isOracleDatabase, long attributeId, DataType dbDataType, long attrLength, string columnName, ColumnDefinition currentCd)
        {   
            // On Oracle, Char columns are indexed on trimmed upper-case values, so values that
            // differ only in case or trailing spaces collide in a unique index. Other types and
            // databases index the plain column.
            var indexColumn = (isOracleDatabase && dbDataType == DataType.Char) ?
                new ColumnDefinition("RTRIM(NLS_UPPER(" + columnName + "))", dbDataType, attrLength, "_" + classID) :
                currentCd;
            // The index name has only the attribute id in it, for example "i_42", and no class id.
            return new IndexDefinition("i_" + attributeId, new ColumnDefinition[] { indexColumn }, DbSpace.Index);
        }

        /// <summary>
        /// Returns the prefix plus the attribute id, for example "attr7" or "tk7". attrLength is
        /// changed only for Char and is zero for long text.
        /// </summary>
        private static String getColumnInfo(rmattribute attribute, ref DataType dbDataType, out long attrLength)
        {
            String columnName = null;
            attrLength = attribute.datalength;

            AttributeType attrType = (AttributeType)attribute.datatype;

            switch (attrType)
            {
                // Unknown is rejected outright; types not listed give a null prefix, so the name
                // is just the id.
                case AttributeType.Unknown:
                    throw new ArgumentException("Unknown AttributeType");
                case AttributeType.ShortInt:
                case AttributeType.LargeInt:
                    dbDataType = DataType.Integer;
                    columnName = "attr";
                    break;
                case AttributeType.Currency:
                    dbDataType = DataType.Currency;
                    columnName = "attr";
                    break;
                case AttributeType.Float:
                    dbDataType = DataType.Float;
                    columnName = "attr";
                    break;
                case AttributeType.Decimal:
                    dbDataType = DataType.Currency;
                    columnName = "attr";
                    break;
                case AttributeType.Date:
                    dbDataType = DataType.TimeOfDay;
                    columnName = "attr";
                    break;
                case AttributeType.DateTime:
                    dbDataType = DataType.TimeOfDay;
                    columnName = "attr";
                    break;
                case AttributeType.Char:
                    if (((TransientAttributeFlags)attribute.transienttype).HasFlag(TransientAttributeFlags.Keyword))
                    {
                        // A keyword Char of length 2048 is shrunk to 1, so it stays a Char column
                        // instead of becoming a tk column.
                        if (attribute.datalength == 2048)
                            attrLength = 1;
                        else
                            attrLength = attribute.datalength;
                    }

                    // Example: length 300 becomes an Integer "tk" column with length zero, and
                    // length 256 stays Char.
                    if (attrLength > 256)
                    {
                        attrLength = 0;
                        columnName = "tk";
                        dbDataType = DataType.Integer;
                    }
                    else
                    {
                        columnName = "attr";
                        dbDataType = DataType.Char;
                    }
                    break;
                case AttributeType.Text:
                    columnName = "mk";
                    dbDataType = DataType.Integer;
                    break;
                case AttributeType.FormattedText:
                    columnName = "ft";
                    dbDataType = DataType.Integer;
                    break;
                case AttributeType.Relation:
                    columnName = "fk";
                    dbDataType = DataType.Integer;
                    break;
                case AttributeType.Boolean:
                    columnName = "attr";
                    dbDataType = DataType.Integer;
                    break;
                case AttributeType.Document:
                    columnName = "dk";
                    dbDataType = DataType.Integer;
                    break;
                case AttributeType.EncryptedAlphanumeric:
                    columnName = "ea";
                    dbDataType = DataType.Integer;
                    break;
            }

            return columnName + attribute.attributeid.ToString(CultureInfo.InvariantCulture);
        }
    }
}
