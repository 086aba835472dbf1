/*
 * Reads a nested-table definition from an Element: its plain and calculated field definition
 * lists, its name and its source. If the element holds a child table definition, a new instance of
 * this same class reads it recursively. Missing list properties are passed to the list readers as
 * new, empty ElementLists.
 */
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.UnityForm;


namespace Meldanix.Unity.UnityForm.Services.MeldanixServices.Formatters.Deserializers
{
	internal class NestedTableDefinitionDeserializer : FullDeserializer<NestedTableDefinition, NestedTableDefinitionList>
	{
		/// <summary>
		/// Both readers produce a ValueFieldDefinitionList and differ only in the concrete class
		/// the constructor creates for each.
		/// </summary>
		private IElementListDeserializer<ValueFieldDefinition, ValueFieldDefinitionList> ValueFieldDefinitionDeserializer { get; }
		private IElementListDeserializer<ValueFieldDefinition, ValueFieldDefinitionList> CalculatedFieldDefinitionDeserializer { get; }
		
		public NestedTableDefinitionDeserializer(Application application) : base(application)
		{
			ValueFieldDefinitionDeserializer = new ValueFieldDefinitionDeserializer(application);
			CalculatedFieldDefinitionDeserializer = new CalculatedFieldDefinitionDeserializer(application);
		}
		
		public override NestedTableDefinitionList CreateItemList()
		{
			return new NestedTableDefinitionList();
		}
		
		public override NestedTableDefinition Deserialize(Element element)
		{
			ValueFieldDefinitionList fields = ValueFieldDefinitionDeserializer.DeserializeList(
				element.GetRequestProperty("FieldDefinitionList", new ElementList()));
			ValueFieldDefinitionList calcFields = CalculatedFieldDefinitionDeserializer.DeserializeList(
				element.GetRequestProperty("CalculatedFieldDefinitionList", new ElementList()));
			// The definition is built before the child is checked, and it is returned whether or not a
			// ChildTableDefinition element is present.
			NestedTableDefinition nstDef = new NestedTableDefinition(Application, element.GetName("Name"), fields, calcFields);
			// Xml is passed to GetEnum as the fallback source.
			nstDef.Source = element.GetEnum<FieldSource>("Source", FieldSource.Xml);
			// Passing default(Element), which is null, as the fallback lets the null check below
			// stop the recursion at the innermost table.
			Element childTableDefinition = element.GetRequestProperty("ChildTableDefinition", default(Element));
			if (childTableDefinition != null)
			{
				// A fresh deserializer is built for each nesting level, so a table nested two
				// levels under this one creates two more instances.
				nstDef.ChildTableDefinition = new NestedTableDefinitionDeserializer(Application).Deserialize(childTableDefinition);
			}
		
			return nstDef;
		}
	}
}
