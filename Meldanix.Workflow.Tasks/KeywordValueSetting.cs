namespace Meldanix.Workflow.Tasks
{
    ///<summary>
    ///  A very generic representation of a keyword value setting.
    ///</summary>
    public class KeywordValueSetting
    {
        ///<summary>
        /// Creates a new instance of the <see cref="KeywordValueSetting"/> class.
        ///</summary>
        public KeywordValueSetting()
        {
            // These defaults are what a row keeps when its stored data leaves a field unset: the
            // operator is Equal and the source is Unknown, which matches no case when values are
            // read or written.
            Operator = OperatorType.Equal;
            ValueSource = KeyValueSource.Unknown;
            // Empty strings rather than null, so a Constant or Property row with no value still
            // writes an entry and keeps the parallel arrays aligned.
            ConstantValue = string.Empty;
            PropertyName = string.Empty;
            // Null means the wildcard choice was never set; the search-criteria writer stores null
            // as 0 and reads it back as false, and the modification read leaves it null.
            AllowWildcard = null;
        }

        /// <summary>
        /// Gets or Sets the key type id for the keyword type.
        /// </summary>
        /// <value>The key type id.</value>
        public long KeyTypeID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the operator type when this setting is used in comparing
        /// a queried document against a destination document.
        /// </summary>
        /// <value>The operator type.</value>
        public OperatorType Operator
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the value source, which indicates the source of the value.
        /// </summary>
        /// <value>The value source.</value>
        public KeyValueSource ValueSource
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the constant value.
        /// </summary>
        /// <value>The constant value.</value>
        public string ConstantValue
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the name of the property that the value is from.
        /// </summary>
        /// <value>The name of the property.</value>
        public string PropertyName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the mapped key type id - indicates the keyword type the value
        /// is from on a different document.
        /// </summary>
        /// <value>The mapped key type id.</value>
        public long MappedKeyTypeID
        {
            // Used only when ValueSource is BaseKeyType; it is stored as invariant-culture text in
            // the shared value array and stays zero when that text does not parse.
            get;
            set;
        }

        ///<summary>
        /// Gets or Sets the id of the currency format used when this value is set for
        /// a currency type keyword.
        ///</summary>
        ///<value>
        ///The currency format id.
        ///</value>
        public long CurrencyFormatID
        {
            // Written and read as a currency-format id whatever the keyword type, so every row
            // carries one even when it is not a currency keyword.
            get;
            set;
        }

        ///<summary>
        ///spceifies whether wildcards are allowed when this setting is used for 
        ///comparing against a queried dokument against a destination document.
        ///</summary>
        ///<value>
        ///allow wildcard
        ///</value>
        public bool? AllowWildcard
        {
            get;
            set;
        }
    }
}
