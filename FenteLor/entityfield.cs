using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Data-access object class for table entityfield.
    /// </summary>
    [Serializable()]
    public sealed class entityfield : DataObject
    {
        #region Data Members
        /// <summary>
        /// Data member for entityfieldnum.
        /// </summary>
        private Int64 _entityfieldnum;

        /// <summary>
        /// Data member for entitytypenum.
        /// </summary>
        private Int64 _entitytypenum;

        /// <summary>
        /// Data member for etdatatypecode.
        /// </summary>
        private Int64 _etdatatypecode;

        /// <summary>
        /// Data member for etdisplayname.
        /// </summary>
        private string _etdisplayname = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Data member for etcolumnname.
        /// </summary>
        private string _etcolumnname = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Data member for etrelatedtypenum.
        /// </summary>
        private Int64 _etrelatedtypenum;

        /// <summary>
        /// Data member for etlength.
        /// </summary>
        private Int64 _etlength;

        /// <summary>
        /// Data member for isprimary.
        /// </summary>
        private Int64 _isprimary;

        /// <summary>
        /// Data member for etdescription.
        /// </summary>
        private string _etdescription = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Data member for dependentrelation.
        /// </summary>
        private Int64 _dependentrelation;

        /// <summary>
        /// Data member for etenumeration.
        /// </summary>
        private string _etenumeration = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Data member for etdefaultvalue.
        /// </summary>
        private string _etdefaultvalue = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Data member for flags.
        /// </summary>
        private Int64 _flags;

        /// <summary>
        /// Data member for istransient.
        /// </summary>
        private Int64 _istransient;

        /// <summary>
        /// Data member for etsource.
        /// </summary>
        private string _etsource = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Data member for etmaxnumkey.
        /// </summary>
        private string _etmaxnumkey = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Data member for etusagetype.
        /// </summary>
        private Int64 _etusagetype;

        /// <summary>
        /// Data member for etvisibility.
        /// </summary>
        private Int64 _etvisibility;

        /// <summary>
        /// Data member for ettrackchanges.
        /// </summary>
        private Int64 _ettrackchanges;

        /// <summary>
        /// Data member for etdatasetname.
        /// </summary>
        private string _etdatasetname = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Data member for etpublishedid.
        /// </summary>
        private Int64 _etpublishedid;

        /// <summary>
        /// Data member for etuiparameters.
        /// </summary>
        private string _etuiparameters = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Data member for etsourcespec.
        /// </summary>
        private string _etsourcespec = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Data member for etmaskvalue.
        /// </summary>
        private Int64 _etmaskvalue;

        /// <summary>
        /// Data member for etshiftvalue.
        /// </summary>
        private Int64 _etshiftvalue;

        /// <summary>
        /// Data member for etdisplayfiltertype.
        /// </summary>
        private Int64 _etdisplayfiltertype;

        /// <summary>
        /// Data member for etmodulevisibility.
        /// </summary>
        private Int64 _etmodulevisibility;

        /// <summary>
        /// Data member for etminschemaver.
        /// </summary>
        private Int64 _etminschemaver;

        /// <summary>
        /// Data member for etmaxschemaver.
        /// </summary>
        private Int64 _etmaxschemaver;

        /// <summary>
        /// Data member for etpatchverdelta.
        /// </summary>
        private Int64 _etpatchverdelta;

        /// <summary>
        /// Cached name of the database table.
        /// </summary>
        private static string _tableName;
        #endregion Data Members

        /// <summary>
        /// Gets the table definition of this class.
        /// </summary>
        /// <returns>The table definition.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same static definition, built once when the class is
            // initialized. A change made to it through one object is seen by all of them.
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets entityfieldnum.
        /// </summary>
        public Int64 entityfieldnum
        {
            get
            {
                return _entityfieldnum;
            }

            // As with every setter in this class, the value is routed through setFieldIfDifferent
            // rather than assigned to the field directly.
            set
            {
                // The string passed to setFieldIfDifferent is the column name, not a nameof
                // expression. It must be kept equal to the matching ColumnNames constant by hand,
                // or a rename will leave the two out of step. As the method name says, an
                // assignment of the value already held is meant to be a no-op.
                setFieldIfDifferent(ref _entityfieldnum, value, "entityfieldnum");
            }
        }

        /// <summary>
        /// Gets or sets entitytypenum.
        /// </summary>
        public Int64 entitytypenum
        {
            get
            {
                return _entitytypenum;
            }

            set
            {
                setFieldIfDifferent(ref _entitytypenum, value, "entitytypenum");
            }
        }

        /// <summary>
        /// Gets or sets etdatatypecode.
        /// </summary>
        public Int64 etdatatypecode
        {
            get
            {
                return _etdatatypecode;
            }

            set
            {
                setFieldIfDifferent(ref _etdatatypecode, value, "etdatatypecode");
            }
        }

        /// <summary>
        /// Gets or sets etdisplayname.
        /// </summary>
        public string etdisplayname
        {
            get
            {
                return _etdisplayname;
            }

            set
            {
                // A new object starts with Common.Default.ONBASE_DEFAULT_STRING here rather than
                // null. The etdisplayname column is declared with a length of 100, so longer
                // values do not fit the column as defined.
                setFieldIfDifferent(ref _etdisplayname, value, "etdisplayname");
            }
        }

        /// <summary>
        /// Gets or sets etcolumnname.
        /// </summary>
        public string etcolumnname
        {
            get
            {
                return _etcolumnname;
            }

            set
            {
                // The etcolumnname column is declared with a length of 60, the shortest text
                // column in the table apart from etmaxnumkey.
                setFieldIfDifferent(ref _etcolumnname, value, "etcolumnname");
            }
        }

        /// <summary>
        /// Gets or sets etrelatedtypenum.
        /// </summary>
        public Int64 etrelatedtypenum
        {
            get
            {
                return _etrelatedtypenum;
            }

            set
            {
                setFieldIfDifferent(ref _etrelatedtypenum, value, "etrelatedtypenum");
            }
        }

        /// <summary>
        /// Gets or sets etlength.
        /// </summary>
        public Int64 etlength
        {
            get
            {
                return _etlength;
            }

            set
            {
                setFieldIfDifferent(ref _etlength, value, "etlength");
            }
        }

        /// <summary>
        /// Gets or sets isprimary.
        /// </summary>
        public Int64 isprimary
        {
            get
            {
                return _isprimary;
            }

            set
            {
                setFieldIfDifferent(ref _isprimary, value, "isprimary");
            }
        }

        /// <summary>
        /// Gets or sets etdescription.
        /// </summary>
        public string etdescription
        {
            get
            {
                return _etdescription;
            }

            set
            {
                // The column is declared with a length of 255.
                setFieldIfDifferent(ref _etdescription, value, "etdescription");
            }
        }

        /// <summary>
        /// Gets or sets dependentrelation.
        /// </summary>
        public Int64 dependentrelation
        {
            get
            {
                return _dependentrelation;
            }

            set
            {
                setFieldIfDifferent(ref _dependentrelation, value, "dependentrelation");
            }
        }

        /// <summary>
        /// Gets or sets etenumeration.
        /// </summary>
        public string etenumeration
        {
            get
            {
                return _etenumeration;
            }

            set
            {
                setFieldIfDifferent(ref _etenumeration, value, "etenumeration");
            }
        }

        /// <summary>
        /// Gets or sets etdefaultvalue.
        /// </summary>
        public string etdefaultvalue
        {
            get
            {
                return _etdefaultvalue;
            }

            set
            {
                setFieldIfDifferent(ref _etdefaultvalue, value, "etdefaultvalue");
            }
        }

        /// <summary>
        /// Gets or sets flags.
        /// </summary>
        public Int64 flags
        {
            get
            {
                return _flags;
            }

            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// Gets or sets istransient.
        /// </summary>
        public Int64 istransient
        {
            get
            {
                return _istransient;
            }

            set
            {
                setFieldIfDifferent(ref _istransient, value, "istransient");
            }
        }

        /// <summary>
        /// Gets or sets etsource.
        /// </summary>
        public string etsource
        {
            get
            {
                return _etsource;
            }

            set
            {
                setFieldIfDifferent(ref _etsource, value, "etsource");
            }
        }

        /// <summary>
        /// Gets or sets etmaxnumkey.
        /// </summary>
        public string etmaxnumkey
        {
            get
            {
                return _etmaxnumkey;
            }

            set
            {
                // Although named like a key, this is a text column of length 20. It is unrelated
                // to the numeric entityfieldnum key that SetMaxnumKey assigns.
                setFieldIfDifferent(ref _etmaxnumkey, value, "etmaxnumkey");
            }
        }

        /// <summary>
        /// Gets or sets etusagetype.
        /// </summary>
        public Int64 etusagetype
        {
            get
            {
                return _etusagetype;
            }

            set
            {
                setFieldIfDifferent(ref _etusagetype, value, "etusagetype");
            }
        }

        /// <summary>
        /// Gets or sets etvisibility.
        /// </summary>
        public Int64 etvisibility
        {
            get
            {
                return _etvisibility;
            }

            set
            {
                setFieldIfDifferent(ref _etvisibility, value, "etvisibility");
            }
        }

        /// <summary>
        /// Gets or sets ettrackchanges.
        /// </summary>
        public Int64 ettrackchanges
        {
            get
            {
                return _ettrackchanges;
            }

            set
            {
                setFieldIfDifferent(ref _ettrackchanges, value, "ettrackchanges");
            }
        }

        /// <summary>
        /// Gets or sets etdatasetname.
        /// </summary>
        public string etdatasetname
        {
            get
            {
                return _etdatasetname;
            }

            set
            {
                setFieldIfDifferent(ref _etdatasetname, value, "etdatasetname");
            }
        }

        /// <summary>
        /// Gets or sets etpublishedid.
        /// </summary>
        public Int64 etpublishedid
        {
            get
            {
                return _etpublishedid;
            }

            set
            {
                setFieldIfDifferent(ref _etpublishedid, value, "etpublishedid");
            }
        }

        /// <summary>
        /// Gets or sets etuiparameters.
        /// </summary>
        public string etuiparameters
        {
            get
            {
                return _etuiparameters;
            }

            set
            {
                setFieldIfDifferent(ref _etuiparameters, value, "etuiparameters");
            }
        }

        /// <summary>
        /// Gets or sets etsourcespec.
        /// </summary>
        public string etsourcespec
        {
            get
            {
                return _etsourcespec;
            }

            set
            {
                // This value is backed by the only long text column, declared with a size of
                // 64000.
                setFieldIfDifferent(ref _etsourcespec, value, "etsourcespec");
            }
        }

        /// <summary>
        /// Gets or sets etmaskvalue.
        /// </summary>
        public Int64 etmaskvalue
        {
            get
            {
                return _etmaskvalue;
            }

            set
            {
                setFieldIfDifferent(ref _etmaskvalue, value, "etmaskvalue");
            }
        }

        /// <summary>
        /// Gets or sets etshiftvalue.
        /// </summary>
        public Int64 etshiftvalue
        {
            get
            {
                return _etshiftvalue;
            }

            set
            {
                setFieldIfDifferent(ref _etshiftvalue, value, "etshiftvalue");
            }
        }

        /// <summary>
        /// Gets or sets etdisplayfiltertype.
        /// </summary>
        public Int64 etdisplayfiltertype
        {
            get
            {
                return _etdisplayfiltertype;
            }

            set
            {
                setFieldIfDifferent(ref _etdisplayfiltertype, value, "etdisplayfiltertype");
            }
        }

        /// <summary>
        /// Gets or sets etmodulevisibility.
        /// </summary>
        public Int64 etmodulevisibility
        {
            get
            {
                return _etmodulevisibility;
            }

            set
            {
                setFieldIfDifferent(ref _etmodulevisibility, value, "etmodulevisibility");
            }
        }

        /// <summary>
        /// Gets or sets etminschemaver.
        /// </summary>
        public Int64 etminschemaver
        {
            get
            {
                return _etminschemaver;
            }

            set
            {
                // The table stores the minimum and maximum schema versions as two independent
                // numbers. Nothing in this class checks that the minimum is not greater than the
                // maximum.
                setFieldIfDifferent(ref _etminschemaver, value, "etminschemaver");
            }
        }

        /// <summary>
        /// Gets or sets etmaxschemaver.
        /// </summary>
        public Int64 etmaxschemaver
        {
            get
            {
                return _etmaxschemaver;
            }

            set
            {
                // This value is stored and loaded as given, with no range check against
                // etminschemaver.
                setFieldIfDifferent(ref _etmaxschemaver, value, "etmaxschemaver");
            }
        }

        /// <summary>
        /// Gets or sets etpatchverdelta.
        /// </summary>
        public Int64 etpatchverdelta
        {
            get
            {
                return _etpatchverdelta;
            }

            // This is the final mapped field, matching the last entry in the column array and the
            // last entry in Columns.All.
            set
            {
                setFieldIfDifferent(ref _etpatchverdelta, value, "etpatchverdelta");
            }
        }

        /// <summary>
        /// Gets the name of the database table this class corresponds to.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The value is computed on first access and then reused. Null is the only state
                // that means "not yet set".
                if (_tableName == null)
                {
                    // nameof follows the class name, but the table name passed to the
                    // TableDefinition in initTableDef is a separate string literal. Renaming the
                    // class would change TableName without changing the table definition, so the
                    // two would no longer agree. If two threads race here, both store the same
                    // string, so the result does not depend on who wins.
                    _tableName = nameof(entityfield);
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Define columns with builder.
        /// </summary>
        /// <param name="builder">The builder to use.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each mapping pairs a field with its column by reference, so loading and saving read
            // and write the backing fields directly and do not pass through the property setters.
            // The field type must match the column class used in Columns. Int64 fields go with
            // IntegerColumn, and string fields go with CharColumn or VarcharColumn. A column added
            // to the table needs an entry here as well, or its value will be neither loaded nor
            // saved.
            builder.SetMapAction(
                objectMapper =>
                {
                    // The key field is mapped like any other column. A loaded row therefore
                    // arrives with a nonzero key, which makes SetMaxnumKey leave it alone.
                    objectMapper.MapColumn(ref _entityfieldnum, Columns.ENTITYFIELDNUM);
                    objectMapper.MapColumn(ref _entitytypenum, Columns.ENTITYTYPENUM);
                    objectMapper.MapColumn(ref _etdatatypecode, Columns.ETDATATYPECODE);
                    objectMapper.MapColumn(ref _etdisplayname, Columns.ETDISPLAYNAME);
                    objectMapper.MapColumn(ref _etcolumnname, Columns.ETCOLUMNNAME);
                    objectMapper.MapColumn(ref _etrelatedtypenum, Columns.ETRELATEDTYPENUM);
                    objectMapper.MapColumn(ref _etlength, Columns.ETLENGTH);
                    objectMapper.MapColumn(ref _isprimary, Columns.ISPRIMARY);
                    objectMapper.MapColumn(ref _etdescription, Columns.ETDESCRIPTION);
                    objectMapper.MapColumn(ref _dependentrelation, Columns.DEPENDENTRELATION);
                    objectMapper.MapColumn(ref _etenumeration, Columns.ETENUMERATION);
                    objectMapper.MapColumn(ref _etdefaultvalue, Columns.ETDEFAULTVALUE);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref _istransient, Columns.ISTRANSIENT);
                    objectMapper.MapColumn(ref _etsource, Columns.ETSOURCE);
                    objectMapper.MapColumn(ref _etmaxnumkey, Columns.ETMAXNUMKEY);
                    objectMapper.MapColumn(ref _etusagetype, Columns.ETUSAGETYPE);
                    objectMapper.MapColumn(ref _etvisibility, Columns.ETVISIBILITY);
                    objectMapper.MapColumn(ref _ettrackchanges, Columns.ETTRACKCHANGES);
                    objectMapper.MapColumn(ref _etdatasetname, Columns.ETDATASETNAME);
                    objectMapper.MapColumn(ref _etpublishedid, Columns.ETPUBLISHEDID);
                    objectMapper.MapColumn(ref _etuiparameters, Columns.ETUIPARAMETERS);
                    // etsourcespec is the only column declared as DataType.Long with a size of
                    // 64000, and the only one exposed as a VarcharColumn. Its field is still a
                    // plain string like the other text fields.
                    objectMapper.MapColumn(ref _etsourcespec, Columns.ETSOURCESPEC);
                    objectMapper.MapColumn(ref _etmaskvalue, Columns.ETMASKVALUE);
                    objectMapper.MapColumn(ref _etshiftvalue, Columns.ETSHIFTVALUE);
                    objectMapper.MapColumn(ref _etdisplayfiltertype, Columns.ETDISPLAYFILTERTYPE);
                    objectMapper.MapColumn(ref _etmodulevisibility, Columns.ETMODULEVISIBILITY);
                    objectMapper.MapColumn(ref _etminschemaver, Columns.ETMINSCHEMAVER);
                    objectMapper.MapColumn(ref _etmaxschemaver, Columns.ETMAXSCHEMAVER);
                    objectMapper.MapColumn(ref _etpatchverdelta, Columns.ETPATCHVERDELTA);
                });
        }

        /// <summary>
        /// Set maxnum field with unique key if it's unset.
        /// </summary>
        /// <param name="dataSourceName">Datasource name.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is the value a new object starts with, so it stands for an unsaved record that
            // has no key yet. A nonzero key is left untouched, so calling this method again, or
            // calling it on a loaded row, never renumbers an existing record. This also means a
            // row cannot be stored with a real key of zero, because that key would be replaced
            // here.
            if (entityfieldnum == 0)
            {
                // The key is drawn per data source. The same object saved to two different data
                // sources may therefore receive different keys.
                // Assigning through the property rather than the field means the change goes
                // through setFieldIfDifferent, the same path as any other edit. Writing
                // _entityfieldnum directly would skip that call.
                entityfieldnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EntityFieldNum);
            }
        }

        /// <summary>
        /// Returns whether this class uses the non-standard Meldanix.Data.Keygenerator to generate keys.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // This returns a constant false for every instance. It does not depend on whether
            // SetMaxnumKey has assigned a key.
            get { return false; }
        }

        #region Table Definition

        /// <summary>
        ///  Initialize the data table structure.
        /// </summary>
        /// <returns></returns>
        internal static TableDefinition initTableDef()
        {
            // Keep this method free of any reference to the nested Columns class. Every Columns
            // member is built from _tableDef, and _tableDef is only assigned after this method
            // returns. If this method touched Columns, those members would be created while
            // _tableDef is still null.
            ColumnDefinition[] columns =
                {
                    new ColumnDefinition("entityfieldnum", DataType.Number)
                        {
                            // This is the only column flagged as the primary key, and the only one
                            // with a nonzero MaxNumKey. It is not an identity column, so the
                            // database does not assign its value. SetMaxnumKey must fill it in
                            // before a new row is written.
                            Property = "_entityfieldnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 548
                        },
                    new ColumnDefinition("entitytypenum", DataType.Number)
                        {
                            Property = "_entitytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("etdatatypecode", DataType.Number)
                        {
                            Property = "_etdatatypecode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("etdisplayname", DataType.StringFixedLength, 100)
                        {
                            Property = "_etdisplayname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("etcolumnname", DataType.StringFixedLength, 60)
                        {
                            Property = "_etcolumnname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("etrelatedtypenum", DataType.Number)
                        {
                            Property = "_etrelatedtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("etlength", DataType.Number)
                        {
                            Property = "_etlength", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("isprimary", DataType.Number)
                        {
                            Property = "_isprimary", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("etdescription", DataType.StringFixedLength, 255)
                        {
                            Property = "_etdescription", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("dependentrelation", DataType.Number)
                        {
                            Property = "_dependentrelation", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("etenumeration", DataType.StringFixedLength, 100)
                        {
                            Property = "_etenumeration", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("etdefaultvalue", DataType.StringFixedLength, 255)
                        {
                            Property = "_etdefaultvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("flags", DataType.Number)
                        {
                            Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("istransient", DataType.Number)
                        {
                            Property = "_istransient", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("etsource", DataType.StringFixedLength, 255)
                        {
                            Property = "_etsource", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("etmaxnumkey", DataType.StringFixedLength, 20)
                        {
                            Property = "_etmaxnumkey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("etusagetype", DataType.Number)
                        {
                            Property = "_etusagetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("etvisibility", DataType.Number)
                        {
                            Property = "_etvisibility", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("ettrackchanges", DataType.Number)
                        {
                            Property = "_ettrackchanges", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("etdatasetname", DataType.StringFixedLength, 100)
                        {
                            Property = "_etdatasetname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("etpublishedid", DataType.Number)
                        {
                            Property = "_etpublishedid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("etuiparameters", DataType.StringFixedLength, 100)
                        {
                            Property = "_etuiparameters", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("etsourcespec", DataType.String, 64000)
                        {
                            Property = "_etsourcespec", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("etmaskvalue", DataType.Number)
                        {
                            Property = "_etmaskvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("etshiftvalue", DataType.Number)
                        {
                            Property = "_etshiftvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("etdisplayfiltertype", DataType.Number)
                        {
                            Property = "_etdisplayfiltertype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("etmodulevisibility", DataType.Number)
                        {
                            Property = "_etmodulevisibility", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("etminschemaver", DataType.Number)
                        {
                            Property = "_etminschemaver", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("etmaxschemaver", DataType.Number)
                        {
                            Property = "_etmaxschemaver", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        },
                    new ColumnDefinition("etpatchverdelta", DataType.Number)
                        {
                            Property = "_etpatchverdelta", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
                        }
                };

            // The unique index names its column by array position, so columns[0] must stay the
            // entityfieldnum definition. Moving another column to the front would silently make
            // that column the unique one. Because the index is unique, two rows with the same
            // entityfieldnum cannot both be stored.
            IndexDefinition[] indexes =
                {
                    new IndexDefinition("entityfield1", new ColumnDefinition[] { columns[0] }, DbSpace.Permanent) { IsUnique = true },
                };

            // Construct the TableDef. This serves as a static implementation of the columns and indexes in the database
            // to support code-based queries.
            // The definition is built exactly once, from the static initializer of _tableDef, and
            // is shared by every instance and by every Columns member.
            return new TableDefinition("entityfield", columns, indexes, DbSpace.Permanent, typeof(entityfield), "dranerel");
        }

        #endregion Table Definition

        #region Database Columns

        /// <summary>
        /// Columns in the entityfield table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly IntegerColumn ENTITYFIELDNUM = DatabaseColumn.Create<IntegerColumn>("entityfieldnum", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly IntegerColumn ENTITYTYPENUM = DatabaseColumn.Create<IntegerColumn>("entitytypenum", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly IntegerColumn ETDATATYPECODE = DatabaseColumn.Create<IntegerColumn>("etdatatypecode", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly CharColumn ETDISPLAYNAME = DatabaseColumn.Create<CharColumn>("etdisplayname", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly CharColumn ETCOLUMNNAME = DatabaseColumn.Create<CharColumn>("etcolumnname", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly IntegerColumn ETRELATEDTYPENUM = DatabaseColumn.Create<IntegerColumn>("etrelatedtypenum", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly IntegerColumn ETLENGTH = DatabaseColumn.Create<IntegerColumn>("etlength", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly IntegerColumn ISPRIMARY = DatabaseColumn.Create<IntegerColumn>("isprimary", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly CharColumn ETDESCRIPTION = DatabaseColumn.Create<CharColumn>("etdescription", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly IntegerColumn DEPENDENTRELATION = DatabaseColumn.Create<IntegerColumn>("dependentrelation", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly CharColumn ETENUMERATION = DatabaseColumn.Create<CharColumn>("etenumeration", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly CharColumn ETDEFAULTVALUE = DatabaseColumn.Create<CharColumn>("etdefaultvalue", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly IntegerColumn ISTRANSIENT = DatabaseColumn.Create<IntegerColumn>("istransient", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly CharColumn ETSOURCE = DatabaseColumn.Create<CharColumn>("etsource", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly CharColumn ETMAXNUMKEY = DatabaseColumn.Create<CharColumn>("etmaxnumkey", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly IntegerColumn ETUSAGETYPE = DatabaseColumn.Create<IntegerColumn>("etusagetype", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly IntegerColumn ETVISIBILITY = DatabaseColumn.Create<IntegerColumn>("etvisibility", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly IntegerColumn ETTRACKCHANGES = DatabaseColumn.Create<IntegerColumn>("ettrackchanges", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly CharColumn ETDATASETNAME = DatabaseColumn.Create<CharColumn>("etdatasetname", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly IntegerColumn ETPUBLISHEDID = DatabaseColumn.Create<IntegerColumn>("etpublishedid", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly CharColumn ETUIPARAMETERS = DatabaseColumn.Create<CharColumn>("etuiparameters", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly VarcharColumn ETSOURCESPEC = DatabaseColumn.Create<VarcharColumn>("etsourcespec", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly IntegerColumn ETMASKVALUE = DatabaseColumn.Create<IntegerColumn>("etmaskvalue", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly IntegerColumn ETSHIFTVALUE = DatabaseColumn.Create<IntegerColumn>("etshiftvalue", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly IntegerColumn ETDISPLAYFILTERTYPE = DatabaseColumn.Create<IntegerColumn>("etdisplayfiltertype", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly IntegerColumn ETMODULEVISIBILITY = DatabaseColumn.Create<IntegerColumn>("etmodulevisibility", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly IntegerColumn ETMINSCHEMAVER = DatabaseColumn.Create<IntegerColumn>("etminschemaver", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly IntegerColumn ETMAXSCHEMAVER = DatabaseColumn.Create<IntegerColumn>("etmaxschemaver", _tableDef);

            /// <summary>
            /// Column member.
            /// </summary>
            public static readonly IntegerColumn ETPATCHVERDELTA = DatabaseColumn.Create<IntegerColumn>("etpatchverdelta", _tableDef);

            /// <summary>
            /// Member for all columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                ENTITYFIELDNUM,
                ENTITYTYPENUM,
                ETDATATYPECODE,
                ETDISPLAYNAME,
                ETCOLUMNNAME,
                ETRELATEDTYPENUM,
                ETLENGTH,
                ISPRIMARY,
                ETDESCRIPTION,
                DEPENDENTRELATION,
                ETENUMERATION,
                ETDEFAULTVALUE,
                FLAGS,
                ISTRANSIENT,
                ETSOURCE,
                ETMAXNUMKEY,
                ETUSAGETYPE,
                ETVISIBILITY,
                ETTRACKCHANGES,
                ETDATASETNAME,
                ETPUBLISHEDID,
                ETUIPARAMETERS,
                ETSOURCESPEC,
                ETMASKVALUE,
                ETSHIFTVALUE,
                ETDISPLAYFILTERTYPE,
                ETMODULEVISIBILITY,
                ETMINSCHEMAVER,
                ETMAXSCHEMAVER,
                ETPATCHVERDELTA
            });
        }

        /// <summary>
        /// String constants to reference column names.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Each constant must be identical to the name used in initTableDef, in Columns and in
            /// the matching setter. All four spell the name separately, so a rename has to change
            /// each of them.
            /// </summary>
            public const string ENTITYFIELDNUM = "entityfieldnum";

            public const string ENTITYTYPENUM = "entitytypenum";

            public const string ETDATATYPECODE = "etdatatypecode";

            public const string ETDISPLAYNAME = "etdisplayname";

            public const string ETCOLUMNNAME = "etcolumnname";

            public const string ETRELATEDTYPENUM = "etrelatedtypenum";

            public const string ETLENGTH = "etlength";

            public const string ISPRIMARY = "isprimary";

            public const string ETDESCRIPTION = "etdescription";

            public const string DEPENDENTRELATION = "dependentrelation";

            public const string ETENUMERATION = "etenumeration";

            public const string ETDEFAULTVALUE = "etdefaultvalue";

            public const string FLAGS = "flags";

            public const string ISTRANSIENT = "istransient";

            public const string ETSOURCE = "etsource";

            public const string ETMAXNUMKEY = "etmaxnumkey";

            public const string ETUSAGETYPE = "etusagetype";

            public const string ETVISIBILITY = "etvisibility";

            public const string ETTRACKCHANGES = "ettrackchanges";

            public const string ETDATASETNAME = "etdatasetname";

            public const string ETPUBLISHEDID = "etpublishedid";

            public const string ETUIPARAMETERS = "etuiparameters";

            public const string ETSOURCESPEC = "etsourcespec";

            public const string ETMASKVALUE = "etmaskvalue";

            public const string ETSHIFTVALUE = "etshiftvalue";

            public const string ETDISPLAYFILTERTYPE = "etdisplayfiltertype";

            public const string ETMODULEVISIBILITY = "etmodulevisibility";

            public const string ETMINSCHEMAVER = "etminschemaver";

            public const string ETMAXSCHEMAVER = "etmaxschemaver";

            /// <summary>
            /// This is the last column of the table. A new column would need a constant after it,
            /// plus a definition, a Columns member, an entry in All and a mapping.
            /// </summary>
            public const string ETPATCHVERDELTA = "etpatchverdelta";
        }

        #endregion Database Columns

        /// <summary>
        /// Table definition for use with code-based queries.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    }
}
