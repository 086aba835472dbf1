/*
 * Maps one row of the emailqueue table: a distrequestnum, three recipient strings, subject,
 * attachments, body and sender text, and integer flags and priority. Every text field starts at
 * FenteLor.Common.Default.ONBASE_DEFAULT_STRING, so a new object already holds that value in each
 * text column before anything is set. The static initializer builds the definition once; the
 * Columns entries are created from it, and InitializeColumns binds every backing field to its
 * column. No column is primary and no key is generated. Rows are kept apart only by the unique
 * index on distrequestnum, whose value has to come from whoever fills the object.
 */
namespace FenteLor
{
	[System.Serializable()]
	public sealed class emailqueue : Meldanix.Data.DataObject
	{
		
		private long _distrequestnum;
		
		/// <summary>
		/// Starts at the shared default instead of the language default for strings, and the same
		/// holds for each of the other text fields below.
		/// </summary>
		private string _recipients1 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private string _recipients2 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private string _recipients3 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private string _distsubject = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private string _attachments = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private string _body = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private string _sender = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		
		private long _flags;
		
		private long _priority;

		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		public static class Columns
		{
			
			public static readonly Meldanix.Data.IntegerColumn DISTREQUESTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("distrequestnum", _tableDef);
			
			/// <summary>
			/// Recipient, subject, attachment and sender columns are CharColumn while BODY is
			/// VarcharColumn, mirroring the CHAR and VARCHAR types chosen for each in initTableDef.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn RECIPIENTS1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("recipients1", _tableDef);
			
			public static readonly Meldanix.Data.CharColumn RECIPIENTS2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("recipients2", _tableDef);
			
			public static readonly Meldanix.Data.CharColumn RECIPIENTS3 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("recipients3", _tableDef);
			
			public static readonly Meldanix.Data.CharColumn DISTSUBJECT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("distsubject", _tableDef);
			
			public static readonly Meldanix.Data.CharColumn ATTACHMENTS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("attachments", _tableDef);
			
			public static readonly Meldanix.Data.VarcharColumn BODY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("body", _tableDef);
			
			public static readonly Meldanix.Data.CharColumn SENDER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("sender", _tableDef);
			
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
			
			public static readonly Meldanix.Data.IntegerColumn PRIORITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("priority", _tableDef);
			
			/// <summary>
			/// All holds the ten columns in the same order as the definition array and the map
			/// action; adding a column means updating each of those, ColumnNames, and the array
			/// size of 10.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { DISTREQUESTNUM, RECIPIENTS1, RECIPIENTS2, RECIPIENTS3, DISTSUBJECT, ATTACHMENTS, BODY, SENDER, FLAGS, PRIORITY });
		}

		public static class ColumnNames
		{
			
			/// <summary>
			/// Column distrequestnum - Base table column name
			/// </summary>
			public const string DISTREQUESTNUM = "distrequestnum";
			
			/// <summary>
			/// Column recipients1 - Base table column name
			/// </summary>
			public const string RECIPIENTS1 = "recipients1";
			
			/// <summary>
			/// Column recipients2 - Base table column name
			/// </summary>
			public const string RECIPIENTS2 = "recipients2";
			
			/// <summary>
			/// Column recipients3 - Base table column name
			/// </summary>
			public const string RECIPIENTS3 = "recipients3";
			
			/// <summary>
			/// Column distsubject - Base table column name
			/// </summary>
			public const string DISTSUBJECT = "distsubject";
			
			/// <summary>
			/// Column attachments - Base table column name
			/// </summary>
			public const string ATTACHMENTS = "attachments";
			
			/// <summary>
			/// Column body - Base table column name
			/// </summary>
			public const string BODY = "body";
			
			/// <summary>
			/// Column sender - Base table column name
			/// </summary>
			public const string SENDER = "sender";
			
			/// <summary>
			/// Column flags - Base table column name
			/// </summary>
			public const string FLAGS = "flags";
			
			/// <summary>
			/// Column priority - Base table column name
			/// </summary>
			public const string PRIORITY = "priority";
		}

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Sole column of the unique index emailqueue1, so two rows cannot share a value; a second
		/// object left at the default 0 would clash with the first.
		/// </summary>
		public long distrequestnum
		{
			get
			{
				return _distrequestnum;
			}
			set
			{
				setFieldIfDifferent(ref _distrequestnum, value, "distrequestnum");
			}
		}

		/// <summary>
		/// Recipients are spread over three separate 255-character CHAR columns.
		/// </summary>
		public string recipients1
		{
			get
			{
				return _recipients1;
			}
			set
			{
				setFieldIfDifferent(ref _recipients1, value, "recipients1");
			}
		}

		public string recipients2
		{
			get
			{
				return _recipients2;
			}
			set
			{
				setFieldIfDifferent(ref _recipients2, value, "recipients2");
			}
		}

		public string recipients3
		{
			get
			{
				return _recipients3;
			}
			set
			{
				setFieldIfDifferent(ref _recipients3, value, "recipients3");
			}
		}

		public string distsubject
		{
			get
			{
				return _distsubject;
			}
			set
			{
				setFieldIfDifferent(ref _distsubject, value, "distsubject");
			}
		}

		public string attachments
		{
			get
			{
				return _attachments;
			}
			set
			{
				setFieldIfDifferent(ref _attachments, value, "attachments");
			}
		}

		/// <summary>
		/// Body is the one variable-length text column, declared VARCHAR with length 64000 in
		/// initTableDef.
		/// </summary>
		public string body
		{
			get
			{
				return _body;
			}
			set
			{
				setFieldIfDifferent(ref _body, value, "body");
			}
		}

		public string sender
		{
			get
			{
				return _sender;
			}
			set
			{
				setFieldIfDifferent(ref _sender, value, "sender");
			}
		}

		/// <summary>
		/// Flags and priority are stored as plain integers.
		/// </summary>
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

		public long priority
		{
			get
			{
				return _priority;
			}
			set
			{
				setFieldIfDifferent(ref _priority, value, "priority");
			}
		}
		
		public static string TableName
		{
			get
			{
				// Computed once from the class name rather than from the "emailqueue" string given
				// to TableDefinition; renaming the class would change this value only.
				if (_tableName == null)
				{
					_tableName = typeof(emailqueue).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// The mapper gets each backing field by reference, so values loaded from a row are
			// written straight into the fields without passing through setFieldIfDifferent.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _distrequestnum, Columns.DISTREQUESTNUM);
				objectMapper.MapColumn(ref _recipients1, Columns.RECIPIENTS1);
				objectMapper.MapColumn(ref _recipients2, Columns.RECIPIENTS2);
				objectMapper.MapColumn(ref _recipients3, Columns.RECIPIENTS3);
				objectMapper.MapColumn(ref _distsubject, Columns.DISTSUBJECT);
				objectMapper.MapColumn(ref _attachments, Columns.ATTACHMENTS);
				objectMapper.MapColumn(ref _body, Columns.BODY);
				objectMapper.MapColumn(ref _sender, Columns.SENDER);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _priority, Columns.PRIORITY);
			});
		}

		/// <summary>
		/// Empty because no column below has a nonzero MaxNumKey; emailqueueattach, by contrast,
		/// fills its own key here.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// Array positions 0 to 9 follow the order of Columns.All and the map action; the index
			// below picks its column by position, so reordering this array changes which column
			// cd[0] refers to.
			Meldanix.Data.ColumnDefinition[] cd = new Meldanix.Data.ColumnDefinition[10];
			cd[0] = new Meldanix.Data.ColumnDefinition("distrequestnum", Meldanix.Data.DataType.INTEGER);
			cd[0].Property = @"_distrequestnum";
			// Not primary, and neither is any other column of this table; identity rests on the
			// unique index instead.
			cd[0].IsPrimary = false;
			cd[0].IsIdentity = false;
			cd[0].MaxNumKey = 0;
			// Each CHAR text column is declared with length 255.
			cd[1] = new Meldanix.Data.ColumnDefinition("recipients1", Meldanix.Data.DataType.CHAR, 255);
			// Property holds the backing field name as a string literal, which a rename of the
			// field leaves unchanged.
			cd[1].Property = @"_recipients1";
			cd[1].IsPrimary = false;
			cd[1].IsIdentity = false;
			cd[1].MaxNumKey = 0;
			cd[2] = new Meldanix.Data.ColumnDefinition("recipients2", Meldanix.Data.DataType.CHAR, 255);
			cd[2].Property = @"_recipients2";
			cd[2].IsPrimary = false;
			cd[2].IsIdentity = false;
			cd[2].MaxNumKey = 0;
			cd[3] = new Meldanix.Data.ColumnDefinition("recipients3", Meldanix.Data.DataType.CHAR, 255);
			cd[3].Property = @"_recipients3";
			cd[3].IsPrimary = false;
			cd[3].IsIdentity = false;
			cd[3].MaxNumKey = 0;
			cd[4] = new Meldanix.Data.ColumnDefinition("distsubject", Meldanix.Data.DataType.CHAR, 255);
			cd[4].Property = @"_distsubject";
			cd[4].IsPrimary = false;
			cd[4].IsIdentity = false;
			cd[4].MaxNumKey = 0;
			cd[5] = new Meldanix.Data.ColumnDefinition("attachments", Meldanix.Data.DataType.CHAR, 255);
			cd[5].Property = @"_attachments";
			cd[5].IsPrimary = false;
			cd[5].IsIdentity = false;
			cd[5].MaxNumKey = 0;
			// VARCHAR with length 64000, the only variable-length column in this definition.
			cd[6] = new Meldanix.Data.ColumnDefinition("body", Meldanix.Data.DataType.VARCHAR, 64000);
			cd[6].Property = @"_body";
			cd[6].IsPrimary = false;
			cd[6].IsIdentity = false;
			cd[6].MaxNumKey = 0;
			cd[7] = new Meldanix.Data.ColumnDefinition("sender", Meldanix.Data.DataType.CHAR, 255);
			cd[7].Property = @"_sender";
			cd[7].IsPrimary = false;
			cd[7].IsIdentity = false;
			cd[7].MaxNumKey = 0;
			// Flags and priority are integer columns with no default or key setting beyond
			// MaxNumKey 0.
			cd[8] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
			cd[8].Property = @"_flags";
			cd[8].IsPrimary = false;
			cd[8].IsIdentity = false;
			cd[8].MaxNumKey = 0;
			cd[9] = new Meldanix.Data.ColumnDefinition("priority", Meldanix.Data.DataType.INTEGER);
			cd[9].Property = @"_priority";
			cd[9].IsPrimary = false;
			cd[9].IsIdentity = false;
			cd[9].MaxNumKey = 0;

			Meldanix.Data.IndexDefinition[] id = new Meldanix.Data.IndexDefinition[1];
			// Index on distrequestnum alone, placed in onbase_data like the table.
			id[0] = new Meldanix.Data.IndexDefinition("emailqueue1", new Meldanix.Data.ColumnDefinition[] { cd[0] }, Meldanix.Data.DbSpace.onbase_data);
			// Makes distrequestnum unique, so at most one queued row exists per value.
			id[0].IsUnique = true;
			
				return new Meldanix.Data.TableDefinition("emailqueue", cd, id, Meldanix.Data.DbSpace.onbase_data, typeof(emailqueue), "dranerel");
		}
	}
}
