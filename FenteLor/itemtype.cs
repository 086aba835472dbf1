/*
 * Maps one row of the itemtype table to an object. Each column has a private field, a public
 * property whose setter passes the column's name to setFieldIfDifferent, a typed handle in Columns
 * and a constant in ColumnNames. One static TableDefinition, built by initTableDef when the type
 * initializes, lists the 45 columns with their types, sizes and primary key, plus two indexes;
 * GetTableDefinition and every Columns entry read it. InitializeColumns registers a delegate that
 * hands each private field by reference to a mapper, so mapping works on the fields and bypasses
 * the property setters. SetMaxnumKey fills the primary key from KeyGenerator only while it is
 * still 0.
 */
using System;

using Meldanix.Data;

namespace FenteLor {
    /// <summary>
    /// Marked serializable, so this class's own instance fields, including every column value, take
    /// part in formatter serialization. Being sealed, no subclass can add columns, so the 45-column
    /// set here is the whole shape of the row object.
    /// </summary>
    [Serializable]
    public sealed class itemtype : DataObject {
        /// <summary>
        /// Backing field for the primary key. A fresh instance holds 0 here, which SetMaxnumKey
        /// treats as no key yet. Any nonzero value, whether set by a caller or written by the
        /// mapper, is left alone by that method.
        /// </summary>
        private long _itemtypenum;
        /// <summary>
        /// String fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null, so a new
        /// object carries that constant in each of its five string columns until they are set or
        /// mapped. The long fields have no initializer and start at 0.
        /// </summary>
        private string _itemtypename = Common.Default.ONBASE_DEFAULT_STRING;
        private long _itrevnum;
        private long _itemtypegroupnum;
        private long _minnumkeys;
        private long _datedefault;
        private long _filetypenum;
        private long _compressfile;
        private long _delafter;
        private long _overlayitemnum;
        private long _disleftmargin;
        private long _disrightmargin;
        private long _distopmargin;
        private long _disbottommargin;
        private long _disfontnum;
        private long _prtfontnum;
        /// <summary>
        /// These three strings are each declared as 150-character CHAR columns in initTableDef.
        /// Nothing in this class checks a value's length before it is stored.
        /// </summary>
        private string _autonamestring = Common.Default.ONBASE_DEFAULT_STRING;
        private string _stapleautoname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _printautoname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _charsperline;
        private long _linesperpage;
        private long _inuse;
        private long _diskgroupnum;
        private long _bitmapnum;
        private long _iconnum;
        private long _fontnum;
        private long _printformatnum;
        private long _printflag;
        private long _keysettablenum;
        private long _displaythumbs;
        private long _numrows;
        private long _indexmodelfile;
        private long _reportmodelfile;
        private long _ocritemtype;
        private long _zynum;
        private long _keygrouptablenum;
        private long _isdocrevisionable;
        private long _docsourceflag;
        private long _imagewindowflags;
        private long _apiitemtypenum;
        private long _uiflags;
        private long _defprtfiletypenum;
        private long _itemtypeflags;
        /// <summary>
        /// Backs the longest string column, declared with 255 characters in initTableDef.
        /// </summary>
        private string _monarchexpfile = Common.Default.ONBASE_DEFAULT_STRING;
        private long _monarchexptype;


        /// <summary>
        /// Does no work itself. Field initializers have already set longs to 0 and strings to the
        /// default constant, and the static table definition exists before any instance can be
        /// made. The key stays 0 until SetMaxnumKey or a setter assigns one.
        /// </summary>
        public itemtype () {
    }


        /// <summary>
        /// Returns the single static definition instead of building one, so every instance hands
        /// back the same object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition () {
            return _tableDef;
        }


        /// <summary>
        /// Built once, when itemtype's static fields initialize, and shared by every instance, by
        /// GetTableDefinition and by each entry in Columns. Columns reads this field in its own
        /// initializers, so initTableDef must not touch Columns: that would start Columns'
        /// initialization while this field is still null.
        /// </summary>
        [NonSerialized ()]
        private static TableDefinition _tableDef = initTableDef();


        /// <summary>
        /// Primary key. SetMaxnumKey assigns through this setter, so a generated key reaches
        /// setFieldIfDifferent like any other assignment. In every setter here the last argument is
        /// the column name, the same string used in ColumnNames, Columns and initTableDef.
        /// </summary>
        public  long itemtypenum {
            get { return this._itemtypenum; }
            set { this.setFieldIfDifferent (ref _itemtypenum, value, "itemtypenum"); }
        }


        /// <summary>
        /// Backed by a column declared with 66 characters in initTableDef and covered by the
        /// itemtype2 index. The setter passes any value, null included, straight on to
        /// setFieldIfDifferent.
        /// </summary>
        public  string itemtypename {
            get { return this._itemtypename; }
            set { this.setFieldIfDifferent (ref _itemtypename, value, "itemtypename"); }
        }


        /// <summary>
        /// Held as a long while initTableDef declares the column DataType.INTEGER; every integer
        /// column in this class follows that same pairing.
        /// </summary>
        public  long itrevnum {
            get { return this._itrevnum; }
            set { this.setFieldIfDifferent (ref _itrevnum, value, "itrevnum"); }
        }


        public  long itemtypegroupnum {
            get { return this._itemtypegroupnum; }
            set { this.setFieldIfDifferent (ref _itemtypegroupnum, value, "itemtypegroupnum"); }
        }


        public  long minnumkeys {
            get { return this._minnumkeys; }
            set { this.setFieldIfDifferent (ref _minnumkeys, value, "minnumkeys"); }
        }


        public  long datedefault {
            get { return this._datedefault; }
            set { this.setFieldIfDifferent (ref _datedefault, value, "datedefault"); }
        }


        public  long filetypenum {
            get { return this._filetypenum; }
            set { this.setFieldIfDifferent (ref _filetypenum, value, "filetypenum"); }
        }


        public  long compressfile {
            get { return this._compressfile; }
            set { this.setFieldIfDifferent (ref _compressfile, value, "compressfile"); }
        }


        public  long delafter {
            get { return this._delafter; }
            set { this.setFieldIfDifferent (ref _delafter, value, "delafter"); }
        }


        public  long overlayitemnum {
            get { return this._overlayitemnum; }
            set { this.setFieldIfDifferent (ref _overlayitemnum, value, "overlayitemnum"); }
        }


        /// <summary>
        /// The four margin values are independent longs. No range is enforced, and no relation
        /// between left and right or top and bottom is checked here.
        /// </summary>
        public  long disleftmargin {
            get { return this._disleftmargin; }
            set { this.setFieldIfDifferent (ref _disleftmargin, value, "disleftmargin"); }
        }


        public  long disrightmargin {
            get { return this._disrightmargin; }
            set { this.setFieldIfDifferent (ref _disrightmargin, value, "disrightmargin"); }
        }


        public  long distopmargin {
            get { return this._distopmargin; }
            set { this.setFieldIfDifferent (ref _distopmargin, value, "distopmargin"); }
        }


        public  long disbottommargin {
            get { return this._disbottommargin; }
            set { this.setFieldIfDifferent (ref _disbottommargin, value, "disbottommargin"); }
        }


        public  long disfontnum {
            get { return this._disfontnum; }
            set { this.setFieldIfDifferent (ref _disfontnum, value, "disfontnum"); }
        }


        public  long prtfontnum {
            get { return this._prtfontnum; }
            set { this.setFieldIfDifferent (ref _prtfontnum, value, "prtfontnum"); }
        }


        public  string autonamestring {
            get { return this._autonamestring; }
            set { this.setFieldIfDifferent (ref _autonamestring, value, "autonamestring"); }
        }


        public  string stapleautoname {
            get { return this._stapleautoname; }
            set { this.setFieldIfDifferent (ref _stapleautoname, value, "stapleautoname"); }
        }


        public  string printautoname {
            get { return this._printautoname; }
            set { this.setFieldIfDifferent (ref _printautoname, value, "printautoname"); }
        }


        /// <summary>
        /// As with every long column, this setter accepts zero or negative values without a check.
        /// </summary>
        public  long charsperline {
            get { return this._charsperline; }
            set { this.setFieldIfDifferent (ref _charsperline, value, "charsperline"); }
        }


        public  long linesperpage {
            get { return this._linesperpage; }
            set { this.setFieldIfDifferent (ref _linesperpage, value, "linesperpage"); }
        }


        public  long inuse {
            get { return this._inuse; }
            set { this.setFieldIfDifferent (ref _inuse, value, "inuse"); }
        }


        public  long diskgroupnum {
            get { return this._diskgroupnum; }
            set { this.setFieldIfDifferent (ref _diskgroupnum, value, "diskgroupnum"); }
        }


        public  long bitmapnum {
            get { return this._bitmapnum; }
            set { this.setFieldIfDifferent (ref _bitmapnum, value, "bitmapnum"); }
        }


        public  long iconnum {
            get { return this._iconnum; }
            set { this.setFieldIfDifferent (ref _iconnum, value, "iconnum"); }
        }


        public  long fontnum {
            get { return this._fontnum; }
            set { this.setFieldIfDifferent (ref _fontnum, value, "fontnum"); }
        }


        public  long printformatnum {
            get { return this._printformatnum; }
            set { this.setFieldIfDifferent (ref _printformatnum, value, "printformatnum"); }
        }


        public  long printflag {
            get { return this._printflag; }
            set { this.setFieldIfDifferent (ref _printflag, value, "printflag"); }
        }


        public  long keysettablenum {
            get { return this._keysettablenum; }
            set { this.setFieldIfDifferent (ref _keysettablenum, value, "keysettablenum"); }
        }


        public  long displaythumbs {
            get { return this._displaythumbs; }
            set { this.setFieldIfDifferent (ref _displaythumbs, value, "displaythumbs"); }
        }


        public  long numrows {
            get { return this._numrows; }
            set { this.setFieldIfDifferent (ref _numrows, value, "numrows"); }
        }


        public  long indexmodelfile {
            get { return this._indexmodelfile; }
            set { this.setFieldIfDifferent (ref _indexmodelfile, value, "indexmodelfile"); }
        }


        public  long reportmodelfile {
            get { return this._reportmodelfile; }
            set { this.setFieldIfDifferent (ref _reportmodelfile, value, "reportmodelfile"); }
        }


        public  long ocritemtype {
            get { return this._ocritemtype; }
            set { this.setFieldIfDifferent (ref _ocritemtype, value, "ocritemtype"); }
        }


        public  long zynum {
            get { return this._zynum; }
            set { this.setFieldIfDifferent (ref _zynum, value, "zynum"); }
        }


        public  long keygrouptablenum {
            get { return this._keygrouptablenum; }
            set { this.setFieldIfDifferent (ref _keygrouptablenum, value, "keygrouptablenum"); }
        }


        /// <summary>
        /// Although the name reads like a yes-or-no value, it is a long like the other columns, and
        /// this class does not restrict it to 0 or 1.
        /// </summary>
        public  long isdocrevisionable {
            get { return this._isdocrevisionable; }
            set { this.setFieldIfDifferent (ref _isdocrevisionable, value, "isdocrevisionable"); }
        }


        public  long docsourceflag {
            get { return this._docsourceflag; }
            set { this.setFieldIfDifferent (ref _docsourceflag, value, "docsourceflag"); }
        }


        /// <summary>
        /// Held as a plain long; this class defines no bit values for it and tests none.
        /// </summary>
        public  long imagewindowflags {
            get { return this._imagewindowflags; }
            set { this.setFieldIfDifferent (ref _imagewindowflags, value, "imagewindowflags"); }
        }


        public  long apiitemtypenum {
            get { return this._apiitemtypenum; }
            set { this.setFieldIfDifferent (ref _apiitemtypenum, value, "apiitemtypenum"); }
        }


        public  long uiflags {
            get { return this._uiflags; }
            set { this.setFieldIfDifferent (ref _uiflags, value, "uiflags"); }
        }


        public  long defprtfiletypenum {
            get { return this._defprtfiletypenum; }
            set { this.setFieldIfDifferent (ref _defprtfiletypenum, value, "defprtfiletypenum"); }
        }


        /// <summary>
        /// Like imagewindowflags and uiflags, the value is stored as given, with no masking or
        /// validation here.
        /// </summary>
        public  long itemtypeflags {
            get { return this._itemtypeflags; }
            set { this.setFieldIfDifferent (ref _itemtypeflags, value, "itemtypeflags"); }
        }


        /// <summary>
        /// On a fresh object the getter returns the default string constant, not null, as for the
        /// other string properties.
        /// </summary>
        public  string monarchexpfile {
            get { return this._monarchexpfile; }
            set { this.setFieldIfDifferent (ref _monarchexpfile, value, "monarchexpfile"); }
        }


        /// <summary>
        /// Last column in every list in this class: fields, properties, Columns, All, ColumnNames,
        /// mappings and column definitions. Keeping the same order in each list makes them easy to
        /// compare line by line when a column changes.
        /// </summary>
        public  long monarchexptype {
            get { return this._monarchexptype; }
            set { this.setFieldIfDifferent (ref _monarchexptype, value, "monarchexptype"); }
        }



        /// <summary>
        /// Cache for TableName, null until the property is first read.
        /// </summary>
        static string _tableName;
        /// <summary>
        /// Returns the class name, "itemtype". It is computed through reflection on the first read
        /// and the stored string is reused afterwards.
        /// </summary>
        public static string TableName {
            get
            {
                // Nothing else assigns _tableName, so this branch runs only until a first read
                // stores a value. Two threads arriving together would both store the same string.
                if (_tableName == null)
                {
                    _tableName = typeof(itemtype).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Typed column handles, one per table column, each created against _tableDef by name. Long
        /// fields pair with IntegerColumn and string fields with CharColumn, matching
        /// DataType.INTEGER and DataType.CHAR in initTableDef. Touching any member here first
        /// forces itemtype's static fields, so _tableDef exists before these initializers run.
        /// </summary>
        public static class Columns {
            /// <summary>
            /// The name passed here is the same string used for this column in initTableDef, in
            /// ColumnNames and in the property setter. Changing one of them without the others
            /// leaves them disagreeing.
            /// </summary>
            public readonly static IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public readonly static CharColumn ITEMTYPENAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("itemtypename", _tableDef);
            public readonly static IntegerColumn ITREVNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itrevnum", _tableDef);
            public readonly static IntegerColumn ITEMTYPEGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemtypegroupnum", _tableDef);
            public readonly static IntegerColumn MINNUMKEYS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("minnumkeys", _tableDef);
            public readonly static IntegerColumn DATEDEFAULT = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("datedefault", _tableDef);
            public readonly static IntegerColumn FILETYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
            public readonly static IntegerColumn COMPRESSFILE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("compressfile", _tableDef);
            public readonly static IntegerColumn DELAFTER = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("delafter", _tableDef);
            public readonly static IntegerColumn OVERLAYITEMNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("overlayitemnum", _tableDef);
            public readonly static IntegerColumn DISLEFTMARGIN = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("disleftmargin", _tableDef);
            public readonly static IntegerColumn DISRIGHTMARGIN = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("disrightmargin", _tableDef);
            public readonly static IntegerColumn DISTOPMARGIN = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("distopmargin", _tableDef);
            public readonly static IntegerColumn DISBOTTOMMARGIN = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("disbottommargin", _tableDef);
            public readonly static IntegerColumn DISFONTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("disfontnum", _tableDef);
            public readonly static IntegerColumn PRTFONTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("prtfontnum", _tableDef);
            public readonly static CharColumn AUTONAMESTRING = Meldanix.Data.DatabaseColumn.Create<CharColumn>("autonamestring", _tableDef);
            public readonly static CharColumn STAPLEAUTONAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("stapleautoname", _tableDef);
            public readonly static CharColumn PRINTAUTONAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("printautoname", _tableDef);
            public readonly static IntegerColumn CHARSPERLINE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("charsperline", _tableDef);
            public readonly static IntegerColumn LINESPERPAGE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("linesperpage", _tableDef);
            public readonly static IntegerColumn INUSE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("inuse", _tableDef);
            public readonly static IntegerColumn DISKGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            public readonly static IntegerColumn BITMAPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("bitmapnum", _tableDef);
            public readonly static IntegerColumn ICONNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("iconnum", _tableDef);
            public readonly static IntegerColumn FONTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("fontnum", _tableDef);
            public readonly static IntegerColumn PRINTFORMATNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("printformatnum", _tableDef);
            public readonly static IntegerColumn PRINTFLAG = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("printflag", _tableDef);
            public readonly static IntegerColumn KEYSETTABLENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("keysettablenum", _tableDef);
            public readonly static IntegerColumn DISPLAYTHUMBS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("displaythumbs", _tableDef);
            public readonly static IntegerColumn NUMROWS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("numrows", _tableDef);
            public readonly static IntegerColumn INDEXMODELFILE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("indexmodelfile", _tableDef);
            public readonly static IntegerColumn REPORTMODELFILE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("reportmodelfile", _tableDef);
            public readonly static IntegerColumn OCRITEMTYPE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("ocritemtype", _tableDef);
            public readonly static IntegerColumn ZYNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("zynum", _tableDef);
            public readonly static IntegerColumn KEYGROUPTABLENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("keygrouptablenum", _tableDef);
            public readonly static IntegerColumn ISDOCREVISIONABLE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("isdocrevisionable", _tableDef);
            public readonly static IntegerColumn DOCSOURCEFLAG = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("docsourceflag", _tableDef);
            public readonly static IntegerColumn IMAGEWINDOWFLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("imagewindowflags", _tableDef);
            public readonly static IntegerColumn APIITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("apiitemtypenum", _tableDef);
            public readonly static IntegerColumn UIFLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("uiflags", _tableDef);
            public readonly static IntegerColumn DEFPRTFILETYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("defprtfiletypenum", _tableDef);
            public readonly static IntegerColumn ITEMTYPEFLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemtypeflags", _tableDef);
            public readonly static CharColumn MONARCHEXPFILE = Meldanix.Data.DatabaseColumn.Create<CharColumn>("monarchexpfile", _tableDef);
            public readonly static IntegerColumn MONARCHEXPTYPE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("monarchexptype", _tableDef);

            /// <summary>
            /// Combines the 45 handles above, in table order, into one AllColumns value. Static
            /// initializers run top to bottom, so All must stay after every field it lists. Moved
            /// above them, it would capture null entries.
            /// </summary>
            public readonly static AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {ITEMTYPENUM,
                ITEMTYPENAME,
                ITREVNUM,
                ITEMTYPEGROUPNUM,
                MINNUMKEYS,
                DATEDEFAULT,
                FILETYPENUM,
                COMPRESSFILE,
                DELAFTER,
                OVERLAYITEMNUM,
                DISLEFTMARGIN,
                DISRIGHTMARGIN,
                DISTOPMARGIN,
                DISBOTTOMMARGIN,
                DISFONTNUM,
                PRTFONTNUM,
                AUTONAMESTRING,
                STAPLEAUTONAME,
                PRINTAUTONAME,
                CHARSPERLINE,
                LINESPERPAGE,
                INUSE,
                DISKGROUPNUM,
                BITMAPNUM,
                ICONNUM,
                FONTNUM,
                PRINTFORMATNUM,
                PRINTFLAG,
                KEYSETTABLENUM,
                DISPLAYTHUMBS,
                NUMROWS,
                INDEXMODELFILE,
                REPORTMODELFILE,
                OCRITEMTYPE,
                ZYNUM,
                KEYGROUPTABLENUM,
                ISDOCREVISIONABLE,
                DOCSOURCEFLAG,
                IMAGEWINDOWFLAGS,
                APIITEMTYPENUM,
                UIFLAGS,
                DEFPRTFILETYPENUM,
                ITEMTYPEFLAGS,
                MONARCHEXPFILE,
                MONARCHEXPTYPE

            });
    }
        /// <summary>
        /// Compile-time constants for the same 45 names, usable where a constant is required, such
        /// as switch cases or attribute arguments. A const is copied into each assembly that uses
        /// it, so a changed name reaches such an assembly only after that assembly is rebuilt.
        /// </summary>
        public static class ColumnNames {
            public const string ITEMTYPENUM = "itemtypenum";
            public const string ITEMTYPENAME = "itemtypename";
            public const string ITREVNUM = "itrevnum";
            public const string ITEMTYPEGROUPNUM = "itemtypegroupnum";
            public const string MINNUMKEYS = "minnumkeys";
            public const string DATEDEFAULT = "datedefault";
            public const string FILETYPENUM = "filetypenum";
            public const string COMPRESSFILE = "compressfile";
            public const string DELAFTER = "delafter";
            public const string OVERLAYITEMNUM = "overlayitemnum";
            public const string DISLEFTMARGIN = "disleftmargin";
            public const string DISRIGHTMARGIN = "disrightmargin";
            public const string DISTOPMARGIN = "distopmargin";
            public const string DISBOTTOMMARGIN = "disbottommargin";
            public const string DISFONTNUM = "disfontnum";
            public const string PRTFONTNUM = "prtfontnum";
            public const string AUTONAMESTRING = "autonamestring";
            public const string STAPLEAUTONAME = "stapleautoname";
            public const string PRINTAUTONAME = "printautoname";
            public const string CHARSPERLINE = "charsperline";
            public const string LINESPERPAGE = "linesperpage";
            public const string INUSE = "inuse";
            public const string DISKGROUPNUM = "diskgroupnum";
            public const string BITMAPNUM = "bitmapnum";
            public const string ICONNUM = "iconnum";
            public const string FONTNUM = "fontnum";
            public const string PRINTFORMATNUM = "printformatnum";
            public const string PRINTFLAG = "printflag";
            public const string KEYSETTABLENUM = "keysettablenum";
            public const string DISPLAYTHUMBS = "displaythumbs";
            public const string NUMROWS = "numrows";
            public const string INDEXMODELFILE = "indexmodelfile";
            public const string REPORTMODELFILE = "reportmodelfile";
            public const string OCRITEMTYPE = "ocritemtype";
            public const string ZYNUM = "zynum";
            public const string KEYGROUPTABLENUM = "keygrouptablenum";
            public const string ISDOCREVISIONABLE = "isdocrevisionable";
            public const string DOCSOURCEFLAG = "docsourceflag";
            public const string IMAGEWINDOWFLAGS = "imagewindowflags";
            public const string APIITEMTYPENUM = "apiitemtypenum";
            public const string UIFLAGS = "uiflags";
            public const string DEFPRTFILETYPENUM = "defprtfiletypenum";
            public const string ITEMTYPEFLAGS = "itemtypeflags";
            public const string MONARCHEXPFILE = "monarchexpfile";
            /// <summary>
            /// Final constant; the set ends on the same column as Columns and initTableDef.
            /// </summary>
            public const string MONARCHEXPTYPE = "monarchexptype";
        }

        /// <summary>
        /// Registers a delegate with the builder instead of mapping at once. The delegate captures
        /// this instance, so each time it is invoked with a mapper, that mapper receives references
        /// to this object's own fields.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Map the database table information to their corresponding properties
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // Mappings
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                // Each call passes the field by ref, so the mapper reads or writes the backing
                // field directly. The property setter, and with it the setFieldIfDifferent call,
                // is not involved.
                objectMapper.MapColumn(ref _itemtypename, Columns.ITEMTYPENAME);
                objectMapper.MapColumn(ref _itrevnum, Columns.ITREVNUM);
                objectMapper.MapColumn(ref _itemtypegroupnum, Columns.ITEMTYPEGROUPNUM);
                objectMapper.MapColumn(ref _minnumkeys, Columns.MINNUMKEYS);
                objectMapper.MapColumn(ref _datedefault, Columns.DATEDEFAULT);
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                objectMapper.MapColumn(ref _compressfile, Columns.COMPRESSFILE);
                objectMapper.MapColumn(ref _delafter, Columns.DELAFTER);
                objectMapper.MapColumn(ref _overlayitemnum, Columns.OVERLAYITEMNUM);
                objectMapper.MapColumn(ref _disleftmargin, Columns.DISLEFTMARGIN);
                objectMapper.MapColumn(ref _disrightmargin, Columns.DISRIGHTMARGIN);
                objectMapper.MapColumn(ref _distopmargin, Columns.DISTOPMARGIN);
                objectMapper.MapColumn(ref _disbottommargin, Columns.DISBOTTOMMARGIN);
                objectMapper.MapColumn(ref _disfontnum, Columns.DISFONTNUM);
                objectMapper.MapColumn(ref _prtfontnum, Columns.PRTFONTNUM);
                // String fields are passed the same way as the longs; a value written through the
                // reference replaces the default constant from the field initializer.
                objectMapper.MapColumn(ref _autonamestring, Columns.AUTONAMESTRING);
                objectMapper.MapColumn(ref _stapleautoname, Columns.STAPLEAUTONAME);
                objectMapper.MapColumn(ref _printautoname, Columns.PRINTAUTONAME);
                objectMapper.MapColumn(ref _charsperline, Columns.CHARSPERLINE);
                objectMapper.MapColumn(ref _linesperpage, Columns.LINESPERPAGE);
                objectMapper.MapColumn(ref _inuse, Columns.INUSE);
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _bitmapnum, Columns.BITMAPNUM);
                objectMapper.MapColumn(ref _iconnum, Columns.ICONNUM);
                objectMapper.MapColumn(ref _fontnum, Columns.FONTNUM);
                objectMapper.MapColumn(ref _printformatnum, Columns.PRINTFORMATNUM);
                objectMapper.MapColumn(ref _printflag, Columns.PRINTFLAG);
                objectMapper.MapColumn(ref _keysettablenum, Columns.KEYSETTABLENUM);
                objectMapper.MapColumn(ref _displaythumbs, Columns.DISPLAYTHUMBS);
                objectMapper.MapColumn(ref _numrows, Columns.NUMROWS);
                objectMapper.MapColumn(ref _indexmodelfile, Columns.INDEXMODELFILE);
                objectMapper.MapColumn(ref _reportmodelfile, Columns.REPORTMODELFILE);
                objectMapper.MapColumn(ref _ocritemtype, Columns.OCRITEMTYPE);
                objectMapper.MapColumn(ref _zynum, Columns.ZYNUM);
                objectMapper.MapColumn(ref _keygrouptablenum, Columns.KEYGROUPTABLENUM);
                objectMapper.MapColumn(ref _isdocrevisionable, Columns.ISDOCREVISIONABLE);
                objectMapper.MapColumn(ref _docsourceflag, Columns.DOCSOURCEFLAG);
                objectMapper.MapColumn(ref _imagewindowflags, Columns.IMAGEWINDOWFLAGS);
                objectMapper.MapColumn(ref _apiitemtypenum, Columns.APIITEMTYPENUM);
                objectMapper.MapColumn(ref _uiflags, Columns.UIFLAGS);
                objectMapper.MapColumn(ref _defprtfiletypenum, Columns.DEFPRTFILETYPENUM);
                objectMapper.MapColumn(ref _itemtypeflags, Columns.ITEMTYPEFLAGS);
                objectMapper.MapColumn(ref _monarchexpfile, Columns.MONARCHEXPFILE);
                // Last mapping. A column added to initTableDef needs its own MapColumn line here,
                // or its field is never passed to the mapper.
                objectMapper.MapColumn(ref _monarchexptype, Columns.MONARCHEXPTYPE);

            });
        }

        /// <summary>
        /// Assigns the primary key from KeyGenerator.GenerateLegacyKey, using the given data source
        /// name and LegacyKeys.ItemType, but only while the key is 0. Example: a new itemtype has
        /// itemtypenum 0, so the first call stores the generated value. A second call, or a call on
        /// an object whose key is already 42, sees a nonzero key and changes nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // 0 marks an unassigned key because long fields start at 0. A key a caller set to 0 on
            // purpose is treated the same way, while a negative key is nonzero and kept.
            if (this.itemtypenum == 0)
            {
                // Assigns through the property rather than the field, so the new key passes
                // through setFieldIfDifferent under the name "itemtypenum".
                this.itemtypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ItemType);
            }
        }

        /// <summary>
        /// Always reports false; the value does not vary by instance or data source.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }


        /// <summary>
        /// Describes the table: 45 column definitions, two indexes, the table space and the owning
        /// type. Each Property string names the private backing field, not the public property, so
        /// renaming a field means updating its string here. Only itemtypenum is primary and only it
        /// has MaxNumKey set to 1. No column is an identity column; this class fills the key
        /// through SetMaxnumKey.
        /// </summary>
        internal static TableDefinition initTableDef() {
            // Array order matters: the indexes below pick columns by position, cols[0] and
            // cols[1], so inserting a column ahead of them would move the indexes onto different
            // columns. CHAR sizes are 66 for itemtypename, 150 for the three name strings and 255
            // for monarchexpfile; integer columns carry no size.
            ColumnDefinition[] cols = new ColumnDefinition[] {
                    new ColumnDefinition("itemtypenum", DataType.INTEGER) { Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1 },
                    new ColumnDefinition("itemtypename", DataType.CHAR, 66) { Property = "_itemtypename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("itrevnum", DataType.INTEGER) { Property = "_itrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("itemtypegroupnum", DataType.INTEGER) { Property = "_itemtypegroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("minnumkeys", DataType.INTEGER) { Property = "_minnumkeys", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("datedefault", DataType.INTEGER) { Property = "_datedefault", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("filetypenum", DataType.INTEGER) { Property = "_filetypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("compressfile", DataType.INTEGER) { Property = "_compressfile", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("delafter", DataType.INTEGER) { Property = "_delafter", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("overlayitemnum", DataType.INTEGER) { Property = "_overlayitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("disleftmargin", DataType.INTEGER) { Property = "_disleftmargin", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("disrightmargin", DataType.INTEGER) { Property = "_disrightmargin", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("distopmargin", DataType.INTEGER) { Property = "_distopmargin", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("disbottommargin", DataType.INTEGER) { Property = "_disbottommargin", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("disfontnum", DataType.INTEGER) { Property = "_disfontnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("prtfontnum", DataType.INTEGER) { Property = "_prtfontnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("autonamestring", DataType.CHAR, 150) { Property = "_autonamestring", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("stapleautoname", DataType.CHAR, 150) { Property = "_stapleautoname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("printautoname", DataType.CHAR, 150) { Property = "_printautoname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("charsperline", DataType.INTEGER) { Property = "_charsperline", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("linesperpage", DataType.INTEGER) { Property = "_linesperpage", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("inuse", DataType.INTEGER) { Property = "_inuse", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("diskgroupnum", DataType.INTEGER) { Property = "_diskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("bitmapnum", DataType.INTEGER) { Property = "_bitmapnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("iconnum", DataType.INTEGER) { Property = "_iconnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("fontnum", DataType.INTEGER) { Property = "_fontnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("printformatnum", DataType.INTEGER) { Property = "_printformatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("printflag", DataType.INTEGER) { Property = "_printflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("keysettablenum", DataType.INTEGER) { Property = "_keysettablenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("displaythumbs", DataType.INTEGER) { Property = "_displaythumbs", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("numrows", DataType.INTEGER) { Property = "_numrows", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("indexmodelfile", DataType.INTEGER) { Property = "_indexmodelfile", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("reportmodelfile", DataType.INTEGER) { Property = "_reportmodelfile", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("ocritemtype", DataType.INTEGER) { Property = "_ocritemtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("zynum", DataType.INTEGER) { Property = "_zynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("keygrouptablenum", DataType.INTEGER) { Property = "_keygrouptablenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("isdocrevisionable", DataType.INTEGER) { Property = "_isdocrevisionable", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("docsourceflag", DataType.INTEGER) { Property = "_docsourceflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("imagewindowflags", DataType.INTEGER) { Property = "_imagewindowflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("apiitemtypenum", DataType.INTEGER) { Property = "_apiitemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("uiflags", DataType.INTEGER) { Property = "_uiflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("defprtfiletypenum", DataType.INTEGER) { Property = "_defprtfiletypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("itemtypeflags", DataType.INTEGER) { Property = "_itemtypeflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("monarchexpfile", DataType.CHAR, 255) { Property = "_monarchexpfile", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("monarchexptype", DataType.INTEGER) { Property = "_monarchexptype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
            // itemtype1 covers the primary key and itemtype2 the name. Both are placed in
            // DbSpace.Tables, the same space the table itself uses.
            Meldanix.Data.IndexDefinition[] inds = {
                new Meldanix.Data.IndexDefinition("itemtype1", new ColumnDefinition[] {cols[0]}, DbSpace.Tables),
                new Meldanix.Data.IndexDefinition("itemtype2", new ColumnDefinition[] {cols[1]}, DbSpace.Tables)};
            // Only itemtype1 is marked unique here. itemtype2 keeps whatever default
            // IndexDefinition has, so this code does not rule out duplicate names.
            inds[0].IsUnique = true;
            // The table name "itemtype" and the schema owner "dranerel" are given here as literals.
            // TableName is computed from the class name instead, so the two agree only while the
            // class keeps the name itemtype. Renaming the class would change TableName but not
            // this definition.
            return new TableDefinition("itemtype", cols, inds, DbSpace.Tables, typeof(itemtype), "dranerel");
        }
    }
}
