/*
 * Contract for object operations keyed by string ids. It runs a filter in an object's context,
 * reads, saves, creates and deletes objects, and runs any operation by id. Results are typed as
 * object, so each implementation chooses the model it returns.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

using Meldanix.WorkView.Services.DataFeedModels;
using Meldanix.Core;

namespace Meldanix.WorkView.Services.DataFeedServices
{
    public interface IOperationService
    {
        Task<object> ExecuteFilterById(string filterId, string contextObjectId, string contextClassId, bool includeConfiguration = false, List<FilterEntryConstraintAttributeModel> userEntryConstraints = null, bool isAddToList = false);

        Task<object> GetObject(string contextObjectId, string contextClassId);
        Task<object> GetObjectWithNewRelatedObject(string id, string classId, string dottedAddress, string newRelatedObjectId, string newRelatedClassId, IEnumerable<string> attributesIWantBack);

        Task<object> SaveObject(string contextObjectId, string contextClassId, IDictionary<string, AttributeValueModel> attributeValues);

        Task<object> CreateObject(string contextClassId, IDictionary<string, AttributeValueModel> attributeValues, string contextFilterId, string contextParentObjectId, string contextParentClassId);

        Task<object> DeleteObject(string contextObjectId, string contextClassId);

        /// <summary>
        /// Takes the whole call context as separate parameters. SuppressTransitionOperationModel
        /// has a matching property for each one, where value becomes LookupValue, mobileComponentId
        /// becomes ContextMobileComponentId, and the context ids are longs.
        /// </summary>
        Task<object> ExecuteById(string operationId, string contextObjectId, string contextClassId, IDictionary<string, AttributeValueModel> attributeValues, string contextFilterId, string contextParentObjectId, string contextParentClassId, string routeUrl, IEnumerable<Tuple<string, string>> selectedObjects, bool includeConfiguration, bool preventTransition, string lookupDottedAddress, string value, bool isTypeahead, string parentValue, string search, bool isAddToList, string mobileComponentId);
    }
}
