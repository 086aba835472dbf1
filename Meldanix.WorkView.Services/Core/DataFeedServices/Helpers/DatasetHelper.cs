/*
 * Looks up a dataset by ID through the IDataSetProvider, using the session's data source, and
 * reads its values, narrowed to a parent value when one is given. It returns those values as
 * strings in a DatasetModel. A missing dataset or a null value list raises
 * ResourceNotFoundException. An optional search keeps only values that begin with the search text,
 * ignoring case.
 */
using System.Linq;
using Meldanix.OWIN.Core.Diagnostics;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services.DataFeedModels;

namespace Meldanix.WorkView.Services.Core.DataFeedServices.Helpers
{
    public class DatasetHelper
    {
        /// <summary>
        /// Gets the values for a selector or offline selector dataset.
        /// </summary>
        /// <param name="session">The session to use</param>
        /// <param name="datasetId">The dataset ID</param>
        /// <param name="search">The search filter if it exists</param>
        /// <param name="parentValue">The parent value if it exists</param>
        /// <returns>A list of dataset values</returns>
        internal static DatasetModel GetDatasetValues(Meldanix.Core.Session session, long datasetId, string search = null, string parentValue = null)
        {
            var datasetProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IDataSetProvider>();
            var dataset = datasetProvider.FromID(session.DataSourceName, datasetId);

            if (dataset == null)
            {
                throw new ResourceNotFoundException();
            }

            Meldanix.ICoreObjectList<Meldanix.WorkView.IDataSetValue> values = null;

            // An empty parentValue is handled like null, so both load the full value list rather
            // than the children of a parent.
            if (Meldanix.StringUtils.IsNullOrEmpty(parentValue))
            {
                values = dataset.GetDataSetValues();
            }
            else
            {
                values = dataset.GetDataSetValues(parentValue);
            }

            if (values == null)
            {
                throw new ResourceNotFoundException();
            }
            
            var model = new DatasetModel();
            model.DatasetId = datasetId.ToString();

            // Example: search "ab" keeps "Abbey" and "abc" but drops "Cab", because only prefixes
            // match. The Where and Select are deferred, so filtering happens when Values is
            // enumerated.
            if (Meldanix.StringUtils.IsNotNullOrEmpty(search))
            {
                var searched = values.Where(v => v.DataValue.StartsWith(search, System.StringComparison.InvariantCultureIgnoreCase));
                if (searched != null)
                {
                    model.Values = searched.Select(v => v.DataValue);
                }
            }
            else
            {
                model.Values = values.Select(v => v.DataValue);
            }

            return model;
        }
    }
}
