/*
 * Maps one row of the eplandiscipline table onto an object with a numeric key, a name, integer
 * flags and a tag. A static TableDefinition built once at type initialization is shared by every
 * instance, and Columns and InitializeColumns use it to tie each column to its field.
 * epdisciplinenum is the only primary column and is not an identity. SetMaxnumKey gives it a
 * generated value from KeyGenerator.GenerateLegacyKey when it is still zero, so a new row needs
 * that call before its key is used.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class eplandiscipline : DataObject
	{
		public eplandiscipline() { }

		
		/// <summary>
		/// Built by initTableDef when the type initializes and not serialized; GetTableDefinition
		/// returns it for every instance.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _epdisciplinenum;
		/// <summary>
		/// Both string fields start from a shared Default value, not null; flags starts at 0.
		/// </summary>
		private string _disciplinename = Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		/// <summary>
		/// The tag field sits last, matching its position in coldefs, Columns.All and the map
		/// action.
		/// </summary>
		private string _epdisciplinetag = Default.ONBASE_DEFAULT_STRING;

		private static string _tableName = null;

		public long epdisciplinenum   // IDataObject.IsPrimaryKeySet returns True if this column is set
		{							    // IDataObject.getIsFieldSet returns True if this field is set
			get { return _epdisciplinenum; }
			set { setFieldIfDifferent(ref _epdisciplinenum, value, "epdisciplinenum"); }
		}
		
		public string disciplinename   
		{ 
			get { return _disciplinename; }
			set { setFieldIfDifferent(ref _disciplinename, value, "disciplinename"); }
		}
		
		public long flags   
		{ 
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		
		public string epdisciplinetag   
		{ 
			get { return _epdisciplinetag; }
			set { setFieldIfDifferent(ref _epdisciplinetag, value, "epdisciplinetag"); }
		}
				
		public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                    // Cached on first read; the class name is the same string initTableDef uses
                    // for the table name.
                    _tableName = typeof(eplandiscipline).Name;
                }

                return _tableName;
            }
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // One MapColumn per column, in coldefs order: key, name, flags, tag.
            builder.SetMapAction(objectMapper =>
            {
	            objectMapper.MapColumn(ref _epdisciplinenum, Columns.EPDISCIPLINENUM);
	            objectMapper.MapColumn(ref _disciplinename, Columns.DISCIPLINENAME);
	            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
	            objectMapper.MapColumn(ref _epdisciplinetag, Columns.EPDISCIPLINETAG);
			});
        }

		// Manages generation of the next value for a non-identity maxnum.
		// Keys must be generated from non-identity maxnums otherwise MaxNum contention during table loads causes Sequence Contains no element errors
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Generation happens only while the key is 0. For example, a fresh object gets a
			// generated number, while one already set to 3 keeps 3.
			if(epdisciplinenum == 0)
			{
				// There is no cached MaxNum.  Get one from the database.
				// Set through the property rather than the field so the change tracking marks the
				// key as set.
				epdisciplinenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EPDisciplineNum);
			}
		}

		/// <summary>
		/// Indicates whether or not eplandiscipline uses non-standard key generation.  True means don't use MaxNums.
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
			ColumnDefinition col;
			ColumnDefinition[] coldefs = new ColumnDefinition[4];

			col = new ColumnDefinition("epdisciplinenum", DataType.Integer);
            col.Property = "_epdisciplinenum";
					// The only primary column. It is not an identity, so the value is supplied by
					// SetMaxnumKey or by the caller.
					col.IsPrimary = true;
		col.IsIdentity = false;
		col.MaxNumKey = 616;
			coldefs[0] = col;
			
			// disciplinename is declared Char with length 32; epdisciplinetag below is Char with
			// length 50.
			col = new ColumnDefinition("disciplinename", DataType.Char, 32);
            col.Property = "_disciplinename";
					col.IsPrimary = false;
		col.IsIdentity = false;
		col.MaxNumKey = 0;
			coldefs[1] = col;
			
			col = new ColumnDefinition("flags", DataType.Integer);
            col.Property = "_flags";
					col.IsPrimary = false;
		col.IsIdentity = false;
		col.MaxNumKey = 0;
			coldefs[2] = col;
			
			col = new ColumnDefinition("epdisciplinetag", DataType.Char, 50);
            col.Property = "_epdisciplinetag";
					col.IsPrimary = false;
		col.IsIdentity = false;
		col.MaxNumKey = 0;
			coldefs[3] = col;
			

			// A single index on the key; name and tag are not indexed.
			IndexDefinition[] indexdefs = new IndexDefinition[1];			
			indexdefs[0] = new IndexDefinition("eplandiscipline1",
				new ColumnDefinition[]{coldefs[0]}, DbSpace.Index17);
						// Unique, so each epdisciplinenum can occur in only one row.
						indexdefs[0].IsUnique = true;
				
					
				
			return new TableDefinition ("eplandiscipline", coldefs, indexdefs, DbSpace.Data17, typeof(FenteLor.eplandiscipline), "dranerel");
		}

		public static class Columns 
		{
			/// <summary>
			/// Depends on the outer _tableDef, so first access to Columns triggers the outer static
			/// initializer that builds it.
			/// </summary>
			public static readonly IntegerColumn EPDISCIPLINENUM = DatabaseColumn.Create<IntegerColumn>("epdisciplinenum", _tableDef);
			public static readonly CharColumn DISCIPLINENAME = DatabaseColumn.Create<CharColumn>("disciplinename", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly CharColumn EPDISCIPLINETAG = DatabaseColumn.Create<CharColumn>("epdisciplinetag", _tableDef);
			/// <summary>
			/// The four handles in coldefs order, which InitializeColumns follows as well.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EPDISCIPLINENUM, DISCIPLINENAME, FLAGS, EPDISCIPLINETAG });
		}
		public static class ColumnNames
		{
			public const string EPDISCIPLINENUM = "epdisciplinenum";
			public const string DISCIPLINENAME = "disciplinename";
			public const string FLAGS = "flags";
			public const string EPDISCIPLINETAG = "epdisciplinetag";
		}
	}
}
