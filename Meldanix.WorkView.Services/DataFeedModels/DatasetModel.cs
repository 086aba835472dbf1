/*
 * Serializable dataset: an id and its string values, the result type of
 * IDatasetService.FetchValues.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    [DataContract]
    public class DatasetModel
    {
        [DataMember(Name = "datasetId")]
        public string DatasetId { get; set; }

        [DataMember(Name = "values")]
        public IEnumerable<string> Values { get; set; }
    }
}
