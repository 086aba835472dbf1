	/* Auto-Generated *********************************************************/
	namespace FenteLor
	{
		using Meldanix.Data;
		using System;

		/// <summary>
		/// Maps one row of the aacomponentaudit table onto a serializable object. Each column
		/// appears in five places that must be kept in step when a column is added or renamed: a
		/// private field, a public property, a typed handle in Columns, a name in ColumnNames and a
		/// ColumnDefinition in initTableDef.
		/// </summary>
		[Serializable]
		public sealed class aacomponentaudit : DataObject
		{
			/// <summary>
			/// The caller sets this value. SetMaxnumKey below generates nothing for this class, and
			/// the unique index aacomponentaudit1 on this column means two rows holding the same
			/// value cannot both be stored.
			/// </summary>
			private long _masterauditnum;
			private long _aacomponentnum;
			private long _componenttype;
			/// <summary>
			/// The string and DateTime fields start from the shared defaults in
			/// FenteLor.Common.Default rather than the language defaults. The long fields start at
			/// 0.
			/// </summary>
			private string _componentversion = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
			private long _componentstatus;
			private long _aahostnum;
			private string _location = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
			private long _locationtype;
			private string _primaryconfigfile = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
			private string _secondaryconfigfile = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
			private DateTime _firstdeployed = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
			private DateTime _effectivefrom = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
			private long _flags;

			/// <summary>
			/// Returns the single static definition built by initTableDef, so every instance
			/// reports the same table layout.
			/// </summary>
			protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
			{
				return _tableDef;
			}

			public long masterauditnum
			{
				get
				{
					return this._masterauditnum;
				}
				// The setter passes the new value and the column name to setFieldIfDifferent
				// instead of assigning the field directly. Every property in this class follows
				// the same pattern, and the name string must match the column name exactly.
				set
				{
					setFieldIfDifferent(ref this._masterauditnum, value, "masterauditnum");
				}
			}

			public long aacomponentnum
			{
				get
				{
					return this._aacomponentnum;
				}
				set
				{
					setFieldIfDifferent(ref this._aacomponentnum, value, "aacomponentnum");
				}
			}

			public long componenttype
			{
				get
				{
					return this._componenttype;
				}
				set
				{
					setFieldIfDifferent(ref this._componenttype, value, "componenttype");
				}
			}

			public string componentversion
			{
				get
				{
					return this._componentversion;
				}
				set
				{
					setFieldIfDifferent(ref this._componentversion, value, "componentversion");
				}
			}

			public long componentstatus
			{
				get
				{
					return this._componentstatus;
				}
				set
				{
					setFieldIfDifferent(ref this._componentstatus, value, "componentstatus");
				}
			}

			public long aahostnum
			{
				get
				{
					return this._aahostnum;
				}
				set
				{
					setFieldIfDifferent(ref this._aahostnum, value, "aahostnum");
				}
			}

			public string location
			{
				get
				{
					return this._location;
				}
				set
				{
					setFieldIfDifferent(ref this._location, value, "location");
				}
			}

			public long locationtype
			{
				get
				{
					return this._locationtype;
				}
				set
				{
					setFieldIfDifferent(ref this._locationtype, value, "locationtype");
				}
			}

			public string primaryconfigfile
			{
				get
				{
					return this._primaryconfigfile;
				}
				set
				{
					setFieldIfDifferent(ref this._primaryconfigfile, value, "primaryconfigfile");
				}
			}

			public string secondaryconfigfile
			{
				get
				{
					return this._secondaryconfigfile;
				}
				set
				{
					setFieldIfDifferent(ref this._secondaryconfigfile, value, "secondaryconfigfile");
				}
			}

			public DateTime firstdeployed
			{
				get
				{
					return this._firstdeployed;
				}
				set
				{
					setFieldIfDifferent(ref this._firstdeployed, value, "firstdeployed");
				}
			}

			public DateTime effectivefrom
			{
				get
				{
					return this._effectivefrom;
				}
				set
				{
					setFieldIfDifferent(ref this._effectivefrom, value, "effectivefrom");
				}
			}

			public long flags
			{
				get
				{
					return this._flags;
				}
				set
				{
					setFieldIfDifferent(ref this._flags, value, "flags");
				}
			}

			/// <summary>
			/// Typed column handles, each looked up by name in _tableDef. Every name here must
			/// match a ColumnDefinition in initTableDef. The handle type follows that definition's
			/// DataType: INTEGER becomes IntegerColumn, CHAR becomes CharColumn, VARCHAR becomes
			/// VarcharColumn and DATETIME becomes DateTimeColumn.
			/// </summary>
			public static class Columns
			{
				public static readonly IntegerColumn MASTERAUDITNUM = DatabaseColumn.Create<IntegerColumn>("masterauditnum", _tableDef);
				public static readonly IntegerColumn AACOMPONENTNUM = DatabaseColumn.Create<IntegerColumn>("aacomponentnum", _tableDef);
				public static readonly IntegerColumn COMPONENTTYPE = DatabaseColumn.Create<IntegerColumn>("componenttype", _tableDef);
				public static readonly CharColumn COMPONENTVERSION = DatabaseColumn.Create<CharColumn>("componentversion", _tableDef);
				public static readonly IntegerColumn COMPONENTSTATUS = DatabaseColumn.Create<IntegerColumn>("componentstatus", _tableDef);
				public static readonly IntegerColumn AAHOSTNUM = DatabaseColumn.Create<IntegerColumn>("aahostnum", _tableDef);
				public static readonly VarcharColumn LOCATION = DatabaseColumn.Create<VarcharColumn>("location", _tableDef);
				public static readonly IntegerColumn LOCATIONTYPE = DatabaseColumn.Create<IntegerColumn>("locationtype", _tableDef);
				public static readonly CharColumn PRIMARYCONFIGFILE = DatabaseColumn.Create<CharColumn>("primaryconfigfile", _tableDef);
				public static readonly CharColumn SECONDARYCONFIGFILE = DatabaseColumn.Create<CharColumn>("secondaryconfigfile", _tableDef);
				public static readonly DateTimeColumn FIRSTDEPLOYED = DatabaseColumn.Create<DateTimeColumn>("firstdeployed", _tableDef);
				public static readonly DateTimeColumn EFFECTIVEFROM = DatabaseColumn.Create<DateTimeColumn>("effectivefrom", _tableDef);
				public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

				/// <summary>
				/// All lists the thirteen columns in the same order as initTableDef and the map
				/// action in InitializeColumns.
				/// </summary>
				public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { MASTERAUDITNUM, AACOMPONENTNUM, COMPONENTTYPE, COMPONENTVERSION, 
					COMPONENTSTATUS, AAHOSTNUM, LOCATION, LOCATIONTYPE, PRIMARYCONFIGFILE, SECONDARYCONFIGFILE, FIRSTDEPLOYED, 
					EFFECTIVEFROM, FLAGS });
			}

			/// <summary>
			/// Compile-time constant copies of the column names for code that needs a const. They
			/// repeat the strings used in Columns and initTableDef and must change with them.
			/// </summary>
			public static class ColumnNames
			{
				public const string MASTERAUDITNUM = "masterauditnum";
				public const string AACOMPONENTNUM = "aacomponentnum";
				public const string COMPONENTTYPE = "componenttype";
				public const string COMPONENTVERSION = "componentversion";
				public const string COMPONENTSTATUS = "componentstatus";
				public const string AAHOSTNUM = "aahostnum";
				public const string LOCATION = "location";
				public const string LOCATIONTYPE = "locationtype";
				public const string PRIMARYCONFIGFILE = "primaryconfigfile";
				public const string SECONDARYCONFIGFILE = "secondaryconfigfile";
				public const string FIRSTDEPLOYED = "firstdeployed";
				public const string EFFECTIVEFROM = "effectivefrom";
				public const string FLAGS = "flags";
			}

			public aacomponentaudit()
			{
			}

			/// <summary>
			/// Filled on the first read of TableName and reused after that.
			/// </summary>
			static string _tableName = null;
			/// <summary>
			/// Yields the class name, "aacomponentaudit", which matches the table name passed to
			/// TableDefinition. Renaming the class would change this value but not the name inside
			/// initTableDef.
			/// </summary>
			public static string TableName
			{
				get
				{
					if (_tableName == null)
						_tableName = typeof(aacomponentaudit).Name;
					return _tableName;
				}
			}

			/// <summary>
			/// Registers a map action that passes each backing field by reference together with its
			/// column. The mapper therefore works on the fields themselves, not on the properties,
			/// and every field must appear here for its column to be read or written.
			/// </summary>
			protected override void InitializeColumns(DatabaseColumnBuilder builder)
			{
				builder.SetMapAction(objectMapper =>
				{
					objectMapper.MapColumn(ref _masterauditnum, Columns.MASTERAUDITNUM);
					objectMapper.MapColumn(ref _aacomponentnum, Columns.AACOMPONENTNUM);
					objectMapper.MapColumn(ref _componenttype, Columns.COMPONENTTYPE);
					objectMapper.MapColumn(ref _componentversion, Columns.COMPONENTVERSION);
					objectMapper.MapColumn(ref _componentstatus, Columns.COMPONENTSTATUS);
					objectMapper.MapColumn(ref _aahostnum, Columns.AAHOSTNUM);
					objectMapper.MapColumn(ref _location, Columns.LOCATION);
					objectMapper.MapColumn(ref _locationtype, Columns.LOCATIONTYPE);
					objectMapper.MapColumn(ref _primaryconfigfile, Columns.PRIMARYCONFIGFILE);
					objectMapper.MapColumn(ref _secondaryconfigfile, Columns.SECONDARYCONFIGFILE);
					objectMapper.MapColumn(ref _firstdeployed, Columns.FIRSTDEPLOYED);
					objectMapper.MapColumn(ref _effectivefrom, Columns.EFFECTIVEFROM);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				});
			}

			/// <summary>
			/// Built once when the type is initialised and shared by all instances. Columns also
			/// reads it, so the first use of Columns forces initTableDef to run.
			/// </summary>
			[NonSerialized]
			static TableDefinition _tableDef = initTableDef();

			/// <summary>
			/// Left empty because this table has no generated key. masterauditnum and the other
			/// numbers keep whatever values the caller assigned before the object is saved.
			/// </summary>
			public override void SetMaxnumKey(string dataSourceName)
			{
			}

			/// <summary>
			/// Always false for this class, so key handling stays on the standard path.
			/// </summary>
			public override bool UseNonStandardKeyGeneration
			{
				get
				{
					return false;
				}
			}

			/// <summary>
			/// No column here is primary, and every column has MaxNumKey 0. Each Property string
			/// names the private backing field and must match its spelling exactly. The declared
			/// lengths are CHAR 50 for componentversion, VARCHAR 64000 for location and CHAR 255
			/// for each config file path.
			/// </summary>
			internal static TableDefinition initTableDef()
			{
				ColumnDefinition[] cols = new ColumnDefinition[13];
				cols[0] = new ColumnDefinition("masterauditnum", DataType.INTEGER);
				cols[0].Property = "_masterauditnum";
				cols[0].IsPrimary = false;
				cols[0].IsIdentity = false;
				cols[0].MaxNumKey = 0;
				cols[1] = new ColumnDefinition("aacomponentnum", DataType.INTEGER);
				cols[1].Property = "_aacomponentnum";
				cols[1].IsPrimary = false;
				cols[1].IsIdentity = false;
				cols[1].MaxNumKey = 0;
				cols[2] = new ColumnDefinition("componenttype", DataType.INTEGER);
				cols[2].Property = "_componenttype";
				cols[2].IsPrimary = false;
				cols[2].IsIdentity = false;
				cols[2].MaxNumKey = 0;
				cols[3] = new ColumnDefinition("componentversion", DataType.CHAR, 50L);
				cols[3].Property = "_componentversion";
				cols[3].IsPrimary = false;
				cols[3].IsIdentity = false;
				cols[3].MaxNumKey = 0;
				cols[4] = new ColumnDefinition("componentstatus", DataType.INTEGER);
				cols[4].Property = "_componentstatus";
				cols[4].IsPrimary = false;
				cols[4].IsIdentity = false;
				cols[4].MaxNumKey = 0;
				cols[5] = new ColumnDefinition("aahostnum", DataType.INTEGER);
				cols[5].Property = "_aahostnum";
				cols[5].IsPrimary = false;
				cols[5].IsIdentity = false;
				cols[5].MaxNumKey = 0;
				cols[6] = new ColumnDefinition("location", DataType.VARCHAR, 64000L);
				cols[6].Property = "_location";
				cols[6].IsPrimary = false;
				cols[6].IsIdentity = false;
				cols[6].MaxNumKey = 0;
				cols[7] = new ColumnDefinition("locationtype", DataType.INTEGER);
				cols[7].Property = "_locationtype";
				cols[7].IsPrimary = false;
				cols[7].IsIdentity = false;
				cols[7].MaxNumKey = 0;
				cols[8] = new ColumnDefinition("primaryconfigfile", DataType.CHAR, 255L);
				cols[8].Property = "_primaryconfigfile";
				cols[8].IsPrimary = false;
				cols[8].IsIdentity = false;
				cols[8].MaxNumKey = 0;
				cols[9] = new ColumnDefinition("secondaryconfigfile", DataType.CHAR, 255L);
				cols[9].Property = "_secondaryconfigfile";
				cols[9].IsPrimary = false;
				cols[9].IsIdentity = false;
				cols[9].MaxNumKey = 0;
				cols[10] = new ColumnDefinition("firstdeployed", DataType.DATETIME);
				cols[10].Property = "_firstdeployed";
				cols[10].IsPrimary = false;
				cols[10].IsIdentity = false;
				cols[10].MaxNumKey = 0;
				cols[11] = new ColumnDefinition("effectivefrom", DataType.DATETIME);
				cols[11].Property = "_effectivefrom";
				cols[11].IsPrimary = false;
				cols[11].IsIdentity = false;
				cols[11].MaxNumKey = 0;
				cols[12] = new ColumnDefinition("flags", DataType.INTEGER);
				cols[12].Property = "_flags";
				cols[12].IsPrimary = false;
				cols[12].IsIdentity = false;
				cols[12].MaxNumKey = 0;
				// Builds three indexes. Index 1 is unique on masterauditnum. Index 2 on
				// aacomponentnum is not marked unique, so many audit rows can refer to one
				// component. Index 3 is composite, with componentversion as its leading column and
				// componenttype second, in that order.
				IndexDefinition[] indexes = new IndexDefinition[3];
				indexes[0] = new IndexDefinition("aacomponentaudit1", new ColumnDefinition[] { cols[0] }, DbSpace.DATA);
				indexes[0].IsUnique = true;
				indexes[1] = new IndexDefinition("aacomponentaudit2", new ColumnDefinition[] { cols[1] }, DbSpace.DATA);
				indexes[2] = new IndexDefinition("aacomponentaudit3", new ColumnDefinition[] { cols[3], cols[2] }, DbSpace.DATA);
				return new TableDefinition("aacomponentaudit", cols, indexes, DbSpace.DATA, typeof(aacomponentaudit), "dranerel");
			}
		}
	}
