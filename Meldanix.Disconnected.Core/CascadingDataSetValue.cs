namespace Meldanix.Disconnected.Core
{
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq;
	using Meldanix.Disconnected.Core.Data;
	using Meldanix.Disconnected.Core.DataContexts;
    using Meldanix.Common;
    using Meldanix.Common.Core;
    using Meldanix.Core;
    using Meldanix.Disconnected.Core;
    using Meldanix.Keywords;
    using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

    /// <summary>
    /// This class contains the information about a cascading data set value that 
    /// the Disconnected Server will use to create a cascading data set value in the OnBase database. 
    /// </summary>
    [Table]
    [Index("KeywordTypeID")]
    [DisplayName("Cascading Data Set Value")]
    [TypeConverter(typeof(CascadingDataSetValueConverter))]
    public sealed class CascadingDataSetValue : GenericDisconnectedObject<CascadingDataSetValue>, IWithLocalID, ICacheable
    {
	    #region Fields

        /// <summary>
        /// The maximum length of the encrypted representation of the cascading data set value.
        /// </summary>
        internal static readonly int ENCRYPTEDRAWVALUEMAXLEN = EncryptionManager.ComputeEncryptedStorageLength(RAWVALUEMAXLEN);

        /// <summary>
        /// The maximum length of the cascading data set value.
        /// </summary>
        internal const int RAWVALUEMAXLEN = 250;

        /// <summary>
        /// The keyword value for this cascading data set value.
        /// </summary>
        private IKeywordValue _keywordValue;
        #endregion

	    #region Persistent Properties

        /// <inheritdoc/>
        [Column(DbType = "bigint NOT NULL DEFAULT '0'",
            IsPrimaryKey = true,
            UpdateCheck = UpdateCheck.Never)]
        [Category("CascadingDataSetValue Information")]
        public long LocalID
        {
            get { return GetValue<long>("LocalID"); }
            set { SetValue("LocalID", value); }
        }

        /// <summary>
        /// Gets or sets the CascadingDataSetValue level;
        /// </summary>
        [Column(DbType = "bigint NOT NULL",
            IsPrimaryKey = false,
            UpdateCheck = UpdateCheck.Never)]
        [Category("CascadingDataSetValue Information")]
        public long Level
        {
            get { return GetValue<long>("Level"); }
            set { SetValue("Level", value); }
        }

        /// <summary>
        /// Gets or sets the CascadingDataSetValue ParentID.
        /// </summary>
        [Column(DbType = "bigint NOT NULL",
            IsPrimaryKey = false,
            UpdateCheck = UpdateCheck.Never)]
        [Category("CascadingDataSetValue Information")]
        public long ParentID
        {
            get { return GetValue<long>("ParentID"); }
            set { SetValue("ParentID", value); }
        }

        /// <summary>
        /// Gets or sets the CascadingDataSetValue CascadingDataSetID.
        /// </summary>
        [Column(DbType = "bigint NOT NULL",
            IsPrimaryKey = false,
            UpdateCheck = UpdateCheck.Never)]
        [Category("CascadingDataSetValue Information")]
        public long CascadingDataSetID
        {
            get { return GetValue<long>("CascadingDataSetID"); }
            set { SetValue("CascadingDataSetID", value); }
        }

        /// <summary>
        /// Gets or sets the CascadingDataSetValue Sequence.
        /// </summary>
        [Column(DbType = "bigint NOT NULL IDENTITY",
            IsPrimaryKey = true, IsDbGenerated = true,
            UpdateCheck = UpdateCheck.Never)]
        [Category("CascadingDataSetValue Information")]
        public long Sequence
        {
            // Database-generated identity value; it sets the order in which NavigateToNodes
            // returns children.
            get { return GetValue<long>("Sequence"); }
            set { SetValue("Sequence", value); }
        }

        /// <summary>
        /// Gets or sets the CascadingDataSetValue KeywordTypeID.
        /// </summary>
        [Column(DbType = "bigint NOT NULL",
            IsPrimaryKey = false,
            UpdateCheck = UpdateCheck.Never)]
        [Category("CascadingDataSetValue Information")]
        public long KeywordTypeID
        {
            get { return GetValue<long>("KeywordTypeID"); }
            set { SetValue("KeywordTypeID", value); }
        }

        /// <summary>
        /// Gets or sets the ID of the currency format of the keyword's value.
        /// </summary>
        [Category("Keyword Value Information")]
        [Column(DbType = "bigint NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public long CurrencyFormatID
        {
            get { return GetValue<long>("CurrencyFormatID"); }
            set { SetValue("CurrencyFormatID", value); }
        }
        
        /// <summary>
        /// Gets or sets the encrypted raw value.
        /// </summary>
        [Column(DbType = "nvarchar(768) NOT NULL DEFAULT ''",
            CanBeNull = false,
            Name = "RawValue",
            IsPrimaryKey = true,
            UpdateCheck = UpdateCheck.Never)]
        [Category("CascadingDataSetValue Information")]
        [ReadOnly(true)]
        [EncryptedStorage("RawValue", RAWVALUEMAXLEN)]
        public string EncryptedRawValue
        {
            // The column is named RawValue but holds ciphertext. It is part of the primary key
            // together with LocalID and Sequence.
            get { return GetValue<string>("RawValue"); }
            set
            {
                // This setter receives ciphertext, so it is bounded by the encrypted length, not
                // by RAWVALUEMAXLEN.
                SetStringValue("RawValue", value, ENCRYPTEDRAWVALUEMAXLEN,
                    nameof(EncryptedRawValue));
            }
        }
        
        /// <summary>
        /// Gets or sets the raw value.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [Category("CascadingDataSetValue Information")]
        public string RawValue
        {
            // Decrypts on every read; nothing is cached here.
            get { return Core.EncryptionManager.Instance.Decrypt(this.EncryptedRawValue); }
            set
            {
                // The 250-character limit applies to the plaintext and is checked before
                // encryption. ENCRYPTEDRAWVALUEMAXLEN is derived from it.
                Guard.IsStringLengthUnderMaximum(value, RAWVALUEMAXLEN);
                EncryptedRawValue =
                    Core.EncryptionManager.Instance.Encrypt(value);
            }
        }

        /// <inheritdoc/>
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false,
            IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        [Browsable(false)]
        protected override Binary Timestamp
        {
            get { return GetTimestamp(); }
            set { SetTimestamp(value); }
        }
        
        #endregion

	    #region Public Methods

        /// <summary>
        /// Follow these String values through the CascadingDataSet looking for a match
        /// </summary>
        /// <param name="cascadingDataSetID">
        ///     The primary key of the DataSet that is being navigated
        /// </param>
        /// <param name="parentValues">
        ///     The hierarchical ordered list of keyword values
        /// </param>
        /// <param name="partialKeywordValue">
        ///     Used to filter the items in the last dataset of the hierarchy.  
        ///     This is used to implement the 'begins with' search in OnBase
        /// </param>
        /// <returns>
        ///   The collection of values that satisfy the constraints of the parameters 
        ///   passed into this function.  It could be empty; it is null when one of the
        ///   parent values has no match.
        /// </returns>
        public static IEnumerable<CascadingDataSetValue> NavigateToNodes(
            long cascadingDataSetID,
            List<string> parentValues,
            string partialKeywordValue)
        {
            long parentId = 0;  // Top Level has ParentID = 0

            foreach (string parentValue in parentValues)
            {
                // A level matches only when encrypting parentValue gives exactly the stored
                // ciphertext, so this lookup is exact and case-sensitive, unlike the prefix filter
                // at the last level. If two siblings share a value, FirstOrDefault picks one with
                // no ordering applied.
                var foundMatch = OnBaseDataContext.GetCollection<CascadingDataSetValue>().Where(
                        cdsv => cdsv.CascadingDataSetID == cascadingDataSetID)
                    .Where(cdsv => cdsv.ParentID == parentId)
                    .Where(
                        cdsv =>
                            cdsv.EncryptedRawValue == EncryptionManager.Instance.Encrypt(parentValue))
                    .FirstOrDefault();
                
                if (foundMatch == null)
                {
                    // Null, not an empty sequence, means the path itself broke off. An empty
                    // result means the path exists but no children match. Callers must test for
                    // null.
                    return null;
                }
                
                // Children point at their parent's LocalID, so the next level is searched under
                // this node.
                parentId = foundMatch.LocalID;
            }
            
            // A null or empty prefix returns every child of the reached parent. With an empty
            // parentValues list the loop never runs, so this returns every top-level value.
            if (StringUtils.IsNullOrEmpty(partialKeywordValue))
            {
                return OnBaseDataContext.GetCollection<CascadingDataSetValue>()
                    .Where(cdsv => cdsv.ParentID == parentId)
                    .Where(cdsv => cdsv.CascadingDataSetID == cascadingDataSetID)
                    .OrderBy(cdsv => cdsv.Sequence);
            }

            // Both sides are upper-cased with the invariant culture, so "ab" matches "ABC" and
            // "Abd".
            string upperPartialKeywordValue = partialKeywordValue.ToUpperInvariant();

            // The prefix test needs the decrypted RawValue, so every child of the parent is
            // decrypted to filter it. Ordering before the filter keeps the results in Sequence
            // order.
            return OnBaseDataContext.GetCollection<CascadingDataSetValue>()
                .Where(cdsv => cdsv.ParentID == parentId)
                .Where(cdsv => cdsv.CascadingDataSetID == cascadingDataSetID)
                .OrderBy(cdsv => cdsv.Sequence)
                .Where(cdsv => cdsv.RawValue.ToUpperInvariant().StartsWith(upperPartialKeywordValue));
        }
        #endregion

        #region Internal/Private Properties

        /// <summary>
        /// Gets the keyword value for the raw value.
        /// </summary>
        [Category("Keyword Value Information")]
        private IKeywordValue KeywordValue
        {
            get
            {
                // Built once per instance from KeywordTypeID and RawValue at first use, so later
                // changes to either are not reflected.
                if (_keywordValue == null)
                {
                    var keywordType = KeywordType.FromID(
                        DisconnectedSession.Current.DataSourceName,
                        this.KeywordTypeID);

                    _keywordValue =
                        KeywordValueUtility.CreateKeywordValue((ISession)DisconnectedSession.Current, keywordType,
                            null, 0); 

                    // The Try result is not checked, so the keyword value is returned whether or
                    // not the raw value normalized.
                    _keywordValue.TrySetNormalizedValue(this.RawValue, Meldanix.FailureOptions.None);
                }
                return _keywordValue;
            }
        }

        /// <summary>
        /// The localized display value of the keyword value.
        /// </summary>
        [Category("Keyword Value Information")]
        internal string LocalizedValue => this.KeywordValue.GetLocalizedString();

        #endregion
    }//class
}//namespace
