/*
 * Typed viewer model that creates its data model with new() in the constructor and passes
 * population and service binding on to it. Populate runs PrePopulate, Populate and PostPopulate in
 * that order, and each step receives the same DocumentRequest from the base class. Through
 * IViewerModel, the same DataModel instance is exposed as DefaultDataModel.
 */
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Core.ServiceHandlers.Enumerations;
using System.Collections.Generic;

namespace Meldanix.Controls.Web.GenericViewer.Models
{
    public class ViewerModel<TDataModel> : ViewerModel, IViewerModel
        where TDataModel : DataModels.DefaultViewerDataModel, new()
    {
        public TDataModel DataModel;
        public UtilityDisplayControl DisplayControl { get; set; } = UtilityDisplayControl.ImageViewHtml;

        DefaultViewerDataModel IViewerModel.DefaultDataModel => DataModel;

        public ViewerModel(DocumentRequest documentRequest, ViewerConfiguration configuration) : base(documentRequest, configuration)
        {
            DataModel = new TDataModel();
        }

        ///<inheritdoc/>
        public void Populate(IServiceDataProvider dataProvider)
        {
            DataModel.PrePopulate(DocumentRequest);
            DataModel.Populate(dataProvider, DocumentRequest);
            DataModel.PostPopulate();
        }

        ///<inheritdoc/>
        public void BindAdditionalServices(HashSet<ExternalServiceContract> externalServiceContracts)
        {
            DataModel.BindAdditionalServices(externalServiceContracts);
        }

        /// <summary>
        /// Replaces the base class ClientDataModels with the dictionary exactly as given.
        /// </summary>
        public void SetClientSideModels(Dictionary<string, object> clientSideModels)
        {
            ClientDataModels = clientSideModels;
        }
    }
}
