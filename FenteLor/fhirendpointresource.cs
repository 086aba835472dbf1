/*
 * Maps rows of the fhirendpointresource table to instances of a DataObject subclass; each row
 * pairs an fhirendpointnum with an fhirrestypenum under its own fhirepresourcenum key, plus flags.
 * The static TableDefinition from initTableDef is shared by GetTableDefinition and the Columns
 * objects, and InitializeColumns binds the private fields to those columns. SetMaxnumKey assigns a
 * generated key while fhirepresourcenum is still 0. Only the key index is unique, so the table
 * allows one endpoint to list many resource types and one resource type to appear under many
 * endpoints.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	#region fhirendpointresource
	/// <summary>
	/// Represents a record in the fhirendpointresource data file.
	/// </summary>
	[Serializable]
	public sealed class fhirendpointresource: DataObject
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
			/// Each column is built against _tableDef, which the outer type's static initializer
			/// has created by the time these fields are first read.
			/// </summary>
			public static readonly IntegerColumn FHIREPRESOURCENUM = DatabaseColumn.Create<IntegerColumn>("fhirepresourcenum", _tableDef);
			public static readonly IntegerColumn FHIRENDPOINTNUM = DatabaseColumn.Create<IntegerColumn>("fhirendpointnum", _tableDef);
			public static readonly IntegerColumn FHIRRESTYPENUM = DatabaseColumn.Create<IntegerColumn>("fhirrestypenum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(
				FHIREPRESOURCENUM,
				FHIRENDPOINTNUM,
				FHIRRESTYPENUM,
				FLAGS
				);
		}

		public static class ColumnNames
		{
			public const String FHIREPRESOURCENUM = "fhirepresourcenum";
			public const String FHIRENDPOINTNUM = "fhirendpointnum";
			public const String FHIRRESTYPENUM = "fhirrestypenum";
			public const String FLAGS = "flags";
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Primary key; 0 means not yet assigned, which is the value SetMaxnumKey checks.
		/// </summary>
		public Int64 fhirepresourcenum
		{
			get { return _fhirepresourcenum; }
			set { setFieldIfDifferent(ref _fhirepresourcenum, value, "fhirepresourcenum"); }
		}

		public Int64 fhirendpointnum
		{
			get { return _fhirendpointnum; }
			set { setFieldIfDifferent(ref _fhirendpointnum, value, "fhirendpointnum"); }
		}

		public Int64 fhirrestypenum
		{
			get { return _fhirrestypenum; }
			set { setFieldIfDifferent(ref _fhirrestypenum, value, "fhirrestypenum"); }
		}

		public Int64 flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		/// <summary>
		/// Caches the class name on first read; it equals the table name used in initTableDef.
		/// </summary>
		public static String TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(fhirendpointresource).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region Protected Methods

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapper receives the fields by reference, so loading a row bypasses the property
			// setters.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _fhirepresourcenum, Columns.FHIREPRESOURCENUM);
				objectMapper.MapColumn(ref _fhirendpointnum, Columns.FHIRENDPOINTNUM);
				objectMapper.MapColumn(ref _fhirrestypenum, Columns.FHIRRESTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Draws a key under LegacyKeys.FHIREndpointResourceNum only when the current key is 0, so
		/// any value set beforehand is kept; the assignment goes through the property setter.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName)
		{
			if (this.fhirepresourcenum == 0)
			{
				this.fhirepresourcenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FHIREndpointResourceNum);
			}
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
				new ColumnDefinition("fhirepresourcenum", DataType.Integer ) { Property = "_fhirepresourcenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1356},//data member 1
				new ColumnDefinition("fhirendpointnum", DataType.Integer ) { Property = "_fhirendpointnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},//data member 2
				new ColumnDefinition("fhirrestypenum", DataType.Integer ) { Property = "_fhirrestypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},//data member 3
				new ColumnDefinition("flags", DataType.Integer ) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},//data member 4
			};

			// Besides the unique key index, there are single-column indexes on fhirrestypenum and
			// on fhirendpointnum so lookups can use either one; neither of these is unique.
			IndexDefinition[] idx = new IndexDefinition[]
			{
				new IndexDefinition("fhirendpointresource1", new ColumnDefinition[] { dfn[0], }, DbSpace.HsSmall) { IsUnique=true },
				new IndexDefinition("fhirendpointresource2", new ColumnDefinition[] { dfn[2], }, DbSpace.HsSmall),
				new IndexDefinition("fhirendpointresource3", new ColumnDefinition[] { dfn[1], }, DbSpace.HsSmall),
			};

			return new TableDefinition("fhirendpointresource", dfn, idx, DbSpace.HsSmall, typeof(fhirendpointresource), @"dranerel");
		}

		#endregion

		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="fhirendpointresource"/> class.
		/// </summary>
		public fhirendpointresource()
		{
		}
		#endregion

		#region Private Fields

		/// <summary>
		/// Shared by all instances and created once, when the type initializes.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		private Int64 _fhirepresourcenum;
		private Int64 _fhirendpointnum;
		private Int64 _fhirrestypenum;
		private Int64 _flags;

		private static String _tableName;

		#endregion
	}
	#endregion
}
