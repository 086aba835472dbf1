using System;
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// Helpers for the keyword records a new Unity form is created with.
    /// </summary>
    public static class UnityFormUtility
    {
        /// <summary>
        /// Makes every keyword group record a new record instance of its own, so records copied
        /// from another document are stored as new instances, not as the source's.
        /// </summary>
        public static void AssignUniqueRecordIDs(KeywordRecordList keywordRecords)
        {
            if (keywordRecords == null)
            {
                return;
            }
            foreach (KeywordRecord record in keywordRecords)
            {
                if (record.Type == KeywordStorageType.StandAlone)
                {
                    continue;
                }
                record.ID = 0;
                record.IsNew = true;
                record.InstanceID = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Removes the auto-increment keywords, so the new document draws fresh values for them.
        /// </summary>
        public static void ClearAutoIncrementKeys(KeywordRecordList keywordRecords)
        {
            if (keywordRecords == null)
            {
                return;
            }
            foreach (KeywordRecord record in keywordRecords)
            {
                foreach (Keyword keyword in record.Keywords.Where<Keyword>(k => k.KeywordType != null && k.KeywordType.IsAutoIncrement).ToList())
                {
                    record.RemoveKeyword(keyword);
                }
            }
        }
    }
}
