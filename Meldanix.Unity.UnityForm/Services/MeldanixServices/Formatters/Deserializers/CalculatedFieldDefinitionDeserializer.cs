/*
 * Turns one Element into a ValueFieldDefinition holding only a name, currency format ID, data
 * type, maximum length and required flag. The nested-table and repeater definition readers use it
 * for their calculated-field lists.
 */
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.UnityForm;


namespace Meldanix.Unity.UnityForm.Services.MeldanixServices.Formatters.Deserializers
{
	internal class CalculatedFieldDefinitionDeserializer : FullDeserializer<ValueFieldDefinition, ValueFieldDefinitionList>
	{
		public CalculatedFieldDefinitionDeserializer(Application application) : base(application)
		{
		}
		
		public override ValueFieldDefinitionList CreateItemList()
		{
			return new ValueFieldDefinitionList();
		}
		
		public override ValueFieldDefinition Deserialize(Element element)
		{
			
			ValueFieldDefinition definition = new ValueFieldDefinition(Application)
			{
				Name = element.GetName("Name"),
				CurrencyFormatID = element.GetID("CurrencyFormatId"),
				DataType = element.GetEnum<FieldDataType>("DataType", FieldDataType.Numeric9),
				MaximumLength = element.GetLong("MaximumLength"),
				Required = element.GetBool("Required")
			};
			return definition;
		}
	}
}
