using System;
namespace Meldanix.Unity
{
    /// <summary>
    /// Defines the &quot;key&quot; entries associated with a <see cref="Keyset"/>, and gets automatically copied to other <see cref="Meldanix.Unity.Keyword"/>s.
    /// </summary>
    /// <remarks>
    /// <para>
    /// For example, suppose a <see cref="Meldanix.Unity.Keyset"/> has two entries, &quot;last name&quot; and &quot;street&quot;. 
    /// The <see cref="KeywordDataSetItem"/> for this mapping entry could include the entry values &quot;Doe&quot; and &quot;Some Street&quot;. 
    /// When users type &quot;Doe&quot; in Last Name on a document-type search screen or document index screen, the &quot;Some Street&quot;
    /// value appears automatically in the Street Name field.
    /// </para>
    /// </remarks>
    public sealed class KeywordDataSetItem : UnityObject
    {
        /// <summary>
        /// Only AlphaNumeric, Numeric9 and Numeric20 values exist for an item; other data types
        /// have no backing field.
        /// </summary>
        private string _alphaNumericValue = null;
        private decimal? _numeric20Value = null;
        private long? _numeric9Value = null;

        #region Properties
        /// <summary>
        /// Gets the value of the Keyword if the KeywordType is AlphaNumeric.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// The keyword type is incompatible with the desired value type.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// Value was not set.
        /// </exception>
        public string AlphaNumericValue
        {
            get
            {
                // Unlike Keyword, there is no blank state here; a missing value is reported only
                // by the null check below.
                if (KeywordDataType.AlphaNumeric != this.KeywordType.DataType)
                {
                    throw new InvalidOperationException("The keyword type is incompatible with the desired value type.");
                }

                if (null == this._alphaNumericValue)
                {
                    throw new InvalidOperationException("Value was not set.");
                }

                return this._alphaNumericValue;
            }

            internal set { this._alphaNumericValue = value; }
        }

        internal long KeywordTypeID { get; set; }

        /// <summary>
        /// The <see cref="KeywordType"/> associated with this <see cref="KeywordDataSetItem"/>
        /// </summary>
        public KeywordType KeywordType
        {
            // Looked up on every access; returns null if the type ID is unknown, and the getters
            // below would then throw NullReferenceException.
            get { return this.Application.Core.KeywordTypes.Find(this.KeywordTypeID); }
        }

        /// <summary>
        /// Gets the value of the Keyword if the KeywordType is Numeric20.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// The keyword type is incompatible with the desired value type.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// Value was not set.
        /// </exception>
        public decimal Numeric20Value
        {
            get
            {
                if (KeywordDataType.Numeric20 != this.KeywordType.DataType)
                {
                    throw new InvalidOperationException("The keyword type is incompatible with the desired value type.");
                }

                if (null == this._numeric20Value)
                {
                    throw new InvalidOperationException("Value was not set.");
                }

                return this._numeric20Value.Value;
            }

            internal set { this._numeric20Value = value; }
        }

        /// <summary>
        /// Gets the value of the Keyword if the KeywordType is Numeric9.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// The keyword type is incompatible with the desired value type.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// Value was not set.
        /// </exception>
        public long Numeric9Value
        {
            get
            {
                if (KeywordDataType.Numeric9 != this.KeywordType.DataType)
                {
                    throw new InvalidOperationException("The keyword type is incompatible with the desired value type.");
                }

                if (null == this._numeric9Value)
                {
                    throw new InvalidOperationException("Value was not set.");
                }

                return this._numeric9Value.Value;
            }

            internal set { this._numeric9Value = value; }
        }

        /// <summary>
        /// Gets the value of the Keyword.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// The value type of the keyword is not supported.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// Value was not set.
        /// </exception>
        public object Value
        {
            get
            {
                object value;

                switch (this.KeywordType.DataType)
                {
                    case KeywordDataType.AlphaNumeric:
                        value = this._alphaNumericValue;
                        break;
                    case KeywordDataType.Numeric20:
                        value = this._numeric20Value;
                        break;
                    case KeywordDataType.Numeric9:
                        value = this._numeric9Value;
                        break;
                    default:
                        // Any data type other than the three stored ones is rejected, including
                        // Date and Currency.
                        throw new InvalidOperationException(String.Format("Keyword datatype ({0}) not supported.", (long)this.KeywordType.DataType));
                }

                if (null == value)
                {
                    throw new InvalidOperationException("Value was not set.");
                }

                return value;
            }
        }
        #endregion Properties

        /* No default constructor used externally. */
        internal KeywordDataSetItem(Application app)
            : base(app)
        { }

        /// <summary>
        /// Converts the specified <see cref="KeywordDataSetItem"/> to a <see cref="Keyword"/>.
        /// </summary>
        /// <returns>
        /// The new <see cref="Keyword"/>.
        /// </returns>
        /// <exception cref="System.InvalidOperationException">
        /// The keyword datatype is not supported.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// The specified <see cref="KeywordDataSetItem"/>'s value has not been set.
        /// </exception>
        public Keyword CreateKeyword()
        {
            // Goes through the typed getters, so a value that was never set throws here rather
            // than producing a blank Keyword.
            switch (this.KeywordType.DataType)
            {
                case KeywordDataType.AlphaNumeric:
                    return this.KeywordType.CreateKeyword(this.AlphaNumericValue);
                case KeywordDataType.Numeric9:
                    return this.KeywordType.CreateKeyword(this.Numeric9Value);
                case KeywordDataType.Numeric20:
                    return this.KeywordType.CreateKeyword(this.Numeric20Value);
                default:
                    throw new InvalidOperationException(string.Format("Cannot create keyword with datatype: '{0}'.", this.KeywordType.DataType));
            }
        }
    }
}
