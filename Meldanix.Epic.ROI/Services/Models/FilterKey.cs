/*
 * Pairs a keyword type ID with a filter value kept as raw text. Validation and conversion to a
 * keyword value happen in the providers and filters that use it.
 */
namespace Meldanix.Epic.ROI.Services.Models
{
    internal sealed class FilterKey : IFilterKey
    {
        public long KeywordTypeID { get; }
        public string KeywordValue { get; }

        public FilterKey(long keywordTypeID, string keywordValue)
        {
            KeywordTypeID = keywordTypeID;
            KeywordValue = keywordValue;
        }
    }
}
