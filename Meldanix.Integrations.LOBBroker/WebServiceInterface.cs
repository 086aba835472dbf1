/*
 * Data source that runs operations through a WCF relay service. Initialize picks the contract
 * version from the endpoint configuration, loads the schema assembly, asks the relay for its
 * operation list and registers each operation bound to ExecuteWebOperation_Delegate. That delegate
 * turns the request into XML text and sends it over a fresh channel. It turns the reply back into
 * a string or into an object whose type is resolved from the schema assembly. Version 15 returns
 * the reply as a string; version 17 returns it as a stream with a type name.
 */
using System;
using System.Reflection;
using System.Linq;
using System.Collections.Generic;
using System.IO;

namespace Meldanix.Integrations.LOBBroker
{
    class WebServiceInterface : IDataSource
    {
        ConfigSettings _configSettings;
        string _relayEndpointConfigName;
        LOBBrokerOperationDictionary _operations = new LOBBrokerOperationDictionary();
        /// <summary>
        /// Resolves argument and result types by name. It is set by Initialize, so Initialize must
        /// run before any operation executes.
        /// </summary>
        Assembly _schemaAssembly = null;

        ChannelContractHelper _channelMgr;

        internal WebServiceInterface()
        {
        }

        public override LOBBrokerOperationDictionary GetOperations()
        {
            return _operations;
        }

        public override object ExecuteOperation(LOBBrokerOperation opInfo, object requestMessage)
        {
            // Runs without an operation context; BrokerImpl's metadata delegate forwards requests
            // through here.
            return ExecuteWebOperation_Delegate(null, opInfo, requestMessage);
        }

        // private  / helper functions
        internal void Initialize(DataSourceDefinition dataSource, ConfigSettings configSettings)
        {
            _configSettings = configSettings;
            _relayEndpointConfigName = dataSource.LOBRelayEndpoint;
            _channelMgr = new ChannelContractHelper(_relayEndpointConfigName);
            // The path is combined with the executing assembly's base directory. Path.Combine
            // returns a rooted SchemaDLLPath unchanged.
            _schemaAssembly = Assembly.LoadFrom(Path.Combine(Utilities.GetExecutingAssemblyBasePath(), dataSource.SchemaDLLPath));

            IEnumerable<LOBBrokerRelayWebOperation_v15> operations = null;
            // Both contracts return the same operation record type. The channel is closed in
            // finally even if GetOperations throws.
            if (_channelMgr.Is17Contract) 
            {
                var channel = _channelMgr.Create17Channel();
                try
                {
                    operations = channel.GetOperations();
                    _configSettings.LogTrace(dataSource.Name, "Initialize", "", "Connected to relay service using contract version 17.");
                }
                finally
                {
                    _channelMgr.CloseChannel(channel);
                }
            }
            else if (_channelMgr.Is15Contract) 
            {
                var channel = _channelMgr.Create15Channel();
                if (channel != null)
                {
                    try
                    {
                        operations = channel.GetOperations();
                        _configSettings.LogTrace(dataSource.Name, "Initialize", "", "Connected to relay service using contract version 15.");
                    }
                    finally
                    {
                        _channelMgr.CloseChannel(channel);
                    }
                }
            }

            // If no list was returned, this data source has no operations.
            if (operations != null)
            {
                foreach (var op in operations)
                {
                    // Each relay operation becomes a broker operation whose input and output types
                    // are looked up by name in the schema assembly.
                    LOBBrokerOperation opInfo = new LOBBrokerOperation(op.Name, dataSource, ExecuteWebOperation_Delegate);
                    opInfo.InputArgType = Utilities.GetLOBBrokerType(op.InputArgType, _schemaAssembly);
                    opInfo.OutputArgType = Utilities.GetLOBBrokerType(op.OutputArgType, _schemaAssembly);
                    opInfo.ParamsUsed = op.ParamsUsed.ToList();
                    opInfo.UsesAnyObjectOutputArg = op.UsesAnyObjectOutputArg;
                    opInfo.UsesCanonicalSchemaInputArg = op.UsesCanonicalSchemaInputArg;
                    opInfo.UsesInputArg = op.UsesInputArg;

                    _operations.Add(op.Name, opInfo);
                }
            }
        }

        /// <summary>
        /// Canonical-schema operations serialize requestMessage with InputArgType. For other
        /// operations, a string is sent as is and anything else becomes an empty string; for
        /// example, an int request is sent as "".
        /// </summary>
        internal object ExecuteWebOperation_Delegate(IOperationContext opContext, LOBBrokerOperation opInfo, object requestMessage)
        {
            string opRequestXml = requestMessage as string;
            if (opInfo.UsesCanonicalSchemaInputArg)
            {
                opRequestXml = Utilities.ConvertObjectToXml(requestMessage, opInfo.InputArgType);
            }
            else if (null == opRequestXml)
            {
                opRequestXml = string.Empty;
            }

            MessageInfo messageInfo = null;
            string opResultXml = null;
            if (_channelMgr.Is15Contract)
            {
                var channel = _channelMgr.Create15Channel();
                try
                {
                    // The checksum is sent empty, and the returned checksum is discarded.
                    string lastCheckSum = string.Empty;
                    string newCheckSum = string.Empty;

                    opResultXml = channel.ExecuteOperation(opInfo.Name, opRequestXml, lastCheckSum, out newCheckSum);
                }
                finally
                {
                    _channelMgr.CloseChannel(channel);
                }
            }
            else if(_channelMgr.Is17Contract)
            {
                var channel = _channelMgr.Create17Channel();
                try
                {
                    OperationRequest request = new OperationRequest();
                    request.opName = opInfo.Name;
                    request.requestMessage = opRequestXml;
                    request.lastChecksum = string.Empty;
                    messageInfo = channel.ExecuteStreamedOperation(request);
                }
                finally
                {
                    _channelMgr.CloseChannel(channel);
                }
            }


            // The contract flags are tested again because only one of opResultXml and messageInfo
            // was filled above.
            if (_channelMgr.Is15Contract)
            {
                if (string.IsNullOrWhiteSpace(opResultXml))
                    throw new LOBBrokerException(Strings.GetString($"STR_LOBBR_LOGX_ERR_OPERATION_RESULT", opInfo.Name), LOBBrokerCommon.CommonConstants.ERR_GENERAL_ERROR);

                // A string OutputArgType returns the raw reply. For any-object outputs, the type
                // is read from the reply XML itself, and a type that cannot be resolved throws.
                if (opInfo.OutputArgType == typeof(string))
                    return opResultXml;

                if (opInfo.UsesAnyObjectOutputArg)
                {
                    Type resultType = Utilities.GetLOBBrokerTypeFromResponse(opResultXml, _schemaAssembly);
                    if (default(Type) == resultType)
                        throw new LOBBrokerException(Strings.GetString($"STR_LOBBR_LOGX_ERR_OPERATION_RESULT", opInfo.Name), LOBBrokerCommon.CommonConstants.ERR_GENERAL_ERROR);

                    return Utilities.ConvertXmlToObject(opResultXml, resultType);
                }
                return Utilities.ConvertXmlToObject(opResultXml, opInfo.OutputArgType);
            }
            else if(_channelMgr.Is17Contract)
            {
                if (null == messageInfo || null == messageInfo.MessageStream)
                    throw new LOBBrokerException(Strings.GetString($"STR_LOBBR_LOGX_ERR_OPERATION_RESULT", opInfo.Name), LOBBrokerCommon.CommonConstants.ERR_GENERAL_ERROR);

                if (opInfo.OutputArgType == typeof(string))
                    return Utilities.GenerateStringFromStream(messageInfo.MessageStream);

                if (opInfo.UsesAnyObjectOutputArg)
                {
                    // For version 17, the result type comes from the ObjectType name sent with the
                    // stream, not from the XML.
                    Type object_type = Utilities.GetLOBBrokerType(messageInfo.ObjectType, _schemaAssembly);
                    if (default(Type) == object_type)
                        throw new LOBBrokerException(Strings.GetString($"STR_LOBBR_LOGX_ERR_OPERATION_RESULT", opInfo.Name), LOBBrokerCommon.CommonConstants.ERR_GENERAL_ERROR);

                    return Utilities.ReadXmlStreamToObject(messageInfo.MessageStream, object_type);
                }
                return Utilities.ReadXmlStreamToObject(messageInfo.MessageStream, opInfo.OutputArgType);

            }

            // Reached only when neither contract flag is set.
            throw new LOBBrokerException($"Invalid response from relay service for operation {opInfo.Name}", LOBBrokerCommon.CommonConstants.ERR_GENERAL_ERROR);
        }

    }
}
