using System;
using Meldanix.Data.Legacy;
using FenteLor;
using s = FenteLor;

namespace Meldanix.Core
{
	/// <summary>
	/// DocumentTemplate object
	/// </summary>
	public class DocumentTemplate : CoreDataObjectContainerDataSourceBased<doctemplate>
	{
		/// <summary>
		/// Unique id 
		/// </summary>
		/// <overloads>
		/// Unique id
		/// </overloads>
		/// <member name="DocumentTemplate.ID(long)">
		/// <summary>
		/// Unique id 
		/// </summary>
		/// <returns>The unique ID of the templated doc</returns>
		/// </member>
		public long ID
		{
			get { return dataObject.doctemplatenum; }
		}

		/// <summary>
		/// The name of the templated document 
		/// </summary>
		/// <overloads>
		/// The name of the templated document
		/// </overloads>
		/// <member name="DocumentTemplate.Name(string)">
		/// <summary>
		/// The name of the templated document 
		/// </summary>
		/// <returns>The name of the template document</returns>
		/// </member>
		public string Name
		{
			get { return dataObject.doctemplatename; }
		}

		/// <summary>
		/// The localized name of the templated document 
		/// </summary>
		/// <overloads>
		/// The localized name of the templated document
		/// </overloads>
		/// <member name="DocumentTemplate.Name(string)">
		/// <summary>
		/// The localized name of the templated document 
		/// </summary>
		/// <returns>The localized name of the template document</returns>
		/// </member>
		public string NameLocalized
		{
			get
			{
				// Falls back to the untranslated Name when no localized entry exists for this
				// template.
				LocalizedConfigItem l = LocalizedConfigItem.GetLocalizedName(this.DataSourceName, ConfigurationItemType.DocTemplate, this.ID);
				return l == null ? this.Name : l.TranslatedValue;
			}
		}

		/// <summary>
		/// The unique ID of the default doctype associated with this templated doc. The default doctype may be overriden to
		/// allow the template to work on other doctypes.
		/// </summary>
		/// <overloads>
		/// The unique ID of the default doctype associated with this templated doc
		/// </overloads>
		/// <member name="DocumentTemplate.DefaultDocumentTypeId(long)">
		/// <summary>
		/// The unique ID of the default doctype associated with this templated doc. The default doctype may be overriden to
		/// allow the template to work on other doctypes.
		/// </summary>
		/// <returns>An ID that can be passed into the OnBase.NET object for a doctype object</returns>
		/// </member>
		public long DefaultDocumentTypeId
		{
			get { return dataObject.itemtypenum; }
		}

		/// <summary>
		/// The unique ID of the templated document that users can copy to create new documents.
		/// </summary>
		/// <overloads>
		/// The unique ID of the templated document that users can copy to create new documents
		/// </overloads>
		/// <member name="DocumentTemplate.TemplateDocumentId(long)">
		/// <summary>
		/// The unique ID of the templated document that users can copy to create new documents.
		/// </summary>
		/// <returns>An ID that can be passed into the OnBase SDK object for a document object</returns>
		/// </member>
		public long TemplateDocumentId
		{
			get { return dataObject.itemnum; }
		}

		/// <summary>
		/// Its value determines whether this template allows its user to specify the document type (when unchecked) or only
		/// to use the default doctype (when checked). This flag may require administrator permissions to toggle.
		/// </summary>
		/// <overloads>
		/// If true, template can allow its user to specify the doctype
		/// </overloads>
		/// <member name="DocumentTemplate.OnlyDefaultDocType(bool)">
		/// <summary>
		/// Define the behaviour of the template, ie. only use the default doctype or allow user to choose the doctype
		/// </summary>
		/// <returns>True if template is only allowed to use the default doctype</returns>
		/// </member>
		public bool OnlyDefaultDocType
		{
			get
			{
				// Bit test: with flags = 0x3 and OnlyDefaultDocType = 0x1, 0x3 & 0x1 == 0x1 gives
				// true.
				if ((dataObject.flags & Convert.ToInt64(Flags.OnlyDefaultDocType))
					== Convert.ToInt64(Flags.OnlyDefaultDocType))
					return true;
				else
					return false;
			}
		}

		/// <summary>
		/// The loader runs once per datasource, and the result is cached under
		/// CacheKey.DocumentTemplateList.
		/// </summary>
		static DatasourceLoader<DocumentTemplateList> _loader = new DatasourceLoader<DocumentTemplateList>( DocumentTemplate.load );
		/// <summary>
		/// Get a list of templates based on the current datasource
		/// </summary>
		/// <returns>a list of templates for this datasource</returns>
		public static DocumentTemplateList GetDocumentTemplates( string datasource )
		{
			return CoreUtility.GetDatasourceCollection<DocumentTemplateList>( datasource, _loader, CacheKey.DocumentTemplateList );
		}

		private static DocumentTemplateList load(string datasource)
		{
			return Core.Data.SystemDataAccessRegistry.Instance.GetService().Create(datasource).GetDocumentTemplates();
		}
		
		static SessionLoader<DocumentTemplateList> _sessionLoader = new SessionLoader<DocumentTemplateList>( DocumentTemplate.sessionLoader );
		/// <summary>
		/// Gets a collection of templates based on the session's user's group ids
		/// </summary>
		/// <param name="session">Session object that contains the UserID of the user, whose DocumentTemplates will be returned</param>
		/// <returns>DocumentTemplateList for the specifed user</returns>
		public static DocumentTemplateList GetDocumentTemplates( Session session )
		{
			// Cached per session under the same key name that the datasource list uses.
			return CoreUtility.GetSessionCollection<DocumentTemplateList>( session, _sessionLoader, CacheKey.DocumentTemplateList );
		}

		private static DocumentTemplateList sessionLoader( Session session )
		{
			// The full datasource list is loaded first. The user's group links then pick templates
			// out of it.
			DocumentTemplateList headers = DocumentTemplate.GetDocumentTemplates(session.DataSourceName);	
							
			DocumentTemplateList DTL = new DocumentTemplateList();
			UserGDocTemplateList UDTL = Core.Data.SystemDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).GetDocumentTemplatesForUser(session.User);
			foreach(UserGDocTemplate udt in UDTL)
			{
				DocumentTemplate template = headers.Find(udt.DocTemplateID);
				// A user in several groups can be linked to the same template more than once. Find
				// keeps each template only once, and links to template IDs missing from the
				// datasource list are skipped.
				if (template != null && DTL.Find(template.ID) == null)
				{
					DTL.Add(template);
				}
			}
			return DTL;
		}

		[Flags]
		private enum Flags : long
		{
			/// <summary>
			/// A single bit in the flags column. The other bits are not read here.
			/// </summary>
			OnlyDefaultDocType = 0x1			// restrict template to only allow the use of the default doctype
		}
	}

	/// <summary>
	/// A list of DocumentTemplates
	/// </summary>
	public class DocumentTemplateList : DataObjectList<DocumentTemplate>
	{
		/// <summary>
		/// Find all the documenttempaltes with the correct docID
		/// </summary>
		/// <param name="docID"></param>
		/// <returns></returns>
		/// <overloads>
		/// Find all the documenttemplates with the given docID
		/// </overloads>
		/// <member name="DocumentTemplateList.FindDocumentID(1)">
		/// <summary>
		/// Find all the documenttemplates with the given docID
		/// </summary>
		/// <param name="docID">The docID to find the templates by</param>
		/// <returns>A list of all the document templates that are the same docID as given</returns>
		/// </member>
		public DocumentTemplateList FindByDocumentID(long docID)
		{
			DocumentTemplateList templateList = new DocumentTemplateList();
			// Matches on TemplateDocumentId, the copied document, not on the template ID. If
			// nothing matches, the list is empty.
			for (int i = 0; i < this.Count; i++)
			{
				DocumentTemplate template;
				template = this[i];
				if (docID == template.TemplateDocumentId)
				{
					templateList.Add(template);
				}
			}
			return templateList;
		}
	}

	/// <summary>
	/// The usergdoctemplate object
	/// </summary>
	public class UserGDocTemplate : DataObjectContainer<usergdoctemplate>
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public UserGDocTemplate()
		{
		}

		public UserGDocTemplate(usergdoctemplate ugdt)
		{
			this.dataObject = ugdt;
		}

		/// <summary>
		/// The usergroup id of the document template
		/// </summary>
		public long UserGroupID
		{
			get { return this.dataObject.usergroupnum; }
		}

		/// <summary>
		/// The docTemplateID of the document template
		/// </summary>
		public long DocTemplateID
		{
			get { return this.dataObject.doctemplatenum; }
		}
	}

	/// <summary>
	/// A list of UserGDocTemplates
	/// </summary>
	public class UserGDocTemplateList : DataObjectList<UserGDocTemplate>
	{
	}
}
