/*
 * Turns workflow transaction log entries held in an ElementList into JSON.
 * WorkflowTransactionHistory holds the eight string fields of one entry. The static constructor of
 * WorkflowTransactionHistorySerializer builds, once per application domain, an element serializer
 * and a deserializer for those eight properties, and wraps both in a SerializationHelper. ToJSON
 * passes the list and that helper to WVModelBase.CreateFromElementList to get typed entries, then
 * serializes them with JavaScriptSerializer.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using System.Xml.Serialization;

using Newtonsoft.Json;

using Meldanix.Types;
using Meldanix.Types.Serialization;
using Meldanix.Common.Core.WorkView.Models;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts.WorkflowDataContracts
{
    /// <summary>
    /// All eight fields, including LogDate and LogTime, are strings, so the JSON carries them
    /// exactly as they were read, with no date parsing.
    /// </summary>
    public class WorkflowTransactionHistory : DataContractBase
    {
        public string LifeCycle { get; set; }
        public string Queue { get; set; }
        public string LogDate { get; set; }
        public string LogTime { get; set; }
        public string UserName { get; set; }
        public string Type { get; set; }
        public string Name { get; set; }
        public string Message { get; set; }
    }

    public class WorkflowTransactionHistorySerializer
    {
        #region Private Fields
        internal static SerializationHelper<WorkflowTransactionHistory> _serializationHelper;
        private static readonly ElementSerializer<WorkflowTransactionHistory> _serializer;
        private static readonly ElementDeserializer<WorkflowTransactionHistory> _deserializer;
        #endregion

        #region Static Constructors
        /// <summary>
        /// The helper is created last because it takes both the serializer and the deserializer,
        /// which must already be built.
        /// </summary>
        static WorkflowTransactionHistorySerializer()
        {
            _serializer = BuildSerializer<WorkflowTransactionHistory>().CreateSerializer();
            _deserializer = BuildDeserializer<WorkflowTransactionHistory>();

            _serializationHelper = new SerializationHelper<WorkflowTransactionHistory>(_serializer, _deserializer);
        }
        #endregion

        #region Protected Methods
        protected static ElementDeserializer<WorkflowTransactionHistory> BuildDeserializer<T>() where T : WorkflowTransactionHistory
        {
            // Lists the same eight property names, in the same order, as BuildSerializer; a
            // property added to the class must be added to both lists.
            return ElementSerializerFactory
                .BuildDeserializer<WorkflowTransactionHistory>()
                .SetProperty("LifeCycle")
                .SetProperty("Queue")
                .SetProperty("LogDate")
                .SetProperty("LogTime")
                .SetProperty("UserName")
                .SetProperty("Type")
                .SetProperty("Name")
                .SetProperty("Message")
                .CreateDeserializer();
        }

        protected static IPostAddBase<T> BuildSerializer<T>() where T : WorkflowTransactionHistory
        {
            // Returns the builder before CreateSerializer is called; the static constructor
            // finishes it.
            return ElementSerializerFactory
                .BuildSerializer<T>()
                .AddProperty("LifeCycle")
                .AddProperty("Queue")
                .AddProperty("LogDate")
                .AddProperty("LogTime")
                .AddProperty("UserName")
                .AddProperty("Type")
                .AddProperty("Name")
                .AddProperty("Message");
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Wrapper/Interface method for WVResultSerializer to help abstract serialization/deserialization between multiple WorkView Versions
        /// </summary>
        private static List<WorkflowTransactionHistory> createFromElementList(ElementList elementsToReference)
        {
            // The cast throws InvalidCastException if CreateFromElementList returns anything other
            // than a List of WorkflowTransactionHistory.
            return (List<WorkflowTransactionHistory>)WVModelBase.CreateFromElementList(elementsToReference, _serializationHelper);
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// This method will render an ElementList containing Workflow Transaction History results in to JSON to be used in WV 2.0. This is a wrapper method to help abstract serialization/deserialization
        /// between WorkView 1.x and WorkView 2.0
        /// </summary>
        public static string ToJSON(ElementList elementsToReference)
        {
            List<WorkflowTransactionHistory> result = WorkflowTransactionHistorySerializer.createFromElementList(elementsToReference);
            // MaxJsonLength is raised to int.MaxValue. Without this, a long transaction log would
            // exceed the serializer's default limit and Serialize would throw.
            JavaScriptSerializer jsSerializer = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue };
            return jsSerializer.Serialize(result);
        }
        #endregion
    }
}
