/*
 * Maps one row of four columns onto a DataObject subclass: the key globalstyleid, the text value
 * rmstylevalue, and two integers, rmstyletype and flags. initTableDef builds the schema once while
 * the type initializes and keeps it in _tableDef. The Columns handles are derived from that
 * definition. InitializeColumns binds each handle to its backing field, and the setters send
 * changes through setFieldIfDifferent along with the column name.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor {
	[Serializable]
	public sealed class rmglobalstyles:DataObject
	{
		/// <summary>
		/// Created from _tableDef, so the first use of any handle completes the outer type's
		/// initialization beforehand. rmstylevalue gets a CharColumn handle over a VarChar
		/// definition.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn GLOBALSTYLEID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.GLOBALSTYLEID, _tableDef);
			public static readonly CharColumn RMSTYLEVALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.RMSTYLEVALUE, _tableDef);
			public static readonly IntegerColumn RMSTYLETYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RMSTYLETYPE, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create( GLOBALSTYLEID, RMSTYLEVALUE, RMSTYLETYPE, FLAGS );
		}

		public static class ColumnNames
		{
			public const string GLOBALSTYLEID = "globalstyleid";
			public const string RMSTYLEVALUE = "rmstylevalue";
			public const string RMSTYLETYPE = "rmstyletype";
			public const string FLAGS = "flags";
		}

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _globalstyleid;
		/// <summary>
		/// Defaults to the shared string in Common.Default, so a new instance does not start with
		/// null.
		/// </summary>
		private string _rmstylevalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _rmstyletype;
		private long _flags;
		private static string _tableName;

		public rmglobalstyles()
		{
		}

		public long globalstyleid {
			get { return _globalstyleid; }
			set
			{
				setFieldIfDifferent(ref _globalstyleid, value, "globalstyleid");
			}
		}

		public string rmstylevalue {
			get { return _rmstylevalue; }
			set
			{
				// The column name literal must stay equal to ColumnNames.RMSTYLEVALUE; nothing
				// here enforces that.
				setFieldIfDifferent(ref _rmstylevalue, value, "rmstylevalue");
			}
		}

		public long rmstyletype {
			get { return _rmstyletype; }
			set
			{
				setFieldIfDifferent(ref _rmstyletype, value, "rmstyletype");
			}
		}

		public long flags {
			get { return _flags; }
			set
			{
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

		public static string TableName {
			get
			{
				if (_tableName == null) {
					// Caches the class name, "rmglobalstyles", which is also the table name
					// literal in initTableDef.
					_tableName = typeof(rmglobalstyles).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Field order here matches the four-column array in initTableDef.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _globalstyleid, Columns.GLOBALSTYLEID);
				objectMapper.MapColumn(ref _rmstylevalue, Columns.RMSTYLEVALUE);
				objectMapper.MapColumn(ref _rmstyletype, Columns.RMSTYLETYPE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// The body is empty, so globalstyleid is never assigned by this override.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration {
			get { return true; }
		}

		#region Static table definition
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition colglobalstyleid = new ColumnDefinition("globalstyleid", Meldanix.Data.DataType.Integer);
			colglobalstyleid.Property = "_globalstyleid";
			colglobalstyleid.IsPrimary = true;
			colglobalstyleid.IsIdentity = false;
			colglobalstyleid.MaxNumKey = 0;

			// VarChar with length 255, the same width used for dataaddress in rmfulltextattribute.
			ColumnDefinition colrmstylevalue = new ColumnDefinition("rmstylevalue", Meldanix.Data.DataType.VarChar, 255);
			colrmstylevalue.Property = "_rmstylevalue";
			colrmstylevalue.IsPrimary = false;
			colrmstylevalue.IsIdentity = false;
			colrmstylevalue.MaxNumKey = 0;

			ColumnDefinition colrmstyletype = new ColumnDefinition("rmstyletype", Meldanix.Data.DataType.Integer);
			colrmstyletype.Property = "_rmstyletype";
			colrmstyletype.IsPrimary = false;
			colrmstyletype.IsIdentity = false;
			colrmstyletype.MaxNumKey = 0;

			ColumnDefinition colflags = new ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
			colflags.Property = "_flags";
			colflags.IsPrimary = false;
			colflags.IsIdentity = false;
			colflags.MaxNumKey = 0;

			// Unique on globalstyleid only. No clustering is requested.
			IndexDefinition idx1 = new IndexDefinition("rmglobalstyles1", new ColumnDefinition[] { colglobalstyleid }, DbSpace.Table);
			idx1.IsUnique = true;

			// The last string argument is passed unchanged, as it is for every table in this
			// document.
			return new TableDefinition("rmglobalstyles", new ColumnDefinition[] { colglobalstyleid, colrmstylevalue, colrmstyletype, colflags }, new IndexDefinition[] { idx1 }, DbSpace.Table, typeof(rmglobalstyles), "dranerel");
		}
		#endregion Static table definition
	}
}
