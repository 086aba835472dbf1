/*
 * Maps one row of the fcmjournalentryline table onto a serializable object with nine typed fields.
 * Each property setter hands its backing field, the new value and the column name to
 * setFieldIfDifferent. The static initTableDef builds the table definition once, when the type
 * initializes. The nested Columns class then creates its typed column objects against that
 * definition, and InitializeColumns binds each private field to one of those columns. SetMaxnumKey
 * fills in the primary key from the key generator only while that key is still zero.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{

[ Serializable ]
#pragma warning disable 0618
public sealed class fcmjournalentryline : DataObject
#pragma warning restore 0618
{
/// <summary>
/// Every instance returns the same static definition, so the schema exists once per type and never
/// once per row.
/// </summary>
protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }
#region Data Properties

private long _fcjelinenum;
public long fcjelinenum
{
	get { return _fcjelinenum; }
	// The string passed here must match ColumnNames.FCJELINENUM. The setters all follow this
	// pattern, passing the field by reference with its column name.
	set { setFieldIfDifferent(ref _fcjelinenum, value, "fcjelinenum"); }
}

/// <summary>
/// Both string fields start at the shared Common.Default value rather than at the language default
/// of null.
/// </summary>
private string _fcaccountcode = Common.Default.ONBASE_DEFAULT_STRING;
public string fcaccountcode
{
	get { return _fcaccountcode; }
	set { setFieldIfDifferent(ref _fcaccountcode, value, "fcaccountcode"); }
}

private string _fcdescription = Common.Default.ONBASE_DEFAULT_STRING;
public string fcdescription
{
	get { return _fcdescription; }
	set { setFieldIfDifferent(ref _fcdescription, value, "fcdescription"); }
}

private decimal _fcdebitamount;
public decimal fcdebitamount
{
	get { return _fcdebitamount; }
	set { setFieldIfDifferent(ref _fcdebitamount, value, "fcdebitamount"); }
}

private long _fcjournalentrynum;
public long fcjournalentrynum
{
	get { return _fcjournalentrynum; }
	set { setFieldIfDifferent(ref _fcjournalentrynum, value, "fcjournalentrynum"); }
}

private long _seqnum;
public long seqnum
{
	get { return _seqnum; }
	set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
}

private decimal _fccreditamount;
public decimal fccreditamount
{
	get { return _fccreditamount; }
	set { setFieldIfDifferent(ref _fccreditamount, value, "fccreditamount"); }
}

/// <summary>
/// Stored as a plain Integer column. No bit meanings are defined in this class.
/// </summary>
private long _flags;
public long flags
{
	get { return _flags; }
	set { setFieldIfDifferent(ref _flags, value, "flags"); }
}

private long _fcaccountnum;
public long fcaccountnum
{
	get { return _fcaccountnum; }
	set { setFieldIfDifferent(ref _fcaccountnum, value, "fcaccountnum"); }
}
#endregion Data Properties

#region DataObject members

#region Table Meta 

private static string _tableName = null;
public static string TableName
{
	get
	{ 
		if (_tableName == null)
			_tableName = typeof(fcmjournalentryline).Name;
		return _tableName;
	}
}

/// <summary>
/// The map action pairs every private field, by reference, with its column object. The nine
/// MapColumn calls line up with the nine ColumnDefinitions in initTableDef, so adding a field means
/// adding it in both places and in Columns.
/// </summary>
protected override void InitializeColumns(DatabaseColumnBuilder builder)
{
	builder.SetMapAction(objectMapper =>
	{
        objectMapper.MapColumn(ref _fcjelinenum, fcmjournalentryline.Columns.FCJELINENUM);
        objectMapper.MapColumn(ref _fcaccountcode, fcmjournalentryline.Columns.FCACCOUNTCODE);
        objectMapper.MapColumn(ref _fcdescription, fcmjournalentryline.Columns.FCDESCRIPTION);
        objectMapper.MapColumn(ref _fcdebitamount, fcmjournalentryline.Columns.FCDEBITAMOUNT);
        objectMapper.MapColumn(ref _fcjournalentrynum, fcmjournalentryline.Columns.FCJOURNALENTRYNUM);
        objectMapper.MapColumn(ref _seqnum, fcmjournalentryline.Columns.SEQNUM);
        objectMapper.MapColumn(ref _fccreditamount, fcmjournalentryline.Columns.FCCREDITAMOUNT);
        objectMapper.MapColumn(ref _flags, fcmjournalentryline.Columns.FLAGS);
        objectMapper.MapColumn(ref _fcaccountnum, fcmjournalentryline.Columns.FCACCOUNTNUM);
	});
}

/// <summary>
/// Static field initializers run in text order when the type initializes, so this is built before
/// any instance exists. initTableDef must not touch Columns: Columns reads _tableDef in its own
/// initializers and would see it still null.
/// </summary>
[ NonSerialized ]
private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

/// <summary>Helper class for referring to fcmjournalentrylines columns</summary>
public static class Columns
{
        /// <summary>
        /// The first access to Columns runs these initializers, and those read
        /// fcmjournalentryline._tableDef. That read forces the outer class to initialize first, so
        /// each column is created against a finished definition.
        /// </summary>
        public static readonly Meldanix.Data.IntegerColumn FCJELINENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FCJELINENUM, _tableDef);
        public static readonly Meldanix.Data.CharColumn FCACCOUNTCODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.FCACCOUNTCODE, _tableDef);
        public static readonly Meldanix.Data.CharColumn FCDESCRIPTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.FCDESCRIPTION, _tableDef);
        public static readonly Meldanix.Data.CurrencyColumn FCDEBITAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>(ColumnNames.FCDEBITAMOUNT, _tableDef);
        public static readonly Meldanix.Data.IntegerColumn FCJOURNALENTRYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FCJOURNALENTRYNUM, _tableDef);
        public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
        public static readonly Meldanix.Data.CurrencyColumn FCCREDITAMOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CurrencyColumn>(ColumnNames.FCCREDITAMOUNT, _tableDef);
        public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);
        public static readonly Meldanix.Data.IntegerColumn FCACCOUNTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FCACCOUNTNUM, _tableDef);
        /// <summary>
        /// All lists the nine columns in the same order as _columnDefs in initTableDef.
        /// </summary>
        public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { FCJELINENUM, FCACCOUNTCODE, FCDESCRIPTION, FCDEBITAMOUNT, FCJOURNALENTRYNUM, SEQNUM, FCCREDITAMOUNT, FLAGS, FCACCOUNTNUM });
}

/// <summary>Helper class for referring to fcmjournalentrylines columns by name</summary>
public static class ColumnNames
{
        /// <summary>
        /// These strings must match the names given to the ColumnDefinitions and the names passed
        /// to setFieldIfDifferent.
        /// </summary>
        public const string FCJELINENUM = "fcjelinenum";
        public const string FCACCOUNTCODE = "fcaccountcode";
        public const string FCDESCRIPTION = "fcdescription";
        public const string FCDEBITAMOUNT = "fcdebitamount";
        public const string FCJOURNALENTRYNUM = "fcjournalentrynum";
        public const string SEQNUM = "seqnum";
        public const string FCCREDITAMOUNT = "fccreditamount";
        public const string FLAGS = "flags";
        public const string FCACCOUNTNUM = "fcaccountnum";
}
#endregion Table Meta 
/// <summary>
/// For example, a new line still holding 0 gets a key from GenerateLegacyKey for the given data
/// source. A line that already holds 42 keeps 42, so calling this again never replaces an assigned
/// key.
/// </summary>
public override void SetMaxnumKey( string dataSourceName )
{
	if ( fcjelinenum == 0 ) 
	{
	// Assigning through the property, not the field, sends the new key through setFieldIfDifferent
	// like any other change.
	fcjelinenum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.FCJELineNum );

	}
}

public override bool UseNonStandardKeyGeneration { get { return false; } }
#endregion DataObject members

        /// <summary>defines fcmjournalentrylines in dataBase</summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Column definitions 
            Meldanix.Data.ColumnDefinition _fcjelinenumCol = new Meldanix.Data.ColumnDefinition( "fcjelinenum", Meldanix.Data.DataType.Integer );
            // Property names the private backing field as a string, so renaming _fcjelinenum also
            // requires changing this literal. The same holds for every column below.
            _fcjelinenumCol.Property = "_fcjelinenum";
            _fcjelinenumCol.IsPrimary = true;
            _fcjelinenumCol.IsIdentity = false;
            // Only the key column carries a nonzero MaxNumKey; every other column sets 0.
            _fcjelinenumCol.MaxNumKey = 568;

            Meldanix.Data.ColumnDefinition _fcaccountcodeCol = new Meldanix.Data.ColumnDefinition( "fcaccountcode", Meldanix.Data.DataType.Char, 50L );
            _fcaccountcodeCol.Property = "_fcaccountcode";
            _fcaccountcodeCol.IsPrimary = false;
            _fcaccountcodeCol.IsIdentity = false;
            _fcaccountcodeCol.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition _fcdescriptionCol = new Meldanix.Data.ColumnDefinition( "fcdescription", Meldanix.Data.DataType.Char, 100L );
            _fcdescriptionCol.Property = "_fcdescription";
            _fcdescriptionCol.IsPrimary = false;
            _fcdescriptionCol.IsIdentity = false;
            _fcdescriptionCol.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition _fcdebitamountCol = new Meldanix.Data.ColumnDefinition( "fcdebitamount", Meldanix.Data.DataType.Currency );
            _fcdebitamountCol.Property = "_fcdebitamount";
            _fcdebitamountCol.IsPrimary = false;
            _fcdebitamountCol.IsIdentity = false;
            _fcdebitamountCol.MaxNumKey = 0;

            // This is the same column object later placed in index 2, so the index refers to the
            // definition itself and not to a copy of its name.
            Meldanix.Data.ColumnDefinition _fcjournalentrynumCol = new Meldanix.Data.ColumnDefinition( "fcjournalentrynum", Meldanix.Data.DataType.Integer );
            _fcjournalentrynumCol.Property = "_fcjournalentrynum";
            _fcjournalentrynumCol.IsPrimary = false;
            _fcjournalentrynumCol.IsIdentity = false;
            _fcjournalentrynumCol.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition _seqnumCol = new Meldanix.Data.ColumnDefinition( "seqnum", Meldanix.Data.DataType.Integer );
            _seqnumCol.Property = "_seqnum";
            _seqnumCol.IsPrimary = false;
            _seqnumCol.IsIdentity = false;
            _seqnumCol.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition _fccreditamountCol = new Meldanix.Data.ColumnDefinition( "fccreditamount", Meldanix.Data.DataType.Currency );
            _fccreditamountCol.Property = "_fccreditamount";
            _fccreditamountCol.IsPrimary = false;
            _fccreditamountCol.IsIdentity = false;
            _fccreditamountCol.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition _flagsCol = new Meldanix.Data.ColumnDefinition( "flags", Meldanix.Data.DataType.Integer );
            _flagsCol.Property = "_flags";
            _flagsCol.IsPrimary = false;
            _flagsCol.IsIdentity = false;
            _flagsCol.MaxNumKey = 0;

            Meldanix.Data.ColumnDefinition _fcaccountnumCol = new Meldanix.Data.ColumnDefinition( "fcaccountnum", Meldanix.Data.DataType.Integer );
            _fcaccountnumCol.Property = "_fcaccountnum";
            _fcaccountnumCol.IsPrimary = false;
            _fcaccountnumCol.IsIdentity = false;
            _fcaccountnumCol.MaxNumKey = 0;

            // Column list
            Meldanix.Data.ColumnDefinition[] _columnDefs = new Meldanix.Data.ColumnDefinition[] { _fcjelinenumCol, _fcaccountcodeCol, _fcdescriptionCol, _fcdebitamountCol, _fcjournalentrynumCol, _seqnumCol, _fccreditamountCol, _flagsCol, _fcaccountnumCol };

            // Index definitions
            Meldanix.Data.IndexDefinition _fcmjournalentrylineidx1 = new Meldanix.Data.IndexDefinition( "fcmjournalentryline1", new Meldanix.Data.ColumnDefinition[] {  _fcjelinenumCol }, DbSpace.Definitions );
            // Index 1 covers only the primary key column and is the one index marked unique.
            _fcmjournalentrylineidx1.IsUnique = true;

            // A composite index on journal entry number then sequence number, in that column
            // order. It is placed in the same DbSpace as the table.
            Meldanix.Data.IndexDefinition _fcmjournalentrylineidx2 = new Meldanix.Data.IndexDefinition( "fcmjournalentryline2", new Meldanix.Data.ColumnDefinition[] { _fcjournalentrynumCol, _seqnumCol }, DbSpace.Definitions );

            // Index 1 comes first in the list, ahead of the composite index.
            Meldanix.Data.IndexDefinition[] _indexDefs = new Meldanix.Data.IndexDefinition[] { _fcmjournalentrylineidx1, _fcmjournalentrylineidx2 };

            // The table name matches TableName and ColumnNames. The type argument ties the
            // definition back to this class, and the column and index arrays are handed over in
            // the order built above.
            return new TableDefinition( "fcmjournalentryline", _columnDefs, _indexDefs, DbSpace.Definitions, typeof( fcmjournalentryline ), "dranerel" );
        }

		}
}
