/*
 * Maps one row of the x12n835svc table onto a DataObject so the Meldanix.Data layer can read and
 * write it. Each column has a private backing field and a public property, and each property's
 * setter passes the field, the new value and the column name to setFieldIfDifferent. The static
 * part is built once, when the type is initialized. initTableDef describes the 29 columns, their
 * types and four indexes, and the result is cached in _tableDef. GetTableDefinition returns that
 * definition for every instance, and the nested Columns class builds its typed column objects from
 * it. InitializeColumns binds each backing field to one of those column objects, and SetMaxnumKey
 * fills a zero primary key from a legacy key counter.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{

    /// <summary>
    /// OnBase schema compatible class for table x12n835svc.
    /// </summary>

    [Serializable()]
    public sealed class x12n835svc : DataObject
    {

        /// <summary>
        /// The Table Definition used for classes generated for the OnBase database schema.
        /// </summary>
        /// <returns>Definition for the x12n835svc table.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same static object built once by initTableDef, so
            // anything that changes it is seen by all rows of this type.
            return _tableDef;
        }

        #region Properties

        // -- svc835num --
        /// <summary> 
        /// Primary column for x12n835svc. 
        /// Type: int
        /// Null: Not Null
        /// </summary> 
        public long svc835num
        {
            // The key is held in a long, while initTableDef declares the column as
            // DataType.Integer. On a new object it stays at the field's default of 0 until it is
            // set here or SetMaxnumKey draws one.
            get
            {
                // Returns the backing field directly, so a value written into it by the mapper
                // through the ref in InitializeColumns shows here without ever passing through the
                // setter.
                return _svc835num;
            }
            set
            {
                // The third argument is the column name as plain text and must read exactly as in
                // initTableDef and ColumnNames. The compiler does not check it, so a typo or a
                // column rename would not show at build time.
                setFieldIfDifferent(ref _svc835num, value, "svc835num");
            }
        }

        // -- batchnum --
        /// <summary> 
        /// Type: int
        /// Null: Not Null
        /// </summary> 
        public long batchnum
        {
            // One of three non-unique single-column indexes in initTableDef, x12n835svc4, covers
            // this column.
            get
            {
                return _batchnum;
            }
            set
            {
                // Like every setter in this class, it passes the value on unchanged to
                // setFieldIfDifferent. Whether an equal value counts as a change is decided there,
                // not here.
                setFieldIfDifferent(ref _batchnum, value, "batchnum");
            }
        }

        // -- st835num --
        /// <summary> 
        /// Type: int
        /// Null: Not Null
        /// </summary> 
        public long st835num
        {
            // Covered by the non-unique index x12n835svc2 in initTableDef.
            get
            {
                return _st835num;
            }
            set
            {
                setFieldIfDifferent(ref _st835num, value, "st835num");
            }
        }

        // -- clp835num --
        /// <summary> 
        /// Type: int
        /// Null: Not Null
        /// </summary> 
        public long clp835num
        {
            // Covered by the non-unique index x12n835svc3 in initTableDef.
            get
            {
                return _clp835num;
            }
            set
            {
                setFieldIfDifferent(ref _clp835num, value, "clp835num");
            }
        }

        // -- loopid --
        /// <summary> 
        /// Type: char(5)
        /// Null: Not Null
        /// </summary> 
        public string loopid
        {
            // No length check happens here. The 5-character limit appears only as the length
            // argument of the ColumnDefinition in initTableDef, and the setter neither trims nor
            // measures the string.
            get
            {
                // A new object returns the field's initial Default.ONBASE_DEFAULT_STRING until a
                // value is set or mapped in. Every string field in this class starts the same way.
                return _loopid;
            }
            set
            {
                setFieldIfDifferent(ref _loopid, value, "loopid");
            }
        }

        // -- segposition --
        /// <summary> 
        /// Type: int
        /// Null: Not Null
        /// </summary> 
        public long segposition
        {
            // Not indexed in initTableDef, so unlike batchnum, st835num and clp835num, filtering
            // on this column gets no index of its own from this definition.
            get
            {
                return _segposition;
            }
            set
            {
                setFieldIfDifferent(ref _segposition, value, "segposition");
            }
        }

        // -- setposition --
        /// <summary> 
        /// Type: int
        /// Null: Not Null
        /// </summary> 
        public long setposition
        {
            // Stored as a long like segposition. The two columns have no link in this class, and
            // nothing here keeps them consistent with each other.
            get
            {
                return _setposition;
            }
            set
            {
                setFieldIfDifferent(ref _setposition, value, "setposition");
            }
        }

        // -- svc011procq --
        /// <summary> 
        /// Type: char(2)
        /// Null: Not Null
        /// </summary> 
        public string svc011procq
        {
            // First field of the svc01 group: a char(2) qualifier, a char(48) code, four char(2)
            // modifiers, a char(80) description and svc018serviceid. The svc06 group repeats the
            // same shape with the same lengths.
            get
            {
                return _svc011procq;
            }
            set
            {
                setFieldIfDifferent(ref _svc011procq, value, "svc011procq");
            }
        }

        // -- svc012proccode --
        /// <summary> 
        /// Type: char(48)
        /// Null: Not Null
        /// </summary> 
        public string svc012proccode
        {
            // Declared as char(48) in initTableDef, the same width as svc062proccode,
            // svc04revenuecode and the two char service id columns.
            get
            {
                return _svc012proccode;
            }
            set
            {
                setFieldIfDifferent(ref _svc012proccode, value, "svc012proccode");
            }
        }

        // -- svc013procmod --
        /// <summary> 
        /// Type: char(2)
        /// Null: Not Null
        /// </summary> 
        public string svc013procmod
        {
            // First of four char(2) modifier columns in this group, numbered svc013 to svc016.
            // Each one is independent, and nothing requires them to be filled in order.
            get
            {
                return _svc013procmod;
            }
            set
            {
                setFieldIfDifferent(ref _svc013procmod, value, "svc013procmod");
            }
        }

        // -- svc014procmod --
        /// <summary> 
        /// Type: char(2)
        /// Null: Not Null
        /// </summary> 
        public string svc014procmod
        {
            get
            {
                return _svc014procmod;
            }
            set
            {
                setFieldIfDifferent(ref _svc014procmod, value, "svc014procmod");
            }
        }

        // -- svc015procmod --
        /// <summary> 
        /// Type: char(2)
        /// Null: Not Null
        /// </summary> 
        public string svc015procmod
        {
            get
            {
                return _svc015procmod;
            }
            set
            {
                setFieldIfDifferent(ref _svc015procmod, value, "svc015procmod");
            }
        }

        // -- svc016procmod --
        /// <summary> 
        /// Type: char(2)
        /// Null: Not Null
        /// </summary> 
        public string svc016procmod
        {
            get
            {
                return _svc016procmod;
            }
            set
            {
                setFieldIfDifferent(ref _svc016procmod, value, "svc016procmod");
            }
        }

        // -- svc017description --
        /// <summary> 
        /// Type: char(80)
        /// Null: Not Null
        /// </summary> 
        public string svc017description
        {
            // The widest text column in the table at char(80); svc067description has the same
            // width.
            get
            {
                return _svc017description;
            }
            set
            {
                setFieldIfDifferent(ref _svc017description, value, "svc017description");
            }
        }

        // -- svc02chargeamt --
        /// <summary> 
        /// Type: decimal
        /// Null: Not Null
        /// </summary> 
        public decimal svc02chargeamt
        {
            // Mapped to DataType.Currency in initTableDef and to CurrencyColumn in Columns. This
            // property applies no rounding and no scale of its own.
            get
            {
                return _svc02chargeamt;
            }
            set
            {
                setFieldIfDifferent(ref _svc02chargeamt, value, "svc02chargeamt");
            }
        }

        // -- svc03paidamt --
        /// <summary> 
        /// Type: decimal
        /// Null: Not Null
        /// </summary> 
        public decimal svc03paidamt
        {
            // This property does not compare the paid amount with svc02chargeamt. Each decimal is
            // stored as given, and a new object starts both at 0.
            get
            {
                return _svc03paidamt;
            }
            set
            {
                setFieldIfDifferent(ref _svc03paidamt, value, "svc03paidamt");
            }
        }

        // -- svc04revenuecode --
        /// <summary> 
        /// Type: char(48)
        /// Null: Not Null
        /// </summary> 
        public string svc04revenuecode
        {
            // A char(48) text column even though it holds a code, so comparisons on it are string
            // comparisons.
            get
            {
                return _svc04revenuecode;
            }
            set
            {
                setFieldIfDifferent(ref _svc04revenuecode, value, "svc04revenuecode");
            }
        }

        // -- svc05unitsofservice --
        /// <summary> 
        /// Type: char(15)
        /// Null: Not Null
        /// </summary> 
        public string svc05unitsofservice
        {
            // Units are kept as char(15) text, not as a number. A caller that needs arithmetic on
            // units must parse the string first.
            get
            {
                return _svc05unitsofservice;
            }
            set
            {
                setFieldIfDifferent(ref _svc05unitsofservice, value, "svc05unitsofservice");
            }
        }

        // -- svc061procq --
        /// <summary> 
        /// Type: char(2)
        /// Null: Not Null
        /// </summary> 
        public string svc061procq
        {
            // Start of the svc06 group. It mirrors the svc01 group field for field: a char(2)
            // qualifier, a char(48) code, four char(2) modifiers and a char(80) description.
            get
            {
                return _svc061procq;
            }
            set
            {
                setFieldIfDifferent(ref _svc061procq, value, "svc061procq");
            }
        }

        // -- svc062proccode --
        /// <summary> 
        /// Type: char(48)
        /// Null: Not Null
        /// </summary> 
        public string svc062proccode
        {
            get
            {
                return _svc062proccode;
            }
            set
            {
                setFieldIfDifferent(ref _svc062proccode, value, "svc062proccode");
            }
        }

        // -- svc063procmod --
        /// <summary> 
        /// Type: char(2)
        /// Null: Not Null
        /// </summary> 
        public string svc063procmod
        {
            // First of the four char(2) modifiers svc063 to svc066, each the counterpart of svc013
            // to svc016 with the same length.
            get
            {
                return _svc063procmod;
            }
            set
            {
                setFieldIfDifferent(ref _svc063procmod, value, "svc063procmod");
            }
        }

        // -- svc064procmod --
        /// <summary> 
        /// Type: char(2)
        /// Null: Not Null
        /// </summary> 
        public string svc064procmod
        {
            get
            {
                return _svc064procmod;
            }
            set
            {
                setFieldIfDifferent(ref _svc064procmod, value, "svc064procmod");
            }
        }

        // -- svc065procmod --
        /// <summary> 
        /// Type: char(2)
        /// Null: Not Null
        /// </summary> 
        public string svc065procmod
        {
            get
            {
                return _svc065procmod;
            }
            set
            {
                setFieldIfDifferent(ref _svc065procmod, value, "svc065procmod");
            }
        }

        // -- svc066procmod --
        /// <summary> 
        /// Type: char(2)
        /// Null: Not Null
        /// </summary> 
        public string svc066procmod
        {
            get
            {
                return _svc066procmod;
            }
            set
            {
                setFieldIfDifferent(ref _svc066procmod, value, "svc066procmod");
            }
        }

        // -- svc067description --
        /// <summary> 
        /// Type: char(80)
        /// Null: Not Null
        /// </summary> 
        public string svc067description
        {
            get
            {
                return _svc067description;
            }
            set
            {
                setFieldIfDifferent(ref _svc067description, value, "svc067description");
            }
        }

        // -- svc07unitsofservice --
        /// <summary> 
        /// Type: char(15)
        /// Null: Not Null
        /// </summary> 
        public string svc07unitsofservice
        {
            // Text of the same char(15) width as svc05unitsofservice, and like it not parsed or
            // checked here.
            get
            {
                return _svc07unitsofservice;
            }
            set
            {
                setFieldIfDifferent(ref _svc07unitsofservice, value, "svc07unitsofservice");
            }
        }

        // -- svc018serviceid --
        /// <summary> 
        /// Type: int
        /// Null: Not Null
        /// </summary> 
        public long svc018serviceid
        {
            // Unlike its counterpart svc068serviceid, which is char(48), this column is an Integer
            // held in a long. It therefore defaults to 0 rather than to the default string.
            get
            {
                return _svc018serviceid;
            }
            set
            {
                setFieldIfDifferent(ref _svc018serviceid, value, "svc018serviceid");
            }
        }

        // -- svc068serviceid --
        /// <summary> 
        /// Type: char(48)
        /// Null: Not Null
        /// </summary> 
        public string svc068serviceid
        {
            // The char(48) counterpart in the svc06 group. Its type differs from svc018serviceid,
            // so the two cannot be copied into each other without a conversion.
            get
            {
                return _svc068serviceid;
            }
            set
            {
                setFieldIfDifferent(ref _svc068serviceid, value, "svc068serviceid");
            }
        }

        // -- svc018serviceidr --
        /// <summary> 
        /// Type: char(48)
        /// Null: Not Null
        /// </summary> 
        public string svc018serviceidr
        {
            // A char(48) column sharing the svc018 prefix but typed as text, unlike
            // svc018serviceid. It is mapped and defined separately from it.
            get
            {
                return _svc018serviceidr;
            }
            set
            {
                setFieldIfDifferent(ref _svc018serviceidr, value, "svc018serviceidr");
            }
        }

        #endregion

        #region static

        // --- Variables ---

        // -- svc835num --
        private long _svc835num;  //Primary column for x12n835svc. (int, Not Null)    

        // -- batchnum --
        private long _batchnum;  //int, Not Null 

        // -- st835num --
        private long _st835num;  //int, Not Null 

        // -- clp835num --
        private long _clp835num;  //int, Not Null 

        // -- loopid --
        private string _loopid = Default.ONBASE_DEFAULT_STRING;  //char(5), Not Null 

        // -- segposition --
        private long _segposition;  //int, Not Null 

        // -- setposition --
        private long _setposition;  //int, Not Null 

        // -- svc011procq --
        private string _svc011procq = Default.ONBASE_DEFAULT_STRING;  //char(2), Not Null 

        // -- svc012proccode --
        private string _svc012proccode = Default.ONBASE_DEFAULT_STRING;  //char(48), Not Null 

        // -- svc013procmod --
        private string _svc013procmod = Default.ONBASE_DEFAULT_STRING;  //char(2), Not Null 

        // -- svc014procmod --
        private string _svc014procmod = Default.ONBASE_DEFAULT_STRING;  //char(2), Not Null 

        // -- svc015procmod --
        private string _svc015procmod = Default.ONBASE_DEFAULT_STRING;  //char(2), Not Null 

        // -- svc016procmod --
        private string _svc016procmod = Default.ONBASE_DEFAULT_STRING;  //char(2), Not Null 

        // -- svc017description --
        private string _svc017description = Default.ONBASE_DEFAULT_STRING;  //char(80), Not Null 

        // -- svc02chargeamt --
        private decimal _svc02chargeamt;  //decimal, Not Null 

        // -- svc03paidamt --
        private decimal _svc03paidamt;  //decimal, Not Null 

        // -- svc04revenuecode --
        private string _svc04revenuecode = Default.ONBASE_DEFAULT_STRING;  //char(48), Not Null 

        // -- svc05unitsofservice --
        private string _svc05unitsofservice = Default.ONBASE_DEFAULT_STRING;  //char(15), Not Null 

        // -- svc061procq --
        private string _svc061procq = Default.ONBASE_DEFAULT_STRING;  //char(2), Not Null 

        // -- svc062proccode --
        private string _svc062proccode = Default.ONBASE_DEFAULT_STRING;  //char(48), Not Null 

        // -- svc063procmod --
        private string _svc063procmod = Default.ONBASE_DEFAULT_STRING;  //char(2), Not Null 

        // -- svc064procmod --
        private string _svc064procmod = Default.ONBASE_DEFAULT_STRING;  //char(2), Not Null 

        // -- svc065procmod --
        private string _svc065procmod = Default.ONBASE_DEFAULT_STRING;  //char(2), Not Null 

        // -- svc066procmod --
        private string _svc066procmod = Default.ONBASE_DEFAULT_STRING;  //char(2), Not Null 

        // -- svc067description --
        private string _svc067description = Default.ONBASE_DEFAULT_STRING;  //char(80), Not Null 

        // -- svc07unitsofservice --
        private string _svc07unitsofservice = Default.ONBASE_DEFAULT_STRING;  //char(15), Not Null 

        // -- svc018serviceid --
        private long _svc018serviceid;  //int, Not Null 

        // -- svc068serviceid --
        private string _svc068serviceid = Default.ONBASE_DEFAULT_STRING;  //char(48), Not Null 

        // -- svc018serviceidr --
        private string _svc018serviceidr = Default.ONBASE_DEFAULT_STRING;  //char(48), Not Null 

        /// <summary>The cached table name, taken from the class name.</summary>
        private static string _tableName = null;

        /// <summary>
        /// Not a constant: it is computed from the class's own type name on first read and then
        /// cached in _tableName.
        /// </summary>
        public static string TableName
        {
            get
            {
                // A null cache means the name has not been read yet. After the first read the
                // field is never set back to null, so later reads skip the lookup.
                if (_tableName == null)
                {
                    // typeof(x12n835svc).Name yields "x12n835svc", the same text passed as a
                    // literal to the TableDefinition constructor. Renaming the class would change
                    // this value but not the table definition's name.
                    _tableName = typeof(x12n835svc).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Maps every column to its field
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, so each ref points at this object's own backing
            // fields. Through those refs the mapper can read or write the fields directly,
            // bypassing the property setters and setFieldIfDifferent.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                // The pairs follow the same order as the column array in initTableDef and
                // Columns.All. Each long field goes with an IntegerColumn, each string with a
                // CharColumn and each decimal with a CurrencyColumn, and a new column has to be
                // added to all of these lists.
                objectMapper.MapColumn(ref _svc835num, x12n835svc.Columns.SVC835NUM);
                objectMapper.MapColumn(ref _batchnum, x12n835svc.Columns.BATCHNUM);
                objectMapper.MapColumn(ref _st835num, x12n835svc.Columns.ST835NUM);
                objectMapper.MapColumn(ref _clp835num, x12n835svc.Columns.CLP835NUM);
                objectMapper.MapColumn(ref _loopid, x12n835svc.Columns.LOOPID);
                objectMapper.MapColumn(ref _segposition, x12n835svc.Columns.SEGPOSITION);
                objectMapper.MapColumn(ref _setposition, x12n835svc.Columns.SETPOSITION);
                objectMapper.MapColumn(ref _svc011procq, x12n835svc.Columns.SVC011PROCQ);
                objectMapper.MapColumn(ref _svc012proccode, x12n835svc.Columns.SVC012PROCCODE);
                objectMapper.MapColumn(ref _svc013procmod, x12n835svc.Columns.SVC013PROCMOD);
                objectMapper.MapColumn(ref _svc014procmod, x12n835svc.Columns.SVC014PROCMOD);
                objectMapper.MapColumn(ref _svc015procmod, x12n835svc.Columns.SVC015PROCMOD);
                objectMapper.MapColumn(ref _svc016procmod, x12n835svc.Columns.SVC016PROCMOD);
                objectMapper.MapColumn(ref _svc017description, x12n835svc.Columns.SVC017DESCRIPTION);
                // The two decimal fields are the only ones paired with CurrencyColumn objects.
                objectMapper.MapColumn(ref _svc02chargeamt, x12n835svc.Columns.SVC02CHARGEAMT);
                objectMapper.MapColumn(ref _svc03paidamt, x12n835svc.Columns.SVC03PAIDAMT);
                objectMapper.MapColumn(ref _svc04revenuecode, x12n835svc.Columns.SVC04REVENUECODE);
                objectMapper.MapColumn(ref _svc05unitsofservice, x12n835svc.Columns.SVC05UNITSOFSERVICE);
                objectMapper.MapColumn(ref _svc061procq, x12n835svc.Columns.SVC061PROCQ);
                objectMapper.MapColumn(ref _svc062proccode, x12n835svc.Columns.SVC062PROCCODE);
                objectMapper.MapColumn(ref _svc063procmod, x12n835svc.Columns.SVC063PROCMOD);
                objectMapper.MapColumn(ref _svc064procmod, x12n835svc.Columns.SVC064PROCMOD);
                objectMapper.MapColumn(ref _svc065procmod, x12n835svc.Columns.SVC065PROCMOD);
                objectMapper.MapColumn(ref _svc066procmod, x12n835svc.Columns.SVC066PROCMOD);
                objectMapper.MapColumn(ref _svc067description, x12n835svc.Columns.SVC067DESCRIPTION);
                objectMapper.MapColumn(ref _svc07unitsofservice, x12n835svc.Columns.SVC07UNITSOFSERVICE);
                // The one integer among the trailing service id fields, so it is the only one of
                // the last three paired with an IntegerColumn.
                objectMapper.MapColumn(ref _svc018serviceid, x12n835svc.Columns.SVC018SERVICEID);
                objectMapper.MapColumn(ref _svc068serviceid, x12n835svc.Columns.SVC068SERVICEID);
                objectMapper.MapColumn(ref _svc018serviceidr, x12n835svc.Columns.SVC018SERVICEIDR);
            });

        }

        /// <summary>
        /// Sets the primary keys from the Max Num
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. Any nonzero value, including a negative one or one set
            // earlier by a caller, is kept, so calling this method twice draws at most one key.
            if (this.svc835num == 0)
            {
                // The key is drawn from the legacy key counter named by LegacyKeys.SVC835Num for
                // the given data source, not from a database identity column, which is why
                // IsIdentity is false on the primary column.
                // Assigning through the property rather than the field routes the change through
                // setFieldIfDifferent, so the new key is recorded as a change to the row.
                svc835num = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SVC835Num);
            }
        }
        /// <summary>
        /// Returns UseNonStandardKeyGeneration value.
        /// </summary>
        /// <value>Whether the data objects uses non-standard key generation.</value>
        public override bool UseNonStandardKeyGeneration
        {
            // Fixed at false for every instance, whatever the state of the object.
            get { return false; }
        }
        /// <summary>
        /// Returns the table definitions
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            #region Column Definitions
            // Each column is described by its database name and data type. The name string must
            // match the ColumnNames constant and the name passed to DatabaseColumn.Create in
            // Columns.
            ColumnDefinition svc835num = new ColumnDefinition("svc835num", DataType.Integer);
            // Property holds the backing field's name as text. The compiler does not tie it to the
            // field, so renaming _svc835num without editing this string leaves the two out of
            // step.
            svc835num.Property = "_svc835num";
            // The only column marked as primary in this definition, and the only one covered by
            // the unique index x12n835svc1.
            svc835num.IsPrimary = true;
            svc835num.IsIdentity = false;
            // The only nonzero MaxNumKey in this table; every other column sets 0.
            svc835num.MaxNumKey = 1007;
            ColumnDefinition batchnum = new ColumnDefinition("batchnum", DataType.Integer);
            batchnum.Property = "_batchnum";
            batchnum.IsPrimary = false;
            batchnum.IsIdentity = false;
            batchnum.MaxNumKey = 0;
            ColumnDefinition st835num = new ColumnDefinition("st835num", DataType.Integer);
            st835num.Property = "_st835num";
            st835num.IsPrimary = false;
            st835num.IsIdentity = false;
            st835num.MaxNumKey = 0;
            ColumnDefinition clp835num = new ColumnDefinition("clp835num", DataType.Integer);
            clp835num.Property = "_clp835num";
            clp835num.IsPrimary = false;
            clp835num.IsIdentity = false;
            clp835num.MaxNumKey = 0;
            // Char columns take their length as the third argument, here 5. Integer and Currency
            // columns are built without one.
            ColumnDefinition loopid = new ColumnDefinition("loopid", DataType.Char, 5);
            loopid.Property = "_loopid";
            loopid.IsPrimary = false;
            loopid.IsIdentity = false;
            loopid.MaxNumKey = 0;
            ColumnDefinition segposition = new ColumnDefinition("segposition", DataType.Integer);
            segposition.Property = "_segposition";
            segposition.IsPrimary = false;
            segposition.IsIdentity = false;
            segposition.MaxNumKey = 0;
            ColumnDefinition setposition = new ColumnDefinition("setposition", DataType.Integer);
            setposition.Property = "_setposition";
            setposition.IsPrimary = false;
            setposition.IsIdentity = false;
            setposition.MaxNumKey = 0;
            // The first of the char(2) columns. Every qualifier and modifier column in both groups
            // uses the same length of 2.
            ColumnDefinition svc011procq = new ColumnDefinition("svc011procq", DataType.Char, 2);
            svc011procq.Property = "_svc011procq";
            svc011procq.IsPrimary = false;
            svc011procq.IsIdentity = false;
            svc011procq.MaxNumKey = 0;
            ColumnDefinition svc012proccode = new ColumnDefinition("svc012proccode", DataType.Char, 48);
            svc012proccode.Property = "_svc012proccode";
            svc012proccode.IsPrimary = false;
            svc012proccode.IsIdentity = false;
            svc012proccode.MaxNumKey = 0;
            ColumnDefinition svc013procmod = new ColumnDefinition("svc013procmod", DataType.Char, 2);
            svc013procmod.Property = "_svc013procmod";
            svc013procmod.IsPrimary = false;
            svc013procmod.IsIdentity = false;
            svc013procmod.MaxNumKey = 0;
            ColumnDefinition svc014procmod = new ColumnDefinition("svc014procmod", DataType.Char, 2);
            svc014procmod.Property = "_svc014procmod";
            svc014procmod.IsPrimary = false;
            svc014procmod.IsIdentity = false;
            svc014procmod.MaxNumKey = 0;
            ColumnDefinition svc015procmod = new ColumnDefinition("svc015procmod", DataType.Char, 2);
            svc015procmod.Property = "_svc015procmod";
            svc015procmod.IsPrimary = false;
            svc015procmod.IsIdentity = false;
            svc015procmod.MaxNumKey = 0;
            ColumnDefinition svc016procmod = new ColumnDefinition("svc016procmod", DataType.Char, 2);
            svc016procmod.Property = "_svc016procmod";
            svc016procmod.IsPrimary = false;
            svc016procmod.IsIdentity = false;
            svc016procmod.MaxNumKey = 0;
            ColumnDefinition svc017description = new ColumnDefinition("svc017description", DataType.Char, 80);
            svc017description.Property = "_svc017description";
            svc017description.IsPrimary = false;
            svc017description.IsIdentity = false;
            svc017description.MaxNumKey = 0;
            // Both decimal amount columns use DataType.Currency and are the only Currency columns
            // in the table.
            ColumnDefinition svc02chargeamt = new ColumnDefinition("svc02chargeamt", DataType.Currency);
            svc02chargeamt.Property = "_svc02chargeamt";
            svc02chargeamt.IsPrimary = false;
            svc02chargeamt.IsIdentity = false;
            svc02chargeamt.MaxNumKey = 0;
            ColumnDefinition svc03paidamt = new ColumnDefinition("svc03paidamt", DataType.Currency);
            svc03paidamt.Property = "_svc03paidamt";
            svc03paidamt.IsPrimary = false;
            svc03paidamt.IsIdentity = false;
            svc03paidamt.MaxNumKey = 0;
            ColumnDefinition svc04revenuecode = new ColumnDefinition("svc04revenuecode", DataType.Char, 48);
            svc04revenuecode.Property = "_svc04revenuecode";
            svc04revenuecode.IsPrimary = false;
            svc04revenuecode.IsIdentity = false;
            svc04revenuecode.MaxNumKey = 0;
            // Declared as char with length 15, so the units column is text in the database as well
            // as in the class.
            ColumnDefinition svc05unitsofservice = new ColumnDefinition("svc05unitsofservice", DataType.Char, 15);
            svc05unitsofservice.Property = "_svc05unitsofservice";
            svc05unitsofservice.IsPrimary = false;
            svc05unitsofservice.IsIdentity = false;
            svc05unitsofservice.MaxNumKey = 0;
            ColumnDefinition svc061procq = new ColumnDefinition("svc061procq", DataType.Char, 2);
            svc061procq.Property = "_svc061procq";
            svc061procq.IsPrimary = false;
            svc061procq.IsIdentity = false;
            svc061procq.MaxNumKey = 0;
            ColumnDefinition svc062proccode = new ColumnDefinition("svc062proccode", DataType.Char, 48);
            svc062proccode.Property = "_svc062proccode";
            svc062proccode.IsPrimary = false;
            svc062proccode.IsIdentity = false;
            svc062proccode.MaxNumKey = 0;
            ColumnDefinition svc063procmod = new ColumnDefinition("svc063procmod", DataType.Char, 2);
            svc063procmod.Property = "_svc063procmod";
            svc063procmod.IsPrimary = false;
            svc063procmod.IsIdentity = false;
            svc063procmod.MaxNumKey = 0;
            ColumnDefinition svc064procmod = new ColumnDefinition("svc064procmod", DataType.Char, 2);
            svc064procmod.Property = "_svc064procmod";
            svc064procmod.IsPrimary = false;
            svc064procmod.IsIdentity = false;
            svc064procmod.MaxNumKey = 0;
            ColumnDefinition svc065procmod = new ColumnDefinition("svc065procmod", DataType.Char, 2);
            svc065procmod.Property = "_svc065procmod";
            svc065procmod.IsPrimary = false;
            svc065procmod.IsIdentity = false;
            svc065procmod.MaxNumKey = 0;
            ColumnDefinition svc066procmod = new ColumnDefinition("svc066procmod", DataType.Char, 2);
            svc066procmod.Property = "_svc066procmod";
            svc066procmod.IsPrimary = false;
            svc066procmod.IsIdentity = false;
            svc066procmod.MaxNumKey = 0;
            ColumnDefinition svc067description = new ColumnDefinition("svc067description", DataType.Char, 80);
            svc067description.Property = "_svc067description";
            svc067description.IsPrimary = false;
            svc067description.IsIdentity = false;
            svc067description.MaxNumKey = 0;
            ColumnDefinition svc07unitsofservice = new ColumnDefinition("svc07unitsofservice", DataType.Char, 15);
            svc07unitsofservice.Property = "_svc07unitsofservice";
            svc07unitsofservice.IsPrimary = false;
            svc07unitsofservice.IsIdentity = false;
            svc07unitsofservice.MaxNumKey = 0;
            // Integer here, unlike the two char(48) service id columns defined after it, which is
            // why its property is a long.
            ColumnDefinition svc018serviceid = new ColumnDefinition("svc018serviceid", DataType.Integer);
            svc018serviceid.Property = "_svc018serviceid";
            svc018serviceid.IsPrimary = false;
            svc018serviceid.IsIdentity = false;
            svc018serviceid.MaxNumKey = 0;
            ColumnDefinition svc068serviceid = new ColumnDefinition("svc068serviceid", DataType.Char, 48);
            svc068serviceid.Property = "_svc068serviceid";
            svc068serviceid.IsPrimary = false;
            svc068serviceid.IsIdentity = false;
            svc068serviceid.MaxNumKey = 0;
            ColumnDefinition svc018serviceidr = new ColumnDefinition("svc018serviceidr", DataType.Char, 48);
            svc018serviceidr.Property = "_svc018serviceidr";
            svc018serviceidr.IsPrimary = false;
            svc018serviceidr.IsIdentity = false;
            svc018serviceidr.MaxNumKey = 0;
            #endregion

            #region Index Definitions
            // Four indexes, all in DbSpace.Index. x12n835svc1 covers the primary key alone and is
            // the only one marked unique. The other three each cover one of st835num, clp835num
            // and batchnum and are not marked unique.
            IndexDefinition[] indexes = new IndexDefinition[4]
                {
                new IndexDefinition("x12n835svc1", new ColumnDefinition[] { svc835num }, DbSpace.Index){IsUnique =
true},
                new IndexDefinition("x12n835svc2", new ColumnDefinition[] { st835num }, DbSpace.Index),
                new IndexDefinition("x12n835svc3", new ColumnDefinition[] { clp835num }, DbSpace.Index),
                new IndexDefinition("x12n835svc4", new ColumnDefinition[] { batchnum }, DbSpace.Index)            };
            #endregion

            #region Table Definition
            // The column array is passed in the same order used by the mapping and Columns.All.
            // The table name is a literal here, not TableName, and typeof(x12n835svc) links the
            // definition back to this class.
            TableDefinition tableDef =
               new TableDefinition("x12n835svc",
               new ColumnDefinition[] { svc835num, batchnum, st835num, clp835num, loopid, segposition,
    setposition, svc011procq, svc012proccode, svc013procmod, svc014procmod, svc015procmod, svc016procmod,
    svc017description, svc02chargeamt, svc03paidamt, svc04revenuecode, svc05unitsofservice, svc061procq,
    svc062proccode, svc063procmod, svc064procmod, svc065procmod, svc066procmod, svc067description,
    svc07unitsofservice, svc018serviceid, svc068serviceid, svc018serviceidr },
               indexes,  DbSpace.Index, typeof(x12n835svc), "dranerel");
            #endregion

            // Each call builds new ColumnDefinition and IndexDefinition objects. Only the call in
            // _tableDef's initializer feeds the shared definition, and another call would produce
            // a separate, unshared copy.
            return tableDef;
        }
        /// <summary>
        /// Static field initializers run in text order. The nested classes read _tableDef, which
        /// forces this type's static initialization before any of their column objects are created.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Typed column objects for building queries and for the field mapping. Each is created by
        /// name against _tableDef, and every name used here matches a column name given in
        /// initTableDef.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// These static readonly fields are initialized in text order the first time Columns is
            /// used. Reading _tableDef also triggers x12n835svc's own static initialization if it
            /// has not yet run.
            /// </summary>
            public static readonly IntegerColumn SVC835NUM =
          DatabaseColumn.Create<IntegerColumn>("svc835num", _tableDef);
            public static readonly IntegerColumn BATCHNUM =
          DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public static readonly IntegerColumn ST835NUM =
          DatabaseColumn.Create<IntegerColumn>("st835num", _tableDef);
            public static readonly IntegerColumn CLP835NUM =
          DatabaseColumn.Create<IntegerColumn>("clp835num", _tableDef);
            /// <summary>
            /// A CharColumn to match the DataType.Char definition. The column type chosen in
            /// Columns follows the DataType given in initTableDef for the same name.
            /// </summary>
            public static readonly CharColumn LOOPID =
          DatabaseColumn.Create<CharColumn>("loopid", _tableDef);
            public static readonly IntegerColumn SEGPOSITION =
          DatabaseColumn.Create<IntegerColumn>("segposition", _tableDef);
            public static readonly IntegerColumn SETPOSITION =
          DatabaseColumn.Create<IntegerColumn>("setposition", _tableDef);
            public static readonly CharColumn SVC011PROCQ =
          DatabaseColumn.Create<CharColumn>("svc011procq", _tableDef);
            public static readonly CharColumn SVC012PROCCODE =
          DatabaseColumn.Create<CharColumn>("svc012proccode", _tableDef);
            public static readonly CharColumn SVC013PROCMOD =
          DatabaseColumn.Create<CharColumn>("svc013procmod", _tableDef);
            public static readonly CharColumn SVC014PROCMOD =
          DatabaseColumn.Create<CharColumn>("svc014procmod", _tableDef);
            public static readonly CharColumn SVC015PROCMOD =
          DatabaseColumn.Create<CharColumn>("svc015procmod", _tableDef);
            public static readonly CharColumn SVC016PROCMOD =
          DatabaseColumn.Create<CharColumn>("svc016procmod", _tableDef);
            public static readonly CharColumn SVC017DESCRIPTION =
          DatabaseColumn.Create<CharColumn>("svc017description", _tableDef);
            /// <summary>
            /// CurrencyColumn matches the DataType.Currency used for this column in initTableDef.
            /// </summary>
            public static readonly CurrencyColumn SVC02CHARGEAMT =
          DatabaseColumn.Create<CurrencyColumn>("svc02chargeamt", _tableDef);
            public static readonly CurrencyColumn SVC03PAIDAMT =
          DatabaseColumn.Create<CurrencyColumn>("svc03paidamt", _tableDef);
            public static readonly CharColumn SVC04REVENUECODE =
          DatabaseColumn.Create<CharColumn>("svc04revenuecode", _tableDef);
            public static readonly CharColumn SVC05UNITSOFSERVICE =
          DatabaseColumn.Create<CharColumn>("svc05unitsofservice", _tableDef);
            public static readonly CharColumn SVC061PROCQ =
          DatabaseColumn.Create<CharColumn>("svc061procq", _tableDef);
            public static readonly CharColumn SVC062PROCCODE =
          DatabaseColumn.Create<CharColumn>("svc062proccode", _tableDef);
            public static readonly CharColumn SVC063PROCMOD =
          DatabaseColumn.Create<CharColumn>("svc063procmod", _tableDef);
            public static readonly CharColumn SVC064PROCMOD =
          DatabaseColumn.Create<CharColumn>("svc064procmod", _tableDef);
            public static readonly CharColumn SVC065PROCMOD =
          DatabaseColumn.Create<CharColumn>("svc065procmod", _tableDef);
            public static readonly CharColumn SVC066PROCMOD =
          DatabaseColumn.Create<CharColumn>("svc066procmod", _tableDef);
            public static readonly CharColumn SVC067DESCRIPTION =
          DatabaseColumn.Create<CharColumn>("svc067description", _tableDef);
            public static readonly CharColumn SVC07UNITSOFSERVICE =
          DatabaseColumn.Create<CharColumn>("svc07unitsofservice", _tableDef);
            /// <summary>
            /// IntegerColumn, matching its Integer definition, while its neighbours on either side
            /// are CharColumn.
            /// </summary>
            public static readonly IntegerColumn SVC018SERVICEID =
          DatabaseColumn.Create<IntegerColumn>("svc018serviceid", _tableDef);
            public static readonly CharColumn SVC068SERVICEID =
          DatabaseColumn.Create<CharColumn>("svc068serviceid", _tableDef);
            public static readonly CharColumn SVC018SERVICEIDR =
          DatabaseColumn.Create<CharColumn>("svc018serviceidr", _tableDef);
            /// <summary>
            /// All must stay after every column field. Static fields initialize in text order, so
            /// moving this line above any column would put a null into the list.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new List<DatabaseColumn> { SVC835NUM, BATCHNUM, ST835NUM,
          CLP835NUM, LOOPID, SEGPOSITION, SETPOSITION, SVC011PROCQ, SVC012PROCCODE, SVC013PROCMOD, SVC014PROCMOD,
          SVC015PROCMOD, SVC016PROCMOD, SVC017DESCRIPTION, SVC02CHARGEAMT, SVC03PAIDAMT, SVC04REVENUECODE,
          SVC05UNITSOFSERVICE, SVC061PROCQ, SVC062PROCCODE, SVC063PROCMOD, SVC064PROCMOD, SVC065PROCMOD, SVC066PROCMOD,
      SVC067DESCRIPTION, SVC07UNITSOFSERVICE, SVC018SERVICEID, SVC068SERVICEID, SVC018SERVICEIDR });
        }

        /// <summary>
        /// Plain const strings equal to the column names. Consts are copied into calling code at
        /// compile time, so a caller keeps an old value until it is rebuilt.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Each constant is a separate literal from the names in initTableDef and Columns, so
            /// renaming a column means changing all three places together.
            /// </summary>
            public const string SVC835NUM = "svc835num";
            public const string BATCHNUM = "batchnum";
            public const string ST835NUM = "st835num";
            public const string CLP835NUM = "clp835num";
            public const string LOOPID = "loopid";
            public const string SEGPOSITION = "segposition";
            public const string SETPOSITION = "setposition";
            public const string SVC011PROCQ = "svc011procq";
            public const string SVC012PROCCODE = "svc012proccode";
            public const string SVC013PROCMOD = "svc013procmod";
            public const string SVC014PROCMOD = "svc014procmod";
            public const string SVC015PROCMOD = "svc015procmod";
            public const string SVC016PROCMOD = "svc016procmod";
            public const string SVC017DESCRIPTION = "svc017description";
            public const string SVC02CHARGEAMT = "svc02chargeamt";
            public const string SVC03PAIDAMT = "svc03paidamt";
            public const string SVC04REVENUECODE = "svc04revenuecode";
            public const string SVC05UNITSOFSERVICE = "svc05unitsofservice";
            public const string SVC061PROCQ = "svc061procq";
            public const string SVC062PROCCODE = "svc062proccode";
            public const string SVC063PROCMOD = "svc063procmod";
            public const string SVC064PROCMOD = "svc064procmod";
            public const string SVC065PROCMOD = "svc065procmod";
            public const string SVC066PROCMOD = "svc066procmod";
            public const string SVC067DESCRIPTION = "svc067description";
            public const string SVC07UNITSOFSERVICE = "svc07unitsofservice";
            public const string SVC018SERVICEID = "svc018serviceid";
            public const string SVC068SERVICEID = "svc068serviceid";
            public const string SVC018SERVICEIDR = "svc018serviceidr";
        }
        #endregion static
    }

}
