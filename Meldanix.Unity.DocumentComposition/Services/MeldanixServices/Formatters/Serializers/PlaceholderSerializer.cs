/*
 * Writes a Placeholder into an element named "Placeholder" with ID, Name and Value properties, the
 * reverse of PlaceholderDeserializer.
 */
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters;

namespace Meldanix.Unity.DocumentComposition.Services.MeldanixServices.Formatters.Serializers
{
    internal class PlaceholderSerializer : FullSerializer<Placeholder>
    {
        /// <summary>
        /// This list name is used by the base FullSerializer and matches the per-item element name.
        /// </summary>
        protected override string ElementListName => "Placeholder";
        
        public override Element Serialize(Placeholder item)
        {
            var element = new Element("Placeholder");
            element.SetProperty("ID", item.ID);
            element.SetProperty("Name", item.Name);
            element.SetProperty("Value", item.Value);
            return element;
        }
    }
}
