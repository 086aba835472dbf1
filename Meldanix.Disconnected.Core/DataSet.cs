using Meldanix.Common;
using Meldanix.Disconnected.Core.DataContexts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq.Mapping;
using System.Linq;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Provides methods to access a data set for Keyword Records
    /// </summary>
    public static class DataSet
    {
        /// <summary>
        /// Every query in this class starts here, so every overload returns values in ascending
        /// Position order for the one keyword type. The Where and OrderBy run only when the result
        /// is enumerated.
        /// </summary>
        private static IEnumerable<DataSetValue> ConstructBaseDataSetQuery(long keywordTypeID)
        {
            return
                OnBaseDataContext.GetCollection<DataSetValue>()
                    .Where(dataSetValue => dataSetValue.KeywordTypeID == keywordTypeID)
                    .OrderBy(dataSetValue => dataSetValue.Position);
        }

        /// <summary>
        /// Retrieves all of the exact match <see cref="DataSetValue"/> objects for the specified keyword type.
        /// </summary>
        /// <param name="keywordTypeID">The keyword type ID to search against.</param>
        /// <seealso cref="DataSetValue"/>
        /// <returns>A collection of DataSetValues that could be retrieved for the current user, for the specified keyword type.</returns>
        public static IEnumerable<DataSetValue> GetDataSetValuesForKeywordType(long keywordTypeID)
        {
            // This returns the deferred query as it is, so each enumeration by the caller runs it
            // again.
            return ConstructBaseDataSetQuery(keywordTypeID);
        }

        /// <summary>
        /// Retrieves all of the <see cref="DataSetValue"/> objects for a keyword that start with the specified pattern.
        /// </summary>
        /// <param name="keywordTypeID">The keyword type ID to search against.</param>
        /// <param name="pattern">The pattern to match against the start of a keyword in the data source.</param>
        /// <returns>A collection of DataSetValues which start with the specified pattern.</returns>
        /// <seealso cref="DataSetValue"/>
        public static IEnumerable<DataSetValue> GetDataSetValuesForKeywordType(long keywordTypeID, string pattern)
        {
            // Because this method uses yield, no part of it runs until the caller starts
            // enumerating, including the data type lookup below.
            var baseDataSetQuery = ConstructBaseDataSetQuery(keywordTypeID);

            // A null or empty pattern applies no filter and yields every value for the type, in
            // the same order as the one-argument overload.
            if (StringUtils.IsNullOrEmpty(pattern))
            {
                foreach (var value in baseDataSetQuery)
                {
                    yield return value;
                }
                yield break;
            }

            // The keyword's data type decides the kind of match: none for numeric types, an exact
            // match for dates, and a case-insensitive prefix match for everything else.
            var keywordDataType =
                OnBaseDataContext.GetItemByID<Data.Obsolete.KeywordTypeDataObject>(keywordTypeID).DataType;
            switch (keywordDataType)
            {
                // Numeric types yield an empty sequence for any non-empty pattern, not the full
                // list.
                case Meldanix.Keywords.KeywordDataType.Currency:
                case Meldanix.Keywords.KeywordDataType.MixedNumeric:
                case Meldanix.Keywords.KeywordDataType.SingleDecimal:
                case Meldanix.Keywords.KeywordDataType.SingleInteger:
                    // yield nothing. It's numeric.
                    yield break;
                case Meldanix.Keywords.KeywordDataType.Date:
                    {
                        string comparisonValue = String.Empty;

                        // The DateTime.Now value is only an initial value for the out argument;
                        // TryParseDateFormat replaces it.
                        var parsedDate = DateTime.Now;
                        // The typed text is read in the Storage format and written back out in the
                        // Long format, because RawValue is compared against the Long form. If
                        // parsing fails, comparisonValue stays String.Empty and is still compared.
                        if (DateTimeFormatUtility.TryParseDateFormat(System.Globalization.CultureInfo.InvariantCulture, pattern, Meldanix.Common.DateTimeFormat.Storage, out parsedDate))
                        {
                            comparisonValue = DateTimeFormatUtility.ToString(System.Globalization.CultureInfo.InvariantCulture, parsedDate, Meldanix.Common.DateTimeFormat.Long);
                        }

                        foreach (var item in baseDataSetQuery)
                        {
                            // This is an exact, case-sensitive, whole-string comparison, so a
                            // partly typed date matches nothing.
                            if (item.RawValue == comparisonValue)
                            {
                                yield return item;
                            }
                        }
                        yield break;
                    }
                default:
                    {
                        // The pattern is upper-cased once, outside the loop; each RawValue is
                        // upper-cased and decrypted per item. For example, "ab" matches "ABC" and
                        // "abx" but not "xab".
                        var upperCasedPattern = pattern.ToUpperInvariant();
                        foreach (var item in baseDataSetQuery)
                        {
                            if (item.RawValue.ToUpperInvariant().StartsWith(upperCasedPattern))
                            {
                                // The Value starts with the specified pattern... Return the current value.
                                yield return item;
                            }
                        }
                        yield break;
                    }
            }
        }
    }

    /// <summary>
    /// A disconnected wrapper for the database data element, Data Set Value.
    /// </summary>
    /// <remarks>
    /// <para>Data Set Value objects refer to keyword values with a specified traversal order.</para>
    /// </remarks>
    [Table]
    [DisplayName("Data Set Value")]
    [TypeConverter(typeof(Disconnected.Core.Data.DataSetValueConverter))]
    public sealed class DataSetValue : GenericDisconnectedObject<DataSetValue>, ICacheable
    {
        /// <summary>
        /// The maximum number of characters for RawValue.
        /// </summary>
        internal const int RAWVALUEMAXLEN = 250;

        /// <summary>
        /// Returns the encrypted length of the RawValue, plus the encryption prefix.
        /// </summary>
        internal static readonly int ENCRYPTEDRAWVALUEMAXLEN = EncryptionManager.ComputeEncryptedStorageLength(RAWVALUEMAXLEN);

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public DataSetValue() { }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the keyword type ID for dataset values.
        /// </summary>
        /// <seealso cref="DataSetValue"/>
        [Column(DbType = "bigint NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never)]
        [Category("DataSetValue Information")]
        public long KeywordTypeID
        {
            get { return GetValue<long>("KeywordTypeID"); }
            set { SetValue("KeywordTypeID", value); }
        }

        /// <summary>
        /// Gets or sets the currency format ID for a keyword value.
        /// </summary>
        /// <seealso cref="DataSetValue"/>
        [Category("Keyword Value Information")]
        [Column(DbType = "bigint NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public long CurrencyFormatID
        {
            get { return GetValue<long>("CurrencyFormatID"); }
            set { SetValue("CurrencyFormatID", value); }
        }

        /// <summary>
        /// Gets or sets the position of a dataset value.
        /// </summary>
        /// <seealso cref="DataSetValue"/>
        [Column(UpdateCheck = UpdateCheck.Never)]
        [Category("DataSetValue Information")]
        public long Position
        {
            get { return GetValue<long>("Position"); }
            set { SetValue("Position", value); }
        }

        /// <summary>
        /// Gets or sets the encrypted raw value for a dataset value.
        /// </summary>
        /// <seealso cref="DataSetValue"/>
        [Column(DbType = "nvarchar(768) NOT NULL", Name = "RawValue", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never)]
        [Category("DataSetValue Information")]
        [ReadOnly(true)]
        [EncryptedStorage("RawValue", RAWVALUEMAXLEN)]
        public string EncryptedRawValue
        {
            get { return GetValue<string>("RawValue"); }
            // The value is stored under the bag key "RawValue". Its length is checked against the
            // encrypted maximum, and a change also notifies the alias "EncryptedRawValue".
            set { SetStringValue("RawValue", value, ENCRYPTEDRAWVALUEMAXLEN, "EncryptedRawValue"); }
        }

        /// <summary>
        /// Sets the raw value, for a dataset value, using the manager to encrypt the data as needed.
        /// </summary>
        /// <seealso cref="DataSetValue"/>
        [Category("DocumentKeyword Information")]
        [RefreshProperties(RefreshProperties.All)]
        public string RawValue
        {
            get
            {
                // Each read decrypts again; the plain text is not kept.
                return EncryptionManager.Instance.Decrypt(EncryptedRawValue);
            }
            set
            {
                // The 250-character limit applies to the plain text. The encrypted form gets its
                // own check in EncryptedRawValue.
                Guard.IsStringLengthUnderMaximum(value, RAWVALUEMAXLEN);
                EncryptedRawValue = EncryptionManager.Instance.Encrypt(value);
            }
        }

        /// <summary>
        /// Gets or Sets the Timestamp of the Disconnected Object.
        /// </summary>
        /// <seealso cref="DataSetValue"/>
        [Column(Name = "Timestamp", IsVersion = true, CanBeNull = false, IsDbGenerated = true, AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", UpdateCheck = UpdateCheck.Always)]
        [Browsable(false)]
        protected override System.Data.Linq.Binary Timestamp
        {
            // The timestamp lives in the base class field, not in the property bag.
            get { return GetTimestamp(); }
            set { SetTimestamp(value); }
        }
        #endregion

        #region Internal Properties

        [Category("Keyword Value Information")]
        private Meldanix.Core.IKeywordValue KeywordValue
        {
            get
            {
                // This is built from RawValue on first use and then kept for the life of this
                // object.
                if (_keywordValue == null)
                {
                    // DisconnectedSession.Current returns a new session each time; the keyword
                    // type always comes from the disconnected data source.
                    var keywordType = Meldanix.Common.Core.Keywords.KeywordType.FromID(DisconnectedSession.Current.DataSourceName, KeywordTypeID);

                    _keywordValue = Meldanix.Common.Core.KeywordValueUtility.CreateKeywordValue(DisconnectedSession.Current, keywordType);
                    _keywordValue.TrySetNormalizedValue(this.RawValue, FailureOptions.None);
                }
                return _keywordValue;
            }
        }

        /// <summary>
        /// Gets a localized representation of the value.
        /// </summary>
        /// <seealso cref="DataSetValue"/>
        [Category("Keyword Value Information")]
        internal string LocalizedValue
        {
            get { return KeywordValue.GetLocalizedString(); }
        }

        /// <summary>
        /// Gets a normalized representation of the value.
        /// </summary>
        /// <seealso cref="DataSetValue"/>
        [Category("Keyword Value Information")]
        public string NormalizedValue
        {
            get { return KeywordValue.GetNormalizedString(); }
        }
        #endregion
        private Meldanix.Core.IKeywordValue _keywordValue;
    }
}
