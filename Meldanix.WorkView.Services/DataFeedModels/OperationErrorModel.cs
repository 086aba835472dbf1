/*
 * Operation result that adds an exception to the id and message of OperationModel. The exception
 * is left out of the output while null.
 */
using System;
using System.Runtime.Serialization;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    [DataContract]
    public class OperationErrorModel : OperationModel
    {
        [DataMember(EmitDefaultValue = false, Name = "exception")]
        public ExceptionModel Exception { get; set; }

        public OperationErrorModel(string id, string message) : base(id, message)
        {
        }
    }
}
