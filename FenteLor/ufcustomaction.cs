/*
 * Maps one row of the ufcustomaction table onto a serializable data object, with the ufformnum and
 * formrevnum pair indexed for lookup. The static TableDefinition from initTableDef is created at
 * type initialization and reused by every instance and by the Columns class, which builds its
 * column objects from it. Setters pass each change with its column name to setFieldIfDifferent,
 * and InitializeColumns binds fields to columns through a mapper delegate. SetMaxnumKey assigns a
 * legacy-generated ufcustomactionnum only when the current value is 0.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{   
	/// <summary>
	/// Row of ufcustomaction, keyed by ufcustomactionnum. The key is drawn from the legacy
	/// generator when it is left at 0.
	/// </summary>
	[Serializable]
	public sealed class ufcustomaction : DataObject
	{
		#region Fields

		/// <summary>
		/// Primary key. The unique index ufcustomaction1 keeps values distinct, and 0 marks a row
		/// whose key SetMaxnumKey has yet to draw.
		/// </summary>
		private long _ufcustomactionnum;

		private long _ufformnum;

		private long _formrevnum;

		/// <summary>
		/// Starts from the shared default string, as ufcustomactiondesc does, so neither text field
		/// begins as null.
		/// </summary>
		private string _ufcustomactionname = Common.Default.ONBASE_DEFAULT_STRING;

		private long _seqnum;

		private long _flags;

		private string _ufcustomactiondesc = Common.Default.ONBASE_DEFAULT_STRING;

	

		/// <summary>
		/// Built once per type by initTableDef. The Columns fields read it, so initTableDef must
		/// not touch Columns.
		/// </summary>
		[NonSerialized]

		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Filled lazily by TableName. A race between threads only writes the same type name twice.
		/// </summary>
		private static string _tableName = null;

		#endregion


		#region Overrides

		/// <summary>
		/// Returns the single per-type definition rather than building one per row.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion

		#region Properties

		/// <summary>
		/// A row created with ufcustomactionnum 0 gets a generated number from SetMaxnumKey, while
		/// one set to 17 beforehand is stored as 17.
		/// </summary>
		public long ufcustomactionnum
		{
			get { return this._ufcustomactionnum; }
			set {
				base.setFieldIfDifferent(ref this._ufcustomactionnum, value, "ufcustomactionnum");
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
		/// Held in a Char(255) column, the same width as ufcustomactiondesc.
		/// </summary>
		public string ufcustomactionname
		{
			get { return this._ufcustomactionname; }
			set {
				base.setFieldIfDifferent(ref this._ufcustomactionname, value, "ufcustomactionname");
			}
		}

		public long seqnum
		{
			get { return this._seqnum; }
			set {
				base.setFieldIfDifferent(ref this._seqnum, value, "seqnum");
			}
		}

		public long flags
		{
			get { return this._flags; }
			set {
				base.setFieldIfDifferent(ref this._flags, value, "flags");
			}
		}

		public string ufcustomactiondesc
		{
			get { return this._ufcustomactiondesc; }
			set {
				base.setFieldIfDifferent(ref this._ufcustomactiondesc, value, "ufcustomactiondesc");
			}
		}

		

		#region Design Mode Methods
		public static string TableName
		{
			// Caches the type name. This matches the "ufcustomaction" table name only while the
			// class keeps its name.
			get { return _tableName ?? (_tableName = typeof(ufcustomaction).Name); }
		}
		#endregion

		#endregion

		
		/// <summary>
		/// The delegate captures this instance, so each ref passed to MapColumn points at this
		/// object's own fields when the builder calls it.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) { 
			// Field-to-column bindings. Keep them in step with initTableDef and Columns.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._ufcustomactionnum, Columns.UFCUSTOMACTIONNUM);
				objectMapper.MapColumn(ref this._ufformnum, Columns.UFFORMNUM);
				objectMapper.MapColumn(ref this._formrevnum, Columns.FORMREVNUM);
				objectMapper.MapColumn(ref this._ufcustomactionname, Columns.UFCUSTOMACTIONNAME);
				objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
				objectMapper.MapColumn(ref this._ufcustomactiondesc, Columns.UFCUSTOMACTIONDESC);
								
			});
		}

		/// <summary>
		/// Relies on the caller for dataSourceName, which goes unchanged to
		/// KeyGenerator.GenerateLegacyKey. The result is written back through the property, and
		/// nothing is returned.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
									// 0 means unassigned. Only then is a key drawn from
									// LegacyKeys.UFCustomActionNum, so a preset number survives
									// repeated calls.
									if (this.ufcustomactionnum == 0) {
						// Set through the property so the change is recorded like any other edit.
						ufcustomactionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UFCustomActionNum);
					}

									}

		/// <summary>
		/// Constant false. Key assignment for this type goes through SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		
		#region Public static holder for TableContents and Classes

		public static class Columns
		{
			public static readonly IntegerColumn UFCUSTOMACTIONNUM = DatabaseColumn.Create<IntegerColumn>("ufcustomactionnum", _tableDef);
			public static readonly IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>("ufformnum", _tableDef);
			public static readonly IntegerColumn FORMREVNUM = DatabaseColumn.Create<IntegerColumn>("formrevnum", _tableDef);
			public static readonly CharColumn UFCUSTOMACTIONNAME = DatabaseColumn.Create<CharColumn>("ufcustomactionname", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly CharColumn UFCUSTOMACTIONDESC = DatabaseColumn.Create<CharColumn>("ufcustomactiondesc", _tableDef);
			/// <summary>
			/// Lists the seven column fields declared above it. Because static fields initialize in
			/// declaration order, this line must remain last in the class.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { UFCUSTOMACTIONNUM, UFFORMNUM, FORMREVNUM
				, UFCUSTOMACTIONNAME, SEQNUM, FLAGS, UFCUSTOMACTIONDESC });
		}
		
		/// <summary>
		/// Constants only, matching the literals in initTableDef and the setters. Reading them runs
		/// no static initializer.
		/// </summary>
		public static class ColumnNames
		{
			public const string UFCUSTOMACTIONNUM = "ufcustomactionnum";
			public const string UFFORMNUM = "ufformnum";
			public const string FORMREVNUM = "formrevnum";
			public const string UFCUSTOMACTIONNAME = "ufcustomactionname";
			public const string SEQNUM = "seqnum";
			public const string FLAGS = "flags";
			public const string UFCUSTOMACTIONDESC = "ufcustomactiondesc";
		}
		
		#endregion

		#region Init TableDef

		/// <summary>
		/// Builds the column array first because both index definitions reuse those same
		/// ColumnDefinition objects rather than new ones.
		/// </summary>
		internal static TableDefinition initTableDef()
		{

			// ufcustomactionnum is the only primary column and the only one with a nonzero
			// MaxNumKey. Name and description are each Char(255).
			ColumnDefinition[] ufcustomaction_columns = new ColumnDefinition[] {
				new ColumnDefinition("ufcustomactionnum", DataType.Integer) { Property = "_ufcustomactionnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 760 },
				new ColumnDefinition("ufformnum", DataType.Integer) { Property = "_ufformnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("formrevnum", DataType.Integer) { Property = "_formrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("ufcustomactionname", DataType.Char, 255) { Property = "_ufcustomactionname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("ufcustomactiondesc", DataType.Char, 255) { Property = "_ufcustomactiondesc", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

						// Index 1 keeps ufcustomactionnum unique. Index 2 is a non-unique lookup
						// by (ufformnum, formrevnum), picked by array position.
						IndexDefinition[] ufcustomaction_indexDefs = new IndexDefinition[] {
				new IndexDefinition("ufcustomaction1", new ColumnDefinition[] { ufcustomaction_columns[0] }, dbspace: DbSpace.DefaultPERM) { IsUnique = true },
				new IndexDefinition("ufcustomaction2", new ColumnDefinition[] { ufcustomaction_columns[1],ufcustomaction_columns[2] }, dbspace: DbSpace.DefaultPERM),
			};
			// Returns the definition for table ufcustomaction with both indexes, placed in
			// DbSpace.DefaultPERM and bound to this class by typeof.
			return new TableDefinition("ufcustomaction", ufcustomaction_columns, ufcustomaction_indexDefs, DbSpace.DefaultPERM, typeof(ufcustomaction), schemaName: "dranerel");
		}

		#endregion
	}
}
