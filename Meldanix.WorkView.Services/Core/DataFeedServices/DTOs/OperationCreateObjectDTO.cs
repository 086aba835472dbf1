/*
 * Builds the request for creating an object out of a general OperationDTO. The second constructor
 * turns the source's numeric context IDs into strings and uses the current context as the parent
 * when no parent is given. The parameterless constructor leaves every property at its default for
 * callers that set fields directly.
 */
using Meldanix.Core;
using Meldanix.WorkView.Services.DataFeedModels;
using System.Collections.Generic;

namespace Meldanix.WorkView.Services.Core.DataFeedServices.DTOs
{
    public class OperationCreateObjectDTO
    {
        public Session Session { get; set; }
        public string ContextClassId { get; set; }
        public IDictionary<string, AttributeValueModel> AttributeValues { get; set; }
        public string FilterId { get; set; }
        public string MobileComponentId { get; set; }
        public string ContextParentObjectId { get; set; }
        public string ContextParentClassId { get; set; }
        public string OperationId { get; set; }
        public string ContextMobileComponentId { get; set; }

        public OperationCreateObjectDTO() { }

        public OperationCreateObjectDTO(OperationDTO executeOperationDTO, string mobileComponentId)
        {
            this.Session = executeOperationDTO.Session;
            // The class to create comes from the operation's Value only when an operation is
            // present and its Property is CreateObject. With no operation, or any other property,
            // it falls back to the context class ID.
            this.ContextClassId = executeOperationDTO.Operation == null ? executeOperationDTO.ContextClassId.ToString() : executeOperationDTO.Operation.Property == OperationProperty.CreateObject ? executeOperationDTO.Operation.Value : executeOperationDTO.ContextClassId.ToString();
            // The attribute dictionary is the same instance as the source's, so entries changed
            // through either object are seen by both.
            this.AttributeValues = executeOperationDTO.AttributeValues;
            this.FilterId = executeOperationDTO.ContextFilterId.ToString();
            this.MobileComponentId = mobileComponentId;
            // A parent ID of 0 counts as not given, so the current context object and class stand
            // in as the parent. For example, ContextParentObjectId 0 with ContextObjectId 42
            // yields "42".
            this.ContextParentObjectId = executeOperationDTO.ContextParentObjectId == 0 ? executeOperationDTO.ContextObjectId.ToString() : executeOperationDTO.ContextParentObjectId.ToString();
            this.ContextParentClassId = executeOperationDTO.ContextParentClassId == 0 ? executeOperationDTO.ContextClassId.ToString() : executeOperationDTO.ContextParentClassId.ToString();
            // With no operation the ID becomes the string "0" rather than null.
            this.OperationId = executeOperationDTO.Operation == null ? "0" : executeOperationDTO.Operation.ID.ToString();
            this.ContextMobileComponentId = executeOperationDTO.ContextMobileComponentId;
        }
    }
}
