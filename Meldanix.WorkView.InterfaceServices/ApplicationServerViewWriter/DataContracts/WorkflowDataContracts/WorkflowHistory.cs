/*
 * Turns workflow history entries held in an ElementList into JSON. WorkflowHistory holds the six
 * string fields of one entry. The static constructor of WorkflowHistorySerializer builds, once per
 * application domain, an element serializer and a deserializer that name those same six
 * properties, and wraps both in a SerializationHelper. ToJSON passes the list and that helper to
 * WVModelBase.CreateFromElementList to get typed entries, then serializes them with
 * JavaScriptSerializer.
 */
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
    public class WorkflowHistory : DataContractBase
    {
        public string LifeCycle { get; set; }
        public string Queue { get; set; }
        public string EntryUserName { get; set; }
        public string EntryDate { get; set; }
        public string ExitUserName { get; set; }
        public string ExitDate { get; set; }
    }

    public class WorkflowHistorySerializer
    {
        #region Private Fields
        internal static SerializationHelper<WorkflowHistory> _serializationHelper;
        private static readonly ElementSerializer<WorkflowHistory> _serializer;
        private static readonly ElementDeserializer<WorkflowHistory> _deserializer;
        #endregion

        #region Static Constructors
        /// <summary>
        /// The helper is created last because it takes both the serializer and the deserializer,
        /// which must already be built.
        /// </summary>
        static WorkflowHistorySerializer()
        {
            _serializer = BuildSerializer<WorkflowHistory>().CreateSerializer();
            _deserializer = BuildDeserializer<WorkflowHistory>();

            _serializationHelper = new SerializationHelper<WorkflowHistory>(_serializer, _deserializer);
        }
        #endregion

        #region Protected Methods
        protected static ElementDeserializer<WorkflowHistory> BuildDeserializer<T>() where T : WorkflowHistory
        {
            // Lists the same six property names, in the same order, as BuildSerializer; a property
            // added to the class must be added to both lists.
            return ElementSerializerFactory
                .BuildDeserializer<WorkflowHistory>()
                .SetProperty("LifeCycle")
                .SetProperty("Queue")
                .SetProperty("EntryUserName")
                .SetProperty("EntryDate")
                .SetProperty("ExitUserName")
                .SetProperty("ExitDate")
                .CreateDeserializer();
        }

        /// <summary>
        /// Returns the builder before CreateSerializer is called; the static constructor finishes
        /// it.
        /// </summary>
        protected static IPostAddBase<T> BuildSerializer<T>() where T : WorkflowHistory
        {
            return ElementSerializerFactory
                .BuildSerializer<T>()
                .AddProperty("LifeCycle")
                .AddProperty("Queue")
                .AddProperty("EntryUserName")
                .AddProperty("EntryDate")
                .AddProperty("ExitUserName")
                .AddProperty("ExitDate");
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Wrapper/Interface method for WVListResultSerializer to help abstract serialization/deserialization between multiple WorkView Versions
        /// </summary>
        private static List<WorkflowHistory> createFromElementList(ElementList elementsToReference)
        {
            // The cast throws InvalidCastException if CreateFromElementList returns anything other
            // than a List of WorkflowHistory.
            return (List<WorkflowHistory>)WVModelBase.CreateFromElementList(elementsToReference, _serializationHelper);
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// This method will render an ElementList containing Workflow History results in to JSON to be used in WV 2.0. This is a wrapper method to help abstract serialization/deserialization
        /// between WorkView 1.x and WorkView 2.0
        /// </summary>
        public static string ToJSON(ElementList elementsToReference)
        {
            List<WorkflowHistory> result = WorkflowHistorySerializer.createFromElementList(elementsToReference);
            // MaxJsonLength is raised to int.MaxValue. Without this, a long history would exceed
            // the serializer's default limit and Serialize would throw.
            JavaScriptSerializer jsSerializer = new JavaScriptSerializer() { MaxJsonLength = int.MaxValue };
            return jsSerializer.Serialize(result);
        }
        #endregion
    }
}
