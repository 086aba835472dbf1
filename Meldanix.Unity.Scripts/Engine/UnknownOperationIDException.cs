/*
 * Exception raised for a Unity Script operation ID that cannot be found, and classed as a
 * configuration error. The ID is kept as a LongID and exposed as a long. It is written into the
 * message text at construction. It also travels through serialization under one fixed key:
 * GetObjectData writes it as a long and the protected constructor reads it back as a long. Both
 * sides must keep the same key and the same long form.
 */
using Meldanix.Unity.Scripts.Utilities;
using Meldanix.Unity.Scripts.Common;
using Meldanix.Unity.Scripts.Runtime.EventExecutors;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.BarcodeRecognition;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Core;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Document;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.DocumentComposition;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.ECommerce;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.EnterpriseIntegrationServer;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Indexing;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Scanning;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.UnityForm;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.WorkView;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow.Approvals;
using System;
using Meldanix.Unity.Scripts.Runtime;

namespace Meldanix.Unity.Scripts.Engine
{
    [Serializable]
    internal class UnknownOperationIDException : InvalidConfigurationException
    {
        /// <summary>
        /// Both GetObjectData and the deserializing constructor use this key. If it changes, data
        /// stored under the previous key can no longer be read.
        /// </summary>
        private const string OperationIDSerializationKey = "OperationID";
        private readonly LongID _operationID;
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            // The ID is stored as a long here and read back as a long in the protected
            // constructor, then converted to LongID, so the two types must stay convertible.
            info.AddValue(OperationIDSerializationKey, OperationID);
            base.GetObjectData(info, context);
        }
        public long OperationID => (long)_operationID;
        /// <summary>
        /// The ID is cast to long for the message before the body stores the field, because base
        /// constructor arguments are evaluated before the body runs.
        /// </summary>
        public UnknownOperationIDException(LongID id) : base(CreateMessage((long)id))
        {
            _operationID = id;
        }
        public UnknownOperationIDException(LongID id, Exception innerException) : base(CreateMessage((long)id), innerException)
        {
            _operationID = id;
        }
        protected UnknownOperationIDException(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // GetInt64 must read the same key that GetObjectData wrote.
            _operationID = (LongID)info.GetInt64(OperationIDSerializationKey);
        }
        /// <summary>
        /// Static because it is called inside base(...) arguments, where instance members cannot be
        /// used. For ID 42 it returns "Failed to find Unity Script operation ID '42'.", formatted
        /// with the current culture.
        /// </summary>
        private static string CreateMessage(long operationID)
        {
            string id = operationID.ToString(System.Globalization.CultureInfo.CurrentCulture);
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                "Failed to find Unity Script operation ID '{0}'.", id);
        }
    }
}
