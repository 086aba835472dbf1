using System;

namespace Meldanix.Unity
{
    /// <summary>
    /// Represents an entry in a <see cref="Meldanix.Unity.DocumentQueue"/>.
    /// </summary>
    public sealed class DisplayColumn
    {
        /// <summary>
        /// Retrieves the keyword value for this DisplayColumn.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Throws if the underlying Keyword is not AlphaNumeric.
        /// Additionally throws if the underlying display column doesn't have a keyword value and the underlying configuration data type is not AlphaNumeric.</exception>
        /// <value>The string value of the keyword.</value>
        public string AlphaNumericValue
        {
            get
            {
                // The configured type is checked first, so a call for the wrong type throws even
                // when the column is blank.
                if (Configuration.DataType != KeywordDataType.AlphaNumeric)
                {
                    throw new InvalidOperationException("The DisplayColumn is incompatible with the desired value type.");
                }
                // For keyword columns IsBlank reads the keyword, so this check fails with a
                // null-reference error if no keyword was given.
                if (IsBlank) //You need to check this before _keyword != null, since we could have a blank keyword and only check _isBlank.
                {
                    throw new InvalidOperationException("DisplayColumn is blank and does not have a value.");
                }
                if (_keyword != null)
                {
                    return (string)_keyword.AlphaNumericValue;
                }
                return _alphanumValue;
            }
        }

        /// <summary>
        /// The <see cref="Meldanix.Unity.DisplayColumnConfiguration"/> used to configure the current <see cref="Meldanix.Unity.DisplayColumn"/> instance.
        /// </summary>
        /// <value>The configuration.</value>
        public DisplayColumnConfiguration Configuration
        {
            get;
        }

        /// <summary>
        /// Retrieves the keyword value for this DisplayColumn.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Throws if the underlying Keyword is not Currency or SpecificCurrency.  Additionally throws if
        /// the underlying expected DisplayColumn value is not Currency or SpecificCurrency.</exception>
        /// <value>The decimal value of the keyword.</value>
        public decimal CurrencyValue
        {
            get
            {
                if (Configuration.DataType != KeywordDataType.Currency && Configuration.DataType != KeywordDataType.SpecificCurrency)
                {
                    throw new InvalidOperationException("The DisplayColumn is incompatible with the desired value type.");
                }
                if (IsBlank)//You need to check this before _keyword != null, since we could have a blank keyword and only check _isBlank.
                {
                    throw new InvalidOperationException("DisplayColumn is blank and does not have a value.");
                }
                if (_keyword != null)
                {
                    return (decimal)_keyword.CurrencyValue;
                }
                // Currency shares the Numeric20 store, which holds all decimal kinds.
                return _numeric20Value.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Retrieves the keyword value for this DisplayColumn.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Throws if the underlying Keyword is not DateTime or Date.
        /// Additionally throws if the underlying display column doesn't have a keyword value and the DisplayColumn value is not DateTime or Date</exception>
        /// <value>The by keyword.</value>
        public DateTime DateTimeValue
        {
            get
            {
                if (Configuration.DataType != KeywordDataType.DateTime && Configuration.DataType != KeywordDataType.Date)
                {
                    throw new InvalidOperationException("The DisplayColumn is incompatible with the desired value type.");
                }
                if (IsBlank)//You need to check this before _keyword != null, since we could have a blank keyword and only check _isBlank.
                {
                    throw new InvalidOperationException("DisplayColumn is blank and does not have a value.");
                }
                if (_keyword != null)
                {
                    return (DateTime)_keyword.DateTimeValue;
                }
                if (Configuration.DataType == KeywordDataType.Date)
                {
                    // Date columns drop the time part; DateTime columns keep it.
                    return ((DateTime)_datetimeValue).Date;
                }
                return (DateTime)_datetimeValue;
            }
        }

        /// <summary>
        /// Retrieves the keyword value for this DisplayColumn.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Throws if the underlying Keyword is not FloatingPoint.
        /// Additionally throws if the underlying display column doesn't have a keyword value and the DisplayColumn value is not FloatingPoint.</exception>
        /// <value>The double value of the keyword.</value>
        public double FloatingPointValue
        {
            get
            {
                if (Configuration.DataType != KeywordDataType.FloatingPoint)
                {
                    throw new InvalidOperationException("The DisplayColumn is incompatible with the desired value type.");
                }
                if (IsBlank)//You need to check this before _keyword != null, since we could have a blank keyword and only check _isBlank.
                {
                    throw new InvalidOperationException("DisplayColumn is blank and does not have a value.");
                }
                if (_keyword != null)
                {
                    return (double)_keyword.FloatingPointValue;
                }
                return _floatValue.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Indicates whether or not the DisplayColumn value is blank
        /// </summary>
        /// <value><c>true</c> if the DisplayColumn value is blank; otherwise, <c>false</c>.</value>
        public bool IsBlank
        {
            get
            {
                // Keyword columns take blankness from the keyword, other columns from the flag
                // given to the constructor.
                return Configuration.Type != DisplayColumnType.Keyword ? _isBlank : _keyword.IsBlank;
            }
        }

        /// <summary>
        /// Retrieves the keyword value for this DisplayColumn.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Throws if the underlying Keyword is not Numeric20.
        /// Additionally throws if the underlying display column doesn't have a keyword value and the underlying configuration data type is not Numeric20</exception>
        /// <value>The decimal value of the keyword.</value>
        public decimal Numeric20Value
        {
            get
            {
                if (Configuration.DataType != KeywordDataType.Numeric20)
                {
                    throw new InvalidOperationException("The DisplayColumn is incompatible with the desired value type.");
                }
                if (IsBlank)//You need to check this before _keyword != null, since we could have a blank keyword and only check _isBlank.
                {
                    throw new InvalidOperationException("DisplayColumn is blank and does not have a value.");
                }
                if (_keyword != null)
                {
                    return (decimal)_keyword.Numeric20Value;
                }
                return _numeric20Value.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Retrieves the keyword value for this DisplayColumn.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Throws if the underlying Keyword is not Numeric9.
        /// Additionally throws if the underlying display column doesn't have a keyword value and the DisplayColumn value is not Numeric9.</exception>
        /// <value>The long value of the keyword.</value>
        public long Numeric9Value
        {
            get
            {
                if (Configuration.DataType != KeywordDataType.Numeric9)
                {
                    throw new InvalidOperationException("The DisplayColumn is incompatible with the desired value type.");
                }
                if (IsBlank)//You need to check this before _keyword != null, since we could have a blank keyword and only check _isBlank.
                {
                    throw new InvalidOperationException("DisplayColumn is blank and does not have a value.");
                }
                if (_keyword != null)
                {
                    return (long)_keyword.Numeric9Value;
                }
                return _numeric9Value.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Retrieves the keyword value for this DisplayColumn.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Throws if the DisplayColumn is blank.</exception>
        /// <value>The object value of the keyword. Actual type returned will depend on the underlying type configured for the <see cref="Meldanix.Unity.DisplayColumnConfiguration"/>.
        /// Uses the same mappings as <see cref="Meldanix.Unity.Keyword.Value"/>.</value>
        public object Value
        {
            get
            {
                if (IsBlank) //You need to check this before _keyword != null, since we could have a blank keyword and only check _isBlank.
                {
                    throw new InvalidOperationException("DisplayColumn is blank and does not have a value.");
                }
                if (_keyword != null)
                {
                    return _keyword.Value;
                }

                object result = null;
                // Only non-keyword columns reach here, so the type comes from the configuration.
                switch (Configuration.DataType)
                {
                    case KeywordDataType.AlphaNumeric:
                        result = _alphanumValue;
                        break;
                    case KeywordDataType.Numeric20:
                    case KeywordDataType.Currency:
                    case KeywordDataType.SpecificCurrency:
                        result = _numeric20Value;
                        break;
                    case KeywordDataType.Numeric9:
                        result = _numeric9Value;
                        break;
                    case KeywordDataType.FloatingPoint:
                        result = _floatValue;
                        break;
                    case KeywordDataType.Date:
                    case KeywordDataType.DateTime:
                        if (_datetimeValue.HasValue)
                        {
                            result = Configuration.DataType == KeywordDataType.Date ? _datetimeValue.Value.Date : _datetimeValue.Value;
                        }
                        break;

                    default:
                        throw new InvalidOperationException(string.Format("The unknown keyword datatype ({0}).", (int)Configuration.DataType));
                }
                // A non-blank column whose typed store is empty still has no value, and this is
                // reported rather than returning null.
                if (result == null)
                {
                    throw new InvalidOperationException("Value was not set.");
                }
                return result;
            }
        }

        /// <summary>
        /// Defaults to blank, which the keyword constructor relies on as it does not set this
        /// field.
        /// </summary>
        private readonly bool _isBlank = true;
        private readonly string _alphanumValue = string.Empty;
        private readonly DateTime? _datetimeValue;
        private readonly double? _floatValue;
        private readonly Keyword _keyword;
        private readonly decimal? _numeric20Value;
        private readonly long? _numeric9Value;
        private readonly string _localizedStringEquivalent;

        internal DisplayColumn(DisplayColumnConfiguration configuration, bool isBlank, object value, string localizedStringEquivalent)
        {
            Configuration = configuration;
            _isBlank = isBlank;
            _localizedStringEquivalent = localizedStringEquivalent;
            _keyword = null;

            // Blank columns store no value, so value may be null then; otherwise it must convert
            // to the configured type.
            if (!isBlank)
            {
                switch (Configuration.DataType)
                {
                    case KeywordDataType.AlphaNumeric:
                        _alphanumValue = value.ToString();
                        break;
                    case KeywordDataType.Date:
                    case KeywordDataType.DateTime:
                        // Convert throws if the value cannot be read as this type.
                        _datetimeValue = Convert.ToDateTime(value);
                        break;
                    case KeywordDataType.Numeric20:
                    case KeywordDataType.Currency:
                    case KeywordDataType.SpecificCurrency:
                        _numeric20Value = Convert.ToDecimal(value);
                        break;
                    case KeywordDataType.Numeric9:
                        _numeric9Value = Convert.ToInt64(value);
                        break;
                    case KeywordDataType.FloatingPoint:
                        _floatValue = Convert.ToDouble(value);
                        break;
                    default:
                        throw new InvalidOperationException("Invalid keyword data type.");
                }
            }
        }

        /// <summary>
        /// Values are read from the keyword on demand; the local typed fields stay unset.
        /// </summary>
        internal DisplayColumn(DisplayColumnConfiguration configuration, Keyword keyword)
        {
            Configuration = configuration;
            _keyword = keyword;
        }

        /// <summary>
        /// Returns a localized string equivalent for the contents of the DisplayColumn.  Returns an empty string if the column is blank.
        /// </summary>
        /// <returns>A string that represents the current column.</returns>
        public override string ToString()
        {
            if (_keyword != null)
            {
                return _keyword.ToString();
            }

            // Blank or missing text both give an empty string.
            return IsBlank || string.IsNullOrEmpty(_localizedStringEquivalent) ? string.Empty : _localizedStringEquivalent;
        }

        internal static bool IsFullTextDisplayColumn(DisplayColumnType type)
        {
            return type == DisplayColumnType.FullTextScore ||
            type == DisplayColumnType.FullTextFileTypeName ||
            type == DisplayColumnType.FullTextSummary;
        }

        /// <summary>
        /// Lists the column types a document result may show; any other type returns false.
        /// </summary>
        internal static bool IsValidDisplayColumnForDocument(DisplayColumnType type)
        {
            switch (type)
            {
                case DisplayColumnType.Keyword:
                case DisplayColumnType.DocumentID:
                case DisplayColumnType.DocumentName:
                case DisplayColumnType.DocumentTypeID:
                case DisplayColumnType.DocumentDate:
                case DisplayColumnType.ArchivalDate:
                case DisplayColumnType.Institution:
                case DisplayColumnType.AuthorID:
                case DisplayColumnType.Batch:
                case DisplayColumnType.RevisionCount:
                case DisplayColumnType.DocumentTypeGroup:
                case DisplayColumnType.DocumentTypeName:
                case DisplayColumnType.AuthorName:
                case DisplayColumnType.NoteContents:
                case DisplayColumnType.NoteCount:
                case DisplayColumnType.NoteTypeName:
                case DisplayColumnType.WorkflowQueue:
                case DisplayColumnType.ArrivalTime:
                case DisplayColumnType.FullTextScore:
                case DisplayColumnType.FullTextFileTypeName:
                case DisplayColumnType.FullTextSummary:
                    return true;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// A list type that holds <see cref="Meldanix.Unity.DisplayColumn"/> objects.
    /// </summary>
    public sealed class DisplayColumnList : IndexedList<DisplayColumn>
    {
        internal DisplayColumnList() : base()
        {
        }
    }
}
