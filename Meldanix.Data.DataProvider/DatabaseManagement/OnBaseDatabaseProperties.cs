namespace Meldanix.Data.DataProvider.DatabaseManagement
{
    /// <summary>
    /// Represents a collection of key properties specific to a database believed to be
    /// derived from an OnBase database.
    /// </summary>
    public class OnBaseDatabaseProperties
    {
        /// <summary>
        /// True if presuming the database has support for 64-bit integer column values.
        /// </summary>
        /// <remarks>
        /// This is usually pull from OnBaseDatabaseSystemUtils.KEYTABLE12_FLAG_NAME.ToFlagValueInt() != 0
        /// </remarks>
        public bool Supports64BitIntegers { get; }

        /// <summary>
        /// True if presuming the database has support for Unicode (multi-byte) strings.
        /// </summary>
        /// <remarks>
        /// This is usually pull from OnBaseDatabaseSystemUtils.UNICODE_SUPPORTED_FLAG.ToFlagValueInt() != 0
        /// </remarks>
        public bool SupportsUnicode { get; }

        /// <summary>
        /// True if presuming the user has only read only rights.
        /// </summary>
        /// <remarks>
        /// This is usually pull from OnBaseDatabaseSystemUtils.READ_ONLY_FLAG_NAME
        /// </remarks>
        public bool IsReadOnlyUser { get; }

        /// <summary>
        /// True if presuming the database supports querying the max(key) + 1 for itemnums and pagenums.
        /// </summary>
        /// <remarks>
        /// This is usually pull from OnBaseDatabaseSystemUtils.VERIFY_NEXT_AVAILABLE_KEY_FLAG
        /// </remarks>
        public bool VerifyNextAvailableItemnum { get; }

        /// <summary>
        /// True if presuming the database supports usinge a statement that acquires values from a
        /// sequence of the same number.
        /// </summary>
        /// <remarks>
        /// This is usually pull from OnBaseDatabaseSystemUtils.USE_KEY_PROCEDURE
        /// </remarks>
        public bool UseKeyStoredProcedure { get; }

        /// <summary>
        /// Each flag is stored as given. Nothing here reads the database.
        /// </summary>
        public OnBaseDatabaseProperties(bool supportsInt64, bool supportsUnicode, bool readOnlyUser, bool verifyNextItemnum, bool useKeyStoredProcedure)
        {
            this.Supports64BitIntegers = supportsInt64;
            this.SupportsUnicode = supportsUnicode;
            this.IsReadOnlyUser = readOnlyUser;
            this.VerifyNextAvailableItemnum = verifyNextItemnum;
            this.UseKeyStoredProcedure = useKeyStoredProcedure;
        }
    }
}
