/*
 * Contract for fetching a dataset's values by id, narrowed by a search string and a parent value.
 */
using System.Threading.Tasks;

using Meldanix.WorkView.Services.DataFeedModels;

namespace Meldanix.WorkView.Services.DataFeedServices
{
    public interface IDatasetService
    {
        Task<DatasetModel> FetchValues(string id, string search, string parentValue);
    }
}
