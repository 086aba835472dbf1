/*
 * Resolves autofill keyset values for a datasource by running a workflow activity from an assembly
 * stored for each keyset. AutoFillKeysetHandler takes the args, finds or writes the keyset's dll
 * in the autofill directory, turns the primary keyword name into a property name, and passes these
 * to KeysetDataEISDataSource. That class loads the dll, finds the request, response and activity
 * types, invokes the activity with the primary value, and turns the response into one dictionary
 * of keyword type id to string per returned row. Dll paths and resolved types are cached in static
 * dictionaries keyed by datasource name plus keyset id, each guarded by its own lock, so repeat
 * calls skip the database, file and reflection work.
 */
using Meldanix.Core;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Meldanix.Integrations.Server
{
    /// <summary>
    /// Handles querying of autofill keysets data by calling the dlls associated to them.
    /// </summary>
    internal class AutoFillKeysetHandler : IEISDataServiceHandler
    {
        /// <summary>
        /// Does nothing when args is not an AutoFillKeysetHandlerArgs; otherwise the list built
        /// here replaces afArgs.ResultSet, which is where the caller reads the result.
        /// </summary>
        public void ExecuteDataService(string datasourceName, EventArgs args)
        {
            var afArgs = args as AutoFillKeysetHandlerArgs;
            if (afArgs != null)
            {
                string primaryValue = afArgs.PrimaryVaue;
                long keysetId = afArgs.AutoFillKeysetId;
                // The cache key joins the datasource name and keyset id with no separator, e.g.
                // "Prod" and 12 give "Prod12"; the same key indexes both the path cache and the
                // type cache.
                string afkey = datasourceName + afArgs.AutoFillKeysetId.ToString();
                string dllpath = GetAutoFillDllInfo(keysetId, datasourceName, afkey, EISDataServicesExecutor.EISAutoFillDir);
                // The suffix passed here is the primary keyword type id, not the keyset id, so the
                // resulting name must match a request-type property built with that id.
                string primaryname = GetValidPrimaryName(afArgs.PrimaryKeywordName, afArgs.PrimaryKeywordTypeId);
                KeysetDataEISDataSource afKeysetDataSource = new KeysetDataEISDataSource();
                List<Dictionary<long, string>> afKeywordList = afKeysetDataSource.GetKeysetValuesFromWFDll(afkey, primaryValue, dllpath, keysetId, primaryname);
                afArgs.ResultSet = afKeywordList;
            }
        }

        /// <summary>
        /// Gets the dll path for the keyset and adds the path to a cache.
        /// </summary>
        private static string GetAutoFillDllInfo(long keysetId, string datasourceName, string afkey, string eisAutoFillDir)
        {
            string dllpath = string.Empty;
            bool found;
            // Both the lookup and the insert run under _afLock, because a Dictionary is not safe
            // for concurrent reads and writes.
            lock (_afLock)
            {
                found = _autofillIdToPath.TryGetValue(afkey, out dllpath);
            }
            if (!found)
            {
                lock (_afLock)
                {
                    // The key is checked again after the lock is retaken, since another thread may
                    // have added it between the two lock blocks; without this check, Add would
                    // throw on the duplicate key.
                    if (!_autofillIdToPath.TryGetValue(afkey, out dllpath))
                    {
                        GetAutoFillAssembly(keysetId, datasourceName, eisAutoFillDir, out dllpath);
                        // Only a non-empty path is cached, so a failed lookup is retried on the
                        // next call instead of being remembered.
                        if (string.IsNullOrEmpty(dllpath))
                        {
                            throw new Exception(String.Format(@"Configuration error: Invalid or missing External AutoFill Dll for keyset {0}.",  keysetId));
                        }
                        _autofillIdToPath.Add(afkey, dllpath);
                        Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, string.Format("Found Dll for AutoFill Keyset {0}", keysetId));
                    }
                }
            }
            return dllpath;

        }

        /// <summary>
        /// Compliant Primaryname for invoking the activity 
        /// </summary>
        /// <param name="primaryName">The name of the primary keyword.</param>
        /// <param name="keysetId">The identifier appended to the name.</param>
        /// <returns>The name usable as a property of the request type.</returns>
        private static string GetValidPrimaryName(string primaryName, long keysetId)
        {
            // Worked example with suffix 42: "Ord #&1" becomes "Ord Num&1", then "Ord Numand1",
            // then "Ord_Numand1" after the regex, and finally "Ord_Numand1_42"; "1st Name" with
            // suffix 7 becomes "__1st_Name_7". A null primaryName makes the first Replace throw.
            var templateName = primaryName;
            templateName = templateName.Replace("#", "Num"); //for System fields
            templateName = templateName.Replace("&", "and"); 
            //Replace any invalid XML characters with an underscore
            templateName = System.Text.RegularExpressions.Regex.Replace(templateName, @"[^\w\d_]", "_");
                      
            //Check to see if the PK column starts with a number now. XML Element names are not allowed to start with numbers
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"^\d.*");
            if (r.IsMatch(templateName))
            {
                //XML Element names are not allowed to start with numbers, so prepend an underscore
                templateName = "__" + templateName;
            }

            // The suffix is appended after one underscore in every case, including names that
            // needed no cleanup.
            templateName = string.Format(@"{0}_{1}", templateName, keysetId);
            return templateName;
        }

        /// <summary>
        /// Reads the keyset's assembly bytes for the datasource through EISEventDataManager and
        /// writes them to a dll named after both datasource and keyset, e.g. "Prod" and 12 in
        /// directory D give D\Prod_AutoFill12.dll.
        /// </summary>
        private static void GetAutoFillAssembly(long keysetId, string datasourceName, string autofillDirectory, out string dllpath)
        {
            byte[] assembly = null;
            EISEventDataManager eisEventDataManager = new EISEventDataManager(datasourceName);
            eisEventDataManager.GetEISAssembly(EISEventDataManager.EISProviderType.AutoFillKeyset, keysetId, datasourceName, out assembly);
            if (assembly == null)
            {
                throw new Exception(String.Format(@"Cannot find assembly for the AutoFill keyset {0}", keysetId));
            }
            //As the dll is datasource specific and is also specific to the keyset, using a combination to identify
            dllpath = string.Format(@"{0}\{1}_AutoFill{2}.dll", autofillDirectory, datasourceName, keysetId);
            // An existing file is kept and its bytes are not compared with the stored assembly;
            // EISDataServicesExecutor's static constructor empties this directory when it runs.
            if (!File.Exists(dllpath))
            {
                File.WriteAllBytes(dllpath, assembly);
            }
        }
        /// <summary>
        /// Maps a cache key to a dll path case-insensitively, so "prod12" and "PROD12" share one
        /// entry.
        /// </summary>
        private static Dictionary<string, string> _autofillIdToPath = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        private static object _afLock = new object();
     }
    //AutoFill EIS
    internal class KeysetDataEISDataSource
    {
        /// <summary>
        /// Types must be resolved first, because both building the request and reading the response
        /// depend on the cached reflection metadata.
        /// </summary>
        internal List<Dictionary<long, string>> GetKeysetValuesFromWFDll(string afkey, string primaryValue, string dllpath, long keysetID, string primname)
        {
            List<Dictionary<long, string>> afKeywordsList = new List<Dictionary<long, string>>();
            EISWFTypeInfo _autofillToWFTypes = ResolveAutoFillTypes(afkey, keysetID, dllpath);
            object afResponse = ExecuteWorkFlowInstance(_autofillToWFTypes.InArgName, _autofillToWFTypes.OutArgName, primaryValue, _autofillToWFTypes.InputType, _autofillToWFTypes.ActivityType, primname, keysetID);
            ProcessEISResponse(afKeywordsList, _autofillToWFTypes, afResponse);
            return afKeywordsList;
            
        }
        private void ProcessEISResponse(List<Dictionary<long, string>> afKeywordList, EISWFTypeInfo afTypesInfo,  object response )
        {
                     
            // ResponseProperty is the response type's Secondary_keys property; when its value is
            // null or not an array, no rows are added and the caller gets an empty list.
            Array afKeywordResult = afTypesInfo.ResponseProperty.GetValue(response, null) as Array;
            
            if (afKeywordResult != null)
            {
                long typeId = 0;
                foreach (object afAssignment in afKeywordResult)
                {
                    // One dictionary is added for each array element, even when none of that
                    // element's properties yields a value.
                    Dictionary<long, string> afKeywords = new Dictionary<long, string>();
                    foreach (System.Reflection.PropertyInfo secondaryKeywordProp in afTypesInfo.ResponseKeywords)
                    {
                        // The keyword type id is the last underscore-separated part of each
                        // property name, e.g. "Account_Name_105" gives 105. Properties whose last
                        // part is not a number are skipped, as are null values, and two properties
                        // ending in the same number would make Add throw.
                        var props = secondaryKeywordProp.Name.Split('_');
                       
                        
                        if (Int64.TryParse(props[props.Length - 1], out typeId))
                        {
                            var value = secondaryKeywordProp.GetValue(afAssignment, null);
                            if (value != null)
                            {
                                afKeywords.Add(typeId, value.ToString());
                            }
                        }
                    }
                    afKeywordList.Add(afKeywords);
                }
            }
        }
       
        /// <summary>
        /// Type names carry the keyset id as a suffix, e.g. keyset 12 looks for
        /// meldanix.integrations.adapter.AutoFillGetRequest12. Assembly.GetType is called without
        /// ignoreCase, so the names must match exactly.
        /// </summary>
        private static EISWFTypeInfo ResolveAutoFillTypes(string afkey, long keysetId, string dllpath)
        {
            string requestType = string.Format("{0}{1}", "meldanix.integrations.adapter.AutoFillGetRequest", keysetId);
            string responseType = string.Format("{0}{1}", "meldanix.integrations.adapter.AutoFillGetResponse", keysetId);
            string responseKeywords = string.Format("{0}{1}", "meldanix.integrations.adapter.AutoFillResponseKeywords", keysetId);
            EISWFTypeInfo _autofillToWFTypes;
            bool found;
            lock (_afTypesLock)
            {
                found = _autofillIdToWFTypes.TryGetValue(afkey, out _autofillToWFTypes);
            }
            if (!found)
            {
                lock (_afTypesLock)
                {
                    // The key is rechecked under the lock, as in the dll path cache, so only one
                    // thread loads and reflects over the assembly for each key.
                    if (!_autofillIdToWFTypes.TryGetValue(afkey, out _autofillToWFTypes))
                    {
                        // Loads the dll from the path that GetAutoFillDllInfo wrote or found.
                        System.Reflection.Assembly afAssembly = System.Reflection.Assembly.LoadFrom(dllpath);
                        Type afRequestType = afAssembly.GetType(requestType);
                        EISServiceUtil.VerifyArgumentNotNull(afRequestType, string.Format("Cannot find AutoFillGetRequest for keyset Id {0}.", keysetId));
                        EISServiceUtil.VerifyArgumentNotNull (afAssembly.GetType(responseType), string.Format("Cannot find AutoFillGetResponse for keyset Id {0}.", keysetId));
                        System.Reflection.PropertyInfo responseKeywordsProp = afAssembly.GetType(responseType).GetProperty("Secondary_keys");
                        System.Reflection.PropertyInfo[] afResponseProps = afAssembly.GetType(responseKeywords).GetProperties();
                        Type afWorkFlowType = null;
                        System.Reflection.PropertyInfo inArgProp = null;
                        System.Reflection.PropertyInfo outArgProp = null;
                        Type afResponseType = afAssembly.GetType(responseType);
                        // Only types whose direct base type is System.Activities.Activity are
                        // considered. The first one that has a property of the request type and a
                        // property of the response type, either directly or as a generic argument
                        // of the property type, is chosen.
                        foreach (var type in afAssembly.GetTypes().Where(ty => ty.BaseType != null && String.Compare(ty.BaseType.FullName, "System.Activities.Activity") == 0))
                        {
                            var properties = type.GetProperties().ToList();
                            inArgProp = properties.Find(propInfo => propInfo.PropertyType == afRequestType || propInfo.PropertyType.GetGenericArguments().Contains(afRequestType));
                            outArgProp = properties.Find(propInfo => propInfo.PropertyType == afResponseType || propInfo.PropertyType.GetGenericArguments().Contains(afResponseType));
                            if (inArgProp != null && outArgProp != null)
                            {
                                afWorkFlowType = type;
                                break;
                            }
                        }

                        // When no activity matches, nothing is cached, so the exception is thrown
                        // again on every call for this key.
                        if (afWorkFlowType != null && afRequestType != null)
                        {
                            _autofillToWFTypes = new EISWFTypeInfo();
                            _autofillToWFTypes.InArgName = inArgProp.Name;
                            _autofillToWFTypes.OutArgName = outArgProp.Name;
                            _autofillToWFTypes.InputType = afRequestType;
                            _autofillToWFTypes.ActivityType = afWorkFlowType;
                            _autofillToWFTypes.ResponseProperty = responseKeywordsProp;
                            _autofillToWFTypes.ResponseKeywords = afResponseProps;
                            _autofillIdToWFTypes.Add(afkey, _autofillToWFTypes);
                        }
                        else
                        {
                            throw new Exception(String.Format(@"Workflow Application configured incorrectly for keyset {0}.", keysetId));
                        }
                        
                    }
                }
            }
            return _autofillToWFTypes;
        }
        /// <summary>
        /// Builds the request object and sets its primary property from the string with
        /// Convert.ChangeType, e.g. "42" becomes 42 for an int property, then passes it as the only
        /// input argument under inArgName. If the request type has no property named primaryname,
        /// propertyInfo is null and the conversion line throws.
        /// </summary>
        private static object ExecuteWorkFlowInstance(string inArgName, string outArgName, string primaryValue, Type inputType, Type wfActivityType, string primaryname, long keysetId)
        {
            object _afResponse = null;
            object _afRequestObj = Activator.CreateInstance(inputType);
            var propertyInfo = inputType.GetProperty(primaryname);
            var typedPrimaryValue = Convert.ChangeType(primaryValue, propertyInfo.PropertyType);
            propertyInfo.SetValue(_afRequestObj, typedPrimaryValue, null);
            Dictionary<string, object> _afWFArgs = new Dictionary<string, object>();
            _afWFArgs.Add(inArgName, _afRequestObj);
            object wfInstance = Activator.CreateInstance(wfActivityType);
            IDictionary<string, object> output = null;
            EISServiceUtil.WrapInWorkflowTrycatch(
                delegate {
                // WorkflowInvoker.Invoke runs the activity synchronously and returns its output
                // arguments by name.
                output = System.Activities.WorkflowInvoker.Invoke(wfInstance as System.Activities.Activity, _afWFArgs);
                }, EISEventDataManager.EISProviderType.AutoFillKeyset, keysetId);

            // A missing or null output argument is treated as a configuration error, not as an
            // empty result.
            if (output != null && output.ContainsKey(outArgName) && output[outArgName] != null)
            {
                _afResponse = output[outArgName];
            }
            else
            {
                throw new Exception(String.Format(@"Workflow Application configured incorrectly for AutoFill keyset {0}.", keysetId) + EISExternalDataHandler.ERROR_WITH_OUTARGUMENT);
            }

            return _afResponse;
        }
        private static Dictionary<string, string> _autofillIdToPath = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        private static object _afLock = new object();
        private static Dictionary<string, EISWFTypeInfo> _autofillIdToWFTypes = new Dictionary<string, EISWFTypeInfo>(StringComparer.InvariantCultureIgnoreCase);
        private static object _afTypesLock = new object();

        /// <summary>
        /// Holds the reflection results cached for each key, which are reused on every call so the
        /// assembly is scanned only once.
        /// </summary>
        internal struct EISWFTypeInfo
        {
            public string InArgName;
            public string OutArgName;
            public Type InputType;
            public Type ActivityType;
            public System.Reflection.PropertyInfo ResponseProperty;
            public System.Reflection.PropertyInfo[] ResponseKeywords;
        }
    }
    }
