using System.Collections.Generic;
using Meldanix.Common.Core.Keywords;
using Meldanix.Types;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;

namespace Meldanix.Common.Core.DocumentPackets
{
    /// <summary>
    /// Serializers for the keywords a document packet sends to the client.
    /// </summary>
    public static class KeywordSerializer
    {
        /// <summary>
        /// Writes keyword records in the element form that
        /// <see cref="Meldanix.Core.Canvas.KeywordUtility.GetKeywordRecordListFromElementList"/> reads
        /// back: a standalone keyword is an element with "ID" (keyword type) and "Value" (normalized),
        /// plus "CurrencyFormat" for a currency keyword; a keyword group's record is an element with
        /// "GroupID" (keyword record type) and its keywords in "keywords".
        /// </summary>
        public static class KeywordTypeSerializer
        {
            public static ElementList ToElementList(IEnumerable<KeywordRecord> keywordRecords)
            {
                var elements = new ElementList("Keywords");
                if (keywordRecords == null)
                {
                    return elements;
                }

                foreach (KeywordRecord record in keywordRecords)
                {
                    if (record.Type == Meldanix.Keywords.KeywordStorageType.StandAlone)
                    {
                        foreach (Keyword keyword in record.Keywords)
                        {
                            elements.Add(ToElement(keyword));
                        }
                    }
                    else
                    {
                        var group = new Element("KeywordRecord");
                        group["GroupID"] = record.KeywordRecordTypeID;
                        group["Name"] = record.KeywordRecordType.Name;
                        var keywords = new ElementList("Keywords");
                        foreach (Keyword keyword in record.Keywords)
                        {
                            keywords.Add(ToElement(keyword));
                        }
                        group["keywords"] = keywords;
                        elements.Add(group);
                    }
                }

                return elements;
            }

            private static Element ToElement(Keyword keyword)
            {
                var element = new Element("Keyword");
                element["ID"] = keyword.KeywordType.ID;
                element["Name"] = keyword.KeywordType.Name;
                element["Value"] = keyword.IsBlank ? string.Empty : keyword.GetNormalizedString();
                if (keyword.DataType == Meldanix.Keywords.KeywordDataType.Currency)
                {
                    element["CurrencyFormat"] = keyword.CurrencyFormat != null ? keyword.CurrencyFormat.ID : keyword.CurrencyFormatID;
                }
                return element;
            }
        }
    }
}
