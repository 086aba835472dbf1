/*
 * Turns a filter-query result Element into a list of result items. It reads the FilterResults rows
 * and the DisplayColumns mapping, and builds one Class from ClassID and ClassName. For each row it
 * then creates an item keyed by the row's _objectID. In that item, values are renamed from column
 * aliases to named dotted attribute addresses.
 */
namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers
{
    using System.Collections.Generic;
    using Meldanix.Public;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    internal class ClientFilterQueryResultItemListDeserializer : IElementDeserializer<ClientFilterQueryResultItemList>
    {
        private readonly Meldanix.Unity.Application _application;
        private readonly Application _wvApplication;
        public ClientFilterQueryResultItemListDeserializer(Meldanix.Unity.Application application, Application wvApplication)
        {
            _application = application;
            _wvApplication = wvApplication;
        }

        public ClientFilterQueryResultItemList Deserialize(Element element)
        {
            ClientFilterQueryResultItemList list = new ClientFilterQueryResultItemList();
            ElementList filterResults = (ElementList) element.GetProperty("FilterResults");
            ElementList displayColumns = (ElementList) element.GetProperty("DisplayColumns");
            long classID = element.GetID("ClassID");
            string className = element.GetName("ClassName");
            // This single Class instance is shared by every item in the returned list.
            Class cl = new Class(_application, _wvApplication, classID, className);

            if (filterResults.Count > 0)
            {
                foreach (Element filterQueryItem in filterResults)
                {
                    long itemID = filterQueryItem.GetID("_objectID");
                    Dictionary<string, object> attributeNameToValueMappings = ConvertAliasToAttributeNameUsingMapping(displayColumns, filterQueryItem);
                    ClientFilterQueryResultItem item = new ClientFilterQueryResultItem(_application, attributeNameToValueMappings, cl, itemID);
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Builds a dictionary from each column's NamedDottedAddress to the row's value stored
        /// under that column's Alias, comparing keys case-insensitively in the current culture. For
        /// example, a column with Alias "c1" and NamedDottedAddress "Amount", together with a row
        /// whose c1 property is 5, gives the entry "Amount" → 5. Two columns whose addresses differ
        /// only in letter case make Add throw ArgumentException.
        /// </summary>
        private static Dictionary<string, object> ConvertAliasToAttributeNameUsingMapping(
          ElementList columnAliasMappings, Element filterQueryItem)
        {
            var mapping = new Dictionary<string, object>(System.StringComparer.CurrentCultureIgnoreCase);

            foreach (Element columnAliasMapping in columnAliasMappings)
            {
                string alias = columnAliasMapping.GetString("Alias");
                string namedDottedAddress = columnAliasMapping.GetString("NamedDottedAddress");
                var value = filterQueryItem.GetProperty(alias);
                mapping.Add(namedDottedAddress, value);
            }
            return mapping;
        }
    }
}
