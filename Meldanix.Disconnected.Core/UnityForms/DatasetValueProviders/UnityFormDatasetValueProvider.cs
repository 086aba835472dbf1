/*
 * Reads the stored values of one Unity Form data set from the local data context, sorted by
 * seqnum, and loads them into a list of legacy ufdatasetvalues objects.
 */
using Schema = FenteLor;
using FenteLor;
using Meldanix.Common.Forms;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.Core;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Data;

namespace Meldanix.Disconnected.Core.UnityForms.DatasetValueProviders
{
	internal sealed class UnityFormDatasetValueProvider : UnityFormDatasetValueProviderBase
	{
		public UnityFormDatasetValueProvider(FormField field) : base(field)
		{
		}

        protected override IEnumerable<Schema.ufdatasetvalues> GetDatasetValues(long datasetnum)
        {
            var dataObjList = OnBaseDataContext.Current.UnityFormDataSetValues.Where(value => value.ufdatasetnum == datasetnum);

            // The seqnum sort is applied to the query handed to the loader.
            DataObjectLoader joinLoad = new DataObjectLoader(dataObjList.OrderBy(value => value.seqnum));
            Meldanix.Data.Legacy.DataObjectList<ufdatasetvalues> dataSetValues = new DataObjectList<ufdatasetvalues>();
            dataSetValues.Load(joinLoad);

            return dataSetValues;
        }
    }
}
