/*
 * Builds keyword records from loose keywords by copying them into a core KeywordList and letting
 * the core fill the records with blank keywords.
 */
using System.Collections.Generic;
using Meldanix.Keywords;

namespace Meldanix.ContentComposer.Core.Providers{
    public class CoreAbsKeywordRecordProvider : ICoreAbsKeywordRecordProvider{
        public ICoreObjectList<IKeywordRecord> CreateRecordListFromKeywordListFillRecordsWithBlankKeywords(
            Meldanix.ISession session, 
            IKeywordTypeContainer keywordTypeContainer, 
            IEnumerable<IKeyword> keywords) {
            var keywordList = new Meldanix.Common.Core.Keywords.KeywordList();
            // Each keyword must be the concrete core Keyword type, or the cast throws
            // InvalidCastException; a null sequence throws before any record is built.
            foreach (var keyword in keywords) {
                keywordList.Add((Meldanix.Common.Core.Keywords.Keyword)keyword);
            }
            return Meldanix.Common.Core.Keywords.KeywordRecord.CreateRecordListFromKeywordListFillRecordsWithBlankKeywords
                (session, keywordTypeContainer, keywordList);
        }
    }
}
