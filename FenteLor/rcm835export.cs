namespace FenteLor
{
    [System.Serializable]
    public sealed class rcm835export : Meldanix.Data.DataObject
    {
        private long _rcm835exportnum;
        private long _rcmqueuenum;
        private long _destqueuenum;
        private long _rcmhostsystemnum;
        private long _flags;
        private long _isadate;
        private long _gsdate;
        private long _bprdate;
        private long _rcmsefconfignum;
        private long _maxbatchcount;
        private long _postprocreturn;
        private long _archivedoctypenum;
        private static string _tableName;
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // Every instance returns the same shared static definition.
            return _tableDef;
        }
        /// <summary>
        /// <para>Key for manual config export                                               </para>
        /// <para>Maximum Length (bytes): 0             </para>
        /// <para>Sql Type: System.Int64</para>
        /// </summary>
        public long rcm835exportnum
        {
            get
            {
                return _rcm835exportnum;
            }
            set
            {
                // The name passed to setFieldIfDifferent must match the column name, because it
                // identifies the field that changed. The same rule holds for every setter in this
                // class.
                base.setFieldIfDifferent(ref _rcm835exportnum, value, "rcm835exportnum");
            }
        }
        /// <summary>
        /// <para>Unique export name                                                        </para>
        /// <para>Maximum Length (bytes): 255           </para>
        /// <para>Sql Type: System.String</para>
        /// </summary>
        public string rcm835exportname
        {
            get
            {
                return _rcm835exportname;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcm835exportname, value, "rcm835exportname");
            }
        }
        /// <summary>
        /// <para>Queue that book builder searches for docs to export                        </para>
        /// <para>Maximum Length (bytes): 0             </para>
        /// <para>Sql Type: System.Int64</para>
        /// </summary>
        public long rcmqueuenum
        {
            get
            {
                return _rcmqueuenum;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmqueuenum, value, "rcmqueuenum");
            }
        }
        /// <summary>
        /// <para>desitination queue doc number (if applicable to this method of export      </para>
        /// <para>Maximum Length (bytes): 0             </para>
        /// <para>Sql Type: System.Int64</para>
        /// </summary>
        public long destqueuenum
        {
            get
            {
                return _destqueuenum;
            }
            set
            {
                base.setFieldIfDifferent(ref _destqueuenum, value, "destqueuenum");
            }
        }
        /// <summary>
        /// <para>OnBase_Hosts FK                                                   </para>
        /// <para>Maximum Length (bytes): 0             </para>
        /// <para>Sql Type: System.Int64</para>
        /// </summary>
        public long rcmhostsystemnum
        {
            get
            {
                return _rcmhostsystemnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmhostsystemnum, value, "rcmhostsystemnum");
            }
        }
        /// <summary>
        /// <para>Path & name of 837 X12 SEF                                           </para>
        /// <para>Maximum Length (bytes): 255           </para>
        /// <para>Sql Type: System.String</para>
        /// </summary>
        public string schemalocation
        {
            get
            {
                return _schemalocation;
            }
            set
            {
                base.setFieldIfDifferent(ref _schemalocation, value, "schemalocation");
            }
        }
        /// <summary>
        /// <para>Path where 835s will be written                                      </para>
        /// <para>Maximum Length (bytes): 255           </para>
        /// <para>Sql Type: System.String</para>
        /// </summary>
        public string outputlocation
        {
            get
            {
                return _outputlocation;
            }
            set
            {
                base.setFieldIfDifferent(ref _outputlocation, value, "outputlocation");
            }
        }
        /// <summary>
        /// <para>Path where 835s will be copied to                                                       </para>
        /// <para>Maximum Length (bytes): 255           </para>
        /// <para>Sql Type: System.String</para>
        /// </summary>
        public string archivelocation
        {
            get
            {
                return _archivelocation;
            }
            set
            {
                base.setFieldIfDifferent(ref _archivelocation, value, "archivelocation");
            }
        }
        /// <summary>
        /// <para>See flag char's RCM_FLAG_                                            </para>
        /// <para>Maximum Length (bytes): 0             </para>
        /// <para>Sql Type: System.Int64</para>
        /// </summary>
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                base.setFieldIfDifferent(ref _flags, value, "flags");
            }
        }
        /// <summary>
        /// <para>yymmdd (ISA Interchange Date)                                            </para>
        /// <para>Maximum Length (bytes): 0             </para>
        /// <para>Sql Type: System.Int64</para>
        /// </summary>
        public long isadate
        {
            get
            {
                return _isadate;
            }
            set
            {
                base.setFieldIfDifferent(ref _isadate, value, "isadate");
            }
        }
        /// <summary>
        /// <para>ccyymmdd (GS Date)                                                        </para>
        /// <para>Maximum Length (bytes): 0             </para>
        /// <para>Sql Type: System.Int64</para>
        /// </summary>
        public long gsdate
        {
            get
            {
                return _gsdate;
            }
            set
            {
                base.setFieldIfDifferent(ref _gsdate, value, "gsdate");
            }
        }
        /// <summary>
        /// <para>Business Production Date                                                     </para>
        /// <para>Maximum Length (bytes): 0             </para>
        /// <para>Sql Type: System.Int64</para>
        /// </summary>
        public long bprdate
        {
            get
            {
                return _bprdate;
            }
            set
            {
                base.setFieldIfDifferent(ref _bprdate, value, "bprdate");
            }
        }
        /// <summary>
        /// <para>NPI or TIN (as appropriate to the ISA03) this is usually provided by HIS      </para>
        /// <para>Maximum Length (bytes): 40            </para>
        /// <para>Sql Type: System.String</para>
        /// </summary>
        public string senderid
        {
            // The column is limited to 40 characters.
            get
            {
                return _senderid;
            }
            set
            {
                base.setFieldIfDifferent(ref _senderid, value, "senderid");
            }
        }
        /// <summary>
        /// <para>NPI or TIN (as appropriate to the ISA03)                                     </para>
        /// <para>Maximum Length (bytes): 15            </para>
        /// <para>Sql Type: System.String</para>
        /// </summary>
        public string expreceiverid
        {
            // The column is limited to 15 characters.
            get
            {
                return _expreceiverid;
            }
            set
            {
                base.setFieldIfDifferent(ref _expreceiverid, value, "expreceiverid");
            }
        }
        /// <summary>
        /// <para>ISA05 Qualifier - PlanNum may change per export                               </para>
        /// <para>Maximum Length (bytes): 2             </para>
        /// <para>Sql Type: System.String</para>
        /// </summary>
        public string payerplanid
        {
            // The column is 2 characters wide.
            get
            {
                return _payerplanid;
            }
            set
            {
                base.setFieldIfDifferent(ref _payerplanid, value, "payerplanid");
            }
        }
        /// <summary>
        /// <para>ISA07 Qualifier                                                    </para>
        /// <para>Maximum Length (bytes): 2             </para>
        /// <para>Sql Type: System.String</para>
        /// </summary>
        public string payeeplanid
        {
            // The column is 2 characters wide.
            get
            {
                return _payeeplanid;
            }
            set
            {
                base.setFieldIfDifferent(ref _payeeplanid, value, "payeeplanid");
            }
        }
        /// <summary>
        /// <para>Client Name for filename                                </para>
        /// <para>Maximum Length (bytes): 60            </para>
        /// <para>Sql Type: System.String</para>
        /// </summary>
        public string clientname
        {
            get
            {
                return _clientname;
            }
            set
            {
                base.setFieldIfDifferent(ref _clientname, value, "clientname");
            }
        }
        /// <summary>
        /// <para>Client Addr for filename                                     </para>
        /// <para>Maximum Length (bytes): 55            </para>
        /// <para>Sql Type: System.String</para>
        /// </summary>
        public string clientaddress
        {
            get
            {
                return _clientaddress;
            }
            set
            {
                base.setFieldIfDifferent(ref _clientaddress, value, "clientaddress");
            }
        }
        /// <summary>
        /// <para>Client City for filename                          </para>
        /// <para>Maximum Length (bytes): 30            </para>
        /// <para>Sql Type: System.String</para>
        /// </summary>
        public string clientcity
        {
            get
            {
                return _clientcity;
            }
            set
            {
                base.setFieldIfDifferent(ref _clientcity, value, "clientcity");
            }
        }
        /// <summary>
        /// <para>Client State for filename                         </para>
        /// <para>Maximum Length (bytes): 2             </para>
        /// <para>Sql Type: System.String</para>
        /// </summary>
        public string clientstate
        {
            // The column is 2 characters wide.
            get
            {
                return _clientstate;
            }
            set
            {
                base.setFieldIfDifferent(ref _clientstate, value, "clientstate");
            }
        }
        /// <summary>
        /// <para>Client ZIP for filename                                </para>
        /// <para>Maximum Length (bytes): 15            </para>
        /// <para>Sql Type: System.String</para>
        /// </summary>
        public string clientzip
        {
            get
            {
                return _clientzip;
            }
            set
            {
                base.setFieldIfDifferent(ref _clientzip, value, "clientzip");
            }
        }
        /// <summary>
        /// <para>Filename                                           </para>
        /// <para>Maximum Length (bytes): 255           </para>
        /// <para>Sql Type: System.String</para>
        /// </summary>
        public string filenameformat
        {
            get
            {
                return _filenameformat;
            }
            set
            {
                base.setFieldIfDifferent(ref _filenameformat, value, "filenameformat");
            }
        }
        /// <summary>
        /// <para>formatted YYYY-MM-DD for fiscal year end / reporting period   </para>
        /// <para>Maximum Length (bytes): 8             </para>
        /// <para>Sql Type: System.String</para>
        /// </summary>
        public string fiscalyearend
        {
            // The column is limited to 8 characters.
            get
            {
                return _fiscalyearend;
            }
            set
            {
                base.setFieldIfDifferent(ref _fiscalyearend, value, "fiscalyearend");
            }
        }
        /// <summary>
        /// <para>separator characters for zz (REF*EJ and REF*FT) ie |*2|*3 would be three pairs</para>
        /// <para>Maximum Length (bytes): 5             </para>
        /// <para>Sql Type: System.String</para>
        /// </summary>
        public string refzzseparator
        {
            // The column is limited to 5 characters.
            get
            {
                return _refzzseparator;
            }
            set
            {
                base.setFieldIfDifferent(ref _refzzseparator, value, "refzzseparator");
            }
        }
        /// <summary>
        /// <para>SEF 837 config FK                                                      </para>
        /// <para>Maximum Length (bytes): 0             </para>
        /// <para>Sql Type: System.Int64</para>
        /// </summary>
        public long rcmsefconfignum
        {
            get
            {
                return _rcmsefconfignum;
            }
            set
            {
                base.setFieldIfDifferent(ref _rcmsefconfignum, value, "rcmsefconfignum");
            }
        }
        /// <summary>
        /// <para>Optonal - target number of transactions to be in an export            </para>
        /// <para>Maximum Length (bytes): 0             </para>
        /// <para>Sql Type: System.Int64</para>
        /// </summary>
        public long maxbatchcount
        {
            // 0 is the default value for a record that has not set this optional target.
            get
            {
                return _maxbatchcount;
            }
            set
            {
                base.setFieldIfDifferent(ref _maxbatchcount, value, "maxbatchcount");
            }
        }
        /// <summary>
        /// <para>Segment Terminator                                                              </para>
        /// <para>Maximum Length (bytes): 1             </para>
        /// <para>Sql Type: System.String</para>
        /// </summary>
        public string segterminator
        {
            // The column is one character wide. This character ends each segment and has to differ
            // from the element and composite separators.
            get
            {
                return _segterminator;
            }
            set
            {
                base.setFieldIfDifferent(ref _segterminator, value, "segterminator");
            }
        }
        /// <summary>
        /// <para>ELement Separator                                               </para>
        /// <para>Maximum Length (bytes): 1             </para>
        /// <para>Sql Type: System.String</para>
        /// </summary>
        public string elseparator
        {
            // The column is one character wide. This character separates elements within a
            // segment.
            get
            {
                return _elseparator;
            }
            set
            {
                base.setFieldIfDifferent(ref _elseparator, value, "elseparator");
            }
        }
        /// <summary>
        /// <para>Composite Element Delimiter                       </para>
        /// <para>Maximum Length (bytes): 1             </para>
        /// <para>Sql Type: System.String</para>
        /// </summary>
        public string subelseparator
        {
            // The column is one character wide. This character separates the parts of a composite
            // element.
            get
            {
                return _subelseparator;
            }
            set
            {
                base.setFieldIfDifferent(ref _subelseparator, value, "subelseparator");
            }
        }
        /// <summary>
        /// <para>Post Processing program path                                   </para>
        /// <para>Maximum Length (bytes): 255           </para>
        /// <para>Sql Type: System.String</para>
        /// </summary>
        public string postproclocation
        {
            get
            {
                return _postproclocation;
            }
            set
            {
                base.setFieldIfDifferent(ref _postproclocation, value, "postproclocation");
            }
        }
        /// <summary>
        /// <para>type of return (filename|raw|xml)                                      </para>
        /// <para>Maximum Length (bytes): 0             </para>
        /// <para>Sql Type: System.Int64</para>
        /// </summary>
        public long postprocreturn
        {
            // Held as an integer code, not as text.
            get
            {
                return _postprocreturn;
            }
            set
            {
                base.setFieldIfDifferent(ref _postprocreturn, value, "postprocreturn");
            }
        }
        /// <summary>
        /// <para>-port 5432 -database onbaseDefault -user onbase*         </para>
        /// <para>Maximum Length (bytes): 255           </para>
        /// <para>Sql Type: System.String</para>
        /// </summary>
        public string postprocparams
        {
            get
            {
                return _postprocparams;
            }
            set
            {
                base.setFieldIfDifferent(ref _postprocparams, value, "postprocparams");
            }
        }
        /// <summary>
        /// <para>Archive Output Document Type                                                    </para>
        /// <para>Maximum Length (bytes): 0             </para>
        /// <para>Sql Type: System.Int64</para>
        /// </summary>
        public long archivedoctypenum
        {
            get
            {
                return _archivedoctypenum;
            }
            set
            {
                base.setFieldIfDifferent(ref _archivedoctypenum, value, "archivedoctypenum");
            }
        }
        public static string TableName
        {
            get
            {
                // The name is filled in on first read. Concurrent first reads would each assign
                // the same literal.
                if ((_tableName == null))
                {
                    _tableName = "rcm835export";
                }
                return _tableName;
            }
        }
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Each backing field is passed by ref and bound to its column, so loads and saves go
            // straight to the field and skip the property setters. Every field mapped here must
            // have a column of the same name in initTableDef.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._rcm835exportnum, rcm835export.Columns.RCM835EXPORTNUM);
                objectMapper.MapColumn(ref this._rcm835exportname, rcm835export.Columns.RCM835EXPORTNAME);
                objectMapper.MapColumn(ref this._rcmqueuenum, rcm835export.Columns.RCMQUEUENUM);
                objectMapper.MapColumn(ref this._destqueuenum, rcm835export.Columns.DESTQUEUENUM);
                objectMapper.MapColumn(ref this._rcmhostsystemnum, rcm835export.Columns.RCMHOSTSYSTEMNUM);
                objectMapper.MapColumn(ref this._schemalocation, rcm835export.Columns.SCHEMALOCATION);
                objectMapper.MapColumn(ref this._outputlocation, rcm835export.Columns.OUTPUTLOCATION);
                objectMapper.MapColumn(ref this._archivelocation, rcm835export.Columns.ARCHIVELOCATION);
                objectMapper.MapColumn(ref this._flags, rcm835export.Columns.FLAGS);
                objectMapper.MapColumn(ref this._isadate, rcm835export.Columns.ISADATE);
                objectMapper.MapColumn(ref this._gsdate, rcm835export.Columns.GSDATE);
                objectMapper.MapColumn(ref this._bprdate, rcm835export.Columns.BPRDATE);
                objectMapper.MapColumn(ref this._senderid, rcm835export.Columns.SENDERID);
                objectMapper.MapColumn(ref this._expreceiverid, rcm835export.Columns.EXPRECEIVERID);
                objectMapper.MapColumn(ref this._payerplanid, rcm835export.Columns.PAYERPLANID);
                objectMapper.MapColumn(ref this._payeeplanid, rcm835export.Columns.PAYEEPLANID);
                objectMapper.MapColumn(ref this._clientname, rcm835export.Columns.CLIENTNAME);
                objectMapper.MapColumn(ref this._clientaddress, rcm835export.Columns.CLIENTADDRESS);
                objectMapper.MapColumn(ref this._clientcity, rcm835export.Columns.CLIENTCITY);
                objectMapper.MapColumn(ref this._clientstate, rcm835export.Columns.CLIENTSTATE);
                objectMapper.MapColumn(ref this._clientzip, rcm835export.Columns.CLIENTZIP);
                objectMapper.MapColumn(ref this._filenameformat, rcm835export.Columns.FILENAMEFORMAT);
                objectMapper.MapColumn(ref this._fiscalyearend, rcm835export.Columns.FISCALYEAREND);
                objectMapper.MapColumn(ref this._refzzseparator, rcm835export.Columns.REFZZSEPARATOR);
                objectMapper.MapColumn(ref this._rcmsefconfignum, rcm835export.Columns.RCMSEFCONFIGNUM);
                objectMapper.MapColumn(ref this._maxbatchcount, rcm835export.Columns.MAXBATCHCOUNT);
                objectMapper.MapColumn(ref this._segterminator, rcm835export.Columns.SEGTERMINATOR);
                objectMapper.MapColumn(ref this._elseparator, rcm835export.Columns.ELSEPARATOR);
                objectMapper.MapColumn(ref this._subelseparator, rcm835export.Columns.SUBELSEPARATOR);
                objectMapper.MapColumn(ref this._postproclocation, rcm835export.Columns.POSTPROCLOCATION);
                objectMapper.MapColumn(ref this._postprocreturn, rcm835export.Columns.POSTPROCRETURN);
                objectMapper.MapColumn(ref this._postprocparams, rcm835export.Columns.POSTPROCPARAMS);
                objectMapper.MapColumn(ref this._archivedoctypenum, rcm835export.Columns.ARCHIVEDOCTYPENUM);
            });
        }
        /// <summary>
        /// Sets the MaxnumKey property on a table.
        /// </summary>
        /// <param name="dataSourceName">Database where the MaxnumKey exist.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A key of 0 means none has been assigned yet. A fresh instance starts at 0 because
            // long fields default to zero. A nonzero key is kept as it is, so calling this twice
            // on the same record does not draw a second key.
            if ((this.rcm835exportnum == 0))
            {
                // The new key comes from the legacy key counter for this table in the given data
                // source.
                this.rcm835exportnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagement835ExportNum);
            }
        }
        /// <summary>
        /// Indicates whether the ID properties should use non-standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Always false for this table.
            get
            {
                return false;
            }
        }
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // The array size must equal the number of columns defined below, which is 33 (indexes
            // 0 to 32). The same 33 columns appear in the same order in InitializeColumns,
            // Columns.All and ColumnNames. A column added or removed here must be changed in all
            // of those places and given a backing field and a property.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[33];
            columns[0] = new Meldanix.Data.ColumnDefinition("rcm835exportnum", Meldanix.Data.DataType.Integer);
            columns[0].Property = "_rcm835exportnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Only the primary key column gets a nonzero MaxNumKey. Every other column below sets
            // it to 0.
            columns[0].MaxNumKey = 1079;
            columns[1] = new Meldanix.Data.ColumnDefinition("rcm835exportname", Meldanix.Data.DataType.Char, 255);
            columns[1].Property = "_rcm835exportname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new Meldanix.Data.ColumnDefinition("rcmqueuenum", Meldanix.Data.DataType.Integer);
            columns[2].Property = "_rcmqueuenum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new Meldanix.Data.ColumnDefinition("destqueuenum", Meldanix.Data.DataType.Integer);
            columns[3].Property = "_destqueuenum";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new Meldanix.Data.ColumnDefinition("rcmhostsystemnum", Meldanix.Data.DataType.Integer);
            columns[4].Property = "_rcmhostsystemnum";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new Meldanix.Data.ColumnDefinition("schemalocation", Meldanix.Data.DataType.Char, 255);
            columns[5].Property = "_schemalocation";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new Meldanix.Data.ColumnDefinition("outputlocation", Meldanix.Data.DataType.Char, 255);
            columns[6].Property = "_outputlocation";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new Meldanix.Data.ColumnDefinition("archivelocation", Meldanix.Data.DataType.Char, 255);
            columns[7].Property = "_archivelocation";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
            columns[8].Property = "_flags";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new Meldanix.Data.ColumnDefinition("isadate", Meldanix.Data.DataType.Integer);
            columns[9].Property = "_isadate";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            columns[10] = new Meldanix.Data.ColumnDefinition("gsdate", Meldanix.Data.DataType.Integer);
            columns[10].Property = "_gsdate";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
            columns[11] = new Meldanix.Data.ColumnDefinition("bprdate", Meldanix.Data.DataType.Integer);
            columns[11].Property = "_bprdate";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;
            columns[12] = new Meldanix.Data.ColumnDefinition("senderid", Meldanix.Data.DataType.Char, 40);
            columns[12].Property = "_senderid";
            columns[12].IsPrimary = false;
            columns[12].IsIdentity = false;
            columns[12].MaxNumKey = 0;
            columns[13] = new Meldanix.Data.ColumnDefinition("expreceiverid", Meldanix.Data.DataType.Char, 15);
            columns[13].Property = "_expreceiverid";
            columns[13].IsPrimary = false;
            columns[13].IsIdentity = false;
            columns[13].MaxNumKey = 0;
            columns[14] = new Meldanix.Data.ColumnDefinition("payerplanid", Meldanix.Data.DataType.Char, 2);
            columns[14].Property = "_payerplanid";
            columns[14].IsPrimary = false;
            columns[14].IsIdentity = false;
            columns[14].MaxNumKey = 0;
            columns[15] = new Meldanix.Data.ColumnDefinition("payeeplanid", Meldanix.Data.DataType.Char, 2);
            columns[15].Property = "_payeeplanid";
            columns[15].IsPrimary = false;
            columns[15].IsIdentity = false;
            columns[15].MaxNumKey = 0;
            columns[16] = new Meldanix.Data.ColumnDefinition("clientname", Meldanix.Data.DataType.Char, 60);
            columns[16].Property = "_clientname";
            columns[16].IsPrimary = false;
            columns[16].IsIdentity = false;
            columns[16].MaxNumKey = 0;
            columns[17] = new Meldanix.Data.ColumnDefinition("clientaddress", Meldanix.Data.DataType.Char, 55);
            columns[17].Property = "_clientaddress";
            columns[17].IsPrimary = false;
            columns[17].IsIdentity = false;
            columns[17].MaxNumKey = 0;
            columns[18] = new Meldanix.Data.ColumnDefinition("clientcity", Meldanix.Data.DataType.Char, 30);
            columns[18].Property = "_clientcity";
            columns[18].IsPrimary = false;
            columns[18].IsIdentity = false;
            columns[18].MaxNumKey = 0;
            columns[19] = new Meldanix.Data.ColumnDefinition("clientstate", Meldanix.Data.DataType.Char, 2);
            columns[19].Property = "_clientstate";
            columns[19].IsPrimary = false;
            columns[19].IsIdentity = false;
            columns[19].MaxNumKey = 0;
            columns[20] = new Meldanix.Data.ColumnDefinition("clientzip", Meldanix.Data.DataType.Char, 15);
            columns[20].Property = "_clientzip";
            columns[20].IsPrimary = false;
            columns[20].IsIdentity = false;
            columns[20].MaxNumKey = 0;
            columns[21] = new Meldanix.Data.ColumnDefinition("filenameformat", Meldanix.Data.DataType.Char, 255);
            columns[21].Property = "_filenameformat";
            columns[21].IsPrimary = false;
            columns[21].IsIdentity = false;
            columns[21].MaxNumKey = 0;
            columns[22] = new Meldanix.Data.ColumnDefinition("fiscalyearend", Meldanix.Data.DataType.Char, 8);
            columns[22].Property = "_fiscalyearend";
            columns[22].IsPrimary = false;
            columns[22].IsIdentity = false;
            columns[22].MaxNumKey = 0;
            columns[23] = new Meldanix.Data.ColumnDefinition("refzzseparator", Meldanix.Data.DataType.Char, 5);
            columns[23].Property = "_refzzseparator";
            columns[23].IsPrimary = false;
            columns[23].IsIdentity = false;
            columns[23].MaxNumKey = 0;
            columns[24] = new Meldanix.Data.ColumnDefinition("rcmsefconfignum", Meldanix.Data.DataType.Integer);
            columns[24].Property = "_rcmsefconfignum";
            columns[24].IsPrimary = false;
            columns[24].IsIdentity = false;
            columns[24].MaxNumKey = 0;
            columns[25] = new Meldanix.Data.ColumnDefinition("maxbatchcount", Meldanix.Data.DataType.Integer);
            columns[25].Property = "_maxbatchcount";
            columns[25].IsPrimary = false;
            columns[25].IsIdentity = false;
            columns[25].MaxNumKey = 0;
            columns[26] = new Meldanix.Data.ColumnDefinition("segterminator", Meldanix.Data.DataType.Char, 1);
            columns[26].Property = "_segterminator";
            columns[26].IsPrimary = false;
            columns[26].IsIdentity = false;
            columns[26].MaxNumKey = 0;
            columns[27] = new Meldanix.Data.ColumnDefinition("elseparator", Meldanix.Data.DataType.Char, 1);
            columns[27].Property = "_elseparator";
            columns[27].IsPrimary = false;
            columns[27].IsIdentity = false;
            columns[27].MaxNumKey = 0;
            columns[28] = new Meldanix.Data.ColumnDefinition("subelseparator", Meldanix.Data.DataType.Char, 1);
            columns[28].Property = "_subelseparator";
            columns[28].IsPrimary = false;
            columns[28].IsIdentity = false;
            columns[28].MaxNumKey = 0;
            columns[29] = new Meldanix.Data.ColumnDefinition("postproclocation", Meldanix.Data.DataType.Char, 255);
            columns[29].Property = "_postproclocation";
            columns[29].IsPrimary = false;
            columns[29].IsIdentity = false;
            columns[29].MaxNumKey = 0;
            columns[30] = new Meldanix.Data.ColumnDefinition("postprocreturn", Meldanix.Data.DataType.Integer);
            columns[30].Property = "_postprocreturn";
            columns[30].IsPrimary = false;
            columns[30].IsIdentity = false;
            columns[30].MaxNumKey = 0;
            columns[31] = new Meldanix.Data.ColumnDefinition("postprocparams", Meldanix.Data.DataType.Char, 255);
            columns[31].Property = "_postprocparams";
            columns[31].IsPrimary = false;
            columns[31].IsIdentity = false;
            columns[31].MaxNumKey = 0;
            columns[32] = new Meldanix.Data.ColumnDefinition("archivedoctypenum", Meldanix.Data.DataType.Integer);
            columns[32].Property = "_archivedoctypenum";
            columns[32].IsPrimary = false;
            columns[32].IsIdentity = false;
            columns[32].MaxNumKey = 0;
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
            // The one index covers only rcm835exportnum and is unique, so uniqueness is enforced
            // here for the key column alone.
            indexes[0] = new Meldanix.Data.IndexDefinition("rcm835export1", new Meldanix.Data.ColumnDefinition[] {
                        columns[0]}, Meldanix.Data.DbSpace.Default);
            indexes[0].IsUnique = true;
            // The type passed here lets the definition map back to rcm835export. The table name
            // must stay equal to the TableName literal.
            return new Meldanix.Data.TableDefinition("rcm835export", columns, indexes, Meldanix.Data.DbSpace.Default, typeof(FenteLor.rcm835export), "dranerel");
        }
        /// <summary>
        /// String fields start at ONBASE_DEFAULT_STRING rather than null, so an unset string column
        /// holds that default instead of null. Long fields start at 0.
        /// </summary>
        private string _rcm835exportname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _schemalocation = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _outputlocation = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _archivelocation = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _senderid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _expreceiverid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _payerplanid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _payeeplanid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _clientname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _clientaddress = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _clientcity = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _clientstate = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _clientzip = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _filenameformat = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _fiscalyearend = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _refzzseparator = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _segterminator = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _elseparator = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _subelseparator = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _postproclocation = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _postprocparams = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public rcm835export()
        {
        }
        /// <summary>
        /// Contains all valid columns on the rcm835export table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// <para>Key for manual config export                                           </para>
            /// <para>Sql Type: System.Int64</para>
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCM835EXPORTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcm835exportnum", _tableDef);
            /// <summary>
            /// <para>Unique export name                                                   </para>
            /// <para>Sql Type: System.String</para>
            /// </summary>
            public static readonly Meldanix.Data.CharColumn RCM835EXPORTNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcm835exportname", _tableDef);
            /// <summary>
            /// <para>Queue that book builder searches for docs to export                          </para>
            /// <para>Sql Type: System.Int64</para>
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCMQUEUENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmqueuenum", _tableDef);
            /// <summary>
            /// <para>desitination queue doc number (if applicable to this method of export        </para>
            /// <para>Sql Type: System.Int64</para>
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn DESTQUEUENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("destqueuenum", _tableDef);
            /// <summary>
            /// <para>OnBase_Hosts FK                                                      </para>
            /// <para>Sql Type: System.Int64</para>
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCMHOSTSYSTEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmhostsystemnum", _tableDef);
            /// <summary>
            /// <para>Path & name of 837 X12 SEF                                            </para>
            /// <maxsize value="255"/>
            /// <para>Sql Type: System.String</para>
            /// </summary>
            public static readonly Meldanix.Data.CharColumn SCHEMALOCATION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("schemalocation", _tableDef);
            /// <summary>
            /// <para>Path where 835s will be written                                       </para>
            /// <maxsize value="255"/>
            /// <para>Sql Type: System.String</para>
            /// </summary>
            public static readonly Meldanix.Data.CharColumn OUTPUTLOCATION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("outputlocation", _tableDef);
            /// <summary>
            /// <para>Path where 835s will be copied to                                                        </para>
            /// <maxsize value="255"/>
            /// <para>Sql Type: System.String</para>
            /// </summary>
            public static readonly Meldanix.Data.CharColumn ARCHIVELOCATION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("archivelocation", _tableDef);
            /// <summary>
            /// <para>See flag char's RCM_FLAG_                                             </para>
            /// <para>Sql Type: System.Int64</para>
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// <para>yymmdd (ISA Interchange Date)                                             </para>
            /// <para>Sql Type: System.Int64</para>
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ISADATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("isadate", _tableDef);
            /// <summary>
            /// <para>ccyymmdd (GS Date)                                                         </para>
            /// <para>Sql Type: System.Int64</para>
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn GSDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("gsdate", _tableDef);
            /// <summary>
            /// <para>Business Production Date                                                      </para>
            /// <para>Sql Type: System.Int64</para>
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn BPRDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("bprdate", _tableDef);
            /// <summary>
            /// <para>NPI or TIN (as appropriate to the ISA03) this is usually provided by HIS       </para>
            /// <para>Sql Type: System.String</para>
            /// </summary>
            public static readonly Meldanix.Data.CharColumn SENDERID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("senderid", _tableDef);
            /// <summary>
            /// <para>NPI or TIN (as appropriate to the ISA05)                                      </para>
            /// <para>Sql Type: System.String</para>
            /// </summary>
            public static readonly Meldanix.Data.CharColumn EXPRECEIVERID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("expreceiverid", _tableDef);
            /// <summary>
            /// <para>ISA05 Qualifier - PlanNum may change per export                                </para>
            /// <para>Sql Type: System.String</para>
            /// </summary>
            public static readonly Meldanix.Data.CharColumn PAYERPLANID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("payerplanid", _tableDef);
            /// <summary>
            /// <para>ISA07 Qualifier                                                     </para>
            /// <para>Sql Type: System.String</para>
            /// </summary>
            public static readonly Meldanix.Data.CharColumn PAYEEPLANID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("payeeplanid", _tableDef);
            /// <summary>
            /// <para>Client Name for filename                                 </para>
            /// <para>Sql Type: System.String</para>
            /// </summary>
            public static readonly Meldanix.Data.CharColumn CLIENTNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("clientname", _tableDef);
            /// <summary>
            /// <para>Client Addr for filename                                      </para>
            /// <para>Sql Type: System.String</para>
            /// </summary>
            public static readonly Meldanix.Data.CharColumn CLIENTADDRESS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("clientaddress", _tableDef);
            /// <summary>
            /// <para>Client City for filename                                   </para>
            /// <para>Sql Type: System.String</para>
            /// </summary>
            public static readonly Meldanix.Data.CharColumn CLIENTCITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("clientcity", _tableDef);
            /// <summary>
            /// <para>Client State for filename                                  </para>
            /// <para>Sql Type: System.String</para>
            /// </summary>
            public static readonly Meldanix.Data.CharColumn CLIENTSTATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("clientstate", _tableDef);
            /// <summary>
            /// <para>Client ZIP for filename                                 </para>
            /// <para>Sql Type: System.String</para>
            /// </summary>
            public static readonly Meldanix.Data.CharColumn CLIENTZIP = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("clientzip", _tableDef);
            /// <summary>
            /// <para>Filename                                                </para>
            /// <para>Sql Type: System.String</para>
            /// </summary>
            public static readonly Meldanix.Data.CharColumn FILENAMEFORMAT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("filenameformat", _tableDef);
            /// <summary>
            /// <para>formatted YYYY-MM-DD for fiscal year end / reporting period    </para>
            /// <para>Sql Type: System.String</para>
            /// </summary>
            public static readonly Meldanix.Data.CharColumn FISCALYEAREND = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("fiscalyearend", _tableDef);
            /// <summary>
            /// <para>separator characters for zz (REF*EJ and REF*FT) ie |*2|*3 would be three pairs</para>
            /// <para>Sql Type: System.String</para>
            /// </summary>
            public static readonly Meldanix.Data.CharColumn REFZZSEPARATOR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("refzzseparator", _tableDef);
            /// <summary>
            /// <para>SEF 837 config FK                                                       </para>
            /// <para>Sql Type: System.Int64</para>
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCMSEFCONFIGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmsefconfignum", _tableDef);
            /// <summary>
            /// <para>Optonal - target number of transactions to be in an export             </para>
            /// <para>Sql Type: System.Int64</para>
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn MAXBATCHCOUNT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("maxbatchcount", _tableDef);
            /// <summary>
            /// <para>Segment Terminator                                                               </para>
            /// <para>Sql Type: System.String</para>
            /// </summary>
            public static readonly Meldanix.Data.CharColumn SEGTERMINATOR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("segterminator", _tableDef);
            /// <summary>
            /// <para>ELement Separator                                                </para>
            /// <para>Sql Type: System.String</para>
            /// </summary>
            public static readonly Meldanix.Data.CharColumn ELSEPARATOR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("elseparator", _tableDef);
            /// <summary>
            /// <para>Composite Element Delimiter                        </para>
            /// <para>Sql Type: System.String</para>
            /// </summary>
            public static readonly Meldanix.Data.CharColumn SUBELSEPARATOR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("subelseparator", _tableDef);
            /// <summary>
            /// <para>Post Processing program path                                    </para>
            /// <para>Sql Type: System.String</para>
            /// </summary>
            public static readonly Meldanix.Data.CharColumn POSTPROCLOCATION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("postproclocation", _tableDef);
            /// <summary>
            /// <para>type of return (filename|raw|xml)                                       </para>
            /// <para>Sql Type: System.Int64</para>
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn POSTPROCRETURN = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("postprocreturn", _tableDef);
            /// <summary>
            /// <para>-port 5432 -database onbaseDefault -user onbase*          </para>
            /// <para>Sql Type: System.String</para>
            /// </summary>
            public static readonly Meldanix.Data.CharColumn POSTPROCPARAMS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("postprocparams", _tableDef);
            /// <summary>
            /// <para>Archive Output Document Type                                                     </para>
            /// <para>Sql Type: System.Int64</para>
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ARCHIVEDOCTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("archivedoctypenum", _tableDef);
            /// <summary>
            /// The order matches initTableDef and the mapping in InitializeColumns.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        RCM835EXPORTNUM,
                        RCM835EXPORTNAME,
                        RCMQUEUENUM,
                        DESTQUEUENUM,
                        RCMHOSTSYSTEMNUM,
                        SCHEMALOCATION,
                        OUTPUTLOCATION,
                        ARCHIVELOCATION,
                        FLAGS,
                        ISADATE,
                        GSDATE,
                        BPRDATE,
                        SENDERID,
                        EXPRECEIVERID,
                        PAYERPLANID,
                        PAYEEPLANID,
                        CLIENTNAME,
                        CLIENTADDRESS,
                        CLIENTCITY,
                        CLIENTSTATE,
                        CLIENTZIP,
                        FILENAMEFORMAT,
                        FISCALYEAREND,
                        REFZZSEPARATOR,
                        RCMSEFCONFIGNUM,
                        MAXBATCHCOUNT,
                        SEGTERMINATOR,
                        ELSEPARATOR,
                        SUBELSEPARATOR,
                        POSTPROCLOCATION,
                        POSTPROCRETURN,
                        POSTPROCPARAMS,
                        ARCHIVEDOCTYPENUM});
        }
        /// <summary>
        /// Represents the names of the columns as strings.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Each constant must match the column name passed to ColumnDefinition in initTableDef.
            /// </summary>
            public const string RCM835EXPORTNUM = "rcm835exportnum";
            public const string RCM835EXPORTNAME = "rcm835exportname";
            public const string RCMQUEUENUM = "rcmqueuenum";
            public const string DESTQUEUENUM = "destqueuenum";
            public const string RCMHOSTSYSTEMNUM = "rcmhostsystemnum";
            public const string SCHEMALOCATION = "schemalocation";
            public const string OUTPUTLOCATION = "outputlocation";
            public const string ARCHIVELOCATION = "archivelocation";
            public const string FLAGS = "flags";
            public const string ISADATE = "isadate";
            public const string GSDATE = "gsdate";
            public const string BPRDATE = "bprdate";
            public const string SENDERID = "senderid";
            public const string EXPRECEIVERID = "expreceiverid";
            public const string PAYERPLANID = "payerplanid";
            public const string PAYEEPLANID = "payeeplanid";
            public const string CLIENTNAME = "clientname";
            public const string CLIENTADDRESS = "clientaddress";
            public const string CLIENTCITY = "clientcity";
            public const string CLIENTSTATE = "clientstate";
            public const string CLIENTZIP = "clientzip";
            public const string FILENAMEFORMAT = "filenameformat";
            public const string FISCALYEAREND = "fiscalyearend";
            public const string REFZZSEPARATOR = "refzzseparator";
            public const string RCMSEFCONFIGNUM = "rcmsefconfignum";
            public const string MAXBATCHCOUNT = "maxbatchcount";
            public const string SEGTERMINATOR = "segterminator";
            public const string ELSEPARATOR = "elseparator";
            public const string SUBELSEPARATOR = "subelseparator";
            public const string POSTPROCLOCATION = "postproclocation";
            public const string POSTPROCRETURN = "postprocreturn";
            public const string POSTPROCPARAMS = "postprocparams";
            public const string ARCHIVEDOCTYPENUM = "archivedoctypenum";
        }
        /// <summary>
        /// The table definition is built once, when the type is first initialized, by initTableDef,
        /// and every instance and every Columns entry shares it. The static field initializers
        /// inside Columns read _tableDef, so initTableDef must not touch Columns. If it did, it
        /// would see those fields while they are still null.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
    }
}
