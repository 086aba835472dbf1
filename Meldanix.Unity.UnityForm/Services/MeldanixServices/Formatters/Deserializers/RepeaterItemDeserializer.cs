namespace Meldanix.Unity.UnityForm.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    /// <summary>
    /// Deserializes an element to a RepeaterItem
    /// </summary>
    internal class RepeaterItemDeserializer : FullDeserializer<RepeaterItem, RepeaterItemList>
    {
        /// <summary>
        /// Supplies the field definitions that each item's value fields are matched against by
        /// name.
        /// </summary>
        private readonly RepeaterDefinition _repeaterDefinition;
        
        public RepeaterItemDeserializer(Application application, RepeaterDefinition repeaterDefinition)
            : base(application)
        {
            _repeaterDefinition = repeaterDefinition;
        }

        public override RepeaterItemList CreateItemList()
        {
            return new RepeaterItemList();
        }

        /// <summary>
        /// Deserializes an element into a RepeaterItem object
        /// </summary>
        /// <param name="element">The element which contains the serialized data</param>
        /// <returns>A current, deserialized RepeaterItem</returns>
        public override RepeaterItem Deserialize(Element element)
        {
            // A missing ID element falls back to 0.
            RepeaterItem repeaterItem = new RepeaterItem(Application)
            {
                ID = element.GetID("ID", 0),
            };

            // This will give us a list of ValueFields to which we can assign this RepeaterItem.
            // We can't set this property via the object constructor like above because 
            // the ValueFields will be bound to this particular RepeaterItem, meaning that this
            // must be a two-way relationship. We cannot tell the RepeaterItem constructor about
            // the ValueFields because the RepeaterItem does not exist at the time of creation.
            var valueFields = new ValueFieldDeserializer(Application, _repeaterDefinition.AllFieldDefinitions.ValueFieldDefinitions).
                DeserializeList(element.GetRequestProperty("Fields", new ElementList()));

            // All fields of the item are the deserialized value fields; a missing "Fields"
            // property yields an empty list rather than null.
            repeaterItem.AllFields = new FieldList(valueFields);

            return repeaterItem;
        }

    }
}
