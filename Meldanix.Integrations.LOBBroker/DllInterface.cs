/*
 * Loads an ERP activity assembly named by a data source and exposes each configured operation as a
 * callable entry. Initialize matches every configured operation by simple type name in two steps.
 * It looks first among classes whose topmost base below Object is DotNetInterface, then among
 * direct subclasses of System.Activities.Activity. For each match it builds a DLLEntryInfo holding
 * one shared instance of that type plus its argument metadata, and registers it. Calls dispatch on
 * the entry's class type: class-library entries call Execute on the instance, and workflow entries
 * run the activity through WorkflowInvoker and read its output argument. Initialize must run
 * first, since it sets the settings used for tracing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Activities;
using System.IO;
using Meldanix.Integrations.LOBBroker.Common;

namespace Meldanix.Integrations.LOBBroker
{
    public class DllInterface : IDataSource
    {
        private const string LOG_EXECUTING_OPERATION = "Executing LOB Operation '{0}'";
        private const string SYSTEM_ACTIVITY_TYPE = "System.Activities.Activity";
        private const string CLASS_LIBRARY_TYPE = "Meldanix.Integrations.LOBBroker.Common.DotNetInterface";

        /// <summary>
        /// Per-operation record: the matched type, its single shared instance, the names of its in
        /// and out argument properties for workflows, and which execution path to use.
        /// </summary>
        internal class DLLEntryInfo : LOBBrokerOperation
        {
            public Type ActivityType;
            public string InArgName;
            public string OutArgName;
            public object ClassInstance;
            public ClassType classType;

            public DLLEntryInfo(string name, DataSourceDefinition dataSource, OperationDelegate objectImplementor) : base(name, dataSource, objectImplementor) { }
        }

        public enum ClassType
        {
            Workflow = 0,
            ClassLibrary = 1
        }

        public DllInterface()
        {

        }

        private Assembly _erpDll;
        private ConfigSettings _configSettings;

        private LOBBrokerOperationDictionary _operations = new LOBBrokerOperationDictionary();

        public override LOBBrokerOperationDictionary GetOperations()
        {
            return _operations;
        }

        /// <summary>
        /// Dispatches on how the entry was registered; the operation is cast to DLLEntryInfo, so it
        /// must be one this class created.
        /// </summary>
        public override object ExecuteOperation(LOBBrokerOperation opInfo, object requestMessage)
        {
            DLLEntryInfo entryInfo = opInfo as DLLEntryInfo;

           if(entryInfo.classType == ClassType.Workflow)
                return ExecuteWorkFlowInstance(entryInfo, requestMessage);

            return ExecuteTypeInstance(entryInfo, requestMessage);
        }

        /// <summary>
        /// Stores the settings first, then checks GAC dependencies before loading the library from
        /// the executing assembly's folder. Any failure logs the error, clears the loaded assembly
        /// and rethrows the original exception.
        /// </summary>
        public void Initialize(DataSourceDefinition dataSource, ConfigSettings configSettings)
        {
            _configSettings = configSettings;

            try
            {
                // The dependency table is keyed by library file name, so a LOBDllPath that differs
                // from the key, for example one with a directory part, gets an empty list and no
                // check.
                CheckDllDependencies(dataSource.LOBDllPath, configSettings.GetDllDependencies(dataSource.LOBDllPath));
                string basePath = Utilities.GetExecutingAssemblyBasePath();
                _erpDll = Assembly.LoadFrom(Path.Combine(basePath, dataSource.LOBDllPath));
                // GetTypes runs here, so a type that fails to load raises
                // ReflectionTypeLoadException before any operation is registered.
                IEnumerable<Type> dotNetInterfaceTypes = _erpDll.GetTypes().Where(ty => GetDotNetInterfaceTypes(ty));
                // Only types whose direct base is Activity qualify; a type deriving from
                // CodeActivity or another Activity subclass is not matched.
                IEnumerable<Type> activityTypes = _erpDll.GetTypes().Where(ty => ty.BaseType != null && string.Compare(ty.BaseType.FullName, SYSTEM_ACTIVITY_TYPE) == 0);

                // Operations are registered one at a time, so an error on a later operation leaves
                // the earlier ones in the dictionary.
                foreach (OperationElement operation in dataSource.Operations)
                {
                    // Matching uses the simple type name and takes the first hit, so two types
                    // with the same name in different namespaces resolve to whichever GetTypes
                    // lists first.
                    Type activityType = dotNetInterfaceTypes.FirstOrDefault<Type>((Type t) => { return string.Equals(t.Name, operation.Name); });
                    if (activityType == null)
                    {
                        /*
                         * Could be a workflow implemented using MS Workflow
                         */
                        activityType = activityTypes.FirstOrDefault<Type>((Type t) => { return string.Equals(t.Name, operation.Name); });
                        // A class-library match wins over an Activity type of the same name,
                        // because this second search runs only when the first found nothing.
                        if (activityType != null)
                        {
                            WindowsWfMethod(dataSource, activityType, operation);
                        }
                    }
                    else
                    {
                        /*
                         * It's a .NET class deriving from the DotNetInterface class and implementing the Execute method.
                         */
                        DotNetClassLibMethod(dataSource, activityType, operation);
                    }

                    // Reached when neither search matched; the operation name must equal a type
                    // name in the library.
                    if (activityType == null)
                    {
                        throw new LOBBrokerException(Strings.GetString("STR_LOBBR_ERROR_MISSING_ENTRYPOINT", operation.Name, dataSource.LOBDllPath), ErrorCode.ERROR_MISSING_ENTRYPOINT);
                    }
                }
            }
            catch (ReflectionTypeLoadException ex)
            {
                // Collects the top message and each loader message into one log entry, so the
                // reason for every failed type reaches the log.
                StringBuilder sb = new StringBuilder();
                if (ex.LoaderExceptions?.Length > 0)
                {
                    sb.AppendLine(ex.Message);
                    foreach(Exception e in ex.LoaderExceptions)
                    {
                        sb.AppendLine(e.Message);
                    }
                }
                if (sb.Length > 0)
                {
                    LOBBrokerLogger.Instance.LogError(sb.ToString());
                }

                // Clearing the assembly reference leaves this instance with no loaded library
                // after a failed Initialize.
                _erpDll = null;
                throw;
            }
            catch (Exception ex)
            {
                LOBBrokerLogger.Instance.LogError(ex.Message, ex);
                _erpDll = null;
                throw;
            }
        }

        /// <summary>
        /// Walks up the inheritance chain to the last base before Object and reports whether that
        /// class's full name contains the DotNetInterface type name. For C : B where B :
        /// DotNetInterface, the walk goes C, B, DotNetInterface and returns true. A type with no
        /// base type, such as an interface, is tested on its own name.
        /// </summary>
        private static bool GetDotNetInterfaceTypes(Type ty)
        {
            if (ty == null)
            {
                throw new LOBBrokerException(Strings.GetString("STR_LOBBR_ERROR_NULL_ARGUMENT ", "Type"), ErrorCode.ERROR_NULL_ARGUMENT);
            }

            Type tmpType = ty;
            // The comparison uses the simple name, so the walk stops at any base class named
            // Object.
            while (tmpType.BaseType != null && tmpType.BaseType.Name != "Object")
            {
                tmpType = tmpType.BaseType;
            }

            if (tmpType.FullName != null && tmpType.FullName.Contains(CLASS_LIBRARY_TYPE))
            {
                return true;
            }

            return false;
        }

        /*
         * Could be a workflow implemented using MS Workflow
         */
        private void WindowsWfMethod(DataSourceDefinition dataSource, Type activityType, OperationElement operation)
        {
            // Takes the first public property whose type name contains InArgument and the first
            // containing OutArgument. The generic argument of each, T in InArgument<T>, becomes
            // the operation's input or output type below.
            List<PropertyInfo> props = activityType.GetProperties().ToList<PropertyInfo>();
            PropertyInfo inArg = props.Find((PropertyInfo propInfo) => { return propInfo.PropertyType.FullName.Contains("InArgument"); });
            PropertyInfo outArg = props.Find((PropertyInfo propInfo) => { return propInfo.PropertyType.FullName.Contains("OutArgument"); });

            // An activity without an InArgument property is accepted only when the operation is
            // configured with no input argument; an OutArgument is always required.
            if (inArg == null && !operation.NoInputArg)
            {
                throw new LOBBrokerException(Strings.GetString("STR_LOBBR_ERROR_WITH_INARGUMENT", operation.Name, dataSource.LOBDllPath), ErrorCode.ERROR_WITH_INARGUMENT);
            }

            if (outArg == null)
            {
                throw new LOBBrokerException(Strings.GetString("STR_LOBBR_ERROR_WITH_OUTARGUMENT", operation.Name, dataSource.LOBDllPath), ErrorCode.ERROR_WITH_OUTARGUMENT);
            }

            DLLEntryInfo winWfEntryInfo = new DLLEntryInfo(operation.Name, dataSource, ExecuteDllOperation_Delegate);
            winWfEntryInfo.ActivityType = activityType;
            winWfEntryInfo.InArgName = inArg != null ? inArg.Name : string.Empty;
            winWfEntryInfo.OutArgName = outArg.Name;
            winWfEntryInfo.InputArgType = inArg != null ? inArg.PropertyType.GenericTypeArguments[0] : null;
            winWfEntryInfo.OutputArgType = outArg.PropertyType.GenericTypeArguments[0];
            // One activity instance is created here and reused by every call of this operation.
            winWfEntryInfo.ClassInstance = Activator.CreateInstance(activityType);
            winWfEntryInfo.UsesInputArg = !operation.NoInputArg;
            // The canonical-schema flag takes effect only when the operation takes an input
            // argument.
            winWfEntryInfo.UsesCanonicalSchemaInputArg = !operation.NoInputArg && operation.CanonicalSchemaInputArg;
            winWfEntryInfo.UsesAnyObjectOutputArg = operation.AnyObjectOutputArg;
            winWfEntryInfo.ParamsUsed = operation.ParamsUsed;
            winWfEntryInfo.classType = ClassType.Workflow;

            _operations.Add(operation.Name, winWfEntryInfo);
        }

        private void DotNetClassLibMethod(DataSourceDefinition dataSource, Type type, OperationElement operation)
        {
            DLLEntryInfo dllEntryInfo = new DLLEntryInfo(operation.Name, dataSource, ExecuteDllOperation_Delegate);
            // The cast requires the matched class to implement IdotNetInterface; the instance
            // created here serves every call of this operation.
            IdotNetInterface iDotNet = (IdotNetInterface)Activator.CreateInstance(type);
            dllEntryInfo.ActivityType = type;
            dllEntryInfo.ClassInstance = iDotNet;
            Type inArgType = iDotNet.InputArgType;
            Type outArgType = iDotNet.OutArgType;

            // A class whose input type is NullRequest has no real input, which is allowed only
            // when the operation is configured with no input argument.
            if (inArgType.FullName.Contains("NullRequest") && !operation.NoInputArg)
            {
                throw new LOBBrokerException(Strings.GetString("STR_LOBBR_ERROR_WITH_INARGUMENT", operation.Name, dataSource.LOBDllPath), ErrorCode.ERROR_WITH_INARGUMENT);
            }
            if (outArgType == null)
            {
                throw new LOBBrokerException(Strings.GetString("STR_LOBBR_ERROR_WITH_OUTARGUMENT", operation.Name, dataSource.LOBDllPath), ErrorCode.ERROR_WITH_OUTARGUMENT);
            }

            // NullRequest is recorded as a null input type, the same way a workflow without an
            // InArgument is recorded.
            dllEntryInfo.InputArgType = inArgType.FullName.Contains("NullRequest") ? null : inArgType;
            dllEntryInfo.OutputArgType = outArgType;
            dllEntryInfo.UsesInputArg = !operation.NoInputArg;
            dllEntryInfo.UsesCanonicalSchemaInputArg = !operation.NoInputArg && operation.CanonicalSchemaInputArg;
            dllEntryInfo.UsesAnyObjectOutputArg = operation.AnyObjectOutputArg;
            dllEntryInfo.ParamsUsed = operation.ParamsUsed;
            dllEntryInfo.classType = ClassType.ClassLibrary;

            _operations.Add(operation.Name, dllEntryInfo);
        }

        /// <summary>
        /// Delegate handed to each entry at registration. It ignores the operation context and
        /// dispatches the same way as ExecuteOperation.
        /// </summary>
        internal object ExecuteDllOperation_Delegate(IOperationContext opContext, LOBBrokerOperation opInfo, object requestMessage)
        {
            DLLEntryInfo entryInfo = opInfo as DLLEntryInfo;

            if (entryInfo.classType == ClassType.Workflow)
                return ExecuteWorkFlowInstance(entryInfo, requestMessage);

            return ExecuteTypeInstance(entryInfo, requestMessage);
        }

        private object ExecuteTypeInstance(DLLEntryInfo entryInfo, object request)
        {
            if (_configSettings.TracingOn)
            {
                _configSettings.LogTrace(entryInfo.DataSource.Name, nameof(DllInterface), string.Empty, LOG_EXECUTING_OPERATION, entryInfo.Name);
            }

            object result = null;
            object response = null;

            // The shared instance receives this broker's settings with each request. A null result
            // is treated as a missing response and raised as an error.
            result = ((IdotNetInterface)entryInfo.ClassInstance).Execute(request, _configSettings);

            if (result != null)
            {
                response = result;
            }
            else
            {
                throw new LOBBrokerException(Strings.GetString("STR_LOBBR_ERROR_MESSAGE_RESPONSE") +
                    Strings.GetString("STR_LOBBR_ERROR_WITH_OUTARGUMENT"), ErrorCode.ERROR_MESSAGE_RESPONSE);
            }

            return response;
        }

        private object ExecuteWorkFlowInstance(DLLEntryInfo entryInfo, object request)
        {
            if (_configSettings.TracingOn)
            {
                _configSettings.LogTrace(entryInfo.DataSource.Name, nameof(DllInterface), string.Empty, LOG_EXECUTING_OPERATION, entryInfo.Name);
            }

            Dictionary<string, object> parameters = new Dictionary<string, object>();
            Activity activity = entryInfo.ClassInstance as Activity;
            IDictionary<string, object> output = null;
            object response = null;

            /* 
             * Add parameters
             */
            if (request != null && entryInfo.InputArgType != null)
            {
                // The request and the settings are added together. When the request is null or the
                // operation has no input type, the activity is invoked with no inputs at all,
                // settings included.
                parameters.Add(entryInfo.InArgName, request);
                // The settings are passed under the argument name ConfigSettings, so the activity
                // receives them only through an argument of that exact name.
                parameters.Add(nameof(ConfigSettings), _configSettings);
            }

            /* Invoke */
            if (parameters.Count > 0)
            {
                // WorkflowInvoker runs the activity to completion on the calling thread and
                // returns its output arguments by name.
                output = WorkflowInvoker.Invoke(activity, parameters);
            }
            else
            {
                output = WorkflowInvoker.Invoke(activity);
            }

            // A missing output dictionary, a missing key and a null value all produce the same
            // response error.
            if (output != null && output.ContainsKey(entryInfo.OutArgName) && output[entryInfo.OutArgName] != null)
            {
                response = output[entryInfo.OutArgName];
            }
            else
            {
                throw new LOBBrokerException(Strings.GetString("STR_LOBBR_ERROR_MESSAGE_RESPONSE") +
                    Strings.GetString("STR_LOBBR_ERROR_WITH_OUTARGUMENT"), ErrorCode.ERROR_MESSAGE_RESPONSE);
            }

            return response;
        }

        /// <summary>
        /// Checks that each listed dependency is present in the GAC. The exception thrown for a
        /// negative answer is itself caught and replaced by an identical one, so a negative answer
        /// and a crash of the check both end as the same missing-dependency error.
        /// </summary>
        private void CheckDllDependencies(string dllName, List<string> dependencies)
        {
            foreach (string dependencyDll in dependencies)
            {
                try
                {
                    if (!GacHelper.DoesAssemblyExistInGac(dependencyDll))
                    {
                        throw new LOBBrokerException(Strings.GetString("STR_LOBBR_ERROR_MISSING_DLLDEPENDENCY", dependencyDll, dllName), ErrorCode.ERROR_MISSING_DLLDEPENDENCY);
                    }
                }
                catch (Exception) //if the check crashes
                {
                    throw new LOBBrokerException(Strings.GetString("STR_LOBBR_ERROR_MISSING_DLLDEPENDENCY", dependencyDll, dllName), ErrorCode.ERROR_MISSING_DLLDEPENDENCY);
                }
            }
        }
    }
}
