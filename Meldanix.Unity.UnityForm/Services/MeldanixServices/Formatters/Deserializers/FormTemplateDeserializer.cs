/*
 * Builds a FormTemplate from a service response element. It reads four definition lists through
 * dedicated list deserializers, then reads the template's ID, revision, document type and name.
 * The list deserializers are created once in the constructor and reused for every element this
 * instance reads. UnityFormServiceAccess deserializes the template first, because its definitions
 * are then used to match returned fields, repeaters and nested tables.
 */
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.UnityForm;


namespace Meldanix.Unity.UnityForm.Services.MeldanixServices.Formatters.Deserializers
{
	internal class FormTemplateDeserializer : FullDeserializer<FormTemplate, FormTemplateList>
	{
		private IElementListDeserializer<RepeaterDefinition, RepeaterDefinitionList> RepeaterDefinitionDeserializer { get; }
		private IElementListDeserializer<NestedTableDefinition, NestedTableDefinitionList> NestedTableDefinitionDeserializer { get; }
		private IElementListDeserializer<ValueFieldDefinition, ValueFieldDefinitionList> ValueFieldDefinitionDeserializer { get; }
		/// <summary>
		/// Value fields and calculated fields produce the same list type but are read by different
		/// deserializers, so the two cannot be swapped.
		/// </summary>
		private IElementListDeserializer<ValueFieldDefinition, ValueFieldDefinitionList> CalculatedFieldDefinitionDeserializer { get; }
		
		public FormTemplateDeserializer(Application application) : base(application)
		{
			RepeaterDefinitionDeserializer = new RepeaterDefinitionDeserializer(application);
			NestedTableDefinitionDeserializer = new NestedTableDefinitionDeserializer(application);
			ValueFieldDefinitionDeserializer = new ValueFieldDefinitionDeserializer(application);
			CalculatedFieldDefinitionDeserializer = new CalculatedFieldDefinitionDeserializer(application);
		}
		
		public override FormTemplateList CreateItemList()
		{
			return new FormTemplateList();
		}
		
		public override FormTemplate Deserialize(Element element)
		{
			// A missing definition list is read as an empty list, so a template without repeaters,
			// nested tables or calculated fields still deserializes.
			RepeaterDefinitionList repeaters = RepeaterDefinitionDeserializer.DeserializeList(element.GetRequestProperty("RepeaterDefinitionList", new ElementList()));
			NestedTableDefinitionList nestedTables = NestedTableDefinitionDeserializer.DeserializeList(element.GetRequestProperty("NestedTableDefinitionList", new ElementList()));
			// Plain value fields are read from the "FieldDefinitionList" key.
			ValueFieldDefinitionList valueFields = ValueFieldDefinitionDeserializer.DeserializeList(element.GetRequestProperty("FieldDefinitionList", new ElementList()));
			ValueFieldDefinitionList calcFields = CalculatedFieldDefinitionDeserializer.DeserializeList(element.GetRequestProperty("CalculatedFieldDefinitionList", new ElementList()));
		
			// Decompose the incoming element
			long id = element.GetID("ID");
			long revisionId = element.GetID("RevisionID");
			long docTypeId = element.GetID("DocumentTypeID");
			string name = element.GetName("Name");
		
			// The constructor takes value fields, calculated fields, repeaters and nested tables
			// in that order. Because valueFields and calcFields share a type, passing them in the
			// wrong order would still compile.
			FormTemplate formTemplate = new FormTemplate(Application, id, revisionId, docTypeId, name, valueFields, calcFields, repeaters, nestedTables, null, null);

			return formTemplate;
		}
	}
}
