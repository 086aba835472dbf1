/*
 * Holds the settings of the LOB broker operation action as typed properties and converts them to
 * and from a task configuration store. ReadOverride copies each key that the reader finds into its
 * property, and a key that is missing leaves its property unchanged. WriteOverride writes every
 * property back, attaching an IDType to the three ID-valued settings and turning null strings into
 * empty strings. Every setter goes through SetField from TaskConfigurationBase instead of
 * assigning the field directly. The keys come from Common, the same class the report and
 * default-setting services use.
 */
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallLOBBrokerOperation
{
    public class Configuration : TaskConfigurationBase
    {
        private long _requestMsgItemTypeID;
        private long _responseMsgItemTypeID;
        /// <summary>
        /// Despite the PropName suffix, this holds the numeric ID of an item: ReadOverride fills it
        /// from an IItemID and WriteOverride writes it with IDType.SchDev.
        /// </summary>
        private long _lobbServerUriPropName;
        private string _lobbDatasourcePropName;
        private string _lobbOperationPropName;
        private string _errorMsgPropName;
        private string _statusPropName;
        /// <summary>
        /// Stored as a long. A new instance starts at 0, the same value ConfigurationService writes
        /// as the default.
        /// </summary>
        private long _retryCount;
        private string _rcvContainerItemName;
        private bool _setMsgActive;

        public Configuration()
        {

        }

        public long MessageItemTypeIDRequest
        {
            get { return _requestMsgItemTypeID; }
            set { SetField(ref _requestMsgItemTypeID, value); }
        }

        public long MessageItemTypeIDResponse
        {
            get { return _responseMsgItemTypeID; }
            set { SetField(ref _responseMsgItemTypeID, value); }
        }

        public long LOBBrokerServerUriPropName
        {
            get { return _lobbServerUriPropName; }
            set { SetField(ref _lobbServerUriPropName, value); }
        }

        public string LOBBrokerDataSourceNamePropName
        {
            get { return _lobbDatasourcePropName; }
            set { SetField(ref _lobbDatasourcePropName, value); }
        }
        public string LOBBrokerOperationNamePropName
        {
            get { return _lobbOperationPropName; }
            set { SetField(ref _lobbOperationPropName, value); }
        }

        public string ErrorMessagePropName
        {
            get { return _errorMsgPropName; }
            set { SetField(ref _errorMsgPropName, value); }
        }

        public string StatusPropName
        {
            get { return _statusPropName; }
            set { SetField(ref _statusPropName, value); }
        }

        public long RetryCount
        {
            get { return _retryCount; }
            set { SetField(ref _retryCount, value); }
        }

        public string ReceiveContainerItemName
        {
            get { return _rcvContainerItemName; }
            set { SetField(ref _rcvContainerItemName, value); }
        }

        public bool ReceivedContainerItemActive
        {
            get { return _setMsgActive; }
            set { SetField(ref _setMsgActive, value); }
        }

        /// <summary>
        /// Every key is optional: when a key is absent, its property keeps its current value, which
        /// on a new instance is 0, null or false.
        /// </summary>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));
            // Only the numeric ID of each IItemID is kept. The ID type is not stored in the
            // property; WriteOverride supplies it again when writing.
            if (reader.TryGetValue(Common.MessageItemTypeIDRequest, out IItemID itemTypeRequest))
            {
                MessageItemTypeIDRequest = itemTypeRequest.ID;
            }
            if (reader.TryGetValue(Common.MessageItemTypeIDResponse, out IItemID itemTypeResponse))
            {
                MessageItemTypeIDResponse = itemTypeResponse.ID;
            }
            if (reader.TryGetValue(Common.LOBBrokerServerUriPropName, out IItemID lobbroker_uri))
            {
                LOBBrokerServerUriPropName = lobbroker_uri.ID;
            }
            if (reader.TryGetValue(Common.LOBBrokerDataSourceNamePropName, out string dsname))
            {
                LOBBrokerDataSourceNamePropName = dsname;
            }
            if (reader.TryGetValue(Common.LOBBrokerOperationNamePropName, out string opname))
            {
                LOBBrokerOperationNamePropName = opname;
            }
            if (reader.TryGetValue(Common.Status, out string status))
            {
                StatusPropName = status;
            }
            if(reader.TryGetValue(Common.ErrorMessagePropName, out string errMsg))
            {
                ErrorMessagePropName = errMsg;
            }
            if (reader.TryGetValue(Common.ReceiveContainerItemName, out string receiveContainerName))
            {
                ReceiveContainerItemName = receiveContainerName;
            }
            // Read as a bool, matching the false default that ConfigurationService writes for this
            // key.
            if (reader.TryGetValue(Common.ReceivedContainerItemActive, out bool active))
            {
                ReceivedContainerItemActive = active;
            }
            if (reader.TryGetValue(Common.RetryCount, out long retryCount))
            {
                RetryCount = retryCount;
            }
        }

        /// <summary>
        /// Writes all ten settings unconditionally, so a read followed by a write emits every key,
        /// even those that were missing when read.
        /// </summary>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));
            // ID-valued settings are written together with an IDType: MessageItemTypeId for the
            // two message item type IDs and SchDev for the broker server setting.
            writer.Set(Common.MessageItemTypeIDRequest, Meldanix.Workflow.IDType.MessageItemTypeId, MessageItemTypeIDRequest);
            writer.Set(Common.MessageItemTypeIDResponse, Meldanix.Workflow.IDType.MessageItemTypeId, MessageItemTypeIDResponse);
            writer.Set(Common.LOBBrokerServerUriPropName, Meldanix.Workflow.IDType.SchDev, LOBBrokerServerUriPropName);
            // A string property that was never set is written as String.Empty rather than null.
            // For example, an unset data source name is stored as an empty string.
            writer.Set(Common.LOBBrokerDataSourceNamePropName, LOBBrokerDataSourceNamePropName ?? String.Empty);
            writer.Set(Common.LOBBrokerOperationNamePropName, LOBBrokerOperationNamePropName ?? String.Empty);
            writer.Set(Common.Status, StatusPropName ?? String.Empty);
            writer.Set(Common.ErrorMessagePropName, ErrorMessagePropName ?? String.Empty);
            writer.Set(Common.RetryCount, RetryCount);
            writer.Set(Common.ReceiveContainerItemName, ReceiveContainerItemName ?? String.Empty);
            writer.Set(Common.ReceivedContainerItemActive, ReceivedContainerItemActive);
        }
    }
}
