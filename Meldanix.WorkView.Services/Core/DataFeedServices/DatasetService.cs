using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.WorkView.Services.Core.DataFeedServices.Helpers;
using Meldanix.WorkView.Services.DataFeedModels;
using Meldanix.WorkView.Services.DataFeedServices;
using System.Threading.Tasks;
using Meldanix.OWIN.Core.Diagnostics;

namespace Meldanix.WorkView.Services.Core.DataFeedServices
{
    public class DatasetService : IDatasetService
    {
        /// <summary>
        /// Keep the empty constructor called always when a new instance of this class is hit in the Ioc
        /// </summary>
        public DatasetService()
        {

        }

        public async Task<DatasetModel> FetchValues(string datasetId, string search, string parentValue)
        {
            //only use API to hit Database here. Use async/await with a Task threads to keep
            //an application running
            return await Task.Run(() =>
            {
                //get soon to be family session
                Meldanix.Core.Session session = SimpleInjectorExtensions.GetSessionFromPrincipal(System.Threading.Thread.CurrentPrincipal);
                if (session == null) { throw new InvalidSessionException("This session is not valid"); }
                //always need to acquire the license first thing you do
                ServiceProvider.GetRequiredService<Meldanix.WorkView.ILicenseManager>().AcquireLicense(session);

                //validate the properties passed from the client before using API
                long dsId = 0;
                if (!long.TryParse(datasetId, out dsId))
                {
                    throw new ResourceNotFoundException();
                }

                var myDatasetModel = DatasetHelper.GetDatasetValues(session, dsId, search, parentValue);

                return myDatasetModel;
            });
        }
   }
}
