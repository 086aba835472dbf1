/*
 * Maps one row of the regusersproducts table onto a serializable DataObject with eight columns,
 * keyed jointly by registernum and producttype. A single static TableDefinition, built once by
 * initTableDef when the class is first used, describes the columns, their types, the key flags and
 * four indexes, and GetTableDefinition hands that same instance to every object. The nested
 * Columns class wraps that definition in typed column objects, and ColumnNames offers the same
 * names as constants. InitializeColumns binds each backing field to its column so the mapper reads
 * and writes fields directly, while each property setter routes changes through
 * setFieldIfDifferent with the matching column name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Data;
namespace FenteLor
{
	[Serializable()]
	public sealed class regusersproducts : DataObject
	{
		private long _registernum;
		private long _producttype;
		private long _numunits;
		private long _registerstamp;
		/// <summary>
		/// registerdate and registerhash start at the shared defaults from Common.Default rather
		/// than the CLR defaults, and keep them until set or loaded; the long fields start at 0.
		/// </summary>
		private DateTime _registerdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _registerhash = Common.Default.ONBASE_DEFAULT_STRING;
		private long _assignmenttype;
		private long _lastused;
		/// <summary>
		/// Has no initializer, so it stays null until TableName first fills it.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Returns the one static definition built by initTableDef, so every instance reports the
		/// same object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		// Properties
		public long registernum
		{
			get
			{
				return _registernum;
			}
			set
			{
				// Passes the field by reference with its column name so the helper can write the
				// field itself; every setter below follows this pattern, using the same name as
				// the column in initTableDef.
				this.setFieldIfDifferent(ref _registernum, value, "registernum");
			}
		}
		public long producttype
		{
			get
			{
				return _producttype;
			}
			set
			{
				this.setFieldIfDifferent(ref _producttype, value, "producttype");
			}
		}
		public long numunits
		{
			get
			{
				return _numunits;
			}
			set
			{
				this.setFieldIfDifferent(ref _numunits, value, "numunits");
			}
		}
		public long registerstamp
		{
			get
			{
				return _registerstamp;
			}
			set
			{
				this.setFieldIfDifferent(ref _registerstamp, value, "registerstamp");
			}
		}
		public DateTime registerdate
		{
			get
			{
				return _registerdate;
			}
			set
			{
				this.setFieldIfDifferent(ref _registerdate, value, "registerdate");
			}
		}
		public string registerhash
		{
			get
			{
				return _registerhash;
			}
			set
			{
				this.setFieldIfDifferent(ref _registerhash, value, "registerhash");
			}
		}
		public long assignmenttype
		{
			get
			{
				return _assignmenttype;
			}
			set
			{
				this.setFieldIfDifferent(ref _assignmenttype, value, "assignmenttype");
			}
		}
		public long lastused
		{
			get
			{
				return _lastused;
			}
			set
			{
				this.setFieldIfDifferent(ref _lastused, value, "lastused");
			}
		}
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		public static class Columns
		{
			/// <summary>
			/// Each column object is created by the same name used for its ColumnDefinition in
			/// initTableDef.
			/// </summary>
			public static readonly IntegerColumn REGISTERNUM =
				DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
			public static readonly IntegerColumn PRODUCTTYPE =
				DatabaseColumn.Create<IntegerColumn>("producttype", _tableDef);
			public static readonly IntegerColumn NUMUNITS =
				DatabaseColumn.Create<IntegerColumn>("numunits", _tableDef);
			public static readonly IntegerColumn REGISTERSTAMP =
				DatabaseColumn.Create<IntegerColumn>("registerstamp", _tableDef);
			public static readonly DateTimeColumn REGISTERDATE =
				DatabaseColumn.Create<DateTimeColumn>("registerdate", _tableDef);
			public static readonly CharColumn REGISTERHASH =
				DatabaseColumn.Create<CharColumn>("registerhash", _tableDef);
			public static readonly IntegerColumn ASSIGNMENTTYPE =
				DatabaseColumn.Create<IntegerColumn>("assignmenttype", _tableDef);
			public static readonly IntegerColumn LASTUSED =
				DatabaseColumn.Create<IntegerColumn>("lastused", _tableDef);
			/// <summary>
			/// All must stay after the eight fields above: static fields initialize in declaration
			/// order, so moving it higher would capture nulls instead of columns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { REGISTERNUM, PRODUCTTYPE, NUMUNITS,
				REGISTERSTAMP, REGISTERDATE, REGISTERHASH, ASSIGNMENTTYPE, LASTUSED });
		}
		public static class ColumnNames
		{
			public const string REGISTERNUM = "registernum";
			public const string PRODUCTTYPE = "producttype";
			public const string NUMUNITS = "numunits";
			public const string REGISTERSTAMP = "registerstamp";
			public const string REGISTERDATE = "registerdate";
			public const string REGISTERHASH = "registerhash";
			public const string ASSIGNMENTTYPE = "assignmenttype";
			public const string LASTUSED = "lastused";
		}
		/// <summary>
		/// Retrieves the table name from the name of the class that implements the DataObject.
		/// </summary>
		public static string TableName
		{
			get
			{
				if ( _tableName == null )
				{
					// The class name equals the table name passed to TableDefinition, so both
					// yield "regusersproducts"; computing it twice gives the same string.
					_tableName = typeof(regusersproducts).Name;
				}

				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The lambda hands fields by reference, so the mapper fills them directly and bypasses
			// the property setters and setFieldIfDifferent.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
				objectMapper.MapColumn(ref _producttype, Columns.PRODUCTTYPE);
				objectMapper.MapColumn(ref _numunits, Columns.NUMUNITS);
				objectMapper.MapColumn(ref _registerstamp, Columns.REGISTERSTAMP);
				objectMapper.MapColumn(ref _registerdate, Columns.REGISTERDATE);
				objectMapper.MapColumn(ref _registerhash, Columns.REGISTERHASH);
				objectMapper.MapColumn(ref _assignmenttype, Columns.ASSIGNMENTTYPE);
				objectMapper.MapColumn(ref _lastused, Columns.LASTUSED);
			});
		}

		/// <summary>
		/// No key is generated here; registernum and producttype keep whatever the caller set, or 0
		/// if never assigned.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Do nothing by default.
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Always false, so this type does not ask for non-standard key generation.
				return false;
			}
		}

		internal static TableDefinition initTableDef()
		{
			// The array slots matter: the index definitions below pick columns by slot number, so
			// reordering this array changes which columns each index covers.
			var columns = new ColumnDefinition[8];
			// registernum and producttype are both marked primary, forming a two-column key; no
			// column here is an identity column and every MaxNumKey is 0.
			columns[0] = new ColumnDefinition("registernum", DataType.Integer)
			{
				Property = "_registernum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[1] = new ColumnDefinition("producttype", DataType.Integer)
			{
				Property = "_producttype",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[2] = new ColumnDefinition("numunits", DataType.Integer)
			{
				Property = "_numunits",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[3] = new ColumnDefinition("registerstamp", DataType.Integer)
			{
				Property = "_registerstamp",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[4] = new ColumnDefinition("registerdate", DataType.DateTime)
			{
				Property = "_registerdate",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			// registerhash is the only text column, limited to 20 characters.
			columns[5] = new ColumnDefinition("registerhash", DataType.VarChar, 20)
			{
				Property = "_registerhash",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[6] = new ColumnDefinition("assignmenttype", DataType.Integer)
			{
				Property = "_assignmenttype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columns[7] = new ColumnDefinition("lastused", DataType.Integer)
			{
				Property = "_lastused",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			// Four indexes: registernum alone, producttype with registerdate, producttype with
			// assignmenttype, and registernum with producttype, which are the key columns; for
			// example slots 1 and 4 give (producttype, registerdate).
			var indexes = new IndexDefinition[4];
			indexes[0] = new IndexDefinition("regusersproducts1", new[] { columns[0] }, DbSpace.Data);
			indexes[1] = new IndexDefinition("regusersproducts3", new[] { columns[1], columns[4] }, DbSpace.Data);
			indexes[2] = new IndexDefinition("regusersproducts4", new[] { columns[1], columns[6] }, DbSpace.Data);
			indexes[3] = new IndexDefinition("regusersproducts5", new[] { columns[0], columns[1] }, DbSpace.Data);
			// The table and all four indexes are placed in DbSpace.Data, and the definition is
			// bound to typeof(regusersproducts) so rows map back to this class.
			return new TableDefinition("regusersproducts", columns, indexes, DbSpace.Data, typeof(regusersproducts), "dranerel");
		}
	} // regusersproducts
}
