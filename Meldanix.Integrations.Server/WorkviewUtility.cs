using Meldanix.WorkView.Core;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.FilterQuery;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Meldanix.WorkView;
using System.Linq;
using Meldanix.Core;
using Meldanix.Common.Core;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

namespace Meldanix.Integrations.Server
{
    public class WorkviewUtility
    {
        private const string FIELDS = "Fields";

        private const string OBJECT_ID_DATAADDRESS = "1";
        private const string OBJECT_ID = "objectid";
        private const string PARENT_OBJECT_ID = "parentobjectid";

        /// <summary>
        /// Returns related object for the passed in workview object.
        /// </summary>
        /// <param name="session">Workview session object</param>
        /// <param name="parentObjectID">The ID object the new object will be related to</param>
        /// <param name="relatedClassId">The class that we will query from</param>
        /// <param name="relatedAttributeID">the attribute we will use to filter our query</param>
        /// <param name="canonicalClassName">The query canonical name used as the format canonical name</param>
        /// <param name="viewAttributes">attributes that we will return in the object query return</param>
        /// <param name="parentIds">Ids of the parents we want to get related objects for</param>
        public static FieldDataList QueryRelatedObject(Session session, long parentObjectID, long relatedClassId, long relatedAttributeID, string canonicalClassName, List<ReturnValue> viewAttributes, IEnumerable<string> parentIds = null)
        {
            // Filters on the object ID of the related attribute; for example attribute 42 gives
            // address "42.1".
            string queryAddress = string.Format("{0}.{1}", relatedAttributeID, OBJECT_ID_DATAADDRESS);

            // The object's own ID is read as the group value so its children can later be matched
            // to it.
            ReturnValue parentObjectAttribute = new ReturnValue(OBJECT_ID_DATAADDRESS, OBJECT_ID, false, true);
            // viewAttributes is the caller's list and is changed here; these extra entries stay
            // hidden in output because IncludeInOutput is false.
            viewAttributes.Add(parentObjectAttribute);

            if (parentIds != null)
            {
                // When querying for several parents, each row's parent ID is read from the
                // relation so the caller can group rows under their parent.
                ReturnValue parentIdaAttribute = new ReturnValue(queryAddress, PARENT_OBJECT_ID, true);
                viewAttributes.Add(parentIdaAttribute);
            }

            return ExecuteFilter(session, canonicalClassName, relatedClassId, queryAddress, parentObjectID.ToString(), viewAttributes, parentIds);
        }

        /// <summary>
        /// Executes a filter based on whats in the parameters
        /// </summary>
        /// <param name="parentIds">Searchables Ids To Search </param>
        private static FieldDataList ExecuteFilter(Session session, string canonicalClassName, long classId, string queryDottedAddress, string queryValue, List<ReturnValue> viewAttributes, IEnumerable<string> parentIds = null)
        {
            IClass wvClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(session, classId);
            List<string> addressStringList = viewAttributes.Select(rv => rv.DataAddress).ToList();         

            IFilterQuery filterQuery = ServiceProvider.GetRequiredService<IFilterQueryService>().CreateFilterQuery(new CreateClassFilterQueryProps(session, wvClass, addressStringList));

            // With no parent list the filter is a single equality on the parent ID; otherwise it
            // matches any ID in the list, and queryValue is not used.
            if (parentIds == null)
            {
                filterQuery.AddConstraint(new FilterQueryConstraintProps(queryDottedAddress, wvOperator.IsEqualTo, queryValue));
            }
            else
            {
                filterQuery.AddConstraint(queryDottedAddress,wvOperator.IsEqualTo, parentIds.ToArray(), wvConnector.None);
            }
            
            // -1 and false are passed unchanged to the query's Execute call.
            IQueryResults queryResults = filterQuery.Execute(-1, false);

            return QueryResultsToFieldDataList(queryResults, canonicalClassName, viewAttributes);
        }

        /// <summary>
        /// Returns related object for the passed in workview object.
        /// </summary>
        /// <param name="session">Workview session object</param>
        /// <param name="parentObjectID">The ID object the new object will be related to.</param>
        /// <param name="relatedClassId">The class that we will query from</param>
        /// <param name="relatedAttributeID">the attribute we will use to filter our query</param>
        /// <param name="canonicalClassName">The query canonical name used as the format canonical name</param>
        /// <param name="viewAttributes">attributes that we will return in the object query return</param>
        /// <param name="searchValues">query search values, Key is the Data Address and the Value is the Target data search value</param>
        public static FieldDataList QueryRelatedObject_WFMessaging(Session session, long parentObjectID, long relatedClassId, long relatedAttributeID, string canonicalClassName, List<ReturnValue> viewAttributes, Dictionary<string, string> searchValues)
        {
            ReturnValue parentObjectAttribute = new ReturnValue(OBJECT_ID_DATAADDRESS, OBJECT_ID, false, true);
            viewAttributes.Add(parentObjectAttribute);

            return executeFilterWithSearchConstraints(session, canonicalClassName, relatedClassId, relatedAttributeID, parentObjectID.ToString(), viewAttributes, searchValues);
        }

        /// <summary>
        /// Executes a filter based on whats in the parameters
        /// </summary>
        private static FieldDataList executeFilterWithSearchConstraints(Session session, string canonicalClassName, long classId, long relatedAttributeID, string queryValue, List<ReturnValue> viewAttributes, Dictionary<string, string> searchValues)
        {
            string queryAddress = string.Format("{0}.{1}", relatedAttributeID, OBJECT_ID_DATAADDRESS);

            IClass wvClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(session, classId);
            List<string> addressStringList = viewAttributes.Select(rv => rv.DataAddress).ToList();

            IFilterQuery filterQuery = ServiceProvider.GetRequiredService<IFilterQueryService>().CreateFilterQuery(new CreateClassFilterQueryProps(session, wvClass, addressStringList));

            filterQuery.AddConstraint(new FilterQueryConstraintProps(queryAddress, wvOperator.IsEqualTo, queryValue));

            foreach (KeyValuePair<string, string> currentSearchItem in searchValues)
            {
                // Only the last part of a dotted key is used, so "10.20" filters on "20".
                string[] dataAddresses = currentSearchItem.Key.Split('.');

                // do not include class info 
                var dataAddress = dataAddresses[dataAddresses.Length - 1];
                var fieldValue = new List<string>() { currentSearchItem.Value };
                filterQuery.AddConstraint(dataAddress, wvOperator.IsEqualTo, fieldValue.ToArray(), wvConnector.None);
            }

            IQueryResults queryResults = filterQuery.Execute(-1, false);

            return QueryResultsToFieldDataList(queryResults, canonicalClassName, viewAttributes);
        }

        /// <summary>
        /// Converts the queries result collection into the data needed to pass back as part of the serialization
        /// </summary>
        private static FieldDataList QueryResultsToFieldDataList(IQueryResults results, string canonicalClassName, List<ReturnValue> viewAttributes)
        {
            FieldDataList ffdl = new FieldDataList(canonicalClassName);

            foreach (IViewData viewData in results)
            {
                FieldData FieldData = new FieldData();
                List<Field> fields = new List<Field>();

                foreach (ReturnValue returnValue in viewAttributes)
                {
                    // Null field values become an empty string, which callers treat as missing.
                    object wvResult = viewData.GetFieldValueBy(returnValue.DataAddress);
                    string resultValue = string.Empty;

                    if (wvResult != null)
                    {
                        resultValue = wvResult.ToString();
                    }

                    // One value can be both group value and parent ID; either one keeps it out of
                    // the written fields.
                    if (returnValue.IsGroupByValue)
                    {
                        FieldData.GroupByType = resultValue;
                    }

                    if (returnValue.IsParentObjectID)
                    {
                        FieldData.ParentObjectID = resultValue;
                    }

                    if (returnValue.IncludeInOutput)
                    {
                        Field fd = new Field(returnValue.OpItemID, returnValue.Name, returnValue.DataAddress, resultValue);
                        fields.Add(fd);
                    }
                }

                FieldData.ReturnFields = fields;

                ffdl.AddRow(FieldData);
            }

            return ffdl;
        }

        #region public classes

        public class FieldData
        {
            public string GroupByType { get; set; }
            public List<Field> ReturnFields { get; set; }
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

            public string Name { get; private set; }
            public string DataAddress { get; private set; }
            public string Value { get; private set; }
            public EISGatewayOpItem OpItem { get; private set; }
        }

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

            public bool IncludeInOutput
            {
                get
                {
                    bool includInOutput = true;
                    if (IsParentObjectID || IsGroupByValue)
                    {
                        includInOutput = false;
                    }

                    return includInOutput;
                }
            }
        }

        public class FieldDataList
        {
            /// <summary>
            /// The current Child Class Names
            /// </summary>
            public string ClassName { get; private set; }

            /// <summary>
            /// The related FormDefinition for operation item
            /// </summary>
            internal EISGatewayOpItem ClassOpItem { get; set; }

            private List<FieldData> _rowList = new List<FieldData>();

            private List<FieldDataList> _childFieldData = new List<FieldDataList>();

            public FieldDataList(string className)
            {
                ClassName = className;
            }

            /// <summary>
            /// Returns a read-only view over the live list; rows are added only through AddRow.
            /// </summary>
            public ReadOnlyCollection<WorkviewUtility.FieldData> RowList
            {
                get
                {
                    return _rowList.AsReadOnly();
                }
            }

            public void AddRow(FieldData row)
            {
                _rowList.Add(row);
            }

            public ReadOnlyCollection<WorkviewUtility.FieldDataList> ChildClassData
            {
                get
                {
                    return _childFieldData.AsReadOnly();
                }
            }

            public void AddChildClassData(FieldDataList childFieldData)
            {
                _childFieldData.Add(childFieldData);
            }
        }

        #endregion public classes
    }
}
