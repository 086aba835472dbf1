using Meldanix.Keywords;

namespace Meldanix.Disconnected.Core.Providers
{
    /// <summary>
    /// Keyword record type kinds that the disconnected keyword providers name apart from the three
    /// storage kinds; a record type's RecordType is compared with them.
    /// </summary>
    internal static class KeywordRecordTypeID
    {
        /// <summary>
        /// IKF record types, which the local keyword providers leave out. No caller or data gives
        /// the number: 99 is taken, above every KeywordStorageType value.
        /// </summary>
        public const KeywordStorageType IKF = (KeywordStorageType)99;
    }
}
