/*
 * Implements IUnityFormServiceAccess by turning each call into a named UnityForm service request,
 * executing it through ServiceClient and rebuilding any returned data with the deserializers.
 * Writes send field, repeater and nested-table data as Element lists built by Serialization
 * helpers. GetFormInstance reads the template first, because its field definitions are needed to
 * type the fields, repeaters and nested tables that follow. It then links each repeater and nested
 * table to its definition by name.
 */
using System.Collections.Generic;

using Meldanix.Public;
using Meldanix.Types;

using Meldanix.Unity.Services.MeldanixServices;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;
using Meldanix.Unity.UnityForm.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.UnityForm.Services.MeldanixServices
{
	internal class UnityFormServiceAccess : ServiceAccessBase, IUnityFormServiceAccess
	{
		internal UnityFormServiceAccess(Application application, UnityServiceClient serviceClient) : base(application, serviceClient)
		{
		}

		/// <summary>
		/// Sends one UpdateUnityForm request with the document ID and the changed fields. A
		/// Repeaters list is always added, even when it has no entries. NestedTables is added only
		/// when nestedTableChanges is non-null.
		/// </summary>
		void IUnityFormServiceAccess.ApplyUnityFormChanges(Form formInstance, FieldList fieldChanges, FormModifier.RepeaterChanges repeaterChanges, FormModifier.NestedTableChanges nestedTableChanges)
		{
			Request request = ServiceClient.CreateRequest(@"UnityForm\UpdateUnityForm");
			request.AddParameter("DocumentID", formInstance.ID);
			request.AddParameter("Fields", Serialization.createFieldElementList(fieldChanges));
		
			ElementList repeaterList = new ElementList("Repeater");
			foreach (FormModifier.RepeaterItemChanges repeaterItemChanges in repeaterChanges)
			{
				Element repeaterElement = new Element();
				// The repeater's Name is sent under the key "ID".
				repeaterElement.SetProperty("ID", repeaterItemChanges.Name);
		
				ElementList repeaterItemList = new ElementList("RepeaterItem");
				foreach (FormModifier.RepeaterItemChange ric in repeaterItemChanges.Changes)
				{
					// Each change's Action enum is sent as its name string alongside the item.
					Element repeaterItemElement = Serialization.createRepeaterItemElement(ric.RepeaterItem, ric.Action.ToString());
					repeaterItemList.Add(repeaterItemElement);
				}
				repeaterElement["RepeaterItems"] = repeaterItemList;
				repeaterList.Add(repeaterElement);
			}
			request.AddParameter("Repeaters", repeaterList);
		
			if (nestedTableChanges != null)
			{
				ElementList nstList = Serialization.createNestedTablesElementList(nestedTableChanges);
				request.AddParameter("NestedTables", nstList);
			}
		
			ServiceClient.Execute(request);
		}
		
		/// <summary>
		/// Returns the template, and through allFields the instance's value fields, repeaters and
		/// nested tables combined in one FieldList.
		/// </summary>
		FormTemplate IUnityFormServiceAccess.GetFormInstance(Revision revision, out FieldList allFields)
		{
			Request request = ServiceClient.CreateRequest(@"UnityForm\GetFormInstance");
			request.AddParameter("DocumentID", revision.Document.ID);
			request.AddParameter("RevisionID", revision.ID);
			
			Response response = ServiceClient.Execute(request);
			
			// Deserialize the return value
			Element formTemplateElem = response.Parameters.AccessElement("FormTemplate") as Element;
			// The template must be read first, because its AllFieldDefinitions supply the
			// definition lists that every reader below needs.
			FormTemplate formTemplate = new FormTemplateDeserializer(Application).Deserialize(formTemplateElem);
			
			ElementList fieldList = response.Parameters.AccessList("Fields") as ElementList;
			ValueFieldList fields = new ValueFieldDeserializer(
				Application,
				formTemplate.AllFieldDefinitions.ValueFieldDefinitions).DeserializeList(fieldList);
			
			ElementList repeaterList = response.Parameters.AccessList("Repeaters") as ElementList;
			RepeaterList repeaters = new RepeaterDeserializer(
				Application,
				formTemplate.AllFieldDefinitions.RepeaterDefinitions).DeserializeList(repeaterList);
			
			// Associate repeaters with their definitions
			foreach (Repeater rpt in repeaters)
			{
				// The 'as' cast leaves FieldDefinition null when the name matches a definition
				// that is not a RepeaterDefinition.
				rpt.FieldDefinition = formTemplate.AllFieldDefinitions.Find(rpt.Name) as RepeaterDefinition;
			}
			
			ElementList nstList = response.Parameters.AccessList("NestedTables") as ElementList;
			NestedTableList nestedTables = new NestedTableDeserializer(
				Application,
				formTemplate.AllFieldDefinitions.NestedTableDefinitions).DeserializeList(nstList);
			
			NestedTableDefinitionList ntDefs = formTemplate.AllFieldDefinitions.NestedTableDefinitions;
			foreach (NestedTable nst in nestedTables)
			{
				// Each top-level nested table is matched to its definition by name before the
				// helper links them.
				NestedTableDefinition nstDef = ntDefs.Find(nst.Name);
				Serialization.associateNestedTableDefinitions(nst, nstDef, null, null);
			}
			
			allFields = new FieldList(fields, repeaters, nestedTables);
			return formTemplate;
		}
		
		FormTemplateList IUnityFormServiceAccess.GetFormTemplatesByIds(ICollection<long> ids)
		{
			return GetPartialList<FormTemplate, FormTemplateList>("UnityForm\\GetFormTemplatesByIds", ids, null, new FormTemplateDeserializer(Application));
		}
		
		FormTemplateList IUnityFormServiceAccess.GetFormTemplates()
		{
			// Passes no IDs; only the request name and a template reader are given.
			return GetList<FormTemplate, FormTemplateList>("UnityForm\\GetFormTemplates", new FormTemplateDeserializer(Application));
		}
		
		string IUnityFormServiceAccess.GetVisibleFieldList(FormTemplate formTemplate, out string secureFieldNames)
		{
			Request request = ServiceClient.CreateRequest(@"UnityForm\GetVisibleFieldList");
			request.AddParameter("TemplateID", formTemplate.ID);
			request.AddParameter("TemplateRevisionID", formTemplate.RevisionID);
			Response response = ServiceClient.Execute(request);
		
			// Both name lists come back as strings through ToString. Secure names leave through
			// the out parameter, and editable names are the return value.
			secureFieldNames = response["SecureFieldNames"].ToString();
			return response["EditableFieldNames"].ToString();
		}
		
		Document IUnityFormServiceAccess.StoreNewUnityForm(StoreNewUnityFormProperties props)
		{
			Request request = ServiceClient.CreateRequest(@"UnityForm\StoreUnityForm");
			request.AddParameter("TemplateID", props.Template.ID);
			
			request.AddParameter("Fields", Serialization.createFieldElementList(props.Fields));
			// Every repeater is serialized with the action string "Add".
			request.AddParameter("Repeaters", Serialization.createRepeaterElementList(props.Repeaters, "Add")); 
			if (props.NestedTables != null)
			{
				request.AddParameter("NestedTables", Serialization.createNestedTableElementListForNewForm(props.NestedTables));
			}
			request.AddParameter("ModPackage", new KeywordModificationPackageSerializer().Serialize(props.Package));
			
			request.AddParameter("Comment", props.Comment);
			
			request.AddParameter("DiskgroupID", props.DiskgroupID);
			
			// DocumentDate is optional: it is cast to DateTime and sent only when set.
			if(props.DocumentDate != null)
			{
				request.AddParameter("DocumentDate", (System.DateTime)props.DocumentDate);
			}
			request.AddParameter("ExpandKeysets", props.ExpandKeysets);
			
			request.AddParameter("Options", props.Options);
			
			Response response = ServiceClient.Execute(request);
			
			Element document = response.Parameters.AccessElement("Document") as Element;
			// The stored document comes back as a "Document" element and is rebuilt by
			// DocumentDeserializer.
			return new DocumentDeserializer(Application).Deserialize(document);
		}
	}
}
