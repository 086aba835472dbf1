/*
 * Describes one row of the ruletable table in the dranerel schema as a Meldanix data object with
 * 28 columns: 10 character columns and 18 long-integer columns, the first of which is the primary
 * key. A static TableDefinition is built by initTableDef when the type initializes. The Columns
 * handles are created against that definition, and GetTableDefinition hands the same definition to
 * the base class. Public properties write through setFieldIfDifferent, while InitializeColumns
 * binds the same backing fields by reference for the mapper. SetMaxnumKey fills in rulenum from a
 * legacy key sequence, but only while it is still zero.
 */
using System;
using System.IO;
using System.ComponentModel;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
   /// <summary>
   /// Maps one row of the ruletable table. Each column has a backing field, a change-tracked
   /// property, an entry in Columns and ColumnNames, a mapping in InitializeColumns and a
   /// ColumnDefinition in initTableDef; adding or renaming a column means touching all six in step.
   /// </summary>
   [Serializable]
   public sealed class ruletable : Meldanix.Data.DataObject
   {
      /// <summary>
      /// Returns the shared static definition built once per type, so every instance describes the
      /// same table.
      /// </summary>
      protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
      {
         // _tableDef is set by a static field initializer, which runs before any instance
         // constructor. If initTableDef threw, the type would fail to initialize, so no instance
         // would exist to reach this line.
         return _tableDef;
      }
      
      /// <summary>
      /// Typed column handles for building queries. They are created against _tableDef, so
      /// _tableDef must already be set when this nested class initializes.
      /// </summary>
      public static class Columns
      {
         /// <summary>
         /// Each handle's class follows the DataType given in initTableDef. LongInteger columns get
         /// an IntegerColumn and Char columns get a CharColumn, so a column whose type changes
         /// there needs its handle type changed here.
         /// </summary>
         public static readonly Meldanix.Data.IntegerColumn RULENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.RULENUM, _tableDef);
         public static readonly Meldanix.Data.CharColumn RULENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.RULENAME, _tableDef);
         public static readonly Meldanix.Data.IntegerColumn AFFIRMBUTTON = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.AFFIRMBUTTON, _tableDef);
         public static readonly Meldanix.Data.IntegerColumn ANSWERKEYTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ANSWERKEYTYPE, _tableDef);
         public static readonly Meldanix.Data.IntegerColumn KEYOPERATOR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.KEYOPERATOR, _tableDef);
         /// <summary>
         /// The three button text handles are CharColumn because their definitions are Char with
         /// width 24.
         /// </summary>
         public static readonly Meldanix.Data.CharColumn BUTTON1TEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.BUTTON1TEXT, _tableDef);
         public static readonly Meldanix.Data.CharColumn BUTTON2TEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.BUTTON2TEXT, _tableDef);
         public static readonly Meldanix.Data.CharColumn BUTTON3TEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.BUTTON3TEXT, _tableDef);
         public static readonly Meldanix.Data.IntegerColumn DEFAULTBUTTON = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.DEFAULTBUTTON, _tableDef);
         public static readonly Meldanix.Data.IntegerColumn FAILACTIONLISTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FAILACTIONLISTNUM, _tableDef);
         public static readonly Meldanix.Data.IntegerColumn SUCCACTIONLISTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SUCCACTIONLISTNUM, _tableDef);
         public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);
         public static readonly Meldanix.Data.IntegerColumn NOTETYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.NOTETYPENUM, _tableDef);
         public static readonly Meldanix.Data.IntegerColumn OVERRIDEKEYTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.OVERRIDEKEYTYPE, _tableDef);
         public static readonly Meldanix.Data.IntegerColumn OVERRIDEUSERGROUP = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.OVERRIDEUSERGROUP, _tableDef);
         /// <summary>
         /// questiontext is the widest character column, at 255.
         /// </summary>
         public static readonly Meldanix.Data.CharColumn QUESTIONTEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.QUESTIONTEXT, _tableDef);
         public static readonly Meldanix.Data.CharColumn RULEDESC = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.RULEDESC, _tableDef);
         public static readonly Meldanix.Data.CharColumn RULEHELP = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.RULEHELP, _tableDef);
         public static readonly Meldanix.Data.IntegerColumn RULETYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.RULETYPE, _tableDef);
         public static readonly Meldanix.Data.IntegerColumn STATENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.STATENUM, _tableDef);
         public static readonly Meldanix.Data.IntegerColumn SCOPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SCOPE, _tableDef);
         public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);
         /// <summary>
         /// dllname and functionname on the next line are Char columns of width 30 each.
         /// </summary>
         public static readonly Meldanix.Data.CharColumn DLLNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.DLLNAME, _tableDef);
         public static readonly Meldanix.Data.CharColumn FUNCTIONNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.FUNCTIONNAME, _tableDef);
         public static readonly Meldanix.Data.CharColumn ADDINTYPEID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.ADDINTYPEID, _tableDef);
         public static readonly Meldanix.Data.IntegerColumn WFCONTENTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.WFCONTENTTYPE, _tableDef);
         public static readonly Meldanix.Data.IntegerColumn CONFIGVERSION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.CONFIGVERSION, _tableDef);
         /// <summary>
         /// SUBSCOPE is the last handle. C# runs static initializers in textual order, so All below
         /// must stay after every handle, or it would capture a null entry for any handle declared
         /// after it.
         /// </summary>
         public static readonly Meldanix.Data.IntegerColumn SUBSCOPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SUBSCOPE, _tableDef);
         /// <summary>
         /// Lists every column in declaration order. A new column must be appended here too, or it
         /// is left out of anything that works from All.
         /// </summary>
         public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RULENUM, RULENAME, AFFIRMBUTTON, ANSWERKEYTYPE, KEYOPERATOR, BUTTON1TEXT, BUTTON2TEXT, BUTTON3TEXT, DEFAULTBUTTON, FAILACTIONLISTNUM, SUCCACTIONLISTNUM, ITEMTYPENUM, NOTETYPENUM, OVERRIDEKEYTYPE, OVERRIDEUSERGROUP, QUESTIONTEXT, RULEDESC, RULEHELP, RULETYPE, STATENUM, SCOPE, FLAGS, DLLNAME, FUNCTIONNAME, ADDINTYPEID, WFCONTENTTYPE, CONFIGVERSION, SUBSCOPE });
      }
      
      /// <summary>
      /// Database column names. These strings must match the names given to the ColumnDefinitions
      /// in initTableDef.
      /// </summary>
      public static class ColumnNames
      {
         /// <summary>
         /// These are const, so C# copies their values into any code that uses them at compile
         /// time. Changing a value means recompiling that code as well.
         /// </summary>
         public const string RULENUM = "rulenum";
         public const string RULENAME = "rulename";
         public const string AFFIRMBUTTON = "affirmbutton";
         public const string ANSWERKEYTYPE = "answerkeytype";
         public const string KEYOPERATOR = "keyoperator";
         /// <summary>
         /// Each constant's value is its own name in lower case, so BUTTON1TEXT maps to
         /// "button1text". The same text is used for the property name and for the name passed to
         /// setFieldIfDifferent.
         /// </summary>
         public const string BUTTON1TEXT = "button1text";
         public const string BUTTON2TEXT = "button2text";
         public const string BUTTON3TEXT = "button3text";
         public const string DEFAULTBUTTON = "defaultbutton";
         public const string FAILACTIONLISTNUM = "failactionlistnum";
         public const string SUCCACTIONLISTNUM = "succactionlistnum";
         public const string ITEMTYPENUM = "itemtypenum";
         public const string NOTETYPENUM = "notetypenum";
         public const string OVERRIDEKEYTYPE = "overridekeytype";
         public const string OVERRIDEUSERGROUP = "overrideusergroup";
         public const string QUESTIONTEXT = "questiontext";
         public const string RULEDESC = "ruledesc";
         public const string RULEHELP = "rulehelp";
         public const string RULETYPE = "ruletype";
         public const string STATENUM = "statenum";
         public const string SCOPE = "scope";
         public const string FLAGS = "flags";
         /// <summary>
         /// Same rule as above: DLLNAME becomes "dllname", which is also the literal given to
         /// columns[22] in initTableDef.
         /// </summary>
         public const string DLLNAME = "dllname";
         public const string FUNCTIONNAME = "functionname";
         public const string ADDINTYPEID = "addintypeid";
         public const string WFCONTENTTYPE = "wfcontenttype";
         public const string CONFIGVERSION = "configversion";
         /// <summary>
         /// SUBSCOPE is the last name and pairs with columns[27], the last slot of the 28-entry
         /// definition array.
         /// </summary>
         public const string SUBSCOPE = "subscope";
      }
      
      
      #region Properties
      
      /// <summary>
      /// Primary key. Zero means no key has been assigned yet, and SetMaxnumKey then draws a new
      /// one.
      /// </summary>
      public long rulenum
      {
          // Every setter goes through setFieldIfDifferent, so assigning the value a field already
          // holds does not count as a change.
          set { base.setFieldIfDifferent(ref _rulenum, value, "rulenum"); }
        // The getter returns the field as it stands, so after a row is read through the mapping in
        // InitializeColumns this shows the stored key.
        get { return _rulenum; }
      }
      
      /// <summary>
      /// The third argument to setFieldIfDifferent is the property's own name, the same text as
      /// ColumnNames.RULENAME. Every setter below follows this pattern, so a copied setter must
      /// have this string changed too.
      /// </summary>
      public string rulename
      {
          set { base.setFieldIfDifferent(ref _rulename, value, "rulename"); }
        get { return _rulename; }
      }
      
      public long affirmbutton
      {
          set { base.setFieldIfDifferent(ref _affirmbutton, value, "affirmbutton"); }
        get { return _affirmbutton; }
      }
      
      public long answerkeytype
      {
          set { base.setFieldIfDifferent(ref _answerkeytype, value, "answerkeytype"); }
        get { return _answerkeytype; }
      }
      
      public long keyoperator
      {
          set { base.setFieldIfDifferent(ref _keyoperator, value, "keyoperator"); }
        get { return _keyoperator; }
      }
      
      /// <summary>
      /// The button text properties all hold strings limited to 24 characters by their column
      /// definitions. The property accepts longer values without checking.
      /// </summary>
      public string button1text
      {
          set { base.setFieldIfDifferent(ref _button1text, value, "button1text"); }
        get { return _button1text; }
      }
      
      public string button2text
      {
          set { base.setFieldIfDifferent(ref _button2text, value, "button2text"); }
        get { return _button2text; }
      }
      
      public string button3text
      {
          set { base.setFieldIfDifferent(ref _button3text, value, "button3text"); }
        get { return _button3text; }
      }
      
      public long defaultbutton
      {
          set { base.setFieldIfDifferent(ref _defaultbutton, value, "defaultbutton"); }
        get { return _defaultbutton; }
      }
      
      public long failactionlistnum
      {
          set { base.setFieldIfDifferent(ref _failactionlistnum, value, "failactionlistnum"); }
        get { return _failactionlistnum; }
      }
      
      public long succactionlistnum
      {
          set { base.setFieldIfDifferent(ref _succactionlistnum, value, "succactionlistnum"); }
        get { return _succactionlistnum; }
      }
      
      public long itemtypenum
      {
          set { base.setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
        get { return _itemtypenum; }
      }
      
      public long notetypenum
      {
          set { base.setFieldIfDifferent(ref _notetypenum, value, "notetypenum"); }
        get { return _notetypenum; }
      }
      
      public long overridekeytype
      {
          set { base.setFieldIfDifferent(ref _overridekeytype, value, "overridekeytype"); }
        get { return _overridekeytype; }
      }
      
      public long overrideusergroup
      {
          set { base.setFieldIfDifferent(ref _overrideusergroup, value, "overrideusergroup"); }
        get { return _overrideusergroup; }
      }
      
      /// <summary>
      /// questiontext allows up to 255 characters in its column, the largest width in this table.
      /// </summary>
      public string questiontext
      {
          set { base.setFieldIfDifferent(ref _questiontext, value, "questiontext"); }
        get { return _questiontext; }
      }
      
      public string ruledesc
      {
          set { base.setFieldIfDifferent(ref _ruledesc, value, "ruledesc"); }
        get { return _ruledesc; }
      }
      
      public string rulehelp
      {
          set { base.setFieldIfDifferent(ref _rulehelp, value, "rulehelp"); }
        get { return _rulehelp; }
      }
      
      public long ruletype
      {
          set { base.setFieldIfDifferent(ref _ruletype, value, "ruletype"); }
        get { return _ruletype; }
      }
      
      public long statenum
      {
          set { base.setFieldIfDifferent(ref _statenum, value, "statenum"); }
        get { return _statenum; }
      }
      
      public long scope
      {
          set { base.setFieldIfDifferent(ref _scope, value, "scope"); }
        get { return _scope; }
      }
      
      public long flags
      {
          set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
        get { return _flags; }
      }
      
      public string dllname
      {
          set { base.setFieldIfDifferent(ref _dllname, value, "dllname"); }
        get { return _dllname; }
      }
      
      public string functionname
      {
          set { base.setFieldIfDifferent(ref _functionname, value, "functionname"); }
        get { return _functionname; }
      }
      
      /// <summary>
      /// addintypeid is stored as a Char column of width 40 even though its name suggests an
      /// identifier. It is still handled as a plain string.
      /// </summary>
      public string addintypeid
      {
          set { base.setFieldIfDifferent(ref _addintypeid, value, "addintypeid"); }
        get { return _addintypeid; }
      }
      
      public long wfcontenttype
      {
          set { base.setFieldIfDifferent(ref _wfcontenttype, value, "wfcontenttype"); }
        get { return _wfcontenttype; }
      }
      
      public long configversion
      {
          set { base.setFieldIfDifferent(ref _configversion, value, "configversion"); }
        get { return _configversion; }
      }
      
      public long subscope
      {
          set { base.setFieldIfDifferent(ref _subscope, value, "subscope"); }
        get { return _subscope; }
      }
      
      #endregion
      
      #region Fields

      /// <summary>
      /// Static, so it is not part of serialized instance state. Its initializer runs before the
      /// static constructor finishes, so Columns can read it.
      /// </summary>
      [NonSerialized]
      private static TableDefinition _tableDef = initTableDef();
      
      /// <summary>
      /// SetMaxnumKey reads this value through the rulenum property. InitializeColumns binds it by
      /// reference, so a row read from the database replaces the initial zero.
      /// </summary>
      private long _rulenum;
      
      /// <summary>
      /// String fields start at the shared default string rather than null. Long fields start at
      /// zero, which for rulenum means no key has been assigned.
      /// </summary>
      private string _rulename = Default.ONBASE_DEFAULT_STRING;
      
      /// <summary>
      /// The long fields have no initializer and start at zero, which the property getters return
      /// until a row is loaded or a setter runs.
      /// </summary>
      private long _affirmbutton;
      
      private long _answerkeytype;
      
      private long _keyoperator;
      
      private string _button1text = Default.ONBASE_DEFAULT_STRING;
      
      private string _button2text = Default.ONBASE_DEFAULT_STRING;
      
      private string _button3text = Default.ONBASE_DEFAULT_STRING;
      
      private long _defaultbutton;
      
      private long _failactionlistnum;
      
      private long _succactionlistnum;
      
      private long _itemtypenum;
      
      private long _notetypenum;
      
      private long _overridekeytype;
      
      private long _overrideusergroup;
      
      private string _questiontext = Default.ONBASE_DEFAULT_STRING;
      
      private string _ruledesc = Default.ONBASE_DEFAULT_STRING;
      
      private string _rulehelp = Default.ONBASE_DEFAULT_STRING;
      
      private long _ruletype;
      
      private long _statenum;
      
      private long _scope;
      
      private long _flags;
      
      private string _dllname = Default.ONBASE_DEFAULT_STRING;
      
      private string _functionname = Default.ONBASE_DEFAULT_STRING;
      
      private string _addintypeid = Default.ONBASE_DEFAULT_STRING;
      
      private long _wfcontenttype;
      
      private long _configversion;
      
      private long _subscope;
      
      #endregion
      
      #region Constructors
      
      /// <summary>
      /// The body is empty, so a new instance has only its field initializers applied. Every string
      /// holds the shared default, every long is zero, and rulenum stays zero until a setter or
      /// SetMaxnumKey changes it.
      /// </summary>
      public ruletable()
      {
      }
      
      #endregion

      /// <summary>
      /// Cached on first read. The value is the class name, which matches the physical table name
      /// given in initTableDef.
      /// </summary>
      private static string _tableName;
      /// <summary>
      /// This is a static property, so callers can get the table name without creating an instance.
      /// </summary>
      public static string TableName
      {
          get
          {
              // An unsynchronized lazy init. A race only writes the same value twice.
              if(_tableName == null)
              {
                  // typeof(...).Name gives the simple type name without its namespace, so the
                  // cached value is "ruletable" and not "FenteLor.ruletable". Renaming the class
                  // would change this value but not the literal passed to the TableDefinition.
                  _tableName = typeof(ruletable).Name;
              }
              // After the first call this returns the cached string without repeating the type
              // lookup.
              return _tableName;
          }
      }

      /// <summary>
      /// Binds each backing field to its column by reference, so reads and writes go straight to
      /// the fields without passing through the tracked setters.
      /// </summary>
      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         // The lambda refers to instance fields by ref, so it captures this instance. Its use of
         // Columns makes the Columns class initialize, and that relies on _tableDef having been
         // set first.
         builder.SetMapAction(objectMapper =>
         {
            // The key field and its IntegerColumn handle line up with columns[0], a LongInteger
            // primary key. The field type long has to agree with that handle type.
            objectMapper.MapColumn(ref _rulenum, Columns.RULENUM);
            objectMapper.MapColumn(ref _rulename, Columns.RULENAME);
            objectMapper.MapColumn(ref _affirmbutton, Columns.AFFIRMBUTTON);
            objectMapper.MapColumn(ref _answerkeytype, Columns.ANSWERKEYTYPE);
            objectMapper.MapColumn(ref _keyoperator, Columns.KEYOPERATOR);
            // String fields pair with CharColumn handles. Here _button1text matches columns[5],
            // Char width 24.
            objectMapper.MapColumn(ref _button1text, Columns.BUTTON1TEXT);
            objectMapper.MapColumn(ref _button2text, Columns.BUTTON2TEXT);
            objectMapper.MapColumn(ref _button3text, Columns.BUTTON3TEXT);
            objectMapper.MapColumn(ref _defaultbutton, Columns.DEFAULTBUTTON);
            objectMapper.MapColumn(ref _failactionlistnum, Columns.FAILACTIONLISTNUM);
            objectMapper.MapColumn(ref _succactionlistnum, Columns.SUCCACTIONLISTNUM);
            objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
            objectMapper.MapColumn(ref _notetypenum, Columns.NOTETYPENUM);
            objectMapper.MapColumn(ref _overridekeytype, Columns.OVERRIDEKEYTYPE);
            objectMapper.MapColumn(ref _overrideusergroup, Columns.OVERRIDEUSERGROUP);
            // The mapping order follows the definition array order, with questiontext as index 15,
            // so a missing or extra pair is easy to compare against initTableDef.
            objectMapper.MapColumn(ref _questiontext, Columns.QUESTIONTEXT);
            objectMapper.MapColumn(ref _ruledesc, Columns.RULEDESC);
            objectMapper.MapColumn(ref _rulehelp, Columns.RULEHELP);
            objectMapper.MapColumn(ref _ruletype, Columns.RULETYPE);
            objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
            objectMapper.MapColumn(ref _scope, Columns.SCOPE);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            objectMapper.MapColumn(ref _dllname, Columns.DLLNAME);
            objectMapper.MapColumn(ref _functionname, Columns.FUNCTIONNAME);
            objectMapper.MapColumn(ref _addintypeid, Columns.ADDINTYPEID);
            objectMapper.MapColumn(ref _wfcontenttype, Columns.WFCONTENTTYPE);
            objectMapper.MapColumn(ref _configversion, Columns.CONFIGVERSION);
            // This is the last of 28 pairs, matching columns[27]. A new column needs one more pair
            // here along with its field, property, handle, name and definition.
            objectMapper.MapColumn(ref _subscope, Columns.SUBSCOPE);
         });
      }

      /// <summary>
      /// Assigns a key only when rulenum is still zero, so a key that was already set is never
      /// replaced. The key is drawn from the RuleNum legacy sequence of the given data source.
      /// </summary>
      public override void SetMaxnumKey(string dataSourceName)
      {
          // Only an exact zero triggers generation. For example, rulenum 0 draws a new key, while
          // rulenum 512 or a negative value is left unchanged.
          if (this.rulenum == 0)
          {
              // The key is written through the property, not the field, so setFieldIfDifferent
              // records it as a change. A value loaded through the mapping in InitializeColumns is
              // not recorded this way.
              this.rulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RuleNum);
          }
      }

      /// <summary>
      /// False, so the standard key path is used, which includes SetMaxnumKey.
      /// </summary>
      public override bool UseNonStandardKeyGeneration
      {
          // This is a constant false. It does not depend on instance state or on the data source.
          get { return false; }
      }


      /// <summary>
      /// Builds the schema: 28 columns, one primary-key index, on space Sixteen in the dranerel schema.
      /// The array size must equal the number of entries filled in.
      /// </summary>
      internal static TableDefinition initTableDef()
      {
      	// The size 28 must match the slots filled below, indices 0 to 27. A slot that is never
      	// assigned would stay null inside the definition.
      	ColumnDefinition[] columns = new ColumnDefinition[28];
      	
         // LongInteger columns take no width argument, unlike the Char columns, which pass one as
         // the third argument.
         columns[0] = new ColumnDefinition(@"rulenum", DataType.LongInteger);
         // Property names the private backing field with its leading underscore, not the public
         // property. Renaming a field means updating this string as well.
         columns[0].Property = @"_rulenum";
         columns[0].IsPrimary = true;
         // IsIdentity is false here and on every other column, so the key value is supplied by the
         // object rather than generated by the database. In this class it is set through the
         // rulenum setter or SetMaxnumKey.
         columns[0].IsIdentity = false;
         // Ties the primary key to legacy key counter 33, the counter used for rulenum values.
         columns[0].MaxNumKey = 33;
      	
         // Char lengths are the column widths, for example 50 for rulename. A longer value set
         // through the property is not truncated here.
         columns[1] = new ColumnDefinition(@"rulename", DataType.Char, 50);
         columns[1].Property = @"_rulename";
         columns[1].IsPrimary = false;
         columns[1].IsIdentity = false;
         // MaxNumKey stays 0 on every column except the primary key at index 0.
         columns[1].MaxNumKey = 0;
      	
         columns[2] = new ColumnDefinition(@"affirmbutton", DataType.LongInteger);
         columns[2].Property = @"_affirmbutton";
         columns[2].IsPrimary = false;
         columns[2].IsIdentity = false;
         columns[2].MaxNumKey = 0;
      	
         columns[3] = new ColumnDefinition(@"answerkeytype", DataType.LongInteger);
         columns[3].Property = @"_answerkeytype";
         columns[3].IsPrimary = false;
         columns[3].IsIdentity = false;
         columns[3].MaxNumKey = 0;
      	
         columns[4] = new ColumnDefinition(@"keyoperator", DataType.LongInteger);
         columns[4].Property = @"_keyoperator";
         columns[4].IsPrimary = false;
         columns[4].IsIdentity = false;
         columns[4].MaxNumKey = 0;
      	
         // The three button text columns share a width of 24.
         columns[5] = new ColumnDefinition(@"button1text", DataType.Char, 24);
         columns[5].Property = @"_button1text";
         columns[5].IsPrimary = false;
         columns[5].IsIdentity = false;
         columns[5].MaxNumKey = 0;
      	
         columns[6] = new ColumnDefinition(@"button2text", DataType.Char, 24);
         columns[6].Property = @"_button2text";
         columns[6].IsPrimary = false;
         columns[6].IsIdentity = false;
         columns[6].MaxNumKey = 0;
      	
         columns[7] = new ColumnDefinition(@"button3text", DataType.Char, 24);
         columns[7].Property = @"_button3text";
         columns[7].IsPrimary = false;
         columns[7].IsIdentity = false;
         columns[7].MaxNumKey = 0;
      	
         columns[8] = new ColumnDefinition(@"defaultbutton", DataType.LongInteger);
         columns[8].Property = @"_defaultbutton";
         columns[8].IsPrimary = false;
         columns[8].IsIdentity = false;
         columns[8].MaxNumKey = 0;
      	
         columns[9] = new ColumnDefinition(@"failactionlistnum", DataType.LongInteger);
         columns[9].Property = @"_failactionlistnum";
         columns[9].IsPrimary = false;
         columns[9].IsIdentity = false;
         columns[9].MaxNumKey = 0;
      	
         columns[10] = new ColumnDefinition(@"succactionlistnum", DataType.LongInteger);
         columns[10].Property = @"_succactionlistnum";
         columns[10].IsPrimary = false;
         columns[10].IsIdentity = false;
         columns[10].MaxNumKey = 0;
      	
         columns[11] = new ColumnDefinition(@"itemtypenum", DataType.LongInteger);
         columns[11].Property = @"_itemtypenum";
         columns[11].IsPrimary = false;
         columns[11].IsIdentity = false;
         columns[11].MaxNumKey = 0;
      	
         columns[12] = new ColumnDefinition(@"notetypenum", DataType.LongInteger);
         columns[12].Property = @"_notetypenum";
         columns[12].IsPrimary = false;
         columns[12].IsIdentity = false;
         columns[12].MaxNumKey = 0;
      	
         columns[13] = new ColumnDefinition(@"overridekeytype", DataType.LongInteger);
         columns[13].Property = @"_overridekeytype";
         columns[13].IsPrimary = false;
         columns[13].IsIdentity = false;
         columns[13].MaxNumKey = 0;
      	
         columns[14] = new ColumnDefinition(@"overrideusergroup", DataType.LongInteger);
         columns[14].Property = @"_overrideusergroup";
         columns[14].IsPrimary = false;
         columns[14].IsIdentity = false;
         columns[14].MaxNumKey = 0;
      	
         // questiontext gets 255, the widest character column here.
         columns[15] = new ColumnDefinition(@"questiontext", DataType.Char, 255);
         columns[15].Property = @"_questiontext";
         columns[15].IsPrimary = false;
         columns[15].IsIdentity = false;
         columns[15].MaxNumKey = 0;
      	
         // ruledesc allows 80 characters, while rulehelp below allows 250, so the two text fields
         // are not interchangeable in size.
         columns[16] = new ColumnDefinition(@"ruledesc", DataType.Char, 80);
         columns[16].Property = @"_ruledesc";
         columns[16].IsPrimary = false;
         columns[16].IsIdentity = false;
         columns[16].MaxNumKey = 0;
      	
         // rulehelp is 250 wide, five less than questiontext at 255.
         columns[17] = new ColumnDefinition(@"rulehelp", DataType.Char, 250);
         columns[17].Property = @"_rulehelp";
         columns[17].IsPrimary = false;
         columns[17].IsIdentity = false;
         columns[17].MaxNumKey = 0;
      	
         columns[18] = new ColumnDefinition(@"ruletype", DataType.LongInteger);
         columns[18].Property = @"_ruletype";
         columns[18].IsPrimary = false;
         columns[18].IsIdentity = false;
         columns[18].MaxNumKey = 0;
      	
         columns[19] = new ColumnDefinition(@"statenum", DataType.LongInteger);
         columns[19].Property = @"_statenum";
         columns[19].IsPrimary = false;
         columns[19].IsIdentity = false;
         columns[19].MaxNumKey = 0;
      	
         columns[20] = new ColumnDefinition(@"scope", DataType.LongInteger);
         columns[20].Property = @"_scope";
         columns[20].IsPrimary = false;
         columns[20].IsIdentity = false;
         columns[20].MaxNumKey = 0;
      	
         columns[21] = new ColumnDefinition(@"flags", DataType.LongInteger);
         columns[21].Property = @"_flags";
         columns[21].IsPrimary = false;
         columns[21].IsIdentity = false;
         columns[21].MaxNumKey = 0;
      	
         // dllname and functionname below are both 30 wide.
         columns[22] = new ColumnDefinition(@"dllname", DataType.Char, 30);
         columns[22].Property = @"_dllname";
         columns[22].IsPrimary = false;
         columns[22].IsIdentity = false;
         columns[22].MaxNumKey = 0;
      	
         columns[23] = new ColumnDefinition(@"functionname", DataType.Char, 30);
         columns[23].Property = @"_functionname";
         columns[23].IsPrimary = false;
         columns[23].IsIdentity = false;
         columns[23].MaxNumKey = 0;
      	
         // addintypeid is a 40-character column.
         columns[24] = new ColumnDefinition(@"addintypeid", DataType.Char, 40);
         columns[24].Property = @"_addintypeid";
         columns[24].IsPrimary = false;
         columns[24].IsIdentity = false;
         columns[24].MaxNumKey = 0;
      	
         columns[25] = new ColumnDefinition(@"wfcontenttype", DataType.LongInteger);
         columns[25].Property = @"_wfcontenttype";
         columns[25].IsPrimary = false;
         columns[25].IsIdentity = false;
         columns[25].MaxNumKey = 0;
      	
         // configversion is a plain LongInteger column with no key or identity role.
         columns[26] = new ColumnDefinition(@"configversion", DataType.LongInteger);
         columns[26].Property = @"_configversion";
         columns[26].IsPrimary = false;
         columns[26].IsIdentity = false;
         columns[26].MaxNumKey = 0;
      	
         // subscope fills the last slot, index 27. The array size above must grow by one for each
         // column added after it.
         columns[27] = new ColumnDefinition(@"subscope", DataType.LongInteger);
         columns[27].Property = @"_subscope";
         columns[27].IsPrimary = false;
         columns[27].IsIdentity = false;
         columns[27].MaxNumKey = 0;
         
         // The rulenum index is not marked unique here, unlike the one on rulevariable.
         IndexDefinition[] indexes =
         {
             new IndexDefinition(
            @"ruletable1",
            new ColumnDefinition[] { columns[0] }, DbSpace.Sixteen),
         };
         
         // The table name here and the class name used by TableName must stay the same.
         return new TableDefinition(@"ruletable", columns, indexes, DbSpace.Sixteen, typeof(ruletable), @"dranerel");
      }
   }
}
