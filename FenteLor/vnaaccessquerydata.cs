/*
 * Describes one row of the vnaaccessquerydata table for the Meldanix.Data layer: an access number
 * and a long text of query inputs. initTableDef builds the table definition once into the static
 * _tableDef. GetTableDefinition returns that definition, and the Columns handles are created
 * against it. InitializeColumns registers a map action that binds each backing field to its
 * handle. No column is primary and SetMaxnumKey assigns nothing, so rows are reached only through
 * the non-unique index on vnaaccessnum.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Strongly Typed Data Object - vnaaccessquerydata
	/// </summary>
	[Serializable()]
	public sealed class vnaaccessquerydata : DataObject
	{
		#region Private Fields

		private long _vnaaccessnum;
		/// <summary>
		/// Starts from the shared Common.Default.ONBASE_DEFAULT_STRING value, which an object keeps
		/// if the inputs are never assigned.
		/// </summary>
		private string _vnaaccessqueryinputs = Common.Default.ONBASE_DEFAULT_STRING;

		#endregion

		#region Protected Methods

		protected internal override TableDefinition GetTableDefinition()
		{
		    return _tableDef;
		}

		#endregion

		#region Public Properties

		public long vnaaccessnum
		{
			get
			{
				return _vnaaccessnum;
			}
			set
			{
				setFieldIfDifferent(ref _vnaaccessnum, value, "vnaaccessnum");
			}
		}
		public string vnaaccessqueryinputs
		{
			get
			{
				return _vnaaccessqueryinputs;
			}
			set
			{
				setFieldIfDifferent(ref _vnaaccessqueryinputs, value, "vnaaccessqueryinputs");
			}
		}

		#endregion

		#region Public Static Properties

		public static string TableName
		{
			get
			{
				if (_tableName == null) {
					// The cached CLR type name equals the table name given to TableDefinition
					// below; a race between threads would only store the same string twice.
					_tableName = typeof(vnaaccessquerydata).Name;
				}

				return _tableName;
			}
		}

		#endregion

		#region Initialization Methods

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _vnaaccessnum, Columns.VNAACCESSNUM);
				objectMapper.MapColumn(ref _vnaaccessqueryinputs, Columns.VNAACCESSQUERYINPUTS);
			});
		}

		/// <summary>
		/// Assigns nothing, since no column of this table is marked primary.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region Static Methods

		internal static TableDefinition initTableDef()
		{
			var vnaaccessnumColumn = new ColumnDefinition("vnaaccessnum", DataType.Integer)
			{
				Property = "_vnaaccessnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			var vnaaccessqueryinputsColumn = new ColumnDefinition("vnaaccessqueryinputs", DataType.String, 64000)
			{
				Property = "_vnaaccessqueryinputs",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			// Not unique, so several rows may share one vnaaccessnum.
			var idx_vnaaccessquerydata_vnaaccessnum = new IndexDefinition("vnaaccessquerydata1", new ColumnDefinition[] { vnaaccessnumColumn }, DbSpace.Dm);
			return new TableDefinition("vnaaccessquerydata", new ColumnDefinition[]
			{ 
				vnaaccessnumColumn, 
				vnaaccessqueryinputsColumn
			}, new IndexDefinition[] { idx_vnaaccessquerydata_vnaaccessnum }, DbSpace.Dm, typeof(vnaaccessquerydata), "dranerel");
		}

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		#endregion

		public static class ColumnNames
		{
			public const string VNAACCESSNUM = "vnaaccessnum";
			public const string VNAACCESSQUERYINPUTS = "vnaaccessqueryinputs";
		}

		public static class Columns
		{
			/// <summary>
			/// Reading _tableDef forces the outer class's static initializer to run first, so these
			/// handles bind to the built definition; initTableDef must not touch Columns, or it
			/// would see _tableDef still null.
			/// </summary>
			public static readonly IntegerColumn VNAACCESSNUM = DatabaseColumn.Create<IntegerColumn>("vnaaccessnum", _tableDef);
			public static readonly VarcharColumn VNAACCESSQUERYINPUTS = DatabaseColumn.Create<VarcharColumn>("vnaaccessqueryinputs", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(VNAACCESSNUM, VNAACCESSQUERYINPUTS);
		}
		#region Private Fields

		private static string _tableName;

		#endregion
	}
}
