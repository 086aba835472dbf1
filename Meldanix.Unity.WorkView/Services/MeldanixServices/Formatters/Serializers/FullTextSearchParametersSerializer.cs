/*
 * Builds the "Options" element for a full-text search. It holds the IncludeDates flag, whichever
 * created and revised date bounds are set, the search mode as a long, the stemming and synonym
 * flags, and the classes to search.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers
{
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class FullTextSearchParametersSerializer : IElementSerializer<FullTextSearchParameters>
    {
        public Element Serialize(FullTextSearchParameters item)
        {
            Element serializedOptions = new Element("Options");
            serializedOptions.Properties.Add("IncludeDates", item.IncludeDates);
            if (item.CreatedDateFrom.HasValue)
            {
                // Bounds are added as DateTime values, without the epoch conversion the attribute
                // serializers apply, and an unset bound is omitted.
                serializedOptions.Properties.Add("CreatedDateFrom", item.CreatedDateFrom.Value);
            }
            if (item.CreatedDateTo.HasValue)
            {
                serializedOptions.Properties.Add("CreatedDateTo", item.CreatedDateTo.Value);
            }
            if (item.RevisedDateFrom.HasValue)
            {
                serializedOptions.Properties.Add("RevisedDateFrom", item.RevisedDateFrom.Value);
            }
            if (item.RevisedDateTo.HasValue)
            {
                serializedOptions.Properties.Add("RevisedDateTo", item.RevisedDateTo.Value);
            }
            serializedOptions.Properties.Add("SearchMode", (long)item.TextSearchMode);
            serializedOptions.Properties.Add("UseStemming", item.UseStemming);
            serializedOptions.Properties.Add("UseSynonyms", item.UseSynonyms);
            // An empty class list adds no ClassesToSearch property. Otherwise ClassSerializer
            // writes each class as an element holding only its ID.
            if (item.ClassesToSearch.Count > 0)
            {
                serializedOptions.Properties.Add("ClassesToSearch", new ClassSerializer().SerializeList(item.ClassesToSearch));
            }
            return serializedOptions;
        }
    }
}
