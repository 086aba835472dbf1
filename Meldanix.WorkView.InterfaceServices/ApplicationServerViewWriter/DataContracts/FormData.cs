using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Meldanix.Common.Forms;
using Meldanix.Core;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	/// <summary>
	/// DataContract used to house the results of a class form query
	/// </summary>
	public class FormData : DataContractBase
	{
		/// <summary>
		/// Instantiates a formdata instance
		/// </summary>
		public FormData() : base()
		{
			this.Values = new Dictionary<string, string>();
		}

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		/// <value>
		/// The identifier.
		/// </value>
		public string ID { get; set; }

		/// <summary>
		/// Gets or sets the unity form identifier.
		/// </summary>
		/// <value>
		/// The unity form identifier.
		/// </value>
		public string UnityFormID { get; set; }

		/// <summary>
		/// Gets or sets the values.
		/// </summary>
		/// <value>
		/// The values.
		/// </value>
		public Dictionary<string, string> Values { get; set; }

		/// <summary>
		/// Gets or sets the XML.
		/// </summary>
		/// <value>
		/// The XML.
		/// </value>
		public string XML { get; set; }
	}

	/// <summary>
	/// DataContract used to serialize a WorkView form definition.
	/// </summary>
	public class Form : DataContractBase
	{
		/// <summary>
		/// Instantiate a Form instance
		/// </summary>
		public Form(IDocTypeAssociation association)
		{
			// All identifiers are sent to the client as strings, and Type as its numeric enum
			// value.
			this.ID = association.ID.ToString();
			this.Name = association.DisplayNameLocalized;
			this.DocTypeID = association.DocTypeID.ToString();
			this.UnityFormTemplateId = association.UnityFormTemplateId.ToString();
			this.Type = ((int)association.Type).ToString();
		}

		/// <summary>
		/// Gets or sets The unique identifier for this form
		/// </summary>
		/// <value>
		/// The identifier.
		/// </value>
		public string ID { get; set; }

		/// <summary>
		/// Gets or sets The name of this form
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets The document type identifier of the form
		/// </summary>
		/// <value>
		/// The document type identifier.
		/// </value>
		public string DocTypeID { get; set; }

		/// <summary>
		/// Gets or sets the unity form template identifier.
		/// </summary>
		public string UnityFormTemplateId { get; set; }

		/// <summary>
		/// Gets or sets The type of this form
		/// </summary>
		/// <value>
		/// The type.
		/// </value>
		public string Type { get; set; }
	}

	/// <summary>
	/// DataContract that aggregates a list of viable form definitions
	/// </summary>
	public class FormsList : DataContractList<Form>
	{
		/// <summary>
		/// Returns only the forms this session may view. Unreadable templates are logged and
		/// skipped rather than thrown.
		/// </summary>
		internal static FormsList Initialize(Meldanix.Core.Session session, Meldanix.WorkView.IClass wvClass)
		{
			FormsList forms = new FormsList();
			IUnityFormRepository formTemplateRepository = new Meldanix.Core.Forms.FormTemplateRepository(session);
			foreach (IDocTypeAssociation doctypeAssociation in wvClass.Forms)
			{
				// A positive template id marks a template-based form. Any other value is treated
				// as a document-type form.
				if (doctypeAssociation.UnityFormTemplateId > 0)
				{
					UnityForm form;
					// A licensing failure is logged and treated like a missing template, so the
					// other forms still load.
					try
					{
						form = formTemplateRepository.GetFormTemplateByID(doctypeAssociation.UnityFormTemplateId);
					}
					catch (InvalidLicensingException)
					{
						Meldanix.Logging.ErrorViewerWriter.WriteMessage(
							$"Unity Forms or Image Forms is not licensed for template with ID = {doctypeAssociation.UnityFormTemplateId} used in DocType association '{doctypeAssociation.Name}' (ID = {doctypeAssociation.ID}).");
						form = null;
					}

					if (form == null)
					{
						Meldanix.Logging.ErrorViewerWriter.WriteMessage(
							$"Unable to find the Form template with ID = {doctypeAssociation.UnityFormTemplateId} used in DocType Association '{doctypeAssociation.Name}' (ID = {doctypeAssociation.ID}) - The template may have been deleted.");
					}
					else if (session.PrivilegeProvider.HasPrivilegeForDocumentType(form.ObjectTypeID, Meldanix.DocumentPrivilege.View))
					{
						forms.Add(new Form(doctypeAssociation));
					}
				}
				else
				{
					// Document-type forms also need the EditIndexingForms client privilege.
					if (Meldanix.Core.User.AccessPermissions(session, Meldanix.ClientPrivilege.EditIndexingForms) &&
						session.PrivilegeProvider.HasPrivilegeForDocumentType(doctypeAssociation.DocTypeID, Meldanix.DocumentPrivilege.View))
					{
						forms.Add(new Form(doctypeAssociation));
					}
				}
			}

			return forms;
		}
	}
}
