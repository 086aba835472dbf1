/*
 * Maps one row of the faxqueue database table to a serializable object with eight columns: a
 * generated integer key, a request number, recipient name, subject, phone number, attachments
 * text, errorstatus and faxhandle. initTableDef builds one static table definition, which is
 * shared by GetTableDefinition, the nested Columns descriptors and the field mapping set up in
 * InitializeColumns. Property setters send every change through the base class helper together
 * with the column name. The mapper works on the private fields by reference. Before a row is
 * stored, SetMaxnumKey fills the key only while it is still zero.
 */
using Meldanix.Data;
using Meldanix.ADCU;
using System;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Class faxqueue.
    /// </summary>
    [Serializable]
    public sealed class faxqueue : DataObject
    {
        #region configuration
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Hands back the shared static definition instead of building one per object, so all
        /// faxqueue instances report the same columns, indexes and key settings.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        /// <summary>
        /// Each descriptor is created from a column name against the shared definition. These
        /// strings, the ColumnNames constants and the names in initTableDef must stay identical.
        /// </summary>
        public static class Columns
        {
            
                public static readonly IntegerColumn DISTFAXNUM = DatabaseColumn.Create<IntegerColumn>("distfaxnum", _tableDef);
                public static readonly IntegerColumn DISTREQUESTNUM = DatabaseColumn.Create<IntegerColumn>("distrequestnum", _tableDef);
                public static readonly CharColumn RECIPNAME = DatabaseColumn.Create<CharColumn>("recipname", _tableDef);
                public static readonly CharColumn DISTSUBJECT = DatabaseColumn.Create<CharColumn>("distsubject", _tableDef);
                public static readonly CharColumn PHONENUMBER = DatabaseColumn.Create<CharColumn>("phonenumber", _tableDef);
                public static readonly CharColumn ATTACHMENTS = DatabaseColumn.Create<CharColumn>("attachments", _tableDef);
                public static readonly IntegerColumn ERRORSTATUS = DatabaseColumn.Create<IntegerColumn>("errorstatus", _tableDef);
                public static readonly IntegerColumn FAXHANDLE = DatabaseColumn.Create<IntegerColumn>("faxhandle", _tableDef);
		
            /// <summary>
            /// Lists the eight descriptors in the same order as InitializeColumns maps the fields
            /// and as initTableDef lists the columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ DISTFAXNUM,
										 	 DISTREQUESTNUM,
										 	 RECIPNAME,
										 	 DISTSUBJECT,
										 	 PHONENUMBER,
										 	 ATTACHMENTS,
										 	 ERRORSTATUS,
										 	 FAXHANDLE
										});
        }

                /// <summary>
                /// The same column names as compile-time constants, for code that needs a constant
                /// rather than a descriptor object.
                /// </summary>
                public static class ColumnNames
		{
			public const string DISTFAXNUM = "distfaxnum";
			public const string DISTREQUESTNUM = "distrequestnum";
			public const string RECIPNAME = "recipname";
			public const string DISTSUBJECT = "distsubject";
			public const string PHONENUMBER = "phonenumber";
			public const string ATTACHMENTS = "attachments";
			public const string ERRORSTATUS = "errorstatus";
			public const string FAXHANDLE = "faxhandle";
		}

                
        #region Ctor
		/// <summary>
		/// Default programmatic constructor.
		/// </summary>
        public faxqueue()
        {
        }
        #endregion
        


        /// <summary>
        /// Integer fields start at 0. For the key, 0 is the value that SetMaxnumKey treats as not
        /// yet assigned.
        /// </summary>
        private Int64 _distfaxnum;
        private Int64 _distrequestnum;
        private Int64 _errorstatus;
        private Int64 _faxhandle;
        /// <summary>
        /// Text fields start from the shared default string constant instead of null.
        /// </summary>
        private string _recipname = Default.ONBASE_DEFAULT_STRING;
        private string _distsubject = Default.ONBASE_DEFAULT_STRING;
        private string _phonenumber = Default.ONBASE_DEFAULT_STRING;
        private string _attachments = Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Gets or sets the Value for the IntegerColumn
        /// </summary>
        public Int64 distfaxnum
		{
			get { return _distfaxnum; }
			set
			{
				// The field is passed by reference, with the new value and its column name, so the
				// base class performs the write. The name string must match the mapped column, and
				// every setter below follows this pattern.
				base.setFieldIfDifferent(ref _distfaxnum, value, "distfaxnum");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the IntegerColumn
        /// </summary>
        public Int64 distrequestnum
		{
			get { return _distrequestnum; }
			set
			{
				base.setFieldIfDifferent(ref _distrequestnum, value, "distrequestnum");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the CharColumn
        /// </summary>
        public string recipname
		{
			get { return _recipname; }
			set
			{
				base.setFieldIfDifferent(ref _recipname, value, "recipname");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the CharColumn
        /// </summary>
        public string distsubject
		{
			get { return _distsubject; }
			set
			{
				base.setFieldIfDifferent(ref _distsubject, value, "distsubject");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the CharColumn
        /// </summary>
        public string phonenumber
		{
			get { return _phonenumber; }
			set
			{
				base.setFieldIfDifferent(ref _phonenumber, value, "phonenumber");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the CharColumn
        /// </summary>
        public string attachments
		{
			get { return _attachments; }
			set
			{
				base.setFieldIfDifferent(ref _attachments, value, "attachments");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the IntegerColumn
        /// </summary>
        public Int64 errorstatus
		{
			get { return _errorstatus; }
			set
			{
				base.setFieldIfDifferent(ref _errorstatus, value, "errorstatus");
			}
		}
        
        /// <summary>
        /// Gets or sets the Value for the IntegerColumn
        /// </summary>
        public Int64 faxhandle
		{
			get { return _faxhandle; }
			set
			{
				base.setFieldIfDifferent(ref _faxhandle, value, "faxhandle");
			}
		}


        

        #region TableMapping

		/// <summary>
		/// Filled on the first read of TableName and reused afterwards.
		/// </summary>
		static string _tableName;
		/// <summary>
		/// Gets the database table name that this C# type is mapped to.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// The class name "faxqueue" equals the table name given in initTableDef, so
					// renaming the class would change what this property returns.
					_tableName = typeof(faxqueue).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The registered action passes each private field by reference with its descriptor.
			// The mapper can therefore read and write field values directly, without going through
			// the property setters.
			builder.SetMapAction(objectMapper =>
				{
				objectMapper.MapColumn(ref _distfaxnum, Columns.DISTFAXNUM);
				objectMapper.MapColumn(ref _distrequestnum, Columns.DISTREQUESTNUM);
				objectMapper.MapColumn(ref _recipname, Columns.RECIPNAME);
				objectMapper.MapColumn(ref _distsubject, Columns.DISTSUBJECT);
				objectMapper.MapColumn(ref _phonenumber, Columns.PHONENUMBER);
				objectMapper.MapColumn(ref _attachments, Columns.ATTACHMENTS);
				objectMapper.MapColumn(ref _errorstatus, Columns.ERRORSTATUS);
				objectMapper.MapColumn(ref _faxhandle, Columns.FAXHANDLE);
				});
		}


		#endregion TableMapping

		public override void SetMaxnumKey(string dataSourceName)
		{
                                             // Only a zero key is replaced. For example, an object
                                             // loaded with distfaxnum 57 keeps 57, and a new
                                             // object still at 0 receives a generated value.
                                             if (this.distfaxnum == 0)
            {
                // The key is written through the property so the change reaches the base class
                // like any other set.
                this.distfaxnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DistFaxNum);
            }
        }

	    /// <summary>
	    /// Always false for this type.
	    /// </summary>
	    public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		
		internal static TableDefinition initTableDef()
		{
			// The single-column primary key is not an identity column, so the value must come from
			// SetMaxnumKey or the caller. It is the only column here with a nonzero MaxNumKey.
			ColumnDefinition distfaxnumColumn = new ColumnDefinition("distfaxnum", DataType.Integer);
			// Property holds the private field name as a string, so renaming a backing field
			// requires changing this string too. The same applies to every column below.
			distfaxnumColumn.Property = "_distfaxnum";
			distfaxnumColumn.IsPrimary = true;
			distfaxnumColumn.IsIdentity = false;
			distfaxnumColumn.MaxNumKey = 233		;
			ColumnDefinition distrequestnumColumn = new ColumnDefinition("distrequestnum", DataType.Integer);
			distrequestnumColumn.Property = "_distrequestnum";
			distrequestnumColumn.IsPrimary = false;
			distrequestnumColumn.IsIdentity = false;
			distrequestnumColumn.MaxNumKey =0		;
			// The Char columns carry lengths: 100 here, 255 for distsubject and attachments, and
			// 32 for phonenumber. The setters do not check these lengths.
			ColumnDefinition recipnameColumn = new ColumnDefinition("recipname", DataType.Char, 100L);
			recipnameColumn.Property = "_recipname";
			recipnameColumn.IsPrimary = false;
			recipnameColumn.IsIdentity = false;
			recipnameColumn.MaxNumKey =0		;
			ColumnDefinition distsubjectColumn = new ColumnDefinition("distsubject", DataType.Char, 255L);
			distsubjectColumn.Property = "_distsubject";
			distsubjectColumn.IsPrimary = false;
			distsubjectColumn.IsIdentity = false;
			distsubjectColumn.MaxNumKey =0		;
			ColumnDefinition phonenumberColumn = new ColumnDefinition("phonenumber", DataType.Char, 32L);
			phonenumberColumn.Property = "_phonenumber";
			phonenumberColumn.IsPrimary = false;
			phonenumberColumn.IsIdentity = false;
			phonenumberColumn.MaxNumKey =0		;
			ColumnDefinition attachmentsColumn = new ColumnDefinition("attachments", DataType.Char, 255L);
			attachmentsColumn.Property = "_attachments";
			attachmentsColumn.IsPrimary = false;
			attachmentsColumn.IsIdentity = false;
			attachmentsColumn.MaxNumKey =0		;
			ColumnDefinition errorstatusColumn = new ColumnDefinition("errorstatus", DataType.Integer);
			errorstatusColumn.Property = "_errorstatus";
			errorstatusColumn.IsPrimary = false;
			errorstatusColumn.IsIdentity = false;
			errorstatusColumn.MaxNumKey =0		;
			ColumnDefinition faxhandleColumn = new ColumnDefinition("faxhandle", DataType.Integer);
			faxhandleColumn.Property = "_faxhandle";
			faxhandleColumn.IsPrimary = false;
			faxhandleColumn.IsIdentity = false;
			faxhandleColumn.MaxNumKey =0		;
			// Unique index on the key column alone.
			IndexDefinition index1 = new IndexDefinition("faxqueue1", new ColumnDefinition[] { distfaxnumColumn }, DbSpace.Index);
			index1.IsUnique = true;
			// Index on distrequestnum, which is not marked unique here, unlike index1.
			IndexDefinition index2 = new IndexDefinition("faxqueue2", new ColumnDefinition[] { distrequestnumColumn }, DbSpace.Index);
			// Combines the eight columns, in field order, with both indexes. The table name string
			// matches what TableName returns.
			return new TableDefinition("faxqueue", new ColumnDefinition[] { distfaxnumColumn, distrequestnumColumn, recipnameColumn, distsubjectColumn, phonenumberColumn, attachmentsColumn, errorstatusColumn, faxhandleColumn }, new IndexDefinition[] { index1, index2 }, DbSpace.Index, typeof(faxqueue), "dranerel");
		}
    }
}
