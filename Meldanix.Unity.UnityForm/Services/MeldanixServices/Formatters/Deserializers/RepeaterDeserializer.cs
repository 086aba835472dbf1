namespace Meldanix.Unity.UnityForm.Services.MeldanixServices.Formatters.Deserializers
{
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    /// <summary>
    /// Deserializes elements into Repeater objects
    /// </summary>
    internal class RepeaterDeserializer : FullDeserializer<Repeater, RepeaterList>
    {

        /// <summary>
        /// Definitions are looked up by repeater name for every element, so one list serves all
        /// repeaters deserialized by this instance.
        /// </summary>
        private readonly RepeaterDefinitionList _repeaterDefinitions;

        public RepeaterDeserializer(Application application, RepeaterDefinitionList repeaterDefinitions)
            :base(application)
        {
            _repeaterDefinitions = repeaterDefinitions;
        }

        /// <summary>
        /// A fresh list per call, so separate DeserializeList calls never share items.
        /// </summary>
        public override RepeaterList CreateItemList()
        {
            return new RepeaterList();
        }

        /// <summary>
        /// Deserializes an Element into a Repeater object.
        /// </summary>
        /// <param name="element">The element from which to pull data for the deserialized object.</param>
        /// <returns>A deserialized repeater object</returns>
        public override Repeater Deserialize(Element element)
        {
            // To deserialize a Repeater group element we need to retrieve
            // its name first
            string repeaterName = element.GetName("Name", "");

            // Then, we need the Repeater group element's definition
            RepeaterDefinition repeaterDefinition = _repeaterDefinitions.Find(repeaterName);

            // Then we make a new Repeater element
            Repeater repeater = new Repeater(Application, repeaterDefinition) { Name = repeaterName };

            // And then deserialize the RepeaterItems
            ElementList repeaterItems = element.GetRequestProperty("RepeaterItems", new ElementList());
            // Each repeater gets its own item deserializer bound to its definition, since item
            // fields are resolved against that repeater's field definitions rather than the
            // form's.
            repeater.RepeaterItems = new RepeaterItemDeserializer(Application, repeaterDefinition).DeserializeList(repeaterItems);

            // And there's our repeater
            return repeater;
        }
    }
}
