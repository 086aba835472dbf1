using System.Collections.Generic;
using Meldanix.Core.ServiceHandlers.Enumerations;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;

namespace Meldanix.Controls.Web.GenericViewer.Models.Interfaces
{
    /// <summary>
    /// Represents a view model used in populating the Generic Viewer.
    /// </summary>
    public interface IViewerModel
    {
        /// <summary>
        /// Agnostic viewer model
        /// </summary>
        DefaultViewerDataModel DefaultDataModel { get; }

        /// <summary>
        /// The display control currently being used.
        /// </summary>
        UtilityDisplayControl DisplayControl { get; set; }

        /// <summary>
        /// Populates the view model with data based on the current request and view model.
        /// </summary>
        /// <param name="dataProvider">DataProvider.</param>
        void Populate(IServiceDataProvider dataProvider);

        /// <summary>
        /// Used to bind any additional services that are consumed by special viewing mode mods, 
        /// such as Print View
        /// </summary>
        /// <param name="externalServiceContracts">The external objects from special view modes.</param>
        void BindAdditionalServices(HashSet<ExternalServiceContract> externalServiceContracts);

        /// <summary>
        /// Sets the dictionary that holds the collection of client side models added to the viewer.
        /// </summary>
        /// <param name="clientSideModels">Dictionary of client side models.</param>
        void SetClientSideModels(Dictionary<string, object> clientSideModels);
    }
}
