/*
 * Contract for running, defining and fetching filters by id. Every id is a string.
 * ExecuteFilterById defaults the mobile component, context class and context object ids to "0",
 * while DefineById defaults its mobile component id to "". Results are typed as object.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

using Meldanix.WorkView.Services;
using Meldanix.WorkView.Services.DataFeedModels;

namespace Meldanix.WorkView.Services.DataFeedServices
{
    public interface IFilterService
    {
        Task<object> ExecuteFilterById(string filterId, string routeUrl = "", string mobileComponentId = "0", bool includeConfiguration = false, bool isTypeahead = false, List<FilterEntryConstraintAttributeModel> userEntryConstraints = null, string contextClassId = "0", string contextObjectId = "0", bool isAddToList = false);

        Task<object> DefineById(string filterId, string mobileComponentId = "");

        Task<object> FetchById(string filterId, string contextObjectId, string contextClassId);
    }
}
