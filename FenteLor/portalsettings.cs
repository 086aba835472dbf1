/*
 * Maps one row of the portalsettings table onto a serializable data object, built on the base
 * DataObject machinery. A single static TableDefinition, built once by initTableDef, describes 30
 * columns and a unique index on the key. The nested Columns handles and the ColumnNames constants
 * expose that definition to other code. Each instance keeps one private field per column:
 * InitializeColumns pairs those fields with the handles so the base mapper can read and write
 * them, and the property setters send changes through setFieldIfDifferent. Before saving,
 * SetMaxnumKey fills a key that is still zero from the legacy key generator.
 */
using System;
namespace FenteLor
{
	using Meldanix;
	using Meldanix.Data;

	using Common = FenteLor.Common;
	using Default = FenteLor.Common.Default;

	/// <summary>
	/// One object holds one settings row: 22 text columns and 8 integer columns, every integer kept
	/// in a long field. Adding a column means changing, in step, the Columns handle and the All
	/// list, ColumnNames, the backing field, the property, the map action, and the definition and
	/// array in initTableDef, because no code ties these together.
	/// </summary>
	[Serializable]
	public sealed class portalsettings : DataObject
	{
		/// <summary>
		/// Objects start from the field initializers alone: every string field holds the shared
		/// default string from Default, and every long field, including the key, is zero.
		/// </summary>
		public portalsettings()
		{
		}
		/// <summary>
		/// Built once when the type is initialized and shared by every instance through
		/// GetTableDefinition. The Columns initializers read this field, and reading a static field
		/// of portalsettings runs this type's static initializer first, so the handles are never
		/// created against a null definition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Typed handles for each column, all bound to _tableDef. InitializeColumns pairs each
		/// handle with its field, and the text passed to Create must match the column name given in
		/// initTableDef.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// The key and the other integer columns get IntegerColumn handles, which matches their
			/// DataType.Int definitions. The text columns below get CharColumn handles, matching
			/// their VarChar definitions.
			/// </summary>
			public static readonly IntegerColumn PORTALSETTINGNUM  = DatabaseColumn.Create<IntegerColumn>("portalsettingnum", _tableDef);
			public static readonly CharColumn LOGOIMAGENAME  = DatabaseColumn.Create<CharColumn>("logoimagename", _tableDef);
			public static readonly CharColumn EACTITLETEXT  = DatabaseColumn.Create<CharColumn>("eactitletext", _tableDef);
			public static readonly CharColumn MASTERPAGE  = DatabaseColumn.Create<CharColumn>("masterpage", _tableDef);
			public static readonly CharColumn BANNERIMAGENAME  = DatabaseColumn.Create<CharColumn>("bannerimagename", _tableDef);
			public static readonly CharColumn HEADERHEIGHT  = DatabaseColumn.Create<CharColumn>("headerheight", _tableDef);
			public static readonly CharColumn HDRBACKGRDCLR  = DatabaseColumn.Create<CharColumn>("hdrbackgrdclr", _tableDef);
			public static readonly CharColumn LOGINBORDERCOLOR  = DatabaseColumn.Create<CharColumn>("loginbordercolor", _tableDef);
			public static readonly CharColumn LOGINBORDERSTYLE  = DatabaseColumn.Create<CharColumn>("loginborderstyle", _tableDef);
			public static readonly CharColumn CUSTOMCSS  = DatabaseColumn.Create<CharColumn>("customcss", _tableDef);
			public static readonly CharColumn PWSTRENGTHHINT  = DatabaseColumn.Create<CharColumn>("pwstrengthhint", _tableDef);
			public static readonly CharColumn CONTACTUSEMAIL  = DatabaseColumn.Create<CharColumn>("contactusemail", _tableDef);
			public static readonly CharColumn EACSTYLESETTINGS  = DatabaseColumn.Create<CharColumn>("eacstylesettings", _tableDef);
			public static readonly CharColumn PASSWORDTEXT  = DatabaseColumn.Create<CharColumn>("passwordtext", _tableDef);
			public static readonly IntegerColumn FLAGS  = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly CharColumn LOGINBG  = DatabaseColumn.Create<CharColumn>("loginbg", _tableDef);
			public static readonly CharColumn EMAILSUB  = DatabaseColumn.Create<CharColumn>("emailsub", _tableDef);
			public static readonly CharColumn PORTLETBG  = DatabaseColumn.Create<CharColumn>("portletbg", _tableDef);
			public static readonly CharColumn NEWUSERMSG  = DatabaseColumn.Create<CharColumn>("newusermsg", _tableDef);
			public static readonly CharColumn HEADERTXT  = DatabaseColumn.Create<CharColumn>("headertxt", _tableDef);
			public static readonly CharColumn CONTACTPHONENUM  = DatabaseColumn.Create<CharColumn>("contactphonenum", _tableDef);
			public static readonly CharColumn EACPORTLETTEXT  = DatabaseColumn.Create<CharColumn>("eacportlettext", _tableDef);
			public static readonly IntegerColumn EXTERNALCLIENTNUM  = DatabaseColumn.Create<IntegerColumn>("externalclientnum", _tableDef);
			public static readonly IntegerColumn SUCCESSFULEMAILTEMPLATE  = DatabaseColumn.Create<IntegerColumn>("successfulemailtemplate", _tableDef);
			public static readonly IntegerColumn NONUSEREMAILTEMPLATE  = DatabaseColumn.Create<IntegerColumn>("nonuseremailtemplate", _tableDef);
			public static readonly IntegerColumn MINUTESFORPASSWORDRESET  = DatabaseColumn.Create<IntegerColumn>("minutesforpasswordreset", _tableDef);
			public static readonly IntegerColumn PWDRESETEMAILTEMPLATE  = DatabaseColumn.Create<IntegerColumn>("pwdresetemailtemplate", _tableDef);
			public static readonly IntegerColumn DUPUSEREMAILTEMPLATE  = DatabaseColumn.Create<IntegerColumn>("dupuseremailtemplate", _tableDef);
			public static readonly CharColumn MULTIPORTALLABEL  = DatabaseColumn.Create<CharColumn>("multiportallabel", _tableDef);
			public static readonly CharColumn USERREGISTRATIONLABEL  = DatabaseColumn.Create<CharColumn>("userregistrationlabel", _tableDef);
			 
			/// <summary>
			/// Groups all 30 handles in the same order as the column array in initTableDef. A
			/// column missing from this list would still be mapped by InitializeColumns but would
			/// not be part of All.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( PORTALSETTINGNUM, LOGOIMAGENAME, EACTITLETEXT, MASTERPAGE, BANNERIMAGENAME, HEADERHEIGHT, HDRBACKGRDCLR, LOGINBORDERCOLOR, LOGINBORDERSTYLE, CUSTOMCSS, PWSTRENGTHHINT, CONTACTUSEMAIL, EACSTYLESETTINGS, PASSWORDTEXT, FLAGS, LOGINBG, EMAILSUB, PORTLETBG, NEWUSERMSG, HEADERTXT, CONTACTPHONENUM, EACPORTLETTEXT, EXTERNALCLIENTNUM, SUCCESSFULEMAILTEMPLATE, NONUSEREMAILTEMPLATE, MINUTESFORPASSWORDRESET, PWDRESETEMAILTEMPLATE, DUPUSEREMAILTEMPLATE, MULTIPORTALLABEL, USERREGISTRATIONLABEL );
		}
		/// <summary>
		/// The same 30 column names as compile-time constants, usable where a constant expression
		/// is needed. They repeat the literals in Columns, in the property setters and in
		/// initTableDef, so a rename has to change all four places.
		/// </summary>
		public static class ColumnNames
		{
			public const string PORTALSETTINGNUM = @"portalsettingnum";
			public const string LOGOIMAGENAME = @"logoimagename";
			public const string EACTITLETEXT = @"eactitletext";
			public const string MASTERPAGE = @"masterpage";
			public const string BANNERIMAGENAME = @"bannerimagename";
			public const string HEADERHEIGHT = @"headerheight";
			public const string HDRBACKGRDCLR = @"hdrbackgrdclr";
			public const string LOGINBORDERCOLOR = @"loginbordercolor";
			public const string LOGINBORDERSTYLE = @"loginborderstyle";
			public const string CUSTOMCSS = @"customcss";
			public const string PWSTRENGTHHINT = @"pwstrengthhint";
			public const string CONTACTUSEMAIL = @"contactusemail";
			public const string EACSTYLESETTINGS = @"eacstylesettings";
			public const string PASSWORDTEXT = @"passwordtext";
			public const string FLAGS = @"flags";
			public const string LOGINBG = @"loginbg";
			public const string EMAILSUB = @"emailsub";
			public const string PORTLETBG = @"portletbg";
			public const string NEWUSERMSG = @"newusermsg";
			public const string HEADERTXT = @"headertxt";
			public const string CONTACTPHONENUM = @"contactphonenum";
			public const string EACPORTLETTEXT = @"eacportlettext";
			public const string EXTERNALCLIENTNUM = @"externalclientnum";
			public const string SUCCESSFULEMAILTEMPLATE = @"successfulemailtemplate";
			public const string NONUSEREMAILTEMPLATE = @"nonuseremailtemplate";
			public const string MINUTESFORPASSWORDRESET = @"minutesforpasswordreset";
			public const string PWDRESETEMAILTEMPLATE = @"pwdresetemailtemplate";
			public const string DUPUSEREMAILTEMPLATE = @"dupuseremailtemplate";
			public const string MULTIPORTALLABEL = @"multiportallabel";
			public const string USERREGISTRATIONLABEL = @"userregistrationlabel";
			 
		}
		
		/// <summary>
		/// Primary key value. Zero means no key has been assigned yet, and SetMaxnumKey tests for
		/// exactly that value.
		/// </summary>
		private long _portalsettingnum;
		/// <summary>
		/// Text fields start at the shared default string instead of null. This holds until the
		/// mapper or a setter replaces the value.
		/// </summary>
		private string _logoimagename = Default.ONBASE_DEFAULT_STRING;
		private string _eactitletext = Default.ONBASE_DEFAULT_STRING;
		private string _masterpage = Default.ONBASE_DEFAULT_STRING;
		private string _bannerimagename = Default.ONBASE_DEFAULT_STRING;
		private string _headerheight = Default.ONBASE_DEFAULT_STRING;
		private string _hdrbackgrdclr = Default.ONBASE_DEFAULT_STRING;
		private string _loginbordercolor = Default.ONBASE_DEFAULT_STRING;
		private string _loginborderstyle = Default.ONBASE_DEFAULT_STRING;
		private string _customcss = Default.ONBASE_DEFAULT_STRING;
		private string _pwstrengthhint = Default.ONBASE_DEFAULT_STRING;
		private string _contactusemail = Default.ONBASE_DEFAULT_STRING;
		private string _eacstylesettings = Default.ONBASE_DEFAULT_STRING;
		private string _passwordtext = Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Long field stored in an Int column, like every other integer field here.
		/// </summary>
		private long _flags;
		private string _loginbg = Default.ONBASE_DEFAULT_STRING;
		private string _emailsub = Default.ONBASE_DEFAULT_STRING;
		private string _portletbg = Default.ONBASE_DEFAULT_STRING;
		private string _newusermsg = Default.ONBASE_DEFAULT_STRING;
		private string _headertxt = Default.ONBASE_DEFAULT_STRING;
		private string _contactphonenum = Default.ONBASE_DEFAULT_STRING;
		private string _eacportlettext = Default.ONBASE_DEFAULT_STRING;
		private long _externalclientnum;
		private long _successfulemailtemplate;
		private long _nonuseremailtemplate;
		private long _minutesforpasswordreset;
		private long _pwdresetemailtemplate;
		private long _dupuseremailtemplate;
		private string _multiportallabel = Default.ONBASE_DEFAULT_STRING;
		private string _userregistrationlabel = Default.ONBASE_DEFAULT_STRING;
		
		/// <summary>
		/// Cache for TableName. It stays null until the first read of that property.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// Returns the one static definition, so every instance reports the same table, columns and
		/// index.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Every property follows the same pattern: the getter returns the backing field, and the
		/// setter passes that field by reference, the new value and the column name to the base
		/// class's setFieldIfDifferent instead of assigning it directly.
		/// </summary>
		public long portalsettingnum
		{
			get
			{
				return _portalsettingnum;
			}
			
			set
			{
				// SetMaxnumKey stores a generated key through this setter, so that key takes the
				// same path as a value set by a caller.
				setFieldIfDifferent( ref _portalsettingnum, value, @"portalsettingnum" );
			}
		}
	
		/// <summary>
		/// Defined as VarChar(100), like eactitletext, masterpage, bannerimagename, customcss,
		/// pwstrengthhint and userregistrationlabel.
		/// </summary>
		public string logoimagename
		{
			get
			{
				return _logoimagename;
			}
			
			set
			{
				setFieldIfDifferent( ref _logoimagename, value, @"logoimagename" );
			}
		}
	
		public string eactitletext
		{
			get
			{
				return _eactitletext;
			}
			
			set
			{
				setFieldIfDifferent( ref _eactitletext, value, @"eactitletext" );
			}
		}
	
		public string masterpage
		{
			get
			{
				return _masterpage;
			}
			
			set
			{
				setFieldIfDifferent( ref _masterpage, value, @"masterpage" );
			}
		}
	
		public string bannerimagename
		{
			get
			{
				return _bannerimagename;
			}
			
			set
			{
				setFieldIfDifferent( ref _bannerimagename, value, @"bannerimagename" );
			}
		}
	
		/// <summary>
		/// Kept as text and defined as VarChar(20), not as a number, so it is stored and returned
		/// as whatever string was set.
		/// </summary>
		public string headerheight
		{
			get
			{
				return _headerheight;
			}
			
			set
			{
				setFieldIfDifferent( ref _headerheight, value, @"headerheight" );
			}
		}
	
		/// <summary>
		/// Defined as VarChar(10), the narrowest width used, shared with loginbordercolor,
		/// loginborderstyle, loginbg, portletbg, headertxt and eacportlettext.
		/// </summary>
		public string hdrbackgrdclr
		{
			get
			{
				return _hdrbackgrdclr;
			}
			
			set
			{
				setFieldIfDifferent( ref _hdrbackgrdclr, value, @"hdrbackgrdclr" );
			}
		}
	
		public string loginbordercolor
		{
			get
			{
				return _loginbordercolor;
			}
			
			set
			{
				setFieldIfDifferent( ref _loginbordercolor, value, @"loginbordercolor" );
			}
		}
	
		public string loginborderstyle
		{
			get
			{
				return _loginborderstyle;
			}
			
			set
			{
				setFieldIfDifferent( ref _loginborderstyle, value, @"loginborderstyle" );
			}
		}
	
		public string customcss
		{
			get
			{
				return _customcss;
			}
			
			set
			{
				setFieldIfDifferent( ref _customcss, value, @"customcss" );
			}
		}
	
		public string pwstrengthhint
		{
			get
			{
				return _pwstrengthhint;
			}
			
			set
			{
				setFieldIfDifferent( ref _pwstrengthhint, value, @"pwstrengthhint" );
			}
		}
	
		/// <summary>
		/// Defined as VarChar(200), the same width as eacstylesettings.
		/// </summary>
		public string contactusemail
		{
			get
			{
				return _contactusemail;
			}
			
			set
			{
				setFieldIfDifferent( ref _contactusemail, value, @"contactusemail" );
			}
		}
	
		public string eacstylesettings
		{
			get
			{
				return _eacstylesettings;
			}
			
			set
			{
				setFieldIfDifferent( ref _eacstylesettings, value, @"eacstylesettings" );
			}
		}
	
		/// <summary>
		/// Defined as VarChar(150), the only text column with this width.
		/// </summary>
		public string passwordtext
		{
			get
			{
				return _passwordtext;
			}
			
			set
			{
				setFieldIfDifferent( ref _passwordtext, value, @"passwordtext" );
			}
		}
	
		/// <summary>
		/// Long property mapped to an Int column. No meaning is given to individual values anywhere
		/// in this class.
		/// </summary>
		public long flags
		{
			get
			{
				return _flags;
			}
			
			set
			{
				setFieldIfDifferent( ref _flags, value, @"flags" );
			}
		}
	
		public string loginbg
		{
			get
			{
				return _loginbg;
			}
			
			set
			{
				setFieldIfDifferent( ref _loginbg, value, @"loginbg" );
			}
		}
	
		public string emailsub
		{
			get
			{
				return _emailsub;
			}
			
			set
			{
				setFieldIfDifferent( ref _emailsub, value, @"emailsub" );
			}
		}
	
		public string portletbg
		{
			get
			{
				return _portletbg;
			}
			
			set
			{
				setFieldIfDifferent( ref _portletbg, value, @"portletbg" );
			}
		}
	
		/// <summary>
		/// Defined as VarChar(255), the widest text column, shared with multiportallabel.
		/// </summary>
		public string newusermsg
		{
			get
			{
				return _newusermsg;
			}
			
			set
			{
				setFieldIfDifferent( ref _newusermsg, value, @"newusermsg" );
			}
		}
	
		public string headertxt
		{
			get
			{
				return _headertxt;
			}
			
			set
			{
				setFieldIfDifferent( ref _headertxt, value, @"headertxt" );
			}
		}
	
		public string contactphonenum
		{
			get
			{
				return _contactphonenum;
			}
			
			set
			{
				setFieldIfDifferent( ref _contactphonenum, value, @"contactphonenum" );
			}
		}
	
		public string eacportlettext
		{
			get
			{
				return _eacportlettext;
			}
			
			set
			{
				setFieldIfDifferent( ref _eacportlettext, value, @"eacportlettext" );
			}
		}
	
		public long externalclientnum
		{
			get
			{
				return _externalclientnum;
			}
			
			set
			{
				setFieldIfDifferent( ref _externalclientnum, value, @"externalclientnum" );
			}
		}
	
		public long successfulemailtemplate
		{
			get
			{
				return _successfulemailtemplate;
			}
			
			set
			{
				setFieldIfDifferent( ref _successfulemailtemplate, value, @"successfulemailtemplate" );
			}
		}
	
		public long nonuseremailtemplate
		{
			get
			{
				return _nonuseremailtemplate;
			}
			
			set
			{
				setFieldIfDifferent( ref _nonuseremailtemplate, value, @"nonuseremailtemplate" );
			}
		}
	
		/// <summary>
		/// Held as a long and stored in an Int column. The class does no range check, so whatever
		/// value is set is passed to setFieldIfDifferent unchanged.
		/// </summary>
		public long minutesforpasswordreset
		{
			get
			{
				return _minutesforpasswordreset;
			}
			
			set
			{
				setFieldIfDifferent( ref _minutesforpasswordreset, value, @"minutesforpasswordreset" );
			}
		}
	
		public long pwdresetemailtemplate
		{
			get
			{
				return _pwdresetemailtemplate;
			}
			
			set
			{
				setFieldIfDifferent( ref _pwdresetemailtemplate, value, @"pwdresetemailtemplate" );
			}
		}
	
		public long dupuseremailtemplate
		{
			get
			{
				return _dupuseremailtemplate;
			}
			
			set
			{
				setFieldIfDifferent( ref _dupuseremailtemplate, value, @"dupuseremailtemplate" );
			}
		}
	
		public string multiportallabel
		{
			get
			{
				return _multiportallabel;
			}
			
			set
			{
				setFieldIfDifferent( ref _multiportallabel, value, @"multiportallabel" );
			}
		}
	
		public string userregistrationlabel
		{
			get
			{
				return _userregistrationlabel;
			}
			
			set
			{
				setFieldIfDifferent( ref _userregistrationlabel, value, @"userregistrationlabel" );
			}
		}
		
	

		/// <summary>
		/// Computed from the runtime type name the first time it is read, and cached in _tableName
		/// for later reads. The type name is portalsettings, which is also the table name literal
		/// in initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				// After the first read the field is no longer null, so typeof is only consulted
				// while the cache is empty.
				if( _tableName == null )
				{
					_tableName = typeof(portalsettings).Name;
				}

				return _tableName;
			}
		}

		/// <summary>
		/// Registers a map action rather than mapping right away. The lambda captures this instance
		/// and hands the mapper a reference to each backing field, together with its handle from
		/// Columns, so values can be read into or written out of the fields directly without going
		/// through the property setters.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( objectMapper => 
			{
				// Each of the 30 fields is mapped once, in the same order as the Columns list and
				// the definition array. A field left out here would keep its initializer value
				// when a row is read.
				objectMapper.MapColumn( ref _portalsettingnum, Columns.PORTALSETTINGNUM );
				objectMapper.MapColumn( ref _logoimagename, Columns.LOGOIMAGENAME );
				objectMapper.MapColumn( ref _eactitletext, Columns.EACTITLETEXT );
				objectMapper.MapColumn( ref _masterpage, Columns.MASTERPAGE );
				objectMapper.MapColumn( ref _bannerimagename, Columns.BANNERIMAGENAME );
				objectMapper.MapColumn( ref _headerheight, Columns.HEADERHEIGHT );
				objectMapper.MapColumn( ref _hdrbackgrdclr, Columns.HDRBACKGRDCLR );
				objectMapper.MapColumn( ref _loginbordercolor, Columns.LOGINBORDERCOLOR );
				objectMapper.MapColumn( ref _loginborderstyle, Columns.LOGINBORDERSTYLE );
				objectMapper.MapColumn( ref _customcss, Columns.CUSTOMCSS );
				objectMapper.MapColumn( ref _pwstrengthhint, Columns.PWSTRENGTHHINT );
				objectMapper.MapColumn( ref _contactusemail, Columns.CONTACTUSEMAIL );
				objectMapper.MapColumn( ref _eacstylesettings, Columns.EACSTYLESETTINGS );
				objectMapper.MapColumn( ref _passwordtext, Columns.PASSWORDTEXT );
				objectMapper.MapColumn( ref _flags, Columns.FLAGS );
				objectMapper.MapColumn( ref _loginbg, Columns.LOGINBG );
				objectMapper.MapColumn( ref _emailsub, Columns.EMAILSUB );
				objectMapper.MapColumn( ref _portletbg, Columns.PORTLETBG );
				objectMapper.MapColumn( ref _newusermsg, Columns.NEWUSERMSG );
				objectMapper.MapColumn( ref _headertxt, Columns.HEADERTXT );
				objectMapper.MapColumn( ref _contactphonenum, Columns.CONTACTPHONENUM );
				objectMapper.MapColumn( ref _eacportlettext, Columns.EACPORTLETTEXT );
				objectMapper.MapColumn( ref _externalclientnum, Columns.EXTERNALCLIENTNUM );
				objectMapper.MapColumn( ref _successfulemailtemplate, Columns.SUCCESSFULEMAILTEMPLATE );
				objectMapper.MapColumn( ref _nonuseremailtemplate, Columns.NONUSEREMAILTEMPLATE );
				objectMapper.MapColumn( ref _minutesforpasswordreset, Columns.MINUTESFORPASSWORDRESET );
				objectMapper.MapColumn( ref _pwdresetemailtemplate, Columns.PWDRESETEMAILTEMPLATE );
				objectMapper.MapColumn( ref _dupuseremailtemplate, Columns.DUPUSEREMAILTEMPLATE );
				objectMapper.MapColumn( ref _multiportallabel, Columns.MULTIPORTALLABEL );
				objectMapper.MapColumn( ref _userregistrationlabel, Columns.USERREGISTRATIONLABEL );
				
			} );
		}

		/// <summary>
		/// Assigns a key only while the key is still zero, so a loaded row or a key set by a caller
		/// is kept. For a new object the key goes from 0 to whatever GenerateLegacyKey returns for
		/// this data source and LegacyKeys.PortalSettingNum. A second call then sees a nonzero key
		/// and does nothing, so no further key is drawn.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (this.portalsettingnum == 0)
			{
				this.portalsettingnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PortalSettingNum);
			}
		}


		/// <summary>
		/// Always false for this type, so the object declares standard key generation. Its key
		/// comes from SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }




		/// <summary>
		/// Declared static new, so it hides a base member of the same name instead of overriding
		/// it, and it is called only through the _tableDef initializer. It builds one
		/// ColumnDefinition per column, whose Property string names the private backing field, then
		/// the index list, and combines them into the table.
		/// </summary>
		internal static new TableDefinition initTableDef()
		{
			// The only column with IsPrimary set and the only one whose MaxNumKey is not 0.
			// Because IsIdentity is false, the key has to be supplied by the object, which is what
			// SetMaxnumKey does.
			var portalsettingnum = new ColumnDefinition( @"portalsettingnum", DataType.Int ) 
			{
				Property = @"_portalsettingnum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 800,
			};
			// The third constructor argument is the VarChar width. Text columns here use widths of
			// 10, 20, 50, 100, 150, 200 and 255.
			var logoimagename = new ColumnDefinition( @"logoimagename", DataType.VarChar, 100 ) 
			{
				Property = @"_logoimagename",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var eactitletext = new ColumnDefinition( @"eactitletext", DataType.VarChar, 100 ) 
			{
				Property = @"_eactitletext",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var masterpage = new ColumnDefinition( @"masterpage", DataType.VarChar, 100 ) 
			{
				Property = @"_masterpage",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var bannerimagename = new ColumnDefinition( @"bannerimagename", DataType.VarChar, 100 ) 
			{
				Property = @"_bannerimagename",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var headerheight = new ColumnDefinition( @"headerheight", DataType.VarChar, 20 ) 
			{
				Property = @"_headerheight",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var hdrbackgrdclr = new ColumnDefinition( @"hdrbackgrdclr", DataType.VarChar, 10 ) 
			{
				Property = @"_hdrbackgrdclr",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var loginbordercolor = new ColumnDefinition( @"loginbordercolor", DataType.VarChar, 10 ) 
			{
				Property = @"_loginbordercolor",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var loginborderstyle = new ColumnDefinition( @"loginborderstyle", DataType.VarChar, 10 ) 
			{
				Property = @"_loginborderstyle",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var customcss = new ColumnDefinition( @"customcss", DataType.VarChar, 100 ) 
			{
				Property = @"_customcss",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var pwstrengthhint = new ColumnDefinition( @"pwstrengthhint", DataType.VarChar, 100 ) 
			{
				Property = @"_pwstrengthhint",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var contactusemail = new ColumnDefinition( @"contactusemail", DataType.VarChar, 200 ) 
			{
				Property = @"_contactusemail",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var eacstylesettings = new ColumnDefinition( @"eacstylesettings", DataType.VarChar, 200 ) 
			{
				Property = @"_eacstylesettings",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var passwordtext = new ColumnDefinition( @"passwordtext", DataType.VarChar, 150 ) 
			{
				Property = @"_passwordtext",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			// Int columns such as this one take no width argument.
			var flags = new ColumnDefinition( @"flags", DataType.Int ) 
			{
				Property = @"_flags",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var loginbg = new ColumnDefinition( @"loginbg", DataType.VarChar, 10 ) 
			{
				Property = @"_loginbg",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			// Defined as VarChar(50), the only text column with this width.
			var emailsub = new ColumnDefinition( @"emailsub", DataType.VarChar, 50 ) 
			{
				Property = @"_emailsub",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var portletbg = new ColumnDefinition( @"portletbg", DataType.VarChar, 10 ) 
			{
				Property = @"_portletbg",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var newusermsg = new ColumnDefinition( @"newusermsg", DataType.VarChar, 255 ) 
			{
				Property = @"_newusermsg",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var headertxt = new ColumnDefinition( @"headertxt", DataType.VarChar, 10 ) 
			{
				Property = @"_headertxt",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var contactphonenum = new ColumnDefinition( @"contactphonenum", DataType.VarChar, 20 ) 
			{
				Property = @"_contactphonenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var eacportlettext = new ColumnDefinition( @"eacportlettext", DataType.VarChar, 10 ) 
			{
				Property = @"_eacportlettext",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var externalclientnum = new ColumnDefinition( @"externalclientnum", DataType.Int ) 
			{
				Property = @"_externalclientnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var successfulemailtemplate = new ColumnDefinition( @"successfulemailtemplate", DataType.Int ) 
			{
				Property = @"_successfulemailtemplate",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var nonuseremailtemplate = new ColumnDefinition( @"nonuseremailtemplate", DataType.Int ) 
			{
				Property = @"_nonuseremailtemplate",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var minutesforpasswordreset = new ColumnDefinition( @"minutesforpasswordreset", DataType.Int ) 
			{
				Property = @"_minutesforpasswordreset",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var pwdresetemailtemplate = new ColumnDefinition( @"pwdresetemailtemplate", DataType.Int ) 
			{
				Property = @"_pwdresetemailtemplate",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var dupuseremailtemplate = new ColumnDefinition( @"dupuseremailtemplate", DataType.Int ) 
			{
				Property = @"_dupuseremailtemplate",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var multiportallabel = new ColumnDefinition( @"multiportallabel", DataType.VarChar, 255 ) 
			{
				Property = @"_multiportallabel",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			var userregistrationlabel = new ColumnDefinition( @"userregistrationlabel", DataType.VarChar, 100 ) 
			{
				Property = @"_userregistrationlabel",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			

			// A single unique index, named portalsettings1, over the key column alone. This makes
			// duplicate key values a conflict at the table level as well.
			var indices = new IndexDefinition[] {
				new IndexDefinition( @"portalsettings1", new[]{ portalsettingnum }, DbSpace.Default ) 
				{
					IsUnique = true,
				},
				
			};
			// The column array has to list the same variables, in the same order, as Columns.All
			// and the map action. The table name literal matches TableName, and the final string
			// argument is passed through as given.
			return new TableDefinition( @"portalsettings",
					new[] { portalsettingnum, logoimagename, eactitletext, masterpage, bannerimagename, headerheight, hdrbackgrdclr, loginbordercolor, loginborderstyle, customcss, pwstrengthhint, contactusemail, eacstylesettings, passwordtext, flags, loginbg, emailsub, portletbg, newusermsg, headertxt, contactphonenum, eacportlettext, externalclientnum, successfulemailtemplate, nonuseremailtemplate, minutesforpasswordreset, pwdresetemailtemplate, dupuseremailtemplate, multiportallabel, userregistrationlabel },
					indices,
					DbSpace.Default,
					typeof(portalsettings),
					@"dranerel" );
		}
	}
}
