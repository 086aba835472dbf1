/*
 * Carries one operation request through the data feed services. It holds the session, the optional
 * operation and numeric IDs for the current object, class, filter and parent, plus flags and
 * lookup, search and selection inputs. The copy constructor lets a caller start from an existing
 * request and change some properties on the new instance. OperationCreateObjectDTO reads several
 * of these fields to build its create request.
 */
using Meldanix.Core;
using Meldanix.WorkView.Services.DataFeedModels;
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.Services.Core.DataFeedServices.DTOs
{
    public class OperationDTO
    {
        /// <summary>
        /// Copies each property one by one. Reference-typed members such as Session, Operation,
        /// AttributeValues and SelectedObjects end up shared with the source, so mutating the
        /// dictionary through one instance affects the other. The value-typed IDs and flags are
        /// independent copies. A property added to the class must also be assigned here, or copies
        /// will silently lose it.
        /// </summary>
        public OperationDTO(OperationDTO executeOperationDTO)
        {
            this.Session = executeOperationDTO.Session;
            this.Operation = executeOperationDTO.Operation;
            this.ContextObjectId = executeOperationDTO.ContextObjectId;
            this.ContextClassId = executeOperationDTO.ContextClassId;
            this.AttributeValues = executeOperationDTO.AttributeValues;
            this.ContextFilterId = executeOperationDTO.ContextFilterId;
            this.ContextParentObjectId = executeOperationDTO.ContextParentObjectId;
            this.ContextParentClassId = executeOperationDTO.ContextParentClassId;
            this.ContextMobileComponentId = executeOperationDTO.ContextMobileComponentId;
            this.RouteUrl = executeOperationDTO.RouteUrl;
            this.SelectedObjects = executeOperationDTO.SelectedObjects;
            this.IncludeConfiguration = executeOperationDTO.IncludeConfiguration;
            this.PreventTransition = executeOperationDTO.PreventTransition;
            this.LookupDottedAddress = executeOperationDTO.LookupDottedAddress;
            this.LookupValue = executeOperationDTO.LookupValue;
            this.IsTypeahead = executeOperationDTO.IsTypeahead;
            this.Search = executeOperationDTO.Search;
            this.ParentValue = executeOperationDTO.ParentValue;
            this.IsAddToList = executeOperationDTO.IsAddToList;
            this.SavedObject = executeOperationDTO.SavedObject;
            this.NavigateBack = executeOperationDTO.NavigateBack;
        }

        public OperationDTO() { }
        public Session Session { get; set; }
        public IOperation Operation { get; set; }
        /// <summary>
        /// OperationCreateObjectDTO treats 0 in the parent object and parent class IDs as not set
        /// and substitutes the context object and class.
        /// </summary>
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
        public String LookupDottedAddress { get; set; }
        public String LookupValue { get; set; }
        public bool IsTypeahead { get; set; }
        public string Search { get; set; }
        public string ParentValue { get; set; }
        public bool IsAddToList { get; set; }
        public bool SavedObject { get; set; }
        public bool NavigateBack { get; set; }
    }
}
