/*
 * Maps one row of the hl7v3destination table onto an object: fourteen backing fields hold the row,
 * and each is exposed by a property whose setter reports the change under that column's name. The
 * static table definition is built first, at type initialization, and the nested Columns class
 * builds its typed column handles from it. InitializeColumns then ties each backing field by
 * reference to its handle, so the data layer reads and writes rows straight through the fields. A
 * new object carries key 0 until SetMaxnumKey draws a key from the legacy counter for a given data
 * source.
 */
using System;
using System.Data.Common;
using Meldanix.Data;

#pragma warning disable 1591

namespace FenteLor
{
      [Serializable]
      public sealed class hl7v3destination : DataObject
      {

            #region "Member Variables"

                /// <summary>
                /// Primary key; 0 means no key has been assigned yet, which is exactly the value
                /// SetMaxnumKey tests before drawing a new one.
                /// </summary>
                private long _hl7v3destnum;
                /// <summary>
                /// Text fields start at the shared default string rather than null, so a freshly
                /// constructed object holds that same value in every text column until it is loaded
                /// or set.
                /// </summary>
                private string _hl7v3customname = Common.Default.ONBASE_DEFAULT_STRING;
                private string _hl7v3description = Common.Default.ONBASE_DEFAULT_STRING;
                private string _hl7v3adapterurl = Common.Default.ONBASE_DEFAULT_STRING;
                private string _hl7v3adaptertype = Common.Default.ONBASE_DEFAULT_STRING;
                /// <summary>
                /// Numeric fields other than the key have no initializer and start at 0.
                /// </summary>
                private long _flags;
                private long _hl7v3actionpronum;
                private string _hl7logfile = Common.Default.ONBASE_DEFAULT_STRING;
                private string _receiverdeviceid = Common.Default.ONBASE_DEFAULT_STRING;
                private string _receiverreporgid = Common.Default.ONBASE_DEFAULT_STRING;
                private string _recieverlocationid = Common.Default.ONBASE_DEFAULT_STRING;
                private string _hl7v3receivername = Common.Default.ONBASE_DEFAULT_STRING;
                /// <summary>
                /// The date starts at the shared default date rather than DateTime.MinValue, in
                /// line with the text fields.
                /// </summary>
                private DateTime _lastmodifieddate = Common.Default.ONBASE_DEFAULT_DATETIME;
                private long _lastmodifieduser;
                
              [NonSerialized]
              private static TableDefinition _tableDef = initTableDef();
              /// <summary>
              /// Filled on first use by TableName and reused afterwards.
              /// </summary>
              private static string _tableName;

            #endregion


            #region "DataProps"

               /// <summary>
               /// Typed handles for the fourteen columns, each looked up by name in _tableDef;
               /// InitializeColumns binds the backing fields to these same instances.
               /// </summary>
               public static class Columns
               {
                    public static readonly IntegerColumn HL7V3DESTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7V3DESTNUM, _tableDef);
                    public static readonly CharColumn HL7V3CUSTOMNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7V3CUSTOMNAME, _tableDef);
                    public static readonly CharColumn HL7V3DESCRIPTION = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7V3DESCRIPTION, _tableDef);
                    public static readonly CharColumn HL7V3ADAPTERURL = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7V3ADAPTERURL, _tableDef);
                    public static readonly CharColumn HL7V3ADAPTERTYPE = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7V3ADAPTERTYPE, _tableDef);
                    public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
                    public static readonly IntegerColumn HL7V3ACTIONPRONUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7V3ACTIONPRONUM, _tableDef);
                    public static readonly CharColumn HL7LOGFILE = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7LOGFILE, _tableDef);
                    public static readonly CharColumn RECEIVERDEVICEID = DatabaseColumn.Create<CharColumn>(ColumnNames.RECEIVERDEVICEID, _tableDef);
                    public static readonly CharColumn RECEIVERREPORGID = DatabaseColumn.Create<CharColumn>(ColumnNames.RECEIVERREPORGID, _tableDef);
                    public static readonly CharColumn RECIEVERLOCATIONID = DatabaseColumn.Create<CharColumn>(ColumnNames.RECIEVERLOCATIONID, _tableDef);
                    public static readonly CharColumn HL7V3RECEIVERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7V3RECEIVERNAME, _tableDef);
                    public static readonly DateTimeColumn LASTMODIFIEDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LASTMODIFIEDDATE, _tableDef);
                    public static readonly IntegerColumn LASTMODIFIEDUSER = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LASTMODIFIEDUSER, _tableDef);
                    /// <summary>
                    /// Static initializers run in text order, so All must stay below the fourteen
                    /// handles it lists; placed above them it would capture unassigned (null)
                    /// handles. Its order matches the column order in initTableDef.
                    /// </summary>
                    public static readonly AllColumns All = DatabaseColumn.Create(HL7V3DESTNUM, HL7V3CUSTOMNAME, HL7V3DESCRIPTION, HL7V3ADAPTERURL, HL7V3ADAPTERTYPE, FLAGS, HL7V3ACTIONPRONUM, HL7LOGFILE, RECEIVERDEVICEID, RECEIVERREPORGID, RECIEVERLOCATIONID, HL7V3RECEIVERNAME, LASTMODIFIEDDATE, LASTMODIFIEDUSER);
                }

                /// <summary>
                /// These strings must match the column names given in initTableDef, because the
                /// handles in Columns are looked up by them and every property setter reports its
                /// change under them.
                /// </summary>
                public static class ColumnNames
                {
                    public const string HL7V3DESTNUM = "hl7v3destnum";
                    public const string HL7V3CUSTOMNAME = "hl7v3customname";
                    public const string HL7V3DESCRIPTION = "hl7v3description";
                    public const string HL7V3ADAPTERURL = "hl7v3adapterurl";
                    public const string HL7V3ADAPTERTYPE = "hl7v3adaptertype";
                    public const string FLAGS = "flags";
                    public const string HL7V3ACTIONPRONUM = "hl7v3actionpronum";
                    public const string HL7LOGFILE = "hl7logfile";
                    public const string RECEIVERDEVICEID = "receiverdeviceid";
                    public const string RECEIVERREPORGID = "receiverreporgid";
                    public const string RECIEVERLOCATIONID = "recieverlocationid";
                    public const string HL7V3RECEIVERNAME = "hl7v3receivername";
                    public const string LASTMODIFIEDDATE = "lastmodifieddate";
                    public const string LASTMODIFIEDUSER = "lastmodifieduser";
                }
                /// <summary>
                /// Hands the data layer the single shared definition, so every instance describes
                /// the same table without rebuilding it.
                /// </summary>
                protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

           #endregion

           #region "Properties"

                   /// <summary>
                   /// Each setter passes its backing field by reference together with its
                   /// ColumnNames constant, so the recorded change is tied to the same name the
                   /// table definition and column handles use.
                   /// </summary>
                   public long hl7v3destnum
                   {
                       get { return _hl7v3destnum;  }
                       // Assigning the key here goes through the same change path as any other
                       // field, which is also how SetMaxnumKey sets it.
                       set { setFieldIfDifferent(ref _hl7v3destnum, value, ColumnNames.HL7V3DESTNUM); }
                   }
                   
                   public string hl7v3customname
                   {
                       get { return _hl7v3customname;  }
                       set { setFieldIfDifferent(ref _hl7v3customname, value, ColumnNames.HL7V3CUSTOMNAME); }
                   }
                   
                   public string hl7v3description
                   {
                       get { return _hl7v3description;  }
                       set { setFieldIfDifferent(ref _hl7v3description, value, ColumnNames.HL7V3DESCRIPTION); }
                   }
                   
                   public string hl7v3adapterurl
                   {
                       get { return _hl7v3adapterurl;  }
                       set { setFieldIfDifferent(ref _hl7v3adapterurl, value, ColumnNames.HL7V3ADAPTERURL); }
                   }
                   
                   public string hl7v3adaptertype
                   {
                       get { return _hl7v3adaptertype;  }
                       set { setFieldIfDifferent(ref _hl7v3adaptertype, value, ColumnNames.HL7V3ADAPTERTYPE); }
                   }
                   
                   public long flags
                   {
                       get { return _flags;  }
                       set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
                   }
                   
                   public long hl7v3actionpronum
                   {
                       get { return _hl7v3actionpronum;  }
                       set { setFieldIfDifferent(ref _hl7v3actionpronum, value, ColumnNames.HL7V3ACTIONPRONUM); }
                   }
                   
                   public string hl7logfile
                   {
                       get { return _hl7logfile;  }
                       set { setFieldIfDifferent(ref _hl7logfile, value, ColumnNames.HL7LOGFILE); }
                   }
                   
                   public string receiverdeviceid
                   {
                       get { return _receiverdeviceid;  }
                       set { setFieldIfDifferent(ref _receiverdeviceid, value, ColumnNames.RECEIVERDEVICEID); }
                   }
                   
                   public string receiverreporgid
                   {
                       get { return _receiverreporgid;  }
                       set { setFieldIfDifferent(ref _receiverreporgid, value, ColumnNames.RECEIVERREPORGID); }
                   }
                   
                   public string recieverlocationid
                   {
                       get { return _recieverlocationid;  }
                       set { setFieldIfDifferent(ref _recieverlocationid, value, ColumnNames.RECIEVERLOCATIONID); }
                   }
                   
                   public string hl7v3receivername
                   {
                       get { return _hl7v3receivername;  }
                       set { setFieldIfDifferent(ref _hl7v3receivername, value, ColumnNames.HL7V3RECEIVERNAME); }
                   }
                   
                   public DateTime lastmodifieddate
                   {
                       get { return _lastmodifieddate;  }
                       set { setFieldIfDifferent(ref _lastmodifieddate, value, ColumnNames.LASTMODIFIEDDATE); }
                   }
                   
                   public long lastmodifieduser
                   {
                       get { return _lastmodifieduser;  }
                       set { setFieldIfDifferent(ref _lastmodifieduser, value, ColumnNames.LASTMODIFIEDUSER); }
                   }
                   
                /// <summary>
                /// Returns the CLR type name, "hl7v3destination", which is the same string
                /// initTableDef passes as the table name.
                /// </summary>
                public static string TableName
                { 
                   get
                   {
                       // Lazy fill without locking; two threads racing on the first call would
                       // both compute and store the same string, so the value returned is the same
                       // either way.
                       if (_tableName == null)
                       {
                            _tableName = typeof(hl7v3destination).Name;
                       }

                       return _tableName;
                   }
                }

           #endregion

            /// <summary>
            /// Runs the field-to-column binding for the data layer; each MapColumn call passes a
            /// backing field by reference so values move in and out of the field directly rather
            /// than through the property setters.
            /// </summary>
            protected override void InitializeColumns(DatabaseColumnBuilder builder)
            {
                // Adding a column means updating, together, the backing field, its property,
                // ColumnNames, Columns, All, this map action and initTableDef; leaving one out
                // unbinds that field or fails the name lookup.
                builder.SetMapAction(objectMapper => {
                    objectMapper.MapColumn(ref _hl7v3destnum, Columns.HL7V3DESTNUM);
                    objectMapper.MapColumn(ref _hl7v3customname, Columns.HL7V3CUSTOMNAME);
                    objectMapper.MapColumn(ref _hl7v3description, Columns.HL7V3DESCRIPTION);
                    objectMapper.MapColumn(ref _hl7v3adapterurl, Columns.HL7V3ADAPTERURL);
                    objectMapper.MapColumn(ref _hl7v3adaptertype, Columns.HL7V3ADAPTERTYPE);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref _hl7v3actionpronum, Columns.HL7V3ACTIONPRONUM);
                    objectMapper.MapColumn(ref _hl7logfile, Columns.HL7LOGFILE);
                    objectMapper.MapColumn(ref _receiverdeviceid, Columns.RECEIVERDEVICEID);
                    objectMapper.MapColumn(ref _receiverreporgid, Columns.RECEIVERREPORGID);
                    objectMapper.MapColumn(ref _recieverlocationid, Columns.RECIEVERLOCATIONID);
                    objectMapper.MapColumn(ref _hl7v3receivername, Columns.HL7V3RECEIVERNAME);
                    objectMapper.MapColumn(ref _lastmodifieddate, Columns.LASTMODIFIEDDATE);
                    objectMapper.MapColumn(ref _lastmodifieduser, Columns.LASTMODIFIEDUSER);
                });
            }

            /// <summary>
            /// Assigns a primary key only to an object that has none; the data source name selects
            /// which database's counter is read.
            /// </summary>
            public override void SetMaxnumKey(string dataSourceName)
            {
                // A new object with key 0 receives a generated key; an object already holding,
                // say, 17 keeps 17. A second call therefore finds the key already set and draws
                // nothing further.
                if (this.hl7v3destnum == 0 )
                {
                     // The key is taken from the legacy counter for this table on the given data
                     // source.
                     // The key is set through the property, so the new key goes through the same
                     // change tracking as any other field.
                     this.hl7v3destnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7v3DestNum);
                } 
            }

            /// <summary>
            /// Reports standard key generation, consistent with the key column being marked as not
            /// an identity column, so the key comes from SetMaxnumKey rather than from the
            /// database.
            /// </summary>
            public override bool UseNonStandardKeyGeneration
            {
                get { return false; }
            }

            /// <summary>
            /// Builds the schema once for the _tableDef initializer: fourteen column definitions,
            /// one unique index on the key, and the table that holds them.
            /// </summary>
            internal static Meldanix.Data.TableDefinition initTableDef()
            {
              // Each Property string must equal a backing field's name exactly; the link between
              // column and field is this string, so renaming a field without changing it here
              // breaks the match. Only the key column is primary and carries a MaxNumKey value.
              Meldanix.Data.ColumnDefinition _hl7v3destnum = new Meldanix.Data.ColumnDefinition("hl7v3destnum", Meldanix.Data.DataType.Int){ Property = "_hl7v3destnum", IsPrimary = true, IsIdentity = false, MaxNumKey=653};
              // Character columns carry a declared length: 50 for the custom name and adapter
              // type, 255 for the description, adapter URL and log file, and 128 for the four
              // receiver columns.
              Meldanix.Data.ColumnDefinition _hl7v3customname = new Meldanix.Data.ColumnDefinition("hl7v3customname", Meldanix.Data.DataType.Char, 50){ Property = "_hl7v3customname", IsPrimary = false, IsIdentity = false };
              Meldanix.Data.ColumnDefinition _hl7v3description = new Meldanix.Data.ColumnDefinition("hl7v3description", Meldanix.Data.DataType.Char, 255){ Property = "_hl7v3description", IsPrimary = false, IsIdentity = false };
              Meldanix.Data.ColumnDefinition _hl7v3adapterurl = new Meldanix.Data.ColumnDefinition("hl7v3adapterurl", Meldanix.Data.DataType.Char, 255){ Property = "_hl7v3adapterurl", IsPrimary = false, IsIdentity = false };
              Meldanix.Data.ColumnDefinition _hl7v3adaptertype = new Meldanix.Data.ColumnDefinition("hl7v3adaptertype", Meldanix.Data.DataType.Char, 50){ Property = "_hl7v3adaptertype", IsPrimary = false, IsIdentity = false };
              // Integer and date columns are declared without a length.
              Meldanix.Data.ColumnDefinition _flags = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Int){ Property = "_flags", IsPrimary = false, IsIdentity = false };
              Meldanix.Data.ColumnDefinition _hl7v3actionpronum = new Meldanix.Data.ColumnDefinition("hl7v3actionpronum", Meldanix.Data.DataType.Int){ Property = "_hl7v3actionpronum", IsPrimary = false, IsIdentity = false };
              Meldanix.Data.ColumnDefinition _hl7logfile = new Meldanix.Data.ColumnDefinition("hl7logfile", Meldanix.Data.DataType.Char, 255){ Property = "_hl7logfile", IsPrimary = false, IsIdentity = false };
              Meldanix.Data.ColumnDefinition _receiverdeviceid = new Meldanix.Data.ColumnDefinition("receiverdeviceid", Meldanix.Data.DataType.Char, 128){ Property = "_receiverdeviceid", IsPrimary = false, IsIdentity = false };
              Meldanix.Data.ColumnDefinition _receiverreporgid = new Meldanix.Data.ColumnDefinition("receiverreporgid", Meldanix.Data.DataType.Char, 128){ Property = "_receiverreporgid", IsPrimary = false, IsIdentity = false };
              Meldanix.Data.ColumnDefinition _recieverlocationid = new Meldanix.Data.ColumnDefinition("recieverlocationid", Meldanix.Data.DataType.Char, 128){ Property = "_recieverlocationid", IsPrimary = false, IsIdentity = false };
              Meldanix.Data.ColumnDefinition _hl7v3receivername = new Meldanix.Data.ColumnDefinition("hl7v3receivername", Meldanix.Data.DataType.Char, 128){ Property = "_hl7v3receivername", IsPrimary = false, IsIdentity = false };
              Meldanix.Data.ColumnDefinition _lastmodifieddate = new Meldanix.Data.ColumnDefinition("lastmodifieddate", Meldanix.Data.DataType.DateTime){ Property = "_lastmodifieddate", IsPrimary = false, IsIdentity = false };
              Meldanix.Data.ColumnDefinition _lastmodifieduser = new Meldanix.Data.ColumnDefinition("lastmodifieduser", Meldanix.Data.DataType.Int){ Property = "_lastmodifieduser", IsPrimary = false, IsIdentity = false };
              // Unique index over the key column alone, placed in the same DbSpace as the table,
              // so two rows cannot share an hl7v3destnum.
              Meldanix.Data.IndexDefinition _hl7v3destination1 = new Meldanix.Data.IndexDefinition("hl7v3destination1", new Meldanix.Data.ColumnDefinition[]{_hl7v3destnum}, Meldanix.Data.DbSpace.DRANEREL){ IsUnique = true };
              // The column array order matches Columns.All and the map action; the table is tied
              // to this type by typeof, and its name matches what TableName returns.
              return new Meldanix.Data.TableDefinition("hl7v3destination", new Meldanix.Data.ColumnDefinition[]{_hl7v3destnum, _hl7v3customname, _hl7v3description, _hl7v3adapterurl, _hl7v3adaptertype, _flags, _hl7v3actionpronum, _hl7logfile, _receiverdeviceid, _receiverreporgid, _recieverlocationid, _hl7v3receivername, _lastmodifieddate, _lastmodifieduser}, new Meldanix.Data.IndexDefinition[]{_hl7v3destination1}, Meldanix.Data.DbSpace.DRANEREL, typeof(hl7v3destination), "dranerel");
            }   
    }
}
