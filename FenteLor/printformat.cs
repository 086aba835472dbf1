/*
 * Holds a printformat row as a serializable DataObject, with a long field for each integer column
 * and a string for the name. A static initializer builds one table definition. The nested Columns
 * class then creates typed column handles bound to it, and ColumnNames repeats their names as
 * constants. Property setters send every write through setFieldIfDifferent with the column name,
 * while InitializeColumns registers a map action that binds the backing fields directly by ref.
 * Before a save, SetMaxnumKey fills a zero key from the legacy print-format counter, and the
 * unique index declared in initTableDef stands behind that key.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
	/// <summary>
	/// Maps one row of the printformat table. Each row is keyed by printformatnum.
	/// </summary>
	[Serializable]
	public sealed class printformat :
		DataObject
	{
		#region Member variables

        /// <summary>
        /// This field is the primary key. Zero means no number has been assigned yet; see
        /// SetMaxnumKey.
        /// </summary>
        private long _printformatnum;
        /// <summary>
        /// The name starts at the shared schema default rather than null. All other fields start at
        /// zero.
        /// </summary>
        private string _printformatname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// From here down, each long backs one DataType.Integer column. They are declared in the
        /// same order as initTableDef, Columns.All and the map action, which keeps these lists easy
        /// to compare side by side when one of them changes.
        /// </summary>
        private long _bottommargin;
        private long _horzgutter;
        private long _leftmargin;
        private long _orientation;
        /// <summary>
        /// overlayitemnum, fontnum, textfontnum, filetypenum and mergeitemnum are stored as plain
        /// numbers. initTableDef declares no foreign key, and this class holds no link to any other
        /// table.
        /// </summary>
        private long _overlayitemnum;
        private long _papersource;
        private long _printcolumns;
        /// <summary>
        /// _printformatflag and _printformatflag2 are separate columns. Each is mapped, tracked and
        /// stored on its own, and nothing in this class combines them.
        /// </summary>
        private long _printformatflag;
        private long _printorder;
        private long _printrows;
        private long _rightmargin;
        private long _titles;
        private long _topmargin;
        private long _vertgutter;
        private long _fontnum;
        private long _textfontnum;
        private long _duplex;
        private long _papersize;
        private long _filetypenum;
        private long _papertype;
        private long _noteprintflag;
        private long _printformatflag2;
        /// <summary>
        /// A new column needs a field here, a property, a Columns handle, an entry in All, a
        /// ColumnNames constant, a ColumnDefinition in initTableDef and a MapColumn line.
        /// </summary>
        private long _mergeitemnum;

        #endregion Member variables

        /// <summary>
        /// Every instance hands back the same static definition, so no schema exists per row, and
        /// the Columns handles and the map action all resolve against this one object. If
        /// initTableDef throws, the type initializer fails, and any later use of the type raises a
        /// TypeInitializationException.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

		/// <summary>
		/// One table definition is shared by every instance. It is built once, by this initializer,
		/// when the type is first used.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		#region Column definition nested class

		/// <summary>
		/// Each handle binds to the shared table definition. Touching this class first runs
		/// printformat's static initializer, so _tableDef exists before any handle is created.
		/// </summary>
		public static class Columns
		{
            /// <summary>
            /// The name string passed here must match a ColumnDefinition name in initTableDef.
            /// </summary>
            public static readonly IntegerColumn PRINTFORMATNUM = DatabaseColumn.Create<IntegerColumn>("printformatnum", printformat._tableDef);
            /// <summary>
            /// The handle's class must agree with the DataType given in initTableDef. The name is
            /// DataType.Char, so it gets a CharColumn, while every other column here is
            /// DataType.Integer and gets an IntegerColumn.
            /// </summary>
            public static readonly CharColumn PRINTFORMATNAME = DatabaseColumn.Create<CharColumn>("printformatname", printformat._tableDef);
            /// <summary>
            /// Each call passes the column name as text together with _tableDef, and the compiler
            /// does not check that text against initTableDef or ColumnNames.
            /// </summary>
            public static readonly IntegerColumn BOTTOMMARGIN = DatabaseColumn.Create<IntegerColumn>("bottommargin", printformat._tableDef);
            public static readonly IntegerColumn HORZGUTTER = DatabaseColumn.Create<IntegerColumn>("horzgutter", printformat._tableDef);
            public static readonly IntegerColumn LEFTMARGIN = DatabaseColumn.Create<IntegerColumn>("leftmargin", printformat._tableDef);
            public static readonly IntegerColumn ORIENTATION = DatabaseColumn.Create<IntegerColumn>("orientation", printformat._tableDef);
            public static readonly IntegerColumn OVERLAYITEMNUM = DatabaseColumn.Create<IntegerColumn>("overlayitemnum", printformat._tableDef);
            public static readonly IntegerColumn PAPERSOURCE = DatabaseColumn.Create<IntegerColumn>("papersource", printformat._tableDef);
            public static readonly IntegerColumn PRINTCOLUMNS = DatabaseColumn.Create<IntegerColumn>("printcolumns", printformat._tableDef);
            public static readonly IntegerColumn PRINTFORMATFLAG = DatabaseColumn.Create<IntegerColumn>("printformatflag", printformat._tableDef);
            public static readonly IntegerColumn PRINTORDER = DatabaseColumn.Create<IntegerColumn>("printorder", printformat._tableDef);
            public static readonly IntegerColumn PRINTROWS = DatabaseColumn.Create<IntegerColumn>("printrows", printformat._tableDef);
            public static readonly IntegerColumn RIGHTMARGIN = DatabaseColumn.Create<IntegerColumn>("rightmargin", printformat._tableDef);
            public static readonly IntegerColumn TITLES = DatabaseColumn.Create<IntegerColumn>("titles", printformat._tableDef);
            public static readonly IntegerColumn TOPMARGIN = DatabaseColumn.Create<IntegerColumn>("topmargin", printformat._tableDef);
            public static readonly IntegerColumn VERTGUTTER = DatabaseColumn.Create<IntegerColumn>("vertgutter", printformat._tableDef);
            public static readonly IntegerColumn FONTNUM = DatabaseColumn.Create<IntegerColumn>("fontnum", printformat._tableDef);
            public static readonly IntegerColumn TEXTFONTNUM = DatabaseColumn.Create<IntegerColumn>("textfontnum", printformat._tableDef);
            public static readonly IntegerColumn DUPLEX = DatabaseColumn.Create<IntegerColumn>("duplex", printformat._tableDef);
            public static readonly IntegerColumn PAPERSIZE = DatabaseColumn.Create<IntegerColumn>("papersize", printformat._tableDef);
            public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", printformat._tableDef);
            public static readonly IntegerColumn PAPERTYPE = DatabaseColumn.Create<IntegerColumn>("papertype", printformat._tableDef);
            public static readonly IntegerColumn NOTEPRINTFLAG = DatabaseColumn.Create<IntegerColumn>("noteprintflag", printformat._tableDef);
            public static readonly IntegerColumn PRINTFORMATFLAG2 = DatabaseColumn.Create<IntegerColumn>("printformatflag2", printformat._tableDef);
            /// <summary>
            /// Static fields of Columns initialize in textual order, so All, declared below,
            /// receives handles that are already created. A handle moved below All would still be
            /// null when the array is built.
            /// </summary>
            public static readonly IntegerColumn MERGEITEMNUM = DatabaseColumn.Create<IntegerColumn>("mergeitemnum", printformat._tableDef);

            /// <summary>
            /// Lists every column in the same order as initTableDef and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                PRINTFORMATNUM,
                PRINTFORMATNAME,
                BOTTOMMARGIN,
                HORZGUTTER,
                LEFTMARGIN,
                ORIENTATION,
                OVERLAYITEMNUM,
                PAPERSOURCE,
                PRINTCOLUMNS,
                PRINTFORMATFLAG,
                PRINTORDER,
                PRINTROWS,
                RIGHTMARGIN,
                TITLES,
                TOPMARGIN,
                VERTGUTTER,
                FONTNUM,
                TEXTFONTNUM,
                DUPLEX,
                PAPERSIZE,
                FILETYPENUM,
                PAPERTYPE,
                NOTEPRINTFLAG,
                PRINTFORMATFLAG2,
                MERGEITEMNUM});
		}

		/// <summary>
		/// These constants repeat the literal names in Columns and initTableDef. A rename must
		/// change all three.
		/// </summary>
		public static class ColumnNames
		{
            /// <summary>
            /// These are const, so their values are copied into calling code at compile time. A
            /// changed name reaches other assemblies only after they are rebuilt.
            /// </summary>
            public const string PRINTFORMATNUM = "printformatnum";
            public const string PRINTFORMATNAME = "printformatname";
            public const string BOTTOMMARGIN = "bottommargin";
            public const string HORZGUTTER = "horzgutter";
            public const string LEFTMARGIN = "leftmargin";
            public const string ORIENTATION = "orientation";
            public const string OVERLAYITEMNUM = "overlayitemnum";
            public const string PAPERSOURCE = "papersource";
            public const string PRINTCOLUMNS = "printcolumns";
            public const string PRINTFORMATFLAG = "printformatflag";
            public const string PRINTORDER = "printorder";
            public const string PRINTROWS = "printrows";
            public const string RIGHTMARGIN = "rightmargin";
            public const string TITLES = "titles";
            public const string TOPMARGIN = "topmargin";
            public const string VERTGUTTER = "vertgutter";
            public const string FONTNUM = "fontnum";
            public const string TEXTFONTNUM = "textfontnum";
            public const string DUPLEX = "duplex";
            public const string PAPERSIZE = "papersize";
            public const string FILETYPENUM = "filetypenum";
            public const string PAPERTYPE = "papertype";
            public const string NOTEPRINTFLAG = "noteprintflag";
            public const string PRINTFORMATFLAG2 = "printformatflag2";
            public const string MERGEITEMNUM = "mergeitemnum";
		}

		#endregion Column definition nested class

		#region Public accessors

        /// <summary>
        /// SetMaxnumKey writes the generated key through this property. That sends the key through
        /// setFieldIfDifferent and records it like any other change, which is unlike values loaded
        /// by the map action.
        /// </summary>
        public long printformatnum
        {
            // Returns 0 until a key is set by the caller, by SetMaxnumKey or by a load.
            get { return _printformatnum;}
            // The third argument names the changed field. It uses the same text as the column
            // name.
            set { setFieldIfDifferent(ref _printformatnum, value, "printformatnum"); }
        }

        /// <summary>
        /// No length check is made here. A name longer than the 60 characters declared in
        /// initTableDef is passed on to the data layer unchanged.
        /// </summary>
        public string printformatname
        {
            get { return _printformatname;}
            set { setFieldIfDifferent(ref _printformatname, value, "printformatname"); }
        }

        /// <summary>
        /// Margins, gutters and the other numeric settings accept any long, including negative
        /// values. This class enforces no range or unit on them.
        /// </summary>
        public long bottommargin
        {
            get { return _bottommargin;}
            set { setFieldIfDifferent(ref _bottommargin, value, "bottommargin"); }
        }

        public long horzgutter
        {
            get { return _horzgutter;}
            set { setFieldIfDifferent(ref _horzgutter, value, "horzgutter"); }
        }

        public long leftmargin
        {
            get { return _leftmargin;}
            set { setFieldIfDifferent(ref _leftmargin, value, "leftmargin"); }
        }

        /// <summary>
        /// The number is kept as given. This class defines no named values for orientation, paper
        /// source, duplex, paper size or paper type.
        /// </summary>
        public long orientation
        {
            get { return _orientation;}
            set { setFieldIfDifferent(ref _orientation, value, "orientation"); }
        }

        public long overlayitemnum
        {
            get { return _overlayitemnum;}
            set { setFieldIfDifferent(ref _overlayitemnum, value, "overlayitemnum"); }
        }

        public long papersource
        {
            get { return _papersource;}
            set { setFieldIfDifferent(ref _papersource, value, "papersource"); }
        }

        /// <summary>
        /// printcolumns and printrows are independent columns, and nothing here multiplies them or
        /// checks one against the other.
        /// </summary>
        public long printcolumns
        {
            get { return _printcolumns;}
            set { setFieldIfDifferent(ref _printcolumns, value, "printcolumns"); }
        }

        public long printformatflag
        {
            get { return _printformatflag;}
            set { setFieldIfDifferent(ref _printformatflag, value, "printformatflag"); }
        }

        public long printorder
        {
            get { return _printorder;}
            set { setFieldIfDifferent(ref _printorder, value, "printorder"); }
        }

        public long printrows
        {
            get { return _printrows;}
            set { setFieldIfDifferent(ref _printrows, value, "printrows"); }
        }

        public long rightmargin
        {
            get { return _rightmargin;}
            set { setFieldIfDifferent(ref _rightmargin, value, "rightmargin"); }
        }

        public long titles
        {
            get { return _titles;}
            set { setFieldIfDifferent(ref _titles, value, "titles"); }
        }

        public long topmargin
        {
            get { return _topmargin;}
            set { setFieldIfDifferent(ref _topmargin, value, "topmargin"); }
        }

        public long vertgutter
        {
            get { return _vertgutter;}
            set { setFieldIfDifferent(ref _vertgutter, value, "vertgutter"); }
        }

        public long fontnum
        {
            get { return _fontnum;}
            set { setFieldIfDifferent(ref _fontnum, value, "fontnum"); }
        }

        public long textfontnum
        {
            get { return _textfontnum;}
            set { setFieldIfDifferent(ref _textfontnum, value, "textfontnum"); }
        }

        public long duplex
        {
            get { return _duplex;}
            set { setFieldIfDifferent(ref _duplex, value, "duplex"); }
        }

        public long papersize
        {
            get { return _papersize;}
            set { setFieldIfDifferent(ref _papersize, value, "papersize"); }
        }

        public long filetypenum
        {
            get { return _filetypenum;}
            set { setFieldIfDifferent(ref _filetypenum, value, "filetypenum"); }
        }

        public long papertype
        {
            get { return _papertype;}
            set { setFieldIfDifferent(ref _papertype, value, "papertype"); }
        }

        public long noteprintflag
        {
            get { return _noteprintflag;}
            set { setFieldIfDifferent(ref _noteprintflag, value, "noteprintflag"); }
        }

        public long printformatflag2
        {
            get { return _printformatflag2;}
            set { setFieldIfDifferent(ref _printformatflag2, value, "printformatflag2"); }
        }

        public long mergeitemnum
        {
            get { return _mergeitemnum;}
            set { setFieldIfDifferent(ref _mergeitemnum, value, "mergeitemnum"); }
        }

        /// <summary>
        /// Built lazily from the class name. It equals the "printformat" literal in initTableDef
        /// only while the class keeps that name.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Lazy and unlocked: two threads may both assign _tableName, but both store the same type
        /// name, so callers see the same text either way.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Type.Name is the simple name without the namespace, so this yields
                    // printformat rather than FenteLor.printformat, and renaming the class changes
                    // it.
                    _tableName = typeof (printformat).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// MapColumn binds the backing fields by ref, so loaded values bypass setFieldIfDifferent.
        /// Every column in initTableDef needs a line here, or that column is never read into the
        /// object.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, so each ref binds to the fields of the object on
            // which InitializeColumns ran. It reads handles from printformat.Columns, whose static
            // initializer uses _tableDef, and _tableDef is already set by that time.
            builder.SetMapAction(objectMapper =>
                {
                    // Each line couples a backing field with the handle of the same name. Nothing
                    // in this code checks that the field and the handle actually belong together.
                    objectMapper.MapColumn(ref _printformatnum, printformat.Columns.PRINTFORMATNUM);
                    // The name is the only string field and the only CharColumn mapping. Every
                    // other line pairs a long field with an IntegerColumn handle.
                    objectMapper.MapColumn(ref _printformatname, printformat.Columns.PRINTFORMATNAME);
                    objectMapper.MapColumn(ref _bottommargin, printformat.Columns.BOTTOMMARGIN);
                    objectMapper.MapColumn(ref _horzgutter, printformat.Columns.HORZGUTTER);
                    objectMapper.MapColumn(ref _leftmargin, printformat.Columns.LEFTMARGIN);
                    objectMapper.MapColumn(ref _orientation, printformat.Columns.ORIENTATION);
                    objectMapper.MapColumn(ref _overlayitemnum, printformat.Columns.OVERLAYITEMNUM);
                    objectMapper.MapColumn(ref _papersource, printformat.Columns.PAPERSOURCE);
                    objectMapper.MapColumn(ref _printcolumns, printformat.Columns.PRINTCOLUMNS);
                    objectMapper.MapColumn(ref _printformatflag, printformat.Columns.PRINTFORMATFLAG);
                    objectMapper.MapColumn(ref _printorder, printformat.Columns.PRINTORDER);
                    objectMapper.MapColumn(ref _printrows, printformat.Columns.PRINTROWS);
                    objectMapper.MapColumn(ref _rightmargin, printformat.Columns.RIGHTMARGIN);
                    objectMapper.MapColumn(ref _titles, printformat.Columns.TITLES);
                    objectMapper.MapColumn(ref _topmargin, printformat.Columns.TOPMARGIN);
                    objectMapper.MapColumn(ref _vertgutter, printformat.Columns.VERTGUTTER);
                    objectMapper.MapColumn(ref _fontnum, printformat.Columns.FONTNUM);
                    objectMapper.MapColumn(ref _textfontnum, printformat.Columns.TEXTFONTNUM);
                    objectMapper.MapColumn(ref _duplex, printformat.Columns.DUPLEX);
                    objectMapper.MapColumn(ref _papersize, printformat.Columns.PAPERSIZE);
                    objectMapper.MapColumn(ref _filetypenum, printformat.Columns.FILETYPENUM);
                    objectMapper.MapColumn(ref _papertype, printformat.Columns.PAPERTYPE);
                    objectMapper.MapColumn(ref _noteprintflag, printformat.Columns.NOTEPRINTFLAG);
                    objectMapper.MapColumn(ref _printformatflag2, printformat.Columns.PRINTFORMATFLAG2);
                    objectMapper.MapColumn(ref _mergeitemnum, printformat.Columns.MERGEITEMNUM);
                });
        }

		/// <summary>
		/// Assigns a key only when none is set. A row that already has a nonzero printformatnum,
		/// such as one loaded from the database or numbered by the caller, keeps its number.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero is the unassigned marker. A record can never be stored under key 0 through this
			// path, because zero is always replaced.
			if (this.printformatnum == 0)
			{
				// The next number comes from the legacy key counter for print formats in the given
				// data source, not from an identity column (IsIdentity is false).
				this.printformatnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PrintFormat);
			}
		}

        /// <summary>
        /// Returning false keeps key assignment on the standard path, which includes this class's
        /// SetMaxnumKey override.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

		#endregion Public accessors

		#region Schema defintion

		/// <summary>
		/// The column array is built first so the unique index below can refer to its first entry.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
            // Property names the private backing field as a string, so renaming a field means
            // changing this text too, because the compiler does not tie the two together.
            ColumnDefinition[] columns =
                new ColumnDefinition[]
                {
                new ColumnDefinition("printformatnum", DataType.Integer)
                    {
                    // The primary key is not an identity column. MaxNumKey is nonzero only on this
                    // column, which marks it as the column numbered from the key counter.
                    Property="_printformatnum",
                    IsPrimary=true,
                    IsIdentity=false,
                    MaxNumKey=25,
                    },

                new ColumnDefinition("printformatname", DataType.Char, 60)
                    {
                    Property="_printformatname",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("bottommargin", DataType.Integer)
                    {
                    Property="_bottommargin",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("horzgutter", DataType.Integer)
                    {
                    Property="_horzgutter",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("leftmargin", DataType.Integer)
                    {
                    Property="_leftmargin",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("orientation", DataType.Integer)
                    {
                    Property="_orientation",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("overlayitemnum", DataType.Integer)
                    {
                    Property="_overlayitemnum",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("papersource", DataType.Integer)
                    {
                    Property="_papersource",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("printcolumns", DataType.Integer)
                    {
                    Property="_printcolumns",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("printformatflag", DataType.Integer)
                    {
                    Property="_printformatflag",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("printorder", DataType.Integer)
                    {
                    Property="_printorder",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("printrows", DataType.Integer)
                    {
                    Property="_printrows",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("rightmargin", DataType.Integer)
                    {
                    Property="_rightmargin",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("titles", DataType.Integer)
                    {
                    Property="_titles",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("topmargin", DataType.Integer)
                    {
                    Property="_topmargin",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("vertgutter", DataType.Integer)
                    {
                    Property="_vertgutter",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("fontnum", DataType.Integer)
                    {
                    Property="_fontnum",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("textfontnum", DataType.Integer)
                    {
                    Property="_textfontnum",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("duplex", DataType.Integer)
                    {
                    Property="_duplex",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("papersize", DataType.Integer)
                    {
                    Property="_papersize",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("filetypenum", DataType.Integer)
                    {
                    Property="_filetypenum",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("papertype", DataType.Integer)
                    {
                    Property="_papertype",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("noteprintflag", DataType.Integer)
                    {
                    Property="_noteprintflag",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("printformatflag2", DataType.Integer)
                    {
                    Property="_printformatflag2",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },

                new ColumnDefinition("mergeitemnum", DataType.Integer)
                    {
                    Property="_mergeitemnum",
                    IsPrimary=false,
                    IsIdentity=false,
                    MaxNumKey=0,
                    },
                };

            // The "printformat1" index covers only columns[0]. Moving printformatnum from the
            // front of the array would silently re-key the index onto a different column.
            TableDefinition tableDef = 
                new TableDefinition
                (
                "printformat", 
                columns,
                new IndexDefinition[]
                {
                new IndexDefinition
                    (
                    "printformat1", 
                    new ColumnDefinition[]
                    {
                    columns[0]
                    },
                    DbSpace.DataObjects
                    )
                    {
                    // The unique index rejects a second row with the same printformatnum, so two
                    // saves that get the same key cannot both be stored.
                    IsUnique = true,
                    },
                },
                DbSpace.DataObjects,
                typeof(FenteLor.printformat),
                "dranerel"
                );

            // This single object becomes _tableDef and is shared by every printformat instance and
            // every Columns handle. The table and its one index are both placed in
            // DbSpace.DataObjects.
            return tableDef;
		}

		#endregion Schema defintion

	}
}
