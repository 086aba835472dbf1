/*
 * Reads one row of a nested table: its ID, its value fields (typed by the table definition's value
 * field definitions) and an optional child table. The child is read by a NestedTableDeserializer
 * given a one-entry list holding the parent definition's ChildTableDefinition. That definition is
 * therefore the only one the child's name is looked up in.
 */
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.UnityForm;


namespace Meldanix.Unity.UnityForm.Services.MeldanixServices.Formatters.Deserializers
{
	internal class NestedTableItemDeserializer : FullDeserializer<NestedTableItem, NestedTableItemList>
	{
		private readonly NestedTableDefinition _nestedTableDefinition;
		
		public NestedTableItemDeserializer(Application application, NestedTableDefinition nestedTableDefinition) : base(application)
		{
			_nestedTableDefinition = nestedTableDefinition;
		}
		
		public override NestedTableItemList CreateItemList()
		{
			return new NestedTableItemList();
		}
		
		public override NestedTableItem Deserialize(Element element)
		{
			NestedTableItem ni = new NestedTableItem(Application)
			{
				ID = element.GetID("ID"),
				AllFields = new FieldList(new ValueFieldDeserializer(
					Application,
					_nestedTableDefinition.AllFieldDefinitions.ValueFieldDefinitions).DeserializeList(element.GetRequestProperty("Fields", new ElementList()))
				)
			};
			// With default(Element) as the fallback, a missing NestedTable property yields null,
			// meaning the row has no child table.
			Element childTable = element.GetRequestProperty("NestedTable", default(Element));
			if (childTable != null)
			{
				NestedTableDefinitionList ntdList = new NestedTableDefinitionList { _nestedTableDefinition.ChildTableDefinition };
				ni.ChildTable = new NestedTableDeserializer(
					Application,
					ntdList).Deserialize(childTable);
			}
			return ni;
		}
	}
}
