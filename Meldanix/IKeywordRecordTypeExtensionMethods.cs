using System;
using Meldanix.Keywords;
using Meldanix.Search;

namespace Meldanix
{
    /// <summary>
    /// Each check below compares a single storage type, so exactly one of the three can be true for
    /// a record type.
    /// </summary>
    public static class IKeywordRecordTypeExtensionMethods
    {
        /// <summary>
        /// Determine if the keyword record type is a multi-instance type.
        /// </summary>
        /// <param name="keywordRecordType">The keyword record type object.</param>
        /// <returns>True if the storage type is multi-instance, else false.</returns>
        public static bool IsMultiInstance(this IKeywordRecordType keywordRecordType)
        {
            return keywordRecordType.Type == KeywordStorageType.MultiInstance;
        }

        /// <summary>
        /// Determine if the keyword record type is a single-instance type.
        /// </summary>
        /// <param name="keywordRecordType">The keyword record type object.</param>
        /// <returns>True if the storage type is single-instance, else false.</returns>
        public static bool IsSingleInstance(this IKeywordRecordType keywordRecordType)
        {
            return keywordRecordType.Type == KeywordStorageType.SingleInstance;
        }

        /// <summary>
        /// Determine if the keyword record type is a stand-alone type.
        /// </summary>
        /// <param name="keywordRecordType">The keyword record type object.</param>
        /// <returns>True if the storage type is stand-alone, else false.</returns>
        public static bool IsStandAlone(this IKeywordRecordType keywordRecordType)
        {
            return keywordRecordType.Type == KeywordStorageType.StandAlone;
        }
    }
}
