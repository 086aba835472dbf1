using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Keywords;
using Meldanix.Types;

namespace Meldanix.Core.Canvas
{
    /// <summary>
    /// Utility methods for <see cref="Meldanix.Common.Core.Keywords.Keyword"/>.
    /// </summary>
    public static class KeywordUtility
    {
        /// <summary>
        /// Returns a keyword built from a keyword element.
        /// </summary>
        /// <param name="session">The unity session being utilized by the Canvas server.</param>
        /// <param name="kwdElem">The keyword element to extract the Keyword type id and value from.</param>
        /// <param name = "isLocalized">Is the keyword element value localized?</param>
        /// <returns>A keyword built from the Keyword Element</returns>
        public static Meldanix.Common.Core.Keywords.Keyword GetKeywordFromElement(Session session, Element kwdElem, bool isLocalized = false)
        {
            // The element must carry "ID" and "Value". A missing or non-numeric ID makes
            // Convert.ToInt64 throw, or Convert turns a null into 0.
            var kwdTypeId = Convert.ToInt64(kwdElem["ID"]);
            var kwdValue = Convert.ToString(kwdElem["Value"]);
            var kwdType = KeywordType.FromID(session.DataSourceName, kwdTypeId);
            var kwd = KeywordType.CreateKeyword(session, kwdType);
            // A localized value is only tried, so a value that does not parse may leave the
            // keyword unset without any error. A normalized value is set directly.
            if (isLocalized)
            {
                kwd.TrySetLocalizedString(kwdValue);
            }
            else
            {
                kwd.SetNormalizedString(kwdValue);
            }

            // Only currency keywords read "CurrencyFormat", and they must carry it.
            if (kwd.DataType == Meldanix.Keywords.KeywordDataType.Currency)
            {
                var currencyId = Convert.ToInt64(kwdElem["CurrencyFormat"]);
                kwd.CurrencyFormat = (Meldanix.Common.Core.CurrencyFormat)session.CurrencyFormatProvider.GetCurrencyFormatByID(currencyId);
            }
            return kwd;
        }

        /// <summary>
        /// Returns the keyword records built from keyword elements. An element with a "GroupID"
        /// makes a record of that keyword record type from its "keywords" list; a loose keyword of a
        /// multi-instance record type goes to one record per type, any other loose keyword to the
        /// standalone record.
        /// </summary>
        /// <param name="session">The unity session being utilized by the Canvas server.</param>
        /// <param name="docType">The document type holding the keyword types.</param>
        /// <param name="keywords">The keyword elements.</param>
        /// <param name="isLocalized">Are the keyword element values localized?</param>
        public static KeywordRecordList GetKeywordRecordListFromElementList(Session session, DocumentType docType, IEnumerable<Element> keywords, bool isLocalized = false)
        {
            var keywordRecords = new KeywordRecordList();
            var standaloneKeywords = new KeywordList();
            var keywordRecordTypeToRecord = new Dictionary<KeywordRecordType, Meldanix.Common.Core.Keywords.KeywordRecord>();

            foreach (Element currentKeyword in keywords)
            {
                if (currentKeyword.Properties.Contains("GroupID"))
                {
                    KeywordRecordType keywordRecordType = docType.KeywordRecordTypes.Find(Convert.ToInt64(currentKeyword["GroupID"]));
                    if (keywordRecordType != null)
                    {
                        // Each group element makes its own record, so repeated groups become
                        // separate instances.
                        var keywordRecord = keywordRecordType.CreateKeywordRecord(session);
                        foreach (Element keywordElement in (ElementList)currentKeyword["keywords"])
                        {
                            keywordRecord.SetKeyword(GetKeywordFromElement(session, keywordElement, isLocalized));
                        }
                        keywordRecords.Add(keywordRecord);
                    }
                }
                else
                {
                    var keyword = GetKeywordFromElement(session, currentKeyword, isLocalized);
                    Meldanix.Keywords.IKeywordRecordType recordType;
                    if (docType.GetKeywordRecordTypeForKeywordType(keyword.KeywordType, out recordType)
                        && recordType.Type == Meldanix.Keywords.KeywordStorageType.MultiInstance)
                    {
                        var foundKeywordRecordType = (KeywordRecordType)recordType;
                        Meldanix.Common.Core.Keywords.KeywordRecord keywordRecord;
                        if (!keywordRecordTypeToRecord.TryGetValue(foundKeywordRecordType, out keywordRecord))
                        {
                            keywordRecord = foundKeywordRecordType.CreateKeywordRecord(session);
                            keywordRecordTypeToRecord.Add(foundKeywordRecordType, keywordRecord);
                            keywordRecords.Add(keywordRecord);
                        }
                        keywordRecord.SetKeyword(keyword);
                    }
                    else
                    {
                        standaloneKeywords.Add(keyword);
                    }
                }
            }

            if (standaloneKeywords.Count > 0)
            {
                keywordRecords.Add(KeywordRecordType.StandaloneKeywordRecordType.CreateKeywordRecord(session, standaloneKeywords));
            }

            return keywordRecords;
        }
    }
}
