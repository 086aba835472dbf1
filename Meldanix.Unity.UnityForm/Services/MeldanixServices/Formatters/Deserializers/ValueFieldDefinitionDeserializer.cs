namespace Meldanix.Unity.UnityForm.Services.MeldanixServices.Formatters.Deserializers
{
    using System.Text;
    using Meldanix.Types;
    using Meldanix.Unity.Services.MeldanixServices.Formatters;

    /// <summary>
    /// Deserialize the value field definition.
    /// </summary>
    /// <remarks>
    /// Useful for deserializing the server response data into a client-consumable object.
    /// </remarks>
    internal class ValueFieldDefinitionDeserializer : FullDeserializer<ValueFieldDefinition, ValueFieldDefinitionList>
    {
        public ValueFieldDefinitionDeserializer(Application application)
            : base(application)
        {
        }

        public override ValueFieldDefinitionList CreateItemList()
        {
            return new ValueFieldDefinitionList();
        }

        /// <summary>
        /// The deserialization operation.
        /// </summary>
        /// <param name="element"> The element from which to pull data for the deserialized object. </param>
        /// <returns> The <see cref="ValueFieldDefinition"/>. </returns>
        public override ValueFieldDefinition Deserialize(Element element)
        {
            ValueFieldDefinition fieldDefinition = new ValueFieldDefinition(Application);
            {
                fieldDefinition.CurrencyFormatID = element.GetID("CurrencyFormatId", 0);
                // Absent or unreadable data types fall back to Numeric9.
                fieldDefinition.DataType = element.GetEnum<FieldDataType>("DataType", FieldDataType.Numeric9);
                fieldDefinition.Mask = element.GetString("Mask", null);
                fieldDefinition.MaximumLength = element.GetLong("MaximumLength", 0);
                fieldDefinition.Name = element.GetName("Name", "");
                fieldDefinition.Required = element.GetBool("Required", false);
                // The same "Source" element is read twice, once as InternalFieldSource and once as
                // FieldSource at line 150, so both properties come from one server value.
                fieldDefinition.InternalSource = element.GetEnum<InternalFieldSource>("Source", InternalFieldSource.Xml);
                fieldDefinition.SourceParameter = element.GetString("SourceParam", null);
                fieldDefinition.Source = element.GetEnum<FieldSource>("Source", FieldSource.Xml);

                // deserialize the default value as best we can...
                Element defaultValueElement = null;
                // Passing null as the default means a field with no "DefaultValue" element keeps
                // its definition default untouched.
                defaultValueElement = element.GetRequestProperty("DefaultValue", defaultValueElement);

                if (defaultValueElement != null)
                {
                    // The default value is deserialized against a list holding only this
                    // definition, so the name lookup inside ValueFieldDeserializer can bind it
                    // back to this same definition.
                    ValueFieldDefinitionList selfFieldDefinitionList = new ValueFieldDefinitionList() { fieldDefinition };
                    fieldDefinition.DefaultValue = new ValueFieldDeserializer(Application, selfFieldDefinitionList).Deserialize(defaultValueElement);
                }

                return fieldDefinition;
            }
        }
    }
}
