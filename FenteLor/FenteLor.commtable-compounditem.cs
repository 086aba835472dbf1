namespace FenteLor 
{
	[System.Serializable()]
	public  sealed class commtable : Meldanix.Data.DataObject
		{
			#region Initialization

			/// <summary>
			/// Returns the shared static definition; every instance of the class describes the same
			/// table.
			/// </summary>
			protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
			{
				return _tableDef;
			}

			#endregion

			/// <summary>
			/// Gets or sets the commnum column value.
			/// </summary>
			/// <value>The commnum Value</value>	
			public  long commnum
			{
				get
				{
					return _commnum;
				}

				set
				{
					// setFieldIfDifferent only records a change when the new value differs, so
					// setting the same key again does not mark the record dirty.
					setFieldIfDifferent<long>(ref this._commnum, value, "commnum");
				}
			}

			/// <summary>
			/// Gets or sets the commname column value.
			/// </summary>
			/// <value>The commname Value</value>	
			public  string commname
			{
				get
				{
					return _commname;
				}

				set
				{
					setFieldIfDifferent<string>(ref this._commname, value, "commname");
				}
			}

			/// <summary>
			/// Gets or sets the autoconnect column value.
			/// </summary>
			/// <value>The autoconnect Value</value>	
			public  long autoconnect
			{
				get
				{
					return _autoconnect;
				}

				set
				{
					setFieldIfDifferent<long>(ref this._autoconnect, value, "autoconnect");
				}
			}

			/// <summary>
			/// Gets or sets the baud column value.
			/// </summary>
			/// <value>The baud Value</value>	
			public  long baud
			{
				get
				{
					return _baud;
				}

				set
				{
					setFieldIfDifferent<long>(ref this._baud, value, "baud");
				}
			}

			/// <summary>
			/// Gets or sets the commlink column value.
			/// </summary>
			/// <value>The commlink Value</value>	
			public  long commlink
			{
				get
				{
					return _commlink;
				}

				set
				{
					setFieldIfDifferent<long>(ref this._commlink, value, "commlink");
				}
			}

			/// <summary>
			/// Gets or sets the commport column value.
			/// </summary>
			/// <value>The commport Value</value>	
			public  long commport
			{
				get
				{
					return _commport;
				}

				set
				{
					setFieldIfDifferent<long>(ref this._commport, value, "commport");
				}
			}

			/// <summary>
			/// Gets or sets the datalength column value.
			/// </summary>
			/// <value>The datalength Value</value>	
			public  long datalength
			{
				get
				{
					return _datalength;
				}

				set
				{
					setFieldIfDifferent<long>(ref this._datalength, value, "datalength");
				}
			}

			/// <summary>
			/// Gets or sets the defaultphone column value.
			/// </summary>
			/// <value>The defaultphone Value</value>	
			public  string defaultphone
			{
				get
				{
					return _defaultphone;
				}

				set
				{
					setFieldIfDifferent<string>(ref this._defaultphone, value, "defaultphone");
				}
			}

			/// <summary>
			/// Gets or sets the emultype column value.
			/// </summary>
			/// <value>The emultype Value</value>	
			public  long emultype
			{
				get
				{
					return _emultype;
				}

				set
				{
					setFieldIfDifferent<long>(ref this._emultype, value, "emultype");
				}
			}

			/// <summary>
			/// Gets or sets the fontnum column value.
			/// </summary>
			/// <value>The fontnum Value</value>	
			public  long fontnum
			{
				get
				{
					return _fontnum;
				}

				set
				{
					setFieldIfDifferent<long>(ref this._fontnum, value, "fontnum");
				}
			}

			/// <summary>
			/// Gets or sets the handshake column value.
			/// </summary>
			/// <value>The handshake Value</value>	
			public  long handshake
			{
				get
				{
					return _handshake;
				}

				set
				{
					setFieldIfDifferent<long>(ref this._handshake, value, "handshake");
				}
			}

			/// <summary>
			/// Gets or sets the iccpath column value.
			/// </summary>
			/// <value>The iccpath Value</value>	
			public  string iccpath
			{
				get
				{
					return _iccpath;
				}

				set
				{
					setFieldIfDifferent<string>(ref this._iccpath, value, "iccpath");
				}
			}

			/// <summary>
			/// Gets or sets the modeminit column value.
			/// </summary>
			/// <value>The modeminit Value</value>	
			public  string modeminit
			{
				get
				{
					return _modeminit;
				}

				set
				{
					setFieldIfDifferent<string>(ref this._modeminit, value, "modeminit");
				}
			}

			/// <summary>
			/// Gets or sets the parity column value.
			/// </summary>
			/// <value>The parity Value</value>	
			public  long parity
			{
				get
				{
					return _parity;
				}

				set
				{
					setFieldIfDifferent<long>(ref this._parity, value, "parity");
				}
			}

			/// <summary>
			/// Gets or sets the stopbits column value.
			/// </summary>
			/// <value>The stopbits Value</value>	
			public  long stopbits
			{
				get
				{
					return _stopbits;
				}

				set
				{
					setFieldIfDifferent<long>(ref this._stopbits, value, "stopbits");
				}
			}

			/// <summary>
			/// Gets or sets the telnethost column value.
			/// </summary>
			/// <value>The telnethost Value</value>	
			public  string telnethost
			{
				get
				{
					return _telnethost;
				}

				set
				{
					setFieldIfDifferent<string>(ref this._telnethost, value, "telnethost");
				}
			}

			/// <summary>
			/// Gets or sets the telnetport column value.
			/// </summary>
			/// <value>The telnetport Value</value>	
			public  long telnetport
			{
				get
				{
					return _telnetport;
				}

				set
				{
					setFieldIfDifferent<long>(ref this._telnetport, value, "telnetport");
				}
			}

			/// <summary>
			/// Gets or sets the transfertype column value.
			/// </summary>
			/// <value>The transfertype Value</value>	
			public  long transfertype
			{
				get
				{
					return _transfertype;
				}

				set
				{
					setFieldIfDifferent<long>(ref this._transfertype, value, "transfertype");
				}
			}

			/// <summary>
			/// Gets or sets the keymappath column value.
			/// </summary>
			/// <value>The keymappath Value</value>	
			public  string keymappath
			{
				get
				{
					return _keymappath;
				}

				set
				{
					setFieldIfDifferent<string>(ref this._keymappath, value, "keymappath");
				}
			}

			/// <summary>
			/// Gets or sets the rumbaname column value.
			/// </summary>
			/// <value>The rumbaname Value</value>	
			public  string rumbaname
			{
				get
				{
					return _rumbaname;
				}

				set
				{
					setFieldIfDifferent<string>(ref this._rumbaname, value, "rumbaname");
				}
			}

			/// <summary>
			/// Taken from the class name on first use and cached; the value is always "commtable".
			/// </summary>
			public  static string TableName
			{
				get 
				{ 
					if(_tableName == null)
					{
						_tableName = typeof(commtable).Name;
					}
					return _tableName;
				}
			}

			/// <summary>
			/// Each column object is built against _tableDef, so the table definition must exist
			/// before this class is first touched. Reading any member here runs the outer static
			/// initializer first.
			/// </summary>
			public static class Columns
			{
				/// <summary>
				/// commnum column in database (Primary, Non-Nullable).
				/// </summary>
				public static readonly Meldanix.Data.IntegerColumn COMMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("commnum", _tableDef);
				/// <summary>
				/// commname column in database.
				/// </summary>
				public static readonly Meldanix.Data.CharColumn COMMNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("commname", _tableDef);
				/// <summary>
				/// autoconnect column in database (Non-Nullable).
				/// </summary>
				public static readonly Meldanix.Data.IntegerColumn AUTOCONNECT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("autoconnect", _tableDef);
				/// <summary>
				/// baud column in database (Non-Nullable).
				/// </summary>
				public static readonly Meldanix.Data.IntegerColumn BAUD = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("baud", _tableDef);
				/// <summary>
				/// commlink column in database (Non-Nullable).
				/// </summary>
				public static readonly Meldanix.Data.IntegerColumn COMMLINK = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("commlink", _tableDef);
				/// <summary>
				/// commport column in database (Non-Nullable).
				/// </summary>
				public static readonly Meldanix.Data.IntegerColumn COMMPORT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("commport", _tableDef);
				/// <summary>
				/// datalength column in database (Non-Nullable).
				/// </summary>
				public static readonly Meldanix.Data.IntegerColumn DATALENGTH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("datalength", _tableDef);
				/// <summary>
				/// defaultphone column in database.
				/// </summary>
				public static readonly Meldanix.Data.CharColumn DEFAULTPHONE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("defaultphone", _tableDef);
				/// <summary>
				/// emultype column in database (Non-Nullable).
				/// </summary>
				public static readonly Meldanix.Data.IntegerColumn EMULTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("emultype", _tableDef);
				/// <summary>
				/// fontnum column in database (Non-Nullable).
				/// </summary>
				public static readonly Meldanix.Data.IntegerColumn FONTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fontnum", _tableDef);
				/// <summary>
				/// handshake column in database (Non-Nullable).
				/// </summary>
				public static readonly Meldanix.Data.IntegerColumn HANDSHAKE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("handshake", _tableDef);
				/// <summary>
				/// iccpath column in database.
				/// </summary>
				public static readonly Meldanix.Data.CharColumn ICCPATH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("iccpath", _tableDef);
				/// <summary>
				/// modeminit column in database.
				/// </summary>
				public static readonly Meldanix.Data.CharColumn MODEMINIT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("modeminit", _tableDef);
				/// <summary>
				/// parity column in database (Non-Nullable).
				/// </summary>
				public static readonly Meldanix.Data.IntegerColumn PARITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("parity", _tableDef);
				/// <summary>
				/// stopbits column in database (Non-Nullable).
				/// </summary>
				public static readonly Meldanix.Data.IntegerColumn STOPBITS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("stopbits", _tableDef);
				/// <summary>
				/// telnethost column in database.
				/// </summary>
				public static readonly Meldanix.Data.CharColumn TELNETHOST = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("telnethost", _tableDef);
				/// <summary>
				/// telnetport column in database (Non-Nullable).
				/// </summary>
				public static readonly Meldanix.Data.IntegerColumn TELNETPORT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("telnetport", _tableDef);
				/// <summary>
				/// transfertype column in database (Non-Nullable).
				/// </summary>
				public static readonly Meldanix.Data.IntegerColumn TRANSFERTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("transfertype", _tableDef);
				/// <summary>
				/// keymappath column in database.
				/// </summary>
				public static readonly Meldanix.Data.CharColumn KEYMAPPATH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("keymappath", _tableDef);
				/// <summary>
				/// rumbaname column in database.
				/// </summary>
				public static readonly Meldanix.Data.CharColumn RUMBANAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rumbaname", _tableDef);
				/// <summary>
				/// All Columns collection. Represents all defined Columns in this object.
				/// </summary>
				public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((System.Collections.Generic.IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[]
				{
					COMMNUM,
					COMMNAME,
					AUTOCONNECT,
					BAUD,
					COMMLINK,
					COMMPORT,
					DATALENGTH,
					DEFAULTPHONE,
					EMULTYPE,
					FONTNUM,
					HANDSHAKE,
					ICCPATH,
					MODEMINIT,
					PARITY,
					STOPBITS,
					TELNETHOST,
					TELNETPORT,
					TRANSFERTYPE,
					KEYMAPPATH,
					RUMBANAME
				});
			}

			/// <summary>
			/// Plain string constants for use where a column object cannot be, such as attribute
			/// arguments. They must stay identical to the names in initTableDef.
			/// </summary>
			public static class ColumnNames
			{
				/// <summary>
				/// commnum column in database (Primary, Non-Nullable).
				/// </summary>
				public const string COMMNUM = "commnum";
				/// <summary>
				/// commname column in database.
				/// </summary>
				public const string COMMNAME = "commname";
				/// <summary>
				/// autoconnect column in database (Non-Nullable).
				/// </summary>
				public const string AUTOCONNECT = "autoconnect";
				/// <summary>
				/// baud column in database (Non-Nullable).
				/// </summary>
				public const string BAUD = "baud";
				/// <summary>
				/// commlink column in database (Non-Nullable).
				/// </summary>
				public const string COMMLINK = "commlink";
				/// <summary>
				/// commport column in database (Non-Nullable).
				/// </summary>
				public const string COMMPORT = "commport";
				/// <summary>
				/// datalength column in database (Non-Nullable).
				/// </summary>
				public const string DATALENGTH = "datalength";
				/// <summary>
				/// defaultphone column in database.
				/// </summary>
				public const string DEFAULTPHONE = "defaultphone";
				/// <summary>
				/// emultype column in database (Non-Nullable).
				/// </summary>
				public const string EMULTYPE = "emultype";
				/// <summary>
				/// fontnum column in database (Non-Nullable).
				/// </summary>
				public const string FONTNUM = "fontnum";
				/// <summary>
				/// handshake column in database (Non-Nullable).
				/// </summary>
				public const string HANDSHAKE = "handshake";
				/// <summary>
				/// iccpath column in database.
				/// </summary>
				public const string ICCPATH = "iccpath";
				/// <summary>
				/// modeminit column in database.
				/// </summary>
				public const string MODEMINIT = "modeminit";
				/// <summary>
				/// parity column in database (Non-Nullable).
				/// </summary>
				public const string PARITY = "parity";
				/// <summary>
				/// stopbits column in database (Non-Nullable).
				/// </summary>
				public const string STOPBITS = "stopbits";
				/// <summary>
				/// telnethost column in database.
				/// </summary>
				public const string TELNETHOST = "telnethost";
				/// <summary>
				/// telnetport column in database (Non-Nullable).
				/// </summary>
				public const string TELNETPORT = "telnetport";
				/// <summary>
				/// transfertype column in database (Non-Nullable).
				/// </summary>
				public const string TRANSFERTYPE = "transfertype";
				/// <summary>
				/// keymappath column in database.
				/// </summary>
				public const string KEYMAPPATH = "keymappath";
				/// <summary>
				/// rumbaname column in database.
				/// </summary>
				public const string RUMBANAME = "rumbaname";
			}
			protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
			{
				// The map action binds each backing field by reference to its column, so reads
				// from the database fill the fields directly and bypass setFieldIfDifferent. Every
				// field in initTableDef needs a line here, or that column is never loaded.
				builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
					{
						objectMapper.MapColumn(ref this._commnum, Columns.COMMNUM);
						objectMapper.MapColumn(ref this._commname, Columns.COMMNAME);
						objectMapper.MapColumn(ref this._autoconnect, Columns.AUTOCONNECT);
						objectMapper.MapColumn(ref this._baud, Columns.BAUD);
						objectMapper.MapColumn(ref this._commlink, Columns.COMMLINK);
						objectMapper.MapColumn(ref this._commport, Columns.COMMPORT);
						objectMapper.MapColumn(ref this._datalength, Columns.DATALENGTH);
						objectMapper.MapColumn(ref this._defaultphone, Columns.DEFAULTPHONE);
						objectMapper.MapColumn(ref this._emultype, Columns.EMULTYPE);
						objectMapper.MapColumn(ref this._fontnum, Columns.FONTNUM);
						objectMapper.MapColumn(ref this._handshake, Columns.HANDSHAKE);
						objectMapper.MapColumn(ref this._iccpath, Columns.ICCPATH);
						objectMapper.MapColumn(ref this._modeminit, Columns.MODEMINIT);
						objectMapper.MapColumn(ref this._parity, Columns.PARITY);
						objectMapper.MapColumn(ref this._stopbits, Columns.STOPBITS);
						objectMapper.MapColumn(ref this._telnethost, Columns.TELNETHOST);
						objectMapper.MapColumn(ref this._telnetport, Columns.TELNETPORT);
						objectMapper.MapColumn(ref this._transfertype, Columns.TRANSFERTYPE);
						objectMapper.MapColumn(ref this._keymappath, Columns.KEYMAPPATH);
						objectMapper.MapColumn(ref this._rumbaname, Columns.RUMBANAME);
					});
			}

			#region Public Methods and overrides
			/// <summary>
			/// Assigns a new key only while commnum is still 0, which marks a record that has never
			/// been saved. A record loaded from the table, or one given an explicit key, keeps its
			/// key. Calling this twice does not take a second key, because the first call leaves
			/// commnum non-zero.
			/// </summary>
			public override void SetMaxnumKey(string dataSourceName)
			{
				if (commnum == 0)
				{
				    // The key is set through the property rather than the field so that
				    // setFieldIfDifferent records commnum as changed and the new key is written on
				    // save.
				    commnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CommNum);
				}
			}

			/// <summary>
			/// Returning false keeps this class on standard key generation, which goes through
			/// SetMaxnumKey.
			/// </summary>
			public override bool UseNonStandardKeyGeneration
			{
				get
				{ return false; }
			}
			
			#endregion

			#region Constructors + Destructor
	        internal static Meldanix.Data.TableDefinition initTableDef()
			{
				// The array size must equal the number of columns defined below (20). The order
				// here matches Columns.All and the map action, so a new column needs an entry in
				// all three.
				Meldanix.Data.ColumnDefinition[] columnDefs = new Meldanix.Data.ColumnDefinition[20];
				columnDefs[0] = new Meldanix.Data.ColumnDefinition("commnum", Meldanix.Data.DataType.Integer);
				columnDefs[0].Property = "_commnum";
				columnDefs[0].IsPrimary = true;
				columnDefs[0].IsIdentity = false;
				// Only the primary key column carries a non-zero MaxNumKey; every other column
				// here uses 0. Keep this value in step with the key source that SetMaxnumKey uses.
				columnDefs[0].MaxNumKey = 47;
				// Limited to 50 characters.
				columnDefs[1] = new Meldanix.Data.ColumnDefinition("commname", Meldanix.Data.DataType.VarChar, 50L);
				columnDefs[1].Property = "_commname";
				columnDefs[1].IsPrimary = false;
				columnDefs[1].IsIdentity = false;
				columnDefs[1].MaxNumKey = 0;
				columnDefs[2] = new Meldanix.Data.ColumnDefinition("autoconnect", Meldanix.Data.DataType.Integer);
				columnDefs[2].Property = "_autoconnect";
				columnDefs[2].IsPrimary = false;
				columnDefs[2].IsIdentity = false;
				columnDefs[2].MaxNumKey = 0;
				columnDefs[3] = new Meldanix.Data.ColumnDefinition("baud", Meldanix.Data.DataType.Integer);
				columnDefs[3].Property = "_baud";
				columnDefs[3].IsPrimary = false;
				columnDefs[3].IsIdentity = false;
				columnDefs[3].MaxNumKey = 0;
				columnDefs[4] = new Meldanix.Data.ColumnDefinition("commlink", Meldanix.Data.DataType.Integer);
				columnDefs[4].Property = "_commlink";
				columnDefs[4].IsPrimary = false;
				columnDefs[4].IsIdentity = false;
				columnDefs[4].MaxNumKey = 0;
				columnDefs[5] = new Meldanix.Data.ColumnDefinition("commport", Meldanix.Data.DataType.Integer);
				columnDefs[5].Property = "_commport";
				columnDefs[5].IsPrimary = false;
				columnDefs[5].IsIdentity = false;
				columnDefs[5].MaxNumKey = 0;
				columnDefs[6] = new Meldanix.Data.ColumnDefinition("datalength", Meldanix.Data.DataType.Integer);
				columnDefs[6].Property = "_datalength";
				columnDefs[6].IsPrimary = false;
				columnDefs[6].IsIdentity = false;
				columnDefs[6].MaxNumKey = 0;
				// Limited to 30 characters.
				columnDefs[7] = new Meldanix.Data.ColumnDefinition("defaultphone", Meldanix.Data.DataType.VarChar, 30L);
				columnDefs[7].Property = "_defaultphone";
				columnDefs[7].IsPrimary = false;
				columnDefs[7].IsIdentity = false;
				columnDefs[7].MaxNumKey = 0;
				columnDefs[8] = new Meldanix.Data.ColumnDefinition("emultype", Meldanix.Data.DataType.Integer);
				columnDefs[8].Property = "_emultype";
				columnDefs[8].IsPrimary = false;
				columnDefs[8].IsIdentity = false;
				columnDefs[8].MaxNumKey = 0;
				columnDefs[9] = new Meldanix.Data.ColumnDefinition("fontnum", Meldanix.Data.DataType.Integer);
				columnDefs[9].Property = "_fontnum";
				columnDefs[9].IsPrimary = false;
				columnDefs[9].IsIdentity = false;
				columnDefs[9].MaxNumKey = 0;
				columnDefs[10] = new Meldanix.Data.ColumnDefinition("handshake", Meldanix.Data.DataType.Integer);
				columnDefs[10].Property = "_handshake";
				columnDefs[10].IsPrimary = false;
				columnDefs[10].IsIdentity = false;
				columnDefs[10].MaxNumKey = 0;
				// Limited to 255 characters.
				columnDefs[11] = new Meldanix.Data.ColumnDefinition("iccpath", Meldanix.Data.DataType.VarChar, 255L);
				columnDefs[11].Property = "_iccpath";
				columnDefs[11].IsPrimary = false;
				columnDefs[11].IsIdentity = false;
				columnDefs[11].MaxNumKey = 0;
				// Limited to 100 characters.
				columnDefs[12] = new Meldanix.Data.ColumnDefinition("modeminit", Meldanix.Data.DataType.VarChar, 100L);
				columnDefs[12].Property = "_modeminit";
				columnDefs[12].IsPrimary = false;
				columnDefs[12].IsIdentity = false;
				columnDefs[12].MaxNumKey = 0;
				columnDefs[13] = new Meldanix.Data.ColumnDefinition("parity", Meldanix.Data.DataType.Integer);
				columnDefs[13].Property = "_parity";
				columnDefs[13].IsPrimary = false;
				columnDefs[13].IsIdentity = false;
				columnDefs[13].MaxNumKey = 0;
				columnDefs[14] = new Meldanix.Data.ColumnDefinition("stopbits", Meldanix.Data.DataType.Integer);
				columnDefs[14].Property = "_stopbits";
				columnDefs[14].IsPrimary = false;
				columnDefs[14].IsIdentity = false;
				columnDefs[14].MaxNumKey = 0;
				// Limited to 100 characters.
				columnDefs[15] = new Meldanix.Data.ColumnDefinition("telnethost", Meldanix.Data.DataType.VarChar, 100L);
				columnDefs[15].Property = "_telnethost";
				columnDefs[15].IsPrimary = false;
				columnDefs[15].IsIdentity = false;
				columnDefs[15].MaxNumKey = 0;
				columnDefs[16] = new Meldanix.Data.ColumnDefinition("telnetport", Meldanix.Data.DataType.Integer);
				columnDefs[16].Property = "_telnetport";
				columnDefs[16].IsPrimary = false;
				columnDefs[16].IsIdentity = false;
				columnDefs[16].MaxNumKey = 0;
				columnDefs[17] = new Meldanix.Data.ColumnDefinition("transfertype", Meldanix.Data.DataType.Integer);
				columnDefs[17].Property = "_transfertype";
				columnDefs[17].IsPrimary = false;
				columnDefs[17].IsIdentity = false;
				columnDefs[17].MaxNumKey = 0;
				// Limited to 250 characters, not 255 like iccpath.
				columnDefs[18] = new Meldanix.Data.ColumnDefinition("keymappath", Meldanix.Data.DataType.VarChar, 250L);
				columnDefs[18].Property = "_keymappath";
				columnDefs[18].IsPrimary = false;
				columnDefs[18].IsIdentity = false;
				columnDefs[18].MaxNumKey = 0;
				// Limited to 100 characters.
				columnDefs[19] = new Meldanix.Data.ColumnDefinition("rumbaname", Meldanix.Data.DataType.VarChar, 100L);
				columnDefs[19].Property = "_rumbaname";
				columnDefs[19].IsPrimary = false;
				columnDefs[19].IsIdentity = false;
				columnDefs[19].MaxNumKey = 0;
				Meldanix.Data.IndexDefinition[] indexDefs = new Meldanix.Data.IndexDefinition[1];
				// Single-column index on the primary key commnum, placed in the same DbSpace as
				// the table itself.
				indexDefs[0] = new Meldanix.Data.IndexDefinition("commtable1", new Meldanix.Data.ColumnDefinition[] {
					columnDefs[0]}, Meldanix.Data.DbSpace.Dss);
				// The table name passed here must match TableName, which is taken from the class
				// name, so renaming the class changes TableName but not this literal.
				return new Meldanix.Data.TableDefinition("commtable", columnDefs, indexDefs, Meldanix.Data.DbSpace.Dss, typeof(FenteLor.commtable), "dranerel");
			}
			#endregion

			#region Private members


			/// <summary>
			/// String fields start with the schema default rather than null, so a new record that
			/// never sets them still has a value to save. The long fields below start at 0 instead.
			/// </summary>
			private string _commname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
			private string _defaultphone = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
			private string _iccpath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
			private string _modeminit = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
			private string _telnethost = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
			private string _keymappath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
			private string _rumbaname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
			#endregion

			#region SchemaTable Members
			/// <summary>
			/// Built once per process when the type initializes. Static fields are never part of
			/// instance serialization, so the attribute has no effect on what is serialized.
			/// </summary>
			[System.NonSerialized()]
			private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
			#endregion
			#region Internal Fields
			/// <summary>
			/// A value of 0 means no key has been assigned yet; SetMaxnumKey relies on this.
			/// </summary>
			private long _commnum;

			private long _autoconnect;

			private long _baud;

			private long _commlink;

			private long _commport;

			private long _datalength;

			private long _emultype;

			private long _fontnum;

			private long _handshake;

			private long _parity;

			private long _stopbits;

			private long _telnetport;

			private long _transfertype;

			#endregion

			private static string _tableName;
		}
	[System.Serializable()]
	public  sealed class compounditem : Meldanix.Data.DataObject
		{
			#region Initialization

			/// <summary>
			/// Returns the shared static definition built once by initTableDef.
			/// </summary>
			protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
			{
				return _tableDef;
			}

			#endregion

			/// <summary>
			/// Gets or sets the itemnum column value.
			/// </summary>
			/// <value>The itemnum Value</value>	
			public  long itemnum
			{
				get
				{
					return _itemnum;
				}

				set
				{
					setFieldIfDifferent<long>(ref this._itemnum, value, "itemnum");
				}
			}

			/// <summary>
			/// Gets or sets the childitemnum column value.
			/// </summary>
			/// <value>The childitemnum Value</value>	
			public  long childitemnum
			{
				get
				{
					return _childitemnum;
				}

				set
				{
					setFieldIfDifferent<long>(ref this._childitemnum, value, "childitemnum");
				}
			}

			/// <summary>
			/// Gets or sets the docrevnum column value.
			/// </summary>
			/// <value>The docrevnum Value</value>	
			public  long docrevnum
			{
				get
				{
					return _docrevnum;
				}

				set
				{
					setFieldIfDifferent<long>(ref this._docrevnum, value, "docrevnum");
				}
			}

			/// <summary>
			/// Gets or sets the childdocrevnum column value.
			/// </summary>
			/// <value>The childdocrevnum Value</value>	
			public  long childdocrevnum
			{
				get
				{
					return _childdocrevnum;
				}

				set
				{
					setFieldIfDifferent<long>(ref this._childdocrevnum, value, "childdocrevnum");
				}
			}

			/// <summary>
			/// Gets or sets the linktype column value.
			/// </summary>
			/// <value>The linktype Value</value>	
			public  long linktype
			{
				get
				{
					return _linktype;
				}

				set
				{
					setFieldIfDifferent<long>(ref this._linktype, value, "linktype");
				}
			}

			/// <summary>
			/// Gets or sets the relationpath column value.
			/// </summary>
			/// <value>The relationpath Value</value>	
			public  string relationpath
			{
				get
				{
					return _relationpath;
				}

				set
				{
					setFieldIfDifferent<string>(ref this._relationpath, value, "relationpath");
				}
			}

			/// <summary>
			/// Taken from the class name on first use and cached; the value is always
			/// "compounditem".
			/// </summary>
			public  static string TableName
			{
				get 
				{ 
					if(_tableName == null)
					{
						_tableName = typeof(compounditem).Name;
					}
					return _tableName;
				}
			}

			/// <summary>
			/// Column objects built against _tableDef; the four Primary entries together form the
			/// composite key.
			/// </summary>
			public static class Columns
			{
				/// <summary>
				/// itemnum column in database (Primary, Non-Nullable).
				/// </summary>
				public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);
				/// <summary>
				/// childitemnum column in database (Primary, Non-Nullable).
				/// </summary>
				public static readonly Meldanix.Data.IntegerColumn CHILDITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("childitemnum", _tableDef);
				/// <summary>
				/// docrevnum column in database (Primary, Non-Nullable).
				/// </summary>
				public static readonly Meldanix.Data.IntegerColumn DOCREVNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("docrevnum", _tableDef);
				/// <summary>
				/// childdocrevnum column in database (Primary, Non-Nullable).
				/// </summary>
				public static readonly Meldanix.Data.IntegerColumn CHILDDOCREVNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("childdocrevnum", _tableDef);
				/// <summary>
				/// linktype column in database (Non-Nullable).
				/// </summary>
				public static readonly Meldanix.Data.IntegerColumn LINKTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("linktype", _tableDef);
				/// <summary>
				/// relationpath column in database.
				/// </summary>
				public static readonly Meldanix.Data.CharColumn RELATIONPATH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("relationpath", _tableDef);
				/// <summary>
				/// All Columns collection. Represents all defined Columns in this object.
				/// </summary>
				public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((System.Collections.Generic.IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[]
				{
					ITEMNUM,
					CHILDITEMNUM,
					DOCREVNUM,
					CHILDDOCREVNUM,
					LINKTYPE,
					RELATIONPATH
				});
			}

			/// <summary>
			/// String constants that must stay identical to the column names in initTableDef.
			/// </summary>
			public static class ColumnNames
			{
				/// <summary>
				/// itemnum column in database (Primary, Non-Nullable).
				/// </summary>
				public const string ITEMNUM = "itemnum";
				/// <summary>
				/// childitemnum column in database (Primary, Non-Nullable).
				/// </summary>
				public const string CHILDITEMNUM = "childitemnum";
				/// <summary>
				/// docrevnum column in database (Primary, Non-Nullable).
				/// </summary>
				public const string DOCREVNUM = "docrevnum";
				/// <summary>
				/// childdocrevnum column in database (Primary, Non-Nullable).
				/// </summary>
				public const string CHILDDOCREVNUM = "childdocrevnum";
				/// <summary>
				/// linktype column in database (Non-Nullable).
				/// </summary>
				public const string LINKTYPE = "linktype";
				/// <summary>
				/// relationpath column in database.
				/// </summary>
				public const string RELATIONPATH = "relationpath";
			}
			protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
			{
				// Binds the four key fields and the two data fields by reference. A field left out
				// here is never filled when a row is read.
				builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
					{
						objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
						objectMapper.MapColumn(ref this._childitemnum, Columns.CHILDITEMNUM);
						objectMapper.MapColumn(ref this._docrevnum, Columns.DOCREVNUM);
						objectMapper.MapColumn(ref this._childdocrevnum, Columns.CHILDDOCREVNUM);
						objectMapper.MapColumn(ref this._linktype, Columns.LINKTYPE);
						objectMapper.MapColumn(ref this._relationpath, Columns.RELATIONPATH);
					});
			}

			#region Public Methods and overrides
			/// <summary>
			/// Left empty on purpose: this table's primary key is made of four columns (itemnum,
			/// childitemnum, docrevnum, childdocrevnum). The caller supplies all of them, so no key
			/// is generated and a new record keeps whatever values were set on it.
			/// </summary>
			public override void SetMaxnumKey(string dataSourceName)
			{
			}

			/// <summary>
			/// Returning false keeps standard key generation, which for this table does nothing
			/// because SetMaxnumKey is empty.
			/// </summary>
			public override bool UseNonStandardKeyGeneration
			{
				get
				{ return false; }
			}
			
			#endregion

			#region Constructors + Destructor
	        internal static Meldanix.Data.TableDefinition initTableDef()
			{
				// Six columns, in the same order as Columns.All and the map action; the first four
				// form the primary key.
				Meldanix.Data.ColumnDefinition[] columnDefs = new Meldanix.Data.ColumnDefinition[6];
				columnDefs[0] = new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.Integer);
				columnDefs[0].Property = "_itemnum";
				columnDefs[0].IsPrimary = true;
				columnDefs[0].IsIdentity = false;
				columnDefs[0].MaxNumKey = 0;
				columnDefs[1] = new Meldanix.Data.ColumnDefinition("childitemnum", Meldanix.Data.DataType.Integer);
				columnDefs[1].Property = "_childitemnum";
				columnDefs[1].IsPrimary = true;
				columnDefs[1].IsIdentity = false;
				columnDefs[1].MaxNumKey = 0;
				columnDefs[2] = new Meldanix.Data.ColumnDefinition("docrevnum", Meldanix.Data.DataType.Integer);
				columnDefs[2].Property = "_docrevnum";
				columnDefs[2].IsPrimary = true;
				columnDefs[2].IsIdentity = false;
				columnDefs[2].MaxNumKey = 0;
				columnDefs[3] = new Meldanix.Data.ColumnDefinition("childdocrevnum", Meldanix.Data.DataType.Integer);
				columnDefs[3].Property = "_childdocrevnum";
				columnDefs[3].IsPrimary = true;
				columnDefs[3].IsIdentity = false;
				columnDefs[3].MaxNumKey = 0;
				columnDefs[4] = new Meldanix.Data.ColumnDefinition("linktype", Meldanix.Data.DataType.Integer);
				columnDefs[4].Property = "_linktype";
				columnDefs[4].IsPrimary = false;
				columnDefs[4].IsIdentity = false;
				columnDefs[4].MaxNumKey = 0;
				// Relation path is limited to 255 characters; longer values exceed the column
				// definition.
				columnDefs[5] = new Meldanix.Data.ColumnDefinition("relationpath", Meldanix.Data.DataType.VarChar, 255L);
				columnDefs[5].Property = "_relationpath";
				columnDefs[5].IsPrimary = false;
				columnDefs[5].IsIdentity = false;
				columnDefs[5].MaxNumKey = 0;
				Meldanix.Data.IndexDefinition[] indexDefs = new Meldanix.Data.IndexDefinition[1];
				// The index covers only itemnum and docrevnum, not all four primary columns, so
				// lookups by parent item and revision use it. Lookups by child alone do not.
				indexDefs[0] = new Meldanix.Data.IndexDefinition("compounditem1", new Meldanix.Data.ColumnDefinition[] {
					columnDefs[0],
					columnDefs[2]}, Meldanix.Data.DbSpace.Default);
				// The table and its index both use DbSpace.Default, unlike commtable, which uses
				// Dss for both.
				return new Meldanix.Data.TableDefinition("compounditem", columnDefs, indexDefs, Meldanix.Data.DbSpace.Default, typeof(FenteLor.compounditem), "dranerel");
			}
			#endregion

			#region Private members


			/// <summary>
			/// Starts with the schema default rather than null, so a link saved without a path
			/// still writes a value.
			/// </summary>
			private string _relationpath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
			#endregion

			#region SchemaTable Members
			/// <summary>
			/// Built once when the type initializes and shared by all instances.
			/// </summary>
			[System.NonSerialized()]
			private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
			#endregion
			#region Internal Fields
			/// <summary>
			/// No generator fills this key; it must be set before saving, together with the other
			/// three key fields.
			/// </summary>
			private long _itemnum;

			private long _childitemnum;

			private long _docrevnum;

			private long _childdocrevnum;

			private long _linktype;

			#endregion

			private static string _tableName;
		}
}
