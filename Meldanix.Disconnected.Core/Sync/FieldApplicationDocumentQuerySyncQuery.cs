/*
 * Holds the parameters of a field-application document sync query. The base type and Id sit
 * alongside primary and secondary keyword type/value pairs and a keyset sync token. All of these
 * live as named entries in the underlying element, so they travel with it. The copy constructor
 * rebuilds this typed form from a plain SyncQuery. ExtractKeywordTypeID turns a prefixed text
 * value into a numeric keyword type ID.
 */
using System;

using Meldanix.Types;

namespace Meldanix.Disconnected.Core.Sync
{
    public sealed class FieldApplicationDocumentQuerySyncQuery : SyncQuery
    {
        public FieldApplicationDocumentQuerySyncQuery()
        {
        }

        /// <summary>
        /// The field application ID becomes the base Id, and the type is fixed to
        /// FieldApplicationDocumentQuery.
        /// </summary>
        public FieldApplicationDocumentQuerySyncQuery(long fieldAppID)
            : base(WrappedObjectType.FieldApplicationDocumentQuery, fieldAppID)
        {
        }

        /// <summary>
        /// Type and Id come from the source, and the other entries are read by key. Convert.ToInt64
        /// turns a null entry into 0, and a value entry that isn't a string becomes null.
        /// </summary>
        public FieldApplicationDocumentQuerySyncQuery(SyncQuery query)
            : base(query.Type, query.Id)
        {
            KeywordTypeID = Convert.ToInt64(query["KeywordTypeID"]);
            KeywordValue = query["KeywordValue"] as string;
            SecondaryKeywordTypeID = Convert.ToInt64(query["SecondaryKeywordTypeID"]);
            SecondaryKeywordValue = query["SecondaryKeywordValue"] as string;
            KeysetSyncToken = Convert.ToInt64(query["KeysetSyncToken"] ?? 0);
        }

        #region Properties
        /// <summary>
        /// Returns 0 when the stored value is null, as do SecondaryKeywordTypeID and
        /// KeysetSyncToken.
        /// </summary>
        public long KeywordTypeID
        {
            get { return Convert.ToInt64(this["KeywordTypeID"] ?? 0); }
            set { this["KeywordTypeID"] = value; }
        }

        public string KeywordValue
        {
            get { return this["KeywordValue"] as string; }
            set { this["KeywordValue"] = value; }
        }

        public long SecondaryKeywordTypeID
        {
            get { return Convert.ToInt64(this["SecondaryKeywordTypeID"] ?? 0); }
            set { this["SecondaryKeywordTypeID"] = value; }
        }

        public string SecondaryKeywordValue
        {
            get { return this["SecondaryKeywordValue"] as string; }
            set { this["SecondaryKeywordValue"] = value; }
        }

        public long KeysetSyncToken
        {
            get { return Convert.ToInt64(this["KeysetSyncToken"] ?? 0); }
            set { this["KeysetSyncToken"] = value; }
        }
        #endregion

        /// <summary>
        /// For the KeySet WF field, the value is prepended with the keyrywordTypeId.  The WF doesn't have a way to get 2 values, so we prepend with the delimiter @.  This function takes that returned field and returns a long.
        /// </summary>
        public static long ExtractKeywordTypeID(string keywordTypeIDstring)
        {
            // Drops the first two characters and parses the rest, so "AB42" gives 42. Input the
            // StringUtils check rejects, input of two or fewer characters, and a remainder that
            // isn't a long (such as "AB4x") all give 0.
            long rValue = 0L;
            if (StringUtils.IsNullOrEmpty(keywordTypeIDstring))
            {
                rValue = 0L;
            }
            else if (keywordTypeIDstring.Length <= 2)
            {
                rValue = 0L;
            }
            else if (!long.TryParse(keywordTypeIDstring.Substring(2), out rValue))
            {
                rValue = 0L;
            }
            return rValue;
        }
    }
}
