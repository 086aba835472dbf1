/*
 * Turns service response elements into client result objects, handing the Application given at
 * construction to each one it builds. Filter query rows become ClientFilterQueryResultItem
 * entries, each holding a column-name-to-value dictionary and sharing one Class. Full-text results
 * become FullTextQueryResultObject entries, each with its own Class. A single element is turned
 * into a CreateObjectBaseObject through ObjectDeserializer.
 */
using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Unity.WorkView.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.WorkView
{
	internal class WorkViewSerializer
	{
		private readonly Meldanix.Unity.Application _application;

		/// <exclude />
		public Meldanix.Unity.Application Application
		{
			get { return _application; }
		}

		public WorkViewSerializer(Meldanix.Unity.Application application)
		{
			_application = application;
		}

		/// <summary>
		/// The "FilterResults" rows are walked one by one, and "DisplayColumns" supplies the alias
		/// mappings applied to every row. ClassID is unboxed directly, so it must be stored as a
		/// boxed long, or an InvalidCastException is thrown.
		/// </summary>
		public ClientFilterQueryResultItemList DeserializeClientFilterQueryResultItemList(Element queryResults, Application wvApplication)
		{
			var results = new ClientFilterQueryResultItemList();
			var columnAliasMappings = (ElementList)queryResults.GetProperty("FilterResults");
			var displayColumns = (ElementList)queryResults.GetProperty("DisplayColumns");
			long classId = (long)queryResults.GetProperty("ClassID");
			string className = (string)queryResults.GetProperty("ClassName");
			// One Class instance is built here and shared by every result row.
			var globalClass = new Class(this.Application, wvApplication, classId, className);

			foreach (Element filterQueryItem in columnAliasMappings)
			{
				var columns = ConvertAliasToAttributeNameUsingMapping(displayColumns, filterQueryItem);
				var objectId = Convert.ToInt64(filterQueryItem.GetProperty("_objectID"));
				var result = new ClientFilterQueryResultItem(this.Application, columns, globalClass, objectId);
				results.Add(result);
			}

			return results;
		}

		public CreateObjectBaseObject DeserializeCreateObjectBaseObject(Element element)
		{
			Object util_object = new ObjectDeserializer(this.Application).Deserialize(element);
			return new CreateObjectBaseObject(this.Application, util_object);
		}

		public FullTextQueryResultItemList DeserializeFullTextQueryResultItemList(ElementList results)
		{
			var resultList = new FullTextQueryResultItemList();

			foreach (Element result in results)
			{
				var classId = Convert.ToInt64(result["ClassID"]);
				var className = result["ClassName"].ToString();
				var classObject = new Class(this.Application, classId, className);

				var id = Convert.ToInt64(result["ID"]);
				var name = result["Name"].ToString();

				var resultObject = new FullTextQueryResultObject(classObject, id, name);

				resultList.Add(resultObject);
			}

			return resultList;
		}

		/// <summary>
		/// For each mapping, reads the row's value under the column's Alias and stores it under its
		/// NamedDottedAddress, so with Alias "c1" mapping to "Name.First" and a row c1 = "Ann", the
		/// dictionary gets "Name.First" = "Ann". Keys compare case-insensitively, so two addresses
		/// differing only by case make Add throw ArgumentException.
		/// </summary>
		private static Dictionary<string, object> ConvertAliasToAttributeNameUsingMapping(ElementList columnAliasMappings, Element filterQueryItem)
		{
			var columnValueMapping = new Dictionary<string, object>(StringComparer.CurrentCultureIgnoreCase);
			foreach (Element mappingElement in columnAliasMappings)
			{
				var columnAlias = (string)mappingElement.GetProperty("Alias");
				var columnName = (string)mappingElement.GetProperty("NamedDottedAddress");
				var fieldElementValue = filterQueryItem.GetProperty(columnAlias);
				columnValueMapping.Add(columnName, fieldElementValue);
			}
			return columnValueMapping;
		}
	}
}
