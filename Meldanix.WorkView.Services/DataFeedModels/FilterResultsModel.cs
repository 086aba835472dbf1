/*
 * Serializable result of running a filter. It holds the context object, class and filter ids and
 * the result rows. It can also hold the filter configuration, the operations and an exception.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    [DataContract]
    public class FilterResultsModel
    {
        [DataMember(EmitDefaultValue = false, Name = "objectId")]
        public string ObjectId { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "classId")]
        public string ClassId { get; set; }

        [DataMember(Name = "filterId")]
        public string FilterId { get; set; }

        /// <summary>
        /// Each row is a dictionary from a string key to a value. The list is always written, even
        /// when null.
        /// </summary>
        [DataMember(Name = "results")]
        public List<Dictionary<string, object>> Results { get; set; }

        /// <summary>
        /// Left out of the output while null, as are Operations and Exception.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "filterConfiguration")]
        public FilterDefinitionModel FilterConfiguration { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "operations")]
        public IDictionary<string, OperationDefinitionModel> Operations { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "exception")]
        public ExceptionModel Exception { get; set; }
    }
}
