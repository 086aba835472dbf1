namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers
{
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    /// <summary>
    /// Serialized the FilterSortField Object of unity(Unity).
    /// </summary>
    internal class FilterSortSerializer : FullSerializer<FilterSort>
    {
        /// <summary>
        /// Gets the tag for the element list.
        /// </summary>
        protected override string ElementListName
        {
            get { return "FilterSort"; }
        }

        /// <summary>
        /// Method is used to create FilterSortField object as soap parameters
        /// to send it to server.
        /// </summary>
        /// <param name="item"> Unity FilterSortField Object</param>
        /// <returns> Serialized FilterSortField Object(in Element format)</returns>     
        public override Element Serialize(FilterSort item)
        {
            // Sends one sort field as its named dotted address and sort direction, the direction
            // as a long value.
            Element serializedItem = new Element();
            serializedItem.Properties.Add("NamedDottedAddress", item.DottedAddress);
            serializedItem.Properties.Add("SortType", (long)item.SortType);
            return serializedItem;
        }
    }
}
