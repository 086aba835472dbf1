/*
 * Reads a nested table and its rows. The table's name selects its definition from the list given
 * to the constructor. That definition is handed to a NestedTableItemDeserializer, which reads the
 * NestedTableItems list.
 */
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.UnityForm;


namespace Meldanix.Unity.UnityForm.Services.MeldanixServices.Formatters.Deserializers
{
	internal class NestedTableDeserializer : FullDeserializer<NestedTable, NestedTableList>
	{
		/// <summary>
		/// Searched by name for each table read. NestedTableItemDeserializer passes a one-entry
		/// list holding only a child definition.
		/// </summary>
		private readonly NestedTableDefinitionList _nestedTableDefinitions;
		
		public NestedTableDeserializer(Application application, NestedTableDefinitionList nestedTableDefinitions) : base(application)
		{
			_nestedTableDefinitions = nestedTableDefinitions;
		}
		
		public override NestedTableList CreateItemList()
		{
			return new NestedTableList();
		}
		
		public override NestedTable Deserialize(Element element)
		{
			string name = element.GetName("Name");
			NestedTableDefinition nestedTableDefinition = _nestedTableDefinitions.Find(name);
			NestedTable nst = new NestedTable(Application, nestedTableDefinition)
			{
				Name = name
			};
			// A missing NestedTableItems property is passed on as a new, empty ElementList.
			ElementList nestedTableItemList = element.GetRequestProperty("NestedTableItems", new ElementList());
			nst.NestedTableItems = new NestedTableItemDeserializer(Application, nestedTableDefinition).DeserializeList(nestedTableItemList);
			return nst;
		}
	}
}
