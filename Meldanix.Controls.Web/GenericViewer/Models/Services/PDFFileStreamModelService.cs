/*
 * Requests a document's content as PDF by setting OverrideFileType to FileTypes.Pdf while still
 * sending the stored FileTypeId. It returns the streamed file together with any error message, and
 * ValidateModel turns a non-empty message into a model-state error.
 */
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
	public class PDFFileStreamModelService : IViewerServiceModel, IValidateModel<PDFFileStreamModel>
	{
		public IRequest CreateRequest(DocumentRequest documentInfo)
		{
			IRequest request = Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\GetPDFFileStream");
			request.AddParameter("DocumentHandle", documentInfo.DocumentId);
			request.AddParameter("RevisionId", documentInfo.RevisionId);
			request.AddParameter("FileTypeId", documentInfo.FileTypeId);
			request.AddParameter("OverrideFileType", FileTypes.Pdf);
			request.AddParameter("Context", documentInfo.ContextLocation);
			request.AddParameter("VirtualRoot", documentInfo.VirtualRoot);
			return request;
		}

		public object ParseResponse(IResponse response)
		{
			// The cast to Meldanix.Types.Response is required for StreamedFile.FromResponse, so
			// any other IResponse implementation throws InvalidCastException here.
			return new PDFFileStreamModel()
			{
				ErrorMessage = response.Parameters.Values["ErrorMessage"].ToString(),
				Stream = StreamedFile.FromResponse((Meldanix.Types.Response)response, "StreamedFile")
			};
		}

		public Models.ModelState ValidateModel(Models.ModelState modelState, PDFFileStreamModel model)
		{
			// A null or empty message leaves modelState unchanged; the same instance is returned
			// in either case.
			if (StringUtils.IsNotNullOrEmpty(model.ErrorMessage))
				modelState.Errors.Add(new Models.Error(model.ErrorMessage));
			return modelState;
		}
	}

	public class PDFFileStreamModel
	{
		public string ErrorMessage { get; set; }
		
		public StreamedFile Stream { get; set; }
	}
}
