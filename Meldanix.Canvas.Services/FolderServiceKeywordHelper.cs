/*
 * Turns keyword Elements into search criteria on a FolderQuery. Each keyword Element gives a
 * keyword type ID, a value, an operator name, a connector name and an optional currency format ID.
 * The type is looked up for the session's data source, a keyword of that type is built and
 * normalized from the value, and it is added with its operator and relation. addKeywordToQuery
 * adds one such keyword straight to the query, while addKeywordRecordToQuery gathers a group of
 * them into a QueryRecord and adds that record as a whole.
 */
using Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Types;
using QueryRecord = Meldanix.Core.QueryRecord;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
using System;

namespace Meldanix.Canvas.Services
{
    public class FolderServiceKeywordHelper
    {
        public static void addKeywordToQuery(Session session, Element keyword, FolderQuery folderQuery)
        {
            // The ID, operator and connector are read and parsed before the empty-value check, so
            // a missing or unknown Operator or Connector name makes the case-sensitive Enum.Parse
            // throw even for a keyword that would be skipped.
            long keywordTypeID = Convert.ToInt64(keyword["ID"]);
            string keyValue = keyword["value"] as string;
            KeywordOperator keyOperator =
                (KeywordOperator)Enum.Parse(typeof(KeywordOperator), keyword["Operator"] as string);
            KeywordRelation keyRelation =
                (KeywordRelation)Enum.Parse(typeof(KeywordRelation), keyword["Connector"] as string);
            // Convert.ToInt64 gives 0 for a null CurrencyFormat, which the check below treats as
            // no currency format.
            long currencyFormatID = Convert.ToInt64(keyword["CurrencyFormat"]);

            // A keyword with a null or empty value adds nothing to the query and raises no error.
            if (!string.IsNullOrEmpty(keyValue))
            {
                // Use KeywordType ID to create the keyword to search for
                KeywordType keyType = Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes(session.DataSourceName).Find(keywordTypeID);
                Meldanix.Common.Core.Keywords.Keyword key = Meldanix.Common.Core.Keywords.KeywordType.CreateKeyword(session, keyType);
                key.SetNormalizedString(keyValue);
                if (currencyFormatID != 0)
                {
                    Meldanix.Common.Core.CurrencyFormat kcf = (Meldanix.Common.Core.CurrencyFormat)session.CurrencyFormatProvider.GetCurrencyFormatByID(currencyFormatID);
                    key.CurrencyFormat = kcf;
                }

                // Add the key to search with
                folderQuery.AddKeyword(key, keyOperator, keyRelation);
            }
        }

        public static void addKeywordRecordToQuery(Session session, Element keywordRecord, FolderQuery folderQuery)
        {
            // groupID becomes the QueryRecord's ID, and the record's own Connector decides how the
            // whole group joins the folder query, apart from each keyword's Connector.
            long keywordRecordID = Convert.ToInt64(keywordRecord["groupID"]);
            KeywordRelation keyRecordRelation =
                (KeywordRelation)Enum.Parse(typeof(KeywordRelation), keywordRecord["Connector"] as string);

            QueryRecord queryRecord = new QueryRecord(session, keywordRecordID, default(KeyQueryType));
            ElementList keywords = keywordRecord["keywords"] as ElementList;
            // Each child is handled as in addKeywordToQuery, except that the keyword goes into the
            // record instead of the query.
            foreach (Element keyword in keywords)
            {
                long keywordTypeID = Convert.ToInt64(keyword["ID"]);
                string keyValue = keyword["value"] as string;
                KeywordOperator keyOperator =
                    (KeywordOperator)Enum.Parse(typeof(KeywordOperator), keyword["Operator"] as string);
                KeywordRelation keyRelation =
                    (KeywordRelation)Enum.Parse(typeof(KeywordRelation), keyword["Connector"] as string);
                long currencyFormatID = Convert.ToInt64(keyword["CurrencyFormat"]);

                if (!string.IsNullOrEmpty(keyValue))
                {
                    // Use KeywordType ID to create the keyword to search for
                    KeywordType keyType = Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes(session.DataSourceName).Find(keywordTypeID);
                    Meldanix.Common.Core.Keywords.Keyword key = Meldanix.Common.Core.Keywords.KeywordType.CreateKeyword(session, keyType);
                    key.SetNormalizedString(keyValue);
                    if (currencyFormatID != 0)
                    {
                        Meldanix.Common.Core.CurrencyFormat kcf = (Meldanix.Common.Core.CurrencyFormat)session.CurrencyFormatProvider.GetCurrencyFormatByID(currencyFormatID);
                        key.CurrencyFormat = kcf;
                    }

                    // Add the key to search with
                    queryRecord.AddKeyword(key, keyOperator, keyRelation);
                }
            }
            // The record is added even when every child was skipped for an empty value, so the
            // query can receive a record with no keywords.
            folderQuery.AddKeywordRecord(queryRecord, keyRecordRelation);
        }
    }
}
