/*
 * Maps one row of the doctype table: eighteen columns keyed on itemtypenum, holding the item
 * type's name, group, file type, disk group, an auto-name string and several numeric flag columns.
 * initTableDef describes the columns and two indexes once; Columns and ColumnNames expose them as
 * typed handles and name constants, and InitializeColumns binds each private field by reference
 * for the inherited mapper. SetMaxnumKey draws a new itemtypenum from the legacy key generator
 * when none is set. A column change touches the field, property, map call, Columns handle, All
 * array, ColumnNames constant and ColumnDefinition together.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;
using static Meldanix.Data.DatabaseColumn;
using Meldanix.Data.SqlServer;
using System.ComponentModel;

using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Sixteen of the eighteen fields are long and start at zero; itemtypename and autonamestring
	/// start at Default.ONBASE_DEFAULT_STRING rather than null.
	/// </summary>
	[Serializable]
	public sealed class doctype: DataObject
	{
		#region Member Variables

		private long _itemtypenum;
		/// <summary>
		/// Stored in a Char column of at most 66 characters and covered by the non-unique index
		/// doctype2.
		/// </summary>
		private string _itemtypename = Default.ONBASE_DEFAULT_STRING;
		private long _itrevnum;
		private long _itemtypegroupnum;
		private long _filetypenum;
		private long _compressfile;
		/// <summary>
		/// Char column of at most 150 characters, the only string in the row besides itemtypename.
		/// </summary>
		private string _autonamestring = Default.ONBASE_DEFAULT_STRING;
		private long _inuse;
		private long _diskgroupnum;
		private long _displaythumbs;
		private long _numrows;
		private long _isdocrevisionable;
		private long _docsourceflag;
		/// <summary>
		/// These flag columns are plain long values; nothing in this class reads or combines their
		/// bits.
		/// </summary>
		private long _imagewindowflags;
		private long _uiflags;
		private long _itemtypeflags;
		private long _revisablebyinst;
		private long _itemtypeflags2;

		#endregion // Member Variables

		#region protected methods

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion // protected methods

		#region Extension Points


		#endregion // Extension Points

		#region Properties

		/// <summary>
		/// A nonzero value set before SetMaxnumKey runs is kept; leaving it zero lets SetMaxnumKey
		/// fill it.
		/// </summary>
		public long itemtypenum
		{
			get { return _itemtypenum; }
			// Each setter hands the field by reference, together with the property name as a
			// string, to setFieldIfDifferent; that string equals the ColumnNames constant for the
			// column.
			set { setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum"); }
		} 

		public string itemtypename
		{
			get { return _itemtypename; }
			set { setFieldIfDifferent(ref this._itemtypename, value, "itemtypename"); }
		} 

		public long itrevnum
		{
			get { return _itrevnum; }
			set { setFieldIfDifferent(ref this._itrevnum, value, "itrevnum"); }
		} 

		public long itemtypegroupnum
		{
			get { return _itemtypegroupnum; }
			set { setFieldIfDifferent(ref this._itemtypegroupnum, value, "itemtypegroupnum"); }
		} 

		public long filetypenum
		{
			get { return _filetypenum; }
			set { setFieldIfDifferent(ref this._filetypenum, value, "filetypenum"); }
		} 

		public long compressfile
		{
			get { return _compressfile; }
			set { setFieldIfDifferent(ref this._compressfile, value, "compressfile"); }
		} 

		public string autonamestring
		{
			get { return _autonamestring; }
			set { setFieldIfDifferent(ref this._autonamestring, value, "autonamestring"); }
		} 

		public long inuse
		{
			get { return _inuse; }
			set { setFieldIfDifferent(ref this._inuse, value, "inuse"); }
		} 

		public long diskgroupnum
		{
			get { return _diskgroupnum; }
			set { setFieldIfDifferent(ref this._diskgroupnum, value, "diskgroupnum"); }
		} 

		public long displaythumbs
		{
			get { return _displaythumbs; }
			set { setFieldIfDifferent(ref this._displaythumbs, value, "displaythumbs"); }
		} 

		public long numrows
		{
			get { return _numrows; }
			set { setFieldIfDifferent(ref this._numrows, value, "numrows"); }
		} 

		public long isdocrevisionable
		{
			get { return _isdocrevisionable; }
			set { setFieldIfDifferent(ref this._isdocrevisionable, value, "isdocrevisionable"); }
		} 

		public long docsourceflag
		{
			get { return _docsourceflag; }
			set { setFieldIfDifferent(ref this._docsourceflag, value, "docsourceflag"); }
		} 

		public long imagewindowflags
		{
			get { return _imagewindowflags; }
			set { setFieldIfDifferent(ref this._imagewindowflags, value, "imagewindowflags"); }
		} 

		public long uiflags
		{
			get { return _uiflags; }
			set { setFieldIfDifferent(ref this._uiflags, value, "uiflags"); }
		} 

		public long itemtypeflags
		{
			get { return _itemtypeflags; }
			set { setFieldIfDifferent(ref this._itemtypeflags, value, "itemtypeflags"); }
		} 

		public long revisablebyinst
		{
			get { return _revisablebyinst; }
			set { setFieldIfDifferent(ref this._revisablebyinst, value, "revisablebyinst"); }
		} 

		/// <summary>
		/// Mapped, listed and defined last, matching its position at index 17 of cols.
		/// </summary>
		public long itemtypeflags2
		{
			get { return _itemtypeflags2; }
			set { setFieldIfDifferent(ref this._itemtypeflags2, value, "itemtypeflags2"); }
		} 

		static string _tableName = null;
		/// <summary>
		/// Cached on first read from typeof(doctype).Name, which equals the literal initTableDef
		/// passes as the table name; renaming the class would make the two differ.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(doctype).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// The map action is handed to the builder rather than run here; each MapColumn call pairs
		/// a field with the handle of the same name, in the same order as the column definitions.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _itemtypename, Columns.ITEMTYPENAME);
				objectMapper.MapColumn(ref _itrevnum, Columns.ITREVNUM);
				objectMapper.MapColumn(ref _itemtypegroupnum, Columns.ITEMTYPEGROUPNUM);
				objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
				objectMapper.MapColumn(ref _compressfile, Columns.COMPRESSFILE);
				objectMapper.MapColumn(ref _autonamestring, Columns.AUTONAMESTRING);
				objectMapper.MapColumn(ref _inuse, Columns.INUSE);
				objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
				objectMapper.MapColumn(ref _displaythumbs, Columns.DISPLAYTHUMBS);
				objectMapper.MapColumn(ref _numrows, Columns.NUMROWS);
				objectMapper.MapColumn(ref _isdocrevisionable, Columns.ISDOCREVISIONABLE);
				objectMapper.MapColumn(ref _docsourceflag, Columns.DOCSOURCEFLAG);
				objectMapper.MapColumn(ref _imagewindowflags, Columns.IMAGEWINDOWFLAGS);
				objectMapper.MapColumn(ref _uiflags, Columns.UIFLAGS);
				objectMapper.MapColumn(ref _itemtypeflags, Columns.ITEMTYPEFLAGS);
				objectMapper.MapColumn(ref _revisablebyinst, Columns.REVISABLEBYINST);
				objectMapper.MapColumn(ref _itemtypeflags2, Columns.ITEMTYPEFLAGS2);
			});
		}

		#endregion // Properties

        #region  Methods

        /// <summary>
        /// Example: a new doctype with itemtypenum 0 gets GenerateLegacyKey(dataSourceName,
        /// LegacyKeys.ItemType), while one already holding 7 is left alone. A generated key is
        /// assigned through the property setter.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (itemtypenum == 0)
            {
                itemtypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ItemType);
            }
        }
        
        /// <summary>
        /// Fixed at false, as in docretprocess and doctemplate, even though SetMaxnumKey draws its
        /// key from the legacy generator.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
		
		#endregion // Methods

		#region Initialization

		static public class Columns
		{
			/// <summary>
			/// Each handle is created against doctype._tableDef, and that access runs the outer
			/// class's static initialization, so the definition exists before the first handle.
			/// </summary>
			public static readonly IntegerColumn ITEMTYPENUM = Create<IntegerColumn>("itemtypenum", doctype._tableDef);
			public static readonly CharColumn ITEMTYPENAME = Create<CharColumn>("itemtypename", doctype._tableDef);
			public static readonly IntegerColumn ITREVNUM = Create<IntegerColumn>("itrevnum", doctype._tableDef);
			public static readonly IntegerColumn ITEMTYPEGROUPNUM = Create<IntegerColumn>("itemtypegroupnum", doctype._tableDef);
			public static readonly IntegerColumn FILETYPENUM = Create<IntegerColumn>("filetypenum", doctype._tableDef);
			public static readonly IntegerColumn COMPRESSFILE = Create<IntegerColumn>("compressfile", doctype._tableDef);
			public static readonly CharColumn AUTONAMESTRING = Create<CharColumn>("autonamestring", doctype._tableDef);
			public static readonly IntegerColumn INUSE = Create<IntegerColumn>("inuse", doctype._tableDef);
			public static readonly IntegerColumn DISKGROUPNUM = Create<IntegerColumn>("diskgroupnum", doctype._tableDef);
			public static readonly IntegerColumn DISPLAYTHUMBS = Create<IntegerColumn>("displaythumbs", doctype._tableDef);
			public static readonly IntegerColumn NUMROWS = Create<IntegerColumn>("numrows", doctype._tableDef);
			public static readonly IntegerColumn ISDOCREVISIONABLE = Create<IntegerColumn>("isdocrevisionable", doctype._tableDef);
			public static readonly IntegerColumn DOCSOURCEFLAG = Create<IntegerColumn>("docsourceflag", doctype._tableDef);
			public static readonly IntegerColumn IMAGEWINDOWFLAGS = Create<IntegerColumn>("imagewindowflags", doctype._tableDef);
			public static readonly IntegerColumn UIFLAGS = Create<IntegerColumn>("uiflags", doctype._tableDef);
			public static readonly IntegerColumn ITEMTYPEFLAGS = Create<IntegerColumn>("itemtypeflags", doctype._tableDef);
			public static readonly IntegerColumn REVISABLEBYINST = Create<IntegerColumn>("revisablebyinst", doctype._tableDef);
			public static readonly IntegerColumn ITEMTYPEFLAGS2 = Create<IntegerColumn>("itemtypeflags2", doctype._tableDef);

			/// <summary>
			/// All must list every handle; it holds all eighteen in definition order.
			/// </summary>
			public static readonly AllColumns All = Create(new DatabaseColumn[]{ITEMTYPENUM, ITEMTYPENAME, ITREVNUM, ITEMTYPEGROUPNUM, FILETYPENUM, COMPRESSFILE, AUTONAMESTRING, INUSE, DISKGROUPNUM, DISPLAYTHUMBS, NUMROWS, ISDOCREVISIONABLE, DOCSOURCEFLAG, IMAGEWINDOWFLAGS, UIFLAGS, ITEMTYPEFLAGS, REVISABLEBYINST, ITEMTYPEFLAGS2});
		}

		/// <summary>
		/// String constants used by initTableDef; the Columns handles repeat the same names as
		/// literals instead of using these constants, so a rename has to touch both.
		/// </summary>
		static public class ColumnNames
		{
			public const string ITEMTYPENUM = "itemtypenum";
			public const string ITEMTYPENAME = "itemtypename";
			public const string ITREVNUM = "itrevnum";
			public const string ITEMTYPEGROUPNUM = "itemtypegroupnum";
			public const string FILETYPENUM = "filetypenum";
			public const string COMPRESSFILE = "compressfile";
			public const string AUTONAMESTRING = "autonamestring";
			public const string INUSE = "inuse";
			public const string DISKGROUPNUM = "diskgroupnum";
			public const string DISPLAYTHUMBS = "displaythumbs";
			public const string NUMROWS = "numrows";
			public const string ISDOCREVISIONABLE = "isdocrevisionable";
			public const string DOCSOURCEFLAG = "docsourceflag";
			public const string IMAGEWINDOWFLAGS = "imagewindowflags";
			public const string UIFLAGS = "uiflags";
			public const string ITEMTYPEFLAGS = "itemtypeflags";
			public const string REVISABLEBYINST = "revisablebyinst";
			public const string ITEMTYPEFLAGS2 = "itemtypeflags2";
		}


		internal static TableDefinition initTableDef()
		{
			// Only the primary itemtypenum has MaxNumKey set, to 1, while doctemplate's primary
			// uses 104 and every other column uses 0. The Property strings must equal the private
			// field names.
			ColumnDefinition[] cols = new ColumnDefinition[] {
				new ColumnDefinition(ColumnNames.ITEMTYPENUM, Meldanix.Data.DataType.Integer) { Property = "_itemtypenum", IsPrimary = true, MaxNumKey = 1},
				new ColumnDefinition(ColumnNames.ITEMTYPENAME, Meldanix.Data.DataType.Char, 66) { Property = "_itemtypename", MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.ITREVNUM, Meldanix.Data.DataType.Integer) { Property = "_itrevnum", MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.ITEMTYPEGROUPNUM, Meldanix.Data.DataType.Integer) { Property = "_itemtypegroupnum", MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.FILETYPENUM, Meldanix.Data.DataType.Integer) { Property = "_filetypenum", MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.COMPRESSFILE, Meldanix.Data.DataType.Integer) { Property = "_compressfile", MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.AUTONAMESTRING, Meldanix.Data.DataType.Char, 150) { Property = "_autonamestring", MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.INUSE, Meldanix.Data.DataType.Integer) { Property = "_inuse", MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.DISKGROUPNUM, Meldanix.Data.DataType.Integer) { Property = "_diskgroupnum", MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.DISPLAYTHUMBS, Meldanix.Data.DataType.Integer) { Property = "_displaythumbs", MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.NUMROWS, Meldanix.Data.DataType.Integer) { Property = "_numrows", MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.ISDOCREVISIONABLE, Meldanix.Data.DataType.Integer) { Property = "_isdocrevisionable", MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.DOCSOURCEFLAG, Meldanix.Data.DataType.Integer) { Property = "_docsourceflag", MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.IMAGEWINDOWFLAGS, Meldanix.Data.DataType.Integer) { Property = "_imagewindowflags", MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.UIFLAGS, Meldanix.Data.DataType.Integer) { Property = "_uiflags", MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.ITEMTYPEFLAGS, Meldanix.Data.DataType.Integer) { Property = "_itemtypeflags", MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.REVISABLEBYINST, Meldanix.Data.DataType.Integer) { Property = "_revisablebyinst", MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.ITEMTYPEFLAGS2, Meldanix.Data.DataType.Integer) { Property = "_itemtypeflags2", MaxNumKey = 0}
			};

			// doctype1 is declared unique on cols[0], itemtypenum; doctype2 covers cols[1],
			// itemtypename, without IsUnique, so this definition lets two item types share a name.
			IndexDefinition[] indexes = new IndexDefinition[] {
				new IndexDefinition("doctype1", new ColumnDefinition[] { cols[0] }, DbSpace.Default ) { IsUnique = true },
				new IndexDefinition("doctype2", new ColumnDefinition[] { cols[1] }, DbSpace.Default ),
			};

			// This table name literal must stay equal to TableName, which is computed from the
			// class name.
			return new TableDefinition("doctype", cols, indexes, DbSpace.Default, typeof(doctype), "dranerel");
		}

		[NonSerialized()]
		static private TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Leaves every field at its initializer value; a row's values arrive through the mapper or
		/// the property setters.
		/// </summary>
		public doctype()
		{
		}
        #endregion
	}
}
