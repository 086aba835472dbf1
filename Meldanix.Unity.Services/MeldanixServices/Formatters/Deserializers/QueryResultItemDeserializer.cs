using System.Collections.Generic;
using System.Linq;
using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    /// <summary>
    /// Converts instances of Meldanix.Types.Element to
    /// Meldanix.Unity.QueryResultItem.
    /// </summary>
    internal class QueryResultItemDeserializer : IElementDeserializer<QueryResultItem>
    {
        /// <summary>
        /// The application associated with this deserializer.
        /// </summary>
        private readonly Application _application;

        /// <summary>
        /// Configurations of display columns.
        /// </summary>
        internal DisplayColumnConfigurationList ColumnConfigurations { get; set; }

        /// <summary>
        /// Constructs an Element to QueryResultItem deserializer instance
        /// with an app definition.
        /// </summary>
        /// <param name="app">The application to use with this instance.</param>
        public QueryResultItemDeserializer(Application app)
        {
            _application = app;
            // One document deserializer is built once here and reused for every result item this
            // instance converts.
            documentDeserializer = new DocumentDeserializer(app);
        }

        private readonly DocumentDeserializer documentDeserializer;

        /// <summary>
        /// Converts an element list into a collection of QueryResultItem objects.
        /// </summary>
        /// <param name="eList">The elements to convert.</param>
        /// <returns>The converted QueryResultItem objects.</returns>
        public IEnumerable<QueryResultItem> DeserializeList(ElementList eList)
        {
            var itemsList = new List<QueryResultItem>();
            // Items keep the order of the element list; an empty list gives an empty result.
            foreach (Element e in eList)
            {
                itemsList.Add(Deserialize(e));
            }
            return itemsList;
        }

        /// <inheritdoc />
        public QueryResultItem Deserialize(Element element)
        {
            // Get the document information.
            QueryResultItem qri = new QueryResultItem(_application, documentDeserializer.Deserialize(element));
            // Add the results of display columns.
            if (element.Properties.Contains("DisplayColumns"))
            {
                // The "as" cast yields null when the property is not an ElementList, and that null
                // is then handed to DeserializeList.
                ElementList displayColumnsElement = element.GetProperty("DisplayColumns") as ElementList;
                // A new column deserializer is made for each item and takes whatever
                // ColumnConfigurations holds at that moment, which may be null if it was never
                // set.
                DisplayColumnList dcl = new DisplayColumnDeserializer(_application) { DisplayColumnConfigurations = ColumnConfigurations }.DeserializeList(displayColumnsElement);
                qri.DisplayColumns = dcl;
            }
            return qri;
        }
    }
}
