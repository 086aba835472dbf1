/*
 * Base result of running an operation. The string id is always written. Data, message and the
 * saved-object flag are left out at their defaults, so savedObject appears only when true.
 */
using System.Runtime.Serialization;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    [DataContract]
    public class OperationModel
    {
        [DataMember(Name = "operationId")]
        public string OperationId { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "data")]
        public object Data { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "savedObject")]
        public bool SavedObject { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "message")]
        public string Message { get; set; }

        public OperationModel(string id, string message)
        {
            this.OperationId = id;
            this.Message = message;
        }

        /// <summary>
        /// Leaves Message null, so only the id is written unless other members are set.
        /// </summary>
        public OperationModel(string id)
        {
            this.OperationId = id;
        }
    }
}
