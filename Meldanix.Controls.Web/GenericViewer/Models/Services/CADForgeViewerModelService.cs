/*
 * Asks the GenericViewer service for a Forge viewer URL for a document revision and maps the reply
 * into a CADForgeViewerModel. ValidateModel then moves any error text from that model into the
 * ModelState, so this one class builds the request, reads the reply and reports failure.
 */
using Meldanix.Public;
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using Meldanix.Workflow;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
    public class CADForgeViewerModelService : IViewerServiceModel, IValidateModel<CADForgeViewerModel>
    {
        public IRequest CreateRequest(DocumentRequest documentInfo)
        {
            IRequest request = Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\GetForgeViewerURL");
            request.AddParameter("DocumentHandle", documentInfo.DocumentId);
            request.AddParameter("RevisionId", documentInfo.RevisionId);

            return request;
        }

        public object ParseResponse(IResponse response)
        {
            
            bool isOpenNewWindow = true;

            // TryParse always writes its out argument, so a value that does not parse as a boolean
            // leaves isOpenNewWindow false rather than true.
            bool.TryParse(response.Parameters.Values["IsOpenNewWindow"].ToString(), out isOpenNewWindow);

            return new CADForgeViewerModel()
            {
                ForgeViewerUrl = response.Parameters.Values["ForgeViewerUrl"].ToString(),
                ErrorMessage = response.Parameters.Values["ErrorMessage"].ToString(),
                IsOpenNewWindow = isOpenNewWindow
            };
        }

        public ModelState ValidateModel(ModelState modelState, CADForgeViewerModel model)
        {
            // Only a non-empty message counts as an error, and the same ModelState instance comes
            // back with that message appended.
            if (StringUtils.IsNotNullOrEmpty(model.ErrorMessage))
            {
                modelState.Errors.Add(new Error(model.ErrorMessage));
            }

            return modelState;
        }
    }
}
