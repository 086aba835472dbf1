using System;
using System.ComponentModel.Design;
using System.Reflection;
using System.IO;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Activities;

namespace Meldanix.Integrations.Server
{
    /// <summary>
    /// Runs a keyword dataset workflow by reflection and reads the string array from its response
    /// object.
    /// </summary>
    internal class KeywordDataSetEISDataSource
    {
        /// <summary>
        /// Structure to hold the Dataset Types info
        /// </summary>
        internal struct EISDataSetWFTypeInfo
	    {
            public string OutArgName;
            public Type ActivityType;
            public PropertyInfo ResponseProperty;
	    }

        /// <summary>
        /// Call the workflow App hosting the keyword dataset external class hook implementation
        /// </summary>
        /// <param name="datasourcekeyId">Datasourcekey</param>
        /// <param name="dllpath">Dataset Dll Path</param>
        /// <param name="keyTypeId">Keyword Type Id</param>
        /// <returns></returns>
        public string[] GetDataSetValuesFromWFDll(string datasourcekeyId, string dllpath, long keyTypeId)
        {
            //Resolve all the types required for the Event
            EISDataSetWFTypeInfo eiswfTypes = ResolveDataSetTypes(datasourcekeyId, keyTypeId, dllpath);

            //execute the workflow
            object wfOutputObj = ExecuteWorkFlowInstance(eiswfTypes.OutArgName, eiswfTypes.ActivityType, keyTypeId);

            // DatasetValues must be a string[] property, or the cast throws. If it is missing,
            // ResponseProperty is null and this line throws NullReferenceException.
            string[] datasetValues = (string[])eiswfTypes.ResponseProperty.GetValue(wfOutputObj, null);

            return datasetValues;
        }

        /// <summary>
        /// This method resolves all the Type Information for the background event
        /// </summary>
        /// <param name="datasourcekeyId">Datasourcekey</param>
        /// <param name="keyTypeId"></param>
        /// <param name="dllpath"></param>
        /// <returns></returns>
        private static EISDataSetWFTypeInfo ResolveDataSetTypes(string datasourcekeyId, long keyTypeId, string dllpath)
        {
            //Resolve all the types requires for reflection
            string responseType = string.Format("{0}{1}", "meldanix.integrations.adapter.KeywordDataSetResponse", keyTypeId);

            //Resolve the Assembly Types
            Assembly eisDatasetDll = Assembly.LoadFrom(dllpath);

            //Intialize the request data
            Type wfResponsetype = eisDatasetDll.GetType(responseType);

            EISServiceUtil.VerifyArgumentNotNull<Type>(wfResponsetype, string.Format("Cannot find KeywordDataSetResponse for DataSet of Keyword Type {0}.", keyTypeId));

            PropertyInfo wfOutArgProperty = wfResponsetype.GetProperty("DatasetValues");

            //Get the Workflow Activity that has input and output arguments as the WVRequest and Response Name respectively
            //Find the Activities that is derived from the Activity
            Type activityType = null;
            PropertyInfo wfOutArgument = null;

            // Only types that derive directly from Activity are considered, not types that derive
            // from its subclasses. The first one with a matching property wins.
            foreach (Type activities in (from ty in eisDatasetDll.GetTypes() where (ty.BaseType != null && string.Compare(ty.BaseType.FullName, "System.Activities.Activity") == 0) select ty))
            {
                // The property type, or one of its generic arguments, must be exactly the response
                // type of this keyword type.
                wfOutArgument = activities.GetProperties().ToList().Find(propInfo => propInfo.PropertyType == wfResponsetype || propInfo.PropertyType.GetGenericArguments().Contains(wfResponsetype));
                if (wfOutArgument != null)
                {
                    activityType = activities;
                    break;
                }
            }

            if (activityType != null)
            {
                EISDataSetWFTypeInfo eisWFTypeInfo = new EISDataSetWFTypeInfo();
                eisWFTypeInfo.OutArgName = wfOutArgument.Name;
                eisWFTypeInfo.ActivityType = activityType;
                eisWFTypeInfo.ResponseProperty = wfOutArgProperty;

                return eisWFTypeInfo;
            }
            throw new Exception(string.Format("Workflow Application configured incorrectly for Dataset of Keyword Type {0}.", keyTypeId));
        }

        /// <summary>
        /// To execute the workflow for the passed in Args
        /// </summary>
        /// <param name="keyTypeId">Keyword Type</param>
        /// <returns></returns>
        private static object ExecuteWorkFlowInstance(string outArgName, Type wfActivityType, long keyTypeId)
        {
            object wvResponseData = null;
            //Intialize the workflow manager
            Object wfInstance = Activator.CreateInstance(wfActivityType);

            //Pass in the arguments and execute the workflow
            IDictionary<string, object> output = null;
            
            //Wrap in the trycatch
            EISServiceUtil.WrapInWorkflowTrycatch(() =>
            {
                // The keyword workflow takes no input arguments.
                output = WorkflowInvoker.Invoke(wfInstance as Activity);

            }, EISEventDataManager.EISProviderType.KeywordDataSet, keyTypeId);

            //Get the Response
            if (output != null && output.ContainsKey(outArgName) && output[outArgName] != null)
            {
                wvResponseData = output[outArgName];
            }
            else
            {
                throw new Exception(string.Format("Workflow Application configured incorrectly for Dataset of Keyword Type {0}.", keyTypeId) + EISExternalDataHandler.ERROR_WITH_OUTARGUMENT);
            }
            return wvResponseData;
        }
    }
}
