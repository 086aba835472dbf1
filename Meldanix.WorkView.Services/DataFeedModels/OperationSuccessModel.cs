/*
 * Successful operation result that adds a route URL, a location and a navigate-back flag, all left
 * out of the output at their defaults. Each constructor fills a different subset of members.
 * Whatever a constructor does not set stays null or false and so does not appear.
 */
using System.Runtime.Serialization;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    [DataContract]
    public class OperationSuccessModel : OperationModel
    {
        [DataMember(EmitDefaultValue = false, Name = "routeUrl")]
        public string RouteUrl { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "location")]
        public string Location { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "navigateBack")]
        public bool NavigateBack { get; set; }

        /// <summary>
        /// Uses "0" as the operation id.
        /// </summary>
        public OperationSuccessModel() : base("0")
        {
            this.Data = null;
        }

        /// <summary>
        /// Sets route, location, data and the saved flag, but no message.
        /// </summary>
        public OperationSuccessModel(string operationId, string routeUrl, string location, object data, bool savedObject = false) : base(operationId)
        {
            this.RouteUrl = routeUrl;
            this.Location = location;
            this.Data = data;
            this.SavedObject = savedObject;
        }

        /// <summary>
        /// Sets data, message and the saved flag, but no route or location.
        /// </summary>
        public OperationSuccessModel(string operationId, object data, string message, bool savedObject = false) : base(operationId)
        {
            this.Message = message;
            this.Data = data;
            this.SavedObject = savedObject;
        }

        public OperationSuccessModel(string operationId, string message, bool savedObject = false) : base(operationId)
        {
            this.Message = message;
            this.SavedObject = savedObject;
        }

        /// <summary>
        /// Sets only NavigateBack, and passing false leaves it out of the output.
        /// </summary>
        public OperationSuccessModel(string operationId, bool navigateBack) : base(operationId)
        {
            this.NavigateBack = navigateBack;
        }
    }
}
