/*
 * Maps one row of the rcmglcodexbypass table onto a serializable DataObject whose four columns are
 * all long integers: a key and three other numbers. The static table definition comes from
 * initTableDef when the class is first initialized, and the Columns and ColumnNames nested classes
 * describe the same four columns by object and by name. InitializeColumns binds the mapper
 * straight to the backing fields, while the public properties write through setFieldIfDifferent.
 * SetMaxnumKey gives a new object its key from KeyGenerator when glcodexbypassnum is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
public sealed class rcmglcodexbypass
				: DataObject				{
						
		/// <summary>
		/// Hands back the static definition rather than building a new one, so all instances share
		/// it.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Columns Interface
		private long _glcodexbypassnum;
		private long _rcmtwglcodenum;
		private long _rcmbypasscodenum;
		private long _rcmtwglcodedestnum;
		/// <summary>
		/// Cache for TableName; it stays null until the property is first read.
		/// </summary>
		private static string _tableName;
		
		public long glcodexbypassnum {
			get {
				return _glcodexbypassnum;
			}
			set {
				// The ColumnNames constant passed here must be the name of the column this field
				// maps to, or the change is reported against the wrong column.
				setFieldIfDifferent(ref _glcodexbypassnum, value, ColumnNames.GLCODEXBYPASSNUM);
			}
		}
		
		public long rcmtwglcodenum {
			get {
				return _rcmtwglcodenum;
			}
			set {
				setFieldIfDifferent(ref _rcmtwglcodenum, value, ColumnNames.RCMTWGLCODENUM);
			}
		}
		
		public long rcmbypasscodenum {
			get {
				return _rcmbypasscodenum;
			}
			set {
				setFieldIfDifferent(ref _rcmbypasscodenum, value, ColumnNames.RCMBYPASSCODENUM);
			}
		}
		
		public long rcmtwglcodedestnum {
			get {
				return _rcmtwglcodedestnum;
			}
			set {
				setFieldIfDifferent(ref _rcmtwglcodedestnum, value, ColumnNames.RCMTWGLCODEDESTNUM);
			}
		}
		#endregion

		#region Static Methods
		/// <summary>
		/// Computes typeof(rcmglcodexbypass).Name once and caches it; the result matches the table
		/// name given to TableDefinition below.
		/// </summary>
		public static string TableName
		{
			get 
			{
				if(_tableName == null)
				{
					_tableName = typeof(rcmglcodexbypass).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field goes to the mapper by ref, so loading a row fills the fields directly and
			// skips setFieldIfDifferent.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._glcodexbypassnum, Columns.GLCODEXBYPASSNUM);
				objectMapper.MapColumn(ref this._rcmtwglcodenum, Columns.RCMTWGLCODENUM);
				objectMapper.MapColumn(ref this._rcmbypasscodenum, Columns.RCMBYPASSCODENUM);
				objectMapper.MapColumn(ref this._rcmtwglcodedestnum, Columns.RCMTWGLCODEDESTNUM);
			});
		}
		#endregion

		#region Methods
		public rcmglcodexbypass() : base()
		{
		}
		
		/// <summary>
		/// Must be initialized before Columns uses it; accessing it from Columns runs this class's
		/// static initializer first. As a static field it is shared by all instances and is not
		/// carried in an instance's serialized state.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		public static class Columns
		{
			
			public static readonly IntegerColumn GLCODEXBYPASSNUM = DatabaseColumn.Create<IntegerColumn>("glcodexbypassnum", _tableDef);
			
			public static readonly IntegerColumn RCMTWGLCODENUM = DatabaseColumn.Create<IntegerColumn>("rcmtwglcodenum", _tableDef);
			
			public static readonly IntegerColumn RCMBYPASSCODENUM = DatabaseColumn.Create<IntegerColumn>("rcmbypasscodenum", _tableDef);
			
			public static readonly IntegerColumn RCMTWGLCODEDESTNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwglcodedestnum", _tableDef);
			
			/// <summary>
			/// Gathers the four columns in the same order as the definition's column array.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {GLCODEXBYPASSNUM, RCMTWGLCODENUM, RCMBYPASSCODENUM, RCMTWGLCODEDESTNUM});
		}
		public static class ColumnNames
		{
			
			public const string GLCODEXBYPASSNUM = "glcodexbypassnum";
			
			public const string RCMTWGLCODENUM = "rcmtwglcodenum";
			
			public const string RCMBYPASSCODENUM = "rcmbypasscodenum";
			
			public const string RCMTWGLCODEDESTNUM = "rcmtwglcodedestnum";
		}

		#endregion

		#region Table Definition
		/// <summary>
		/// Column names, the Property strings naming backing fields, and the ColumnNames constants
		/// are separate copies of the same text and must be kept in step by hand.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition _glcodexbypassnum = new ColumnDefinition("glcodexbypassnum", DataType.Integer);
			_glcodexbypassnum.Property = "_glcodexbypassnum";
			// Only the key column is primary, and it is not identity, so its value comes from
			// SetMaxnumKey rather than from the column settings.
			_glcodexbypassnum.IsPrimary = true;
			_glcodexbypassnum.IsIdentity = false;
													_glcodexbypassnum.MaxNumKey = 1213;
															ColumnDefinition _rcmtwglcodenum = new ColumnDefinition("rcmtwglcodenum", DataType.Integer);
			_rcmtwglcodenum.Property = "_rcmtwglcodenum";
			_rcmtwglcodenum.IsPrimary = false;
			_rcmtwglcodenum.IsIdentity = false;
													_rcmtwglcodenum.MaxNumKey = 0;
															ColumnDefinition _rcmbypasscodenum = new ColumnDefinition("rcmbypasscodenum", DataType.Integer);
			_rcmbypasscodenum.Property = "_rcmbypasscodenum";
			_rcmbypasscodenum.IsPrimary = false;
			_rcmbypasscodenum.IsIdentity = false;
													_rcmbypasscodenum.MaxNumKey = 0;
															ColumnDefinition _rcmtwglcodedestnum = new ColumnDefinition("rcmtwglcodedestnum", DataType.Integer);
			_rcmtwglcodedestnum.Property = "_rcmtwglcodedestnum";
			_rcmtwglcodedestnum.IsPrimary = false;
			_rcmtwglcodedestnum.IsIdentity = false;
													_rcmtwglcodedestnum.MaxNumKey = 0;
															
																																							// The only index is unique on the key column alone;
																																							// the other three numbers carry no index.
																																							IndexDefinition _IDX_rcmglcodexbypass1 = new IndexDefinition("rcmglcodexbypass1", new ColumnDefinition[] {_glcodexbypassnum }, DbSpace.DS8);
															_IDX_rcmglcodexbypass1.IsUnique = true;
			return new TableDefinition("rcmglcodexbypass", new ColumnDefinition[] {_glcodexbypassnum, _rcmtwglcodenum, _rcmbypasscodenum, _rcmtwglcodedestnum }, new IndexDefinition[] {_IDX_rcmglcodexbypass1 }, DbSpace.DS8, typeof(rcmglcodexbypass), "dranerel");
		}
		
		#endregion

					
		#region HNAC checking code
		/// <summary>
		/// Fixed at false for every instance.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region Maximum Num Key
    public override void SetMaxnumKey(string dataSourceName)
    {
      // Runs only while the key still holds a long's default of 0. A loaded or explicitly set key
      // such as 7 is left alone, and calling twice does not replace a key already generated.
      if(this.glcodexbypassnum == 0)
      {
        this.glcodexbypassnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementGlCodeXBypassNum);
      }
		
    }
    #endregion

	}

}
