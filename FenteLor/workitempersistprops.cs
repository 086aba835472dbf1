/*
 * Maps one row of the workitempersistprops table to a serializable object with fifteen fields:
 * eleven longs, three strings and one DateTime. initTableDef builds the schema once, during type
 * initialization, and GetTableDefinition and every nested Columns handle share that single
 * instance. Setters pass each change to setFieldIfDifferent along with the column name.
 * InitializeColumns gives the mapper direct references to the backing fields, so anything the
 * mapper writes through them bypasses the setters. No column is primary, identity or MaxNumKey,
 * which fits the empty SetMaxnumKey and the false UseNonStandardKeyGeneration.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
   [Serializable]
   public sealed class workitempersistprops : DataObject
   {   
      /// <summary>
      /// initTableDef fills this once when the type is initialized. Every instance returns it, and
      /// Columns hands it to each handle, so all of them share one schema object.
      /// </summary>
      [NonSerialized]
      private static TableDefinition _tableDef = initTableDef();
      /// <summary>
      /// Returns the shared definition instead of building a new one, so every call yields the same
      /// object.
      /// </summary>
      protected internal override TableDefinition GetTableDefinition()
      {
          return _tableDef;
      }
      /// <summary>
      /// The longs have no initializer and start at 0. Only the three strings and proptimestamp get
      /// explicit starting values.
      /// </summary>
      long _contentclassnum;
      /// <summary>
      /// The setter passes the field by reference, the new value and a column-name literal to
      /// setFieldIfDifferent. That literal must stay equal to the ColumnNames constant and the
      /// initTableDef name, because no compile-time link exists between them.
      /// </summary>
      public long contentclassnum
      {
          get
          {
              return _contentclassnum ;
          }
          set
          {
              this.setFieldIfDifferent( ref _contentclassnum, value, "contentclassnum");
          }
      }

      long _contentnum;
      public long contentnum
      {
          get
          {
              return _contentnum ;
          }
          set
          {
              this.setFieldIfDifferent( ref _contentnum, value, "contentnum");
          }
      }

      long _wfcontenttype;
      public long wfcontenttype
      {
          get
          {
              return _wfcontenttype ;
          }
          set
          {
              this.setFieldIfDifferent( ref _wfcontenttype, value, "wfcontenttype");
          }
      }

      long _lcnum;
      public long lcnum
      {
          get
          {
              return _lcnum ;
          }
          set
          {
              this.setFieldIfDifferent( ref _lcnum, value, "lcnum");
          }
      }

      long _statenum;
      public long statenum
      {
          get
          {
              return _statenum ;
          }
          set
          {
              this.setFieldIfDifferent( ref _statenum, value, "statenum");
          }
      }

      /// <summary>
      /// The strings start at the shared default from Common.Default rather than null. initTableDef
      /// declares this column 64 wide, but the setter does no length check of its own before
      /// calling setFieldIfDifferent.
      /// </summary>
      string _propertyname = Common.Default.ONBASE_DEFAULT_STRING;
      public string propertyname
      {
          get
          {
              return _propertyname ;
          }
          set
          {
              this.setFieldIfDifferent( ref _propertyname, value, "propertyname");
          }
      }

      /// <summary>
      /// initTableDef declares this as Varchar with width 64000, making it the only variable-length
      /// column in this class.
      /// </summary>
      string _workitempropertyvalue = Common.Default.ONBASE_DEFAULT_STRING;
      public string workitempropertyvalue
      {
          get
          {
              return _workitempropertyvalue ;
          }
          set
          {
              this.setFieldIfDifferent( ref _workitempropertyvalue, value, "workitempropertyvalue");
          }
      }

      /// <summary>
      /// Nothing in this class computes this length from workitempropertyvalue. Code that changes
      /// the value must set this field separately if the two are to agree.
      /// </summary>
      long _propertyvaluelen;
      public long propertyvaluelen
      {
          get
          {
              return _propertyvaluelen ;
          }
          set
          {
              this.setFieldIfDifferent( ref _propertyvaluelen, value, "propertyvaluelen");
          }
      }

      long _propertytype;
      public long propertytype
      {
          get
          {
              return _propertytype ;
          }
          set
          {
              this.setFieldIfDifferent( ref _propertytype, value, "propertytype");
          }
      }

      long _elementloc;
      public long elementloc
      {
          get
          {
              return _elementloc ;
          }
          set
          {
              this.setFieldIfDifferent( ref _elementloc, value, "elementloc");
          }
      }

      /// <summary>
      /// seqnum and maxseqnum are separate fields, and nothing in this class relates one to the
      /// other.
      /// </summary>
      long _seqnum;
      public long seqnum
      {
          get
          {
              return _seqnum ;
          }
          set
          {
              this.setFieldIfDifferent( ref _seqnum, value, "seqnum");
          }
      }

      long _flags;
      public long flags
      {
          get
          {
              return _flags ;
          }
          set
          {
              this.setFieldIfDifferent( ref _flags, value, "flags");
          }
      }

      long _maxseqnum;
      public long maxseqnum
      {
          get
          {
              return _maxseqnum ;
          }
          set
          {
              this.setFieldIfDifferent( ref _maxseqnum, value, "maxseqnum");
          }
      }

      /// <summary>
      /// Starts at the shared DateTime default from Common.Default rather than default(DateTime),
      /// and keeps it until a setter or the mapper writes a value.
      /// </summary>
      System.DateTime _proptimestamp = Common.Default.ONBASE_DEFAULT_DATETIME;
      public System.DateTime proptimestamp
      {
          get
          {
              return _proptimestamp ;
          }
          set
          {
              this.setFieldIfDifferent( ref _proptimestamp, value, "proptimestamp");
          }
      }

      /// <summary>
      /// Set on its own: nothing in this class derives it from propertyname or propertyname from
      /// it, although both are declared Char 64.
      /// </summary>
      string _propertynameuc = Common.Default.ONBASE_DEFAULT_STRING;
      public string propertynameuc
      {
          get
          {
              return _propertynameuc ;
          }
          set
          {
              this.setFieldIfDifferent( ref _propertynameuc, value, "propertynameuc");
          }
      }


      /// <summary>
      /// Stays null until the first read of TableName.
      /// </summary>
      static string _tableName;
      public static string TableName
      {
          get
          {
              // A race on the first read stores the same string twice, which is harmless. Example:
              // the first read yields "workitempersistprops", the same name that initTableDef
              // passes to TableDefinition.
              if (_tableName == null)
              {
                  _tableName = typeof(workitempersistprops).Name;
              }
              return _tableName;
          }
      }
      
      /// <summary>
      /// Registers a map action instead of mapping right away. Each backing field goes to the
      /// mapper by ref, paired with its Columns handle, in the c1 to c15 order used by
      /// initTableDef. A new column needs a field, a property, a ColumnNames constant, a Columns
      /// handle, a MapColumn call and a ColumnDefinition.
      /// </summary>
      protected override void InitializeColumns(DatabaseColumnBuilder builder)
      {
         builder.SetMapAction(
            objectMapper =>
            {
               objectMapper.MapColumn(ref _contentclassnum, Columns.CONTENTCLASSNUM);
               objectMapper.MapColumn(ref _contentnum, Columns.CONTENTNUM);
               objectMapper.MapColumn(ref _wfcontenttype, Columns.WFCONTENTTYPE);
               objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
               objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
               // The string fields map to CharColumn and VarcharColumn handles, so their handle
               // types must match DataType.Char and DataType.Varchar in initTableDef.
               objectMapper.MapColumn(ref _propertyname, Columns.PROPERTYNAME);
               objectMapper.MapColumn(ref _workitempropertyvalue, Columns.WORKITEMPROPERTYVALUE);
               objectMapper.MapColumn(ref _propertyvaluelen, Columns.PROPERTYVALUELEN);
               objectMapper.MapColumn(ref _propertytype, Columns.PROPERTYTYPE);
               objectMapper.MapColumn(ref _elementloc, Columns.ELEMENTLOC);
               objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
               objectMapper.MapColumn(ref _flags, Columns.FLAGS);
               objectMapper.MapColumn(ref _maxseqnum, Columns.MAXSEQNUM);
               objectMapper.MapColumn(ref _proptimestamp, Columns.PROPTIMESTAMP);
               objectMapper.MapColumn(ref _propertynameuc, Columns.PROPERTYNAMEUC);
            }
         );
      } 


      /// <summary>
      /// Name constants for code that refers to columns by name. initTableDef and the setters
      /// repeat these as separate literals, so a rename must touch all three.
      /// </summary>
      public static class ColumnNames
      {
         public const string CONTENTCLASSNUM = "contentclassnum";
         public const string CONTENTNUM = "contentnum";
         public const string WFCONTENTTYPE = "wfcontenttype";
         public const string LCNUM = "lcnum";
         public const string STATENUM = "statenum";
         public const string PROPERTYNAME = "propertyname";
         public const string WORKITEMPROPERTYVALUE = "workitempropertyvalue";
         public const string PROPERTYVALUELEN = "propertyvaluelen";
         public const string PROPERTYTYPE = "propertytype";
         public const string ELEMENTLOC = "elementloc";
         public const string SEQNUM = "seqnum";
         public const string FLAGS = "flags";
         public const string MAXSEQNUM = "maxseqnum";
         public const string PROPTIMESTAMP = "proptimestamp";
         public const string PROPERTYNAMEUC = "propertynameuc";
      }

      /// <summary>
      /// Typed column handles. The first access to any of them runs the outer class's static
      /// initializer first, so _tableDef is never null when DatabaseColumn.Create receives it.
      /// </summary>
      public static class Columns
      {
         public static readonly IntegerColumn CONTENTCLASSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CONTENTCLASSNUM, _tableDef);
         public static readonly IntegerColumn CONTENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CONTENTNUM, _tableDef);
         public static readonly IntegerColumn WFCONTENTTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WFCONTENTTYPE, _tableDef);
         public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LCNUM, _tableDef);
         public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATENUM, _tableDef);
         /// <summary>
         /// propertyname and propertynameuc use CharColumn, and workitempropertyvalue uses
         /// VarcharColumn. These match the fixed-width and variable-width types declared in
         /// initTableDef.
         /// </summary>
         public static readonly CharColumn PROPERTYNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.PROPERTYNAME, _tableDef);
         public static readonly VarcharColumn WORKITEMPROPERTYVALUE = DatabaseColumn.Create<VarcharColumn>(ColumnNames.WORKITEMPROPERTYVALUE, _tableDef);
         public static readonly IntegerColumn PROPERTYVALUELEN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PROPERTYVALUELEN, _tableDef);
         public static readonly IntegerColumn PROPERTYTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PROPERTYTYPE, _tableDef);
         public static readonly IntegerColumn ELEMENTLOC = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ELEMENTLOC, _tableDef);
         public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
         public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
         public static readonly IntegerColumn MAXSEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAXSEQNUM, _tableDef);
         public static readonly DateTimeColumn PROPTIMESTAMP = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.PROPTIMESTAMP, _tableDef);
         public static readonly CharColumn PROPERTYNAMEUC = DatabaseColumn.Create<CharColumn>(ColumnNames.PROPERTYNAMEUC, _tableDef);

         
         /// <summary>
         /// Collects all fifteen handles in declaration order. A column added above is missing from
         /// All until it is appended here too.
         /// </summary>
         public static readonly AllColumns All = DatabaseColumn.Create(CONTENTCLASSNUM, CONTENTNUM, WFCONTENTTYPE, LCNUM, STATENUM, PROPERTYNAME, WORKITEMPROPERTYVALUE, PROPERTYVALUELEN, PROPERTYTYPE, ELEMENTLOC, SEQNUM, FLAGS, MAXSEQNUM, PROPTIMESTAMP, PROPERTYNAMEUC);
      }
      
      public workitempersistprops() :
         base()
      {
      }

      /// <summary>
      /// Intentionally empty: no column in initTableDef is primary or has a MaxNumKey above 0, so
      /// there is no key to assign.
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
      
      /// <summary>
      /// Builds the schema: fifteen column definitions whose Property strings name the private
      /// backing fields, one index, and the table. The _tableDef initializer calls it once; calling
      /// it again would create a second definition that nothing shares.
      /// </summary>
      internal static TableDefinition initTableDef()
      {
          // Every column sets IsPrimary and IsIdentity false and MaxNumKey 0, so the schema
          // declares no generated key.
          ColumnDefinition c1 = new ColumnDefinition("contentclassnum", DataType.Integer) { Property = "_contentclassnum" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c2 = new ColumnDefinition("contentnum", DataType.Integer) { Property = "_contentnum" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c3 = new ColumnDefinition("wfcontenttype", DataType.Integer) { Property = "_wfcontenttype" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c4 = new ColumnDefinition("lcnum", DataType.Integer) { Property = "_lcnum" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c5 = new ColumnDefinition("statenum", DataType.Integer) { Property = "_statenum" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          // The third constructor argument gives the width: 64 for both name columns and 64000 for
          // the value column. The integer and date columns pass no width.
          ColumnDefinition c6 = new ColumnDefinition("propertyname", DataType.Char, 64) { Property = "_propertyname" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c7 = new ColumnDefinition("workitempropertyvalue", DataType.Varchar, 64000) { Property = "_workitempropertyvalue" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c8 = new ColumnDefinition("propertyvaluelen", DataType.Integer) { Property = "_propertyvaluelen" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c9 = new ColumnDefinition("propertytype", DataType.Integer) { Property = "_propertytype" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c10 = new ColumnDefinition("elementloc", DataType.Integer) { Property = "_elementloc" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c11 = new ColumnDefinition("seqnum", DataType.Integer) { Property = "_seqnum" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c12 = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c13 = new ColumnDefinition("maxseqnum", DataType.Integer) { Property = "_maxseqnum" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c14 = new ColumnDefinition("proptimestamp", DataType.DateTime) { Property = "_proptimestamp" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          ColumnDefinition c15 = new ColumnDefinition("propertynameuc", DataType.Char, 64) { Property = "_propertynameuc" , IsPrimary = false , IsIdentity = false , MaxNumKey = 0 };
          
          // The index key order is contentnum, contentclassnum, lcnum (c2, c1, c4), not
          // declaration order. wfcontenttype (c3) sits among these columns in the table but is not
          // part of the index.
          IndexDefinition i1 = new IndexDefinition("workitempersistprops1", new ColumnDefinition[] { c2,c1,c4 }, DbSpace.Table);

          ColumnDefinition[] listc = {  c1,  c2,  c3,  c4,  c5,  c6,  c7,  c8,  c9,  c10,  c11,  c12,  c13,  c14,  c15 };
          IndexDefinition[] listi = { i1 };

          // Uses the same DbSpace.Table and owner string as the workitemparentxchild table.
          return new TableDefinition("workitempersistprops",  listc, listi, DbSpace.Table, typeof(workitempersistprops), "dranerel");

      }
   }
}
