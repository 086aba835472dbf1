namespace FenteLor
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using System.Globalization;
    using Meldanix.Data;
    using Meldanix.Data.DynamicQuery;
    //
    // Intentionally placing the dynamic table below into the main schema to simplify Web API support. Over time, all generated objects
    // will be in such namespace and there will be no distinction, but we will be leaving the database generated system partial for those classes.
    //
    /// <summary>
    ///  Class auto-generated to be representative of the keyitem table within a Document Management System.
    /// </summary>
    /// <remarks>
    ///  Do not make changes to this file as they will be lost in the event of code regeneration. Methods are provided to, ideally,
    /// cover anything that may need to be done to supplement this class.
    /// </remarks>
    public sealed class dyn_keyitem : DynamicDataObject
    {
        /// <summary>
        ///  Construct an instance of this object from the keytypetable object data.
        /// </summary>
        /// <param name="ktTable">Details object with which we'll want to base the details of this dynamic definition.</param>
        public dyn_keyitem(IDataObjectContainer<keytypetable> ktTable)
        {
            // This rejects a null container before it is dereferenced. setMembers then checks the
            // inner DataObject.
            Guard.VerifyArgumentNotNull(ktTable);

            setMembers(ktTable.DataObject);
        }
        /// <summary>
        ///  Construct an instance of this object from the keytypetable object data.
        /// </summary>
        /// <param name="keytypetable">Details object with which we'll want to base the details of this dynamic definition.</param>
        internal dyn_keyitem(keytypetable keytypetable)
        {
            Guard.VerifyArgumentNotNull(keytypetable);

            setMembers(keytypetable);
        }

        /// <summary>
        /// Helper method for the constructors to set relevant members given the provided keytypetable
        /// </summary>
        /// <param name="keytypetable">keytypetable object from which we'll take the relevant details from.</param>
        private void setMembers(keytypetable keytypetable)
        {
            Guard.VerifyArgumentNotNull(keytypetable);

            // _instanceID must be assigned before initTableDef, because the table names built
            // there append it.
            _instanceID = keytypetable.keytypenum;
            _tableDef = initTableDef(keytypetable);
        }

        /// <summary>
        /// Unlike the generated static definitions, each instance holds its own definition, one per
        /// index type.
        /// </summary>
        private TableDefinition _tableDef;
        private long _instanceID;

        /// <summary>
        /// Property for the keytypenum from the keytypetable which created this class. While we want to avoid making instances in general,
        /// you will find that keyitem is different in that we will have an individual instance per index type. Know the index, know the 
        /// proper instance.
        /// </summary>
        public long InstanceID { get { return _instanceID; } }
        /// <summary>
        /// Overridden property to provide access to the table definition built for this table. Generated when instanced.
        /// </summary>
        public override TableDefinition TableDefinition { get { return _tableDef; } }

        /// <summary>
        /// Performs the construction of the necessary details we could want for keyitem specific to what it takes to support the provided index.
        /// </summary>
        /// <param name="ktTable">Details on the index on which this keyitem will be specific.</param>
        /// <returns>TableDefinition as represented by what we would expect for the full keyitem support for the specified index.</returns>
        private TableDefinition initTableDef(keytypetable ktTable)
        {
            TableDefinition tableDef = null;
            string tableName = null;

            // A datatype matched by no case leaves tableDef null, and the method returns null.
            switch (ktTable.datatype)
            {
                case (int)Meldanix.Data.KeytypeDataType.Numeric:
                    // Clone keeps the shared template definition untouched while this copy is
                    // altered.
                    tableDef = Meldanix.Data.TableDefinitionManager.GetTableDefinition<FenteLor.keyitembig>().Clone();
                    // Column 1 of the template is widened to precision 20 with scale 0.
                    tableDef.Columns[1].SetPrecisionAndScale(20, 0);
                    // With keytypenum 42 this gives "keyitem42". InvariantCulture keeps the digits
                    // free of culture formatting.
                    tableName = "keyitem" + _instanceID.ToString(CultureInfo.InvariantCulture);
                    break;
                case (int)Meldanix.Data.KeytypeDataType.Currency:
                    tableDef = Meldanix.Data.TableDefinitionManager.GetTableDefinition<FenteLor.keyitemcurr>().Clone();
                    // Precision 20 with scale 2 allows values of up to 18 integer digits and 2
                    // decimals.
                    tableDef.Columns[1].SetPrecisionAndScale(20, 2);
                    tableName = "keyitem" + _instanceID.ToString(CultureInfo.InvariantCulture);
                    break;
                case (int)Meldanix.Data.KeytypeDataType.Date:
                    tableDef = Meldanix.Data.TableDefinitionManager.GetTableDefinition<FenteLor.keyitemdate>().Clone();
                    tableName = "keyitem" + _instanceID.ToString(CultureInfo.InvariantCulture);
                    break;
                case (int)Meldanix.Data.KeytypeDataType.Float:
                    tableDef = Meldanix.Data.TableDefinitionManager.GetTableDefinition<FenteLor.keyitemfloat>().Clone();
                    tableName = "keyitem" + _instanceID.ToString(CultureInfo.InvariantCulture);
                    break;
                case (int)Meldanix.Data.KeytypeDataType.Short:
                    tableDef = Meldanix.Data.TableDefinitionManager.GetTableDefinition<FenteLor.keyitemsmall>().Clone();
                    tableName = "keyitem" + _instanceID.ToString(CultureInfo.InvariantCulture);
                    break;
                case (int)Meldanix.Data.KeytypeDataType.DateTime:
                    tableDef = Meldanix.Data.TableDefinitionManager.GetTableDefinition<FenteLor.keyitemtod>().Clone();
                    tableName = "keyitem" + _instanceID.ToString(CultureInfo.InvariantCulture);
                    break;
                case (int)Meldanix.Data.KeytypeDataType.Char:
                    // case-insensitive
                    tableDef = Meldanix.Data.TableDefinitionManager.GetTableDefinition<FenteLor.keyitemchar>().Clone();
                    tableName = "keyitem" + _instanceID.ToString(CultureInfo.InvariantCulture);
                    // The value column is replaced so its string length equals keytypelen for this
                    // index.
                    tableDef.Columns[1] = new ColumnDefinition("keyvaluechar", DataType.String, ktTable.keytypelen) { Property = "_keyvaluechar", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
                    break;
                case (int)Meldanix.Data.KeytypeDataType.CharCS:
                case (int)Meldanix.Data.KeytypeDataType.CharCSUnicode:
                    // case-sensitive, has 2 columns
                    tableDef = Meldanix.Data.TableDefinitionManager.GetTableDefinition<FenteLor.keyxitemchar>().Clone();
                    // The case-sensitive types use the keyxitem prefix, so keytypenum 42 gives
                    // "keyxitem42".
                    tableName = "keyxitem" + _instanceID.ToString(CultureInfo.InvariantCulture);
                    break;
                case (int)Meldanix.Data.KeytypeDataType.Currency2:
                    tableDef = Meldanix.Data.TableDefinitionManager.GetTableDefinition<FenteLor.keyitemcurr2>().Clone();
                    // This uses the same 20, 2 precision as Currency, applied to the keyitemcurr2
                    // template.
                    tableDef.Columns[1].SetPrecisionAndScale(20, 2);
                    tableName = "keyitem" + _instanceID.ToString(CultureInfo.InvariantCulture);
                    break;
                case (int)Meldanix.Data.KeytypeDataType.CharCSChars:
                    // has a separate case-sensitive value column.
                    tableDef = Meldanix.Data.TableDefinitionManager.GetTableDefinition<FenteLor.keyitemcharcs>().Clone();
                    tableName = "keyitem" + _instanceID.ToString(CultureInfo.InvariantCulture);
                    // Column 1 is sized to keytypelen for the case-insensitive value.
                    tableDef.Columns[1] = new ColumnDefinition("keyvaluechar", DataType.String, ktTable.keytypelen) { Property = "_keyvaluechar", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
                    // Column 3 holds the case-sensitive copy with the same length, so the template
                    // must have at least four columns.
                    tableDef.Columns[3] = new ColumnDefinition("keyvaluecharcs", DataType.String, ktTable.keytypelen) { Property = "_keyvaluecharcs", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
                    break;
            }

            if (tableDef == null)
            {
                return null;
            }
            else if (tableDef.Indexes.Length != 0)
            {
                // This matches every non-digit, so Replace keeps only the digits of the template's
                // index name.
                Regex digitCheck = new Regex("[^0-9]");

                for (int index = 0; index < tableDef.Indexes.Length; index++)
                {
                    var curIndexDef = tableDef.Indexes[index];
                    // For example, "keyitembig1" reduces to "1", which then becomes "keyitem421"
                    // for keytypenum 42.
                    string strippedIndexName = digitCheck.Replace(curIndexDef.IndexName, String.Empty);
                    // Special accommodation: drop the leading digit of the index suffix.
                    if (ktTable.datatype == (long)KeytypeDataType.Currency2)
                    {
                        // Remove(0, 1) throws if no digits were left, so this needs an index name
                        // that contains at least one digit.
                        strippedIndexName = strippedIndexName.Remove(0, 1);
                    }
                    // The renamed index is written back into the cloned definition used below.
                    curIndexDef.IndexName = tableName + strippedIndexName;
                }
            }

            //
            // A quick create of a new table definition rebooted the indexes with proper owner. No need to get too detailed
            // here as the underlying tables don't persist the owner as changes come dynamically. Owner shows up when we retrieve
            // once underlying table is exposed.
            //
            tableDef = new TableDefinition(tableName: tableName,
                                    columns: tableDef.Columns,
                                    indexes: tableDef.Indexes,
                                    dbspace: tableDef.DbSpace,
                                    dataObjectType: tableDef.DataObjectType,
                                    schemaName: "dranerel");
            // The result carries the per-index table name and "dranerel" as owner.
            return tableDef;
        }
    }
}
