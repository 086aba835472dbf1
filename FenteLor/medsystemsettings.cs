namespace FenteLor 
{
    /// <summary>
    /// Represents the <c>medsystemsettings</c> database table.
    /// </summary>
    [System.Serializable]
    public sealed class medsystemsettings : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Gets the definition of this table.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // This returns the shared static definition, so every instance sees the same column
            // list and limits.
            return _tableDef;
        }

        #region Definitions

        /// <summary>
        /// Contains constants representing the names of the table's columns.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Display notification on startup
            /// </summary>
            public const string DISPLAYNOTICE = "displaynotice";

            /// <summary>
            /// MR request approval group
            /// </summary>
            public const string MEDRECREQAPPROVE = "medrecreqapprove";

            /// <summary>
            /// Confirmation notice startup text
            /// </summary>
            public const string CONFNOTICETEXT = "confnoticetext";

            /// <summary>
            /// Department workqueue distribution type
            /// </summary>
            public const string DFCYWORKDISTTYPE = "dfcyworkdisttype";

            /// <summary>
            /// MR_SETTING_XXX...see MRConst.h
            /// </summary>
            public const string FLAGS = "flags";

            /// <summary>
            /// MPI Error queue for coding
            /// </summary>
            public const string MPICQNUM = "mpicqnum";

            /// <summary>
            /// Time interval in minutes to close server connection
            /// </summary>
            public const string CLOSESRVRINTERVAL = "closesrvrinterval";

            /// <summary>
            /// Maximum suspension time
            /// </summary>
            public const string MAXSUSPENSION = "maxsuspension";

            /// <summary>
            /// The printer name
            /// </summary>
            public const string PRINTERNAME = "printername";

            /// <summary>
            /// epic dfup hl7 message number, for transmissions to Epic. HL7 330, 332, 333, 331
            /// </summary>
            public const string EPICDFUPHL7MSGNUM = "epicdfuphl7msgnum";

            /// <summary>
            /// epic dfup hl7 destination number, for transmissions to Epic
            /// </summary>
            public const string EPICDFUPHL7DSTNUM = "epicdfuphl7dstnum";

            /// <summary>
            /// What assign type is being used for EPIC file deletes?
            /// </summary>
            public const string EPICPROVIDTYPE = "epicprovidtype";

            /// <summary>
            /// Setting for how long a resolved MPI conflict appears on an account in seconds.
            /// </summary>
            public const string RESCOMPLDURATION = "rescomplduration";

            /// <summary>
            /// what data to send in missing body patient ADT messages
            /// </summary>
            public const string TRANSMISSINGDATA = "transmissingdata";

            /// <summary>
            /// Controls how many times the prompt for missing documnet content appears
            /// </summary>
            public const string DEFDISPLAYSEC = "defdisplaysec";

            /// <summary>
            /// MR_SETTING2_XXX...see MRConst.h
            /// </summary>
            public const string FLAGS2 = "flags2";

            /// <summary>
            /// Max search results
            /// </summary>
            public const string MAXSEARCHRESULTS = "maxsearchresults";

            /// <summary>
            /// Determines sorting mechanism utilized for workqueues. Either sort by document enter date, document type keyword value, or document type.
            /// </summary>
            public const string DOCLISTSORTTYPE = "doclistsorttype";

            /// <summary>
            /// Setting for how long a patient can be inactive before the PIN to access the account is needed again
            /// </summary>
            public const string PININACTIVETIME = "pininactivetime";

            /// <summary>
            /// The item type for misfiled item markers which aren't viewable
            /// </summary>
            public const string MISFILEITEMTYPENUM = "misfileitemtypenum";

            /// <summary>
            /// TRUE if misfile markers should relocate to being seen on top of current document being viewed.  FALSE if they should relocate direction to where the document was filed to.
            /// </summary>
            public const string MISFILEOVERLAYIT = "misfileoverlayit";

            /// <summary>
            /// Determines username utilized for all transactions within the context of the Med Rec Tab.
            /// </summary>
            public const string ADMINUSERNUM = "adminusernum";

            /// <summary>
            /// Determines how many documents are displayed on Workqueues.
            /// </summary>
            public const string DOCLISTPAGESIZE = "doclistpagesize";

            /// <summary>
            /// MR_SETTING3_XXX...see MRConst.h
            /// </summary>
            public const string FLAGS3 = "flags3";

            /// <summary>
            /// Setting for how long a Emergency Access is enabled in seconds.
            /// </summary>
            public const string EMERGENCYACCESSTIME = "emergencyaccesstime";

            /// <summary>
            /// Determines which pages are added when excerpting in the patient viewer.
            /// </summary>
            public const string DOCATTACHMODE = "docattachmode";

            /// <summary>
            /// Setting for how long a resolved MPI conflict appears on an account in seconds.
            /// </summary>
            public const string DUALCOMPLDURATION = "dualcomplduration";
        }

        /// <summary>
        /// Contains helper fields for working with members of the <c>medsystemsettings</c> table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Display notification on startup (<value>displaynotice</value>)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn DISPLAYNOTICE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("displaynotice", _tableDef);
            
            /// <summary>
            /// MR request approval group (<value>medrecreqapprove</value>)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn MEDRECREQAPPROVE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("medrecreqapprove", _tableDef);
            
            /// <summary>
            /// Confirmation notice startup text (<value>confnoticetext</value>)
            /// </summary>
            public static readonly Meldanix.Data.VarcharColumn CONFNOTICETEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("confnoticetext", _tableDef);
            
            /// <summary>
            /// Department workqueue distribution type (<value>dfcyworkdisttype</value>)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn DFCYWORKDISTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("dfcyworkdisttype", _tableDef);
            
            /// <summary>
            /// MR_SETTING_XXX...see MRConst.h (<value>flags</value>)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            
            /// <summary>
            /// MPI Error queue for coding (<value>mpicqnum</value>)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn MPICQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mpicqnum", _tableDef);
            
            /// <summary>
            /// Time interval in minutes to close server connection (<value>closesrvrinterval</value>)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CLOSESRVRINTERVAL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("closesrvrinterval", _tableDef);
            
            /// <summary>
            /// Maximum suspension time (<value>maxsuspension</value>)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn MAXSUSPENSION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("maxsuspension", _tableDef);
            
            /// <summary>
            /// The printer name (<value>printername</value>)
            /// </summary>
            public static readonly Meldanix.Data.CharColumn PRINTERNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("printername", _tableDef);
            
            /// <summary>
            /// epic dfup hl7 message number, for transmissions to Epic. HL7 330, 332, 333, 331 (<value>epicdfuphl7msgnum</value>)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn EPICDFUPHL7MSGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("epicdfuphl7msgnum", _tableDef);
            
            /// <summary>
            /// epic dfup hl7 destination number, for transmissions to Epic (<value>epicdfuphl7dstnum</value>)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn EPICDFUPHL7DSTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("epicdfuphl7dstnum", _tableDef);
            
            /// <summary>
            /// What assign type is being used for EPIC file deletes? (<value>epicprovidtype</value>)
            /// </summary>
            public static readonly Meldanix.Data.CharColumn EPICPROVIDTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("epicprovidtype", _tableDef);
            
            /// <summary>
            /// Setting for how long a resolved MPI conflict appears on an account in seconds. (<value>rescomplduration</value>)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RESCOMPLDURATION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rescomplduration", _tableDef);
            
            /// <summary>
            /// what data to send in missing body patient ADT messages (<value>transmissingdata</value>)
            /// </summary>
            public static readonly Meldanix.Data.CharColumn TRANSMISSINGDATA = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("transmissingdata", _tableDef);
            
            /// <summary>
            /// Controls how many times the prompt for missing documnet content appears (<value>defdisplaysec</value>)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn DEFDISPLAYSEC = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("defdisplaysec", _tableDef);
            
            /// <summary>
            /// MR_SETTING2_XXX...see MRConst.h (<value>flags2</value>)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags2", _tableDef);
            
            /// <summary>
            /// Max search results (<value>maxsearchresults</value>)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn MAXSEARCHRESULTS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("maxsearchresults", _tableDef);
            
            /// <summary>
            /// Determines sorting mechanism utilized for workqueues. Either sort by document enter date, document type keyword value, or document type. (<value>doclistsorttype</value>)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn DOCLISTSORTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("doclistsorttype", _tableDef);
            
            /// <summary>
            /// Setting for how long a patient can be inactive before the PIN to access the account is needed again (<value>pininactivetime</value>)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn PININACTIVETIME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("pininactivetime", _tableDef);
            
            /// <summary>
            /// The item type for misfiled item markers which aren't viewable (<value>misfileitemtypenum</value>)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn MISFILEITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("misfileitemtypenum", _tableDef);
            
            /// <summary>
            /// TRUE if misfile markers should relocate to being seen on top of current document being viewed.  FALSE if they should relocate direction to where the document was filed to. (<value>misfileoverlayit</value>)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn MISFILEOVERLAYIT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("misfileoverlayit", _tableDef);
            
            /// <summary>
            /// Determines username utilized for all transactions within the context of the Med Rec Tab. (<value>adminusernum</value>)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ADMINUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("adminusernum", _tableDef);
            
            /// <summary>
            /// Determines how many documents are displayed on Workqueues. (<value>doclistpagesize</value>)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn DOCLISTPAGESIZE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("doclistpagesize", _tableDef);
            
            /// <summary>
            /// MR_SETTING3_XXX...see MRConst.h (<value>flags3</value>)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS3 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags3", _tableDef);
            
            /// <summary>
            /// Setting for how long a Emergency Access is enabled in seconds. (<value>emergencyaccesstime</value>)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn EMERGENCYACCESSTIME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("emergencyaccesstime", _tableDef);
            
            /// <summary>
            /// Determines which pages are added when excerpting in the patient viewer. (<value>docattachmode</value>)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn DOCATTACHMODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("docattachmode", _tableDef);
            
            /// <summary>
            /// Setting for how long a resolved MPI conflict appears on an account in seconds. (<value>dualcomplduration</value>)
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn DUALCOMPLDURATION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("dualcomplduration", _tableDef);

            /// <summary>
            /// Represents all columns in the table.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]{DISPLAYNOTICE, MEDRECREQAPPROVE, CONFNOTICETEXT, DFCYWORKDISTTYPE, FLAGS, MPICQNUM, CLOSESRVRINTERVAL, MAXSUSPENSION, PRINTERNAME, EPICDFUPHL7MSGNUM, EPICDFUPHL7DSTNUM, EPICPROVIDTYPE, RESCOMPLDURATION, TRANSMISSINGDATA, DEFDISPLAYSEC, FLAGS2, MAXSEARCHRESULTS, DOCLISTSORTTYPE, PININACTIVETIME, MISFILEITEMTYPENUM, MISFILEOVERLAYIT, ADMINUSERNUM, DOCLISTPAGESIZE, FLAGS3, EMERGENCYACCESSTIME, DOCATTACHMODE, DUALCOMPLDURATION});
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets the value of the <c>displaynotice</c> column.
        /// </summary>
        /// <value>Display notification on startup</value>
        public long displaynotice
        {
            get { return _displaynotice; }
            // setFieldIfDifferent gets the column name as a string. That string must match the
            // column name exactly, as in ColumnNames, or change tracking is recorded against the
            // wrong name.
            set { setFieldIfDifferent(ref _displaynotice, value, "displaynotice"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>medrecreqapprove</c> column.
        /// </summary>
        /// <value>MR request approval group</value>
        public long medrecreqapprove
        {
            get { return _medrecreqapprove; }
            set { setFieldIfDifferent(ref _medrecreqapprove, value, "medrecreqapprove"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>confnoticetext</c> column.
        /// </summary>
        /// <value>Confirmation notice startup text</value>
        public string confnoticetext
        {
            get { return _confnoticetext; }
            // The string fields start at the shared default constant rather than null. A new
            // instance that is never loaded returns that constant from this getter.
            set { setFieldIfDifferent(ref _confnoticetext, value, "confnoticetext"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>dfcyworkdisttype</c> column.
        /// </summary>
        /// <value>Department workqueue distribution type</value>
        public long dfcyworkdisttype
        {
            get { return _dfcyworkdisttype; }
            set { setFieldIfDifferent(ref _dfcyworkdisttype, value, "dfcyworkdisttype"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>flags</c> column.
        /// </summary>
        /// <value>MR_SETTING_XXX...see MRConst.h</value>
        public long flags
        {
            get { return _flags; }
            // The flags column is a plain long with no bit helpers in this class. Any bit tests
            // happen in the callers.
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>mpicqnum</c> column.
        /// </summary>
        /// <value>MPI Error queue for coding</value>
        public long mpicqnum
        {
            get { return _mpicqnum; }
            set { setFieldIfDifferent(ref _mpicqnum, value, "mpicqnum"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>closesrvrinterval</c> column.
        /// </summary>
        /// <value>Time interval in minutes to close server connection</value>
        public long closesrvrinterval
        {
            get { return _closesrvrinterval; }
            // The value is in minutes, per the column comment. For example, 30 means the server
            // connection closes after half an hour.
            set { setFieldIfDifferent(ref _closesrvrinterval, value, "closesrvrinterval"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>maxsuspension</c> column.
        /// </summary>
        /// <value>Maximum suspension time</value>
        public long maxsuspension
        {
            get { return _maxsuspension; }
            set { setFieldIfDifferent(ref _maxsuspension, value, "maxsuspension"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>printername</c> column.
        /// </summary>
        /// <value>The printer name</value>
        public string printername
        {
            get { return _printername; }
            set { setFieldIfDifferent(ref _printername, value, "printername"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>epicdfuphl7msgnum</c> column.
        /// </summary>
        /// <value>epic dfup hl7 message number, for transmissions to Epic. HL7 330, 332, 333, 331</value>
        public long epicdfuphl7msgnum
        {
            get { return _epicdfuphl7msgnum; }
            set { setFieldIfDifferent(ref _epicdfuphl7msgnum, value, "epicdfuphl7msgnum"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>epicdfuphl7dstnum</c> column.
        /// </summary>
        /// <value>epic dfup hl7 destination number, for transmissions to Epic</value>
        public long epicdfuphl7dstnum
        {
            get { return _epicdfuphl7dstnum; }
            set { setFieldIfDifferent(ref _epicdfuphl7dstnum, value, "epicdfuphl7dstnum"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>epicprovidtype</c> column.
        /// </summary>
        /// <value>What assign type is being used for EPIC file deletes?</value>
        public string epicprovidtype
        {
            get { return _epicprovidtype; }
            set { setFieldIfDifferent(ref _epicprovidtype, value, "epicprovidtype"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>rescomplduration</c> column.
        /// </summary>
        /// <value>Setting for how long a resolved MPI conflict appears on an account in seconds.</value>
        public long rescomplduration
        {
            get { return _rescomplduration; }
            // The value is in seconds. For example, 3600 keeps a resolved conflict visible for one
            // hour.
            set { setFieldIfDifferent(ref _rescomplduration, value, "rescomplduration"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>transmissingdata</c> column.
        /// </summary>
        /// <value>what data to send in missing body patient ADT messages</value>
        public string transmissingdata
        {
            get { return _transmissingdata; }
            set { setFieldIfDifferent(ref _transmissingdata, value, "transmissingdata"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>defdisplaysec</c> column.
        /// </summary>
        /// <value>Controls how many times the prompt for missing documnet content appears</value>
        public long defdisplaysec
        {
            get { return _defdisplaysec; }
            set { setFieldIfDifferent(ref _defdisplaysec, value, "defdisplaysec"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>flags2</c> column.
        /// </summary>
        /// <value>MR_SETTING2_XXX...see MRConst.h</value>
        public long flags2
        {
            get { return _flags2; }
            set { setFieldIfDifferent(ref _flags2, value, "flags2"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>maxsearchresults</c> column.
        /// </summary>
        /// <value>Max search results</value>
        public long maxsearchresults
        {
            get { return _maxsearchresults; }
            // As with the page size, no upper or lower limit is enforced here, so the stored value
            // is passed on unchanged.
            set { setFieldIfDifferent(ref _maxsearchresults, value, "maxsearchresults"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>doclistsorttype</c> column.
        /// </summary>
        /// <value>Determines sorting mechanism utilized for workqueues. Either sort by document enter date, document type keyword value, or document type.</value>
        public long doclistsorttype
        {
            get { return _doclistsorttype; }
            set { setFieldIfDifferent(ref _doclistsorttype, value, "doclistsorttype"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>pininactivetime</c> column.
        /// </summary>
        /// <value>Setting for how long a patient can be inactive before the PIN to access the account is needed again</value>
        public long pininactivetime
        {
            get { return _pininactivetime; }
            set { setFieldIfDifferent(ref _pininactivetime, value, "pininactivetime"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>misfileitemtypenum</c> column.
        /// </summary>
        /// <value>The item type for misfiled item markers which aren't viewable</value>
        public long misfileitemtypenum
        {
            get { return _misfileitemtypenum; }
            set { setFieldIfDifferent(ref _misfileitemtypenum, value, "misfileitemtypenum"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>misfileoverlayit</c> column.
        /// </summary>
        /// <value>TRUE if misfile markers should relocate to being seen on top of current document being viewed.  FALSE if they should relocate direction to where the document was filed to.</value>
        public long misfileoverlayit
        {
            get { return _misfileoverlayit; }
            // Despite the TRUE and FALSE wording in the comment, this is stored as a long in an
            // Integer column, not as a bool.
            set { setFieldIfDifferent(ref _misfileoverlayit, value, "misfileoverlayit"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>adminusernum</c> column.
        /// </summary>
        /// <value>Determines username utilized for all transactions within the context of the Med Rec Tab.</value>
        public long adminusernum
        {
            get { return _adminusernum; }
            set { setFieldIfDifferent(ref _adminusernum, value, "adminusernum"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>doclistpagesize</c> column.
        /// </summary>
        /// <value>Determines how many documents are displayed on Workqueues.</value>
        public long doclistpagesize
        {
            get { return _doclistpagesize; }
            // The value is stored as a long, but the class sets no range on it. Zero or a negative
            // number is accepted and stored as given.
            set { setFieldIfDifferent(ref _doclistpagesize, value, "doclistpagesize"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>flags3</c> column.
        /// </summary>
        /// <value>MR_SETTING3_XXX...see MRConst.h</value>
        public long flags3
        {
            get { return _flags3; }
            set { setFieldIfDifferent(ref _flags3, value, "flags3"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>emergencyaccesstime</c> column.
        /// </summary>
        /// <value>Setting for how long a Emergency Access is enabled in seconds.</value>
        public long emergencyaccesstime
        {
            get { return _emergencyaccesstime; }
            // The value is in seconds. For example, 900 gives 15 minutes of emergency access.
            set { setFieldIfDifferent(ref _emergencyaccesstime, value, "emergencyaccesstime"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>docattachmode</c> column.
        /// </summary>
        /// <value>Determines which pages are added when excerpting in the patient viewer.</value>
        public long docattachmode
        {
            get { return _docattachmode; }
            set { setFieldIfDifferent(ref _docattachmode, value, "docattachmode"); }
        }

        /// <summary>
        /// Gets or sets the value of the <c>dualcomplduration</c> column.
        /// </summary>
        /// <value>Setting for how long a resolved MPI conflict appears on an account in seconds.</value>
        public long dualcomplduration
        {
            get { return _dualcomplduration; }
            set { setFieldIfDifferent(ref _dualcomplduration, value, "dualcomplduration"); }
        }
        #endregion
        #region Static Members

        /// <summary>
        /// Provides access to the unqualified name of the table.
        /// </summary>
        public static string TableName
        {
            // The name is computed lazily from the class name and cached. It equals
            // "medsystemsettings" only while the class name matches the table name given in
            // initTableDef. If two threads race on the first read, both store the same string, so
            // the race does no harm.
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(medsystemsettings).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Static fields are never part of instance serialization, so this attribute changes
        /// nothing for the serializable instances.
        /// </summary>
        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        private static string _tableName;
        #endregion
        #region DataObject Member Overrides

        /// <summary>
        /// See <see cref="Meldanix.Data.DataObject.InitializeColumns(Meldanix.Data.DatabaseColumnBuilder)"/>.
        /// </summary>
        /// <param name="builder">See <see cref="Meldanix.Data.DataObject.InitializeColumns(Meldanix.Data.DatabaseColumnBuilder)"/>.</param>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The map action ties each backing field to its column by reference, so reads fill the
            // fields directly and bypass the property setters. It lists all 27 columns in the same
            // order as initTableDef and Columns.All. A column left out here would keep its field
            // default after a load.
            builder.SetMapAction(delegate (Meldanix.Data.IDataObjectMapper objectMapper)
            {
                // Each call pairs a field with the Columns entry of the same name. Pairing a field
                // with the wrong entry would load one setting's value into another setting with no
                // error, because most columns share the long type.
                objectMapper.MapColumn(ref _displaynotice, Columns.DISPLAYNOTICE);
                objectMapper.MapColumn(ref _medrecreqapprove, Columns.MEDRECREQAPPROVE);
                // The four string fields map to VarcharColumn or CharColumn entries. Every other
                // field maps to an IntegerColumn held in a long.
                objectMapper.MapColumn(ref _confnoticetext, Columns.CONFNOTICETEXT);
                objectMapper.MapColumn(ref _dfcyworkdisttype, Columns.DFCYWORKDISTTYPE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _mpicqnum, Columns.MPICQNUM);
                objectMapper.MapColumn(ref _closesrvrinterval, Columns.CLOSESRVRINTERVAL);
                objectMapper.MapColumn(ref _maxsuspension, Columns.MAXSUSPENSION);
                objectMapper.MapColumn(ref _printername, Columns.PRINTERNAME);
                objectMapper.MapColumn(ref _epicdfuphl7msgnum, Columns.EPICDFUPHL7MSGNUM);
                objectMapper.MapColumn(ref _epicdfuphl7dstnum, Columns.EPICDFUPHL7DSTNUM);
                objectMapper.MapColumn(ref _epicprovidtype, Columns.EPICPROVIDTYPE);
                objectMapper.MapColumn(ref _rescomplduration, Columns.RESCOMPLDURATION);
                objectMapper.MapColumn(ref _transmissingdata, Columns.TRANSMISSINGDATA);
                objectMapper.MapColumn(ref _defdisplaysec, Columns.DEFDISPLAYSEC);
                objectMapper.MapColumn(ref _flags2, Columns.FLAGS2);
                objectMapper.MapColumn(ref _maxsearchresults, Columns.MAXSEARCHRESULTS);
                objectMapper.MapColumn(ref _doclistsorttype, Columns.DOCLISTSORTTYPE);
                objectMapper.MapColumn(ref _pininactivetime, Columns.PININACTIVETIME);
                objectMapper.MapColumn(ref _misfileitemtypenum, Columns.MISFILEITEMTYPENUM);
                objectMapper.MapColumn(ref _misfileoverlayit, Columns.MISFILEOVERLAYIT);
                objectMapper.MapColumn(ref _adminusernum, Columns.ADMINUSERNUM);
                objectMapper.MapColumn(ref _doclistpagesize, Columns.DOCLISTPAGESIZE);
                objectMapper.MapColumn(ref _flags3, Columns.FLAGS3);
                objectMapper.MapColumn(ref _emergencyaccesstime, Columns.EMERGENCYACCESSTIME);
                objectMapper.MapColumn(ref _docattachmode, Columns.DOCATTACHMODE);
                objectMapper.MapColumn(ref _dualcomplduration, Columns.DUALCOMPLDURATION);
            });
        }

        /// <summary>See <see cref="Meldanix.Data.DataObject.SetMaxnumKey(string)"/>.</summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>See <see cref="Meldanix.Data.DataObject.UseNonStandardKeyGeneration"/>.</summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Always false, so the base class's standard key handling applies. With no
                // generated keys in this table, that handling has nothing to assign.
                return false;
            }
        }
        #endregion
        #region Private Implementation

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // The array size must equal the number of columns defined below, which is 27, indexed
            // 0 to 26. Columns.All and the map action also list 27 columns in this same order.
            // Adding or removing a column means changing the size, the indexes, Columns.All, the
            // map action and the backing fields together.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[27];
            columns[0] = new Meldanix.Data.ColumnDefinition("displaynotice", Meldanix.Data.DataType.Integer);
            // Property holds the exact name of the private backing field, underscore included. If
            // a field is renamed, this string must be renamed with it, or the definition and the
            // field stop matching.
            columns[0].Property = "_displaynotice";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            // MaxNumKey is 0 on every column, in line with the empty SetMaxnumKey override and the
            // false UseNonStandardKeyGeneration below. No column here takes a generated key value.
            columns[0].MaxNumKey = 0;
            columns[1] = new Meldanix.Data.ColumnDefinition("medrecreqapprove", Meldanix.Data.DataType.Integer);
            columns[1].Property = "_medrecreqapprove";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // This is the one variable-length text column, declared with a limit of 64000
            // characters. The other three text columns are fixed-length Char columns with much
            // smaller limits.
            columns[2] = new Meldanix.Data.ColumnDefinition("confnoticetext", Meldanix.Data.DataType.String, 64000);
            columns[2].Property = "_confnoticetext";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new Meldanix.Data.ColumnDefinition("dfcyworkdisttype", Meldanix.Data.DataType.Integer);
            columns[3].Property = "_dfcyworkdisttype";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
            columns[4].Property = "_flags";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new Meldanix.Data.ColumnDefinition("mpicqnum", Meldanix.Data.DataType.Integer);
            columns[5].Property = "_mpicqnum";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new Meldanix.Data.ColumnDefinition("closesrvrinterval", Meldanix.Data.DataType.Integer);
            columns[6].Property = "_closesrvrinterval";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new Meldanix.Data.ColumnDefinition("maxsuspension", Meldanix.Data.DataType.Integer);
            columns[7].Property = "_maxsuspension";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            // The Char limits are 100 for printername, 32 for epicprovidtype and 30 for
            // transmissingdata. Values written through the string properties are not checked
            // against these lengths in this class.
            columns[8] = new Meldanix.Data.ColumnDefinition("printername", Meldanix.Data.DataType.Char, 100);
            columns[8].Property = "_printername";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new Meldanix.Data.ColumnDefinition("epicdfuphl7msgnum", Meldanix.Data.DataType.Integer);
            columns[9].Property = "_epicdfuphl7msgnum";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            columns[10] = new Meldanix.Data.ColumnDefinition("epicdfuphl7dstnum", Meldanix.Data.DataType.Integer);
            columns[10].Property = "_epicdfuphl7dstnum";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
            columns[11] = new Meldanix.Data.ColumnDefinition("epicprovidtype", Meldanix.Data.DataType.Char, 32);
            columns[11].Property = "_epicprovidtype";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;
            columns[12] = new Meldanix.Data.ColumnDefinition("rescomplduration", Meldanix.Data.DataType.Integer);
            columns[12].Property = "_rescomplduration";
            columns[12].IsPrimary = false;
            columns[12].IsIdentity = false;
            columns[12].MaxNumKey = 0;
            columns[13] = new Meldanix.Data.ColumnDefinition("transmissingdata", Meldanix.Data.DataType.Char, 30);
            columns[13].Property = "_transmissingdata";
            columns[13].IsPrimary = false;
            columns[13].IsIdentity = false;
            columns[13].MaxNumKey = 0;
            columns[14] = new Meldanix.Data.ColumnDefinition("defdisplaysec", Meldanix.Data.DataType.Integer);
            columns[14].Property = "_defdisplaysec";
            columns[14].IsPrimary = false;
            columns[14].IsIdentity = false;
            columns[14].MaxNumKey = 0;
            columns[15] = new Meldanix.Data.ColumnDefinition("flags2", Meldanix.Data.DataType.Integer);
            columns[15].Property = "_flags2";
            columns[15].IsPrimary = false;
            columns[15].IsIdentity = false;
            columns[15].MaxNumKey = 0;
            columns[16] = new Meldanix.Data.ColumnDefinition("maxsearchresults", Meldanix.Data.DataType.Integer);
            columns[16].Property = "_maxsearchresults";
            columns[16].IsPrimary = false;
            columns[16].IsIdentity = false;
            columns[16].MaxNumKey = 0;
            columns[17] = new Meldanix.Data.ColumnDefinition("doclistsorttype", Meldanix.Data.DataType.Integer);
            columns[17].Property = "_doclistsorttype";
            columns[17].IsPrimary = false;
            columns[17].IsIdentity = false;
            columns[17].MaxNumKey = 0;
            columns[18] = new Meldanix.Data.ColumnDefinition("pininactivetime", Meldanix.Data.DataType.Integer);
            columns[18].Property = "_pininactivetime";
            columns[18].IsPrimary = false;
            columns[18].IsIdentity = false;
            columns[18].MaxNumKey = 0;
            columns[19] = new Meldanix.Data.ColumnDefinition("misfileitemtypenum", Meldanix.Data.DataType.Integer);
            columns[19].Property = "_misfileitemtypenum";
            columns[19].IsPrimary = false;
            columns[19].IsIdentity = false;
            columns[19].MaxNumKey = 0;
            columns[20] = new Meldanix.Data.ColumnDefinition("misfileoverlayit", Meldanix.Data.DataType.Integer);
            columns[20].Property = "_misfileoverlayit";
            columns[20].IsPrimary = false;
            columns[20].IsIdentity = false;
            columns[20].MaxNumKey = 0;
            columns[21] = new Meldanix.Data.ColumnDefinition("adminusernum", Meldanix.Data.DataType.Integer);
            columns[21].Property = "_adminusernum";
            columns[21].IsPrimary = false;
            columns[21].IsIdentity = false;
            columns[21].MaxNumKey = 0;
            columns[22] = new Meldanix.Data.ColumnDefinition("doclistpagesize", Meldanix.Data.DataType.Integer);
            columns[22].Property = "_doclistpagesize";
            columns[22].IsPrimary = false;
            columns[22].IsIdentity = false;
            columns[22].MaxNumKey = 0;
            columns[23] = new Meldanix.Data.ColumnDefinition("flags3", Meldanix.Data.DataType.Integer);
            columns[23].Property = "_flags3";
            columns[23].IsPrimary = false;
            columns[23].IsIdentity = false;
            columns[23].MaxNumKey = 0;
            columns[24] = new Meldanix.Data.ColumnDefinition("emergencyaccesstime", Meldanix.Data.DataType.Integer);
            columns[24].Property = "_emergencyaccesstime";
            columns[24].IsPrimary = false;
            columns[24].IsIdentity = false;
            columns[24].MaxNumKey = 0;
            columns[25] = new Meldanix.Data.ColumnDefinition("docattachmode", Meldanix.Data.DataType.Integer);
            columns[25].Property = "_docattachmode";
            columns[25].IsPrimary = false;
            columns[25].IsIdentity = false;
            columns[25].MaxNumKey = 0;
            columns[26] = new Meldanix.Data.ColumnDefinition("dualcomplduration", Meldanix.Data.DataType.Integer);
            columns[26].Property = "_dualcomplduration";
            columns[26].IsPrimary = false;
            columns[26].IsIdentity = false;
            columns[26].MaxNumKey = 0;
            // The index array is empty and no column is primary or identity, so this table has no
            // key or index here. Rows cannot be told apart by any column defined in this class.
            // The class name is passed so the definition points back at this type.
            return new Meldanix.Data.TableDefinition("medsystemsettings", columns, new Meldanix.Data.IndexDefinition[0]{}, Meldanix.Data.DbSpace.Table, typeof(medsystemsettings), "dranerel");
        }

        /// <summary>
        /// The long fields start at 0 until loaded. Zero is therefore also what an unloaded
        /// instance reports for durations, limits and page sizes.
        /// </summary>
        private long _displaynotice;
        private long _medrecreqapprove;
        private long _dfcyworkdisttype;
        private long _flags;
        private long _mpicqnum;
        private long _closesrvrinterval;
        private long _maxsuspension;
        private long _epicdfuphl7msgnum;
        private long _epicdfuphl7dstnum;
        private long _rescomplduration;
        private long _defdisplaysec;
        private long _flags2;
        private long _maxsearchresults;
        private long _doclistsorttype;
        private long _pininactivetime;
        private long _misfileitemtypenum;
        private long _misfileoverlayit;
        private long _adminusernum;
        private long _doclistpagesize;
        private long _flags3;
        private long _emergencyaccesstime;
        private long _docattachmode;
        private long _dualcomplduration;
        /// <summary>
        /// These four fields share one default constant so that an unset text setting reads the
        /// same across all four.
        /// </summary>
        private string _confnoticetext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _printername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _epicprovidtype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _transmissingdata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        #endregion
    }
}
