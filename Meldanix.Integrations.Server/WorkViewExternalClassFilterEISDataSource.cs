/*
 * Runs a workflow from a per-filter assembly to get rows for a WorkView external class filter, and
 * turns its output into an ElementList. Type names are built from the filter id and resolved once
 * per key by reflection, then cached in a static dictionary guarded by a lock. Next the user
 * constraints are copied into a new request object and the activity is invoked. Finally the
 * response array is read property by property into Element rows, keyed by the number at the end of
 * each property name. The calls must run resolve, execute, process in that order, because the
 * later steps use the argument names and types found first.
 */
using System;
using System.ComponentModel.Design;
using System.Reflection;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Types;
using System.Activities;

namespace Meldanix.Integrations.Server
{
    /// <summary>
    /// Class to handle all the EIS calls
    /// </summary>
    internal class WorkViewExternalClassFilterEISDataSource
    {
        /// <summary>
        /// Structure to hold the Event Types info
        /// </summary>
        internal struct EISWFTypeInfo
        {
            /// <summary>
            /// Names of the activity properties matched to the request and response types; they are
            /// the keys used to pass the request into WorkflowInvoker.Invoke and to read the result
            /// from its output dictionary.
            /// </summary>
            public string InArgName;
            public string OutArgName;
            public Type InputType;
            public Type ActivityType;
            public PropertyInfo ResponseProperty;
            /// <summary>
            /// All public properties of the per-filter Attributes type; only those whose name ends
            /// in an underscore and an integer are copied into each row.
            /// </summary>
            public PropertyInfo[] ResponseAttributes;
        }

        #region Call the Event Data Gather

        /// <summary>
        /// Call the workflow App hosting the hooks used to create EventData.
        /// </summary>
        /// <param name="wvKey"></param>
        /// <param name="userConstraints"></param>
        /// <param name="dllpath"></param>
        /// <param name="filterID"></param>
        /// <returns></returns>
        internal ElementList GetWVAttributesValuesFromWFDll(string wvKey, ElementList userConstraints, string dllpath, long filterID)
        {
            //Resolve all the types required for the Event
            EISWFTypeInfo eiswfTypes = ResolveWorkViewExternalTypes(wvKey, filterID, dllpath, userConstraints);

            //execute the workflow
            object wfOutputObj = ExecuteWorkFlowInstance(eiswfTypes.InArgName, eiswfTypes.OutArgName, userConstraints, eiswfTypes.InputType, eiswfTypes.ActivityType, filterID);

            ElementList wvAttributeList = ProcessEISResponse(eiswfTypes, wfOutputObj);

            return wvAttributeList;
        }

        /// <summary>
        /// From the EIS Attributes , use the dbcolumnmap properties to create the Internal data structure
        /// </summary>
        /// <param name="wvTypesInfo">Attribute List of the Type needed for reflection</param>
        /// <param name="response">Response Object returned</param>
        /// <returns></returns>
        private ElementList ProcessEISResponse(EISWFTypeInfo wvTypesInfo, object response)
        {
            ElementList attributeList = new ElementList("atList");
            // The as cast turns a null or non-array value into null, so such a response gives an
            // empty list rather than an exception.
            Array wvAttributeData = wvTypesInfo.ResponseProperty.GetValue(response, null) as Array;
            if (wvAttributeData != null)
            {
                foreach (var item in wvAttributeData)
                {
                    Element attribute = new Element("attr");
                    foreach (var attrProperty in wvTypesInfo.ResponseAttributes)
                    {
                        // The key is the integer after the last underscore: a property named
                        // Name_7 is stored under "7", and names whose last part is not an integer
                        // are skipped. Formatting through testNo.ToString() turns a suffix such as
                        // 007 into 7.
                        var attr = attrProperty.Name.Split('_');
                        int testNo = -1;
                        if (attr.Length > 0 && Int32.TryParse(attr[attr.Length - 1], out testNo))
                        {
                            var value = attrProperty.GetValue(item, null);
                            if (value != null)
                            {
                                //Add this to the internal representation of it
                                attribute.SetProperty(testNo.ToString(), value.ToString());
                            }
                        }
                    }
                    // Each array item yields one Element, even one where no value was set because
                    // all its matching properties were null.
                    attributeList.Add(attribute);
                }
            }
            return attributeList;
        }

        /// <summary>
        /// This method resolves all the Type Information for the background event
        /// </summary>
        /// <param name="filterId"></param>
        /// <param name="dllpath"></param>
        /// <param name="userConstraints"></param>
        /// <returns></returns>
        private static EISWFTypeInfo ResolveWorkViewExternalTypes(string wvkey, long filterId, string dllpath, ElementList userConstraints)
        {
            EISWFTypeInfo eisWFTypeInfo;
            
            //Resolve all the types required for the Event
            string requestType = string.Format("{0}{1}", "meldanix.integrations.adapter.OBWorkViewExecuteData", filterId);
            // For filter id 42 these give the types
            // meldanix.integrations.adapter.OBWorkViewExecuteData42,
            // OBWorkViewExecuteResponseData42 and Attributes_42 in that namespace, and the
            // response property Attributes_42_Collection.
            string responseType = string.Format("{0}{1}", "meldanix.integrations.adapter.OBWorkViewExecuteResponseData", filterId);
            string responseAttributeType = string.Format("Attributes_{0}_Collection", filterId);
            string attributesType = string.Format("{0}_{1}", "meldanix.integrations.adapter.Attributes", filterId);

            bool found;
            // The cache is read under the lock, then checked again under the lock before loading,
            // so two callers with the same key cannot both resolve it and both Add, which would
            // throw on the duplicate. Once a key is cached, the assembly at dllpath is not loaded
            // again for it.
            lock (_wvTypesLock)
            {
                found = _wvFilterIdToWFTypes.TryGetValue(wvkey, out eisWFTypeInfo);
            }
            if (!found)
            {
                //get in a thread save way
                lock (_wvTypesLock)
                {
                    if (!_wvFilterIdToWFTypes.TryGetValue(wvkey, out eisWFTypeInfo))
                    {
                        //Resolve the Assembly Types
                        Assembly eisDatasetDll = Assembly.LoadFrom(dllpath);
                        
                        //Intialize the request data
                        Type wfRequestType = eisDatasetDll.GetType(requestType);

                        EISServiceUtil.VerifyArgumentNotNull<Type>(wfRequestType, string.Format("Cannot find ExecuteFilterGetRequest for Filter Id {0}.", filterId));
                        EISServiceUtil.VerifyArgumentNotNull<Type>(eisDatasetDll.GetType(responseType), string.Format("Cannot find ExecuteFilterGetResponse for Filter Id {0}.", filterId));

                        PropertyInfo wfOutArgProperty = eisDatasetDll.GetType(responseType).GetProperty(responseAttributeType);
                        PropertyInfo[] wfResponesAttributes = eisDatasetDll.GetType(attributesType).GetProperties();

                        //Get the Workflow Activity that has input and output arguments as the WVRequest and Response Name respectively
                        //Find the Activities that is derived from the Activity
                        Type activityType = null;
                        PropertyInfo wfInArgument = null;
                        PropertyInfo wfOutArgument = null;
                        Type wfResponseType = eisDatasetDll.GetType(responseType);
                        // Only types whose direct base class is System.Activities.Activity are
                        // searched; a type that derives through another class, or from the generic
                        // Activity<TResult>, has a different base FullName and is passed over.
                        foreach (Type activities in (from ty in eisDatasetDll.GetTypes() where (ty.BaseType != null && string.Compare(ty.BaseType.FullName, "System.Activities.Activity") == 0) select ty))
                        {
                            var props = activities.GetProperties().ToList();
                            // The property type, or one of its generic arguments, must be exactly
                            // the request or response type of this filter.
                            wfInArgument = props.Find(propInfo => propInfo.PropertyType == wfRequestType || propInfo.PropertyType.GetGenericArguments().Contains(wfRequestType));
                            wfOutArgument = props.Find(propInfo => propInfo.PropertyType == wfResponseType || propInfo.PropertyType.GetGenericArguments().Contains(wfResponseType));

                            // The first activity type, in the order GetTypes returns them, that
                            // has both a request and a response property is used; a type with only
                            // one of them is skipped.
                            if (wfInArgument != null && wfOutArgument != null)
                            {
                                activityType = activities;
                                break;
                            }
                        }

                        if (activityType != null && wfRequestType != null)
                        {
                            eisWFTypeInfo = new EISWFTypeInfo();
                            eisWFTypeInfo.InArgName = wfInArgument.Name;
                            eisWFTypeInfo.OutArgName = wfOutArgument.Name;
                            eisWFTypeInfo.InputType = wfRequestType;
                            eisWFTypeInfo.ActivityType = activityType;
                            eisWFTypeInfo.ResponseAttributes = wfResponesAttributes;
                            eisWFTypeInfo.ResponseProperty = wfOutArgProperty;
                            // Only a fully resolved entry is cached; when the exception below is
                            // thrown nothing is stored, so the next call for this key tries again.
                            _wvFilterIdToWFTypes.Add(wvkey, eisWFTypeInfo);
                        }
                        else
                        {
                            throw new Exception(string.Format("Workflow Application configured incorrectly for FilterId {0}.", filterId));
                        }
                    }
                }
            }
            //return the struct
            return eisWFTypeInfo;
        }

        /// <summary>
        /// To execute the workflow for the passed in user constraints
        /// </summary>
        /// <param name="userConstraints">User constraints of the filter</param>
        /// <param name="filterID">WorkView Filter Id</param>
        /// <returns></returns>
        private static object ExecuteWorkFlowInstance(string inArgName, string outArgName, ElementList userConstraints, Type inputType, 
            Type wfActivityType, long filterID)
        {
            object wvResponseData = null;
            // For filter id 42 the request type must have a property named
            // UserConstraints_42_Collection; its type is the container whose properties each hold
            // one constraint.
            var userConstraintsListType = inputType.GetProperty(string.Format("UserConstraints_{0}_Collection", filterID));

            //Create the Request Structures:
            object wfUCListTypeInstance = Activator.CreateInstance(inputType);

            object wfUCInstance = Activator.CreateInstance(userConstraintsListType.PropertyType);

            PropertyInfo[] wvUCProperties = userConstraintsListType.PropertyType.GetProperties();

            var userConstraintTypePrefix = string.Format("UserConstraint_{0}_", filterID);

            // Only container properties whose type name starts with UserConstraint_<filterID>_ are
            // filled.
            foreach (PropertyInfo itemProp in EISServiceUtil.Filter(wvUCProperties, p => p.PropertyType.Name.StartsWith(userConstraintTypePrefix)))
            {
                var valueProp = itemProp.PropertyType;
                object itemInstance = Activator.CreateInstance(valueProp);

                // The third underscore part of the type name is the data address to match: type
                // UserConstraint_42_101 gives atts[2] = "101", which is compared with each
                // constraint's DataAddress.
                var atts = valueProp.Name.Split('_');
                var userConstraintList = userConstraints.FindByProperty("DataAddress",
                        atts[2]);
                // Only a single match copies Value, Operator and ConnectorFlags; with no match or
                // several, the item keeps its default values but is still set on the container
                // below.
                if(userConstraintList != null && userConstraintList.Count == 1)
                {
                    var userConstraint = userConstraintList[0];
                    var valuePropInfo = valueProp.GetProperty("Value");
                    var keyValue = userConstraint.Properties["Value"];
                    valuePropInfo.SetValue(itemInstance, keyValue, null);

                    var operatorPropInfo = valueProp.GetProperty("Operator");
                    var keyOperatorPropValue = userConstraint.Properties["Operator"];
                    operatorPropInfo.SetValue(itemInstance, keyOperatorPropValue.ToString(), null);

                    var connectorPropInfo = valueProp.GetProperty("Connector");
                    var keyConnectorpropValue = userConstraint.Properties["ConnectorFlags"];
                    // The ?. lets a constraint type without a Connector property pass, whereas
                    // Value and Operator must exist on the type.
                    connectorPropInfo?.SetValue(itemInstance, keyConnectorpropValue.ToString(), null);
                }
                itemProp.SetValue(wfUCInstance, itemInstance, null);
            }

            userConstraintsListType.SetValue(wfUCListTypeInstance, wfUCInstance, null);

            Dictionary<string, object> arguments = new Dictionary<string, object>();
            
            // The request goes in under the activity's request property name found during
            // resolution.
            arguments.Add(inArgName, wfUCListTypeInstance);

            //Intialize the workflow manager
            Object wfInstance = Activator.CreateInstance(wfActivityType);
            
            //Pass in the arguments and execute the workflow
            IDictionary<string, object> output = null;
            
            //Wrap in the trycatch
            EISServiceUtil.WrapInWorkflowTrycatch(() => 
            {
                // WorkflowInvoker.Invoke runs the activity on the calling thread and returns its
                // output arguments; the call is passed to WrapInWorkflowTrycatch together with the
                // provider type and filter id.
                output = WorkflowInvoker.Invoke((Activity)(wfInstance), arguments);

            }, EISEventDataManager.EISProviderType.WorkViewExternalClass, filterID);

            //Get the Response
            if (output != null && output.ContainsKey(outArgName) && output[outArgName] != null)
            {
                wvResponseData = output[outArgName];
            }
            else
            {
                // A null output, a missing key or a null value under the response property name
                // all end here.
                throw new Exception(string.Format("Workflow Application configured incorrectly for WorkView FilterId {0}.", filterID) + EISExternalDataHandler.ERROR_WITH_OUTARGUMENT);
            }
            return wvResponseData;
        }
        #endregion
        #region private Class Variables

        private static Dictionary<string, string> _wvFilterIdToPath = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        private static Object _wvLock = new Object();
        /// <summary>
        /// Resolved types per data source and filter key, compared case-insensitively and guarded
        /// by _wvTypesLock; entries are only added, so they stay for the life of the process.
        /// </summary>
        private static Dictionary<string, EISWFTypeInfo> _wvFilterIdToWFTypes = new Dictionary<string, EISWFTypeInfo>(StringComparer.InvariantCultureIgnoreCase);
        private static Object _wvTypesLock = new Object();
        
        #endregion
    }
}
