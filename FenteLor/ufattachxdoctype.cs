/*
 * Maps one row of the ufattachxdoctype table onto a serializable data object whose private fields
 * are bound by reference to database columns. Type initialization runs initTableDef first, and the
 * nested Columns class later builds each column object from that shared definition, so Columns
 * relies on _tableDef already being set. Every property setter passes its change, with the column
 * name, to setFieldIfDifferent, and InitializeColumns gives the mapper a delegate that binds each
 * field to its column. SetMaxnumKey fills a zero ufattachdtnum from the legacy key generator and
 * leaves any nonzero key in place.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{   
	/// <summary>
	/// Row of ufattachxdoctype, keyed by ufattachdtnum. The key is drawn from the legacy generator
	/// when it is left at 0.
	/// </summary>
	[Serializable]
	public sealed class ufattachxdoctype : DataObject
	{
		#region Fields

		/// <summary>
		/// Primary key of the row. 0 is the unassigned state that SetMaxnumKey tests for, and the
		/// unique index ufattachxdoctype1 means no two stored rows share a value.
		/// </summary>
		private long _ufattachdtnum;

		private long _ufformnum;

		private long _formrevnum;

		/// <summary>
		/// Like displayname and buttonlabel, this starts from the shared default string, so a new
		/// row holds that value instead of null until a caller sets one.
		/// </summary>
		private string _uffieldkey = Common.Default.ONBASE_DEFAULT_STRING;

		private long _itemtypenum;

		private string _displayname = Common.Default.ONBASE_DEFAULT_STRING;

		private long _flags;

		private long _seqnum;

		private string _buttonlabel = Common.Default.ONBASE_DEFAULT_STRING;

	

		/// <summary>
		/// Built once per type by initTableDef. The Columns fields read it, so initTableDef must
		/// not touch Columns.
		/// </summary>
		[NonSerialized]

		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Stays null until TableName is first read, which then caches the type name. If two
		/// threads race there, both store the same string.
		/// </summary>
		private static string _tableName = null;

		#endregion


		#region Overrides

		/// <summary>
		/// Every instance returns the one static definition, so column metadata is built once per
		/// type and shared by all rows.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion

		#region Properties

		/// <summary>
		/// A caller that sets a nonzero value before SetMaxnumKey runs keeps that number as the
		/// key. For example, 42 stays 42, while 0 is replaced by a generated key.
		/// </summary>
		public long ufattachdtnum
		{
			get { return this._ufattachdtnum; }
			set {
				base.setFieldIfDifferent(ref this._ufattachdtnum, value, "ufattachdtnum");
			}
		}

		public long ufformnum
		{
			get { return this._ufformnum; }
			set {
				base.setFieldIfDifferent(ref this._ufformnum, value, "ufformnum");
			}
		}

		public long formrevnum
		{
			get { return this._formrevnum; }
			set {
				base.setFieldIfDifferent(ref this._formrevnum, value, "formrevnum");
			}
		}

		/// <summary>
		/// Stored in the Char(75) column read through Columns.UFFIELDKEY. The setter passes the
		/// literal "uffieldkey", which equals ColumnNames.UFFIELDKEY.
		/// </summary>
		public string uffieldkey
		{
			get { return this._uffieldkey; }
			set {
				base.setFieldIfDifferent(ref this._uffieldkey, value, "uffieldkey");
			}
		}

		public long itemtypenum
		{
			get { return this._itemtypenum; }
			set {
				base.setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum");
			}
		}

		/// <summary>
		/// Backed by a Char(255) column, while buttonlabel below uses Char(100), so the two text
		/// columns have different width limits.
		/// </summary>
		public string displayname
		{
			get { return this._displayname; }
			set {
				base.setFieldIfDifferent(ref this._displayname, value, "displayname");
			}
		}

		public long flags
		{
			get { return this._flags; }
			set {
				base.setFieldIfDifferent(ref this._flags, value, "flags");
			}
		}

		public long seqnum
		{
			get { return this._seqnum; }
			set {
				base.setFieldIfDifferent(ref this._seqnum, value, "seqnum");
			}
		}

		public string buttonlabel
		{
			get { return this._buttonlabel; }
			set {
				base.setFieldIfDifferent(ref this._buttonlabel, value, "buttonlabel");
			}
		}

		

		#region Design Mode Methods
		public static string TableName
		{
			// Caches the type name. This matches the "ufattachxdoctype" table name only while the
			// class keeps its name.
			get { return _tableName ?? (_tableName = typeof(ufattachxdoctype).Name); }
		}
		#endregion

		#endregion

		
		/// <summary>
		/// Hands the builder a delegate instead of mapping at once, so the fields are bound when
		/// the builder calls it. MapColumn receives each field by ref, so it can read and write
		/// this instance's storage directly.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) { 
			// Field-to-column bindings. Keep them in step with initTableDef and Columns.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._ufattachdtnum, Columns.UFATTACHDTNUM);
				objectMapper.MapColumn(ref this._ufformnum, Columns.UFFORMNUM);
				objectMapper.MapColumn(ref this._formrevnum, Columns.FORMREVNUM);
				objectMapper.MapColumn(ref this._uffieldkey, Columns.UFFIELDKEY);
				objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref this._displayname, Columns.DISPLAYNAME);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
				objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref this._buttonlabel, Columns.BUTTONLABEL);
								
			});
		}

		/// <summary>
		/// Passes dataSourceName straight to KeyGenerator.GenerateLegacyKey together with
		/// LegacyKeys.UFAttachDtNum. The method returns nothing and reports its result only through
		/// the ufattachdtnum property.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
									// 0 means unassigned. Only then is a legacy key drawn, so a
									// preset ufattachdtnum is kept and a second call draws no new
									// key.
									if (this.ufattachdtnum == 0) {
						// Set through the property, not the field, so the new key passes through
						// setFieldIfDifferent like any other edit.
						ufattachdtnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UFAttachDtNum);
					}

									}

		/// <summary>
		/// Fixed at false for this type. Its key is handled by the SetMaxnumKey override above.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		
		#region Public static holder for TableContents and Classes

		public static class Columns
		{
			public static readonly IntegerColumn UFATTACHDTNUM = DatabaseColumn.Create<IntegerColumn>("ufattachdtnum", _tableDef);
			public static readonly IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>("ufformnum", _tableDef);
			public static readonly IntegerColumn FORMREVNUM = DatabaseColumn.Create<IntegerColumn>("formrevnum", _tableDef);
			public static readonly CharColumn UFFIELDKEY = DatabaseColumn.Create<CharColumn>("uffieldkey", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly CharColumn DISPLAYNAME = DatabaseColumn.Create<CharColumn>("displayname", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly CharColumn BUTTONLABEL = DatabaseColumn.Create<CharColumn>("buttonlabel", _tableDef);
			/// <summary>
			/// Static initializers run in textual order, so All must stay after the column fields
			/// it lists. Placed above them, it would capture null entries.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { UFATTACHDTNUM, UFFORMNUM, FORMREVNUM
				, UFFIELDKEY, ITEMTYPENUM, DISPLAYNAME, FLAGS, SEQNUM
				, BUTTONLABEL });
		}
		
		/// <summary>
		/// Holds only compile-time constants, so referring to these names does not trigger the
		/// static initialization that builds _tableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string UFATTACHDTNUM = "ufattachdtnum";
			public const string UFFORMNUM = "ufformnum";
			public const string FORMREVNUM = "formrevnum";
			public const string UFFIELDKEY = "uffieldkey";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string DISPLAYNAME = "displayname";
			public const string FLAGS = "flags";
			public const string SEQNUM = "seqnum";
			public const string BUTTONLABEL = "buttonlabel";
		}
		
		#endregion

		#region Init TableDef

		/// <summary>
		/// Called by the _tableDef field initializer while the type is still initializing, so it
		/// may use only its locals and literals, not other static state of this class.
		/// </summary>
		internal static TableDefinition initTableDef()
		{

			// ufattachdtnum is the only primary column and the only one with a nonzero MaxNumKey.
			// uffieldkey uses the same Char(75) width as ufattachmapping.sourceuffieldkey.
			ColumnDefinition[] ufattachxdoctype_columns = new ColumnDefinition[] {
				new ColumnDefinition("ufattachdtnum", DataType.Integer) { Property = "_ufattachdtnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 794 },
				new ColumnDefinition("ufformnum", DataType.Integer) { Property = "_ufformnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("formrevnum", DataType.Integer) { Property = "_formrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("uffieldkey", DataType.Char, 75) { Property = "_uffieldkey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("itemtypenum", DataType.Integer) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("displayname", DataType.Char, 255) { Property = "_displayname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("buttonlabel", DataType.Char, 100) { Property = "_buttonlabel", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

						// Index 1 keeps ufattachdtnum unique. Index 2 is a non-unique lookup by
						// (ufformnum, formrevnum). Both pick columns by array position.
						IndexDefinition[] ufattachxdoctype_indexDefs = new IndexDefinition[] {
				new IndexDefinition("ufattachxdoctype1", new ColumnDefinition[] { ufattachxdoctype_columns[0] }, dbspace: DbSpace.DefaultPERM) { IsUnique = true },
				new IndexDefinition("ufattachxdoctype2", new ColumnDefinition[] { ufattachxdoctype_columns[1],ufattachxdoctype_columns[2] }, dbspace: DbSpace.DefaultPERM),
			};
			// Places the table and both indexes in DbSpace.DefaultPERM and ties the definition to
			// this class through typeof(ufattachxdoctype).
			return new TableDefinition("ufattachxdoctype", ufattachxdoctype_columns, ufattachxdoctype_indexDefs, DbSpace.DefaultPERM, typeof(ufattachxdoctype), schemaName: "dranerel");
		}

		#endregion
	}
}
