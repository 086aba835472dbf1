/*
 * Describes the two-column relxrequesttype table for the Meldanix.Data mapper and exposes one row
 * of it as an object. The static initializer builds a single TableDefinition through initTableDef.
 * GetTableDefinition returns that definition, and each Columns entry is created against it.
 * Property setters pass their column name to setFieldIfDifferent, and InitializeColumns binds each
 * backing field to its Columns entry so the mapper can read and write it.
 */
using System;
using Meldanix.Data;
namespace FenteLor   
{
	/// <summary>
	/// Maps one row of the relxrequesttype table; field, column and definition names must stay in
	/// step.
	/// </summary>
	[Serializable]
	public sealed class relxrequesttype: Meldanix.Data.DataObject
	{
		public relxrequesttype() : base()
		{}

		/// <summary>
		/// The column definition allows up to 30 characters; the field starts at the shared default
		/// string rather than null.
		/// </summary>
		private string _requestorrelation = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _roirequesttypenum = 0;
		/// <summary>
		/// Cached class name; it stays null until TableName is first read.
		/// </summary>
		private static string _tableName = null;


		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long roirequesttypenum
		{
			get
			{
				return _roirequesttypenum;
			}
			set
			{
				// The string passed here must equal the column name, as
				// ColumnNames.ROIREQUESTTYPENUM does.
				setFieldIfDifferent<long>(ref _roirequesttypenum, value, "roirequesttypenum");
			}
		}

		public string requestorrelation
		{
			get
			{
				return _requestorrelation;
			}
			set
			{
				setFieldIfDifferent<string>(ref _requestorrelation, value, "requestorrelation");
			}
		}

		public static string TableName
		{
			get
			{ 
				if (_tableName == null) 
                { 
                    // Taken from the class name, so it matches the literal table name in
                    // initTableDef only while the two stay equal.
                    _tableName = typeof(relxrequesttype).Name;
                    
                }
                
                return _tableName; 
			}
		}


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _roirequesttypenum, Columns.ROIREQUESTTYPENUM);
				objectMapper.MapColumn(ref _requestorrelation, Columns.REQUESTORRELATION);
			});
		}

		
		/// <summary>
		/// Empty, as neither column sets MaxNumKey and UseNonStandardKeyGeneration returns false.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName)
		{
		}


	public static class Columns 
	{
		public static readonly IntegerColumn ROIREQUESTTYPENUM = DatabaseColumn.Create<IntegerColumn>("roirequesttypenum", _tableDef);

		public static readonly CharColumn REQUESTORRELATION = DatabaseColumn.Create<CharColumn>("requestorrelation", _tableDef);
		/// <summary>
		/// All lists both columns; any new column must be added here as well.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ROIREQUESTTYPENUM, REQUESTORRELATION });
	}
	public static class ColumnNames
	{
		public const String ROIREQUESTTYPENUM = "roirequesttypenum";
		public const String REQUESTORRELATION = "requestorrelation";
	}
public override bool UseNonStandardKeyGeneration
{
    get { return false; }
}

[NonSerializedAttribute()]
static TableDefinition _tableDef = initTableDef();
internal static TableDefinition initTableDef()
{
    ColumnDefinition[] columns = new ColumnDefinition[]
    {
        new ColumnDefinition("roirequesttypenum", DataType.Integer)
        {
            // Names the private backing field as text, so renaming the field requires changing
            // this string.
            Property = "_roirequesttypenum",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
        },
        new ColumnDefinition("requestorrelation", DataType.Char, 30)
        {
            Property = "_requestorrelation",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0
        }
    };

    // Unlike the other two tables, this index sets no IsUnique and sits in TEMPSPACE, so repeated
    // roirequesttypenum values are not rejected by it.
    IndexDefinition[] indexes = new IndexDefinition[]
    {
        new IndexDefinition("relxrequesttype1", new ColumnDefinition[]
        {
            columns[0]
        }, DbSpace.TEMPSPACE)
    };

    // The table is also placed in TEMPSPACE, unlike the BINARYINDEX tables.
    return new TableDefinition("relxrequesttype", columns, indexes, DbSpace.TEMPSPACE, typeof(relxrequesttype), "dranerel");
}

	}
}
