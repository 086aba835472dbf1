/*
 * Maps one row of the amspeaker table to an object. Each public property wraps a private field,
 * and each setter calls setFieldIfDifferent with its column name. initTableDef builds the table
 * layout once into the static _tableDef, which GetTableDefinition returns and against which the
 * Columns objects are created. InitializeColumns then binds each private field by reference to its
 * Columns entry. SetMaxnumKey fills amspeakernum from a key counter only while it is still zero.
 * The same column name strings are written out in the setters, Columns, ColumnNames and
 * initTableDef, so renaming a column means changing each of them.
 */
using System;
using System.Collections.Generic;
using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
[Serializable]
public sealed class amspeaker : DataObject
{
    #region Properties

    /// <summary>
    /// Primary key. A value of 0 means no key has been assigned yet, which is the state
    /// SetMaxnumKey looks for; setting it back to 0 would let the next SetMaxnumKey call give the
    /// row a new number.
    /// </summary>
    public long amspeakernum
    {

        get { return _amspeakernum; }

        set
        {

            // The name string passed here is the same one used for this column in ColumnNames,
            // Columns and initTableDef.
            setFieldIfDifferent(ref _amspeakernum, value, "amspeakernum");
        }
    }
    public string firstname
    {

        get { return _firstname; }

        set
        {

            setFieldIfDifferent(ref _firstname, value, "firstname");
        }
    }
    public string lastname
    {

        get { return _lastname; }

        set
        {

            setFieldIfDifferent(ref _lastname, value, "lastname");
        }
    }
    public string middlename
    {

        get { return _middlename; }

        set
        {

            setFieldIfDifferent(ref _middlename, value, "middlename");
        }
    }
    public string amspeakertitle
    {

        get { return _amspeakertitle; }

        set
        {

            setFieldIfDifferent(ref _amspeakertitle, value, "amspeakertitle");
        }
    }
    public string address1
    {

        get { return _address1; }

        set
        {

            setFieldIfDifferent(ref _address1, value, "address1");
        }
    }
    public string address2
    {

        get { return _address2; }

        set
        {

            setFieldIfDifferent(ref _address2, value, "address2");
        }
    }
    public string city
    {

        get { return _city; }

        set
        {

            setFieldIfDifferent(ref _city, value, "city");
        }
    }
    public string state
    {

        get { return _state; }

        set
        {

            setFieldIfDifferent(ref _state, value, "state");
        }
    }
    public string zipcode
    {

        get { return _zipcode; }

        set
        {

            setFieldIfDifferent(ref _zipcode, value, "zipcode");
        }
    }
    public string emailaddress
    {

        get { return _emailaddress; }

        set
        {

            setFieldIfDifferent(ref _emailaddress, value, "emailaddress");
        }
    }
    public string ward
    {

        get { return _ward; }

        set
        {

            setFieldIfDifferent(ref _ward, value, "ward");
        }
    }
    /// <summary>
    /// Nothing in this class assigns it, so a new object keeps the default date constant until a
    /// caller sets it.
    /// </summary>
    public DateTime datecreated
    {

        get { return _datecreated; }

        set
        {

            setFieldIfDifferent(ref _datecreated, value, "datecreated");
        }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Returns the one shared static definition, so every instance reports the same object instead
    /// of building its own.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
    		return amspeaker._tableDef;
	}

    #endregion

    #region Instance Fields
    /// <summary>
    /// Has no initializer, so a new object starts with key 0, the value SetMaxnumKey treats as
    /// unassigned.
    /// </summary>
    private long _amspeakernum;
    /// <summary>
    /// String fields start at the shared default string constant rather than the language default,
    /// so every text column has a value on a fresh object.
    /// </summary>
    private string _firstname = Default.ONBASE_DEFAULT_STRING;
    private string _lastname = Default.ONBASE_DEFAULT_STRING;
    private string _middlename = Default.ONBASE_DEFAULT_STRING;
    private string _amspeakertitle = Default.ONBASE_DEFAULT_STRING;
    private string _address1 = Default.ONBASE_DEFAULT_STRING;
    private string _address2 = Default.ONBASE_DEFAULT_STRING;
    private string _city = Default.ONBASE_DEFAULT_STRING;
    private string _state = Default.ONBASE_DEFAULT_STRING;
    private string _zipcode = Default.ONBASE_DEFAULT_STRING;
    private string _emailaddress = Default.ONBASE_DEFAULT_STRING;
    private string _ward = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// The date field likewise starts at a shared default constant rather than DateTime's own
    /// default.
    /// </summary>
    private DateTime _datecreated = Default.ONBASE_DEFAULT_DATETIME;
    #endregion

    #region Static Singleton

    /// <summary>
    /// Filled on the first read of TableName. typeof(amspeaker).Name gives "amspeaker", the same
    /// name initTableDef passes to TableDefinition.
    /// </summary>
    private static string _tableName;
    /// <summary>
    /// Set by the static initializer when the class is first used. Columns reads this field, and
    /// that read runs the initializer first, so the column objects are never created against an
    /// unset definition.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
	/// Gets the table name for objects of this type.
	/// </summary>
	public static string TableName { get { if(_tableName == null) { _tableName = typeof(amspeaker).Name; } return _tableName; } }
	#endregion

	#region Column Objects
	/// <summary>
	/// Each column object is looked up by name in _tableDef, so every name here must match one of
	/// the definitions built in initTableDef.
	/// </summary>
	public static class Columns
    {
		/// <summary>
		/// Declared as an IntegerColumn, while its definition in initTableDef uses DataType.Long.
		/// </summary>
		public static readonly IntegerColumn AMSPEAKERNUM = DatabaseColumn.Create<IntegerColumn>("amspeakernum", _tableDef);
        public static readonly CharColumn FIRSTNAME = DatabaseColumn.Create<CharColumn>("firstname", _tableDef);
        public static readonly CharColumn LASTNAME = DatabaseColumn.Create<CharColumn>("lastname", _tableDef);
        public static readonly CharColumn MIDDLENAME = DatabaseColumn.Create<CharColumn>("middlename", _tableDef);
        public static readonly CharColumn AMSPEAKERTITLE = DatabaseColumn.Create<CharColumn>("amspeakertitle", _tableDef);
        public static readonly CharColumn ADDRESS1 = DatabaseColumn.Create<CharColumn>("address1", _tableDef);
        public static readonly CharColumn ADDRESS2 = DatabaseColumn.Create<CharColumn>("address2", _tableDef);
        public static readonly CharColumn CITY = DatabaseColumn.Create<CharColumn>("city", _tableDef);
        public static readonly CharColumn STATE = DatabaseColumn.Create<CharColumn>("state", _tableDef);
        public static readonly CharColumn ZIPCODE = DatabaseColumn.Create<CharColumn>("zipcode", _tableDef);
        public static readonly CharColumn EMAILADDRESS = DatabaseColumn.Create<CharColumn>("emailaddress", _tableDef);
        public static readonly CharColumn WARD = DatabaseColumn.Create<CharColumn>("ward", _tableDef);
        public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>("datecreated", _tableDef);

		/// <summary>
		/// Lists all 13 columns in the same order as the cols array in initTableDef; a new column
		/// has to be added here as well as in the other lists.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { AMSPEAKERNUM, FIRSTNAME, LASTNAME, MIDDLENAME, AMSPEAKERTITLE, ADDRESS1, ADDRESS2, CITY, STATE, ZIPCODE, EMAILADDRESS, WARD, DATECREATED });
    }
	#endregion

    #region Column Names
    /// <summary>
    /// Plain string constants for code that needs a column name as text; they repeat the names used
    /// elsewhere in this class.
    /// </summary>
    public static class ColumnNames
    {
		public const string AMSPEAKERNUM = "amspeakernum";
        public const string FIRSTNAME = "firstname";
        public const string LASTNAME = "lastname";
        public const string MIDDLENAME = "middlename";
        public const string AMSPEAKERTITLE = "amspeakertitle";
        public const string ADDRESS1 = "address1";
        public const string ADDRESS2 = "address2";
        public const string CITY = "city";
        public const string STATE = "state";
        public const string ZIPCODE = "zipcode";
        public const string EMAILADDRESS = "emailaddress";
        public const string WARD = "ward";
        public const string DATECREATED = "datecreated";
    }
	#endregion

	#region Constructors
	/// <summary>
	/// Leaves every field at its initializer value, so the key stays 0 until SetMaxnumKey or a
	/// caller sets it.
	/// </summary>
	public amspeaker()
	{
	}
	#endregion

	#region Mapping and Serialization

    #region Mapping
    /// <summary>
    /// Registers a map action rather than mapping at once. The lambda captures this instance and
    /// passes each backing field by ref, so whoever runs it reads or writes the fields directly
    /// without going through the property setters.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        builder.SetMapAction(objectMapper =>
        {
            objectMapper.MapColumn(ref _amspeakernum, Columns.AMSPEAKERNUM);
            objectMapper.MapColumn(ref _firstname, Columns.FIRSTNAME);
            objectMapper.MapColumn(ref _lastname, Columns.LASTNAME);
            objectMapper.MapColumn(ref _middlename, Columns.MIDDLENAME);
            objectMapper.MapColumn(ref _amspeakertitle, Columns.AMSPEAKERTITLE);
            objectMapper.MapColumn(ref _address1, Columns.ADDRESS1);
            objectMapper.MapColumn(ref _address2, Columns.ADDRESS2);
            objectMapper.MapColumn(ref _city, Columns.CITY);
            objectMapper.MapColumn(ref _state, Columns.STATE);
            objectMapper.MapColumn(ref _zipcode, Columns.ZIPCODE);
            objectMapper.MapColumn(ref _emailaddress, Columns.EMAILADDRESS);
            objectMapper.MapColumn(ref _ward, Columns.WARD);
            objectMapper.MapColumn(ref _datecreated, Columns.DATECREATED);
        });
    }
    #endregion

    #region Key Management
    /// <summary>
    /// Generates the MaxNum key for the current row if necessary.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
        // Only a zero key is replaced, so a row that already holds a key (including a negative
        // one) keeps it. For example, a new amspeaker has 0 and gets a counter value; a second
        // call then finds it nonzero and draws nothing.
        if (this.amspeakernum == 0 )
        {
        	// Draws the next value from the AMSpeakerNum legacy counter in the named data source.
        	// Each call may move that counter on, so calling twice for one row would skip a
        	// number.
            // Goes through the property, so the new key is recorded as a change and saved with the
            // row.
            this.amspeakernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMSpeakerNum);
        }


    }

    /// <summary>
    /// Always returns false for this class.
    /// </summary>
    public override Boolean UseNonStandardKeyGeneration
    {
        get
        {
            return false;        
        }
    }

    #endregion

	#endregion Mapping and Serialization

	/// <summary>
	/// Builds the 13 column definitions in the fixed order the other lists follow. Property holds
	/// the private field name with its underscore, not the public property name. Only the key
	/// column is primary, and no column is marked as an identity column; the key value is set in
	/// code by SetMaxnumKey.
	/// </summary>
	internal static TableDefinition initTableDef()
    {
    	ColumnDefinition[] cols = new ColumnDefinition[13];
        cols[0] = new ColumnDefinition("amspeakernum", DataType.Long); 
        cols[0].Property = "_amspeakernum";
        cols[0].IsPrimary = true;
        cols[0].IsIdentity = false;
        // Only the key column has a nonzero MaxNumKey; every other column uses 0.
        cols[0].MaxNumKey = 837;
        // Text columns are fixed length, with the width as the third argument: 50 here and for the
        // other name fields and ward, 80 for each address line, 200 for city, 100 for state, 10
        // for zipcode and 255 for the email address.
        cols[1] = new ColumnDefinition("firstname", DataType.StringFixedLength, 50); 
        cols[1].Property = "_firstname";
        cols[1].IsPrimary = false;
        cols[1].IsIdentity = false;
        cols[1].MaxNumKey = 0;
        cols[2] = new ColumnDefinition("lastname", DataType.StringFixedLength, 50); 
        cols[2].Property = "_lastname";
        cols[2].IsPrimary = false;
        cols[2].IsIdentity = false;
        cols[2].MaxNumKey = 0;
        cols[3] = new ColumnDefinition("middlename", DataType.StringFixedLength, 50); 
        cols[3].Property = "_middlename";
        cols[3].IsPrimary = false;
        cols[3].IsIdentity = false;
        cols[3].MaxNumKey = 0;
        cols[4] = new ColumnDefinition("amspeakertitle", DataType.StringFixedLength, 50); 
        cols[4].Property = "_amspeakertitle";
        cols[4].IsPrimary = false;
        cols[4].IsIdentity = false;
        cols[4].MaxNumKey = 0;
        cols[5] = new ColumnDefinition("address1", DataType.StringFixedLength, 80); 
        cols[5].Property = "_address1";
        cols[5].IsPrimary = false;
        cols[5].IsIdentity = false;
        cols[5].MaxNumKey = 0;
        cols[6] = new ColumnDefinition("address2", DataType.StringFixedLength, 80); 
        cols[6].Property = "_address2";
        cols[6].IsPrimary = false;
        cols[6].IsIdentity = false;
        cols[6].MaxNumKey = 0;
        cols[7] = new ColumnDefinition("city", DataType.StringFixedLength, 200); 
        cols[7].Property = "_city";
        cols[7].IsPrimary = false;
        cols[7].IsIdentity = false;
        cols[7].MaxNumKey = 0;
        cols[8] = new ColumnDefinition("state", DataType.StringFixedLength, 100); 
        cols[8].Property = "_state";
        cols[8].IsPrimary = false;
        cols[8].IsIdentity = false;
        cols[8].MaxNumKey = 0;
        cols[9] = new ColumnDefinition("zipcode", DataType.StringFixedLength, 10); 
        cols[9].Property = "_zipcode";
        cols[9].IsPrimary = false;
        cols[9].IsIdentity = false;
        cols[9].MaxNumKey = 0;
        cols[10] = new ColumnDefinition("emailaddress", DataType.StringFixedLength, 255); 
        cols[10].Property = "_emailaddress";
        cols[10].IsPrimary = false;
        cols[10].IsIdentity = false;
        cols[10].MaxNumKey = 0;
        cols[11] = new ColumnDefinition("ward", DataType.StringFixedLength, 50); 
        cols[11].Property = "_ward";
        cols[11].IsPrimary = false;
        cols[11].IsIdentity = false;
        cols[11].MaxNumKey = 0;
        // The date column, like the key, takes no length argument.
        cols[12] = new ColumnDefinition("datecreated", DataType.DateTime); 
        cols[12].Property = "_datecreated";
        cols[12].IsPrimary = false;
        cols[12].IsIdentity = false;
        cols[12].MaxNumKey = 0;
        // One index, unique on the key column alone, so two rows cannot share an amspeakernum.
        IndexDefinition[] indexes = new IndexDefinition[1];
        indexes[0] = new IndexDefinition("amspeaker1", new ColumnDefinition[] { cols[0] }, DbSpace.Data); 
        indexes[0].IsUnique = true;
        // The table and its index both go in DbSpace.Data; the type argument ties the definition
        // back to this class.
        return new TableDefinition("amspeaker", cols, indexes, DbSpace.Data, typeof(amspeaker), "dranerel");
    }
}
}
