/*
 * Maps one row of the rcmfwlpanelconstraint table onto a serializable DataObject with a long key,
 * a long panel number and two text column ids. initTableDef builds the table definition once, in a
 * static field. The nested Columns class then creates its typed columns against that definition,
 * and InitializeColumns gives the mapper references to the four backing fields. Property setters
 * send every write through setFieldIfDifferent with the matching ColumnNames constant.
 * SetMaxnumKey fills in the primary key from KeyGenerator only while the key is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
public sealed class rcmfwlpanelconstraint
				: DataObject				{
						
		/// <summary>
		/// Returns the one shared static definition, so every instance reports the same object,
		/// built once by initTableDef.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Columns Interface
		private long _rcmfwlpnlconstnum;
		private long _rcmfwlpanelnum;
		/// <summary>
		/// Text columns start at the library's default string rather than null, so a fresh object
		/// already holds a value in both before any setter runs.
		/// </summary>
		private string _evalcolumnid = Default.ONBASE_DEFAULT_STRING;
		private string _panelcolumnid = Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;
		
		public long rcmfwlpnlconstnum {
			get {
				return _rcmfwlpnlconstnum;
			}
			set {
				// Setters never assign the field directly; they pass the value and the column's
				// name to setFieldIfDifferent, and every setter below follows the same pattern.
				setFieldIfDifferent(ref _rcmfwlpnlconstnum, value, ColumnNames.RCMFWLPNLCONSTNUM);
			}
		}
		
		public long rcmfwlpanelnum {
			get {
				return _rcmfwlpanelnum;
			}
			set {
				setFieldIfDifferent(ref _rcmfwlpanelnum, value, ColumnNames.RCMFWLPANELNUM);
			}
		}
		
		public string evalcolumnid {
			get {
				return this._evalcolumnid;
			}
			set {
				setFieldIfDifferent(ref this._evalcolumnid, value, ColumnNames.EVALCOLUMNID);
			}
		}
		
		public string panelcolumnid {
			get {
				return this._panelcolumnid;
			}
			set {
				setFieldIfDifferent(ref this._panelcolumnid, value, ColumnNames.PANELCOLUMNID);
			}
		}
		#endregion

		#region Static Methods
		/// <summary>
		/// Filled on first read from the class name, which equals the table name passed to
		/// TableDefinition in initTableDef; later reads return the cached string.
		/// </summary>
		public static string TableName
		{
			get 
			{
				if(_tableName == null)
				{
					_tableName = typeof(rcmfwlpanelconstraint).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate captures this and hands over each backing field by ref, so values the
			// mapper writes land in the fields without passing through the property setters.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._rcmfwlpnlconstnum, Columns.RCMFWLPNLCONSTNUM);
				objectMapper.MapColumn(ref this._rcmfwlpanelnum, Columns.RCMFWLPANELNUM);
				objectMapper.MapColumn(ref this._evalcolumnid, Columns.EVALCOLUMNID);
				objectMapper.MapColumn(ref this._panelcolumnid, Columns.PANELCOLUMNID);
			});
		}
		#endregion

		#region Methods
		public rcmfwlpanelconstraint() : base()
		{
		}
		
		/// <summary>
		/// Columns reads this field in its own static initializers; referring to it from the nested
		/// type first runs this class's static initialization, so the definition exists by then.
		/// Being static, it is shared by all instances and not part of each object's serialized
		/// fields.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		public static class Columns
		{
			
			public static readonly IntegerColumn RCMFWLPNLCONSTNUM = DatabaseColumn.Create<IntegerColumn>("rcmfwlpnlconstnum", _tableDef);
			
			public static readonly IntegerColumn RCMFWLPANELNUM = DatabaseColumn.Create<IntegerColumn>("rcmfwlpanelnum", _tableDef);
			
			public static readonly CharColumn EVALCOLUMNID = DatabaseColumn.Create<CharColumn>("evalcolumnid", _tableDef);
			
			public static readonly CharColumn PANELCOLUMNID = DatabaseColumn.Create<CharColumn>("panelcolumnid", _tableDef);
			
			/// <summary>
			/// Lists the four columns in the same order as the column array given to
			/// TableDefinition.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {RCMFWLPNLCONSTNUM, RCMFWLPANELNUM, EVALCOLUMNID, PANELCOLUMNID});
		}
		public static class ColumnNames
		{
			
			public const string RCMFWLPNLCONSTNUM = "rcmfwlpnlconstnum";
			
			public const string RCMFWLPANELNUM = "rcmfwlpanelnum";
			
			public const string EVALCOLUMNID = "evalcolumnid";
			
			public const string PANELCOLUMNID = "panelcolumnid";
		}

		#endregion

		#region Table Definition
		/// <summary>
		/// Each column name is written out here, in Columns and in ColumnNames, and the copies must
		/// stay identical. Property records the backing field's name as plain text, so renaming a
		/// field does not update it.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition _rcmfwlpnlconstnum = new ColumnDefinition("rcmfwlpnlconstnum", DataType.Integer);
			_rcmfwlpnlconstnum.Property = "_rcmfwlpnlconstnum";
			_rcmfwlpnlconstnum.IsPrimary = true;
			_rcmfwlpnlconstnum.IsIdentity = false;
													_rcmfwlpnlconstnum.MaxNumKey = 1291;
															ColumnDefinition _rcmfwlpanelnum = new ColumnDefinition("rcmfwlpanelnum", DataType.Integer);
			_rcmfwlpanelnum.Property = "_rcmfwlpanelnum";
			_rcmfwlpanelnum.IsPrimary = false;
			_rcmfwlpanelnum.IsIdentity = false;
													_rcmfwlpanelnum.MaxNumKey = 0;
															ColumnDefinition _evalcolumnid = new ColumnDefinition("evalcolumnid", DataType.Char, 100);
			_evalcolumnid.Property = "_evalcolumnid";
			_evalcolumnid.IsPrimary = false;
			_evalcolumnid.IsIdentity = false;
													_evalcolumnid.MaxNumKey = 0;
															ColumnDefinition _panelcolumnid = new ColumnDefinition("panelcolumnid", DataType.Char, 100);
			_panelcolumnid.Property = "_panelcolumnid";
			_panelcolumnid.IsPrimary = false;
			_panelcolumnid.IsIdentity = false;
													_panelcolumnid.MaxNumKey = 0;
															
																																							// The single index covers only the key column and is
																																							// marked unique, so no two rows can share a key
																																							// value.
																																							IndexDefinition _IDX_rcmfwlpanelconstraint1 = new IndexDefinition("rcmfwlpanelconstraint1", new ColumnDefinition[] {_rcmfwlpnlconstnum }, DbSpace.DS8);
															_IDX_rcmfwlpanelconstraint1.IsUnique = true;
			return new TableDefinition("rcmfwlpanelconstraint", new ColumnDefinition[] {_rcmfwlpnlconstnum, _rcmfwlpanelnum, _evalcolumnid, _panelcolumnid }, new IndexDefinition[] {_IDX_rcmfwlpanelconstraint1 }, DbSpace.DS8, typeof(rcmfwlpanelconstraint), "dranerel");
		}
		
		#endregion

					
		#region HNAC checking code
		/// <summary>
		/// Returns false for every instance, whatever its state.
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
      // Zero is a long's default, so only an object whose key was never set or loaded gets a new
      // one. For example, a fresh object with key 0 receives a generated key, an object already
      // holding 42 keeps it, and a second call does nothing.
      if(this.rcmfwlpnlconstnum == 0)
      {
        this.rcmfwlpnlconstnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RCMFWLPanelConstraintNum);
      }
		
    }
    #endregion

	}

}
