/*
 * Shares reply parsing and validation among the DICOM viewer services and leaves each subclass to
 * build its own request. ParseResponse fills a DicomModel with the URL and error text from the
 * reply. ValidateModel copies a non-empty error into the ModelState and returns that same
 * instance.
 */
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
    public abstract class DicomModelServiceBase : IViewerServiceModel, IValidateModel<DicomModel>
    {
        public abstract IRequest CreateRequest(DocumentRequest documentInfo);

        public object ParseResponse(IResponse response)
        {
            return new DicomModel()
            {
                DicomURL = response.Parameters.Values["DicomURL"].ToString(),
                ErrorMessage = response.Parameters.Values["ErrorMessage"].ToString()
            };
        }

        public ModelState ValidateModel(ModelState modelState, DicomModel model)
        {
            if (StringUtils.IsNotNullOrEmpty(model.ErrorMessage))
            {
                modelState.Errors.Add(new Error(model.ErrorMessage));
            }

            return modelState;
        }
    }

    /// <summary>
    /// Plain holder for the two reply values; ValidateModel treats a null or empty ErrorMessage as
    /// no error.
    /// </summary>
    public class DicomModel
    {
        public string DicomURL
        {
            get;
            set;
        }

        public string ErrorMessage
        {
            get;
            set;
        }
    }
}
