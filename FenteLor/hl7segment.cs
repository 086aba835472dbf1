/*
 * Maps one row of the hl7segment table onto a serializable DataObject keyed by hl7segmentnum.
 * initTableDef builds the static definition once; hl7segmentnum is its only primary column, it has
 * no indexes, and it is placed in DbSpace.Static. The nested Columns class and InitializeColumns
 * both use this definition to bind typed handles to the backing fields. SetMaxnumKey fills in the
 * key through KeyGenerator only when none has been set.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
	[Serializable]
	public sealed  class hl7segment : DataObject {
		private long _hl7segmentnum;
		private long _flags;
		private long _hl7setid;
		public hl7segment() {}

		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		/// <summary>
		/// This is the primary key; SetMaxnumKey treats a value of 0 as not yet assigned.
		/// </summary>
		public long hl7segmentnum {
			get { return _hl7segmentnum; }
			set { setFieldIfDifferent(ref _hl7segmentnum, value, "hl7segmentnum"); }
		}
		public string hl7segmentname {
			get { return _hl7segmentname; }
			set { setFieldIfDifferent(ref _hl7segmentname, value, "hl7segmentname"); }
		}
		public string hl7segmentid {
			get { return _hl7segmentid; }
			set { setFieldIfDifferent(ref _hl7segmentid, value, "hl7segmentid"); }
		}
		/// <summary>
		/// flags and hl7setid are stored as plain integers; no bit meanings are defined here.
		/// </summary>
		public long flags {
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		public long hl7setid {
			get { return _hl7setid; }
			set { setFieldIfDifferent(ref _hl7setid, value, "hl7setid"); }
		}

		/// <summary>
		/// Cached on first read as typeof(hl7segment).Name, which equals "hl7segment", the name
		/// given to the TableDefinition.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(hl7segment).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Binds each backing field by ref, in table-definition order; the mapper works on the
			// fields, not through the setters.
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _hl7segmentnum, Columns.HL7SEGMENTNUM);
				objectMapper.MapColumn(ref _hl7segmentname, Columns.HL7SEGMENTNAME);
				objectMapper.MapColumn(ref _hl7segmentid, Columns.HL7SEGMENTID);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _hl7setid, Columns.HL7SETID);
			});
		}
		/// <summary>
		/// For example, a new instance has hl7segmentnum 0, so it receives a key generated for
		/// dataSourceName under LegacyKeys.HL7Segment. An instance whose key is already 42 keeps
		/// 42, and no key is generated.
		/// </summary>
		public override void SetMaxnumKey (string dataSourceName) {
			if (hl7segmentnum == 0) {
				this.hl7segmentnum = KeyGenerator.GenerateLegacyKey (dataSourceName, LegacyKeys.HL7Segment);
			}
		}

		public override bool UseNonStandardKeyGeneration {
			get{
				return false;
			}
		}

		internal static TableDefinition initTableDef(){
				ColumnDefinition columndef_hl7segmentnum = new ColumnDefinition("hl7segmentnum", DataType.Int);
				columndef_hl7segmentnum.Property = "_hl7segmentnum";
				// hl7segmentnum is the one primary column and the only column given a nonzero
				// MaxNumKey.
				columndef_hl7segmentnum.IsPrimary = true;
				columndef_hl7segmentnum.IsIdentity = false;
				columndef_hl7segmentnum.MaxNumKey = 135;
				ColumnDefinition columndef_hl7segmentname = new ColumnDefinition("hl7segmentname", DataType.Char, 32);
				columndef_hl7segmentname.Property = "_hl7segmentname";
				columndef_hl7segmentname.IsPrimary = false;
				columndef_hl7segmentname.IsIdentity = false;
				columndef_hl7segmentname.MaxNumKey = 0;
				ColumnDefinition columndef_hl7segmentid = new ColumnDefinition("hl7segmentid", DataType.Char, 3);
				columndef_hl7segmentid.Property = "_hl7segmentid";
				columndef_hl7segmentid.IsPrimary = false;
				columndef_hl7segmentid.IsIdentity = false;
				columndef_hl7segmentid.MaxNumKey = 0;
				ColumnDefinition columndef_flags = new ColumnDefinition("flags", DataType.Int);
				columndef_flags.Property = "_flags";
				columndef_flags.IsPrimary = false;
				columndef_flags.IsIdentity = false;
				columndef_flags.MaxNumKey = 0;
				ColumnDefinition columndef_hl7setid = new ColumnDefinition("hl7setid", DataType.Int);
				columndef_hl7setid.Property = "_hl7setid";
				columndef_hl7setid.IsPrimary = false;
				columndef_hl7setid.IsIdentity = false;
				columndef_hl7setid.MaxNumKey = 0;
				// The index array is empty, so the table has no index. It is placed in
				// DbSpace.Static, unlike hl7recvmsgdata and hl7sendqueue, which use DbSpace.Data.
				return new TableDefinition("hl7segment", new ColumnDefinition[] {
					columndef_hl7segmentnum, 
					columndef_hl7segmentname, 
					columndef_hl7segmentid, 
					columndef_flags, 
					columndef_hl7setid }, 
					new IndexDefinition[] { }, DbSpace.Static, typeof(hl7segment), "dranerel");
			}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		/// <summary>
		/// String columns start at Default.ONBASE_DEFAULT_STRING on construction rather than null.
		/// </summary>
		private string _hl7segmentname = Default.ONBASE_DEFAULT_STRING;

		private string _hl7segmentid = Default.ONBASE_DEFAULT_STRING;
		#region "MetaData"
		public static class Columns
		{
			/// <summary>
			/// Handles are created from column names and _tableDef, so these strings repeat the
			/// ones in initTableDef and ColumnNames.
			/// </summary>
			public static readonly IntegerColumn HL7SEGMENTNUM = DatabaseColumn.Create<IntegerColumn>("hl7segmentnum", _tableDef);
			public static readonly CharColumn HL7SEGMENTNAME = DatabaseColumn.Create<CharColumn>("hl7segmentname", _tableDef);
			public static readonly CharColumn HL7SEGMENTID = DatabaseColumn.Create<CharColumn>("hl7segmentid", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn HL7SETID = DatabaseColumn.Create<IntegerColumn>("hl7setid", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { HL7SEGMENTNUM, HL7SEGMENTNAME, HL7SEGMENTID, FLAGS, HL7SETID });
		}
		public static class ColumnNames
		{
			public const string HL7SEGMENTNUM = "hl7segmentnum";
			public const string HL7SEGMENTNAME = "hl7segmentname";
			public const string HL7SEGMENTID = "hl7segmentid";
			public const string FLAGS = "flags";
			public const string HL7SETID = "hl7setid";
		}
		#endregion
	}
}//End of namespace
