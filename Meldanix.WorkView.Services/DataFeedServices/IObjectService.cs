/*
 * Contract for fetching an object by id and class. It also associates selected objects, each given
 * as a pair of strings, with a context object.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

using Meldanix.WorkView.Services.DataFeedModels;

namespace Meldanix.WorkView.Services.DataFeedServices
{
    public interface IObjectService
    {
        Task<object> FetchById(string id, string classId);
        Task<object> AssociateObjects(string contextObjectId, string contextClassId, IEnumerable<Tuple<string, string>> selectedObjects, string mobileComponentId = "0");
    }
}
