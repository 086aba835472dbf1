using FenteLor;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// The members of DataSetValueService that its callers use.
    /// </summary>
    public interface IDataSetValueService
    {
        IDataSetValue CreateInstance(string dataSourceName, long id, string value, long dataSetId, long sequenceId);
    }
}
