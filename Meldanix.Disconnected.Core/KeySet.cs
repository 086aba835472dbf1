using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.Linq.Mapping;

using OnBaseLocal = Meldanix.Disconnected.Core;
using OnBaseCore = Meldanix.Common.Core;
using ObsoleteOnBaseLocal = Meldanix.Disconnected.Core.Data.Obsolete;
using OnBaseLocalData = Meldanix.Disconnected.Core.Data;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// A local KeySet Object
    /// </summary>
    [Table]
    [System.ComponentModel.DisplayName("KeySet")]
    [System.ComponentModel.TypeConverter(typeof(OnBaseLocalData.KeySetConverter))]
    public sealed class KeySet : GenericDisconnectedObject<KeySet>, IWithLocalID, ICacheable
    {
        #region [ Static Variables ]

        // Query Caching: Define static query objects to improve performance in
        // some methods.

        /// <summary>
        /// The Keyset, with Primary (and Secondary) filters applied, which will return the Keyset Value.
        /// </summary>
        /// <param name="context">The data context to use.</param>
        /// <param name="keySetID">The Keyset's local ID.</param>
        /// <param name="primaryKeywordTypeID">The primary Keyword Type's ID</param>
        /// <param name="encryptedPrimaryKeywordValue">Primary filter</param>
        /// <param name="secondaryKeywordTypeID">The secondary Keyword Type's ID</param>
        /// <param name="encryptedSecondaryKeywordValue">Secondary filter</param>
        /// <returns>The Keyset Values</returns>
        private static Func<Meldanix.Disconnected.Core.DataContexts.OnBaseDataContext, long, long, string, long, string, IEnumerable<IGrouping<long, KeySetValue>>> QueryKeySetValueGroupsUsingSecondaries = System.Data.Linq.CompiledQuery.Compile((Meldanix.Disconnected.Core.DataContexts.OnBaseDataContext context, long keySetID, long primaryKeywordTypeID, string encryptedPrimaryKeywordValue, long secondaryKeywordTypeID, string encryptedSecondaryKeywordValue) =>
            context.KeySetValues.Where(x => x.KeySetID == keySetID).Where(x => x.KeywordTypeID == primaryKeywordTypeID && x.EncryptedValue == encryptedPrimaryKeywordValue)
                .Join(
                    context.KeySetValues.Where(x => x.KeywordTypeID == secondaryKeywordTypeID && x.EncryptedValue == encryptedSecondaryKeywordValue && x.KeySetID == keySetID),
                    x => new { x.EncryptedPrimaryKeyValue, x.LocalID },
                    y => new { y.EncryptedPrimaryKeyValue, y.LocalID },
                    (p, s) => p.PrimaryKeyValue).Distinct()
                .Join(context.KeySetValues.Where(x => x.KeySetID == keySetID), p => new { Val = p }, v => new { Val = v.PrimaryKeyValue }, (p, s) => s).GroupBy(x => x.LocalID));

        /// <summary>
        /// The Keyset, with the Primary filter applied, which will return the Keyset Value.
        /// </summary>
        /// <param name="context">The data context to use.</param>
        /// <param name="keySetID">The Keyset's local ID.</param>
        /// <param name="keywordTypeID">The Primary Keyword Type's ID</param>
        /// <param name="encryptedKeywordValue">The filter value</param>
        /// <returns>The Keyset Values</returns>
        private static Func<Meldanix.Disconnected.Core.DataContexts.OnBaseDataContext, long, long, string, IEnumerable<IGrouping<long, KeySetValue>>> QueryKeySetValueGroups = System.Data.Linq.CompiledQuery.Compile((Meldanix.Disconnected.Core.DataContexts.OnBaseDataContext context, long keySetID, long keywordTypeID, string encryptedKeywordValue) =>
            context.KeySetValues.Where(x => x.KeySetID == keySetID).Where(x => x.KeywordTypeID == keywordTypeID && x.EncryptedValue == encryptedKeywordValue)
                .Join(context.KeySetValues.Where(x => x.KeySetID == keySetID), p => new { Val = p.EncryptedPrimaryKeyValue }, v => new { Val = v.EncryptedPrimaryKeyValue }, (p, s) => s).GroupBy(x => x.LocalID));

        /// <summary>
        /// All keyset values
        /// </summary>
        /// <param name="context">The data context to use.</param>
        /// <param name="fieldApplicationSet">The field application set to use as input.</param>
        /// <returns>All the keyset values present based on the field application set.</returns>
        static internal Func<Meldanix.Disconnected.Core.DataContexts.OnBaseDataContext, FieldApplicationKeywordSet, IEnumerable<Tuple<string, string>>> SelectAllKeySetValueGroups =
            (Meldanix.Disconnected.Core.DataContexts.OnBaseDataContext context, FieldApplicationKeywordSet fieldApplicationSet) =>
            {
                // SingleOrDefault throws when more than one row matches, so each of these four
                // lookups expects at most one row per keyset and keyword type. When no row
                // matches, it gives null.
                KeySetValue primaryKsValue = context.KeySetValues.SingleOrDefault(x => x.KeySetID == fieldApplicationSet.KeysetID && x.KeywordTypeID == fieldApplicationSet.KeysetPrimaryKeywordTypeID);
                // A null SR value means the primary value is not filtered at all in the step
                // below.
                KeySetValue primarySRValue = context.KeySetValues.SingleOrDefault(x => x.KeySetID == fieldApplicationSet.KeysetID && x.KeywordTypeID == fieldApplicationSet.SRFieldTypeID);
                KeySetValue secondaryKsValue = context.KeySetValues.SingleOrDefault(x => x.KeySetID == fieldApplicationSet.KeysetID && x.KeywordTypeID == fieldApplicationSet.KeysetQueryKeywordTypeID);
                // A null supplemental value means the displayed value is not filtered.
                KeySetValue secondarySRValue = context.KeySetValues.SingleOrDefault(x => x.KeySetID == fieldApplicationSet.KeysetID && x.KeywordTypeID == fieldApplicationSet.SupplementalTypeID);

                // Pairs each displayed-keyword row with the primary-keyword row of the same data
                // instance, matched on encrypted primary key and LocalID. The
                // tuple is (primary value, displayed value), because p is the displayed row and s
                // is the primary row. ToList decrypts here, so the next filter can compare
                // plaintext in memory.
                var groups1 = context.KeySetValues.Where(x => x.KeySetID == fieldApplicationSet.KeysetID && x.EncryptedPrimaryKeyValue == primaryKsValue.EncryptedPrimaryKeyValue && x.KeywordTypeID == fieldApplicationSet.KeysetDisplayKeywordTypeID)
                                                    .Join(context.KeySetValues.Where(x => x.KeySetID == fieldApplicationSet.KeysetID && x.EncryptedPrimaryKeyValue == primaryKsValue.EncryptedPrimaryKeyValue && x.KeywordTypeID == fieldApplicationSet.KeysetPrimaryKeywordTypeID)
                                                    ,
                                                    x => new { x.EncryptedPrimaryKeyValue, x.LocalID },
                                                    p => new { p.EncryptedPrimaryKeyValue, p.LocalID },
                                                    (p, s) => new Tuple<string, string>(s.Value, p.Value)).ToList();

                // This filter works on decrypted values, which SQL cannot compare, so it must run
                // after the ToList above.
                var groups = from p in groups1
                             let primarySRVal = primarySRValue?.Value
                             let secondarySRVal = secondarySRValue?.Value
                             where  (primarySRVal == null || p.Item1 == primarySRVal) && (secondarySRVal == null || p.Item2 == secondarySRVal)
                             select p;

                // Tuple equality compares both items, so repeated (primary, displayed) pairs are
                // returned once.
                return groups.Distinct();
            };
            #endregion

        #region [ Constructors ]

        /// <summary>
        /// Default constructor
        /// </summary>
        public KeySet() : base()
        {
        }

        #endregion

        #region [ Public Properties ]

        /// <summary>
        /// Gets or sets the local ID.
        /// </summary>
        /// <value>The local ID.</value>
        [Column(DbType = "bigint NOT NULL DEFAULT '0'", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never)]
        [System.ComponentModel.Category("KeySet Information")]
        public Int64 LocalID
        {
            get { return GetValue<Int64>("LocalID"); }
            set { SetValue("LocalID", value); }
        }

        /// <summary>
        /// Gets or sets the keyset name.
        /// </summary>
        /// <value>The name.</value>
        internal const int NAMEMAXLEN = 80;
        /// <summary>
        /// The nvarchar(80) width must stay equal to NAMEMAXLEN, or values that pass the guard
        /// could still fail at the database.
        /// </summary>
        [Column(DbType = "nvarchar(80) NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [System.ComponentModel.Category("KeySet Information")]
        public override string Name
        {
            get { return GetValue<String>("Name"); }
            // The length is checked before the value is stored, so an overlong name never reaches
            // the entity state.
            set { Meldanix.Common.Guard.IsStringLengthUnderMaximum(value, NAMEMAXLEN); SetValue("Name", value); }
        }

        /// <summary>
        /// Gets or sets the primary keyword type local ID.
        /// </summary>
        /// <value>The primary keyword type local ID.</value>
        [Column]
        [System.ComponentModel.Category("KeySet Information")]
        public Int64 PrimaryKeywordTypeID
        {
            get { return GetValue<Int64>("PrimaryKeywordTypeID"); }
            set { SetValue("PrimaryKeywordTypeID", value); }
        }

        /// <summary>
        /// Gets or sets the name of the primary keyword type.
        /// </summary>
        /// <value>The name of the primary keyword type.</value>
        internal const int PRIMARYKEYWORDTYPENAMEMAXLEN = 51;
        /// <summary>
        /// The nvarchar(51) width must stay equal to PRIMARYKEYWORDTYPENAMEMAXLEN.
        /// </summary>
        [Column(DbType = "nvarchar(51) NOT NULL")]
        [System.ComponentModel.Category("KeySet Information")]
        public String PrimaryKeywordTypeName
        {
            get { return GetValue<String>("PrimaryKeywordTypeName"); }
            set { Meldanix.Common.Guard.IsStringLengthUnderMaximum(value, PRIMARYKEYWORDTYPENAMEMAXLEN); SetValue("PrimaryKeywordTypeName", value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether multiple keysets can be selected if a Field Application is applied.
        /// </summary>
        /// <value><c>true</c> if multiple select is allowed; otherwise, <c>false</c>.</value>
        [Column]
        [System.ComponentModel.Category("KeySet Information")]
        public Boolean AllowMultipleSelect
        {
            get { return GetValue<Boolean>("AllowMultipleSelect"); }
            set { SetValue("AllowMultipleSelect", value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the keyset links can be used to populate secondaries.
        /// </summary>
        /// <value><c>true</c> if the keyset links cannot be used to populate secondaries; otherwise, <c>false</c>.</value>
        [Column]
        [System.ComponentModel.Category("KeySet Information")]
        public Boolean ReadOnlySecondaries
        {
            get { return GetValue<Boolean>("ReadOnlySecondaries"); }
            set { SetValue("ReadOnlySecondaries", value); }
        }

        /// <summary>
        /// The timestamp of the object when synchronized (used to determine when to update a table)
        /// </summary>
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        [System.ComponentModel.Browsable(false)]
        protected override System.Data.Linq.Binary Timestamp
        {
            // As a LINQ to SQL version column, this rowversion drives the concurrency check on
            // update, and it is re-read after every insert or update.
            get { return GetTimestamp(); }
            set { SetTimestamp(value); }
        }
        #endregion

        #region [ Public Methods ]

        /// <summary>
        /// Find the data associated with the primary key
        /// </summary>
        /// <param name="primaryValue">value of primary key in a KeySet</param>
        /// <returns>Returns the values associated with the primary key</returns>
        public KeySetDataResults FindData(string primaryValue)
        {
            // Searches by this keyset's own primary keyword type.
            return FindData(PrimaryKeywordTypeID, primaryValue);
        }

        /// <summary>
        /// Find the data for a KeySet given the KeywordTypeID and FieldItemValue
        /// </summary>
        /// <param name="keywordTypeId">the keyword type ID</param>
        /// <param name="fieldItemValue">the keyword value</param>
        /// <returns>KeySetDataResults of results for a given keyset</returns>
        public KeySetDataResults FindData(long keywordTypeId, string fieldItemValue)
        {
            // The lookup compares encrypted strings, so the input must match the stored form
            // exactly, including case, before it is encrypted.
            fieldItemValue = UppercaseValueIfNecessary(keywordTypeId, fieldItemValue);

            // Each result group is one data instance, keyed by LocalID. It holds every row sharing
            // the encrypted primary key value of a matched row.
            return new KeySetDataResults(GetKeySetValueGroups(LocalID, keywordTypeId, fieldItemValue));
        }

        /// <summary>
        /// Finds the data for a Keyset given the KeywordTypeID and FieldItem value filtered by a secondary keyword type and value.
        /// </summary>
        /// <param name="primaryKeywordTypeID">The primary keyword type's ID (first filter)</param>
        /// <param name="secondaryKeywordTypeID">The secondary keyword type's ID (second filter)</param>
        /// <param name="primaryValue">The primary value.</param>
        /// <param name="secondaryValue">The secondary value.</param>
        /// <returns></returns>
        public KeySetDataResults FindData(long primaryKeywordTypeID, long secondaryKeywordTypeID, string primaryValue, string secondaryValue)
        {
            // Both values are normalised separately, because the two keyword types may have
            // different data types.
            primaryValue = UppercaseValueIfNecessary(primaryKeywordTypeID, primaryValue);
            secondaryValue = UppercaseValueIfNecessary(secondaryKeywordTypeID, secondaryValue);

            // A primary and a secondary row only count as a match when they share both primary key
            // value and LocalID, so both values must belong to the same data instance. The matched
            // primary key values then pull back all their rows, grouped by LocalID.
            return new KeySetDataResults(OnBaseLocal.KeySet.QueryKeySetValueGroupsUsingSecondaries(
                Meldanix.Disconnected.Core.DataContexts.OnBaseDataContext.Current,
                LocalID,
                primaryKeywordTypeID,
                EncryptionManager.Instance.Encrypt(primaryValue),
                secondaryKeywordTypeID,
                EncryptionManager.Instance.Encrypt(secondaryValue)));
        }

        /// <summary>
        /// Finds the data for a Keyset given the KeywordTypeID and FieldItem value.
        ///  Returns all KeySet Values for KeySetDataInstanceID given
        /// </summary>
        /// <param name="primaryValue">primary value.</param>
        /// <param name="keysetDataInstanceID">The keyset data instance id.</param>
        /// <returns>The keyset values for a given Keyset</returns>
        public KeySetDataResults FindDataForKeysetDataInstanceID(string primaryValue, long keysetDataInstanceID)
        {
            primaryValue = UppercaseValueIfNecessary(PrimaryKeywordTypeID, primaryValue);

            // The group key is LocalID, so an instance ID that is not among the matches gives
            // empty results rather than an error.
            return new KeySetDataResults(GetKeySetValueGroups(LocalID, PrimaryKeywordTypeID, primaryValue).Where(x => x.Key == keysetDataInstanceID));
        }

        /// <summary>
        /// Returns the value uppercased for Alpha and Alphanumeric keyword types, and unchanged for
        /// all other types.
        /// </summary>
        private static string UppercaseValueIfNecessary(long keywordTypeId, string fieldItemValue)
        {
            var keywordType = Meldanix.Disconnected.Core.DataContexts.OnBaseDataContext.GetItemByID<ObsoleteOnBaseLocal.KeywordTypeDataObject>(keywordTypeId);

            // A null value of an Alpha or Alphanumeric type throws a NullReferenceException when
            // ToUpper is called below.
            if ((Meldanix.Keywords.KeywordDataType)keywordType.DataType == Meldanix.Keywords.KeywordDataType.Alpha || (Meldanix.Keywords.KeywordDataType)keywordType.DataType == Meldanix.Keywords.KeywordDataType.Alphanumeric)
            {
                // ToUpper uses the current culture, so the result can differ between cultures for
                // some letters.
                fieldItemValue = fieldItemValue.ToUpper();
            }

            return fieldItemValue;
        }

        /// <summary>
        /// Encrypts the plaintext once, so the compiled query compares ciphertext with ciphertext.
        /// </summary>
        private static IEnumerable<IGrouping<long, KeySetValue>> GetKeySetValueGroups(long keysetID, long keywordTypeID, string value)
        {
            string encryptedValue = EncryptionManager.Instance.Encrypt(value);

            return QueryKeySetValueGroups(Meldanix.Disconnected.Core.DataContexts.OnBaseDataContext.Current, keysetID, keywordTypeID, encryptedValue);
        }
        #endregion

        #region [ Internal Properties ]

        /// <summary>
        /// Find the secondary value associated with the primary key using the keyword type name of the secondary target
        /// </summary>
        /// <param name="primaryKeyValue">value of primary key in a KeySet</param>
        /// <param name="keywordTypeName">the keyword type name of the value that you are looking for in a KeySet to return </param>
        /// <returns>Returns the values associated with the primary key</returns>
        [Obsolete]
        [System.ComponentModel.Category("KeySet Information")]
        internal string this[string primaryKeyValue, string keywordTypeName]
        {
            get
            {
                // Encrypt only uses captured values, not row columns, so LINQ to SQL evaluates it
                // locally and sends the result as a parameter. Returns null when no row matches.
                return (from keysetValue in Meldanix.Disconnected.Core.DataContexts.OnBaseDataContext.Current.KeySetValues
                        where keysetValue.KeySetID == LocalID
                            && keysetValue.EncryptedPrimaryKeyValue == EncryptionManager.Instance.Encrypt(primaryKeyValue)
                            && keysetValue.EncryptedKeywordTypeName == EncryptionManager.Instance.Encrypt(keywordTypeName)
                        select keysetValue.Value).FirstOrDefault();
            }
        }

        /// <summary>
        /// Find the secondary value associated with the primary key using the keyword type ID of the secondary target
        /// </summary>
        /// <param name="primaryKeyValue">value of primary key in a KeySet</param>
        /// <param name="keywordTypeID">the keyword type ID of the value that you are looking for in a KeySet to return </param>
        /// <returns>Returns the values associated with the primary key</returns>
        [System.ComponentModel.Category("KeySet Information")]
        internal string this[string primaryKeyValue, long keywordTypeID]
        {
            get
            {
                // Encrypted once, outside the query, and passed in as a parameter. Returns null
                // when no row matches.
                string encryptedPrimaryKeyValue = EncryptionManager.Instance.Encrypt(primaryKeyValue);
                return (from keysetValue in Meldanix.Disconnected.Core.DataContexts.OnBaseDataContext.Current.KeySetValues
                        where keysetValue.KeySetID == LocalID
                        && keysetValue.EncryptedPrimaryKeyValue == encryptedPrimaryKeyValue
                        && keysetValue.KeywordTypeID == keywordTypeID
                        select keysetValue.Value).FirstOrDefault();
            }
        }
        #endregion

        #region [ Data Hydration ]

        /// <summary>
        /// Given the search criteria this keyset will be searched for the specified target keyword
        /// </summary>
        /// <param name="searchKeywordTypeID"></param>
        /// <param name="searchKeywordValue"></param>
        /// <param name="targetKeywordTypeID"></param>
        /// <returns></returns>
        public string Find(long searchKeywordTypeID, string searchKeywordValue, long targetKeywordTypeID)
        {
            // Two steps: find the row holding the search value, then take the row of the target
            // type that has the same encrypted primary key. Without an ordering, FirstOrDefault
            // picks an unspecified row when several match, and gives null when none do.
            string encryptedSearchKeywordValue = EncryptionManager.Instance.Encrypt(searchKeywordValue);

            return (from keysetValue in Meldanix.Disconnected.Core.DataContexts.OnBaseDataContext.Current.KeySetValues
                    where keysetValue.KeySetID == LocalID
                        && keysetValue.EncryptedValue == encryptedSearchKeywordValue
                        && keysetValue.KeywordTypeID == searchKeywordTypeID

                    from keysetValue2 in Meldanix.Disconnected.Core.DataContexts.OnBaseDataContext.Current.KeySetValues
                    where keysetValue2.KeySetID == LocalID
                        && keysetValue2.EncryptedPrimaryKeyValue == keysetValue.EncryptedPrimaryKeyValue
                        && keysetValue2.KeywordTypeID == targetKeywordTypeID
                    select keysetValue2.Value).FirstOrDefault();
        }
        #endregion
    }

    /// <summary>
    /// Represents a set of data in a Keyset
    /// </summary>
    public class KeySetData
    {
        /// <summary>
        /// Gets the keyset data instance ID.
        /// </summary>
        /// <value>The keyset data instance ID.</value>
        public long KeySetDataInstanceID { get; private set; }

        /// <summary>
        /// Gets the list of keyset values.
        /// </summary>
        /// <value>The keyset values.</value>
        public OnBaseCore.KeysetValueSkeletonList KeysetValues { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeySetData"/> class.
        /// </summary>
        /// <param name="list">The keyset values to store, of which the first one is used to set the data instance id.</param>
        public KeySetData(IEnumerable<KeySetValue> list)
        {
            // All values in one group share a LocalID, so the first one sets the instance ID.
            OnBaseCore.KeysetValueSkeletonList listOfValues = new OnBaseCore.KeysetValueSkeletonList();

            foreach (KeySetValue ksv in list)
            {
                // The ID stays 0 for an empty list. A value whose LocalID is 0 leaves the check
                // open for the next value.
                if (KeySetDataInstanceID == 0)
                {
                    KeySetDataInstanceID = ksv.LocalID;
                }

                listOfValues.Add(ksv.ToSkeleton());
            }

            KeysetValues = listOfValues;
        }
    }

    /// <summary>
    /// Represents a grouping of KeysetData
    /// </summary>
    public class KeySetDataResults : IEnumerable<KeySetData>
    {
        /// <summary>
        /// Kept as the given sequence, so enumerating this object again enumerates the source
        /// again.
        /// </summary>
        private IEnumerable<IGrouping<long, KeySetValue>> Results { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="results">The results.</param>
        public KeySetDataResults(IEnumerable<IGrouping<long, KeySetValue>> results)
        {
            Results = results;
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.Collections.Generic.IEnumerator`1" /> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<KeySetData> GetEnumerator()
        {
            // Each enumeration builds new KeySetData objects, so instances are not shared between
            // passes.
            return Results.Select(x => new KeySetData(x)).GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.
        /// </returns>
        [Obsolete]
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return Results.Select(x => new KeySetData(x)).GetEnumerator();
        }
    }

    /// <summary>
    /// Holds one row per keyset, keyed by KeySetID, recording when that keyset was last
    /// synchronised.
    /// </summary>
    [Table]
    public sealed class KeySetSync : GenericDisconnectedObject<KeySetSync>
    {
        [Column(DbType = "bigint NOT NULL", IsPrimaryKey = true)]
        public Int64 KeySetID
        {
            get { return GetValue<Int64>("KeySetID"); }
            set { SetValue("KeySetID", value); }
        }

        /// <summary>
        /// Excluded from the concurrency check, so only the rowversion column detects conflicts.
        /// </summary>
        [Column(DbType = "bigint NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public Int64 LastSyncDateEpoch
        {
            get { return GetValue<Int64>("LastSyncDateEpoch"); }
            set { SetValue("LastSyncDateEpoch", value); }
        }

        /// <summary>
        /// Not a mapped column. It converts to and from LastSyncDateEpoch, which is the value that
        /// is stored.
        /// </summary>
        public DateTime LastSyncDate
        {
            get { return Meldanix.Public.Utility.EpochToDateTime(LastSyncDateEpoch); }
            set { LastSyncDateEpoch = Meldanix.Public.Utility.DateTimeToEpoch(value); }
        }

        /// <summary>
        /// The timestamp of the object when synchronized (used to determine when to update a table)
        /// </summary>
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        [System.ComponentModel.Browsable(false)]
        protected override System.Data.Linq.Binary Timestamp
        {
            get { return GetTimestamp(); }
            set { SetTimestamp(value); }
        }
        #region [ Constructors ]

        /// <summary>
        /// Default constructor
        /// </summary>
        public KeySetSync()
        {
        }
        #endregion
    }
}
