using Meldanix.Public;

namespace Meldanix.Controls.Web.GenericViewer.Models.Interfaces
{
    /// <summary>
    /// A strongly typed wrapper for client to server AppServer requests
    /// </summary>
    public interface IViewerServiceModel
    {
        /// <summary>
        /// Creates the service request to be sent to the AppServer
        /// </summary>
        /// <param name="documentInfo">The information about the document for which to create the request.</param>
        /// <returns>Gets the service request sent to the AppServer to populate data in your service.</returns>
        IRequest CreateRequest(DocumentRequest documentInfo);

        /// <summary>
        /// Parses the response from the service.
        /// </summary>
        /// <param name="p">The service response.</param>
        /// <returns>Parses the service response to instantiate a data model.</returns>
        object ParseResponse(IResponse p);
    }
}
