/*
 * Forwards user-defined dataset reads and writes to UnityFormDataAccess. Each method builds a
 * fresh data access object from the session's data source name, so the only state kept between
 * calls is the session given at construction.
 */
using System.Collections.Generic;

using Meldanix.Common.Forms;
using Meldanix.Core.Forms.Data;
using Meldanix.Core;

namespace Meldanix.Core.Forms {
    public class FormUserDefinedDatasetRepository {
        private Session _session;

        public FormUserDefinedDatasetRepository(Session session) {
            _session = session;
        }

        public IList<UFUserDataset> GetAvailableDatasets() {
            UnityFormDataAccess dataAccess = new UnityFormDataAccess(_session.DataSourceName);
            return dataAccess.GetAvailableCustomDatasets();
        }

        /// <summary>
        /// The two flags act independently. With both false nothing is written. With both true the
        /// name is written before the values. Each argument is ignored when its flag is false.
        /// </summary>
        public void UpdateExistingDataset(long datasetnum, IList<string> values, string datasetname, bool updateName, bool updateValues) {
            UnityFormDataAccess dataAccess = new UnityFormDataAccess(_session.DataSourceName);
            if(updateName) {
                dataAccess.UpdateExistingDatasetName(datasetnum, datasetname);
            }
            if(updateValues) {
                dataAccess.UpdateExistingDatasetValues(datasetnum, values);
            }
        }

        public long CreateDatasetAndDatasetValues(string datasetname, IList<string> values) {
            UnityFormDataAccess dataAccess = new UnityFormDataAccess(_session.DataSourceName);
            return dataAccess.CreateNewDataset(datasetname, values);
        }
    }
}
