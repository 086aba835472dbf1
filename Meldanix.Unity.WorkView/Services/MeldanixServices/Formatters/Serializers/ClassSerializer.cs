namespace Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Serializers
{
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    /// <summary>
    /// Serialized the Class Object of unity(Unity).
    /// </summary>
    internal class ClassSerializer : FullSerializer<Class>
    {
        /// <summary>
        /// Gets or sets the property that denotes the tag for the element list.
        /// </summary>
        protected override string ElementListName
        {
            // The list tag is "ClassesToSearch" because this serializer feeds the full-text search
            // options.
            get { return "ClassesToSearch"; }
        }

        /// <summary>
        /// Method is used to create Class object as soap parameters
        /// to send it to server.
        /// </summary>
        /// <param name="item"> Unity Class Object</param>
        /// <returns> Serialized Class Object(in Element format)</returns>
        public override Element Serialize(Class item)
        {
            // Only the class ID is sent; the service identifies a class by ID alone.
            Element serializedClass = new Element("Class");
            serializedClass.Properties.Add("ID", item.ID);
            return serializedClass;
        }
    }
}
