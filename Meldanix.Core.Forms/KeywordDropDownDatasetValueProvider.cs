/*
 * Supplies drop-down values for a form field by querying stored keyword values of its keyword
 * type, with the search term as the query value and dataset lookup turned off. It keeps non-blank
 * results as localized strings and flags whether any raw value equals the search term, ignoring
 * case.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;

namespace Meldanix.Core.Forms
{
    internal class KeywordDropDownDatasetValueProvider : KeywordDatasetValueProviderBase
    {
        private readonly Session _session;

        public KeywordDropDownDatasetValueProvider(Session session, FormField field, KeywordType keywordType)
            : base(field, keywordType)
        {
            _session = session;
        }

        protected override GetDatasetValuesResult GetDatasetValuesCore(string searchTerm)
        {
            var keywordQuery = new KeywordQuery(_session);
            keywordQuery.SetKeywordType(KeywordType);
            keywordQuery.Value = searchTerm;
            keywordQuery.UseDataSet = false;
            bool hasDatasetValue = false;
            var retVal = new GetDatasetValuesResult();

            // The results are disposed once read, because the query result holds open resources
            // until then.
            using (KeywordResults results = keywordQuery.Execute())
            {
                foreach (Keyword kwd in results)
                {
                    if (!kwd.IsBlank)
                    {
                        if (!hasDatasetValue)
                        {
                            hasDatasetValue = searchTerm.Equals(kwd.RawValue.ToString(), System.StringComparison.CurrentCultureIgnoreCase);
                        }

                        retVal.Values.Add(kwd.GetLocalizedString());
                    }
                }
            }

            retVal.SearchTermIsExactMatch = hasDatasetValue;
            return retVal;
        }
    }
}
