/*
 * Finds objects of a related WorkView class that point at a given parent object and turns the
 * query results into FieldDataList rows. Both public query methods add an object-id ReturnValue to
 * the caller's list, which they change in place. They then build a class filter query whose view
 * columns are every ReturnValue data address, constrain it on the related attribute's dotted
 * address, and run it. QueryResultsToFieldDataList sends each column's value either to a FieldData
 * property or to a Field in ReturnFields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.WorkView;
using Meldanix.Core;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Providers;
using Meldanix.Common.Core;
using Meldanix.Integrations.Server;
using Meldanix.WorkView.Core.FilterQuery;

namespace Meldanix.Integrations.MessageBroker
{
	public class WorkviewUtility
	{
		#region Private fields
		private const string FIELDS = "Fields";
		/// <summary>
		/// Serves as the data address of the object-id column and as the last segment of every
		/// dotted query address.
		/// </summary>
		private const string OBJECT_ID_DATAADDRESS = "1";
		private const string OBJECT_ID = "objectid";
		private const string PARENT_OBJECT_ID = "parentobjectid";
		#endregion

		#region public
		/// <summary>
		/// The id ReturnValue is built with isGroupBy true, so each row's object id ends up in
		/// FieldData.GroupByType, not in ReturnFields. Reusing the same list across calls adds the
		/// id column again each time.
		/// </summary>
		public static FieldDataList QueryRelatedObject(Session session, long parentObjectID, long relatedClassId, long relatedAttributeID, string canonicalClassName, List<ReturnValue> viewAttributes, IEnumerable<string> parentIds = null)
		{
			// For example, relatedAttributeID 42 gives "42.1", the address that is compared
			// against the parent id.
			var queryDottedAddress = $"{relatedAttributeID}.{OBJECT_ID_DATAADDRESS}";
			ReturnValue id = new ReturnValue(OBJECT_ID_DATAADDRESS, OBJECT_ID, false, true);

			viewAttributes.Add(id);

			// The parent-id column reads the same dotted address, so each row records which parent
			// it matched. With parentIds set, ExecuteFilter ignores parentObjectID and constrains
			// on parentIds instead.
			if (parentIds != null)
			{
				ReturnValue parentObjectIdRetVal = new ReturnValue(queryDottedAddress, PARENT_OBJECT_ID, true);
				viewAttributes.Add(parentObjectIdRetVal);
			} 
			
			return ExecuteFilter(session, canonicalClassName, relatedClassId, queryDottedAddress, parentObjectID.ToString(), viewAttributes, parentIds);
		}

		private static FieldDataList ExecuteFilter(Session session, string canonicalClassName, long classId, string queryDottedAddress, string queryValue, List<ReturnValue> viewAttributes, IEnumerable<string> parentIds = null)

		{
			IClassProvider classProvider = ServiceProvider.GetRequiredService<IClassProvider>();
			IClass clazz = classProvider.FromID(session, classId);

			// The query's view columns follow viewAttributes in order, including the columns just
			// appended by the caller.
			List<string> viewDet = viewAttributes.Select<ReturnValue, string>(r => r.DataAddress).ToList<string>();

			IFilterQueryService queryService = ServiceProvider.GetRequiredService<IFilterQueryService>();
			var queryProps = new CreateClassFilterQueryProps(session, clazz, viewDet);
			var query = queryService.CreateFilterQuery(queryProps);


			// Without parentIds, rows must equal the single parent id. Otherwise all parent ids go
			// into one array constraint on the same address.
			if (parentIds == null)
			{
				var constraintProps = new FilterQueryConstraintProps(queryDottedAddress, wvOperator.Equal, queryValue);
				query.AddConstraint(constraintProps);
			}
			else
			{
				var parentIdsArray = parentIds.ToArray();
				query.AddConstraint(queryDottedAddress, wvOperator.Equal, parentIdsArray, wvConnector.None);
			}

			IQueryResults results = query.Execute(maxResults: -1);

			FieldDataList listResult = QueryResultsToFieldDataList(results, canonicalClassName, viewAttributes);

			return listResult;
		}

		/// <summary>
		/// Unlike QueryRelatedObject, this adds no parent-id column, so rows leave ParentObjectID
		/// unset. searchValues narrows the results further and must not be null, because it is
		/// enumerated.
		/// </summary>
		public static FieldDataList QueryRelatedObject_WFMessaging(Session session, long parentObjectID, long relatedClassId, long relatedAttributeID, string canonicalClassName, List<ReturnValue> viewAttributes, Dictionary<string, string> searchValues)
		{
			ReturnValue id = new ReturnValue(OBJECT_ID_DATAADDRESS, OBJECT_ID, false, true);

			viewAttributes.Add(id);

			return executeFilterWithSearchConstraints(session, canonicalClassName, relatedClassId, relatedAttributeID, parentObjectID.ToString(), viewAttributes, searchValues);
		}

		private static FieldDataList executeFilterWithSearchConstraints(Session session, string canonicalClassName, long classId, long relatedAttributeID, string queryValue, List<ReturnValue> viewAttributes, Dictionary<string, string> searchValues)
		{
			var queryDottedAddress = $"{relatedAttributeID}.{OBJECT_ID_DATAADDRESS}";
			IClassProvider classProvider = ServiceProvider.GetRequiredService<IClassProvider>();
			IClass clazz = classProvider.FromID(session, classId);

			List<string> viewDet = viewAttributes.Select<ReturnValue, string>(r => r.DataAddress).ToList<string>();

			IFilterQueryService queryService = ServiceProvider.GetRequiredService<IFilterQueryService>();
			var queryProps = new CreateClassFilterQueryProps(session, clazz, viewDet);
			var query = queryService.CreateFilterQuery(queryProps);

			var constraintProps = new FilterQueryConstraintProps(queryDottedAddress, wvOperator.Equal, queryValue);
			query.AddConstraint(constraintProps);

			// Each entry adds its own equality constraint with a one-element array, on top of the
			// parent constraint. An empty dictionary leaves only the parent constraint.
			foreach (var keyValPair in searchValues)
			{
				// Only the last dot-separated segment of the key is used as the field address. For
				// example, "Order.Customer.Name" becomes "Name", and a key with no dot is used
				// whole.
				var key = keyValPair.Key.Split(new[] { '.' });
				var xmlFieldName = key[key.Length - 1];				
				List<string> dataList = new List<string>() {keyValPair.Value};
				query.AddConstraint(xmlFieldName, wvOperator.Equal, dataList.ToArray(), wvConnector.None);
			}
			
			IQueryResults results = query.Execute(maxResults: -1);

			FieldDataList listResult = QueryResultsToFieldDataList(results, canonicalClassName, viewAttributes);

			return listResult;
		}

		private static FieldDataList QueryResultsToFieldDataList(IQueryResults results, string canonicalClassName, List<ReturnValue> viewAttributes)
		{
			FieldDataList entireResults = new FieldDataList(canonicalClassName);

			foreach (IViewData result in results)
			{
				FieldData fd = new FieldData();

				List<Field> resultList = new List<Field>();

				foreach (var item in viewAttributes)
				{

					object valueObj = result.GetFieldValueBy(item.DataAddress);

					// A null field value becomes an empty string, so Field.Value and the FieldData
					// properties are never null here.
					string value = string.Empty;

					if (valueObj != null)
					{
						value = valueObj.ToString();
					}

					// The two flags are checked separately, so a column carrying both flags fills
					// both properties. Either flag keeps the column out of ReturnFields.
					if (item.IsGroupByValue)
					{
						fd.GroupByType = value;
					}

					if (item.IsParentObjectID)
					{
						fd.ParentObjectID = value;
					}

					if (item.IncludeInOutput)
					{
						Field f = new Field(item.OpItemID, item.Name, item.DataAddress, value);
						resultList.Add(f);
					}
				}

				// ReturnFields keeps viewAttributes order, minus the flagged columns.
				fd.ReturnFields = resultList;

				entireResults.AddRow(fd);
			}

			return entireResults;
		}
		#endregion public

		#region public classes
		public class FieldData
		{
			/// <summary>
			/// This property is used when the data retrieved from OnBase is being grouped by
			/// a common data element (i.e. the dataAddress has a "*")
			/// </summary>
			public string GroupByType { get; set; }
			/// <summary>
			/// Retrieved data fields that the OnBase message rules request
			/// </summary>
			public List<Field> ReturnFields { get; set; }

			/// <summary>
			/// This field will be populated when the query was retrieved from a starting point of a parent class
			/// and not the class in question.
			/// In this case, it will be the object ID of the parent class
			/// </summary>
			public string ParentObjectID { get; set; }
		}

		public class Field
		{
			public Field(EISGatewayOpItem opItem, string name, string dataAddress, string value)
			{
				Name = name;
				DataAddress = dataAddress;
				Value = value;
				OpItem = opItem;
			}

			/// <summary>
			/// Name as written in the OnBase Selection Fields
			/// </summary>
			public string Name { get; private set; }

			/// <summary>
			/// DataAddress - where data is to be retrieved from.
			/// </summary>
			public string DataAddress { get; private set; }

			/// <summary>
			/// Actual value that was returned from the WorkFlow engine
			/// </summary>
			public string Value { get; private set; }

			/// <summary>
			/// The EISGatewayOpItem that this field belongs to.
			/// </summary>
			public EISGatewayOpItem OpItem { get; private set; }
		}

		/// <summary>
		/// Describes one query column. OpItemID has an internal setter and stays null for the
		/// columns this class creates.
		/// </summary>
		public class ReturnValue
		{
			public ReturnValue(string dataAddress, string name, bool isparentObjectID = false, bool isGroupBy = false)
			{
				Name = name;
				DataAddress = dataAddress;
				IsGroupByValue = isGroupBy;
				IsParentObjectID = isparentObjectID;
			}
			public string Name { get; private set; }
			public string DataAddress { get; set; }
			public bool IsGroupByValue { get; private set; }
			public bool IsParentObjectID { get; private set; }

			public EISGatewayOpItem OpItemID { get; internal set; }

			/// <summary>
			/// A column is written to output only when it is neither the parent-id nor the group-by
			/// column.
			/// </summary>
			public bool IncludeInOutput
			{
				get
				{
					bool result = true;

					if (IsParentObjectID || IsGroupByValue)
					{
						result = false;
					}
					return result;
				}
			}
		}

		/// <summary>
		/// Rows and child lists grow only through the Add methods. RowList and ChildClassData
		/// return read-only wrappers over the live lists, so later additions show up through them.
		/// None of the code here fills ChildClassData.
		/// </summary>
		public class FieldDataList
		{
			private List<FieldData> _rowList = new List<FieldData>();
			private List<FieldDataList> _childFieldData = new List<FieldDataList>();

			public FieldDataList(string className)
			{
				ClassName = className;
			}
			public ReadOnlyCollection<FieldData> RowList
			{
				get { return _rowList.AsReadOnly(); }
			}
			public void AddRow(FieldData row)
			{
				_rowList.Add(row);
			}
			public ReadOnlyCollection<FieldDataList> ChildClassData
			{
				get { return _childFieldData.AsReadOnly(); }
			}

			public void AddChildClassData(FieldDataList childFieldData)
			{
				_childFieldData.Add(childFieldData);
			}

			public string ClassName { get; private set; }

			internal EISGatewayOpItem ClassOpItem { get; set; }
		}

		#endregion public classes
	}
}
