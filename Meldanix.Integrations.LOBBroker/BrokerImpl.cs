/*
 * Builds and runs the operation table for one data source. Initialize fills a name-keyed table in
 * a fixed order: four metadata operations, then operations from an operation-set DLL when the
 * definition names an ApiType, then each data source operation whose DllOpName is not yet a key,
 * flagged as external. Each loaded operation set then post-processes the finished table. Callers
 * resolve an operation by name and run it through PerformXmlOperation, which converts XML strings,
 * or PerformObjectOperation, which passes objects through; both log external and cache operations
 * first.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Integrations.LOBBroker
{
    internal class BrokerImpl
    {
        internal const string LOG_BEGIN_INITIALIZE = "LOB Broker Initialization started for Data Source '{0}'...";
        internal const string LOG_END_INITIALIZE = "...LOB Broker Initialization ended for Data Source '{0}'";

        ConfigSettings _settings;
        IDataSource _dataSource;
        LOBBrokerOperationDictionary _operations = new LOBBrokerOperationDictionary();
        /// <summary>
        /// Loaded operation sets, kept so that each one can run PostInitializeOperations after the
        /// whole table exists.
        /// </summary>
        Dictionary<string, IOperationSet> _opSets = new Dictionary<string, IOperationSet>(); 

        internal BrokerImpl(ConfigSettings settings)
        {
            _settings = settings;
        }

        /// <summary>
        /// Registers op under name. When the data source has an operation with the same Name, that
        /// operation is linked as ProxyOp, which GetOperationMetadata_Delegate needs to forward
        /// requests. This reads _dataSource, so it works only once Initialize has assigned it.
        /// </summary>
        internal void AddOperation(string name, LOBBrokerOperation op)
        {
            LOBBrokerOperation opBrokerOp = null;
            if (_dataSource.GetOperations().TryGetValue(op.Name, out opBrokerOp) && null != opBrokerOp)
            {
                op.ProxyOp = opBrokerOp;
            }
            _operations.Add(name, op);
        }

        /// <summary>
        /// Binds this broker to dataSource and builds its operation table. A second call throws
        /// ERRC_EC_BROKER_REINIT because _dataSource is already set. _dataSource is assigned first
        /// because AddOperation and InitializeBaseOperations read it.
        /// </summary>
        internal virtual void Initialize(IDataSource dataSource)
        {
            if (null != _dataSource)
            {
                throw new LOBBrokerException(Strings.GetString("STR_LOBBR_ERROR_RE_INITIALIZE"), ErrorCode.ERRC_EC_BROKER_REINIT);
            }
            _dataSource = dataSource;
            try
            {
                _settings.LogTrace(dataSource.Name, "Initialize", "", string.Format(LOG_BEGIN_INITIALIZE, dataSource.Name));

                InitializeBaseOperations();

                if (false == string.IsNullOrWhiteSpace(dataSource.Definition.ApiType))
                {
                    IOperationSet opSet = Utilities.CreateInstanceFromDLL<IOperationSet>(dataSource.Definition.ApiType, dataSource.Definition.ApiDllPath);
                    if (null != opSet)
                    {
                        opSet.Initialize(dataSource, _settings);
                        foreach (var op in opSet.Operations)
                        {
                            AddOperation(op.Key, op.Value);
                        }
                        _opSets.Add("AccountsPayableAPI", opSet);
                    }
                }


                // A data source operation is added under its own Name only if its DllOpName is not
                // already a key. The ExternalOp flag makes LogExternalOperation log it.
                foreach (var op in dataSource.GetOperations().Values)
                {
                    LOBBrokerOperation lobOp = null;
                    if (!_operations.TryGetValue(op.DllOpName, out lobOp))
                    {
                        op.ExternalOp = true;
                        _operations.Add(op.Name, op);
                    }
                }

                foreach (var opSet in _opSets)
                {
                    opSet.Value.PostInitializeOperations(_operations);
                }

                _settings.LogTrace(_dataSource.Name, "Initialize", "", string.Format(LOG_END_INITIALIZE, dataSource.Name));
                GC.Collect();
            }
            catch
            {
                // Clearing _dataSource lets a later Initialize call pass the re-initialization
                // check. The exception is then rethrown unchanged.
                _dataSource = null;
                throw;
            }
        }
        
        /// <summary>
        /// Creates the metadata operations, all handled by GetOperationMetadata_Delegate and all
        /// taking a string that names the operation to describe. The two Info operations set
        /// OpInfoType and UsesAnyObjectOutputArg so that an operation's own _infoImpl can answer.
        /// The two Xsd operations set a string OutputArgType instead, so PerformXmlOperation
        /// returns their result text unchanged.
        /// </summary>
        void InitializeBaseOperations()
        {
            LOBBrokerOperation op = new LOBBrokerOperation("GetOperationRequestInfo", _dataSource.Definition, GetOperationMetadata_Delegate);
            op.InputArgType = typeof(string);
            op.UsesInputArg = true;
            op.UsesCanonicalSchemaInputArg = false;
            op.UsesAnyObjectOutputArg = true;
            op.OpInfoType = LOBBrokerOperation.InfoType.Request;
            AddOperation(op.Name, op);

            op = new LOBBrokerOperation("GetOperationResponseInfo", _dataSource.Definition, GetOperationMetadata_Delegate);
            op.InputArgType = typeof(string);
            op.UsesInputArg = true;
            op.UsesCanonicalSchemaInputArg = false;
            op.UsesAnyObjectOutputArg = true;
            op.OpInfoType = LOBBrokerOperation.InfoType.Response;
            AddOperation(op.Name, op);

            op = new LOBBrokerOperation("GetOperationRequestXsd", _dataSource.Definition, GetOperationMetadata_Delegate);
            op.InputArgType = typeof(string);
            op.OutputArgType = typeof(string);
            op.UsesInputArg = true;
            op.UsesCanonicalSchemaInputArg = false;
            op.UsesAnyObjectOutputArg = false;
            AddOperation(op.Name, op);

            op = new LOBBrokerOperation("GetOperationResponseXsd", _dataSource.Definition, GetOperationMetadata_Delegate);
            op.InputArgType = typeof(string);
            op.OutputArgType = typeof(string);
            op.UsesInputArg = true;
            op.UsesCanonicalSchemaInputArg = false;
            op.UsesAnyObjectOutputArg = false;
            AddOperation(op.Name, op);
        }

        /// <summary>
        /// An unknown name throws ERRC_EC_BROKER_BAD_OP instead of returning null, so callers of
        /// this method never receive a null operation.
        /// </summary>
        internal LOBBrokerOperation GetBrokerOperationInfo(string operationID)
        {
            LOBBrokerOperation op = null;
            if (_operations.TryGetValue(operationID, out op))
                return op;

            throw new LOBBrokerException(Strings.GetString("STR_LOBBR_ERROR_UNKNOWN_OPERATION", operationID), ErrorCode.ERRC_EC_BROKER_BAD_OP);
        }

        internal IEnumerable<string> GetOperationList()
        {
            List<string> names = new List<string>();
            foreach (var name in _operations.Keys)
                names.Add(name);
            return names;
        }

        /// <summary>
        /// Runs the GetOperationRequestInfo metadata operation with operationID as the request
        /// text. GetOperationMetadata_Delegate reads that text as the name of the operation to
        /// describe.
        /// </summary>
        internal string GetOperationRequestInfo(IOperationContext opContext, string operationID)
        {
            return PerformXmlOperation(opContext, "GetOperationRequestInfo", operationID);
        }

        /// <summary>
        /// requestObj must be a non-blank operation name, and the metadata operation must have a
        /// ProxyOp. If the metadata operation has a known OpInfoType and the described operation
        /// has an _infoImpl, that delegate answers. For example, a Request-type lookup calls
        /// _infoImpl(context, Request). Otherwise the name is sent to the data source's matching
        /// operation, and an unknown name throws from GetBrokerOperationInfo.
        /// </summary>
        object GetOperationMetadata_Delegate(IOperationContext opContext, LOBBrokerOperation opInfo, object requestObj)
        {
            string operationName = requestObj as string;
            if (string.IsNullOrWhiteSpace(operationName))
            {
                throw new LOBBrokerException(Strings.GetString("STR_LOBBR_ERROR_INVALID_OPERATION"), ErrorCode.ERRC_BASE_GENERAL_ERROR);
            }
            if (null == opInfo.ProxyOp)
            {
                throw new LOBBrokerException(Strings.GetString("STR_LOBBR_ERROR_INTERNAL_PROXY_OP"), ErrorCode.ERRC_BASE_INTERNAL_ERROR);
            }

            LOBBrokerOperation operationInfo = GetBrokerOperationInfo(operationName);
            if (opInfo.OpInfoType != LOBBrokerOperation.InfoType.Unknown && null != operationInfo._infoImpl)
            {
                return operationInfo._infoImpl(opContext, opInfo.OpInfoType);
            }
            return _dataSource.ExecuteOperation(opInfo.ProxyOp, operationName);
        }

        
        internal string GetOperationResponseInfo(IOperationContext opContext, string operationID)
        {
            return PerformXmlOperation(opContext, "GetOperationResponseInfo", operationID);
        }

        internal Type GetOperationRequestType(string operationID)
        {
            LOBBrokerOperation opInfo = GetBrokerOperationInfo(operationID);
            return opInfo.InputArgType;
        }

        internal Type GetOperationResponseType(string operationID)
        {
            LOBBrokerOperation opInfo = GetBrokerOperationInfo(operationID);
            return opInfo.OutputArgType;
        }

        /// <summary>
        /// For canonical-schema operations, the XML is deserialized to InputArgType, a blank
        /// request throws, and the result is serialized with OutputArgType. For all other
        /// operations, the raw text is passed in and a null result throws. A string OutputArgType
        /// returns the result directly, and any other result is serialized using its runtime type.
        /// </summary>
        internal string PerformXmlOperation(IOperationContext opContext, string operationID, string requestXml)
        {
            LOBBrokerOperation opInfo = GetBrokerOperationInfo(operationID);
            object returnObj = null;
            if (opInfo.UsesCanonicalSchemaInputArg)
            {
                object opRequestObj = null;
                if (false == string.IsNullOrWhiteSpace(requestXml))
                    opRequestObj = Utilities.ConvertXmlToObject(requestXml, opInfo.InputArgType);
                else
                    throw new LOBBrokerException(Strings.GetString("STR_LOBBR_ERROR_EMPTY_INPUT_REQUEST"), ErrorCode.ERRC_BASE_EMPTY_ARGUMENT);
                LogExternalOperation(opContext, opInfo, opRequestObj);
                returnObj = opInfo.PerformOperation(opContext, opRequestObj);
                return Utilities.ConvertObjectToXml(returnObj, opInfo.OutputArgType);
            }
            else
            {
                LogExternalOperation(opContext, opInfo, requestXml);
                returnObj = opInfo.PerformOperation(opContext, requestXml);
                if (null == returnObj)
                    throw new LOBBrokerException(Strings.GetString($"STR_LOBBR_LOGX_ERR_OPERATION_RESULT", opInfo.Name), LOBBrokerCommon.CommonConstants.ERR_GENERAL_ERROR);

                // The as cast yields null if the operation returned something other than a string.
                if (opInfo.OutputArgType == typeof(string))
                    return (returnObj as string);
                else
                    return Utilities.ConvertObjectToXml(returnObj, returnObj.GetType());
            }
        }

        internal object PerformObjectOperation(IOperationContext opContext, string operationID, object requestMessage)
        {
            LOBBrokerOperation opInfo = GetBrokerOperationInfo(operationID);
            LogExternalOperation(opContext, opInfo, requestMessage);
            return opInfo.PerformOperation(opContext, requestMessage);
        }

        /// <summary>
        /// Logs only when a context is given and the operation is external or a cache operation.
        /// The operation's set logs first, if it has one. If the context is still not marked as
        /// logged, a generic add-on entry is written. Any logging exception is reported through
        /// LogLoggingFailure and swallowed, so the operation still runs.
        /// </summary>
        void LogExternalOperation(IOperationContext opContext, LOBBrokerOperation opInfo, object requestObject)
        {
            if (null != opContext)
            {
                if (opInfo.ExternalOp || opInfo.CacheOp)
                {
                    try
                    {
                        opInfo.OperationSet?.LogOperation(opContext, opInfo, requestObject);
                        if (!opContext.WasLogged)
                        {
                            opContext.LogAddOnOperation(opInfo.Name);
                        }
                    }
                    catch (Exception log_ex)
                    {
                        opContext.LogLoggingFailure(opInfo.Name, log_ex.Message);
                    }
                }
            }
        }
    }
}
