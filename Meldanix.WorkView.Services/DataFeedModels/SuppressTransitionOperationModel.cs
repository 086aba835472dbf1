/*
 * Operation result that also carries the whole context of an operation call in memory. That
 * context is the session, the operation, context and parent ids, attribute values, route, selected
 * objects, lookup and search values, and flags. Apart from Session and Operation, these properties
 * match the parameters of IOperationService.ExecuteById.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Meldanix.Core;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    [DataContract]
    public class SuppressTransitionOperationModel : OperationModel
    {
        /// <summary>
        /// None of these properties has DataMember, and a DataContract type serializes only marked
        /// members. So only the inherited OperationModel members reach the output.
        /// </summary>
        public Session Session { get; set; }
        public IOperation Operation { get; set; }
        public long ContextObjectId { get; set; }
        public long ContextClassId { get; set; }
        public IDictionary<string, AttributeValueModel> AttributeValues { get; set; }
        public long ContextFilterId { get; set; }
        public long ContextParentObjectId { get; set; }
        public long ContextParentClassId { get; set; }
        public string ContextMobileComponentId { get; set; }
        public string RouteUrl { get; set; }
        public IEnumerable<Tuple<string, string>> SelectedObjects { get; set; }
        public bool IncludeConfiguration { get; set; }
        public bool PreventTransition { get; set; }
        public string LookupDottedAddress { get; set; }
        public string LookupValue { get; set; }
        public bool IsTypeahead { get; set; }
        public string Search { get; set; }
        public string ParentValue { get; set; }
        public bool IsAddToList { get; set; }
        public bool NavigateBack { get; set; }

        public SuppressTransitionOperationModel(string operationId, string message) : base(operationId, message)
        {
        }
    }
}
