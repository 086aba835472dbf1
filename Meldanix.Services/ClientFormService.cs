using Meldanix.Core;
using Meldanix.Core.Forms;
using Meldanix.Core.Forms.Models;
using Meldanix.Core.Forms.Services;
using Meldanix.Types;

namespace Meldanix.Services
{
	/// <summary>
	/// The web client's "Form" request of its login form processing: an electronic form posted
	/// through the login is stored as a new document of its type.
	/// </summary>
	[ServiceClass(typeof(ClientServiceProvider), "Form")]
	public class ClientFormService : ServiceClassBase
	{
		/// <summary>
		/// Stores the posted form fields (Form: elements with name and value) as a new form of the
		/// document type, in the institution and with the revision comment given. A form with an
		/// invalid keyword value is not stored and answers ErrorMessage. PromptCreateNewForm is
		/// the document type's option to offer another form; with ReturnReadOnlyCopy the stored
		/// form comes back read-only as DocumentData (base64) and ContentType.
		/// </summary>
		[ServiceMethod("CreateNewFormLoginFormProc")]
		[ServiceParameter("Form", true, ServiceParameterDirection.In)]
		[ServiceParameter("DocumentTypeId", true, ServiceParameterDirection.In)]
		[ServiceParameter("InstitutionId", false, ServiceParameterDirection.In)]
		[ServiceParameter("ReturnReadOnlyCopy", false, ServiceParameterDirection.In)]
		[ServiceParameter("RevisionComment", false, ServiceParameterDirection.In)]
		[ServiceParameter("DocumentData", false, ServiceParameterDirection.Output)]
		[ServiceParameter("ContentType", false, ServiceParameterDirection.Output)]
		[ServiceParameter("ErrorMessage", false, ServiceParameterDirection.Output)]
		[ServiceParameter("PromptCreateNewForm", false, ServiceParameterDirection.Output)]
		private void CreateNewFormLoginFormProc()
		{
			PostData postData = PostData.FromNameValueCollection(
				Meldanix.Public.Utility.ElementToNameValueCollection(GetRequestProperty("Form", new ElementList())));
			DocumentType docType = DocumentType.GetDocumentTypes(Session).Find(GetRequestProperty("DocumentTypeId", 0L));
			if (docType == null)
			{
				SoaResponse.AddParameter("ErrorMessage", "STR_RC_INVALIDEFORMDOCTYPE");
				return;
			}
			if (PostDataUtility.FindInvalidKeywords(postData, new FormFillerContext(Session)).Count > 0)
			{
				SoaResponse.AddParameter("ErrorMessage", "STR_RC_INVALID_VALUE");
				return;
			}

			var properties = new DocumentStorageProperties();
			properties.DocumentProperties.DocumentType = docType;
			properties.SystemProperties.FileType = docType.FileTypeID == FileType.NEW_FORM_FILE_TYPE || docType.FileTypeID == FileType.VIRTUAL_ELECTRONIC_FORM_FILE_TYPE
				? docType.FileType
				: FileType.FromID(Session.DataSourceName, FileType.NEW_FORM_FILE_TYPE);
			long institution = GetRequestProperty("InstitutionId", 0L);
			if (institution != 0)
			{
				properties.SystemProperties.InstitutionIDForSuperUser = institution;
			}
			string comment = GetRequestProperty("RevisionComment", string.Empty);
			if (!string.IsNullOrEmpty(comment))
			{
				properties.DocumentProperties.Comment = comment;
			}

			Document document;
			using (PageData pageData = postData.CreatePageData(Session.DataSourceName))
			{
				document = new StorageProvider(Session).StoreNewDocument(pageData, properties);
			}
			SoaResponse.AddParameter("PromptCreateNewForm", docType.Options.PromptCreateNewElectronicForm);

			if (GetRequestProperty("ReturnReadOnlyCopy", false))
			{
				EFormsDocumentModel copy = new EFormsService().GetHtmlDocument(Platform.Asp, Session, document, string.Empty, true,
					string.Empty, document.DefaultRenditionOfLatestRevision);
				SoaResponse.AddParameter("DocumentData", copy.DocumentContent);
				SoaResponse.AddParameter("ContentType", copy.ContentType);
			}
		}
	}
}
