/*
 * Reads a repeater definition from an Element. The plain and calculated field definitions are each
 * read from their own list property. They are passed to the RepeaterDefinition constructor with
 * the name and a null argument. The name, source parameter and source are then set on the result.
 */
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.UnityForm;


namespace Meldanix.Unity.UnityForm.Services.MeldanixServices.Formatters.Deserializers
{
	internal class RepeaterDefinitionDeserializer : FullDeserializer<RepeaterDefinition, RepeaterDefinitionList>
	{
		private IElementListDeserializer<ValueFieldDefinition, ValueFieldDefinitionList> CalculatedFieldDefinitionDeserializer { get; }
		private IElementListDeserializer<ValueFieldDefinition, ValueFieldDefinitionList> ValueFieldDefinitionDeserializer { get; }
		
		public RepeaterDefinitionDeserializer(Application application) : base(application)
		{
			CalculatedFieldDefinitionDeserializer = new CalculatedFieldDefinitionDeserializer(application);
			ValueFieldDefinitionDeserializer = new ValueFieldDefinitionDeserializer(application);
		}
		
		public override RepeaterDefinitionList CreateItemList()
		{
			return new RepeaterDefinitionList();
		}
		
		public override RepeaterDefinition Deserialize(Element element)
		{
			string name = element.GetName("Name");

			// A missing list property is passed to the reader as a new, empty ElementList.
			ValueFieldDefinitionList fields = ValueFieldDefinitionDeserializer.DeserializeList(element.GetRequestProperty("FieldDefinitionList", new ElementList()));
			
			ValueFieldDefinitionList calcFields = CalculatedFieldDefinitionDeserializer.DeserializeList(element.GetRequestProperty("CalculatedFieldDefinitionList", new ElementList()));
			
			RepeaterDefinition repDef = new RepeaterDefinition(Application, name, null, fields, calcFields);

			// The name is read from the same "Name" key a second time and assigned after
			// construction.
			repDef.Name = element.GetName("Name");
			// SourceParam is read as a plain string; unlike Source, no fallback value is passed.
			repDef.SourceParameter = element.GetString("SourceParam");
			// Xml is passed as the fallback source, as in the nested table definition reader.
			repDef.Source = element.GetEnum<FieldSource>("Source", FieldSource.Xml);
			return repDef;
		}
	}
}
