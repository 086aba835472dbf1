/*
 * Asks the GenericViewer SOA service whether the user may access a document revision in a given
 * context. The reply becomes an AuthorizationModel, and ValidateModel can turn its error message
 * into a model-state error.
 */
using System;

using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using Meldanix.Controls.Web.GenericViewer.Models.Interfaces;
using Meldanix.Public;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
	public class AuthorizeUserDocumentAccessService : IViewerServiceModel, IValidateModel<AuthorizationModel>
	{
		public IRequest CreateRequest(DocumentRequest documentInfo)
		{
			IRequest request = Utilities._soa.CreateRequest("GenericViewer", "GenericViewer\\AuthorizeUserDocumentAccess");
			request.AddParameter("DocumentHandle", documentInfo.DocumentId);
			request.AddParameter("RevisionId", documentInfo.RevisionId);
			request.AddParameter("FileTypeId", documentInfo.FileTypeId);
			request.AddParameter("Context", documentInfo.ContextLocation);
			return request;
		}

		public object ParseResponse(IResponse response)
		{
			AuthorizationModel model = new AuthorizationModel();
			// Convert.ToBoolean accepts a bool, a number, or a "True"/"False" string, and returns
			// false for a null value.
			model.UserHasDocumentAccess = Convert.ToBoolean(response.Parameters.Values["UserHasDocumentAccess"]);
			model.ErrorMessage = response.Parameters.Values["ErrorMessage"].ToString();
			return model;
		}

		public ModelState ValidateModel(ModelState modelState, AuthorizationModel model)
		{
			// Only a non-empty message adds an error; a false access flag with no message leaves
			// modelState untouched.
			if (StringUtils.IsNotNullOrEmpty(model.ErrorMessage))
				modelState.Errors.Add(new Error(model.ErrorMessage));

			return modelState;
		}
	}

}
