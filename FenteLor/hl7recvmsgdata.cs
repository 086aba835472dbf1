/*
 * Maps one row of the hl7recvmsgdata table onto a serializable DataObject with seven fields. A
 * static TableDefinition, built once by initTableDef, describes the columns, their types and
 * widths, and a single index. GetTableDefinition returns that definition, the nested Columns class
 * builds typed column handles from it, and InitializeColumns binds those handles to the backing
 * fields. Each property setter passes its change to setFieldIfDifferent along with the column's
 * name. No column is primary, so SetMaxnumKey assigns nothing.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
	[Serializable]
	public sealed class hl7recvmsgdata : DataObject {
		/// <summary>
		/// These long fields hold DataType.Int columns; the string fields are declared further down
		/// with a default initializer.
		/// </summary>
		private long _hl7recvmsgnum;
		private long _seqnum;
		private long _repeatnum;
		public hl7recvmsgdata() {}

		/// <summary>
		/// Returns the shared static definition rather than building a new one, so every instance
		/// reports the same object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		/// <summary>
		/// Each setter passes its backing field by ref, together with a name string that repeats
		/// the column name used in initTableDef and ColumnNames.
		/// </summary>
		public long hl7recvmsgnum {
			get { return _hl7recvmsgnum; }
			set { setFieldIfDifferent(ref _hl7recvmsgnum, value, "hl7recvmsgnum"); }
		}
		public long seqnum {
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}
		public string hl7segmentid {
			get { return _hl7segmentid; }
			set { setFieldIfDifferent(ref _hl7segmentid, value, "hl7segmentid"); }
		}
		public string hl7valuereference {
			get { return _hl7valuereference; }
			set { setFieldIfDifferent(ref _hl7valuereference, value, "hl7valuereference"); }
		}
		public long repeatnum {
			get { return _repeatnum; }
			set { setFieldIfDifferent(ref _repeatnum, value, "repeatnum"); }
		}
		public string matchname {
			get { return _matchname; }
			set { setFieldIfDifferent(ref _matchname, value, "matchname"); }
		}
		public string matchvalue {
			get { return _matchvalue; }
			set { setFieldIfDifferent(ref _matchvalue, value, "matchvalue"); }
		}

		/// <summary>
		/// Computed on first read and then cached; typeof(hl7recvmsgdata).Name gives
		/// "hl7recvmsgdata", the same text initTableDef passes as the table name.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(hl7recvmsgdata).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// The mapper receives each backing field by ref, so it can read or write the fields
			// directly without calling the property setters. The calls follow the column order of
			// initTableDef.
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _hl7recvmsgnum, Columns.HL7RECVMSGNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _hl7segmentid, Columns.HL7SEGMENTID);
				objectMapper.MapColumn(ref _hl7valuereference, Columns.HL7VALUEREFERENCE);
				objectMapper.MapColumn(ref _repeatnum, Columns.REPEATNUM);
				objectMapper.MapColumn(ref _matchname, Columns.MATCHNAME);
				objectMapper.MapColumn(ref _matchvalue, Columns.MATCHVALUE);
			});
		}
		/// <summary>
		/// Left empty because no column here is marked primary and every MaxNumKey is 0, so there
		/// is no key value to generate.
		/// </summary>
		public override void SetMaxnumKey (string dataSourceName) {
		}

		public override bool UseNonStandardKeyGeneration {
			get{
				return false;
			}
		}

		internal static TableDefinition initTableDef(){
				// The Char columns have these widths: hl7segmentid 3, hl7valuereference 30,
				// matchname 20 and matchvalue 255. Property names each column's
				// underscore-prefixed backing field.
				ColumnDefinition columndef_hl7recvmsgnum = new ColumnDefinition("hl7recvmsgnum", DataType.Int);
				columndef_hl7recvmsgnum.Property = "_hl7recvmsgnum";
				columndef_hl7recvmsgnum.IsPrimary = false;
				columndef_hl7recvmsgnum.IsIdentity = false;
				columndef_hl7recvmsgnum.MaxNumKey = 0;
				ColumnDefinition columndef_seqnum = new ColumnDefinition("seqnum", DataType.Int);
				columndef_seqnum.Property = "_seqnum";
				columndef_seqnum.IsPrimary = false;
				columndef_seqnum.IsIdentity = false;
				columndef_seqnum.MaxNumKey = 0;
				ColumnDefinition columndef_hl7segmentid = new ColumnDefinition("hl7segmentid", DataType.Char, 3);
				columndef_hl7segmentid.Property = "_hl7segmentid";
				columndef_hl7segmentid.IsPrimary = false;
				columndef_hl7segmentid.IsIdentity = false;
				columndef_hl7segmentid.MaxNumKey = 0;
				ColumnDefinition columndef_hl7valuereference = new ColumnDefinition("hl7valuereference", DataType.Char, 30);
				columndef_hl7valuereference.Property = "_hl7valuereference";
				columndef_hl7valuereference.IsPrimary = false;
				columndef_hl7valuereference.IsIdentity = false;
				columndef_hl7valuereference.MaxNumKey = 0;
				ColumnDefinition columndef_repeatnum = new ColumnDefinition("repeatnum", DataType.Int);
				columndef_repeatnum.Property = "_repeatnum";
				columndef_repeatnum.IsPrimary = false;
				columndef_repeatnum.IsIdentity = false;
				columndef_repeatnum.MaxNumKey = 0;
				ColumnDefinition columndef_matchname = new ColumnDefinition("matchname", DataType.Char, 20);
				columndef_matchname.Property = "_matchname";
				columndef_matchname.IsPrimary = false;
				columndef_matchname.IsIdentity = false;
				columndef_matchname.MaxNumKey = 0;
				ColumnDefinition columndef_matchvalue = new ColumnDefinition("matchvalue", DataType.Char, 255);
				columndef_matchvalue.Property = "_matchvalue";
				columndef_matchvalue.IsPrimary = false;
				columndef_matchvalue.IsIdentity = false;
				columndef_matchvalue.MaxNumKey = 0;
				// The only index covers hl7recvmsgnum alone; seqnum and repeatnum are not indexed.
				IndexDefinition idef_hl7recvmsgdata1 = new IndexDefinition("hl7recvmsgdata1", new ColumnDefinition[] { 
							columndef_hl7recvmsgnum}, DbSpace.Data);
				return new TableDefinition("hl7recvmsgdata", new ColumnDefinition[] {
					columndef_hl7recvmsgnum, 
					columndef_seqnum, 
					columndef_hl7segmentid, 
					columndef_hl7valuereference, 
					columndef_repeatnum, 
					columndef_matchname, 
					columndef_matchvalue }, 
					new IndexDefinition[] { 
					idef_hl7recvmsgdata1}, DbSpace.Data, typeof(hl7recvmsgdata), "dranerel");
			}

		/// <summary>
		/// Initialized once, when the type is first used. The nested Columns class reads this
		/// field, which makes this initializer run first if it has not run yet.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		/// <summary>
		/// New instances start each string column at Default.ONBASE_DEFAULT_STRING instead of null.
		/// </summary>
		private string _hl7segmentid = Default.ONBASE_DEFAULT_STRING;

		private string _hl7valuereference = Default.ONBASE_DEFAULT_STRING;

		private string _matchname = Default.ONBASE_DEFAULT_STRING;

		private string _matchvalue = Default.ONBASE_DEFAULT_STRING;
		#region "MetaData"
		public static class Columns
		{
			/// <summary>
			/// Each handle is created from its name and _tableDef, so the names here repeat those
			/// in initTableDef.
			/// </summary>
			public static readonly IntegerColumn HL7RECVMSGNUM = DatabaseColumn.Create<IntegerColumn>("hl7recvmsgnum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly CharColumn HL7SEGMENTID = DatabaseColumn.Create<CharColumn>("hl7segmentid", _tableDef);
			public static readonly CharColumn HL7VALUEREFERENCE = DatabaseColumn.Create<CharColumn>("hl7valuereference", _tableDef);
			public static readonly IntegerColumn REPEATNUM = DatabaseColumn.Create<IntegerColumn>("repeatnum", _tableDef);
			public static readonly CharColumn MATCHNAME = DatabaseColumn.Create<CharColumn>("matchname", _tableDef);
			public static readonly CharColumn MATCHVALUE = DatabaseColumn.Create<CharColumn>("matchvalue", _tableDef);
			/// <summary>
			/// All lists the seven handles in the same order as the table definition.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { HL7RECVMSGNUM, SEQNUM, HL7SEGMENTID, HL7VALUEREFERENCE, REPEATNUM, MATCHNAME, MATCHVALUE });
		}
		public static class ColumnNames
		{
			public const string HL7RECVMSGNUM = "hl7recvmsgnum";
			public const string SEQNUM = "seqnum";
			public const string HL7SEGMENTID = "hl7segmentid";
			public const string HL7VALUEREFERENCE = "hl7valuereference";
			public const string REPEATNUM = "repeatnum";
			public const string MATCHNAME = "matchname";
			public const string MATCHVALUE = "matchvalue";
		}
		#endregion
	}
}//End of namespace
