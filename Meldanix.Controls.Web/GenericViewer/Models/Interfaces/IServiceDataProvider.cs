using System.Collections.Generic;
using Meldanix.Controls.Web.GenericViewer.Models.ServiceProviders;

namespace Meldanix.Controls.Web.GenericViewer.Models.Interfaces
{
    /// <summary>
    /// Interface to populate a service model
    /// </summary>
    public interface IServiceDataProvider
    {
        /// <summary>
        /// Populates the collection of services defined on the view model
        /// </summary>
        /// <param name="viewerModelServices">the services to be populated.</param>
        /// <param name="documentInfo">the document information used to populate the services.</param>
        /// <returns>All the services populated.</returns>
        IEnumerable<ServiceResponse> PopulateServiceModel(
            IEnumerable<IViewerServiceModel> viewerModelServices,
            DocumentRequest documentInfo);
    }
}
