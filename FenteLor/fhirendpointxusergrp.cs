/*
 * Maps rows of the fhirendpointxusergrp table to instances of a DataObject subclass; each row
 * links an fhirendpointnum to a usergroupnum, with flags. The static TableDefinition from
 * initTableDef is shared by GetTableDefinition and the Columns objects, and InitializeColumns
 * binds the three fields to those columns. No column is primary and SetMaxnumKey is empty, so both
 * numbers come from the caller. A unique index on the pair allows each endpoint-to-group link only
 * once.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	#region fhirendpointxusergrp
	/// <summary>
	/// Represents a record in the fhirendpointxusergrp data file.
	/// </summary>
	[Serializable]
	public sealed class fhirendpointxusergrp: DataObject
	{
		#region Protected Methods

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion

		#region Public Class Members

		public static class Columns
		{
			/// <summary>
			/// Each column is created against _tableDef, which the outer class's static initializer
			/// builds before these fields can be read.
			/// </summary>
			public static readonly IntegerColumn FHIRENDPOINTNUM = DatabaseColumn.Create<IntegerColumn>("fhirendpointnum", _tableDef);
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(
				FHIRENDPOINTNUM,
				USERGROUPNUM,
				FLAGS
				);
		}

		public static class ColumnNames
		{
			public const String FHIRENDPOINTNUM = "fhirendpointnum";
			public const String USERGROUPNUM = "usergroupnum";
			public const String FLAGS = "flags";
		}
		#endregion

		#region Public Properties

		public Int64 fhirendpointnum
		{
			get { return _fhirendpointnum; }
			set { setFieldIfDifferent(ref _fhirendpointnum, value, "fhirendpointnum"); }
		}

		/// <summary>
		/// The setter hands the field by reference, with its column name, to setFieldIfDifferent
		/// rather than assigning it directly.
		/// </summary>
		public Int64 usergroupnum
		{
			get { return _usergroupnum; }
			set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
		}

		public Int64 flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		/// <summary>
		/// Caches typeof(fhirendpointxusergrp).Name on first read, which is the same name
		/// initTableDef gives the table.
		/// </summary>
		public static String TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(fhirendpointxusergrp).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region Protected Methods

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Fields are bound by reference, so loading a row writes them without going through
			// the property setters.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _fhirendpointnum, Columns.FHIRENDPOINTNUM);
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Nothing to generate, because no column is primary or has a nonzero MaxNumKey.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName)
		{
			//this table does not use maxnum keys
		}

		public override Boolean UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#endregion

		#region Internal Class Members

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] dfn = new ColumnDefinition[]
			{
				new ColumnDefinition("fhirendpointnum", DataType.Integer ) { Property = "_fhirendpointnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},//data member 1
				new ColumnDefinition("usergroupnum", DataType.Integer ) { Property = "_usergroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},//data member 2
				new ColumnDefinition("flags", DataType.Integer ) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},//data member 3
			};

			// The only index is unique over endpoint and then group, so lookups by usergroupnum
			// alone have no index that starts with that column.
			IndexDefinition[] idx = new IndexDefinition[]
			{
				new IndexDefinition("fhirendpointxusergrp1", new ColumnDefinition[] { dfn[0], dfn[1], }, DbSpace.HsSmall) { IsUnique=true },
			};

			// This table is stored in DbSpace.HsSmall, while the matching user table uses Dranerel.
			return new TableDefinition("fhirendpointxusergrp", dfn, idx, DbSpace.HsSmall, typeof(fhirendpointxusergrp), @"dranerel");
		}

		#endregion

		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="fhirendpointxusergrp"/> class.
		/// </summary>
		public fhirendpointxusergrp()
		{
		}
		#endregion

		#region Private Fields

		/// <summary>
		/// Created once when the type initializes and shared by every instance.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		private Int64 _fhirendpointnum;
		private Int64 _usergroupnum;
		private Int64 _flags;

		private static String _tableName;

		#endregion
	}
	#endregion
}
