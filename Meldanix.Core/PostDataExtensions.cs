using System.Collections.Generic;
using System.IO;
using Meldanix.Common;
using Meldanix.Common.Core.API;

namespace Meldanix.Core
{
	/// <summary>
	/// Extension methods for the PostData class.
	/// </summary>
	public static class PostDataExtensions
	{
		/// <summary>
		/// Creates a PageData class based on the provided datasource and document.
		/// </summary>
		/// <param name="postdata">Post Data object.</param>
		/// <param name="datasource">Data source.</param>
		/// <returns>Page Data object.</returns>
		public static PageData CreatePageData(this PostData postdata, string datasource)
		{
			return CreatePageData(postdata, datasource, (Document)null);
		}

		/// <summary>
		/// Creates a PageData class based on the provided datasource and document.
		/// Assumes the Form Rendition is setup correctly for the doc.
		/// </summary>
		/// <param name="postdata">Post Data object.</param>
		/// <param name="datasource">Data source.</param>
		/// <param name="doc">Document object.</param>
		/// <returns>Page Data object.</returns>
		public static PageData CreatePageData(this PostData postdata, string datasource, Document doc)
		{
			string template = string.Empty;
			PagedMemoryStream postStream;

			if (doc != null)
			{
				template = getHtmlTemplateForDocument(ElectronicForm.GetElectronicFormRevision(doc.Session, doc, doc.Institution));

				// Privilege checks for edit and annotate are suspended only while the post data is
				// built against the document's rendition. They return when the using block ends.
				using (doc.Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.EditDocument, DocumentPrivilege.Annotation }))
				{
					postStream = new PagedMemoryStream(Meldanix.Common.Core.DataSourceManager.Get(datasource).CreatePostDataBytesForSystem(postdata, template, doc.DefaultRenditionOfLatestRevision));
				}
			}
			else
			{
				// Without a document there is no template or rendition, so the data is built from
				// an empty template.
				postStream = new PagedMemoryStream(Meldanix.Common.Core.DataSourceManager.Get(datasource).CreatePostDataBytesForSystem(postdata, string.Empty, (IRendition)null));
			}

			return PageData.CreatePageDataOnStream(postStream, Common.Core.ExtensionString.htm);
		}

		#region Internal Methods

		/// <summary>
		/// Creates a PageData class based on the provided datasource and stream.
		/// </summary>
		/// <param name="postdata">Post Data object.</param>
		/// <param name="datasource">Data source.</param>
		/// <param name="doc">Document object.</param>
		/// <param name="stream">Stream that contains the bytes for the PageData object.</param>
		/// <returns>Page Data object.</returns>
		internal static PageData CreatePageData(
            this PostData postdata,
            string datasource,
            Document doc,
            Stream stream)
        {
			string template = string.Empty;

			// Both a document and a stream are needed to use the stream as the template. The
			// supplied stream is always disposed here and then replaced by the generated page
			// stream.
			if (doc != null && stream != null)
			{
				using (stream)
				using (StreamReader sr = new StreamReader(stream))
				{
					template = sr.ReadToEnd();
				}

				using (doc.Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.EditDocument, DocumentPrivilege.Annotation }))
				{
					stream = new PagedMemoryStream(Meldanix.Common.Core.DataSourceManager.Get(datasource).CreatePostDataBytesForSystem(postdata, template, doc.DefaultRenditionOfLatestRevision));
				}
			}
			else
			{
				stream = new PagedMemoryStream(Meldanix.Common.Core.DataSourceManager.Get(datasource).CreatePostDataBytesForSystem(postdata, string.Empty, (IRendition)null));
			}

			return PageData.CreatePageDataOnStream(stream, Common.Core.ExtensionString.htm);
        }

        #endregion

        /// <summary>
        /// Reads the whole template stream as text with StreamReader's default UTF-8 detection, and
        /// disposes the stream afterwards.
        /// </summary>
        private static string getHtmlTemplateForDocument(ElectronicForm form)
		{
			string template = string.Empty;

			using (Stream stream = form.TemplateStream)
			using (StreamReader sr = new StreamReader(stream))
			{
				template = sr.ReadToEnd();
			}
			return template;
		}
	}
}
